using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Net;
using System.IO;
using System.Threading;
using System.Text;
using EltaTo.Storage;
using Alvotor.Logging;
using Alvotor.Utilities.Extensions;
using Alvotor.Utilities;

namespace EltaTo.AMS.ClientTools
{
    // Cover Art Cache downloads Cover Art from the server to the local machine and is used by controls that display this art
    // This allows displaying the art many times faster. It also allows offline usage of art.
    public class CoverArtCache
    {
        #region MEMBERS

        //===Cache Folders
        public DirectoryInfo RootFolder
        {
            get { return _rootFolder; }
            private set
            {
                _rootFolder = value;
                // A null root also clears all three media folders.
                if (_rootFolder == null)
                {
                    _audioCoverArt = null;
                    _imageCoverArt = null;
                    _videoCoverArt = null;
                    return;
                }

                // SHOULD EXIST AT THIS POINT
                if (!_rootFolder.ReallyExists()) { _rootFolder.Create(); }
                // The ArgumentException is thrown only if the folder still does not exist after
                // the create attempt.
                if (!_rootFolder.ReallyExists()) { throw new ArgumentException("Unable to create root art cache folder."); }

                // NOW MEDIA SPECIFIC ART
                _audioCoverArt = _rootFolder.GetDirectoryInfo("Audio");
                if (!_audioCoverArt.ReallyExists()) { _audioCoverArt.Create(); }
                if (!_audioCoverArt.ReallyExists()) { throw new ArgumentException("Unable to create root/audio art cache folder."); }

                _imageCoverArt = _rootFolder.GetDirectoryInfo("Image");
                if (!_imageCoverArt.ReallyExists()) { _imageCoverArt.Create(); }
                if (!_imageCoverArt.ReallyExists()) { throw new ArgumentException("Unable to create root/image art cache folder."); }

                _videoCoverArt = _rootFolder.GetDirectoryInfo("Video");
                if (!_videoCoverArt.ReallyExists()) { _videoCoverArt.Create(); }
                if (!_videoCoverArt.ReallyExists()) { throw new ArgumentException("Unable to create root/video art cache folder."); }
            }
        }
        private DirectoryInfo _rootFolder;
        private DirectoryInfo _audioCoverArt;
        private DirectoryInfo _imageCoverArt;
        private DirectoryInfo _videoCoverArt;

        public DirectoryInfo AudioCoverArt
        {
            get
            {
                // IMPORTANT: We need to refresh to check if anything exists ...
                _audioCoverArt.Refresh();
                return _audioCoverArt;
            }
        }

        public DirectoryInfo ImageCoverArt
        {
            get
            {
                // IMPORTANT: We need to refresh to check if anything exists ...
                _imageCoverArt.Refresh();
                return _imageCoverArt;
            }
        }

        public DirectoryInfo VideoCoverArt
        {
            get
            {
                // IMPORTANT: We need to refresh to check if anything exists ...
                _videoCoverArt.Refresh();
                return _videoCoverArt;
            }
        }

        //===CoverArtAvailable Events
        private Queue<RequestParameters> _queue = new Queue<RequestParameters>();

        public delegate void CoverArtAvailableDelegate(object sender, string md5, MediaKind kind, int height, int width, FileInfo location);

        public event CoverArtAvailableDelegate OnCoverArtAvailable
        {
            add { lock (_eventLocker) { _onCoverArtAvailable += value; } }
            // Removing null detaches every handler at once.
            remove { lock (_eventLocker) { if (value == null) { _onCoverArtAvailable = null; return; } _onCoverArtAvailable -= value; } }
        }
        protected CoverArtAvailableDelegate _onCoverArtAvailable;
        protected object _eventLocker = new object();

        protected virtual void NotifyOnCoverArtAvailable(string md5, MediaKind kind, int height, int width, FileInfo location)
        {
            // Requests without an MD5 never raise the event.
            if (string.IsNullOrEmpty(md5)) { return; }
            CoverArtAvailableDelegate ev;
            // The delegate is copied under the lock and invoked outside it, so handlers may
            // subscribe or unsubscribe without deadlocking.
            lock (_eventLocker) { ev = _onCoverArtAvailable; }
            if (ev != null) { ev(this, md5, kind, height, width, location); }
        }

        //===Log Management
        public LogMessageSource LogSource { get { return _logSource; } set { _logSource = value; } }
        private LogMessageSource _logSource = new LogMessageSource("AMS", "CoverArtCache");

        public LogLevel LogFilter { get { return _logFilter; } set { _logFilter = value; } }
        public LogLevel _logFilter = LogLevel.VV;

        protected void Log(string message, LogLevel level = LogLevel.V)
        {
            // Messages below LogFilter are dropped.
            if (level < _logFilter) { return; }
            Logger.GetInstance().Log(new LogMessage(_logSource, message, level));
        }

        #endregion

        #region CONSTRUCTOR

        public CoverArtCache(DirectoryInfo rootFolder)
        {
            // The folders are set up first, so if they cannot be created the constructor throws
            // before any thread is started.
            RootFolder = rootFolder;
            // The event starts signalled, so the first WaitOne returns at once and the worker
            // checks the queue again.
            _are = new AutoResetEvent(true);
            _thread = new Thread(DoWork);
            // This is a background thread, so it does not keep the process alive on exit.
            _thread.IsBackground = true;
            _thread.Name = "Cover Art Cache";
            _thread.Priority = ThreadPriority.BelowNormal;
            _thread.Start();
        }

        #endregion CONSTRUCTOR

        #region OPERATIONS

        //===Maintenance Operations
        public void Clear(MediaKind mediaKind)
        {
            DirectoryInfo folder = null;
            switch (mediaKind) 
            {
                case MediaKind.Audio: folder = AudioCoverArt; break;
                case MediaKind.Image: folder = ImageCoverArt; break;
                case MediaKind.Video: folder = VideoCoverArt; break;
                // None means the whole root, including all three media folders, since the search
                // recurses.
                case MediaKind.None: folder = RootFolder; break;
            }
            if (folder == null) { return; }

            FileInfo[] files = folder.GetFiles("*.*", SearchOption.AllDirectories);
            foreach (FileInfo file in files) {
                // Deletion failures are ignored so that one locked file does not stop the rest.
                try { file.Delete(); }
                catch { }
            }
        }

        public void Export(MediaKind mediaKind, DirectoryInfo directoryInfo)
        {
            if (directoryInfo == null) { return; }
            if (!directoryInfo.ReallyExists()) {
                directoryInfo.Create();
            }
            if (!directoryInfo.ReallyExists()) { return; }

            DirectoryInfo folder = null;
            switch (mediaKind) 
            {
                case MediaKind.Audio: folder = AudioCoverArt; break;
                case MediaKind.Image: folder = ImageCoverArt; break;
                case MediaKind.Video: folder = VideoCoverArt; break;
            }

            if (folder == null) { return; }
            // Only top-level files are copied, and files already present at the destination are
            // left as they are. MediaKind.None exports nothing.
            FileInfo[] files = folder.GetFiles("*.*");
            foreach (FileInfo file in files)
            {
                FileInfo destination = new FileInfo(directoryInfo.FullNameIncludingTrailingPathDelimiter() + file.Name);
                if (!destination.Exists) {
                    file.CopyTo(destination.FullName);
                }
            }
        }

        //===Cover Art Retrieval
        /// <param name="md5">MD5 of the requested Image. Null, Empty, or Invalid is ignored.</param>
        /// <param name="height">Optional: Height of the requested image. 0 Indicates no resizing, -1 indicates auto-size. Default is 0.</param>
        /// <param name="width">Optional: Width of the requested image. 0 Indicates no resizing, -1 indicates auto-size. Default is 0.</param>
        /// <param name="forceRefresh">Optional: If true, refresh the local cache from the server. If false, verify the cache first. Default is false.</param>
        // Height and width can be: any value for exact size, or -1 for automatic scalling based on a given Height or Width
        public FileInfo GetFileInfo(AMSServerAddress serverAddress, string md5, MediaKind mediaKind, int height = 0, int width = 0, bool forceRefresh = false)
        {
            if (string.IsNullOrEmpty(md5)) { return null; }

            DirectoryInfo folder = null;
            switch (mediaKind)
            {
                case MediaKind.Audio: folder = AudioCoverArt; break;
                case MediaKind.Image: folder = ImageCoverArt; break;
                case MediaKind.Video: folder = VideoCoverArt; break;
            }
            if (folder == null) { return null; }

            // Force usage of either zero or -1 values only
            if (height < 0) { height = -1; }
            if (width < 0) { width = -1; }

            string uniqueFileName = md5.Trim();
            if ((height != 0) || (width != 0))
            {
                // Example: md5 "AB12", height 200, width -1 gives "AB12_200x-1.jpg". With both
                // sizes 0 the file is just "AB12.jpg".
                uniqueFileName = md5 + "_" + height.ToString() + "x" + width.ToString();
            }

            FileInfo localFile = folder.GetFileInfo(uniqueFileName + ".jpg");
            // A zero-length file counts as missing and is fetched again.
            if (localFile.Exists && (localFile.Length > 0) && (!forceRefresh)) { return localFile; }

            // The requested file either doesn't exist or we want fresh data so we request it from the server
            if (serverAddress == null) { throw new ArgumentNullException("ServerAddress is required"); }
            if (string.IsNullOrEmpty(serverAddress.IPAddress)) { throw new ArgumentNullException("ServerAddress.IPAddress is required"); }

            RequestParameters rp = new RequestParameters(serverAddress, md5, mediaKind, height, width, localFile);
            lock (_queue)
            {
                // Contains uses RequestParameters.Equals, so a request still waiting is not queued
                // twice. One that has already been dequeued can be queued again.
                if (!_queue.Contains(rp)) { _queue.Enqueue(rp); }
                _are.Set();
            }

            // Null means "not ready yet". The file arrives later through OnCoverArtAvailable, so
            // callers must subscribe rather than rely on this return value.
            return null;
        }

        #endregion

        #region IMPLEMENTATION

        // PARAMETERS OF A QUEUED COVER ART REQUEST
        private class RequestParameters
        {
            #region PROPERTIES

            public AMSServerAddress ServerAddress
            {
                get { return _serverAddress; }
                private set { _serverAddress = value; }
            }
            AMSServerAddress _serverAddress = null;

            public string MD5
            {
                get { return _md5; }
                private set { _md5 = value; }
            }
            string _md5 = "";

            public MediaKind MediaKind
            {
                get { return _mediaKind; }
                private set { _mediaKind = value; }
            }
            MediaKind _mediaKind = MediaKind.None;

            public int Height
            {
                get { return _height; }
                private set { _height = value; }
            }
            int _height = 0;

            public int Width
            {
                get { return _width; }
                private set { _width = value; }
            }
            int _width = 0;

            public FileInfo Location
            {
                get { return _location; }
                private set { _location = value; }
            }
            FileInfo _location = null;

            #endregion

            #region OPERATIONS

            public RequestParameters(AMSServerAddress serverAddress, string md5, MediaKind mediaKind, int height, int width, FileInfo location)
            {
                ServerAddress = serverAddress;
                MD5 = md5;
                MediaKind = mediaKind;
                Height = height;
                Width = width;
                Location = location;
            }

            public bool IsValid()
            {
                if (ServerAddress == null) { return false; }
                if (String.IsNullOrEmpty(ServerAddress.IPAddress)) { return false; }
                if (String.IsNullOrEmpty(MD5)) { return false; }
                // MediaKind.None has no cache folder, so such a request cannot be processed.
                if (MediaKind == MediaKind.None) { return false; }
                if (Location == null) { return false; }
                return true;
            }

            public override bool Equals(Object obj)
            {
                // If parameter is null return false.
                if (obj == null) { return false; }

                // If parameter cannot be cast to RequestParameters return false.
                RequestParameters rp = obj as RequestParameters;
                if (rp == null) { return false; }

                // Return true if the fields match:
                if ((rp.MD5 == MD5) && (rp.MediaKind == MediaKind) && (rp.Height == Height) && (rp.Width == Width)) { return true; }
                return false;
            }

            public override int GetHashCode()
            {
                // NOTE: We need a TRULY unique hase so we go with a unique string vs shortcut computing of GetHashCode ...
                StringBuilder sb = new StringBuilder();
                // This is built from the same four fields Equals compares. Keep both in step, or
                // equal requests could hash differently.
                sb.Append(MD5);
                sb.Append(MediaKind.ToString());
                sb.Append(Height.ToString());
                sb.Append(Width.ToString());
                return sb.ToString().GetHashCode();
            }

            #endregion
        }
        
        private AutoResetEvent _are;
        private Thread _thread;

        private void DoWork()
        {
            try
            {
                while (true)
                {
                    //===PROCESS REQUESTS
                    RequestParameters rp = null;
                    lock (_queue) {
                        if (_queue.Count > 0) {
                            rp = _queue.Dequeue();
                        }
                    }

                    // Wait only when the queue was empty; the loop then reads the queue again.
                    // GetFileInfo sets the event after enqueueing, so a request added between the
                    // check and the wait is not missed. Several Sets collapsing into one is
                    // harmless because the queue is drained before the next wait.
                    if (rp == null) {
                        _are.WaitOne();
                    }
                    if (rp != null)
                    {
                        if (rp.IsValid())
                        {
                            // Instantiate WebClient in using block
                            using (WebClient webClient = new WebClient())
                            {
                                try
                                {
                                    // We request the image from the server
                                    // Build the request structure ...
                                    // http://192.168.10.2:8002/ams/cybevan/management/vbrowser/coverart?MD5=5F114859CF109DE000DB95375F2BF604&Height=0&Width=0
                                    StringBuilder request = new StringBuilder();
                                    request.Append("http://");
                                    request.Append(rp.ServerAddress.IPAddress);
                                    request.Append(":");
                                    // Cover art is served one port above the service port. A
                                    // server with Port 8001 is queried on 8002.
                                    request.Append(rp.ServerAddress.Port + 1);
                                    request.Append("/ams/cybevan/management/vbrowser/coverart");
                                    request.Append("?MD5=");
                                    request.Append(rp.MD5);
                                    request.Append("&Height=");
                                    request.Append(rp.Height);
                                    request.Append("&Width=");
                                    request.Append(rp.Width);

                                    // Download the Web resource into a partial file beside it, so a lookup never finds a file still being written.
                                    FileInfo partial = new FileInfo(rp.Location.FullName + ".part");
                                    webClient.DownloadFile(request.ToString(), partial.FullName);
                                    
                                    // Verify the "integrity" of the image, else, it will fail latter on: art that cannot be decoded is not kept
                                    try { using (Image im = Image.FromFile(partial.FullName)) { } }
                                    catch (Exception e) { Log("Unable to decode Cover Art (" + rp.Location.FullName + "). - " + e.Message, LogLevel.W); partial.Delete(); }
                                    // FileInfo.MoveTo does not overwrite, so the old file is
                                    // deleted first. This only happens once the new download has
                                    // decoded, so a failed refresh keeps the previous art on disk.
                                    if (partial.ReallyExists()) { rp.Location.Delete(); partial.MoveTo(rp.Location.FullName); }
                                }
                                catch (Exception e) {
                                    Log("Unable to retrieve Cover Art (" + rp.MD5 + ") from server (" + rp.ServerAddress.IPAddress + ":" + rp.ServerAddress.Port + ") - " + e.Message, LogLevel.W);
                                }
                            }
                        }

                        //==========NOW NOTIFY NEW FILE AVAILABLE
                        if (rp.Location.ReallyExists()) {
                            NotifyOnCoverArtAvailable(rp.MD5, rp.MediaKind, rp.Height, rp.Width, rp.Location);
                        }
                    }
                }
            }
            catch (ThreadAbortException e)
            {
                Log("Cover Art Cache thread has ended. (" + e.Message + ")", LogLevel.VV);
            }
        }

        #endregion
    }
}
