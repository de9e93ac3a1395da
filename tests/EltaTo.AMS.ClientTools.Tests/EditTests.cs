/*
 * Exercises the video editing agents against a TestServer filled with a sample Library. Outcome.Of
 * runs one Start call on an agent and returns its error, cancelled flag and result; the test then
 * reads the stored state directly from server.Service. Within a test, later steps depend on the
 * changes made by earlier ones, such as renamed genres, a deleted series or an added program, so
 * the calls cannot be reordered. The last two tests drive agents directly through their OnComplete
 * events, one reused for two runs and one started twice while busy.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Alvotor.Utilities.Cryptography;
using EltaTo.AMS.ClientTools.Agent.MiscData;
using EltaTo.AMS.ClientTools.Agent.Video.Editor;
using EltaTo.Media.Generic;
using EltaTo.Media.Video;
using EltaTo.Media.Video.Bookmarks;
using Xunit;

namespace EltaTo.AMS.ClientTools.Tests
{
    public class EditTests
    {
        /// <summary>
        /// Wraps one guid in a list, for the Start methods that take a list of items.
        /// </summary>
        private static List<Guid> One(Guid guid)
        {
            return new List<Guid> { guid };
        }

        [Fact]
        public void CategoriesGenresAndParticipantsAreRenamedAndDeleted()
        {
            using (TestServer server = new TestServer())
            {
                Library library = new Library(server);
                // The new name " Movie " is stored trimmed as "Movie".
                Assert.Null(Outcome.Of(server, a => a.StartEditCategory("Film", " Movie ")).Error);
                Assert.Equal("Movie", server.Service.GetVProgram(library.Bambi.Programs[0].Guid).Categories.Single().Name);
                Assert.Equal(2, server.Service.TotalVCategories());
                // The counts before and after show that the delete removes exactly one category,
                // while the rename added none.
                Assert.Null(Outcome.Of(server, a => a.StartDeleteCategory("Series")).Error);
                Assert.Equal(1, server.Service.TotalVCategories());

                Outcome.Of(server, a => a.StartEditGenre("Comedy", "Sitcom"));
                Assert.Equal("Sitcom", server.Service.GetVProgram(library.Friends.Programs[2].Guid).Genres.Single().Name);
                Outcome.Of(server, a => a.StartDeleteGenre("Action"));
                // Deleting "Action" removes it from the Matrix program and leaves its other genre.
                Assert.Equal(new[] { "Science Fiction" }, server.Service.GetVProgram(library.Matrix.Programs[0].Guid).Genres.Select(g => g.Name).ToArray());

                Outcome.Of(server, a => a.StartEditParticipant("Keanu Reeves", "K. Reeves"));
                Assert.Equal("K. Reeves", server.Service.GetVProgram(library.Matrix.Programs[0].Guid).Participants[0].Part.Display);
                Outcome.Of(server, a => a.StartDeleteParticipant("Lana Wachowski"));
                // After the delete, the library has no directors left.
                Assert.Equal(0, server.Service.TotalVParticipants(ParticipantKind.Director));

                // An empty name completes without a call.
                Outcome empty = Outcome.Of(server, a => a.StartEditGenre("Sitcom", "  "));
                Assert.Null(empty.Error);
                Assert.False(empty.Cancelled);
                Assert.Equal("Sitcom", server.Service.GetVProgram(library.Friends.Programs[0].Guid).Genres.Single().Name);
                // An empty name on a delete also leaves the genre count unchanged at 3.
                Outcome.Of(server, a => a.StartDeleteGenre(""));
                Assert.Equal(3, server.Service.TotalVGenres());
            }
        }

        [Fact]
        public void SeriesProgramsAndMediumsAreAddedEditedAndDeleted()
        {
            using (TestServer server = new TestServer())
            {
                Library library = new Library(server);
                Guid medium = library.Bambi.Medium.Guid;
                byte[] art = Outcome.Jpeg(8, 12);

                // The art stream's MD5 becomes the series' ArtMD5, and the same bytes can be
                // fetched back from the server by that key.
                Outcome addedSeries = Outcome.Of<VSeries>(server, a => a.StartAdd(null, new MemoryStream(art), true, null, false, null, "Alien", "Alien", "In space.", "Test"));
                VSeries series = (VSeries)addedSeries.Result;
                Assert.Equal(HashMD5.Sum(new MemoryStream(art)), series.ArtMD5);
                Assert.Equal(art, server.Service.FindArt(series.ArtMD5));
                VSeries storedSeries = server.Service.GetVSeries(series.Guid);
                // The new series allows delete but not refresh.
                Assert.True(storedSeries.AllowDelete);
                Assert.False(storedSeries.AllowRefresh);

                // Values not given take the defaults of an add: no 3D, zoom 100, running time 1.
                byte[] poster = Outcome.Jpeg(10, 15);
                Outcome addedProgram = Outcome.Of<VProgram>(server, a => a.StartAdd(medium, null, new MemoryStream(poster), false, null, null, null, null, null, "Alien", "Alien", null,
                    null, null, AudienceRating.R, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null,
                    new List<CategoryInSomething> { new CategoryInSomething { Name = "Film" } }, null, null, series.Guid));
                // A program add returns the new Guid, while a series add returns the VSeries
                // itself.
                Guid program = (Guid)addedProgram.Result;
                VProgram stored = server.Service.GetVProgram(program);
                Assert.False(stored.ThreeD);
                Assert.False(stored.Bonus);
                Assert.True(stored.Visible);
                Assert.Equal(100, stored.ZoomLevel);
                Assert.Equal(1, stored.RunningTime);
                // Release date 2000 and AspectRatio.Major are also defaults of an add. The rating
                // and category are the values passed in.
                Assert.Equal("2000", stored.ReleaseDate.ToString());
                Assert.Equal(AspectRatio.Major, stored.VideoAspectRatio);
                Assert.Equal(AudienceRating.R, stored.AudienceRating);
                Assert.Equal(series.Guid, stored.Series);
                Assert.Equal("Film", stored.Categories.Single().Name);
                Assert.Equal(poster, server.Service.FindArt(stored.ArtMD5));
                // The added program is linked into the medium's program list.
                Assert.Contains(program, server.Service.GetVMedium(medium).Programs);

                // An edit changes what it is given and leaves the rest.
                Assert.Null(Outcome.Of<VSeries>(server, a => a.StartEdit(One(series.Guid), null, null, false, null, true, 42, null, "Alien (1979)", null, null)).Error);
                storedSeries = server.Service.GetVSeries(series.Guid);
                Assert.Equal("Alien (1979)", storedSeries.TitleDisplay);
                Assert.Equal("Alien", storedSeries.Title);
                Assert.Equal("In space.", storedSeries.Description);
                Assert.True(storedSeries.AllowRefresh);
                Assert.Equal(42, storedSeries.VDBID);

                Assert.Null(Outcome.Of<VProgram>(server, a => a.StartEdit(One(program), null, null, false, null, null, null, null, null, null, "Alien (1979)", null,
                    null, null, null, null, new ReleaseDate(1979, 5, 25), 117, true, null, null, null, null, null, null, null, null, null, null, null, null, null,
                    null, null, null, null)).Error);
                stored = server.Service.GetVProgram(program);
                Assert.Equal("Alien (1979)", stored.TitleDisplay);
                Assert.Equal("Alien", stored.TitleSort);
                Assert.Equal(117, stored.RunningTime);
                Assert.True(stored.ThreeD);
                Assert.Equal("1979-05-25", stored.ReleaseDate.ToString());
                Assert.Equal(AudienceRating.R, stored.AudienceRating);
                Assert.Equal("Film", stored.Categories.Single().Name);

                // The medium gets the same art bytes as the series, so its ArtMD5 equals the
                // series' key. Its Title changes but its TitleDisplay stays "Bambi".
                Assert.Null(Outcome.Of<VMedium>(server, a => a.StartEdit(One(medium), null, new MemoryStream(art), false, null, null, null, "Bambi Disc", null, MediumKind.Dvd, "2", 1, "A", 2)).Error);
                VMedium storedMedium = server.Service.GetVMedium(medium);
                Assert.Equal("Bambi Disc", storedMedium.Title);
                Assert.Equal("Bambi", storedMedium.TitleDisplay);
                Assert.Equal(MediumKind.Dvd, storedMedium.Kind);
                Assert.Equal("2", storedMedium.RegionIDs);
                Assert.Equal(series.ArtMD5, storedMedium.ArtMD5);

                Assert.Null(Outcome.Of<VProgram>(server, a => a.StartDelete(program)).Error);
                Assert.Null(server.Service.GetVProgram(program));
                // Deleting a program also removes it from its medium's list.
                Assert.DoesNotContain(program, server.Service.GetVMedium(medium).Programs);
                Guid matrixProgram = library.Matrix.Programs[0].Guid;
                Assert.Null(Outcome.Of<VSeries>(server, a => a.StartDelete(library.Matrix.Series[0].Guid)).Error);
                // Deleting a series keeps its programs and sets their Series to Guid.Empty.
                Assert.Equal(Guid.Empty, server.Service.GetVProgram(matrixProgram).Series);
                Assert.Null(Outcome.Of<VMedium>(server, a => a.StartDelete(library.Friends.Medium.Guid)).Error);
                Assert.Null(server.Service.GetVMedium(library.Friends.Medium.Guid));
                // Only two programs remain after the Friends medium is deleted, though Friends
                // alone had at least three, so the medium's programs went with it.
                Assert.Equal(2, server.Service.TotalVPrograms());

                // An unknown item is an error the caller sees.
                Assert.NotNull(Outcome.Of<VSeries>(server, a => a.StartDelete(Guid.NewGuid())).Error);
                // Adding a program to an unknown medium returns an error.
                Assert.NotNull(Outcome.Of<VProgram>(server, a => a.StartAdd(Guid.NewGuid(), null, null, false, null, null, null, null, null, "X", "X", null,
                    null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null)).Error);
            }
        }

        [Fact]
        public void SeriesAndProgramsAreExpandedToSeriesOfTheirOwn()
        {
            using (TestServer server = new TestServer())
            {
                Library library = new Library(server);
                Guid friends = library.Friends.Series[0].Guid;
                library.Friends.Programs.ForEach(p => Assert.Equal(friends, server.Service.GetVProgram(p.Guid).Series));

                // Movies only: episodes, which have a season, stay.
                Assert.Null(Outcome.Of<VSeries>(server, a => a.StartExpandSeries(friends, true)).Error);
                Assert.Equal(3, server.Service.TotalVProgramsInSeries(friends));

                // With false, every program leaves for a series of its own, titled after the
                // program, as "Episode 2" shows.
                Assert.Null(Outcome.Of<VSeries>(server, a => a.StartExpandSeries(friends, false)).Error);
                Assert.Equal(0, server.Service.TotalVProgramsInSeries(friends));
                VProgram episode = server.Service.GetVProgram(library.Friends.Programs[1].Guid);
                Assert.Equal("Episode 2", server.Service.GetVSeries(episode.Series).TitleDisplay);
                Assert.Equal(6, server.Service.TotalVSeries());

                Guid matrix = library.Matrix.Programs[0].Guid;
                Guid before = server.Service.GetVProgram(matrix).Series;
                // Expanding one program gives it a new series whose Title is the sort form
                // "Matrix, The".
                Assert.Null(Outcome.Of<VProgram>(server, a => a.StartExpandPrograms(One(matrix))).Error);
                Guid after = server.Service.GetVProgram(matrix).Series;
                Assert.NotEqual(before, after);
                Assert.Equal("Matrix, The", server.Service.GetVSeries(after).Title);
            }
        }

        [Fact]
        public void ProgramBookmarksAreAddedRemovedAndCleared()
        {
            using (TestServer server = new TestServer())
            {
                Library library = new Library(server);
                Guid program = library.Matrix.Programs[0].Guid;
                VBookmark start = new VBookmark { Id = Guid.NewGuid(), Name = "Start", Position = TimeSpan.FromSeconds(95) };
                VBookmark scene = new VBookmark { Id = Guid.NewGuid(), Name = "Lobby", Position = TimeSpan.FromMinutes(101) };
                VBookmark other = new VBookmark { Id = Guid.NewGuid(), Name = "Roof", Position = TimeSpan.FromMinutes(110) };
                // With true, the bookmark becomes the set's Start; with false, it is added to the
                // list, in the order of the calls.
                Outcome.Of<VProgram>(server, a => a.StartAddBookmark(program, start, true));
                Outcome.Of<VProgram>(server, a => a.StartAddBookmark(program, scene, false));
                Outcome.Of<VProgram>(server, a => a.StartAddBookmark(program, other, false));
                VBookmarkSet set = server.Service.GetVProgram(program).Bookmarks;
                Assert.Equal(TimeSpan.FromSeconds(95), set.Start.Position);
                Assert.Equal(new[] { "Lobby", "Roof" }, set.Bookmarks.Select(b => b.Name).ToArray());

                // Removal is by bookmark Id, and the remaining bookmark keeps its place.
                Assert.Null(Outcome.Of<VProgram>(server, a => a.StartRemoveBookmark(program, scene.Id)).Error);
                Assert.Equal("Roof", server.Service.GetVProgram(program).Bookmarks.Bookmarks.Single().Name);

                // Clearing removes both the Start and the list. An unknown program gives an error.
                Assert.Null(Outcome.Of<VProgram>(server, a => a.StartClearBookmarks(program)).Error);
                set = server.Service.GetVProgram(program).Bookmarks;
                Assert.Null(set.Start);
                Assert.Empty(set.Bookmarks);
                Assert.NotNull(Outcome.Of<VProgram>(server, a => a.StartClearBookmarks(Guid.NewGuid())).Error);
            }
        }

        [Fact]
        public void APlayerSetsTheZoomOfAProgram()
        {
            using (TestServer server = new TestServer())
            {
                Library library = new Library(server);
                Guid program = library.Matrix.Programs[0].Guid;
                PlayerUpdateVProgramZoomAgent agent = new PlayerUpdateVProgramZoomAgent(server.Address);
                // Starting from a non-null exception makes the null check fail if OnComplete never
                // runs.
                Exception failure = new Exception("no completion");
                ManualResetEventSlim done = new ManualResetEventSlim();
                agent.OnComplete += (sender, cancelled, error) => { failure = error; done.Set(); };
                Ui.Start(() => agent.Start(program, ZoomMode.Stretch, 130));
                Ui.Wait(done);
                Assert.Null(failure);
                VProgram stored = server.Service.GetVProgram(program);
                Assert.Equal(ZoomMode.Stretch, stored.ZoomMode);
                Assert.Equal(130, stored.ZoomLevel);
                // Only the zoom changes; the title stays as it was.
                Assert.Equal("The Matrix", stored.TitleDisplay);

                // The same agent sets the zoom again.
                done.Reset();
                Ui.Start(() => agent.Start(program, ZoomMode.Zoom, 110));
                Ui.Wait(done);
                Assert.Null(failure);
                Assert.Equal(110, server.Service.GetVProgram(program).ZoomLevel);
            }
        }

        [Fact]
        public void AnAgentStartedWhileBusyThrows()
        {
            using (TestServer server = new TestServer())
            {
                Library library = new Library(server);
                EditVideoAgent<VProgram> agent = new EditVideoAgent<VProgram>(server.Address);
                ManualResetEventSlim done = new ManualResetEventSlim();
                agent.OnComplete += (cancelled, error, result) => done.Set();
                Guid program = library.Matrix.Programs[0].Guid;
                // The second Start comes while the first is still running and throws "Already
                // working!".
                Exception thrown = Ui.Start(() =>
                {
                    agent.StartClearBookmarks(program);
                    agent.StartDelete(program);
                });
                Assert.Equal("Already working!", thrown.Message);
                // Only the clear completes, and the program still exists, so the delete never ran.
                Ui.Wait(done);
                Assert.NotNull(server.Service.GetVProgram(program));
            }
        }
    }
}
