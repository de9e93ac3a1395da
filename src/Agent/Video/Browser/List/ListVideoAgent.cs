/*
 * Fetches lists of video series, programs or media from the browse service on a BackgroundWorker,
 * one page at a time, and passes progress and the final list to subscribers through events.
 * ListVAgent holds the server address, page size, worker, event lock and service proxy that both
 * agents below share. Callers subscribe to OnProgress and OnComplete and then call Start. Start
 * creates a fresh proxy and hands a Parameters snapshot to the worker, whose DoWork pages through
 * the service while ProgressChanged and RunWorkerCompleted unwrap Results objects into the events.
 * Cancel stops paging and aborts the proxy so that an in-flight call ends. ListVideoCGPAgent
 * shares the event plumbing but leaves DoWork to derived classes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.ServiceModel;
using System.ServiceModel.Channels;
using EltaTo.Media.Video;
using EltaTo.Media.Generic;
using Alvotor.Utilities.Extensions;
using EltaTo.AMS.ClientTools.CybevanServerMgmtSvc;

namespace EltaTo.AMS.ClientTools.Agent.Video.Browser.List {
	/// <summary>
	/// Base for the list agents: it owns the shared worker and proxy, and because its constructor
	/// is protected it is only built through derived classes.
	/// </summary>
	public class ListVAgent {

		#region Public Members (Properties, Methods)
		private AMSServerAddress _serverAddress;
		public AMSServerAddress ServerAddress {
			get { return _serverAddress; }
			protected set { _serverAddress = value; }
		}

		private int _pageSize;
		public int PageSize {
			get { return _pageSize; }
			protected set { _pageSize = value; }
		}
		
		/// <summary>
		/// The agents below never read or write this; it is left for callers.
		/// </summary>
		private object _context;
		public object Context {
			get { return _context; }
			set { _context = value; }
		}

		// Lock used for all events
		protected Object _eventLocker = new Object();

		// Worker
		protected BackgroundWorker _worker = new BackgroundWorker();
		#endregion

		#region Public Constructors, Public Methods
		/// <summary>
		/// Rejects a null address but stores pageSize unchecked, because nonpositive values are
		/// normalized later by the Parameters setters. The proxy made here is replaced by every
		/// Start.
		/// </summary>
		protected ListVAgent(AMSServerAddress serverAddress, int pageSize) {
			if (serverAddress == null) throw new ArgumentNullException("serverAddress");
			ServerAddress = serverAddress;
			PageSize = pageSize;
			_proxy = new MgrVBrowseContractClient(AMSServerAddress.Binding(), ServerAddress.SvcEP_VBrowser());
		}

		/// <summary>
		/// Both steps are needed. CancelAsync only sets CancellationPending, which DoWork checks
		/// between pages. Abort cuts off a service call that is already running, and DoWork then
		/// sees a CommunicationObjectAbortedException and reports the run as cancelled.
		/// </summary>
		public void Cancel() {
			_worker.CancelAsync ();
            _proxy.Abort();
		}
		#endregion

		/// <summary>
		/// Valid for one run only: it is replaced on each Start and closed or aborted in the
		/// worker's finally block.
		/// </summary>
		protected MgrVBrowseContractClient _proxy;
	}

    /// <summary>
    /// T selects which list is fetched. Any MediaItem type other than exactly VSeries, VProgram or
    /// VMedium gives Target.None and an empty result.
    /// </summary>
    public class ListVideoAgent<T> : ListVAgent where T : MediaItem {
		#region Data Types
        public enum Target { None, Series, Program, Medium }

        /// <summary>
        /// Immutable snapshot of one request, passed as the worker argument so that the background
        /// thread never reads caller state that could change during the run.
        /// </summary>
        private class Parameters {
            private Target _target;
            public Target Target {
                get { return _target; }
                private set { _target = value; }
            }

			private int _start;
			public int Start {
				get { return _start; }
				// A negative start is clamped to 0.
				private set { _start = value; if (_start < 0) _start = 0; }
			}
			
			private int _count;
			public int Count {
				get { return _count; }
				// Zero or negative means no limit and is stored as -1. DoWork then fetches
				// everything from Start up to the server's total.
				private set { _count = value; if (_count <= 0) _count = -1; }
			}

			private int _pagesize;
			public int PageSize {
				get { return _pagesize; }
				// Zero or negative is stored as -1, and DoWork then uses Count as the page size.
				private set { _pagesize = value; if (_pagesize <= 0) _pagesize = -1; }
			}
			
			private string _category = "";
			public string Category {
				get { return _category; }
				private set { _category = value; }
			}
			
			private string _genre = "";
			public string Genre {
				get { return _genre; }
				private set { _genre = value; }
			}

			private Participation[] _participants;
			public Participation[] Participants {
				get { return _participants; }
				private set { _participants = value; }
			}
			
			private string[] _searchTerms;
			public string[] SearchTerms {
				get { return _searchTerms; }
				private set { _searchTerms = value; }
			}

			private Guid _mediumGuid;
			public Guid MediumGuid {
				get { return _mediumGuid; }
				private set { _mediumGuid = value; }
			}

			private Guid _programGuid;
			public Guid ProgramGuid {
				get { return _programGuid; }
				private set { _programGuid = value; }
			}

			private Guid _seriesGuid;
			public Guid SeriesGuid {
				get { return _seriesGuid; }
				private set { _seriesGuid = value; }
			}

			private AudienceRating _userAudienceRatingFilter;
			public AudienceRating UserAudienceRatingFilter {
				get { return _userAudienceRatingFilter; }
				private set { _userAudienceRatingFilter = value; }
			}

			private bool? _visible;
			public bool? Visible {
				get { return _visible; }
				private set { _visible = value; }
			}

			private string _sortBy = "";
			public string SortBy {
				get { return _sortBy; }
				private set { _sortBy = value; }
			}

			private bool _sortAscending = true;
			public bool SortAscending {
				get { return _sortAscending; }
				private set { _sortAscending = value; }
			}

            private PostFetchSelection _postFetchSelection;
            public PostFetchSelection PostFetchSelection {
                get { return _postFetchSelection; }
                private set { _postFetchSelection = value; }
            }
			
            public Parameters(Target target, int start, int count, int pageSize, string category, string genre, Participation[] participants, string[] searchTerms, Guid mediumGuid, Guid programGuid, Guid seriesGuid, AudienceRating userAudienceRatingFilter, bool? visible, string sortBy, bool sortAscending, PostFetchSelection postFetchSelection) {
                Target = target;
				Start = start;
				Count = count;
				PageSize = pageSize;
				Category = category;
				Genre = genre;
				Participants = participants;
				SearchTerms = searchTerms;
				MediumGuid = mediumGuid;
				ProgramGuid = programGuid;
				SeriesGuid = seriesGuid;
				UserAudienceRatingFilter = userAudienceRatingFilter;
				Visible = visible;
				SortBy = sortBy;
				SortAscending = sortAscending;
                PostFetchSelection = postFetchSelection;
            }
        }

        /// <summary>
        /// Carries one batch to the event handlers, together with the server's total match count. A
        /// batch is either a single page, for progress, or the whole accumulated list, for
        /// completion.
        /// </summary>
        private class Results<U> {
			private int _total;
			public int Total {
				get { return _total; }
				private set { _total = value; }
			}
			
			private List<U> _items;
			public List<U> Items {
				get { return _items; }
				private set { _items = value; }
			}

			private PostFetchSelection _postFetchSelection;
			public PostFetchSelection PostFetchSelection {
				get { return _postFetchSelection; }
				private set { _postFetchSelection = value; }
			}

            public Results(int total, List<U> items, PostFetchSelection postFetchSelection) {
                Total = total;
                Items = items;
				PostFetchSelection = postFetchSelection;
            }
        }
		#endregion

		#region Public Members (Properties, Methods)

		/// <summary>
		/// When true, a Series listing calls ListAllVSeries, which takes only paging and sort
		/// arguments. The category, genre, participant, search, rating and visibility filters are
		/// therefore ignored. Other targets ignore this flag.
		/// </summary>
		private bool _all;
		public bool All {
			get { return _all; }
			private set { _all = value; }
		}

		#region Events
		/// <summary>
		/// Passed unchanged from Start to OnComplete, except that a cancelled or failed run reports
		/// Default.
		/// </summary>
		public enum PostFetchSelection { Default, RetainSelection, LastPlayed }

		public delegate void ProgressDelegate(object sender, int percent, List<T> items, int total);
		protected ProgressDelegate _onProgress = null;
		/// <summary>
		/// Removing null clears every handler at once. Adds and removes are serialized by the
		/// shared lock.
		/// </summary>
		public event ProgressDelegate OnProgress {
			add { lock (_eventLocker) { _onProgress += value; } }
			remove {
				lock (_eventLocker) {
					if (value == null) _onProgress = null;
					else _onProgress -= value;
				}
			}
		}
		/// <summary>
		/// Copies the delegate under the lock and invokes it outside the lock. A concurrent remove
		/// therefore cannot null it between the check and the call, and handlers may unsubscribe
		/// without blocking.
		/// </summary>
		protected virtual void NotifyOnProgress(int percent, List<T> items, int total) {
			ProgressDelegate handler;
			lock (_eventLocker) { handler = _onProgress; }
			if (handler != null) handler(this, percent, items, total);
		}

        public delegate void CompleteDelegate(object sender, List<T> items, int total, bool cancelled, Exception error, PostFetchSelection postFetchSelection);
		protected CompleteDelegate _onComplete = null;
		public event CompleteDelegate OnComplete {
			add { lock (_eventLocker) { _onComplete += value; } }
			remove {
				lock (_eventLocker) {
					if (value == null) _onComplete = null;
					else _onComplete -= value;
				}
			}
		}
        protected virtual void NotifyOnComplete(List<T> items, int total, bool cancelled, Exception error, PostFetchSelection postFetchSelection) {
			CompleteDelegate handler;
			lock (_eventLocker) { handler = _onComplete; }
			if (handler != null) handler(this, items, total, cancelled, error, postFetchSelection);
		}
		#endregion
		#endregion

		/// <summary>
		/// The handlers are wired once here and the worker is reused across runs, which is why
		/// Start refuses to run while the worker is busy.
		/// </summary>
		public ListVideoAgent(AMSServerAddress serverAddress, int pageSize, bool all)
			: base(serverAddress, pageSize) {
			All = all;
			_worker.DoWork += new DoWorkEventHandler(_worker_DoWork);
			_worker.ProgressChanged += new ProgressChangedEventHandler(_worker_ProgressChanged);
			_worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_worker_RunWorkerCompleted);
			_worker.WorkerSupportsCancellation = true;
			_worker.WorkerReportsProgress = true;
		}

        /// <summary>
        /// BackgroundWorker raises ProgressChanged and RunWorkerCompleted on the synchronization
        /// context that is current at this call, such as a UI thread, so the events fire there.
        /// </summary>
        public void Start(int start, int count, string category, string genre, Participation[] participants, string[] searchTerms, Guid mediumGuid, Guid programGuid, Guid seriesGuid, AudienceRating userAudienceRatingFilter, bool? visible, string sortBy, bool sortAscending, PostFetchSelection postFetchSelection) {
            if (_worker.IsBusy) throw new Exception("Already working!");
			
            var target = Target.None;
            // Target is chosen by exact type comparison, so a class derived from VSeries, VProgram
            // or VMedium falls to None.
            if (typeof(T) == typeof(VSeries)) { target = Target.Series; }
            else if (typeof(T) == typeof(VProgram)) { target = Target.Program; }
            else if (typeof(T) == typeof(VMedium)) { target = Target.Medium; }

            // Each run closes its proxy, so every request gets a new one.
            _proxy = new MgrVBrowseContractClient(AMSServerAddress.Binding(), ServerAddress.SvcEP_VBrowser());
            _worker.RunWorkerAsync(new Parameters(target, start, count, PageSize, category, genre, participants, searchTerms, mediumGuid, programGuid, seriesGuid, userAudienceRatingFilter, visible, sortBy, sortAscending, postFetchSelection));
		}

		/// <summary>
		/// Runs on a pool thread. Fetches the first page, turns an open-ended count into a number
		/// using the server total, and then requests further pages until enough items arrive, a
		/// page comes back empty, or cancellation is requested. Each page is reported as progress,
		/// and the full list goes into e.Result.
		/// </summary>
		private void _worker_DoWork(object sender, DoWorkEventArgs e) {
			Parameters args = (Parameters)e.Argument;
			try {
				e.Result = null;
				List<T> results = new List<T>();
				
				int total;
				int count = args.Count;
				int pageSize = args.PageSize;
				// With no page size, the whole count is fetched in one request. If both values
				// were nonpositive, -1 is sent to the service as the page size.
				if (pageSize <= 0) pageSize = count;
				// A page never asks for more than the caller wants: for example, a count of 30
				// with a page size of 50 requests 30.
				if (count > 0 && pageSize > count) pageSize = count;
				int start = args.Start;

				T[] responses = new T[0];
				// The first request sits outside the loop because it also yields total, which an
				// open-ended count needs before the loop condition can be evaluated.
				switch (args.Target) {
					case Target.Series: {
						MediaItem[] x;
						if (All) x = _proxy.ListAllVSeries(out total, start, pageSize, args.SortBy, args.SortAscending);
						else x = _proxy.ListVSeries(out total, start, pageSize, args.Category, args.Genre, args.Participants, args.SearchTerms, args.UserAudienceRatingFilter, args.Visible, args.SortBy, args.SortAscending);
						// The double cast compiles for any T. At run time it succeeds only if the
						// returned array's element type is T or derives from it; otherwise an
						// InvalidCastException reaches the catch and becomes the run's error.
						responses = (T[])(object)x;
						break;
					}
					case Target.Program: {
						MediaItem[] x;
						// For programs, a medium Guid takes precedence over a program Guid, which
						// takes precedence over the general filtered listing. Only that last call
						// uses Category, Genre, Participants and SeriesGuid.
						if (args.MediumGuid != Guid.Empty) x = _proxy.ListVProgramsInMedium(out total, start, pageSize, args.SearchTerms, args.MediumGuid, args.UserAudienceRatingFilter, args.Visible, args.SortBy, args.SortAscending);
						else if (args.ProgramGuid != Guid.Empty) x = _proxy.ListVProgramsInSameMedium(out total, start, pageSize, args.SearchTerms, args.ProgramGuid, args.UserAudienceRatingFilter, args.Visible, args.SortBy, args.SortAscending);
						else x = _proxy.ListVPrograms(out total, start, pageSize, args.Category, args.Genre, args.Participants, args.SearchTerms, args.SeriesGuid, args.UserAudienceRatingFilter, args.Visible, args.SortBy, args.SortAscending);
						responses = (T[])(object)x;
						break;
					}
					case Target.Medium: {
						MediaItem[] x = _proxy.ListVMediums(out total, start, pageSize, args.Category, args.Genre, args.Participants, args.SearchTerms, args.UserAudienceRatingFilter, args.Visible, args.SortBy, args.SortAscending);
						responses = (T[])(object)x;
						break;
					}
					default: {
						// For an unknown target nothing is fetched and responses stays empty, so
						// the loop never runs and the result is an empty list with total 0.
						total = 0;
						break;
					}
				}
				// An open-ended count becomes whatever remains after start: start 20 with total
				// 120 gives a count of 100. If start exceeds total, count turns negative and the
				// loop is skipped.
				if (count < 0) count = total - start;
				results.AddRange(responses);
				// Progress carries only this page's items, not the accumulated list, so a listener
				// that wants everything must append them itself.
				_worker.ReportProgress((results.Count * 100).SafeDivide(count, 0), new Results<T>(total, responses.ToList(), args.PostFetchSelection));

				// An empty page ends the loop even short of count, so requests stop when the
				// server has fewer items than asked for. Trace with start 0, count -1, page 50 and
				// total 120: requests go to offsets 0 (50 items), 50 (50 items) and 100 (20
				// items), after which results reach 120.
				while (results.Count < count && responses.Count() > 0) {
					if (_worker.CancellationPending) break;
					// The offset is recomputed from the items actually received, so a short page
					// does not leave a gap.
					start = args.Start + results.Count;
					// The last page asks only for what is still wanted.
					pageSize = Math.Min(pageSize, count - results.Count);
					switch (args.Target) {
						case Target.Series: {
							MediaItem[] x;
							if (All) x = _proxy.ListAllVSeries(out total, start, pageSize, args.SortBy, args.SortAscending);
							else x = _proxy.ListVSeries(out total, start, pageSize, args.Category, args.Genre, args.Participants, args.SearchTerms, args.UserAudienceRatingFilter, args.Visible, args.SortBy, args.SortAscending);
							responses = (T[])(object)x;
							break;
						}
						case Target.Program: {
							MediaItem[] x;
							if (args.MediumGuid != Guid.Empty) x = _proxy.ListVProgramsInMedium(out total, start, pageSize, args.SearchTerms, args.MediumGuid, args.UserAudienceRatingFilter, args.Visible, args.SortBy, args.SortAscending);
							else if (args.ProgramGuid != Guid.Empty) x = _proxy.ListVProgramsInSameMedium(out total, start, pageSize, args.SearchTerms, args.ProgramGuid, args.UserAudienceRatingFilter, args.Visible, args.SortBy, args.SortAscending);
							else x = _proxy.ListVPrograms(out total, start, pageSize, args.Category, args.Genre, args.Participants, args.SearchTerms, args.SeriesGuid, args.UserAudienceRatingFilter, args.Visible, args.SortBy, args.SortAscending);
							responses = (T[])(object)x;
							break;
						}
						case Target.Medium: {
							MediaItem[] x = _proxy.ListVMediums(out total, start, pageSize, args.Category, args.Genre, args.Participants, args.SearchTerms, args.UserAudienceRatingFilter, args.Visible, args.SortBy, args.SortAscending);
							responses = (T[])(object)x;
							break;
						}
					}
					results.AddRange(responses);
                    _worker.ReportProgress((results.Count * 100).SafeDivide(count, 0), new Results<T>(total, responses.ToList(), args.PostFetchSelection));
				}
                // Cancellation is only noticed between pages. Setting e.Cancel makes
                // RunWorkerCompletedEventArgs.Result throw when read, so the completion handler
                // gets no items even though some were fetched.
                if (_worker.CancellationPending) e.Cancel = true;
                e.Result = new Results<T>(total, results, args.PostFetchSelection);
            } catch (Exception error) {
                // Aborting the proxy during a call surfaces as this exception and is treated as a
                // cancellation. Any other error is rethrown, and BackgroundWorker hands it to
                // RunWorkerCompleted as e.Error.
                if (error is CommunicationObjectAbortedException) {
					e.Cancel = true;
                } else {
					throw error;
                }
            } finally {
                // A faulted channel cannot be closed normally, so it is aborted; otherwise it is
                // closed. Either way this proxy is finished, which is why Start builds a new one.
                if (_proxy.State == CommunicationState.Faulted) {
                    _proxy.Abort();
                } else {
                    _proxy.Close();
                }
            }
		}

		/// <summary>
		/// UserState is expected to be a Results&lt;T&gt; from DoWork. If the cast fails, listeners
		/// get the percentage with null items and a total of 0.
		/// </summary>
		void _worker_ProgressChanged(object sender, ProgressChangedEventArgs e) {
            Results<T> results = null;
            try { results = (Results<T>)e.UserState; }
            catch { }
            if (results == null)
                NotifyOnProgress(e.ProgressPercentage, null, 0);
            else
                NotifyOnProgress(e.ProgressPercentage, results.Items, results.Total);
		}

		/// <summary>
		/// Reading e.Result throws when the run was cancelled or failed. The swallowed exception
		/// leaves results null, so such runs report null items, a total of 0 and Default selection,
		/// with the cause given in the cancelled and error arguments.
		/// </summary>
		void _worker_RunWorkerCompleted (object sender, RunWorkerCompletedEventArgs e) {
            Results<T> results = null;
            try { results = (Results<T>)e.Result; }
            catch { }
            if (results == null)
                NotifyOnComplete(null, 0, e.Cancelled, e.Error, PostFetchSelection.Default);
            else
                NotifyOnComplete(results.Items, results.Total, e.Cancelled, e.Error, results.PostFetchSelection);
		}
	}

	/// <summary>
	/// Uses the same worker, proxy and event pattern as ListVideoAgent, but the fetch itself is
	/// abstract. A derived _worker_DoWork reads the protected Parameters from e.Argument and must
	/// supply a Results&lt;T&gt; as the progress UserState and as e.Result for the events to carry
	/// items.
	/// </summary>
	public abstract class ListVideoCGPAgent<T> : ListVAgent {
		#region Data Types
		/// <summary>
		/// Clamps values the same way as the list agent's Parameters: a negative start becomes 0,
		/// and a nonpositive count or page size becomes -1. It has no target or category fields and
		/// adds ParticipantKind.
		/// </summary>
		protected class Parameters {
			private int _start;
			public int Start {
				get { return _start; }
				private set { _start = value; if (_start < 0) _start = 0; }
			}
			
			private int _count;
			public int Count {
				get { return _count; }
				private set { _count = value; if (_count <= 0) _count = -1; }
			}
			
			private int _pagesize;
			public int PageSize {
				get { return _pagesize; }
				private set { _pagesize = value; if (_pagesize <= 0) _pagesize = -1; }
			}
			
			private string[] _searchTerms;
			public string[] SearchTerms {
				get { return _searchTerms; }
				private set { _searchTerms = value; }
			}
			
			private ParticipantKind _participantKind;
			public ParticipantKind ParticipantKind {
				get { return _participantKind; }
				private set { _participantKind = value; }
			}

			private AudienceRating _userAudienceRatingFilter;
			public AudienceRating UserAudienceRatingFilter {
				get { return _userAudienceRatingFilter; }
				private set { _userAudienceRatingFilter = value; }
			}

			private bool? _visible;
			public bool? Visible {
				get { return _visible; }
				private set { _visible = value; }
			}

			private bool _sortAscending = true;
			public bool SortAscending {
				get { return _sortAscending; }
				private set { _sortAscending = value; }
			}
			
			public Parameters(int start, int count, int pageSize, string[] searchTerms, ParticipantKind participantKind, AudienceRating userAudienceRatingFilter, bool? visible, bool sortAscending) {
				Start = start;
				Count = count;
				PageSize = pageSize;
				SearchTerms = searchTerms;
				ParticipantKind = participantKind;
				UserAudienceRatingFilter = userAudienceRatingFilter;
				Visible = visible;
				SortAscending = sortAscending;
			}
		}

		protected class Results<U> {
			private int _total;
			public int Total {
				get { return _total; }
				private set { _total = value; }
			}
			
			private List<U> _items;
			public List<U> Items {
				get { return _items; }
				private set { _items = value; }
			}

			public Results(int total, List<U> items) {
				Total = total;
				Items = items;
			}
		}
		#endregion

		#region Events
		public delegate void CompleteDelegate(object sender, List<T> items, int total, bool cancelled, Exception error);
		protected CompleteDelegate _onComplete = null;
		public event CompleteDelegate OnComplete {
			add { lock (_eventLocker) { _onComplete += value; } }
			remove {
				lock (_eventLocker) {
					if (value == null) _onComplete = null;
					else _onComplete -= value;
				}
			}
		}
		protected virtual void NotifyOnComplete(List<T> items, int total, bool cancelled, Exception error) {
			CompleteDelegate handler;
			lock (_eventLocker) { handler = _onComplete; }
			if (handler != null) handler(this, items, total, cancelled, error);
		}

		public delegate void ProgressDelegate(object sender, int percent, List<T> items, int total);
		protected ProgressDelegate _onProgress = null;
		public event ProgressDelegate OnProgress {
			add { lock (_eventLocker) { _onProgress += value; } }
			remove {
				lock (_eventLocker) {
					if (value == null) _onProgress = null;
					else _onProgress -= value;
				}
			}
		}
		protected virtual void NotifyOnProgress(int percent, List<T> items, int total) {
			ProgressDelegate handler;
			lock (_eventLocker) { handler = _onProgress; }
			if (handler != null) handler(this, percent, items, total);
		}
		#endregion

		public ListVideoCGPAgent(AMSServerAddress serverAddress, int pageSize) : base(serverAddress, pageSize) {
			_worker.DoWork += new DoWorkEventHandler(_worker_DoWork);
			_worker.ProgressChanged += new ProgressChangedEventHandler(_worker_ProgressChanged);
			_worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_worker_RunWorkerCompleted);
			_worker.WorkerSupportsCancellation = true;
			_worker.WorkerReportsProgress = true;
		}

		public void Start(int start, int count, string[] searchTerms, ParticipantKind participantKind, AudienceRating userAudienceRatingFilter, bool? visible, bool sortAscending) {
			if (_worker.IsBusy) throw new Exception("Already working!");
			// A fresh proxy is created for each run, as in ListVideoAgent.Start. PageSize comes
			// from the constructor.
			_proxy = new MgrVBrowseContractClient(AMSServerAddress.Binding(), ServerAddress.SvcEP_VBrowser());
			_worker.RunWorkerAsync(new Parameters(start, count, PageSize, searchTerms, participantKind, userAudienceRatingFilter, visible, sortAscending));
		}

		protected abstract void _worker_DoWork(object sender, DoWorkEventArgs e);

		private void _worker_ProgressChanged(object sender, ProgressChangedEventArgs e) {
			Results<T> results = null;
            try { results = (Results<T>)e.UserState; }
            catch { }
            if (results == null)
                NotifyOnProgress(e.ProgressPercentage, null, 0);
            else
                NotifyOnProgress(e.ProgressPercentage, results.Items, results.Total);
		}

		/// <summary>
		/// Cancelled or failed runs make e.Result throw; the exception is swallowed, so those runs
		/// report null items and a total of 0.
		/// </summary>
		void _worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
			Results<T> results = null;
            try { results = (Results<T>)e.Result; }
            catch { }
            if (results == null)
                NotifyOnComplete(null, 0, e.Cancelled, e.Error);
            else
                NotifyOnComplete(results.Items, results.Total, e.Cancelled, e.Error);
		}
	}
}
