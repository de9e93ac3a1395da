/*
 * Sets the zoom mode and level of one video program on the edit service without blocking the
 * caller. Start builds a new proxy and hands a StartParameters to a BackgroundWorker. The worker's
 * DoWork sends the edit and then closes or aborts the proxy, and RunWorkerCompleted passes the
 * cancelled flag and any error to OnComplete. Only one request runs at a time, and Cancel aborts
 * the proxy so a call in progress ends as a cancellation.
 */
using System;
using System.ComponentModel;
using System.ServiceModel;

using EltaTo.AMS.ClientTools.CybevanServerMgmtSvc;
using EltaTo.Media.Generic;

namespace EltaTo.AMS.ClientTools.Agent.MiscData
{
	public class PlayerUpdateVProgramZoomAgent
	{
		private class StartParameters
		{
			private Guid _programGuid = Guid.Empty;
			private ZoomMode _mode;
			private int _level = 100;

			public Guid ProgramGuid
			{
				get
				{ return _programGuid; }

				private set
				{ _programGuid = value; }
			}

			public ZoomMode Mode
			{
				get
				{ return _mode; }

				private set
				{ _mode = value; }
			}

			public int Level
			{
				get
				{ return _level; }

				private set
				{ _level = value; }
			}

			public StartParameters(Guid programGuid,
								   ZoomMode mode,
								   int level)
			{
				ProgramGuid = programGuid;
				Mode = mode;
				Level = level;
			}
		}

		public delegate void CompleteDelegate(object sender,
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

		protected MgrVEditContractClient _proxy;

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
					// Removing null detaches every handler at once rather than doing nothing.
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

		protected virtual void NotifyOnComplete(bool cancelled,
												Exception error)
		{
			CompleteDelegate onComplete;

			// The delegate is copied under the lock and invoked after the lock is released, so a
			// handler may subscribe or unsubscribe without deadlocking, and a concurrent removal
			// cannot null it between the check and the call.
			lock (_eventLocker)
			{
				onComplete = _onComplete;
			}

			if (onComplete != null)
			{
				onComplete(this,
						   cancelled,
						   error);
			}
		}

		public PlayerUpdateVProgramZoomAgent(AMSServerAddress serverAddress)
		{
			if (serverAddress == null)
			{
				throw new ArgumentNullException("serverAddress");
			}

			ServerAddress = serverAddress;

			_proxy = new MgrVEditContractClient(AMSServerAddress.Binding(),
												ServerAddress.SvcEP_VEditor());

			_worker.DoWork += new DoWorkEventHandler(_worker_DoWork);
			_worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_worker_RunWorkerCompleted);
			// Cancel needs this: CancelAsync throws InvalidOperationException unless it is true.
			_worker.WorkerSupportsCancellation = true;
		}

		#endregion

		#region class .. Public Methods

		public void Cancel()
		{
			_worker.CancelAsync();

			// CancelAsync alone would not stop the run, because DoWork never checks
			// CancellationPending. Aborting the proxy makes the blocking call throw
			// CommunicationObjectAbortedException, which DoWork turns into a cancelled result.
			_proxy.Abort();
		}

		public void Start(Guid programGuid,
						  ZoomMode zoomMode,
						  int zoomLevel)
		{
			if (_worker.IsBusy == true)
			{
				throw new Exception("Already working!");
			}

			// Each run closes its proxy, so every request gets a new one.
			_proxy = new MgrVEditContractClient(AMSServerAddress.Binding(),
												ServerAddress.SvcEP_VEditor());

			_worker.RunWorkerAsync(new StartParameters(programGuid,
													   zoomMode,
													   zoomLevel));
		}

		#endregion

		#region class .. Event Handlers

		private void _worker_DoWork(object sender,
									DoWorkEventArgs e)
		{
			StartParameters request = e.Argument as StartParameters;
			if (request == null)
			{
				throw new ArgumentNullException("e.Aargument (StartParameters)");
			}

			try
			{
				// Arguments are positional. The program's Guid goes first as a one-element array,
				// Mode and Level are the 28th and 29th arguments, and every other argument is
				// null. Any change to the contract's parameter order must be matched here.
				_proxy.EditVPrograms(new Guid[] { request.ProgramGuid },
									 null,
									 null,
									 null,
									 null,
									 null,
									 null,
									 null,
									 null,
									 null,
									 null,
									 null,
									 null,
									 null,
									 null,
									 null,
									 null,
									 null,
									 null,
									 null,
									 null,
									 null,
									 null,
									 null,
									 null,
									 null,
									 null,
									 request.Mode,
									 request.Level,
									 null,
									 null,
									 null,
									 null,
									 null);
			}

			catch (Exception exception)
			{
				// An abort caused by Cancel is reported as cancelled. Any other failure is
				// rethrown, and BackgroundWorker hands it to OnComplete as the error.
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
				// Close throws on a faulted channel, so a faulted one is aborted instead. Either
				// way this proxy is finished, and the next Start builds another.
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
			NotifyOnComplete(e.Cancelled,
							 e.Error);
		}
		#endregion
	}
}
