/*
 * Exercises client agents and service clients against a TestServer on loopback: sign-in,
 * capabilities, storage reports, selection and cleaning, per-player resume bookmarks, medium
 * envelopes, and identification credentials and refreshes. The Storage, Resume and Iws helpers
 * share one pattern: subscribe to the agent's completion, run the request on the Ui thread, block
 * in Ui.Wait, then return what the events carried. Resume and Iws take an existing agent, so one
 * agent can serve several requests in turn, while Storage builds a new agent on each call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using EltaTo.AMS.ClientTools.Agent.MiscData;
using EltaTo.AMS.ClientTools.Agent.Storage;
using EltaTo.AMS.ClientTools.Agent.Video.Import;
using EltaTo.AMS.ClientTools.CybevanServerMgmtSvc;
using EltaTo.Media.Video;
using EltaTo.Media.Video.Bookmarks;
using EltaTo.Storage;
using Xunit;

namespace EltaTo.AMS.ClientTools.Tests
{
    public class PlayerAndServerTests
    {
        [Fact]
        public void SignInTakesTheServersAccountOnly()
        {
            using (TestServer server = new TestServer(s => { s.UserName = "admin"; s.Password = "secret"; }))
            {
                // The one session is used for every call below, so the later failures concern this
                // same session.
                SessionID session = new SessionID { SvcID = "mediacentre", SwSerialNo = "A-1" };
                MgrSignInContractClient client = new MgrSignInContractClient(AMSServerAddress.Binding(), server.Address.SvcEP_SignIn());
                client.SignIn(session, "admin", "secret");
                client.SignOut(session);
                // The same account with a wrong password must throw, after the correct password
                // succeeded.
                Assert.ThrowsAny<Exception>(() => client.SignIn(session, "admin", "guess"));

                MgrSignInContractClient again = new MgrSignInContractClient(AMSServerAddress.Binding(), server.Address.SvcEP_SignIn());
                // A second client signing out the already signed-out session must throw too.
                Assert.ThrowsAny<Exception>(() => again.SignOut(session));
            }
        }

        [Fact]
        public void TheServerAnswersItsCapabilities()
        {
            using (TestServer server = new TestServer())
            {
                ManagementContractClient client = new ManagementContractClient(AMSServerAddress.Binding(), server.Address.SvcEP_Browser());
                Assert.NotNull(client.GetCapabilities());
                client.Close();
            }
        }

        /// <summary>
        /// Filled by whichever storage events a request raises; fields for events that did not fire
        /// stay null.
        /// </summary>
        private class StorageRun
        {
            public bool Cancelled;
            public Exception Error;
            public StorageLocationReport Report;
            public StorageLocation Location;
            public List<StorageLocation> Locations;
        }

        private static StorageRun Storage(TestServer server, Action<StorageAgent> start)
        {
            StorageAgent agent = new StorageAgent(server.Address);
            StorageRun run = new StorageRun();
            ManualResetEventSlim done = new ManualResetEventSlim();
            agent.OnReportAvailable += (sender, report) => run.Report = report;
            agent.OnLocationSelected += (sender, location) => run.Location = location;
            agent.OnLocationsSelected += (sender, locations) => run.Locations = locations;
            // The data events follow OnComplete, so the run is read once the UI thread is past them.
            agent.OnComplete += (sender, cancelled, error) => { run.Cancelled = cancelled; run.Error = error; SynchronizationContext.Current.Post(_ => done.Set(), null); };
            // Assert.Null fails the test at once if start throws, instead of waiting out Ui.Wait's
            // 60-second limit.
            Assert.Null(Ui.Start(() => start(agent)));
            Ui.Wait(done);
            return run;
        }

        [Fact]
        public void StorageIsReportedSelectedAndCleaned()
        {
            // The extra folder lives under its own new temp directory, outside the TestServer's
            // folder, so the server reports two locations: its own storage folder, added first,
            // and Archive.
            using (TestServer server = new TestServer(s => s.StorageFolders.Add(Path.Combine(Path.GetTempPath(), "amstest-" + Guid.NewGuid().ToString("N"), "Archive"))))
            {
                StorageRun report = Storage(server, a => a.FetchReport());
                Assert.Null(report.Error);
                Assert.Equal(new[] { "storage", "Archive" }, report.Report.Locations.Select(l => l.ShareName()).ToArray());
                Assert.All(report.Report.Locations, l => Assert.Equal(LocationKind.LocalNetwork, l.Kind));
                Assert.All(report.Report.Locations, l => Assert.Equal("127.0.0.1", l.Address));
                Assert.All(report.Report.Locations, l => Assert.True(l.FreeSpaceInBytes > 0));

                // 1000 bytes fits in either location, so the one chosen must be among those
                // reported.
                StorageRun one = Storage(server, a => a.SelectLocation(MediaKind.Video, 1000));
                Assert.Null(one.Error);
                Assert.Contains(one.Location.Guid, report.Report.Locations.Select(l => l.Guid));
                StorageRun several = Storage(server, a => a.SelectLocations(MediaKind.Video, 1000));
                Assert.Equal(2, several.Locations.Count);

                // No location holds ulong.MaxValue bytes: single selection fails with an error and
                // no location, while the plural request below succeeds with an empty list.
                StorageRun none = Storage(server, a => a.SelectLocation(MediaKind.Video, ulong.MaxValue));
                Assert.Equal("Unable to process request", none.Error.Message);
                Assert.Null(none.Location);
                StorageRun noneOfSeveral = Storage(server, a => a.SelectLocations(MediaKind.Video, ulong.MaxValue));
                Assert.Null(noneOfSeveral.Error);
                Assert.Empty(noneOfSeveral.Locations);

                // Left/Over holds nothing and Kept holds a file; cleaning must remove the empty
                // tree, keep Kept and keep the storage root itself.
                DirectoryInfo left = server.Storage.CreateSubdirectory("Left/Over");
                DirectoryInfo kept = server.Storage.CreateSubdirectory("Kept");
                File.WriteAllText(Path.Combine(kept.FullName, "film.mkv"), "x");
                StorageRun clean = Storage(server, a => a.CleanAllStorage());
                Assert.Null(clean.Error);
                Assert.False(clean.Cancelled);
                Assert.False(Directory.Exists(Path.Combine(server.Storage.FullName, "Left")));
                Assert.True(Directory.Exists(kept.FullName));
                Assert.True(Directory.Exists(server.Storage.FullName));
                // StorageFolders[1] is Archive, since the constructor adds the server's own folder
                // first; its parent temp directory is deleted here because TestServer.Dispose
                // removes only its own TestFiles folder.
                Directory.Delete(Path.GetDirectoryName(server.Settings.StorageFolders[1]), true);
            }
        }

        /// <summary>
        /// Each call adds one more OnComplete handler to the same agent; handlers from earlier
        /// calls still run but write only to their own call's locals and already-set events.
        /// </summary>
        private static List<VBookmarkResume> Resume(PlayerVBookmarkResumeAgent agent, Action<PlayerVBookmarkResumeAgent> start, out Exception failure)
        {
            List<VBookmarkResume> result = null;
            Exception thrown = null;
            ManualResetEventSlim done = new ManualResetEventSlim();
            agent.OnComplete += (sender, bookmarks, cancelled, error) => { result = bookmarks; thrown = error; done.Set(); };
            // Unlike Storage, an exception thrown by start is not checked here; if no completion
            // follows, Ui.Wait fails after 60 seconds.
            Ui.Start(() => start(agent));
            Ui.Wait(done);
            failure = thrown;
            return result;
        }

        [Fact]
        public void ResumeBookmarksAreSavedPerPlayerListedAndRemoved()
        {
            using (TestServer server = new TestServer())
            {
                Library library = new Library(server);
                Guid medium = library.Friends.Medium.Guid;
                Guid program = library.Friends.Programs[1].Guid;
                Exception failure;
                // One agent carries every request in turn.
                PlayerVBookmarkResumeAgent resume = new PlayerVBookmarkResumeAgent(server.Address);
                Resume(resume, a => a.Save(new VBookmarkResume { PlayerSwSerialNo = "A", MediumGuid = medium, ProgramGuid = program, Position = TimeSpan.FromMinutes(3) }), out failure);
                Assert.Null(failure);
                Resume(resume, a => a.Save(new VBookmarkResume { PlayerSwSerialNo = "B", MediumGuid = medium, ProgramGuid = program, Position = TimeSpan.FromMinutes(7) }), out failure);
                // A second save for player A on the same medium is expected to replace its
                // 3-minute position, as the listing below shows only A:9.
                Resume(resume, a => a.Save(new VBookmarkResume { PlayerSwSerialNo = "A", MediumGuid = medium, ProgramGuid = program, Position = TimeSpan.FromMinutes(9) }), out failure);
                // This bookmark is on the Matrix medium, so listing the Friends medium leaves it
                // out.
                Resume(resume, a => a.Save(new VBookmarkResume { PlayerSwSerialNo = "A", MediumGuid = library.Matrix.Medium.Guid, Position = TimeSpan.FromMinutes(1) }), out failure);

                List<VBookmarkResume> listed = Resume(resume, a => a.FetchList(medium), out failure);
                Assert.Null(failure);
                // Each entry is rendered as player:minutes; A appears once, after B.
                Assert.Equal(new[] { "B:7", "A:9" }, listed.Select(b => b.PlayerSwSerialNo + ":" + b.Position.TotalMinutes).ToArray());

                // Removing by player and medium leaves only player B's bookmark.
                Resume(resume, a => a.Remove("A", medium), out failure);
                Assert.Null(failure);
                Assert.Equal("B", Resume(resume, a => a.FetchList(medium), out failure).Single().PlayerSwSerialNo);

                // An empty medium starts nothing.
                PlayerVBookmarkResumeAgent agent = new PlayerVBookmarkResumeAgent(server.Address);
                // Counted instead of waited on, since no completion is expected; Interlocked keeps
                // the count correct whatever thread the handler runs on.
                int completions = 0;
                agent.OnComplete += (sender, bookmarks, cancelled, error) => Interlocked.Increment(ref completions);
                Ui.Start(() => agent.FetchList(Guid.Empty));
                // Gives the agent 300 ms in which a completion would show up; the test cannot see
                // one that arrives later.
                Thread.Sleep(300);
                Assert.Equal(0, completions);
            }
        }

        [Fact]
        public void TheEnvelopeOfAProgramHoldsItsMediumProgramsAndFile()
        {
            using (TestServer server = new TestServer())
            {
                Library library = new Library(server);
                VMediumEnvelope envelope = null;
                Exception failure = null;
                PlayerVMediumEnvelopeAgent agent = new PlayerVMediumEnvelopeAgent(server.Address);
                ManualResetEventSlim done = new ManualResetEventSlim();
                agent.OnComplete += (sender, item, cancelled, error) => { envelope = item; failure = error; done.Set(); };
                // The third Friends program is asked first, then a random Guid that no program
                // has.
                foreach (Guid program in new[] { library.Friends.Programs[2].Guid, Guid.NewGuid() })
                {
                    // The same event serves both requests, so it is cleared before each start.
                    done.Reset();
                    Ui.Start(() => agent.Start(program));
                    Ui.Wait(done);
                    Assert.Null(failure);
                    if (program == library.Friends.Programs[2].Guid)
                    {
                        Assert.Equal(library.Friends.Medium.Guid, envelope.Medium.Guid);
                        Assert.Equal(new[] { "Episode 1", "Episode 2", "Episode 3" }, envelope.Programs.Select(p => p.TitleDisplay).ToArray());
                        // The path follows the name/name.mkv layout under the storage folder that
                        // TestServer.Import registers.
                        Assert.Equal(Path.Combine(server.Storage.FullName, "Friends", "Friends.mkv"), envelope.MediaPath);
                    }
                }
                // After the loop, envelope holds the unknown program's answer: no error and a null
                // envelope.
                Assert.Null(envelope);
            }
        }

        private static Exception Iws(IwsCredentialAgent agent, Action<IwsCredentialAgent> start, out string[] credentials)
        {
            string[] answer = null;
            Exception failure = null;
            ManualResetEventSlim done = new ManualResetEventSlim();
            // The port is turned into text so all four values compare as one string array.
            agent.OnComplete += (sender, ip, port, user, password, cancelled, error) => { answer = new[] { ip, port.ToString(), user, password }; failure = error; done.Set(); };
            Ui.Start(() => start(agent));
            Ui.Wait(done);
            credentials = answer;
            return failure;
        }

        [Fact]
        public void IdentificationCredentialsAndRefreshesOfKnownItems()
        {
            // These settings are what GetIwsCredentials is expected to hand back.
            using (TestServer server = new TestServer(s => { s.IwsAddress = "127.0.0.1"; s.IwsPort = 8090; s.IwsUserName = "iws"; s.IwsPassword = "key"; }))
            {
                Library library = new Library(server);
                string[] credentials;
                // One agent carries every request in turn.
                IwsCredentialAgent iws = new IwsCredentialAgent(server.Address);
                Assert.Null(Iws(iws, a => a.GetIwsCredentials(), out credentials));
                Assert.Equal(new[] { "127.0.0.1", "8090", "iws", "key" }, credentials);

                Guid medium = library.Matrix.Medium.Guid;
                Guid program = library.Friends.Programs[0].Guid;
                Assert.Null(Iws(iws, a => a.RefreshMedium(medium), out credentials));
                // Refresh completions carry no credentials: null strings and port 0, which
                // ToString gives as "0".
                Assert.Equal(new string[] { null, "0", null, null }, credentials);
                Assert.Null(Iws(iws, a => a.RefreshMediums(new List<Guid> { medium, library.Bambi.Medium.Guid }), out credentials));
                Assert.Null(Iws(iws, a => a.RefreshMediumViaProgram(program), out credentials));
                Assert.Null(Iws(iws, a => a.RefreshMediumsViaProgram(new List<Guid> { program }), out credentials));

                // Passing a program Guid where a medium is expected fails, as does a program-based
                // refresh whose list holds a medium Guid.
                Assert.NotNull(Iws(iws, a => a.RefreshMedium(program), out credentials));
                Assert.NotNull(Iws(iws, a => a.RefreshMediumsViaProgram(new List<Guid> { program, medium }), out credentials));
            }
        }
    }
}
