/*
 * Sends requests to the server's Identify service on a BackgroundWorker, one at a time. A request
 * either fetches video identification credentials or asks the server to update video metadata for
 * one or several media, chosen directly or through program identifiers. Each start method refuses
 * to run while the worker is busy, creates a new service client in _proxy and queues a
 * RequestParameters. _worker_DoWork makes the matching service call and then closes or aborts that
 * client. _worker_RunWorkerCompleted turns the outcome into one OnComplete event with the returned
 * address fields, the cancelled flag and any error, and Cancel aborts the active client, which the
 * running call reports as a cancellation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ServiceModel;
using EltaTo.AMS.ClientTools.CybevanServerMgmtSvc;

namespace EltaTo.AMS.ClientTools.Agent.Video.Import
{
	public class IwsCredentialAgent
    {
        #region Private Properties

        private AMSServerAddress _serverAddress;
        public AMSServerAddress ServerAddress
        {
            get { return this._serverAddress; }
            protected set { this._serverAddress = value; }
        }

        protected object _eventLocker = new object();

        #region Private Internal OnComplete Event

        /// <summary>
        /// Handlers receive the address fields unpacked. They are null, with port 0, when no
        /// address was returned.
        /// </summary>
        public delegate void CompleteDelegate(object sender, String ipAddress, int port, string userName, string password, bool cancelled, Exception error);
        protected CompleteDelegate _onComplete;
        public event CompleteDelegate OnComplete
        {
            add
            {
                lock (this._eventLocker)
                {
                    this._onComplete += value;
                }
            }
            remove
            {
                lock (this._eventLocker)
                {
                    // Removing null clears every handler at once instead of doing nothing.
                    if (value == null)
                    {
                        this._onComplete = null;
                    }
                    else
                    {
                        this._onComplete -= value;
                    }
                }
            }
        }
        protected virtual void NotifyOnComplete(IWSServerAddress serverAddress, bool cancelled, Exception error)
        {
            CompleteDelegate localOnComplete;
            // The delegate is copied under the lock and invoked outside it. A handler can
            // therefore add or remove handlers without deadlocking, and a removal on another
            // thread cannot empty the delegate between the null check and the call.
            lock (this._eventLocker)
            {
                localOnComplete = this._onComplete;
            }
            if (localOnComplete != null)
            {
                if (serverAddress == null)
                {
                    localOnComplete(this, null, 0, null, null, cancelled, error);
                }
                else
                {
                    localOnComplete(this, serverAddress.IPAddress, serverAddress.Port, serverAddress.UserName, serverAddress.Password, cancelled, error);
                }
            }
        }

        #endregion

        /// <summary>
        /// Selects which Identify service call _worker_DoWork makes.
        /// </summary>
        private enum Operation
        {
            GetCredentials,
            RefreshMedium,
            RefreshMediums,
            RefreshMediumViaProgram,
            RefreshMediumsViaProgram
        }
        private class RequestParameters
        {
            private Operation _operation;
            public Operation Operation
            {
                get { return this._operation; }
                private set { this._operation = value; }
            }
            private List<Guid> _guids = null;
            public List<Guid> Guids
            {
                get { return this._guids; }
                private set { this._guids = value; }
            }
            /// <summary>
            /// Returns the identifier only when the list holds exactly one. With no list, an empty
            /// list or several entries it returns Guid.Empty, so a list of two identifiers gives
            /// Guid.Empty.
            /// </summary>
            public Guid Guid
            {
                get
                {
                    if (this.Guids != null)
                    {
                        if (this.Guids.Count == 1)
                        {
                            return this.Guids[0];
                        }
                    }
                    return Guid.Empty;
                }
            }

            /// <summary>
            /// No start method in this class sets this, so every request sends false.
            /// </summary>
            private bool _forceRefresh = false;
            public bool ForceRefresh
            {
                get { return this._forceRefresh; }
                set { this._forceRefresh = value; }
            }
            /// <summary>
            /// Leaves Guids null. This constructor is used for GetCredentials, which needs no
            /// identifiers.
            /// </summary>
            public RequestParameters(Operation operation)
            {
                this.Operation = operation;
            }
            public RequestParameters(Operation operation, Guid guid)
            {
                this.Operation = operation;
                this.Guids = new List<Guid>();
                this.Guids.Add(guid);
            }
            public RequestParameters(Operation operation, List<Guid> guids)
            {
                this.Operation = operation;
                // Keeps the caller's list itself and turns it into an array only when the worker
                // runs. A null list makes that ToArray call throw, and the exception reaches
                // OnComplete as the error.
                this.Guids = guids;
            }
        }
        /// <summary>
        /// Carries the address returned by GetCredentials from the worker thread to the completion
        /// handler.
        /// </summary>
        private class Result
        {
            private IWSServerAddress _serverAddress;
            public IWSServerAddress ServerAddress
            {
                get { return this._serverAddress; }
                private set { this._serverAddress = value; }
            }
            public Result(IWSServerAddress serverAddress)
            {
                this.ServerAddress = serverAddress;
            }
        }

        /// <summary>
        /// Replaced by each start method. Cancel and _worker_DoWork both act on whichever client is
        /// current.
        /// </summary>
        protected IdentifyContractClient _proxy = null;

        protected BackgroundWorker _worker = new BackgroundWorker();

        #endregion

        public IwsCredentialAgent(AMSServerAddress serverAddress)
        {
            if (serverAddress == null)
            {
                throw new ArgumentNullException("serverAddress");
            }

            this.ServerAddress = serverAddress;

            // No request uses this first client, because every start method creates its own before
            // running.
            this._proxy = new IdentifyContractClient(AMSServerAddress.Binding(), this.ServerAddress.SvcEP_Identify());

            this._worker.DoWork += new System.ComponentModel.DoWorkEventHandler(this._worker_DoWork);
            this._worker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this._worker_RunWorkerCompleted);
            // Required for CancelAsync, which throws InvalidOperationException when cancellation
            // is not supported.
            this._worker.WorkerSupportsCancellation = true;
        }

        public void Cancel()
        {
            // CancelAsync only sets CancellationPending, which _worker_DoWork never reads.
            // Aborting the client is what ends a blocking call: the call then throws
            // CommunicationObjectAbortedException, which is marked as a cancellation.
            this._worker.CancelAsync();
            this._proxy.Abort();
        }
        public void GetIwsCredentials()
        {
            // Checked before the client is replaced, so a running call keeps the client it started
            // with.
            if (this._worker.IsBusy)
            {
                throw new Exception("Already working!");
            }
            // Each run closes its proxy, so every request gets a new one.
            this._proxy = new IdentifyContractClient(AMSServerAddress.Binding(), this.ServerAddress.SvcEP_Identify());
            this._worker.RunWorkerAsync(new RequestParameters(Operation.GetCredentials));
        }
        public void RefreshMedium(Guid mediumGuid)
        {
            if (this._worker.IsBusy)
            {
                throw new Exception("Already working!");
            }
            this._proxy = new IdentifyContractClient(AMSServerAddress.Binding(), this.ServerAddress.SvcEP_Identify());
            this._worker.RunWorkerAsync(new RequestParameters(Operation.RefreshMedium, mediumGuid));
        }
        public void RefreshMediums(List<Guid> mediumGuids)
        {
            if (this._worker.IsBusy)
            {
                throw new Exception("Already working!");
            }
            this._proxy = new IdentifyContractClient(AMSServerAddress.Binding(), this.ServerAddress.SvcEP_Identify());
            this._worker.RunWorkerAsync(new RequestParameters(Operation.RefreshMediums, mediumGuids));
        }
        public void RefreshMediumViaProgram(Guid programGuid)
        {
            if (this._worker.IsBusy)
            {
                throw new Exception("Already working!");
            }
            this._proxy = new IdentifyContractClient(AMSServerAddress.Binding(), this.ServerAddress.SvcEP_Identify());
            this._worker.RunWorkerAsync(new RequestParameters(Operation.RefreshMediumViaProgram, programGuid));
        }
        public void RefreshMediumsViaProgram(List<Guid> programGuids)
        {
            if (this._worker.IsBusy)
            {
                throw new Exception("Already working!");
            }
            this._proxy = new IdentifyContractClient(AMSServerAddress.Binding(), this.ServerAddress.SvcEP_Identify());
            this._worker.RunWorkerAsync(new RequestParameters(Operation.RefreshMediumsViaProgram, programGuids));
        }

        // --------------
        // Worker Methods
        // --------------
        #region Worker Methods

        private void _worker_DoWork(object sender, DoWorkEventArgs e)
        {
            RequestParameters request = e.Argument as RequestParameters;
            // Without parameters the worker ends with no result, and OnComplete reports a null
            // address.
            if (request == null)
            {
                return;
            }
            e.Result = null;
            try
            {
                switch (request.Operation)
                {
                    case Operation.GetCredentials: {
                        IWSServerAddress server = this._proxy.GetVideoIdentificationCredentials();
                        e.Result = new Result(server);
                        break;
                    }
                    case Operation.RefreshMedium: {
                        // Uses request.Guid, which holds the single identifier stored by the Guid
                        // constructor.
                        this._proxy.UpdateVideoMetadata_OfMedium(request.Guid, request.ForceRefresh);
                        break;
                        }
                    case Operation.RefreshMediums: {
                        this._proxy.UpdateVideoMetadata_OfMediums(request.Guids.ToArray(), request.ForceRefresh);
                        break;
                    }
                    case Operation.RefreshMediumViaProgram: {
                        this._proxy.UpdateVideoMetadata_OfMediumViaProgram(request.Guid, request.ForceRefresh);
                        break;
                    }
                    case Operation.RefreshMediumsViaProgram: {
                        this._proxy.UpdateVideoMetadata_OfMediumsViaProgram(request.Guids.ToArray(), request.ForceRefresh);
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Only an abort from Cancel counts as a cancellation. Any other exception is
                // rethrown, and BackgroundWorker passes it to RunWorkerCompleted as e.Error.
                if (ex is CommunicationObjectAbortedException)
                {
                    e.Cancel = true;
                }
                else
                {
                    throw ex;
                }
            }
            finally
            {
                // A faulted channel cannot be closed normally, so it is aborted; otherwise Close
                // ends the session.
                if (this._proxy.State == CommunicationState.Faulted)
                {
                    this._proxy.Abort();
                }
                else
                {
                    this._proxy.Close();
                }
            }
            return;
        }
        /// <summary>
        /// BackgroundWorker raises this on the synchronization context captured when RunWorkerAsync
        /// was called, so OnComplete handlers run there; for example, on the UI thread when the
        /// request was started from it.
        /// </summary>
        private void _worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Result result = null;
            try
            {
                // When the work was cancelled or failed, reading e.Result throws, so the exception
                // is swallowed and result stays null. Refresh operations never set a result, so
                // they also report a null address.
                result = (Result)e.Result;
            }
            catch
            {
                // Ignored
            }
            if (result == null)
            {
                this.NotifyOnComplete(null, e.Cancelled, e.Error);
                return;
            }
            // Reached only after a successful GetCredentials, so here e.Cancelled is false and
            // e.Error is null.
            this.NotifyOnComplete(result.ServerAddress, e.Cancelled, e.Error);
        }
        #endregion
    }
}
