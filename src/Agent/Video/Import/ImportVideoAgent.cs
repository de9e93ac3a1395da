/*
 * Runs one video import on a BackgroundWorker. It copies either a sector range from an optical
 * drive or a whole source file into a temporary media file, then writes cover art as a zip and the
 * metadata beside it. It then renames the three temporary files to their final names and asks the
 * server's editor service to register the media path. Start hands the three information objects to
 * DoWork, which reports progress on a 0 to 10,000 scale through OnProgress, and RunWorkerCompleted
 * cleans up after cancellation or failure and raises OnComplete. The destination's file names must
 * be built before Start, because its path getters throw while the target name is empty.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.ComponentModel;
using System.ServiceModel;
using System.Linq;

using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Core;

using Alvotor.Utilities.Extensions;
using Alvotor.Logging;
using Alvotor.Win32.OpticalDrive;

using EltaTo.AMS;
using EltaTo.AMS.ClientTools.Agent.Video.Import.Worker;
using EltaTo.AMS.ClientTools.CybevanServerMgmtSvc;


namespace EltaTo.AMS.ClientTools.Agent.Video.Import
{
    public class ImportVideoAgent
    {
        public delegate void ProgressDelegate(object sender, double progress);
        /// <summary>
        /// cancelled is true only after a cancellation, and error carries the DoWork exception.
        /// time is zero whenever either is set, since RunWorkerCompleted cannot read the result in
        /// those cases.
        /// </summary>
        public delegate void CompleteDelegate(object sender, TimeSpan time, bool cancelled, Exception error);

        /// <summary>
        /// May be null, in which case DoWork skips the server import.
        /// </summary>
        private AMSServerAddress _serverAddress;

        private SourceInformation _sourceInfo;
        private IdentificationInformation _identificationInfo;
        private DestinationInformation _destinationInfo;

        /// <summary>
        /// Set by Start and cleared by RunWorkerCompleted; while it is set, Start returns without
        /// doing anything.
        /// </summary>
        private BackgroundWorker _worker;

        // Final files this run moved into place. Cleanup deletes only these, never the files an
        // earlier import left at the same destination.
        private List<string> _placedFiles = new List<string>();

        protected ProgressDelegate _onProgress;
        protected CompleteDelegate _onComplete;

        #region Standard Property Accessors
        
        protected AMSServerAddress ServerAddress { get { return _serverAddress; } }

        protected SourceInformation SourceInfo { get { return _sourceInfo; } }

        protected IdentificationInformation IdentificationInfo { get { return _identificationInfo; } }

        protected DestinationInformation DestinationInfo { get { return _destinationInfo; } }

        #region Logging Property Accessors
        private LogMessageSource _logSource = new LogMessageSource("Import Video Agent", "Core");
        public LogMessageSource LogSource { get { return _logSource; } set { _logSource = value; } }

        public LogLevel _logFilter = LogLevel.Info;
        public LogLevel LogFilter { get { return _logFilter; } set { _logFilter = value; } }
        #endregion
        #endregion

        #region Standard Function Accessor(s)
        /// <summary>
        /// Drops messages whose level is below LogFilter and passes the rest to the shared logger
        /// instance.
        /// </summary>
        protected void Log(string message, LogLevel level = LogLevel.Debug)
        {
            if (level < _logFilter) return;
            Logger.GetInstance().Log(new LogMessage(_logSource, message, level));
        }
        #endregion

        #region Standard Event Accessors
        private object _eventLocker = new object();
        /// <summary>
        /// Recreated on demand if it is ever null, so the event accessors always have an object to
        /// lock on.
        /// </summary>
        protected object EventLocker
        {
            get
            {
                if (_eventLocker == null)
                    _eventLocker = new object();
                return _eventLocker;
            }
        }
        #endregion

        #region Standard Event Handles

        #region OnProgress
        /// <summary>
        /// Event handler for integer value of current progress, from 0 to 10,000
        /// </summary>
        public event ProgressDelegate OnProgress
        {
            add { lock (EventLocker) { _onProgress += value; } }
            // Removing null clears every subscriber at once; any other handler is removed as
            // usual.
            remove
            {
                lock (EventLocker)
                {
                    if (value == null)
                        _onProgress = null;
                    else
                        _onProgress -= value;
                }
            }
        }
        /// <summary>
        /// Raise event to all who are subscribed
        /// Internal use within the class only
        /// </summary>
        /// <param name="progress">Integer value from 0 to 10,000</param>
        protected virtual void NotifyOnProgress(double progress)
        {
            // The delegate is copied under the lock and called outside it, so a handler can
            // subscribe or unsubscribe without deadlocking, and a concurrent remove cannot empty
            // it during the call.
            ProgressDelegate handle;
            lock (EventLocker) { handle = _onProgress; }
            if (handle != null) handle(this, progress);
        }
        #endregion

        #region OnComplete
        /// <summary>
        /// Event handler for completion of action
        /// </summary>
        public event CompleteDelegate OnComplete
        {
            add { lock (EventLocker) { _onComplete += value; } }
            remove
            {
                lock (EventLocker)
                {
                    if (value == null)
                        _onComplete = null;
                    else
                        _onComplete -= value;
                }
            }
        }

        /// <summary>
        /// Raise 'OnComplete' event to subscribers
        /// Internal use within the class only
        /// </summary>
        protected virtual void NotifyOnComplete(TimeSpan time, bool cancelled, Exception error)
        {
            CompleteDelegate handle;
            lock (EventLocker) { handle = _onComplete; }
            if (handle != null) handle(this, time, cancelled, error);
        }
        #endregion

        #endregion

        public ImportVideoAgent(AMSServerAddress serverAddress)
        {
            _serverAddress = serverAddress;
        }

        /// <summary>
        /// Checks the bundle and each of its three parts before passing them to the other overload.
        /// </summary>
        public void Start(ImportInformation importInfo)
        {
            if (importInfo == null)
                throw new ArgumentNullException("importInfo");

            if (importInfo.SourceInfo == null)
                throw new ArgumentNullException("importInfo.SourceInfo");

            if (importInfo.IdentificationInfo == null)
                throw new ArgumentNullException("importInfo.IdentificationInfo");

            if (importInfo.DestinationInfo == null)
                throw new ArgumentNullException("importInfo.DestinationInfo");

            Start(importInfo.SourceInfo, importInfo.IdentificationInfo, importInfo.DestinationInfo);
        }

        /// <summary>
        /// Stores the information objects, which the completion handler reads again later. It then
        /// wires a worker that supports cancellation and progress, tells listeners the progress is
        /// zero, and passes the objects in a RequestParameters to DoWork on a thread-pool thread.
        /// </summary>
        public void Start(SourceInformation sourceInfo, IdentificationInformation identificationInfo, DestinationInformation destinationInfo)
        {
            if (_worker != null)
                return;

            if (sourceInfo == null)
                throw new ArgumentNullException("sourceInfo");

            if (identificationInfo == null)
                throw new ArgumentNullException("identificationInfo");

            if (destinationInfo == null)
                throw new ArgumentNullException("destinationInfo");

            _sourceInfo = sourceInfo;
            _identificationInfo = identificationInfo;
            _destinationInfo = destinationInfo;

            _worker = new BackgroundWorker();
            _worker.WorkerSupportsCancellation = true;
            _worker.WorkerReportsProgress = true;
            _worker.DoWork += new DoWorkEventHandler(_worker_DoWork);
            _worker.ProgressChanged += new ProgressChangedEventHandler(_worker_ProgressChanged);
            _worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_worker_RunWorkerCompleted);

            NotifyOnProgress(0);

            _worker.RunWorkerAsync(new RequestParameters (ServerAddress, SourceInfo, IdentificationInfo, DestinationInfo));
        }

        private void _worker_DoWork(object sender, DoWorkEventArgs e)
        {
            Log("Starting import thread...", LogLevel.Debug);

            BackgroundWorker worker = sender as BackgroundWorker;

            // Parameters are checked on the worker thread; any exception here ends the run and
            // reaches RunWorkerCompleted as e.Error.
            if (!(e.Argument is RequestParameters))
                throw new ArgumentNullException("Thread Parameters Missing");

            RequestParameters parms = e.Argument as RequestParameters;

            if (parms.SourceInfo == null)
                throw new ArgumentNullException("Thread Parameters Missing (Source)");

            if (parms.IdentificationInfo == null)
                throw new ArgumentNullException("Thread Parameters Missing (Identification)");

            if (parms.IdentificationInfo.MediumBundle == null)
                throw new ArgumentNullException("Thread Parameters Missing (Identification / Bundle)");

            if (parms.IdentificationInfo.MediumBundle.Medium == null)
                throw new ArgumentNullException("Thread Parameters Missing (Identification / Medium)");

            if (parms.DestinationInfo == null)
                throw new ArgumentNullException("Thread Parameters Missing (Destination)");

            // Paths are computed before the try block, so an exception from a getter skips the
            // cleanup below and goes straight to e.Error.
            DateTime start = DateTime.Now;
            // Cleared for each run so that cleanup considers only files moved during this run.
            _placedFiles.Clear();

            FileInfo tempMediaFile = parms.DestinationInfo.GetMediaFile(true);

            FileInfo tempCoverArtFile = parms.DestinationInfo.GetCoverArtFile(true);

            FileInfo tempMetadataFile = parms.DestinationInfo.GetMetadataFile(true);

            FileInfo mediaFile = parms.DestinationInfo.GetMediaFile(false);

            FileInfo coverArtFile = parms.DestinationInfo.GetCoverArtFile(false);

            FileInfo metadataFile = parms.DestinationInfo.GetMetadataFile(false);

            DirectoryInfo targetFolder = DestinationInfo.GetMediaFolder();

            try
            {
                // The media subfolder is created before any temporary file is opened inside it.
                if ( ! targetFolder.ReallyExists() )
                    targetFolder.Create();

                try
                {
                    // FileMode.Create overwrites a temporary media file left by an earlier attempt
                    // instead of failing. If neither a drive nor a file is set, this file stays
                    // empty and is still renamed into place.
                    using (FileStream file = new FileStream(tempMediaFile.FullName, FileMode.Create, FileAccess.Write))
                    {
                        if (parms.SourceInfo.Drive != null)
                        {
                            // Reads the sectors from FirstSector to LastSector inclusive, asking
                            // for at most 64 per call and advancing by the number actually read.
                            // For FirstSector 0 and LastSector 1000, the first call asks for 64
                            // sectors and, if all are read, reports progress 64 × 10,000 / 1000 =
                            // 640.
                            using (SafeOpticalDriveHandle handle = OpticalDriveTool.Open(parms.SourceInfo.Drive.Name, true, true))
                            {
                                int most = 0;

                                for (Int64 firstSector = parms.SourceInfo.FirstSector; 
                                     firstSector <= parms.SourceInfo.LastSector && !e.Cancel; )
                                {
                                    int numberToRead = Math.Min ( (int)(parms.SourceInfo.LastSector - firstSector + 1), 64);

                                    Int32 numberRead = OpticalDriveTool.Sectors_SeekAndRead(handle, (UInt64)firstSector, numberToRead, file);

                                    firstSector += numberRead;

                                    int progress = (int)((double)((firstSector - parms.SourceInfo.FirstSector) * 10000L) /
                                                         (double)(parms.SourceInfo.LastSector - parms.SourceInfo.FirstSector));

                                    if (progress > most)
                                    {
                                        worker.ReportProgress(progress);

                                        // Cancellation is noticed only after a progress report,
                                        // and it stops the loop before the next read.
                                        if (worker.CancellationPending)
                                            e.Cancel = true;
                                    }
                                }
                            }
                        }
                        else if (parms.SourceInfo.File != null)
                        {
                            using (FileStream sourceStream = new FileStream(parms.SourceInfo.File.FullName, FileMode.Open, FileAccess.Read))
                            {
                                // Copies in 64 KiB blocks, and progress is the stream position
                                // over LengthInBytes. With a 1,048,576-byte source, the first
                                // block reports 65,536 × 10,000 / 1,048,576 = 625.
                                int bufferSize = 65536;
                                byte[] buffer = new byte[bufferSize];

                                Int64 total = parms.SourceInfo.LengthInBytes;

                                Int32 numberRead;
                                while ((numberRead = sourceStream.Read(buffer, 0, buffer.Length)) > 0 && !e.Cancel)
                                {
                                    file.Write(buffer, 0, numberRead);

                                    int progress = (int)((double)(sourceStream.Position * 10000L) / (double)total);
                                    worker.ReportProgress(progress);

                                    // Checked after each block; setting e.Cancel ends the loop and
                                    // makes the worker report the run as cancelled.
                                    if (worker.CancellationPending)
                                        e.Cancel = true;
                                }
                            }
                        }
                    }
                }
                catch (Exception exc)
                {
                    // Any copy error is rethrown with a "Data transfer failure" prefix, with the
                    // original kept as the inner exception, and the outer catch then cleans up.
                    throw new Exception("Data transfer failure: " + exc.Message, exc);
                }

                // Each later step runs only if the copy was not cancelled; after a cancellation
                // the temporary files stay for RunWorkerCompleted to delete.
                if (!e.Cancel)
                    WriteCoverArt(parms.IdentificationInfo, tempCoverArtFile, worker, e);

                if (!e.Cancel)
                    WriteMetadata(parms.IdentificationInfo, tempMetadataFile);

                // Renames happen only after all three temporary files are written, so final names
                // never hold partial data. File.Move throws if a final file already exists, and
                // that leads to the cleanup below, which leaves that file alone.
                if (!e.Cancel)
                {
                    if (tempMediaFile.ReallyExists())
                    {
                        File.Move(tempMediaFile.FullName, mediaFile.FullName);
                        // Recorded only after the move succeeds, so a move that throws on an
                        // existing final file does not add that file to the list.
                        _placedFiles.Add(mediaFile.FullName);
                    }

                    if (tempCoverArtFile.ReallyExists())
                    {
                        File.Move(tempCoverArtFile.FullName, coverArtFile.FullName);
                        _placedFiles.Add(coverArtFile.FullName);
                    }

                    if (tempMetadataFile.ReallyExists())
                    {
                        File.Move(tempMetadataFile.FullName, metadataFile.FullName);
                        _placedFiles.Add(metadataFile.FullName);
                    }
                }

                // The service is called only for a run that was not cancelled and has both a
                // storage location and a server address, and below it is called only when the
                // location's Guid is set.
                if (!e.Cancel && parms.DestinationInfo.Location != null && parms.ServerAddress != null)
                {
                    MgrVEditContractClient vedit = new MgrVEditContractClient(AMSServerAddress.Binding(), parms.ServerAddress.SvcEP_VEditor());

                    try
                    {
                        if (!parms.DestinationInfo.Location.Guid.Equals(Guid.Empty))
                            vedit.ImportVMedium(parms.DestinationInfo.Location.Guid, parms.DestinationInfo.GetMediaPartialPath());
                    }
                    catch (Exception exc)
                    {
                        // An aborted channel counts as cancellation, and RunWorkerCompleted then
                        // deletes the files that were just renamed. Any other service error fails
                        // the import, and the cleanup below deletes them.
                        if (exc is CommunicationObjectAbortedException)
                            e.Cancel = true;
                        else
                            throw;
                    }
                    finally
                    {
                        // A faulted WCF channel is aborted, since Close on it would throw and hide
                        // the original error; a healthy channel is closed normally.
                        if (vedit.State == CommunicationState.Faulted)
                            vedit.Abort();
                        else
                            vedit.Close();
                    }
                }
            }
            catch (Exception exception)
            {
                // Removes temporary files and the final files this run placed. The folder is
                // removed only when nothing else is left in it.
                e.Result = new RequestResult(start, DateTime.Now);

                if (tempMediaFile.ReallyExists())
                    tempMediaFile.Delete();

                if (tempCoverArtFile.ReallyExists())
                    tempCoverArtFile.Delete();

                if (tempMetadataFile.ReallyExists())
                    tempMetadataFile.Delete();

                if (_placedFiles.Contains(mediaFile.FullName))
                    mediaFile.Delete();

                if (_placedFiles.Contains(coverArtFile.FullName))
                    coverArtFile.Delete();

                if (_placedFiles.Contains(metadataFile.FullName))
                    metadataFile.Delete();

                if (targetFolder.ReallyExists() && !targetFolder.EnumerateFileSystemInfos().Any())
                    targetFolder.Delete();

                // Rethrowing lets the worker pass the exception to RunWorkerCompleted as e.Error,
                // which then reports the failure.
                throw exception;
            }

            // Holds the start and end times; RunWorkerCompleted can read its Delta only when the
            // run neither failed nor was cancelled.
            e.Result = new RequestResult(start, DateTime.Now);

            Log("Import thread complete.", LogLevel.Debug);
        }

        private void _worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Forwards the worker's integer progress, which is on the 0 to 10,000 scale despite
            // the property's name.
            NotifyOnProgress(e.ProgressPercentage);
        }

        private void _worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Cleared first so that a new Start, even one called from an OnComplete handler, is
            // accepted.
            _worker = null;

            // Paths are rebuilt from DestinationInfo because DoWork's locals are gone; they match
            // DoWork's paths as long as the destination has not changed in between.
            FileInfo mediaFile = DestinationInfo.GetMediaFile(true);

            FileInfo coverArtFile = DestinationInfo.GetCoverArtFile(true);

            FileInfo metadataFile = DestinationInfo.GetMetadataFile(true);

            FileInfo targetFile = DestinationInfo.GetMediaFile(false);

            FileInfo targetCoverArtFile = DestinationInfo.GetCoverArtFile(false);

            FileInfo targetMetadataFile = DestinationInfo.GetMetadataFile(false);

            DirectoryInfo targetFolder = DestinationInfo.GetMediaFolder();

            TimeSpan time = TimeSpan.Zero;

            try
            {
                // Reading Result throws when the run failed or was cancelled, so the empty catch
                // leaves time at zero in those cases.
                time = ((RequestResult)e.Result).Delta;
            }
            catch
            {
            }

            // DoWork leaves temporary files behind on cancellation, and a channel abort leaves
            // the final ones it placed. Both cases are cleaned up here.
            if (e.Cancelled || e.Error != null)
            {
                if (mediaFile.ReallyExists())
                    mediaFile.Delete();

                if (coverArtFile.ReallyExists())
                    coverArtFile.Delete();

                if (metadataFile.ReallyExists())
                    metadataFile.Delete();

                if (_placedFiles.Contains(targetFile.FullName))
                    targetFile.Delete();

                if (_placedFiles.Contains(targetCoverArtFile.FullName))
                    targetCoverArtFile.Delete();

                if (_placedFiles.Contains(targetMetadataFile.FullName))
                    targetMetadataFile.Delete();

                if (targetFolder.ReallyExists() && !targetFolder.EnumerateFileSystemInfos().Any())
                    targetFolder.Delete();

                // On failure or cancellation, listeners see progress go back to zero before the
                // completion event.
                NotifyOnProgress(0);

                if (e.Cancelled)
                    NotifyOnComplete(time, true, null);
                else
                    NotifyOnComplete(time, false, e.Error);
            }
            else
            {
                // A successful run always reaches the full 10,000 before OnComplete is raised with
                // a null error.
                NotifyOnProgress(10000);
                NotifyOnComplete(time, false, e.Error);
            }
        }

        /// <summary>
        /// Only requests cancellation. DoWork notices it between copy blocks and between cover art
        /// entries, but not during the metadata write or the service call.
        /// </summary>
        public void Cancel()
        {
            if (_worker != null)
                _worker.CancelAsync();
        }

        /// <summary>
        /// Sets the bundle's Created time to now and calls GenerateAggregate on it before writing,
        /// so the caller's bundle object is changed. Any failure is rethrown as a "Metadata
        /// transfer failure" exception with the original as its inner exception.
        /// </summary>
        public static void WriteMetadata(IdentificationInformation identificationInfo, FileInfo file)
        {
            if (identificationInfo == null)
                throw new ArgumentNullException("identificationInfo");

            if (identificationInfo.MediumBundle == null)
                throw new ArgumentNullException("identificationInfo.MediumBundle");

            if (file == null)
                throw new ArgumentNullException("file");

            try
            {
                identificationInfo.MediumBundle.Created = DateTime.Now;

                identificationInfo.MediumBundle.GenerateAggregate();

                identificationInfo.MediumBundle.Write(file);
            }
            catch (Exception exc)
            {
                throw new Exception("Metadata transfer failure: " + exc.Message, exc);
            }
        }

        /// <summary>
        /// Writes each cover art stream as a zip entry named after its code plus ".jpg".
        /// FileMode.CreateNew makes it throw if the file already exists, and the file is created
        /// even when there are no cover arts. When cancellation is pending, it stops after the
        /// current entry and marks eventArgs as cancelled. Errors are rethrown with an "Art
        /// transfer failure" prefix.
        /// </summary>
        private static void WriteCoverArt(IdentificationInformation identificationInfo, FileInfo file, BackgroundWorker worker, DoWorkEventArgs eventArgs)
        {
            try
            {
                using (FileStream zipStream = new FileStream(file.FullName, FileMode.CreateNew, FileAccess.Write))
                {
                    using (ZipOutputStream zos = new ZipOutputStream(zipStream))
                    {
                        Dictionary<string, Stream> coverArts = identificationInfo.CopyOfCoverArts;

                        foreach (String code in coverArts.Keys)
                        {
                            Stream source = coverArts[code];
                            // Rewinds the stream before copying, which requires a seekable stream.
                            source.Position = 0;

                            AddToZip(source, zos, code + ".jpg");

                            if (worker != null && worker.CancellationPending)
                            {
                                if (eventArgs != null)
                                    eventArgs.Cancel = true;

                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                throw new Exception("Art transfer failure: " + exc.Message, exc);
            }
        }

        /// <summary>
        /// Public form with no worker, so this write cannot be cancelled.
        /// </summary>
        public static void WriteCoverArt(IdentificationInformation identificationInfo, FileInfo file)
        {
            WriteCoverArt(identificationInfo, file, null, null);
        }

        /// <summary>
        /// Silently skips a null stream, a null archive or an empty name. The source stream is
        /// copied in 4 KiB chunks and then disposed, so it cannot be read again afterwards.
        /// </summary>
        private static void AddToZip(Stream srce, ZipOutputStream dest, string name)
        {
            if (srce == null)
                return;

            if (dest == null)
                return;

            if (string.IsNullOrEmpty(name))
                return;

            using (srce)
            {
                ZipEntry entry = new ZipEntry(name);

                dest.PutNextEntry(entry);

                StreamUtils.Copy(srce, dest, new byte[4096]); 

                dest.CloseEntry();
            }
        }
    }
}
