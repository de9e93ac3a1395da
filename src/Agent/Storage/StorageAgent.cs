using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.ServiceModel;
using ElderaStorage = EltaTo.Storage;
using System.Timers;

namespace EltaTo.AMS.ClientTools.Agent.Storage
{
    /// <summary>
    /// Allows to Start/End location of Video files
    /// </summary>
    public class StorageAgent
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
        protected CybevanServerMgmtSvc.MgrStorageContractClient _proxy;

        #endregion

        #region Operations
        /// <summary>
        /// Specific request operation
        /// </summary>
        enum Operation
        {
            /// <summary>
            /// Each operation maps to one server call. Only the first three can produce a Result.
            /// </summary>
            GetReport,
            SelectLocation,
            SelectLocations,
            CleanStorage,
        }

        /// <summary>
        /// The parameters for the request
        /// </summary>
        private class RequestParameters
        {
            #region Private fields
            private Operation _operation;
            /// <summary>
            /// Stays Video unless the three-argument constructor is used. GetReport and
            /// CleanStorage never read it.
            /// </summary>
            private ElderaStorage.MediaKind _mediaType = ElderaStorage.MediaKind.Video;
            private ulong _mediaSizeInBytes;
            #endregion

            #region Ppublic properties
            /// <summary>
            /// The Operation to use for this request
            /// </summary>
            public Operation Operation
            {
                get { return _operation; }
            }

            /// <summary>
            /// The type of content to use for this request
            /// </summary>
            public ElderaStorage.MediaKind MediaType
            {
                get { return _mediaType; }
                private set { _mediaType = value; }
            }

            /// <summary>
            /// Size of the media content to use for this request
            /// </summary>
            public ulong MediaSizeInBytes
            {
                get { return _mediaSizeInBytes; }
                private set { _mediaSizeInBytes = value; }
            }
            #endregion

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="operation">Operation to use for this request</param>
            public RequestParameters(Operation operation)
            {
                // Leaves MediaType at Video and the size at 0, for operations that send neither.
                _operation = operation;
            }

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="operation">Operation to use for this request</param>
            /// <param name="mediaType">Type of content to use for this request</param>
            /// <param name="mediaSizeInBytes">Size of content to use for this request</param>
            public RequestParameters(Operation operation, ElderaStorage.MediaKind mediaType, ulong mediaSizeInBytes)
            {
                _operation = operation;
                MediaType = mediaType;
                MediaSizeInBytes = mediaSizeInBytes;
            }
        }

        /// <summary>
        /// The result of the request
        /// </summary>
        private class Result
        {
            #region Private fields
            /// <summary>
            /// Each constructor sets Operation together with exactly one payload. The completion
            /// handler relies on Operation to know which property is filled.
            /// </summary>
            private Operation _operation;
            private ElderaStorage.StorageLocationReport _report;
            private ElderaStorage.StorageLocation _location;
            private List<ElderaStorage.StorageLocation>_locations;
            
            #endregion

            #region Ppublic properties
            /// <summary>
            /// The reported Operation
            /// </summary>
            public Operation Operation
            {
                get { return _operation; }
            }

            /// <summary>
            /// The Storage Report to use for this request
            /// </summary>
            public ElderaStorage.StorageLocationReport Report
            {
                get { return _report; }
                private set { _report = value; }
            }

            /// <summary>
            /// The Storage Location to use for this request
            /// </summary>
            public ElderaStorage.StorageLocation Location
            {
                get { return _location; }
                private set { _location = value; }
            }

            /// <summary>
            /// List of Storage Location to use for this request
            /// </summary>
            public List<ElderaStorage.StorageLocation> Locations
            {
                get { return _locations; }
                private set { _locations = value; }
            }
            #endregion

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="report">Storage Location Report received</param>
            public Result(ElderaStorage.StorageLocationReport report)
            {
                _operation = Operation.GetReport;
                Report = report;
            }

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="location">Storage Location for the request</param>
            public Result(ElderaStorage.StorageLocation location)
            {
                _operation = Operation.SelectLocation;
                Location = location;
            }

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="locations">List of Storage Location for the request</param>
            public Result(List<ElderaStorage.StorageLocation> locations)
            {
                _operation = Operation.SelectLocations;
                Locations = locations;
            }
        }
        
        #endregion


        /// <summary>
        /// One worker per instance, so FetchReport, SelectLocation, SelectLocations and
        /// CleanAllStorage cannot overlap.
        /// </summary>
        protected BackgroundWorker _worker = new BackgroundWorker();
        /// <summary>
        /// Construct an instance for the given server
        /// </summary>
        /// <param name="serverAddress">IP address of the server</param>
        public StorageAgent(AMSServerAddress serverAddress)
            {
            if (serverAddress == null) throw new ArgumentNullException("serverAddress");
            ServerAddress = serverAddress;
            _proxy = new CybevanServerMgmtSvc.MgrStorageContractClient(AMSServerAddress.Binding(), ServerAddress.SvcEP_Storage());
            _worker.DoWork += new DoWorkEventHandler(_worker_DoWork);			// run all processing on a worker thread
            _worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_worker_RunWorkerCompleted);
            _worker.WorkerSupportsCancellation = true;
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

        #region Events
        /// <summary>
        /// Completion event
        /// </summary>
        public delegate void CompleteDelegate(object sender, bool cancelled, Exception error);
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
                if (value == null)	_onComplete = null;
                else				_onComplete -= value;
                }
        }
    }
        /// <summary>
        /// Raise OnComplete event
        /// </summary>
        protected virtual void NotifyOnComplete(bool cancelled, Exception error)
        {
            CompleteDelegate temp;
            lock (_eventLocker)
            {
                // The delegate is copied under the lock and invoked outside it, so handlers run
                // unlocked and a concurrent removal cannot empty it between the test and the call.
                temp = _onComplete;
            }
            if (temp != null)
            {
                temp(this, cancelled, error);
            }
        }


        /// <summary>
        /// ReportAvailable event
        /// </summary>
        public delegate void ReportAvailableDelegate(object sender, ElderaStorage.StorageLocationReport report);
        protected ReportAvailableDelegate _onReportAvailable = null;
        /// <summary>
        /// Initialised along with the instance, before any accessor can run. The lazy check in
        /// EventLocker therefore never creates a second object, and all four events here share one
        /// lock.
        /// </summary>
        private object _eventLocker = new object();
        /// <summary>
        /// Report available event
        /// </summary>
        public event ReportAvailableDelegate OnReportAvailable
        {
            add
            {
                lock (EventLocker)
                {
                    _onReportAvailable += value;
                }
            }
            remove
            {
                lock (EventLocker)
                {
                    if (value == null)
                    {
                        _onReportAvailable = null;
                    }
                    else
                    {
                        _onReportAvailable -= value;
                    }
                }
            }
        }
        /// <summary>
        /// Raise OnReportAvailable event
        /// </summary>
        protected virtual void NotifyOnReportAvailable(ElderaStorage.StorageLocationReport report)
        {
            ReportAvailableDelegate temp;
            lock (EventLocker)
            {
                temp = _onReportAvailable;
            }
            if (temp != null)
            {
                temp(this, report);
            }
        }


        /// <summary>
        /// LocationSelected event
        /// </summary>
        public delegate void LocationSelectedDelegate(object sender, ElderaStorage.StorageLocation location);
        protected LocationSelectedDelegate _onLocationSelected = null;
        /// <summary>
        /// Location selected event
        /// </summary>
        public event LocationSelectedDelegate OnLocationSelected
        {
            add
            {
                lock (EventLocker)
                {
                    _onLocationSelected += value;
                }
            }
            remove
            {
                lock (EventLocker)
                {
                    if (value == null)
                    {
                        _onLocationSelected = null;
                    }
                    else
                    {
                        _onLocationSelected -= value;
                    }
                }
            }
        }
        /// <summary>
        /// Raise OnLocationSelected event
        /// </summary>
        protected virtual void NotifyOnLocationSelected(ElderaStorage.StorageLocation location)
        {
            LocationSelectedDelegate temp;
            lock (EventLocker)
            {
                temp = _onLocationSelected;
            }
            if (temp != null)
            {
                temp(this, location);
            }
        }


        /// <summary>
        /// LocationsSelected event
        /// </summary>
        public delegate void LocationsSelectedDelegate(object sender, List<ElderaStorage.StorageLocation> locations);
        protected LocationsSelectedDelegate _onLocationsSelected = null;
        /// <summary>
        /// Locations selected event
        /// </summary>
        public event LocationsSelectedDelegate OnLocationsSelected
        {
            add
            {
                lock (EventLocker)
                {
                    _onLocationsSelected += value;
                }
            }
            remove
            {
                lock (EventLocker)
                {
                    if (value == null)
                    {
                        _onLocationsSelected = null;
                    }
                    else
                    {
                        _onLocationsSelected -= value;
                    }
                }
            }
        }
        /// <summary>
        /// Raise OnLocationsSelected event
        /// </summary>
        protected virtual void NotifyOnLocationsSelected(List<ElderaStorage.StorageLocation> locations)
        {
            LocationsSelectedDelegate temp;
            lock (EventLocker)
            {
                temp = _onLocationsSelected;
            }
            if (temp != null)
            {
                temp(this, locations);
            }
        }

        protected object EventLocker
        {
            get
            {
                // Creates an object only if the field is null, which the field initializer already
                // prevents.
                if (_eventLocker == null)
                {
                    _eventLocker = new object();
                }
                return _eventLocker;
            }
        }

        #endregion

        /// <summary>
        /// Attempt to start to retrieving Storage locations
        /// </summary>
        /// <remarks>Completion notified via various events</remarks>
        public void FetchReport()
        {
            // One request at a time per instance; any start while busy throws.
            if (_worker.IsBusy) throw new System.Exception("Already working!");
            // Each run closes its proxy, so every request gets a new one.
            _proxy = new CybevanServerMgmtSvc.MgrStorageContractClient(AMSServerAddress.Binding(), ServerAddress.SvcEP_Storage());
            _worker.RunWorkerAsync(new RequestParameters(Operation.GetReport));
        }

        /// <summary>
        /// Attempt to select location for Video
        /// </summary>
        /// <param name="mediaType">Kind of media to write on the location</param>
        /// <param name="mediaSizeInBytes">Size in bytes of the media content</param>
        /// <remarks>Completion notified via various events</remarks>
        public void SelectLocation (ElderaStorage.MediaKind mediaType, ulong mediaSizeInBytes)
        {
            if (_worker.IsBusy) throw new System.Exception("Already working!");
            _proxy = new CybevanServerMgmtSvc.MgrStorageContractClient(AMSServerAddress.Binding(), ServerAddress.SvcEP_Storage());
            _worker.RunWorkerAsync(new RequestParameters(Operation.SelectLocation, mediaType, mediaSizeInBytes));
        }

        /// <summary>
        /// Attempt to select list of available location for backup/synchronization
        /// </summary>
        /// <param name="mediaType">Kind of media to write on the location</param>
        /// <param name="mediaSizeInBytes">Size in bytes of the media content</param>
        /// <remarks>Completion notified via various events</remarks>
        public void SelectLocations(ElderaStorage.MediaKind mediaType, ulong mediaSizeInBytes)
        {
            if (_worker.IsBusy) throw new System.Exception("Already working!");
            _proxy = new CybevanServerMgmtSvc.MgrStorageContractClient(AMSServerAddress.Binding(), ServerAddress.SvcEP_Storage());
            _worker.RunWorkerAsync(new RequestParameters(Operation.SelectLocations, mediaType, mediaSizeInBytes));
        }

        /// <summary>
        /// Delete all storage layout on existing locations
        /// </summary>
        /// <remarks>Completion notified via various events</remarks>
        public void CleanAllStorage()
        {
            if (_worker.IsBusy) throw new System.Exception("Already working!");
            _proxy = new CybevanServerMgmtSvc.MgrStorageContractClient(AMSServerAddress.Binding(), ServerAddress.SvcEP_Storage());
            _worker.RunWorkerAsync(new RequestParameters(Operation.CleanStorage));
        }

        /// <summary>
        /// Job handler
        /// </summary>
        private void _worker_DoWork(object sender, DoWorkEventArgs e)
        {
            // A missing or mistyped argument ends the job with no Result and no error.
            RequestParameters args = e.Argument as RequestParameters;
            if (args == null)
                return;

            // Result stays null unless the server answers with an object. A null answer to a
            // request that expects one becomes the generic error below.
            e.Result = null;
            try
            {
                // No cancel flag is checked here; only an abort from Cancel ends a job early.
                switch (args.Operation)
                {
                    case Operation.GetReport:
                        ElderaStorage.StorageLocationReport report = _proxy.GetStorageReport();
                        if (report != null)
                            e.Result = new Result(report);
                        break;

                    case Operation.SelectLocation:
                        ElderaStorage.StorageLocation location = _proxy.SelectStorageLocation(args.MediaType, args.MediaSizeInBytes);
                        if (location != null)
                            e.Result = new Result(location);
                        break;

                    case Operation.SelectLocations:
                        // Turned into a list because Result and the event carry a List, not an
                        // array.
                        ElderaStorage.StorageLocation[] locations = _proxy.SelectStorageLocations(args.MediaType, args.MediaSizeInBytes);
                        if (locations != null)
                            e.Result = new Result(locations.ToList());
                        break;

                    // No payload comes back, so Result stays null and only OnComplete is raised.
                    case Operation.CleanStorage:
                        _proxy.CleanAllStorage();
                        break;
                }
                if (e.Result == null && args.Operation != Operation.CleanStorage)
                    throw new System.Exception("Unable to process request");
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
                // A faulted channel cannot be closed, so it is aborted. After this the proxy
                // cannot carry another call.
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

        /// <summary>
        /// Notify all suscribers
        /// </summary>
        private void _worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
            {
            Result result = null;
            // Reading Result throws when the job failed or was cancelled, and the empty catch
            // leaves result null.
            try
                {
                result = (Result)e.Result;
                }

            catch
                {
                }

            // A failure keeps its own error, a cancel comes without one, and an empty answer
            // carries the job's "Unable to process request".
            // OnComplete is raised before the data event, so its handlers run before the report or
            // location is delivered.
            NotifyOnComplete(e.Cancelled, e.Error);

            // Each data event fires only for its own operation and only with a non-null payload.
            if ((result != null) && (result.Operation == Operation.GetReport) && (result.Report != null))
                {
                NotifyOnReportAvailable (result.Report);
                }

            if ((result != null) && (result.Operation == Operation.SelectLocation) && (result.Location != null))
                {
                NotifyOnLocationSelected(result.Location);
                }

            if ((result != null) && (result.Operation == Operation.SelectLocations) && (result.Locations != null))
                {
                NotifyOnLocationsSelected(result.Locations);
                }
            }
        }
    }
