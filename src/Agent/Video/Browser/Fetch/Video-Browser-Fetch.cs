using System;
using System.ComponentModel;
using System.ServiceModel;
using EltaTo.Media.Video;
using EltaTo.Media.Generic;
using Alvotor.Utilities.Extensions;

namespace EltaTo.AMS.ClientTools.Agent.Video.Browser.Fetch
{
    /// <summary>
    /// Agent fetching various total count
    /// </summary>
    public class FetchVideoTotalAgent : FetchVAgent
    {
        /// <summary>
        /// Mode of operation of the agent
        /// </summary>
        public enum Mode
        {
            Categories,
            Genres,
            Participants,
            Actors,
            Directors,
            Series,
            Programs,
            ProgramsInSeries,
            Mediums,
        }

        /// <summary>
        /// The parameters for the request
        /// </summary>
        public class Parameters
        {
        #region Private fields
        private Mode _mode;
        private Guid _guid;
        #endregion

        #region Ppublic properties
        /// <summary>
        /// The Mode to use for this request
        /// </summary>
        public Mode Mode
            {
                get { return _mode; }
                private set { _mode = value; }
            }

        /// <summary>
        /// The Guid to use for this request
        /// </summary>
        public Guid Guid
        {
            get { return _guid; }
            private set { _guid = value; }
        }
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="mode">Mode to use for this request</param>
        public Parameters(Mode mode)
            {
            // Only ProgramsInSeries reads Guid, so every other mode can use this constructor.
            Mode = mode;
            }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="mode">Mode to use for this request</param>
        /// <param name="guid">Guid corresponding to the appropriate container</param>
        public Parameters(Mode mode, Guid guid)
            {
            Mode = mode;
            Guid = guid;
            }
        }


        #region Events
        /// <summary>
        /// Completion event
        /// </summary>
        public delegate void CompleteDelegate(object sender, Int32 total, bool cancelled, Exception error);
        protected CompleteDelegate _onComplete = null;
        /// <summary>
        /// Completion event
        /// </summary>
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
                    // Removing null unsubscribes every handler at once.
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
        /// <summary>
        /// Raise OnComplete event
        /// </summary>
        protected virtual void NotifyOnComplete(Int32 total, bool cancelled, Exception error)
        {
            CompleteDelegate temp;
            lock (_eventLocker)
            {
                // The delegate is copied under the lock and invoked outside it. Handlers then run
                // without holding the lock, and a removal on another thread cannot empty the
                // delegate between the null test and the call.
                temp = _onComplete;
            }
            if (temp != null)
            {
                temp(this, total, cancelled, error);
            }
        }
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="serverAddress">Server</param>
        public FetchVideoTotalAgent(AMSServerAddress serverAddress) : base(serverAddress)
        {
            // Handlers are wired once per instance. BackgroundWorker raises RunWorkerCompleted on
            // the thread that called RunWorkerAsync when that thread has a synchronization
            // context, such as a UI thread.
            _worker.DoWork +=new DoWorkEventHandler(_worker_DoWork);
            _worker.RunWorkerCompleted+=new RunWorkerCompletedEventHandler(_worker_RunWorkerCompleted);
            _worker.WorkerSupportsCancellation = true;
        }

        /// <summary>
        /// Start fetching count
        /// </summary>
        /// <param name="mode">Mode to use for this call</param>
        public void Start(Mode mode)
        {
            // One request at a time per instance; a second Start while busy throws.
            if (_worker.IsBusy)	throw (new System.Exception("Already working!"));
            // Each run closes its proxy, so every request gets a new one.
            _proxy = new CybevanServerMgmtSvc.MgrVBrowseContractClient(AMSServerAddress.Binding(), ServerAddress.SvcEP_VBrowser());
            _worker.RunWorkerAsync(new Parameters(mode));
        }

        /// <summary>
        /// Start fetching count
        /// </summary>
        /// <param name="mode">Mode to use for this call</param>
        /// <param name="guid">Guid corresponding to the appropriate container</param>
        public void Start(Mode mode, Guid guid)
        {
            if (_worker.IsBusy) throw (new System.Exception("Already working!"));
            _proxy = new CybevanServerMgmtSvc.MgrVBrowseContractClient(AMSServerAddress.Binding(), ServerAddress.SvcEP_VBrowser());
            _worker.RunWorkerAsync(new Parameters(mode, guid));
        }

        /// <summary>
        /// Job handler
        /// </summary>
        private void _worker_DoWork(object sender, DoWorkEventArgs e)
        {
        // Start always supplies a Parameters here.
        Parameters args = (Parameters)e.Argument;

        try
            {
            e.Result = null;

            // A Mode value without a case here leaves Result null, which the completion handler
            // reports as -1.
            switch (args.Mode)
                {
                case Mode.Categories:
                    e.Result = _proxy.TotalVCategories();
                    break;

                case Mode.Genres:
                    e.Result = _proxy.TotalVGenres();
                    break;

                case Mode.Participants:
                    e.Result = _proxy.TotalVParticipants(ParticipantKind.Null);
                    break;

                case Mode.Actors:
                    e.Result = _proxy.TotalVParticipants(ParticipantKind.Actor);
                    break;

                case Mode.Directors:
                    e.Result = _proxy.TotalVParticipants(ParticipantKind.Director);
                    break;

                case Mode.Series:
                    e.Result = _proxy.TotalVSeries();
                    break;

                case Mode.Mediums:
                    e.Result = _proxy.TotalVMediums();
                    break;

                case Mode.Programs:
                    e.Result = (_proxy.TotalVPrograms());
                    break;

                case Mode.ProgramsInSeries:
                    e.Result = (_proxy.TotalVProgramsInSeries(args.Guid));
                    break;
                }

                // The flag is only checked after the single call returns. A call in flight is
                // interrupted only when Cancel aborts the proxy.
                if (_worker.CancellationPending)
                {
                e.Cancel = true;
                }
            }

        catch (Exception exc)
            {
            // An abort caused by Cancel becomes a cancellation; any other failure reaches the
            // completion handler as Error.
            if (exc is CommunicationObjectAbortedException)
                {
                e.Cancel = true;
                }
            else
                {
                throw exc;
                }
            }

        finally
            {
            // A faulted channel cannot be closed, so it is aborted. After this the proxy cannot
            // carry another call.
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

        private void _worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
        // -1 means no count. Reading Result throws when the job failed or was cancelled, and a
        // null Result fails the Int32 unboxing; both are caught below.
        Int32 count = -1;
        try
            {
            count = (Int32) e.Result;
            }

        catch
            {
            }

        // Any negative value is passed on as -1, so subscribers only need to test for -1.
        if (count < 0)
            {
            NotifyOnComplete(-1, e.Cancelled, e.Error);
            }
        else
            {
            NotifyOnComplete(count, e.Cancelled, e.Error);
            }
        }
    }


    /// <summary>
    /// Base of the agents fetching Video information
    /// </summary>
    public class FetchVAgent
    {
        #region Private data members, Public Properties
        private AMSServerAddress _serverAddress;
        /// <summary>
        /// [public] {get;protected set;} IP address of the server
        /// </summary>
        public AMSServerAddress ServerAddress
        {
            get { return _serverAddress; }
            protected set { _serverAddress = value; }
        }

        /// <summary>
        /// Free slot for the caller; the agent itself never reads it.
        /// </summary>
        private object _context;
        /// <summary>
        /// [public] {get;set;} Parametric data structure for this instance
        /// </summary>
        public object Context
        {
            get { return _context; }
            set { _context = value; }
        }

        /// <summary>
        /// Created in the constructor and again by every start, and closed or aborted at the end
        /// of every job.
        /// </summary>
        protected CybevanServerMgmtSvc.MgrVBrowseContractClient _proxy;
        #endregion

        protected BackgroundWorker _worker = new BackgroundWorker();
        /// <summary>
        /// Guards the completion delegates declared by the derived agents.
        /// </summary>
        protected object _eventLocker = new object();

        /// <summary>
        /// Construct an instance for the given server
        /// </summary>
        /// <param name="serverAddress">IP address of the server</param>
        protected FetchVAgent(AMSServerAddress serverAddress)
        {
            if (serverAddress == null) throw new ArgumentNullException("serverAddress");
            ServerAddress = serverAddress;
            _proxy = new CybevanServerMgmtSvc.MgrVBrowseContractClient(AMSServerAddress.Binding(), ServerAddress.SvcEP_VBrowser());
        }

        /// <summary>
        /// Cancel pending request
        /// </summary>
        public void Cancel()
        {
            // The flag is set first, so a call that has already returned is still seen as
            // cancelled. Aborting then breaks any call still in flight, and the job reports that
            // as a cancellation.
            _worker.CancelAsync();
            _proxy.Abort();
        }
    }


    /// <summary>
    /// Fetch Video items
    /// </summary>
    public class FetchVideoAgent<T> : FetchVAgent where T : MediaItem
    {
        /// <summary>
        /// The parameters for the request
        /// </summary>
        private class RequestParameters
        {
        #region Private fields
        private Guid _guid;
        private bool _fromProgramGuid;
        #endregion

        #region Ppublic properties
        /// <summary>
        /// The Guid to fetch
        /// </summary>
        public Guid Guid
            {
                get { return _guid; }
                private set { _guid = value; }
            }

        /// <summary>
        /// In case of a medium, indicate whether the GUID is for a program
        /// </summary>
        public bool FromProgramGuid
        {
            get { return _fromProgramGuid; }
            private set { _fromProgramGuid = value; }
        }
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="guid">Guid to fetch</param>
        public RequestParameters(Guid guid)
            {
            Guid = guid;
            }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="guid">Guid to fetch</param>
        /// <param name="fromProgramGuid">In case of a medium, indicate the GUID is for a program</param>
        public RequestParameters(Guid guid, bool fromProgramGuid)
            {
            Guid = guid;
            FromProgramGuid = fromProgramGuid;
            }
        }

        #region Events
        /// <summary>
        /// Completion event
        /// </summary>
        public delegate void CompleteDelegate(object sender, T item, bool cancelled, Exception error);
        protected CompleteDelegate _onComplete = null;
        /// <summary>
        /// Completion event
        /// </summary>
        public event CompleteDelegate OnComplete
        {
            add {
                lock (_eventLocker)	{ _onComplete += value; }
                }
            remove {
                lock (_eventLocker)
                    {
                    // Removing null clears every handler.
                    if (value == null)  _onComplete = null;
                    else                _onComplete -= value;
                    }
            }
        }
        /// <summary>
        /// Raise OnComplete event
        /// </summary>
        protected virtual void NotifyOnComplete(T item, bool cancelled, Exception error)
        {
        CompleteDelegate temp;
        // The delegate is copied under the lock and invoked outside it, so a concurrent removal
        // cannot empty it between the test and the call.
        lock (_eventLocker)	temp = _onComplete;
        if (temp != null) temp(this, item, cancelled, error);
        }
        #endregion


        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="serverAddress">Server</param>
        public FetchVideoAgent(AMSServerAddress serverAddress) : base(serverAddress)
        {
        _worker.DoWork += new DoWorkEventHandler(_worker_DoWork);
        _worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_worker_RunWorkerCompleted);
        _worker.WorkerSupportsCancellation = true;
        }

        /// <summary>
        /// Start fetching one item
        /// </summary>
        /// <param name="guid">GUID to fetch (Video Series/Video Program/Video Medium)</param>
        /// <param name="fromProgramGuid">In case of a medium, indicate the GUID is for a program</param>
        public void Start(Guid guid, bool fromProgramGuid = false)
        {
        // One request at a time per instance. By default the GUID is looked up directly as a
        // medium.
        if (_worker.IsBusy) throw new System.Exception("Already working!");
        _proxy = new CybevanServerMgmtSvc.MgrVBrowseContractClient(AMSServerAddress.Binding(), ServerAddress.SvcEP_VBrowser());
        _worker.RunWorkerAsync(new RequestParameters(guid, fromProgramGuid));
        }

        /// <summary>
        /// Job handler
        /// </summary>
        private void _worker_DoWork(object sender, DoWorkEventArgs e)
        {
            RequestParameters args = (RequestParameters)e.Argument;

            try
            {
                e.Result = null;
                // T selects the server call. A T other than VSeries, VProgram or VMedium makes no
                // call and completes with default(T).
                T item = default(T);

                if (typeof(T) == typeof(VSeries))
                    {
                    // The cast goes through object because C# does not convert a concrete type to
                    // a type parameter directly.
                    item = (T) (object) _proxy.GetVSeries(args.Guid);
                    }

                else if (typeof(T) == typeof(VProgram))
                    {
                    item = (T)(object)_proxy.GetVProgram(args.Guid);
                    }

                else if (typeof(T) == typeof(VMedium))
                    {
                    // FromProgramGuid is honoured only for VMedium; the other types ignore it.
                    if (args.FromProgramGuid)
                        item = (T)(object)_proxy.GetVMediumFromProgram(args.Guid);
                    else
                        item = (T)(object)_proxy.GetVMedium(args.Guid);
                    }

                if (_worker.CancellationPending)
                {
                    e.Cancel = true;
                }

                e.Result = item;
            }

            catch (Exception exc)
            {
                if (exc is CommunicationObjectAbortedException)
                {
                    e.Cancel = true;
                }
                else
                {
                    throw exc;
                }
            }

            finally
            {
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

        private void _worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Reading Result throws when the job failed or was cancelled. The empty catch leaves
            // default(T), while the cancel flag and the error still reach the subscriber.
            T result = default(T);
            try
            {
                result = (T)e.Result;
                }

            catch
            {
                }

            if (result == null)
                {
                NotifyOnComplete(default(T), e.Cancelled, e.Error);
                }
            else
                {
                NotifyOnComplete(result, e.Cancelled, e.Error);
                }
            }
        }
    }
