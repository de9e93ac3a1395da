/*
 * Runs add, edit, delete and expand requests for video series, programs, media and program
 * bookmarks on a background worker, then reports the outcome through OnComplete. Each public Start
 * method refuses to run while the worker is busy, renews the proxy and hands the worker one
 * parameter object. That object's class and its Target and Operation tags choose which proxy call
 * _worker_DoWork makes. Before that call, UploadArt posts any cover art stream over HTTP and may
 * replace ArtMD5 with the server's reply. After every run the proxy is closed or aborted, and the
 * completion handler passes the cancelled flag, error and result to subscribers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.Text;
using EltaTo.Media.Generic;
using EltaTo.Media.Video;
using EltaTo.Media.Video.Bookmarks;

namespace EltaTo.AMS.ClientTools.Agent.Video.Editor
{
    /// <summary>
    /// The type argument T is only consulted by StartDelete, which picks the series, program or
    /// medium parameter class from it. All other Start methods choose their target by overload and
    /// parameter list, whatever T is.
    /// </summary>
    public class EditVideoAgent<T> : EditVAgent
        where T : Media.Generic.MediaItem
    {
        #region Event handling

        /// <summary>
        /// Signature of the completion callback. On a cancelled or failed run, result is null.
        /// Otherwise it is whatever the proxy add call returned, or null for operations that return
        /// nothing.
        /// </summary>
        public delegate void CompleteDelegate(bool cancelled, Exception error, object result);

        /// <summary>
        /// Backing delegate for OnComplete. Every read and write goes through _eventLocker, so
        /// adding and removing handlers on other threads cannot tear the combined delegate.
        /// </summary>
        protected CompleteDelegate _onComplete = null;

        /// <summary>
        /// The accessors are written by hand so every change to the handler list happens under
        /// _eventLocker, the same lock NotifyOnComplete takes when it reads the list.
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
                    // Removing a null handler (OnComplete -= null) clears every subscriber at
                    // once, instead of being the usual no-op.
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
        /// Copies the delegate under the lock and invokes it outside the lock. Handlers therefore
        /// never run while _eventLocker is held. A handler that unsubscribes during the call cannot
        /// deadlock, and it does not change the snapshot being invoked.
        /// </summary>
        protected virtual void NotifyOnComplete(bool cancelled, Exception error, object result)
        {
            CompleteDelegate evt;
            lock (_eventLocker)
            {
                // Delegates are immutable, so this local copy stays valid even if handlers are
                // added or removed right after the lock is released.
                evt = _onComplete;
            }
            if (evt != null)
            {
                // Invoked synchronously. An exception thrown by a handler propagates to whoever
                // called NotifyOnComplete, which here is the worker's completion handler.
                evt(cancelled, error, result);
            }
        }

        #endregion

        #region Operation and target

        /// <summary>
        /// The kind of request a parameter object carries. _worker_DoWork switches on it first and
        /// then on Target.
        /// </summary>
        public enum Operation
        {
            Add,
            Edit,
            Delete,
            Expand
        }

        /// <summary>
        /// The kind of item a request acts on. Series, Program and Medium each map to one parameter
        /// class. Bookmark is shared by the add, remove and clear bookmark classes, which are told
        /// apart by Operation or by runtime type.
        /// </summary>
        public enum Target
        {
            None,
            Series,
            Program,
            Medium,
            Bookmark
        }

        /// <summary>
        /// Base for every request the worker receives. It carries the operation and target tags,
        /// the item guids and the cover art, given either as an existing ArtMD5 or as a stream to
        /// upload. Tags and guids are fixed at construction. ArtMD5 and ArtStream stay writable so
        /// UploadArt can fill in the server's reply and release the stream.
        /// </summary>
        private class BasicParameters
        {
            #region Properties

            private Operation _operation;
            public Operation Operation
            {
                get { return _operation; }
                private set { _operation = value; }
            }

            private Target _target;
            public Target Target
            {
                get { return _target; }
                private set { _target = value; }
            }

            private Guid[] _guids;
            /// <summary>
            /// Null when the caller passed no list, as for adds. The setter is protected so the
            /// bookmark classes can supply a single program guid after calling the base constructor
            /// with null.
            /// </summary>
            public Guid[] Guids
            {
                get { return _guids; }
                protected set { _guids = value; }
            }

            private string _artmd5;
            public string ArtMD5
            {
                get { return _artmd5; }
                set { _artmd5 = value; }
            }

            /// <summary>
            /// Assigning a new value closes the previous stream when OwnsArtStream is true, so
            /// setting null is how an owned stream gets released. A stream that is not owned is
            /// only dropped, never closed.
            /// </summary>
            private Stream _artStream;
            public Stream ArtStream
            {
                get { return _artStream; }
                set
                {
                    // At construction the field is still null, so the first assignment never
                    // closes anything. The ownership flag checked below is the one in effect at
                    // the moment of replacement.
                    if (_artStream != null)
                    {
                        if (_ownsArtStream)
                        {
                            _artStream.Close();
                        }
                    }
                    _artStream = value;
                }
            }

            /// <summary>
            /// True when the caller handed the art stream over and expects this object to close it
            /// after use. False means the caller keeps responsibility for the stream.
            /// </summary>
            private bool _ownsArtStream;
            public bool OwnsArtStream
            {
                get { return _ownsArtStream; }
                private set { _ownsArtStream = value; }
            }

            #endregion

            #region Construction

            /// <summary>
            /// Stores the caller's values. ArtStream is assigned before OwnsArtStream, which is
            /// harmless because nothing is stored yet that could be closed.
            /// </summary>
            public BasicParameters(Target target, Operation operation, List<System.Guid> guids, string artmd5, Stream artStream, bool ownsArtStream)
            {
                Target = target;
                Operation = operation;
                // The list is copied into a new array, so later changes to the caller's list do
                // not affect a request already queued on the worker.
                if (guids != null)
                {
                    Guids = guids.ToArray();
                }
                ArtMD5 = artmd5;
                // The stream is kept open here and only released later by UploadArt, after it has
                // been sent or skipped.
                ArtStream = artStream;
                OwnsArtStream = ownsArtStream;
            }

            #endregion
        }

        /// <summary>
        /// Series request. Nullable members mean "not given". An add replaces nulls with defaults,
        /// while an edit passes them through unchanged to the proxy.
        /// </summary>
        private class SeriesParameters : BasicParameters
        {
            #region Properties

            private bool? _allowDelete;
            public bool? AllowDelete
            {
                get { return _allowDelete; }
                private set { _allowDelete = value; }
            }

            private bool? _allowRefresh;
            public bool? AllowRefresh
            {
                get { return _allowRefresh; }
                private set { _allowRefresh = value; }
            }

            private long? _vdbid;
            public long? VDBID
            {
                get { return _vdbid; }
                private set { _vdbid = value; }
            }

            private string _title;
            public string Title
            {
                get { return _title; }
                private set { _title = value; }
            }

            private string _titleDisplay;
            public string TitleDisplay
            {
                get { return _titleDisplay; }
                private set { _titleDisplay = value; }
            }

            private string _description;
            public string Description
            {
                get { return _description; }
                private set { _description = value; }
            }

            private string _descriptionSource;
            public string DescriptionSource
            {
                get { return _descriptionSource; }
                private set { _descriptionSource = value; }
            }

            /// <summary>
            /// Defaults to true. Only StartExpandSeries sets it, through an object initializer, and
            /// the series expand call reads it.
            /// </summary>
            private bool _expandMoviesOnly = true;
            public bool ExpandMoviesOnly
            {
                get { return _expandMoviesOnly; }
                set { _expandMoviesOnly = value; }
            }

            #endregion

            #region Construction

            /// <summary>
            /// Fixes Target to Series. Each of the remaining arguments is stored without checks.
            /// </summary>
            public SeriesParameters(Operation operation, List<Guid> guids, string artmd5, Stream artStream, bool ownsArtStream, bool? allowDelete, bool? allowRefresh, long? vdbid, string title, string titleDisplay, string description, string descriptionSource)
                : base(Target.Series, operation, guids, artmd5, artStream, ownsArtStream)
            {
                AllowDelete = allowDelete;
                AllowRefresh = allowRefresh;
                VDBID = vdbid;
                Title = title;
                TitleDisplay = titleDisplay;
                Description = description;
                DescriptionSource = descriptionSource;
            }

            #endregion
        }

        /// <summary>
        /// Program request with every editable program field. Nullable members mean "not given",
        /// and adds replace them with defaults in _worker_DoWork. SeriesGuid and MediumGuid link
        /// the program to a series and to the medium it is added to.
        /// </summary>
        private class ProgramParameters : BasicParameters
        {
            #region Properties

            private DateTime? _expires;
            public DateTime? Expires
            {
                get { return _expires; }
                private set { _expires = value; }
            }

            private bool? _visible;
            public bool? Visible
            {
                get { return _visible; }
                private set { _visible = value; }
            }

            private bool? _allowDelete;
            public bool? AllowDelete
            {
                get { return _allowDelete; }
                private set { _allowDelete = value; }
            }

            private bool? _allowRefresh;
            public bool? AllowRefresh
            {
                get { return _allowRefresh; }
                private set { _allowRefresh = value; }
            }

            private long? _vdbid;
            public long? VDBID
            {
                get { return _vdbid; }
                private set { _vdbid = value; }
            }

            private string _titleSort;
            public string TitleSort
            {
                get { return _titleSort; }
                private set { _titleSort = value; }
            }

            private string _titleDisplay;
            public string TitleDisplay
            {
                get { return _titleDisplay; }
                private set { _titleDisplay = value; }
            }

            private string _titleCutName;
            public string TitleCutName
            {
                get { return _titleCutName; }
                private set { _titleCutName = value; }
            }

            private AspectRatio? _discAspectRatio;
            public AspectRatio? DiscAspectRatio
            {
                get { return _discAspectRatio; }
                private set { _discAspectRatio = value; }
            }

            private AspectRatio? _videoAspectRatio;
            public AspectRatio? VideoAspectRatio
            {
                get { return _videoAspectRatio; }
                private set { _videoAspectRatio = value; }
            }

            private AudienceRating? _audienceRating;
            public AudienceRating? AudienceRating
            {
                get { return _audienceRating; }
                private set { _audienceRating = value; }
            }

            private AudienceRating? _audienceRatingUser;
            public AudienceRating? AudienceRatingUser
            {
                get { return _audienceRatingUser; }
                private set { _audienceRatingUser = value; }
            }

            private ReleaseDate _releaseDate;
            public ReleaseDate ReleaseDate
            {
                get { return _releaseDate; }
                private set { _releaseDate = value; }
            }

            private int? _runningTime;
            public int? RunningTime
            {
                get { return _runningTime; }
                private set { _runningTime = value; }
            }

            private bool? _threeD;
            public bool? ThreeD
            {
                get { return _threeD; }
                private set { _threeD = value; }
            }

            private double? _season;
            public double? Season
            {
                get { return _season; }
                private set { _season = value; }
            }

            private double? _episode;
            public double? Episode
            {
                get { return _episode; }
                private set { _episode = value; }
            }

            private int? _starRating;
            public int? StarRating
            {
                get { return _starRating; }
                private set { _starRating = value; }
            }

            private DateTime? _lastPlayedOn;
            public DateTime? LastPlayedOn
            {
                get { return _lastPlayedOn; }
                private set { _lastPlayedOn = value; }
            }

            private string _studio;
            public string Studio
            {
                get { return _studio; }
                private set { _studio = value; }
            }

            private string _plot;
            public string Plot
            {
                get { return _plot; }
                private set { _plot = value; }
            }

            private string _plotSummary;
            public string PlotSummary
            {
                get { return _plotSummary; }
                private set { _plotSummary = value; }
            }

            private string _plotSummarySource;
            public string PlotSummarySource
            {
                get { return _plotSummarySource; }
                private set { _plotSummarySource = value; }
            }

            private string _review;
            public string Review
            {
                get { return _review; }
                private set { _review = value; }
            }

            private bool? _bonus;
            public bool? Bonus
            {
                get { return _bonus; }
                private set { _bonus = value; }
            }

            private ZoomMode? _zoomMode;
            public ZoomMode? ZoomMode
            {
                get { return _zoomMode; }
                private set { _zoomMode = value; }
            }

            private int? _zoomLevel;
            public int? ZoomLevel
            {
                get { return _zoomLevel; }
                private set { _zoomLevel = value; }
            }

            private VBookmarkSet _bookmarks;
            public VBookmarkSet Bookmarks
            {
                get { return _bookmarks; }
                private set { _bookmarks = value; }
            }

            private CategoryInSomething[] _categories;
            public CategoryInSomething[] Categories
            {
                get { return _categories; }
                private set { _categories = value; }
            }

            private GenreInSomething[] _genres;
            public GenreInSomething[] Genres
            {
                get { return _genres; }
                private set { _genres = value; }
            }

            private ParticipantInSomething[] _participants;
            public ParticipantInSomething[] Participants
            {
                get { return _participants; }
                private set { _participants = value; }
            }

            private Guid? _seriesGuid;
            public Guid? SeriesGuid
            {
                get { return _seriesGuid; }
                private set { _seriesGuid = value; }
            }

            private Guid? _mediumGuid;
            public Guid? MediumGuid
            {
                get { return _mediumGuid; }
                private set { _mediumGuid = value; }
            }

            #endregion
            #region Construction

            /// <summary>
            /// Fixes Target to Program. The list arguments are copied to arrays only when non-null,
            /// so a missing list stays null rather than becoming an empty array.
            /// </summary>
            public ProgramParameters(Operation operation, List<Guid> guids, string artmd5, Stream artStream, bool ownsArtStream, DateTime? expires, bool? visible, bool? allowDelete, bool? allowRefresh, long? vdbid, string titleSort, string titleDisplay, string titleCutName, AspectRatio? discAspectRatio, AspectRatio? videoAspectRatio, AudienceRating? audienceRating, AudienceRating? audienceRatingUser, ReleaseDate releaseDate, int? runningTime, bool? threeD, double? season, double? episode, int? starRating, DateTime? lastPlayedOn, string studio, string plot, string plotSummary, string plotSummarySource, string review, bool? bonus, ZoomMode? zoomMode, int? zoomLevel, VBookmarkSet bookmarks, List<CategoryInSomething> categories, List<GenreInSomething> genres, List<ParticipantInSomething> participants, Guid? seriesGuid, Guid? mediumGuid)
                : base(Target.Program, operation, guids, artmd5, artStream, ownsArtStream)
            {
                Expires = expires;
                Visible = visible;
                AllowDelete = allowDelete;
                AllowRefresh = allowRefresh;
                VDBID = vdbid;
                TitleSort = titleSort;
                TitleDisplay = titleDisplay;
                TitleCutName = titleCutName;
                DiscAspectRatio = discAspectRatio;
                VideoAspectRatio = videoAspectRatio;
                AudienceRating = audienceRating;
                AudienceRatingUser = audienceRatingUser;
                ReleaseDate = releaseDate;
                RunningTime = runningTime;
                ThreeD = threeD;
                Season = season;
                Episode = episode;
                StarRating = starRating;
                LastPlayedOn = lastPlayedOn;
                Studio = studio;
                Plot = plot;
                PlotSummary = plotSummary;
                PlotSummarySource = plotSummarySource;
                Review = review;
                Bonus = bonus;
                ZoomMode = zoomMode;
                ZoomLevel = zoomLevel;
                // A null bookmark set leaves Bookmarks null. The set object itself is stored as
                // given, not copied.
                if (bookmarks != null)
                {
                    Bookmarks = bookmarks;
                }
                if (categories != null)
                {
                    Categories = categories.ToArray();
                }
                if(genres != null)
                {
                    Genres = genres.ToArray();
                }
                if (participants != null)
                {
                    Participants = participants.ToArray();
                }
                SeriesGuid = seriesGuid;
                MediumGuid = mediumGuid;
            }

            #endregion
        }

        /// <summary>
        /// Add request for one bookmark on one program. It carries no art, and the program guid
        /// goes into Guids so the shared guard in the worker applies.
        /// </summary>
        private class AddBookmarkParameters : BasicParameters
        {
            #region Properties

            private VBookmark _bookmark;
            public VBookmark Bookmark
            {
                get { return _bookmark; }
                private set { _bookmark = value; }
            }

            private bool _start;
            public bool Start
            {
                get { return _start; }
                private set { _start = value; }
            }

            #endregion

            #region Construction

            /// <summary>
            /// Passes null guids to the base and then sets a one-element array. The Add/Bookmark
            /// branch of the worker reads Guids[0] as the program.
            /// </summary>
            public AddBookmarkParameters(Guid programGuid, VBookmark bookmark, bool start)
                : base(Target.Bookmark, Operation.Add, null, null, null, false)
            {
                // Always exactly one guid, so the worker's empty-guid guard never stops this
                // request.
                Guids = new Guid[] { programGuid };
                Bookmark = bookmark;
                Start = start;
            }

            #endregion
        }

        /// <summary>
        /// Delete request for a single bookmark, identified by program guid and bookmark id. It
        /// shares Target.Bookmark and Operation.Delete with ClearBookmarksParameters, so the worker
        /// tells the two apart by runtime type.
        /// </summary>
        private class RemoveBookmarkParameters : BasicParameters
        {
            #region Properties

            private Guid _bookmarkId;
            public Guid BookmarkId
            {
                get { return _bookmarkId; }
                private set { _bookmarkId = value; }
            }

            #endregion

            #region Construction

            /// <summary>
            /// The program guid becomes Guids[0]. The bookmark id is kept apart because the delete
            /// branch reads it only after checking the type.
            /// </summary>
            public RemoveBookmarkParameters(Guid programGuid, Guid bookmarkId)
                : base(Target.Bookmark, Operation.Delete, null, null, null, false)
            {
                Guids = new Guid[] { programGuid };
                BookmarkId = bookmarkId;
            }

            #endregion
        }

        /// <summary>
        /// Delete request that clears all bookmarks of one program. It adds nothing to the base
        /// beyond placing the program guid in Guids, and the worker recognises it by type.
        /// </summary>
        private class ClearBookmarksParameters : BasicParameters
        {
            #region Construction

            public ClearBookmarksParameters(Guid programGuid)
                : base(Target.Bookmark, Operation.Delete, null, null, null, false)
            {
                Guids = new Guid[] { programGuid };
            }

            #endregion
        }

        /// <summary>
        /// Medium (disc) request used by the medium edit and by deletes. Nullable members mean "not
        /// given" and are passed through unchanged on edit.
        /// </summary>
        private class MediumParameters : BasicParameters
        {
            #region Properties

            private bool? _allowDelete;
            public bool? AllowDelete
            {
                get { return _allowDelete; }
                private set { _allowDelete = value; }
            }

            private bool? _allowRefresh;
            public bool? AllowRefresh
            {
                get { return _allowRefresh; }
                private set { _allowRefresh = value; }
            }

            private long? _vdbid;
            public long? VDBID
            {
                get { return _vdbid; }
                private set { _vdbid = value; }
            }

            private string _title;
            public string Title
            {
                get { return _title; }
                private set { _title = value; }
            }

            private string _titleDisplay;
            public string TitleDisplay
            {
                get { return _titleDisplay; }
                private set { _titleDisplay = value; }
            }

            private string _description;
            public string Description
            {
                get { return _description; }
                private set { _description = value; }
            }
            private string _descriptionSource;
            public string DescriptionSource
            {
                get { return _descriptionSource; }
                private set { _descriptionSource = value; }
            }

            private MediumKind? _kind;
            public MediumKind? Kind
            {
                get { return _kind; }
                private set { _kind = value; }
            }

            /// <summary>
            /// The empty-string initial value is always replaced by the constructor, which stores
            /// whatever is passed, including null.
            /// </summary>
            private string _regionIDs = "";
            public string RegionIDs
            {
                get { return _regionIDs;}
                private set { _regionIDs = value;}
            }

            private int? _discNumber;
            public int? DiscNumber
            {
                get { return _discNumber; }
                private set { _discNumber = value; }
            }

            private string _discSide;
            public string DiscSide
            {
                get { return _discSide; }
                private set { _discSide = value; }
            }

            private int? _discCount;
            public int? DiscCount
            {
                get { return _discCount; }
                private set { _discCount = value; }
            }

            #endregion

            #region Construction

            /// <summary>
            /// Fixes Target to Medium. Each argument is stored without checks.
            /// </summary>
            public MediumParameters(Operation operation, List<Guid> guids, string artmd5, Stream artStream, bool ownsArtStream, bool? allowDelete, bool? allowRefresh, long? vdbid, string title, string titleDisplay, MediumKind? kind, string regionIDs, int? discNumber, string discSide, int? discCount)
                : base(Target.Medium, operation, guids, artmd5, artStream, ownsArtStream)
            {
                AllowDelete = allowDelete;
                AllowRefresh = allowRefresh;
                VDBID = vdbid;
                Title = title;
                TitleDisplay = titleDisplay;
                Kind = kind;
                // Overwrites the field's initial "" value, so a null argument leaves RegionIDs
                // null.
                RegionIDs = regionIDs;
                DiscNumber = discNumber;
                DiscSide = discSide;
                DiscCount = discCount;
            }

            #endregion
        }

        #endregion

        #region Construction

        /// <summary>
        /// Wires the inherited worker to this class's handlers once per agent. The same worker
        /// instance is reused for every Start call.
        /// </summary>
        public EditVideoAgent(AMSServerAddress serverAddress)
            : base(serverAddress)
        {
            // background worker handles add/edit/delete
            _worker.DoWork += new DoWorkEventHandler(_worker_DoWork);
            // The completion handler turns the worker's result, error and cancellation into an
            // OnComplete notification.
            _worker.RunWorkerCompleted +=new RunWorkerCompletedEventHandler(_worker_RunWorkerCompleted);
            // Lets a caller request cancellation. DoWork only checks this after the proxy call has
            // returned, so a running call is not interrupted.
            _worker.WorkerSupportsCancellation = true;
         }

        #endregion

        #region Public routines

        /// <summary>
        /// Starts adding a series. No guids are passed because the item does not exist yet. The new
        /// series' value, as returned by the proxy, becomes the completion result.
        /// </summary>
        public void StartAdd(string artmd5, Stream artStream, bool ownsArtStream, bool? allowDelete, bool? allowRefresh, long? vdbid, string title, string titleDisplay, string description, string descriptionSource)
        {
            // One operation at a time per agent. A second Start while the worker runs throws
            // instead of queuing.
            if (_worker.IsBusy)
            {
                throw new Exception("Already working!");
            }
            // DoWork closes or aborts _proxy at the end of every run, so the proxy is renewed here
            // before each start.
            RenewProxy();
            _worker.RunWorkerAsync(new SeriesParameters(Operation.Add, null, artmd5, artStream, ownsArtStream, allowDelete, allowRefresh, vdbid, title, titleDisplay, description, descriptionSource));
        }

        /// <summary>
        /// Starts editing one or more series given by guid. A null field leaves that property
        /// unchanged only if the proxy treats null that way, because nulls are forwarded as they
        /// are.
        /// </summary>
        public void StartEdit(List<Guid> guids, string artmd5, Stream artStream, bool ownsArtStream, bool? allowDelete, bool? allowRefresh, long? vdbid, string title, string titleDisplay, string description, string descriptionSource)
        {
            if (_worker.IsBusy)
            {
                throw new Exception("Already working!");
            }
            RenewProxy();
            _worker.RunWorkerAsync(new SeriesParameters(Operation.Edit, guids, artmd5, artStream, ownsArtStream, allowDelete, allowRefresh, vdbid, title, titleDisplay, description, descriptionSource));
        }


        /// <summary>
        /// Starts expanding a single series. The guid is wrapped in a one-element list so it passes
        /// the worker's guid guard, which then reads Guids[0].
        /// </summary>
        public void StartExpandSeries(Guid guid, bool moviesOnly)
        {
            if (_worker.IsBusy)
            {
                throw new Exception("Already working!");
            }

            List<Guid> guids = new List<Guid>();
            guids.Add(guid);
            RenewProxy();
            // Every field except the guid is null. The object initializer sets ExpandMoviesOnly
            // after construction, replacing its true default.
            _worker.RunWorkerAsync(new SeriesParameters(Operation.Expand, guids, null, null, false, null, null, null, null, null, null, null) { ExpandMoviesOnly = moviesOnly });
        }

        /// <summary>
        /// Starts adding a program to the medium given by mediumGuid. LastPlayedOn and Bookmarks
        /// are passed as null here, and the worker fills the other unset values with defaults.
        /// </summary>
        public void StartAdd(Guid mediumGuid, string artmd5, Stream artStream, bool ownsArtStream, DateTime? expires, bool? visible, bool? allowDelete, bool? allowRefresh, long? vdbid, string titleSort, string titleDisplay, string titleCutName, AspectRatio? discAspectRatio, AspectRatio? videoAspectRatio, AudienceRating? audienceRating, AudienceRating? audienceRatingUser, ReleaseDate releaseDate, int? runningTime, bool? threeD, double? season, double? episode, int? starRating, string studio, string plot, string plotSummary, string plotSummarySource, string review, bool? bonus, ZoomMode? zoomMode, int? zoomLevel, List<CategoryInSomething> categories, List<GenreInSomething> genres, List<ParticipantInSomething> participants, Guid? seriesGuid)
        {
            if (_worker.IsBusy)
            {
                throw new Exception("Already working!");
            }
            RenewProxy();
            // The null after starRating is lastPlayedOn, and the null after zoomLevel is
            // bookmarks. The last two arguments are seriesGuid and mediumGuid.
            _worker.RunWorkerAsync(new ProgramParameters(Operation.Add, null, artmd5, artStream, ownsArtStream, expires, visible, allowDelete, allowRefresh, vdbid, titleSort, titleDisplay, titleCutName, discAspectRatio, videoAspectRatio, audienceRating, audienceRatingUser, releaseDate, runningTime, threeD, season, episode, starRating, null, studio, plot, plotSummary, plotSummarySource, review, bonus, zoomMode, zoomLevel, null, categories, genres, participants, seriesGuid, mediumGuid));
        }

        /// <summary>
        /// Starts editing one or more programs. Unlike the add, it takes lastPlayedOn and bookmarks
        /// and no medium guid.
        /// </summary>
        public void StartEdit(List<Guid> guids, string artmd5, Stream artStream, bool ownsArtStream, DateTime? expires, bool? visible, bool? allowDelete, bool? allowRefresh, long? vdbid, string titleSort, string titleDisplay, string titleCutName, AspectRatio? discAspectRatio, AspectRatio? videoAspectRatio, AudienceRating? audienceRating, AudienceRating? audienceRatingUser, ReleaseDate releaseDate, int? runningTime, bool? threeD, double? season, double? episode, int? starRating, DateTime? lastPlayedOn, string studio, string plot, string plotSummary, string plotSummarySource, string review, bool? bonus, ZoomMode? zoomMode, int? zoomLevel, VBookmarkSet bookmarks, List<CategoryInSomething> categories, List<GenreInSomething> genres, List<ParticipantInSomething> participants, Guid? seriesGuid)
        {
            if (_worker.IsBusy)
            {
                throw new Exception("Already working!");
            }
            RenewProxy();
            // MediumGuid is null on edit. It is only read by the add branch, so an edit cannot
            // move a program to another medium.
            _worker.RunWorkerAsync(new ProgramParameters(Operation.Edit, guids, artmd5, artStream, ownsArtStream, expires, visible, allowDelete, allowRefresh, vdbid, titleSort, titleDisplay, titleCutName, discAspectRatio, videoAspectRatio, audienceRating, audienceRatingUser, releaseDate, runningTime, threeD, season, episode, starRating, lastPlayedOn, studio, plot, plotSummary, plotSummarySource, review, bonus, zoomMode, zoomLevel, bookmarks, categories, genres, participants, seriesGuid, null));
        }

        /// <summary>
        /// Starts expanding the given programs into a series. The whole guid list reaches the
        /// proxy, unlike the series expand, which uses only the first guid.
        /// </summary>
        public void StartExpandPrograms(List<Guid> guids)
        {
            if (_worker.IsBusy)
            {
                throw new Exception("Already working!");
            }
            RenewProxy();
            // Only the operation and guids matter. The thirty-three nulls fill every optional
            // program field, and false means no art stream is owned.
            _worker.RunWorkerAsync(new ProgramParameters(Operation.Expand, guids, null, null, false,
                null, null, null, null, null, null, null, null, null, null, null,
                null, null, null, null, null, null, null, null, null, null, null,
                null, null, null, null, null, null, null, null, null, null, null));
        }

        /// <summary>
        /// Starts adding one bookmark to a program. The start flag is forwarded unchanged to the
        /// proxy's bookmark call.
        /// </summary>
        public void StartAddBookmark(Guid programGuid, VBookmark bookmark, bool start)
        {
            if (_worker.IsBusy)
            {
                throw new Exception("Already working!");
            }
            RenewProxy();
            _worker.RunWorkerAsync(new AddBookmarkParameters(programGuid, bookmark, start));
        }

        /// <summary>
        /// Starts removing one bookmark, identified by id, from the given program.
        /// </summary>
        public void StartRemoveBookmark(Guid programGuid, Guid bookmarkId)
        {
            if (_worker.IsBusy)
            {
                throw new Exception("Already working!");
            }
            RenewProxy();
            _worker.RunWorkerAsync(new RemoveBookmarkParameters(programGuid, bookmarkId));
        }

        /// <summary>
        /// Starts removing all bookmarks of the given program.
        /// </summary>
        public void StartClearBookmarks(Guid programGuid)
        {
            if (_worker.IsBusy)
            {
                throw new Exception("Already working!");
            }
            RenewProxy();
            _worker.RunWorkerAsync(new ClearBookmarksParameters(programGuid));
        }

        /// <summary>
        /// Starts editing one or more media (discs). This overload differs from the series edit by
        /// taking a MediumKind and disc fields after titleDisplay.
        /// </summary>
        public void StartEdit(List<Guid> guids, string artmd5, Stream artStream, bool ownsArtStream, bool? allowDelete, bool? allowRefresh, long? vdbid, string title, string titleDisplay, MediumKind? kind, string regionIDs, int? discNumber, string discSide, int? discCount)
        {
            if (_worker.IsBusy)
            {
                throw new Exception("Already working!");
            }
            RenewProxy();
            _worker.RunWorkerAsync(new MediumParameters(Operation.Edit, guids, artmd5, artStream, ownsArtStream, allowDelete, allowRefresh, vdbid, title, titleDisplay, kind, regionIDs, discNumber, discSide, discCount));
        }

        /// <summary>
        /// Starts deleting one item, choosing series, program or medium from T. The worker deletes
        /// only the first guid, so exactly one item is removed per call.
        /// </summary>
        public void StartDelete(Guid guid)
        {
            if (_worker.IsBusy)
            {
                throw new Exception("Already working!");
            }
            List<Guid> guids = new List<Guid>();
            guids.Add(guid);
            RenewProxy();
            // If T is none of VSeries, VProgram or VMedium, no branch matches. Nothing is started,
            // so OnComplete is not raised for that call.
            if (typeof(T) == typeof(VSeries))
            {
                _worker.RunWorkerAsync(new SeriesParameters(Operation.Delete, guids, null, null, false, null, null, null, null, null, null, null));
            }
            else if (typeof(T) == typeof(VProgram))
            {
                _worker.RunWorkerAsync(new ProgramParameters(Operation.Delete, guids, null, null, false,
                    null, null, null, null, null, null, null, null, null, null, null,
                    null, null, null, null, null, null, null, null, null, null, null,
                    null, null, null, null, null, null, null, null, null, null, null));
            }
            else if (typeof(T) == typeof(VMedium))
            {
                _worker.RunWorkerAsync(new MediumParameters(Operation.Delete, guids, null, null, false, null, null, null, null, null, null, null, null, null, null));
            }
        }
        #endregion

        #region Private routines

        /// <summary>
        /// Sends the art stream to the server when no ArtMD5 was given, and stores the server's
        /// non-empty reply as ArtMD5 for the proxy call that follows. In every path an owned stream
        /// is closed before returning, including when the upload throws. Upload exceptions are not
        /// caught here and end the run through DoWork's catch.
        /// </summary>
        private void UploadArt(BasicParameters basicParameters)
        {
            if (basicParameters == null)
            {
                throw new ArgumentNullException("basicParameters");
            }
            // An ArtMD5 that is already set wins over a stream. The stream is then never sent,
            // only released below if owned.
            if ((string.IsNullOrEmpty(basicParameters.ArtMD5)) && (basicParameters.ArtStream != null))
            {
                StringBuilder sbUrl = new StringBuilder();
                sbUrl.Append("http://");
                sbUrl.Append(ServerAddress.IPAddress);
                sbUrl.Append(":");
                // The upload goes to the port one above the proxy port. For example, a server
                // address with port 8000 receives the art on port 8001.
                int port = ServerAddress.Port + 1;
                sbUrl.Append(port.ToString());
                sbUrl.Append("/ams/cybevan/management/veditor/coverart");

                try
                {
                    HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(sbUrl.ToString());
                    request.Method = "POST";
                    request.ContentType = "image/jpeg";
                    // Uses the stream's full Length. That requires a stream which supports Length,
                    // and for a seekable stream Length throws nothing.
                    request.ContentLength = basicParameters.ArtStream.Length;

                    Stream stream = request.GetRequestStream();

                    // Copies in 32 KB chunks from the stream's current position until Read returns
                    // 0, writing only the bytes actually read in each pass.
                    byte[] buffer = new byte[32768];
                    int bytesRead = 0;
                    do
                    {
                        bytesRead = basicParameters.ArtStream.Read(buffer, 0, buffer.Length);
                        if (bytesRead > 0)
                        {
                            stream.Write(buffer, 0, bytesRead);
                        }
                    } while (bytesRead > 0);
                    stream.Close();

                    // Reads the whole response body as text. An empty body leaves ArtMD5 as it
                    // was, which is null or empty in this branch.
                    HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                    string result = new StreamReader(response.GetResponseStream()).ReadToEnd();
                    response.Close();
                    // Only a non-empty reply replaces ArtMD5. The proxy call then refers to the
                    // uploaded art by this value instead of by the stream.
                    if (!string.IsNullOrEmpty(result))
                    {
                        basicParameters.ArtMD5 = result;
                    }
                }
                finally
                {
                    // dispose of the stream if applicable
                    if (basicParameters.OwnsArtStream)
                    {
                        // Setting null goes through the ArtStream setter, which closes the stream
                        // because OwnsArtStream is true.
                        basicParameters.ArtStream = null;
                    }
                }
            }
            else if (basicParameters.OwnsArtStream)
            {
                // Art given by its ArtMD5 is not uploaded, but an owned stream is still closed.
                basicParameters.ArtStream = null;
            }
        }

        #endregion

        #region Background worker

        // calls the appropriate add/edit/delete
        private void _worker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                e.Result = null;
                // Every Start method queues an object derived from BasicParameters, so this cast
                // and the later subclass casts match the Target and Operation tags each
                // constructor set.
                BasicParameters basicParameter = (BasicParameters)e.Argument;
                // Runs before the switch so that any uploaded art's reply is in ArtMD5 when the
                // add or edit call reads it. Deletes and expands carry no art, so nothing is sent
                // for them.
                UploadArt(basicParameter);

                // Dispatches on operation and then on target. Combinations that no Start method
                // produces, such as adding a medium, fall through and do nothing, leaving Result
                // null.
                switch (basicParameter.Operation)
                {
                    case Operation.Add:
                        switch (basicParameter.Target)
                        {
                            case Target.Series:
                                {
                                    SeriesParameters seriesParameters = (SeriesParameters)e.Argument;
                                    // AllowDelete and AllowRefresh default to true and VDBID to 0.
                                    // Title and description values are passed even when null. The
                                    // proxy's return value becomes the completion result.
                                    e.Result = _proxy.AddVSeries(
                                        seriesParameters.ArtMD5,
                                        seriesParameters.AllowDelete == null ? true : (bool)seriesParameters.AllowDelete,
                                        seriesParameters.AllowRefresh == null ? true : (bool)seriesParameters.AllowRefresh,
                                        seriesParameters.VDBID == null ? 0 : (long)seriesParameters.VDBID,
                                        seriesParameters.Title,
                                        seriesParameters.TitleDisplay,
                                        seriesParameters.Description,
                                        seriesParameters.DescriptionSource);
                                    break;
                                }
                            case Target.Program:
                                {
                                    // Target.Program is set only by the ProgramParameters
                                    // constructor, so this cast holds.
                                    ProgramParameters programParameters = (ProgramParameters)e.Argument;
                                    // Each unset value gets a fixed default: e.g. titles become
                                    // "Unknown", release date ReleaseDate(2000, 0, 0), running
                                    // time 1, ThreeD false, zoom level 100, Expires
                                    // DateTime.MinValue, missing guids Guid.Empty, missing lists
                                    // empty arrays. Bookmarks are passed as they are, which is
                                    // null when coming from StartAdd.
                                    e.Result = _proxy.AddVProgram(
                                        programParameters.MediumGuid == null ? Guid.Empty : (Guid)programParameters.MediumGuid,
                                        programParameters.ArtMD5,
                                        programParameters.Visible == null ? true : (bool)programParameters.Visible,
                                        programParameters.AllowDelete == null ? true : (bool)programParameters.AllowDelete,
                                        programParameters.AllowRefresh == null ? true : (bool)programParameters.AllowRefresh,
                                        programParameters.Expires == null ? DateTime.MinValue : (DateTime)programParameters.Expires,
                                        programParameters.VDBID == null ? 0 : (long)programParameters.VDBID,
                                        programParameters.TitleSort == null ? "Unknown" : programParameters.TitleSort,
                                        programParameters.TitleDisplay == null ? "Unknown" : programParameters.TitleDisplay,
                                        programParameters.TitleCutName == null ? "" : programParameters.TitleCutName,
                                        programParameters.DiscAspectRatio == null ? AspectRatio.Major : (AspectRatio)programParameters.DiscAspectRatio,
                                        programParameters.VideoAspectRatio == null ? AspectRatio.Major : (AspectRatio)programParameters.VideoAspectRatio,
                                        programParameters.AudienceRating == null ? 0 : (AudienceRating)programParameters.AudienceRating,
                                        programParameters.AudienceRatingUser == null ? 0 : (AudienceRating)programParameters.AudienceRatingUser,
                                        programParameters.ReleaseDate == null ? new ReleaseDate(2000, 0, 0) : programParameters.ReleaseDate,
                                        programParameters.RunningTime == null ? 1 : (int)programParameters.RunningTime,
                                        programParameters.ThreeD == null ? false : (bool)programParameters.ThreeD,
                                        programParameters.Season == null ? 0 : (double)programParameters.Season,
                                        programParameters.Episode == null ? 0 : (double)programParameters.Episode,
                                        programParameters.StarRating == null ? 0 : (int)programParameters.StarRating,
                                        programParameters.Studio == null ? "" : programParameters.Studio,
                                        programParameters.Plot == null ? "" : programParameters.Plot,
                                        programParameters.PlotSummary == null ? "" : programParameters.PlotSummary,
                                        programParameters.PlotSummarySource == null ? "" : programParameters.PlotSummarySource,
                                        programParameters.Review == null ? "" : programParameters.Review,
                                        programParameters.Bonus == null ? false : (bool)programParameters.Bonus,
                                        programParameters.ZoomMode == null ? 0 : (ZoomMode)programParameters.ZoomMode,
                                        programParameters.ZoomLevel == null ? 100 : (int)programParameters.ZoomLevel,
                                        programParameters.Bookmarks,
                                        programParameters.Categories == null ? new CategoryInSomething[0] : programParameters.Categories,
                                        programParameters.Genres == null ? new GenreInSomething[0] : programParameters.Genres,
                                        programParameters.Participants == null ? new ParticipantInSomething[0] : programParameters.Participants,
                                        programParameters.SeriesGuid == null ? Guid.Empty : (Guid)programParameters.SeriesGuid);
                                    break;
                                }
                            case Target.Bookmark:
                                {
                                    // An early return still runs the finally block, so the proxy
                                    // is closed. The run completes as neither cancelled nor
                                    // failed, with a null result.
                                    if ((basicParameter.Guids == null) || (basicParameter.Guids.Count() <= 0))
                                    {
                                        // must have specified a guid
                                        return;
                                    }
                                    // Add combined with Bookmark is produced only by
                                    // AddBookmarkParameters, so the cast holds. Guids[0] is the
                                    // program that receives the bookmark.
                                    AddBookmarkParameters bookmarkParameters = (AddBookmarkParameters)e.Argument;
                                    _proxy.AddVProgramBookmark(basicParameter.Guids[0], bookmarkParameters.Bookmark, bookmarkParameters.Start);
                                    break;
                                }
                        }
                        break;
                    case Operation.Edit:
                        // Edits need at least one guid. With none, the run ends quietly with a
                        // null result, and the proxy is still closed by the finally block.
                        if ((basicParameter.Guids == null) || (basicParameter.Guids.Count() <= 0))
                        {
                            // must have specified a guid
                            return;
                        }
                        switch (basicParameter.Target)
                        {
                            case Target.Series:
                                {
                                    SeriesParameters seriesParameters = (SeriesParameters)e.Argument;
                                    // Passes the nullable values unchanged. An edit returns
                                    // nothing, so the completion result stays null.
                                    _proxy.EditVSeries(seriesParameters.Guids, seriesParameters.ArtMD5, seriesParameters.AllowDelete, seriesParameters.AllowRefresh, seriesParameters.VDBID, seriesParameters.Title, seriesParameters.TitleDisplay, seriesParameters.Description, seriesParameters.DescriptionSource);
                                    break;
                                }
                            case Target.Program:
                                {
                                    ProgramParameters programParameters = (ProgramParameters)e.Argument;
                                    // The whole guid array and every nullable field go to the
                                    // proxy as they are. MediumGuid is not part of the edit call.
                                    _proxy.EditVPrograms(programParameters.Guids, programParameters.ArtMD5, programParameters.Expires, programParameters.Visible, programParameters.AllowDelete, programParameters.AllowRefresh, programParameters.VDBID, programParameters.TitleSort, programParameters.TitleDisplay, programParameters.TitleCutName, programParameters.DiscAspectRatio, programParameters.VideoAspectRatio, programParameters.AudienceRating, programParameters.AudienceRatingUser, programParameters.ReleaseDate, programParameters.RunningTime, programParameters.ThreeD, programParameters.Season, programParameters.Episode, programParameters.StarRating, programParameters.LastPlayedOn, programParameters.Studio, programParameters.Plot, programParameters.PlotSummary, programParameters.PlotSummarySource, programParameters.Review, programParameters.Bonus, programParameters.ZoomMode, programParameters.ZoomLevel, programParameters.Bookmarks, programParameters.Categories, programParameters.Genres, programParameters.Participants, programParameters.SeriesGuid);
                                    break;
                                }
                            case Target.Medium:
                                {
                                    MediumParameters mediumParameters = (MediumParameters)e.Argument;
                                    _proxy.EditVMediums(mediumParameters.Guids, mediumParameters.ArtMD5, mediumParameters.AllowDelete, mediumParameters.AllowRefresh, mediumParameters.VDBID, mediumParameters.Title, mediumParameters.TitleDisplay, mediumParameters.Kind, mediumParameters.RegionIDs, mediumParameters.DiscNumber, mediumParameters.DiscSide, mediumParameters.DiscCount);
                                    break;
                                }
                        }
                        break;
                    case Operation.Delete:
                        // Deletes also require a guid. Only Guids[0] is used below, even if more
                        // were supplied.
                        if ((basicParameter.Guids == null) || (basicParameter.Guids.Count() <= 0))
                        {
                            // must have specified a guid
                            return;
                        }
                        switch (basicParameter.Target)
                        {
                            case Target.Series:
                                // Series, program and medium deletes each remove the single item
                                // named by the first guid. No parameter subclass is needed for
                                // them.
                                _proxy.DeleteVSeries(basicParameter.Guids[0]);
                                break;
                            case Target.Program:
                                _proxy.DeleteVProgram(basicParameter.Guids[0]);
                                break;
                            case Target.Medium:
                                _proxy.DeleteVMedium(basicParameter.Guids[0]);
                                break;
                            case Target.Bookmark:
                                // Remove and clear share Target.Bookmark and Operation.Delete, so
                                // the runtime type decides which call is made. Any other type here
                                // makes no call.
                                if (e.Argument is RemoveBookmarkParameters)
                                {
                                    RemoveBookmarkParameters removeBookmarkParameters = (RemoveBookmarkParameters)e.Argument;
                                    _proxy.RemoveVProgramBookmark(basicParameter.Guids[0], removeBookmarkParameters.BookmarkId);
                                }
                                else if (e.Argument is ClearBookmarksParameters)
                                {
                                    _proxy.ClearVProgramBookmarks(basicParameter.Guids[0]);
                                }
                                break;
                        }
                        break;
                    case Operation.Expand:
                        // Expands need a guid too. Series uses only the first one, while programs
                        // send the full array.
                        if ((basicParameter.Guids == null) || (basicParameter.Guids.Count() <= 0))
                        {
                            // must have specified a guid
                            return;
                        }
                        switch (basicParameter.Target)
                        {
                            case Target.Series:
                                SeriesParameters seriesParameters = (SeriesParameters)e.Argument;
                                // ExpandMoviesOnly is true unless StartExpandSeries passed false.
                                _proxy.ExpandSeries(seriesParameters.Guids[0], seriesParameters.ExpandMoviesOnly);
                                break;
                            case Target.Program:
                                ProgramParameters programParameters = (ProgramParameters)e.Argument;
                                // Sends every program guid in one call, so all of them are
                                // expanded together.
                                _proxy.ExpandProgramsToSeries(programParameters.Guids);
                                break;
                        }
                        break;
                }
                // Cancellation is only observed after the proxy call has finished, so the
                // server-side change may already have happened. Setting Cancel makes the
                // completion report cancelled, and the result is then unavailable.
                if (_worker.CancellationPending)
                {
                    e.Cancel = true;
                }
            }
            catch (Exception ex)
            {
                // An aborted proxy channel is reported as a cancellation rather than an error, so
                // subscribers get cancelled true and a null error.
                if (ex is CommunicationObjectAbortedException)
                {
                    // eg: ams stopped while this was running, so cancel
                    e.Cancel = true;
                }
                else
                {
                    // Any other exception leaves DoWork and reaches the completion handler as
                    // e.Error, with no result.
                    throw ex;
                }
            }
            finally
            {
                // A channel in the Faulted state cannot be closed, because Close would throw, so
                // it is aborted instead. Either way this proxy is finished, which is why each
                // Start renews it.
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

        // notifies the owner that we are done, with result and errors and cancellations
        private void _worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Stays null whenever the worker's result cannot be read.
            object result = null;
            try
            {
                // Reading Result throws when the run was cancelled or ended with an error. The
                // empty catch keeps result null in those cases, so subscribers rely on the flag
                // and error arguments instead.
                result = e.Result;
            }
            catch
            {
            }
            // Raised once per started run, including runs cut short by a missing guid, which
            // report not cancelled, no error and a null result.
            NotifyOnComplete(e.Cancelled, e.Error, result);
        }

        #endregion

    }
}
