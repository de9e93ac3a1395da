/*
 * End-to-end import tests that drive ImportVideoAgent and ImportExVideoAgent against a TestServer.
 * FileTitle prepares each title the way a client would: a source file under the server's folder,
 * an identification deduced from the file name, a location chosen by StorageAgent, and destination
 * file names. Agents are started on the UI thread through Ui.Start. The test thread blocks on a
 * ManualResetEventSlim that the completion event sets. It then checks the stored files and what
 * the server registered. The tests cover a successful file import, cleanup after failures, disc
 * images, cancellation, and a batch that carries on past failing titles.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Alvotor.Win32.OpticalDrive;
using EltaTo.AMS.ClientTools.Agent.Storage;
using EltaTo.AMS.ClientTools.Agent.Video.Import;
using EltaTo.AMS.ClientTools.Agent.Video.ImportEx;
using EltaTo.Media.Generic;
using EltaTo.Media.Video;
using EltaTo.Storage;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

namespace EltaTo.AMS.ClientTools.Tests
{
    public class ImportTests
    {
        /// <summary>
        /// The chosen location arrives only through OnLocationSelected, so the call waits for that
        /// event and returns the location it carried.
        /// </summary>
        private static StorageLocation SelectLocation(TestServer server, long size)
        {
            StorageAgent agent = new StorageAgent(server.Address);
            StorageLocation selected = null;
            ManualResetEventSlim done = new ManualResetEventSlim();
            agent.OnLocationSelected += (sender, location) => { selected = location; done.Set(); };
            // The size is passed so the agent asks for a location with room for this many bytes.
            Ui.Start(() => agent.SelectLocation(MediaKind.Video, (ulong)size));
            Ui.Wait(done);
            return selected;
        }

        /// <summary>
        /// Collects what one import reported: every progress value, and whether it ended cancelled
        /// or with an error.
        /// </summary>
        private class ImportRun
        {
            public List<double> Progress = new List<double>();
            public bool Cancelled;
            public Exception Error;
        }

        private static ImportRun Import(TestServer server, ImportInformation info, bool cancel = false)
        {
            ImportVideoAgent agent = new ImportVideoAgent(server.Address);
            ImportRun run = new ImportRun();
            ManualResetEventSlim done = new ManualResetEventSlim();
            // A cancel lands while the file is copied, between calls to the server, at the latest
            // with the first progress report.
            agent.OnProgress += (sender, progress) => { run.Progress.Add(progress); if (cancel) agent.Cancel(); };
            agent.OnComplete += (sender, time, cancelled, error) => { run.Cancelled = cancelled; run.Error = error; done.Set(); };
            // The test expects Ui.Start to give back null. When cancelling, Cancel follows Start
            // directly inside the same UI call.
            Assert.Null(Ui.Start(() =>
            {
                agent.Start(info);
                if (cancel)
                    agent.Cancel();
            }));
            // Returns only after OnComplete has fired, so the checks on disk and on the server see
            // the finished import.
            Ui.Wait(done);
            return run;
        }

        /// <summary>
        /// A file to import, identified from its name with a poster, bound for the location the
        /// server selects.
        /// </summary>
        private static ImportInformation FileTitle(TestServer server, ArtSite site, string name, long length)
        {
            SourceInformation source = new SourceInformation(server.Files.File("source/" + name, length));
            // The movie record is made only from the title and year deduced from the file name;
            // without an ArtSite the identification has no art.
            IdentificationInformation id = MetadataMigrationTool.NewIdentificationInformation(new Alvotor.MetadataServices.TheMovieDB.org.JSON.Movie { title = source.DeducedTitle, release_date = source.DeducedMovieYear.ToString() }, site == null ? null : site.Image);
            StorageLocation location = SelectLocation(server, source.LengthInBytes);
            DestinationInformation destination = new DestinationInformation(location, location.Folder);
            // The names come from the deduced title and the source file; later tests show the
            // media file stored as Title/Title plus the source extension.
            destination.BuildFilenames(source.DeducedTitle, MediumKind.File, source.File);
            return new ImportInformation(source, id, destination);
        }

        [Fact]
        public void AFileIsStoredRegisteredAndBrowsable()
        {
            byte[] poster = Outcome.Jpeg(16, 24);
            using (TestServer server = new TestServer())
            using (ArtSite site = new ArtSite(poster))
            {
                ImportInformation info = FileTitle(server, site, "Alien.1979.mkv", 300000);
                ImportRun run = Import(server, info);
                Assert.Null(run.Error);
                Assert.False(run.Cancelled);
                // Progress is reported on a scale from 0 to 10000, and a 300000-byte file yields
                // more than three reports.
                Assert.Equal(0, run.Progress.First());
                Assert.Equal(10000, run.Progress.Last());
                Assert.True(run.Progress.Count > 3);

                DestinationInformation destination = info.DestinationInfo;
                Assert.Equal(File.ReadAllBytes(info.SourceInfo.File.FullName), File.ReadAllBytes(destination.GetMediaFile().FullName));
                // The media folder then holds exactly three files: the media file, the .amv file
                // and the .art archive.
                Assert.Equal(new[] { "Alien.amv", "Alien.art", "Alien.mkv" }, destination.GetMediaFolder().GetFiles().Select(f => f.Name).OrderBy(n => n).ToArray());
                using (ZipFile zip = new ZipFile(destination.GetCoverArtFile().FullName))
                    Assert.Equal(info.ArtMD5 + ".jpg", zip[0].Name);

                // This is the only medium on the server, and it is registered under the bundle's
                // own Guid.
                VMedium medium = BrowseTests.List<VMedium>(server, 10, false, 0, 0).Items.Single();
                Assert.Equal(info.IdentificationInfo.MediumBundle.Medium.Guid, medium.Guid);
                VProgram program = BrowseTests.Fetch<VProgram>(server, medium.Programs.Single());
                Assert.Equal("Alien", program.TitleDisplay);
                Assert.Equal("1979", program.ReleaseDate.ToString());
                Assert.Equal("Alien", BrowseTests.Fetch<VSeries>(server, program.Series).TitleDisplay);
                // The server stores the poster bytes fetched from the art site unchanged.
                Assert.Equal(poster, server.Service.FindArt(medium.ArtMD5));
                // The server records the destination file as the medium's path.
                Assert.Equal(destination.GetMediaFile().FullName, server.Service.GetVMediumEnvelopeFromProgram(program.Guid).MediaPath);
            }
        }

        [Fact]
        public void AFailedImportRemovesOnlyItsOwnFiles()
        {
            using (TestServer server = new TestServer())
            {
                ImportInformation info = FileTitle(server, null, "Alien.1979.mkv", 1000);
                Assert.Null(Import(server, info).Error);
                FileInfo[] stored = info.DestinationInfo.GetMediaFolder().GetFiles();

                // Imported again, the final files are in the way: the import fails and the
                // earlier import's files stay.
                Assert.NotNull(Import(server, info).Error);
                // File names and sizes are compared, so the failed second run must neither delete
                // nor overwrite the earlier files.
                Assert.Equal(stored.Select(f => f.Name + f.Length), info.DestinationInfo.GetMediaFolder().GetFiles().Select(f => f.Name + f.Length));

                // A registration the server refuses fails the import, which leaves no files.
                ImportInformation refused = FileTitle(server, null, "Heat.1995.mkv", 1000);
                // A random Guid names a location the server does not know, so registration is
                // refused after the copy.
                refused.DestinationInfo.Location.Guid = Guid.NewGuid();
                Assert.NotNull(Import(server, refused).Error);
                // The failed import removes its whole media folder.
                Assert.False(Directory.Exists(refused.DestinationInfo.GetMediaFolder().FullName));
                // Only the first title's medium remains on the server.
                Assert.Equal(1, server.Service.TotalVMediums());
            }
        }

        [Fact]
        public void ADiscIsStoredAsAnImageAndRegistered()
        {
            using (TestServer server = new TestServer())
            {
                // The test folder's drive stands in for the optical drive that the image is
                // inserted into.
                DriveInfo drive = new DriveInfo(server.Files.Folder.FullName);
                // The image is 100 sectors of 2048 bytes plus 10 bytes that do not fill a sector.
                FileInfo image = server.Files.File("discs/ALIEN.iso", 100 * 2048 + 10);
                OpticalDriveTool.Insert(drive.Name, image);
                try
                {
                    SourceInformation source = new SourceInformation(drive);
                    StorageLocation location = SelectLocation(server, source.LengthInBytes);
                    DestinationInformation destination = new DestinationInformation(location, location.Folder);
                    destination.BuildFilenames("Alien", MediumKind.Iso, null);
                    ImportInformation info = new ImportInformation(source, MetadataMigrationTool.NewIdentificationInformation("Alien", 1979), destination);

                    ImportRun run = Import(server, info);
                    Assert.Null(run.Error);
                    Assert.Equal(10000, run.Progress.Last());
                    byte[] stored = File.ReadAllBytes(destination.GetMediaFile().FullName);
                    // Only the 100 whole sectors are stored; the trailing 10 bytes are left out.
                    Assert.Equal(File.ReadAllBytes(image.FullName).Take(100 * 2048).ToArray(), stored);
                    Assert.Equal("Alien/Alien.iso", destination.GetMediaPartialPath());
                    Assert.Equal(info.IdentificationInfo.MediumBundle.Medium.Guid, server.Service.GetVMediumFromProgram(info.IdentificationInfo.MediumBundle.Programs[0].Guid).Guid);
                }
                finally
                {
                    // The image is removed even when an assertion fails, so the drive is left
                    // empty for other tests.
                    OpticalDriveTool.Insert(drive.Name, null);
                }
            }
        }

        [Fact]
        public void ACancelledImportLeavesNoFiles()
        {
            using (TestServer server = new TestServer())
            {
                // A 64 MiB source keeps the copy running long enough for the cancel to land.
                ImportInformation info = FileTitle(server, null, "Heat.1995.mkv", 64L << 20);
                ImportRun run = Import(server, info, true);
                Assert.True(run.Cancelled);
                Assert.Null(run.Error);
                // A cancelled import ends with progress at 0, leaves no folder and registers
                // nothing. The source file is kept.
                Assert.Equal(0, run.Progress.Last());
                Assert.False(Directory.Exists(info.DestinationInfo.GetMediaFolder().FullName));
                Assert.Equal(0, server.Service.TotalVMediums());
                Assert.True(info.SourceInfo.File.Exists);
            }
        }

        [Fact]
        public void ABatchImportsEachTitleAndKeepsTheFailures()
        {
            using (TestServer server = new TestServer())
            {
                ImportInformation failing = FileTitle(server, null, "Ronin.1998.mkv", 1000);
                // The source is deleted after FileTitle, so this title's copy fails.
                failing.SourceInfo.File.Delete();
                ImportInformation moved = FileTitle(server, null, "Heat.1995.mkv", 200000);
                // This title's source file is deleted once its transfer succeeds.
                moved.DestinationInfo.DeleteSourceAfterTransfer = true;
                // A title the server refuses to register, and one whose media an earlier import left.
                ImportInformation refused = FileTitle(server, null, "Alien.1979.mkv", 1000);
                refused.DestinationInfo.Location.Guid = Guid.NewGuid();
                ImportInformation again = FileTitle(server, null, "Fargo.1996.mkv", 1000);
                // A file already sits where this title's media would go.
                FileInfo earlier = again.DestinationInfo.GetMediaFile();
                Directory.CreateDirectory(earlier.DirectoryName);
                File.WriteAllText(earlier.FullName, "earlier import");
                ImportJob job = new ImportJob();
                job.Files.Add(failing);
                job.Files.Add(moved);
                job.Files.Add(refused);
                job.Files.Add(again);

                ImportExVideoAgent agent = new ImportExVideoAgent(server.Address);
                List<string> titles = new List<string>();
                Exception failure = null;
                ManualResetEventSlim done = new ManualResetEventSlim();
                // Each report gives the index, the count and the item; item is null in the first
                // and the last report.
                agent.OnJobProgress += (sender, index, count, item) => titles.Add(index + "/" + count + " " + (item == null ? "-" : item.TitleDisplay));
                agent.OnComplete += (sender, time, cancelled, error) => { failure = error; done.Set(); };
                Ui.Start(() => agent.Start(job));
                Ui.Wait(done);

                // The batch as a whole reports no error; each title's failure is collected in
                // Result.Failures instead.
                Assert.Null(failure);
                // Reporting starts at 0/0 with no item, then gives one report per title, and ends
                // with 4/4 and no item.
                Assert.Equal(new[] { "0/0 -", "1/4 Ronin", "2/4 Heat", "3/4 Alien", "4/4 Fargo", "4/4 -" }, titles.ToArray());
                Assert.StartsWith("Data transfer failure", agent.Result.Failures[failing].Message);
                // Failures are keyed by their ImportInformation, in job order, and only for the
                // three titles that failed.
                Assert.Equal(new[] { failing, refused, again }, agent.Result.Failures.Keys.ToArray());
                // The failing title's media folder is left in place but holds no files.
                Assert.Empty(failing.DestinationInfo.GetMediaFolder().GetFiles());
                Assert.False(refused.DestinationInfo.GetMediaFile().Exists);
                // The file from the earlier import keeps its content.
                Assert.Equal("earlier import", File.ReadAllText(earlier.FullName));

                Assert.True(moved.DestinationInfo.GetMediaFile().Exists);
                Assert.False(File.Exists(moved.SourceInfo.File.FullName));
                Assert.Equal("Heat", server.Service.GetVMedium(moved.IdentificationInfo.MediumBundle.Medium.Guid).TitleDisplay);
                // Only Heat ends up registered on the server.
                Assert.Equal(1, server.Service.TotalVMediums());
            }
        }
    }
}
