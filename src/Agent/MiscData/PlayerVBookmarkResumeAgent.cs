/*
 * Lists, saves and removes player resume bookmarks through the misc-data service in the
 * background, one operation at a time. FetchList, Save and Remove each wrap their arguments in a
 * RequestParameters whose constructor fixes the operation, then create a new proxy and start the
 * BackgroundWorker. DoWork switches on that operation, calls the matching service method, and
 * closes or aborts the proxy once the call has run. RunWorkerCompleted hands any bookmark list,
 * the cancelled flag and the error to OnComplete. Cancel aborts the proxy to cut short a call in
 * progress.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.ServiceModel;

using EltaTo.AMS.ClientTools.CybevanServerMgmtSvc;

namespace EltaTo.AMS.ClientTools.Agent.MiscData
{
	public class PlayerVBookmarkResumeAgent
	{
		/// <summary>
		/// The constructor used decides the operation: a bookmark means Save, a medium Guid alone
		/// means List, and a serial number with a medium Guid means Remove.
		/// </summary>
		private class RequestParameters
		{
			private Operation _operation;
			public Operation Operation
			{
				get
				{ return _operation; }
			}

			private EltaTo.Media.Video.Bookmarks.VBookmarkResume _bookmark;
			public EltaTo.Media.Video.Bookmarks.VBookmarkResume Bookmark
			{
				get
				{ return _bookmark; }

				private set
				{ _bookmark = value; }
			}

			private Guid _mediumGuid = Guid.Empty;
			public Guid MediumGuid
			{
				get
				{ return _mediumGuid; }

				private set
				{ _mediumGuid = value; }
			}

			private string _playerSwSerialNo = null;
			public string PlayerSwSerialNo
			{
				get
				{
					// A null serial number reads as an empty string, which DoWork treats as
					// missing, so it skips the remove call.
					if (_playerSwSerialNo == null)
					{
						return "";
					}
					return _playerSwSerialNo;
				}

				private set
				{ _playerSwSerialNo = value; }
			}

			public RequestParameters(EltaTo.Media.Video.Bookmarks.VBookmarkResume bookmark)
			{
				_operation = Operation.Save;

				Bookmark = bookmark;
			}

			public RequestParameters(Guid mediumGuid)
			{
				_operation = Operation.List;

				MediumGuid = mediumGuid;
			}

			public RequestParameters(string playerSwSerialNo,
									 Guid mediumGuid)
			{
				_operation = Operation.Remove;

				MediumGuid = mediumGuid;
				PlayerSwSerialNo = playerSwSerialNo;
			}
		}

		private enum Operation
		{
			List,
			Save,
			Remove
		}

		public delegate void CompleteDelegate(object sender,
											  List<EltaTo.Media.Video.Bookmarks.VBookmarkResume> bookmarks,
											  bool cancelled,
											  Exception error);
		#region class .. Properties/Fields/Constructor

		private AMSServerAddress _serverAddress;
		public AMSServerAddress ServerAddress
		{
			get
			{ return _serverAddress; }

			protected set
			{ _serverAddress = value; }
		}

		protected BackgroundWorker _worker = new BackgroundWorker();

		protected MiscDataContractClient _proxy;

		protected object _eventLocker = new object();
		protected CompleteDelegate _onComplete;
		public event CompleteDelegate OnComplete
		{
			add
			{
				lock (_eventLocker)
				{
					_onComplete += value;
				}
			}

			remove
			{
				lock (_eventLocker)
				{
					if (value == null)
					{
						_onComplete = null;
					}

					else
					{
						_onComplete -= value;
					}
				}
			}
		}

		protected virtual void NotifyOnComplete(List<EltaTo.Media.Video.Bookmarks.VBookmarkResume> bookmarks,
												bool cancelled,
												Exception error)
		{
			CompleteDelegate onComplete;

			lock (_eventLocker)
			{
				onComplete = _onComplete;
			}

			if (onComplete != null)
			{
				onComplete(this,
						   bookmarks,
						   cancelled,
						   error);
			}
		}

		public PlayerVBookmarkResumeAgent(AMSServerAddress serverAddress)
		{
			if (serverAddress == null)
			{
				throw new ArgumentNullException("serverAddress");
			}

			ServerAddress = serverAddress;

			_proxy = new MiscDataContractClient(AMSServerAddress.Binding(),
												ServerAddress.SvcEP_MiscData());

			_worker.DoWork += new DoWorkEventHandler(_worker_DoWork);
			_worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_worker_RunWorkerCompleted);
			_worker.WorkerSupportsCancellation = true;
		}

		#endregion

		#region class .. Public Methods

		public void Cancel()
		{
			_worker.CancelAsync();

			_proxy.Abort();
		}

		public void FetchList(Guid mediumGuid)
		{
			// An empty Guid returns at once without starting the worker, so no OnComplete event is
			// raised for it.
			if (mediumGuid.Equals(Guid.Empty) == true)
			{
				return;
			}

			if (_worker.IsBusy == true)
			{
				throw new Exception("Already working!");
			}

			// Each run closes its proxy, so every request gets a new one.
			_proxy = new MiscDataContractClient(AMSServerAddress.Binding(),
												ServerAddress.SvcEP_MiscData());

			_worker.RunWorkerAsync(new RequestParameters(mediumGuid));
		}

		public void Save(EltaTo.Media.Video.Bookmarks.VBookmarkResume bookmark)
		{
			if (_worker.IsBusy == true)
			{
				throw new Exception("Already working!");
			}

			_proxy = new MiscDataContractClient(AMSServerAddress.Binding(),
												ServerAddress.SvcEP_MiscData());

			// A null bookmark is not rejected here. DoWork then skips the service call, and the
			// run completes with no list, not cancelled and with no error.
			_worker.RunWorkerAsync(new RequestParameters(bookmark));
		}

		public void Remove(string playerSwSerialNo,
						   Guid mediumGuid)
		{
			if (_worker.IsBusy == true)
			{
				throw new Exception("Already working!");
			}

			_proxy = new MiscDataContractClient(AMSServerAddress.Binding(),
												ServerAddress.SvcEP_MiscData());

			_worker.RunWorkerAsync(new RequestParameters(playerSwSerialNo,
														 mediumGuid));
		}

		#endregion

		#region class .. Event Handlers


		private void _worker_DoWork(object sender,
									DoWorkEventArgs e)
		{
			RequestParameters request = e.Argument as RequestParameters;
			if (request == null)
			{
				return;
			}

			// Save and Remove leave the result null, and so does List when the service returns
			// null. OnComplete therefore receives a list only from a List call that returned data.
			e.Result = null;
			try
			{
				switch (request.Operation)
				{
					case Operation.List:
						if (request.MediumGuid.Equals(Guid.Empty) == false)
						{
							EltaTo.Media.Video.Bookmarks.VBookmarkResume[] bookmarks = _proxy.Player_VBookmarkResume_List(request.MediumGuid);
							if (bookmarks != null)
							{
								// ToList copies the returned array into a List, and an empty array
								// gives an empty list, not null.
								e.Result = bookmarks.ToList();
							}
						}

						break;

					case Operation.Save:
						if (request.Bookmark != null)
						{
							_proxy.Player_VBookmarkResume_Save(request.Bookmark);
						}

						break;

					case Operation.Remove:
						// If either check fails, the call is skipped silently. For example,
						// Remove("", someGuid) completes with no error and nothing removed.
						if (String.IsNullOrEmpty(request.PlayerSwSerialNo) == false &&
							request.MediumGuid.Equals(Guid.Empty) == false)
						{
							_proxy.Player_VBookmarkResume_Remove(request.PlayerSwSerialNo,
																 request.MediumGuid);
						}

						break;
				}
			}

			catch (Exception exception)
			{
				// An abort from Cancel surfaces here and becomes a cancelled run. Other failures
				// are rethrown and reach OnComplete as the error.
				if (exception is CommunicationObjectAbortedException == true)
				{
					e.Cancel = true;
				}

				else
				{
					throw exception;
				}
			}

			finally
			{
				// Close would throw on a faulted channel, so a faulted one is aborted instead. The
				// proxy is unusable after this either way.
				if (_proxy.State == CommunicationState.Faulted)
				{
					_proxy.Abort();
				}
				else
				{
					_proxy.Close();
				}
			}
		}

		private void _worker_RunWorkerCompleted(object sender,
												RunWorkerCompletedEventArgs e)
		{
			List<EltaTo.Media.Video.Bookmarks.VBookmarkResume> bookmarks = null;
			try
			{
				// Reading Result throws when the run was cancelled or failed, so the empty catch
				// leaves the list null in those cases.
				bookmarks = e.Result as List<EltaTo.Media.Video.Bookmarks.VBookmarkResume>;
			}

			catch { }

			if (bookmarks == null)
			{
				NotifyOnComplete(null,
								 e.Cancelled,
								 e.Error);
			}

			else
			{
				NotifyOnComplete(bookmarks,
								 e.Cancelled,
								 e.Error);
			}
		}
		#endregion
	}
}
