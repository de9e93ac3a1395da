/*
 * Fetches the medium envelope for a video program from the misc-data service on a BackgroundWorker
 * and reports it through OnComplete. Start builds a new proxy and passes the program Guid as the
 * worker argument. DoWork unboxes the Guid, makes the call, and closes or aborts the proxy.
 * RunWorkerCompleted passes the envelope, or null, together with the cancelled flag and any error.
 * Only one fetch runs at a time, and Cancel aborts the proxy so a call in progress ends as a
 * cancellation.
 */
using System;
using System.ComponentModel;
using System.ServiceModel;

using EltaTo.AMS.ClientTools.CybevanServerMgmtSvc;

namespace EltaTo.AMS.ClientTools.Agent.MiscData
{
	public class PlayerVMediumEnvelopeAgent
	{
		public delegate void CompleteDelegate(object sender,
											  EltaTo.Media.Video.VMediumEnvelope item,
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

		protected virtual void NotifyOnComplete(EltaTo.Media.Video.VMediumEnvelope item,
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
						   item,
						   cancelled,
						   error);
			}
		}

		public PlayerVMediumEnvelopeAgent(AMSServerAddress serverAddress)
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

		public void Start(Guid programGuid)
		{
			if (_worker.IsBusy == true)
			{
				throw new Exception("Already working!");
			}

			// Each run closes its proxy, so every request gets a new one.
			_proxy = new MiscDataContractClient(AMSServerAddress.Binding(),
												ServerAddress.SvcEP_MiscData());

			// The Guid is not checked here, so Guid.Empty is sent to the service as it is.
			_worker.RunWorkerAsync(programGuid);
		}

		#endregion

		#region class .. Event Handlers

		private void _worker_DoWork(object sender,
									DoWorkEventArgs e)
		{
			// Unboxing cannot fail for runs started by Start, which always passes a Guid.
			Guid programGuid = (Guid)e.Argument;

			try
			{
				EltaTo.Media.Video.VMediumEnvelope results = _proxy.GetVMediumEnvelopeFromProgram(programGuid);
				// A null envelope leaves Result unset, so OnComplete receives null with no error.
				if (results != null)
				{
					e.Result = results;
				}
			}

			catch (Exception exception)
			{
				// The abort done by Cancel lands here as CommunicationObjectAbortedException and
				// is reported as cancelled rather than as an error.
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
				// Close throws on a faulted channel, hence Abort; each Start replaces this proxy
				// anyway.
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
			EltaTo.Media.Video.VMediumEnvelope item = null;
			try
			{
				// Result throws if the run was cancelled or failed, and the empty catch turns that
				// into a null item.
				item = e.Result as EltaTo.Media.Video.VMediumEnvelope;
			}

			catch { }

			if (item == null)
			{
				NotifyOnComplete(null,
								 e.Cancelled,
								 e.Error);
			}

			else
			{
				NotifyOnComplete(item,
								 e.Cancelled,
								 e.Error);
			}
		}
		#endregion
	}
}
