using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.ComponentModel;
using System.ServiceModel;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Core;
using Alvotor.Win32.OpticalDrive;
using Alvotor.Utilities.Extensions;
using EltaTo.AMS.ClientTools.CybevanServerMgmtSvc;
using EltaTo.AMS.ClientTools.Agent.Video.Import;

namespace EltaTo.AMS.ClientTools.Agent.Video.ImportEx
{
	/// <summary>
	/// Runs one ImportJob at a time on a BackgroundWorker. Each title is staged under temporary
	/// names, moved to its final names and then registered with the server. Per-title errors are
	/// collected rather than ending the run.
	/// </summary>
	public class ImportExVideoAgent
	{
		public class RequestParameters
		{
			private AMSServerAddress _serverAddress = null;
			private ImportJob _job = null;

			public AMSServerAddress ServerAddress { get { return _serverAddress; } private set { _serverAddress = value; } }
			public ImportJob Job { get { return _job; } private set { _job = value; } }

			public RequestParameters(AMSServerAddress serverAddress, ImportJob job)
			{
				ServerAddress = serverAddress;
				Job = job;
			}
		}

		public class JobProgressParameters
		{
			private int _index = 0;
			private int _count = 0;
			private ImportInformation _item = null;

			public int Index { get { return _index; } private set { _index = value; } }
			public int Count { get { return _count; } private set { _count = value; } }
			public ImportInformation Item { get { return _item; } private set { _item = value; } }

			public JobProgressParameters(int index, int count, ImportInformation item)
			{
				Index = index;
				Count = count;
				Item = item;
			}
		}

		public class RequestResult
		{
			private DateTime _start;
			private DateTime _stop;

			public DateTime Start { get { return _start; } }
			public DateTime Stop { get { return _stop; } }

			Dictionary<ImportInformation, Exception> _failures = new Dictionary<ImportInformation, Exception>();
			public Dictionary<ImportInformation, Exception> Failures { get { return _failures; } set { _failures = value; } }

			public RequestResult(DateTime start, DateTime stop)
			{
				_start = start;
				_stop = stop;
			}

			public TimeSpan Delta { get { return Stop - Start; } }

		}

		public delegate void JobProgressDelegate(object sender, int index, int count, ImportInformation item);
		public delegate void ProgressDelegate(object sender, double progress);
		public delegate void CompleteDelegate(object sender, TimeSpan time, bool cancelled, Exception error);

		AMSServerAddress _serverAddress = null;
		protected AMSServerAddress ServerAddress { get { return _serverAddress; } }

		private ImportJob _job = null;
		protected ImportJob Job { get { return _job; } set { _job = value; } }

		private BackgroundWorker _worker = null;

		private RequestResult _result = null;
		/// <summary>
		/// The result of the last run, whose Failures name the titles that failed; null after a
		/// cancelled or failed run.
		/// </summary>
		public RequestResult Result { get { return _result; } private set { _result = value; } }

		protected JobProgressDelegate _onJobProgress;
		protected ProgressDelegate _onProgress;
		protected CompleteDelegate _onComplete;

		// Logging
		private Alvotor.Logging.LogMessageSource _logSource = new Alvotor.Logging.LogMessageSource("Import Video Agent", "Core");
		public Alvotor.Logging.LogMessageSource LogSource { get { return _logSource; } set { _logSource = value; } }
		public Alvotor.Logging.LogLevel _logFilter = Alvotor.Logging.LogLevel.Critical;
		public Alvotor.Logging.LogLevel LogFilter { get { return _logFilter; } set { _logFilter = value; } }
		/// <summary>
		/// Messages below LogFilter are dropped, and the default filter is Critical.
		/// </summary>
		protected void Log(string message, Alvotor.Logging.LogLevel level = Alvotor.Logging.LogLevel.Information)
		{
			// Filter
			if (level < _logFilter)
				return;

			// Add the message
			Alvotor.Logging.Logger.GetInstance().Log(new Alvotor.Logging.LogMessage(_logSource, message, level));
		}
		// End Logging
		private object _eventLocker = new object();
		protected object EventLocker { get { if (_eventLocker == null) _eventLocker = new object(); return _eventLocker; } }

		#region Events

		public event JobProgressDelegate OnJobProgress
		{
			add { lock (EventLocker) _onJobProgress += value; }
			// Removing null clears every subscriber instead of removing one.
			remove { lock (EventLocker) if (value == null) _onJobProgress = null; else _onJobProgress -= value; }
		}
		protected virtual void NotifyOnJobProgress(int index, int count, ImportInformation item)
		{
			JobProgressDelegate eventInstance;
			// Take a snapshot under the lock and invoke it outside the lock, so a handler that
			// subscribes or unsubscribes cannot deadlock and a concurrent remove cannot null the
			// delegate between the check and the call.
			lock (EventLocker) { eventInstance = _onJobProgress; }
			if (eventInstance != null)
				eventInstance(this, index, count, item);
		}

		public event ProgressDelegate OnProgress
		{
			add { lock (EventLocker) _onProgress += value; }
			remove { lock (EventLocker) if (value == null) _onProgress = null; else _onProgress -= value; }
		}
		protected virtual void NotifyOnProgress(double progress)
		{
			ProgressDelegate eventInstance;
			lock (EventLocker) { eventInstance = _onProgress; }
			if (eventInstance != null)
				eventInstance(this, progress);
		}

		public event CompleteDelegate OnComplete
		{
			add { lock (EventLocker) _onComplete += value; }
			remove { lock (EventLocker) if (value == null) _onComplete = null; else _onComplete -= value; }
		}
		protected virtual void NotifyOnComplete(TimeSpan time, bool cancelled, Exception error)
		{
			CompleteDelegate eventInstance;
			lock (EventLocker) { eventInstance = _onComplete; }
			if (eventInstance != null)
				eventInstance(this, time, cancelled, error);
		}

		#endregion

		public ImportExVideoAgent(AMSServerAddress serverAddress)
		{
			_serverAddress = serverAddress;
		}

		/// <summary>
		/// Returns at once and reports through the events. While a run is active it starts nothing
		/// new.
		/// </summary>
		public void Start(ImportJob job)
		{
			// Check
			if (job == null)
				throw new ArgumentNullException("job");
			// An empty job is rejected.
			if (job.Count <= 0)
				throw new ArgumentNullException("job.Count");

			// Check background thread
			if (_worker != null)
				return;

			// Assign 
			Job = job;

			// Initialize the background thread
			_worker = new BackgroundWorker();
			_worker.WorkerSupportsCancellation = true;
			_worker.WorkerReportsProgress = true;
			_worker.DoWork += new DoWorkEventHandler(_worker_DoWork);
			_worker.ProgressChanged += new ProgressChangedEventHandler(_worker_ProgressChanged);
			_worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_worker_RunWorkerCompleted);

			// Reset progress
			NotifyOnJobProgress(0, 0, null);
			// These resets run synchronously on the calling thread, before the worker starts.
			NotifyOnProgress(0.0);

			// Start background thread
			_worker.RunWorkerAsync(new RequestParameters(ServerAddress, Job));
		}

		#region Thread Monitoring

		void _worker_DoWork(object sender, DoWorkEventArgs e)
		{
			// Check
			Log("Starting import thread...");

			BackgroundWorker worker = sender as BackgroundWorker;
			RequestParameters parameters = e.Argument as RequestParameters;
			// Exceptions thrown outside the per-title try end the whole run and reach
			// RunWorkerCompleted as e.Error.
			if (parameters == null)
				throw new ArgumentNullException("Thread Parameters Missing");

			// Keep list of failures
			Dictionary<ImportInformation, Exception> failures = new Dictionary<ImportInformation, Exception>();

			// Record the start for statistics
			DateTime start = DateTime.Now;

			// Process each import
			for (int index = 0; (!worker.CancellationPending && index < parameters.Job.Count); index++)
			{
				// Get item
				ImportInformation info = parameters.Job.Files[index];

				// Log
				Log(String.Format("Importing {0} of {1} : {2}", (index + 1), Job.Count, info.TitleDisplay));

				// Notify
				worker.ReportProgress(0, new JobProgressParameters(index + 1, Job.Count, info));

				// A title without source or destination fails alone, as the checks below record it.
				if (info.SourceInfo == null || info.DestinationInfo == null)
				{
					failures.Add(info, new ArgumentNullException(info.SourceInfo == null ? "Thread Parameters Missing (Source)" : "Thread Parameters Missing (Destination)"));
					continue;
				}

				// The true variants are temporary staging paths and the false variants are the
				// final paths. Files are written to the first set and moved to the second only
				// after all three are written.
				System.IO.FileInfo destinationMediaFile = info.DestinationInfo.GetMediaFile(true);
				System.IO.FileInfo destinationCoverArtFile = info.DestinationInfo.GetCoverArtFile(true);
				System.IO.FileInfo destinationMetadataFile = info.DestinationInfo.GetMetadataFile(true);

				System.IO.FileInfo finalMediaFile = info.DestinationInfo.GetMediaFile(false);
				System.IO.FileInfo finalCoverArtFile = info.DestinationInfo.GetCoverArtFile(false);
				System.IO.FileInfo finalMetadataFile = info.DestinationInfo.GetMetadataFile(false);

				System.IO.DirectoryInfo mediaFolder = info.DestinationInfo.GetMediaFolder();
				if (!mediaFolder.ReallyExists())
					mediaFolder.Create();

				// Check that the source and the destination are the same (cannot copy a file to itself!)
				bool sourceIsDestination = false;
				// Only checked when the final media file already exists. When it is the source
				// itself, the copy is skipped and the file is never deleted by the cleanup below.
				if ((info.SourceInfo.File != null) && (finalMediaFile.ReallyExists()))
					sourceIsDestination = (info.SourceInfo.File.FullName.Equals(finalMediaFile.FullName, StringComparison.OrdinalIgnoreCase));

				// Final files this title moved into place and may still take back. Once the source
				// is deleted or the server knows the medium, they stay.
				List<string> placed = new List<string>();

				// Request bundle files
				try
				{
					// Check data
					if (info.SourceInfo == null)
						throw new ArgumentNullException("Thread Parameters Missing (Source)");
					if (info.IdentificationInfo == null)
						throw new ArgumentNullException("Thread Parameters Missing (Identification)");
					if (info.IdentificationInfo.MediumBundle == null)
						throw new ArgumentNullException("Thread Parameters Missing (Identification / Bundle)");
					if (info.IdentificationInfo.MediumBundle.Medium == null)
						throw new ArgumentNullException("Thread Parameters Missing (Identification / Medium)");
					if (info.DestinationInfo == null)
						throw new ArgumentNullException("Thread Parameters Missing (Destination)");

					// Copy file from CD / DVD by reading raw sectors

					// Create the destination
					if (!sourceIsDestination)
					{ 
						try
						{
							// FileMode.Create truncates any leftover staging file from an earlier
							// attempt.
							using (FileStream destStream = new FileStream(destinationMediaFile.FullName, FileMode.Create, FileAccess.Write))
							{
								// If copying from a CD / DVD drive
								if (info.SourceInfo.Drive != null)
								{
									// Open Device for read
									using (SafeOpticalDriveHandle handle = OpticalDriveTool.Open(info.SourceInfo.Drive.Name, true, true))
									{
										// Reset progress
										int currentMajorProgress = 0;

										// Start at the first Sector
										long sector = info.SourceInfo.FirstSector;

										// Loop from next sector until the end of the file
										while (sector <= info.SourceInfo.LastSector && !worker.CancellationPending)
										{
											// Determine maximum sector count to read
											int sectorsToRead = Math.Min((int)(info.SourceInfo.LastSector - sector + 1), 64);

											// Read data from the sectors to the destination
											int sectorsRead = OpticalDriveTool.Sectors_SeekAndRead(handle, (UInt64)sector, sectorsToRead, destStream);

											// Increment next sector to read
											sector += sectorsRead;

											// Calculate progress only compute to two decimal (due to compute delta between the first and last sector)
											int computedProgress = (int)((double)((sector - info.SourceInfo.FirstSector) * 10000) / (double)(info.SourceInfo.LastSector - info.SourceInfo.FirstSector));
											// Progress is in hundredths of a percent, so 10000
											// means complete. With sectors 0 to 1000, reaching
											// sector 500 gives 500 * 10000 / 1000 = 5000, which is
											// 50.00%.
											if (computedProgress > currentMajorProgress)
												worker.ReportProgress(computedProgress);
										}
									}
								}
								// If copying from a file
								else if (info.SourceInfo.File != null)
								{
									using (FileStream srceStream = new FileStream(info.SourceInfo.File.FullName, FileMode.Open, FileAccess.Read))
									{
										// 2048 * 32 = 65,536 bytes per read.
										byte[] buffer = new byte[2048 * 32]; // 32 blocks of 2K at a time
										// Progress is measured against the length recorded in
										// SourceInfo, not the stream's own length.
										long fileLength = info.SourceInfo.LengthInBytes;

										int bytesRead;

										// Cancellation is tested after each read, so a cancelled
										// copy leaves a partial staging file, which is deleted
										// after the title.
										while ((bytesRead = srceStream.Read(buffer, 0, buffer.Length)) > 0 && !worker.CancellationPending)
										{
											// Write
											destStream.Write(buffer, 0, bytesRead);

											// Notify progress
											int progress = (int)((double)(srceStream.Position * 10000) / (double)fileLength);
											worker.ReportProgress(progress);
										}
									}
								}
							}

						}
						catch (Exception exc)
						{
							// Keeps the inner exception and prefixes the message so the recorded
							// failure shows which stage failed.
							throw new Exception("Data transfer failure: " + exc.Message, exc);
						}
					}

					// Write the art and metadata files
					if (!worker.CancellationPending)
						WriteCoverArt(info.IdentificationInfo, destinationCoverArtFile, worker, e);

					if (!worker.CancellationPending)
						WriteMetadata(info.IdentificationInfo, destinationMetadataFile);

					// Move uploaded files from temporary destination to true destination
					if (!worker.CancellationPending)
					{
						// If the file exists, move it
						if (destinationMediaFile.ReallyExists())
						{
							System.IO.File.Move(destinationMediaFile.FullName, finalMediaFile.FullName);
							placed.Add(finalMediaFile.FullName);
						}
						// File.Move throws when the target already exists. The catch below then
						// records the failure and removes the final files this title placed.
						if (destinationCoverArtFile.ReallyExists())
						{
							System.IO.File.Move(destinationCoverArtFile.FullName, finalCoverArtFile.FullName);
							placed.Add(finalCoverArtFile.FullName);
						}
						if (destinationMetadataFile.ReallyExists())
						{
							System.IO.File.Move(destinationMetadataFile.FullName, finalMetadataFile.FullName);
							placed.Add(finalMetadataFile.FullName);
						}
					}

					// Delete the source file (if requested)
					if (!worker.CancellationPending && !sourceIsDestination && info.DestinationInfo.DeleteSourceAfterTransfer && (info.SourceInfo.File != null) && (info.SourceInfo.File.ReallyExists()))
						try
						{
							// A source that cannot be deleted does not fail a title that has
							// already been moved into place.
							info.SourceInfo.File.Delete();
							placed.Clear();
						}
						catch { }

					// Notify the server of the new medium
					if (!worker.CancellationPending && (info.DestinationInfo.Location != null) && (parameters.ServerAddress != null))
					{
						MgrVEditContractClient client = new MgrVEditContractClient(AMSServerAddress.Binding(), parameters.ServerAddress.SvcEP_VEditor());
						try
						{
							try
							{
								// A location with an empty Guid is not registered with the server.
								if (!(info.DestinationInfo.Location.Guid.Equals(Guid.Empty)))
								{
									client.ImportVMedium(info.DestinationInfo.Location.Guid, info.DestinationInfo.GetMediaPartialPath());
									placed.Clear();
								}
							}
							catch (Exception exc)
							{
								// Only an aborted channel turns into cancellation of the run. Any
								// other service error fails the title.
								if (exc is CommunicationObjectAbortedException)
									e.Cancel = true;
								else
									throw;
							}
						}
						finally
						{
							// Close on a faulted channel throws, so a faulted client is aborted
							// instead.
							if (client.State == CommunicationState.Faulted)
								client.Abort();
							else
								client.Close();
						}
					}

				}
				catch (Exception exc)
				{

					// Remove remainders from interupted transfer
					try
					{						
						// The source file is never deleted here when it is also the destination.
						// DirectoryInfo.Delete() without recursion fails on a non-empty folder,
						// and the swallowed error means the folder is only removed when it is
						// empty.
						if (!sourceIsDestination && placed.Contains(finalMediaFile.FullName))
							finalMediaFile.Delete();

						if (placed.Contains(finalCoverArtFile.FullName))
							finalCoverArtFile.Delete();

						if (placed.Contains(finalMetadataFile.FullName))
							finalMetadataFile.Delete();

						if (mediaFolder.ReallyExists())
							mediaFolder.Delete();
					}
					catch { }

					// Store failure
					failures.Add(info, exc);
				}

				// Cleanup our temporary files
				if (destinationMediaFile.ReallyExists())
					destinationMediaFile.Delete();
				// Staging files are removed after every title. After a successful move they no
				// longer exist.
				if (destinationCoverArtFile.ReallyExists())
					destinationCoverArtFile.Delete();
				if (destinationMetadataFile.ReallyExists())
					destinationMetadataFile.Delete();

				// If transfer is canceled, remove the progress file
				if (worker.CancellationPending)
				{
					// The title in progress when cancellation is seen is removed, unless its
					// source was deleted or the server was told of it.
					try
					{
						if (!sourceIsDestination && placed.Contains(finalMediaFile.FullName))
							finalMediaFile.Delete();
						if (placed.Contains(finalCoverArtFile.FullName))
							finalCoverArtFile.Delete();
						if (placed.Contains(finalMetadataFile.FullName))
							finalMetadataFile.Delete();

						// Remove the folder if it should be empty
						if (mediaFolder.ReallyExists())
							mediaFolder.Delete();
					}
					catch (Exception) { }
				}

			}

			// Process user cancellation
			if (worker.CancellationPending)
				e.Cancel = true;

			// Create the result
			e.Result = new RequestResult(start, DateTime.Now);
			(e.Result as RequestResult).Failures = failures;

			// Log
			Log("Import thread complete.");

		}

		/// <summary>
		/// BackgroundWorker raises this on the context that called RunWorkerAsync. A
		/// JobProgressParameters state marks a title change, and anything else is a progress value
		/// on the 0 to 10000 scale.
		/// </summary>
		void _worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			JobProgressParameters jobParameters = e.UserState as JobProgressParameters;
			if (jobParameters != null)
			{
				NotifyOnJobProgress(jobParameters.Index, jobParameters.Count, jobParameters.Item);
			}
			else
			{
				// Passed through unscaled, so subscribers receive hundredths of a percent.
				NotifyOnProgress(e.ProgressPercentage);
			}
		}

		/// <summary>
		/// Clearing _worker allows the next Start.
		/// </summary>
		void _worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// Remove worker
			_worker = null;

			// Note, the default result is non-null, hence the need to handle our results via the custom calls
			TimeSpan processTime = TimeSpan.Zero;

			// RunWorkerCompletedEventArgs.Result throws when the run was cancelled or failed, so
			// processTime stays zero and Result null in those cases.
			Result = null;
			try { Result = e.Result as RequestResult; processTime = Result.Delta; }
			catch { }

			// If the process completed with error or was cancelled
			if (e.Cancelled || (e.Error != null))
			{
				// Every outcome reports the job as fully stepped through and resets overall
				// progress to zero.
				NotifyOnJobProgress(Job.Count, Job.Count, null);
				NotifyOnProgress(0.0);

				if (e.Cancelled)
					NotifyOnComplete(processTime, true, null);
				else
					NotifyOnComplete(processTime, false, e.Error);
			}
			else
			{
				// Success, update : Job
				NotifyOnJobProgress(Job.Count, Job.Count, null);
				NotifyOnProgress(0.0);

				// Default usage
				NotifyOnComplete(processTime, false, e.Error);
			}
		}

		public void Cancel()
		{
			// Verify, must be running
			if (_worker != null)
				_worker.CancelAsync();
		}

		#endregion

		#region Helpers

		/// <summary>
		/// Stamps Created with the current time on the caller's bundle and regenerates its
		/// aggregate before writing.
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
				// Update created as required
				identificationInfo.MediumBundle.Created = DateTime.Now;

				// Update aggregate as required
				identificationInfo.MediumBundle.GenerateAggregate();

				// Write out
				identificationInfo.MediumBundle.Write(file);
			}
			catch (Exception exc)
			{
				throw new Exception("Metadata transfer failure: " + exc.Message, exc);
			}
		}

		/// <summary>
		/// FileMode.CreateNew throws if the file exists. On cancellation it stops after the current
		/// entry and flags the run as cancelled, leaving a partial archive.
		/// </summary>
		private static void WriteCoverArt(IdentificationInformation identificationInfo, FileInfo file, BackgroundWorker worker, DoWorkEventArgs eventArgs)
		{
			try
			{
				using (System.IO.FileStream fileStream = new System.IO.FileStream(file.FullName, System.IO.FileMode.CreateNew, System.IO.FileAccess.Write))
				{
					using (ZipOutputStream zipStream = new ZipOutputStream(fileStream))
					{
						// Each key becomes an entry name, for example "front" becomes "front.jpg".
						Dictionary<string, Stream> coverArts = identificationInfo.CopyOfCoverArts;
						foreach (string index in coverArts.Keys)
						{
							// Streams must be seekable because their position is reset to the
							// start. AddToZip disposes each one, so the dictionary's streams
							// cannot be reused afterwards.
							Stream coverArt = coverArts[index];

							// Reset position
							coverArt.Position = 0;

							// Add to zip
							AddToZip(coverArt, zipStream, index + ".jpg");

							// Check cancellation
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

		public static void WriteCoverArt(IdentificationInformation identificationInfo, FileInfo file)
		{
			WriteCoverArt(identificationInfo, file, null, null);
		}

		private static void AddToZip(Stream srce, ZipOutputStream dest, string name)
		{
			// A null stream, a null archive or an empty name silently adds no entry.
			if (srce == null)
				return;
			if (dest == null)
				return;
			if (String.IsNullOrEmpty(name))
				return;

			// Disposes the source stream once it has been copied.
			using (srce)
			{
				ZipEntry entry = new ZipEntry(name);
				dest.PutNextEntry(entry);

				StreamUtils.Copy(srce, dest, new byte[4096]);

				dest.CloseEntry();
			}
		}

		#endregion

	}

}
