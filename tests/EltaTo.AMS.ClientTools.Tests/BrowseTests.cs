/*
 * Checks the listing, total and fetch agents against a TestServer that a Library fills, asserting
 * names, counts, page sizes and progress. List builds a ListVideoAgent on the server's address and
 * returns what VideoListing.Of gathers. Total and Fetch attach an OnComplete handler, start the
 * agent through Ui.Start and block in Ui.Wait until the handler sets its event, then assert that
 * no error came back. Each test makes and disposes its own server, so tests share no catalog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using EltaTo.AMS.ClientTools.Agent.Video.Browser.Fetch;
using EltaTo.AMS.ClientTools.Agent.Video.Browser.List;
using EltaTo.Media.Generic;
using EltaTo.Media.Video;
using Xunit;

namespace EltaTo.AMS.ClientTools.Tests
{
    public class BrowseTests
    {
        /// <summary>
        /// Same value as the default(Guid) of List's Guid parameters; it goes where no medium,
        /// program or series should narrow the listing.
        /// </summary>
        private static readonly Guid None = Guid.Empty;

        /// <summary>
        /// Every filter defaults to none (null, Guid.Empty, AudienceRating.None, an empty sortBy),
        /// so naming only pageSize, all, start and count lists everything in ascending order;
        /// RetainSelection is passed on each call.
        /// </summary>
        internal static VideoListing<T> List<T>(TestServer server, int pageSize, bool all, int start, int count, string category = null, string genre = null, Participation[] participants = null, string[] searchTerms = null, Guid mediumGuid = default(Guid), Guid programGuid = default(Guid), Guid seriesGuid = default(Guid), AudienceRating filter = AudienceRating.None, bool? visible = null, string sortBy = "", bool ascending = true) where T : MediaItem
        {
            return VideoListing<T>.Of(new ListVideoAgent<T>(server.Address, pageSize, all), a => a.Start(start, count, category, genre, participants, searchTerms, mediumGuid, programGuid, seriesGuid, filter, visible, sortBy, ascending, ListVideoAgent<T>.PostFetchSelection.RetainSelection));
        }

        [Fact]
        public void CategoriesGenresAndParticipantsArePagedByName()
        {
            using (TestServer server = new TestServer())
            {
                new Library(server);

                // Page size 3 with a count of 4 from start 0 gives one full page and one page of
                // the single item left: pages of 3 and 1.
                Listing<string> genres = Listing<string>.Of(new ListVGenreAgent(server.Address, 3), 0, 4);
                Assert.Null(genres.Error);
                Assert.Equal(new[] { "Action", "Animation", "Comedy", "Science Fiction" }, genres.Items.ToArray());
                Assert.Equal(new[] { 3, 1 }, genres.Pages.Select(p => p.Count).ToArray());
                Assert.Equal(4, genres.Total);

                // An unknown count (0) takes all from start, the server's total telling how many.
                Listing<string> categories = Listing<string>.Of(new ListVCategoryAgent(server.Address, 1), 0, 0, ascending: false);
                Assert.Equal(new[] { "Series", "Film" }, categories.Items.ToArray());
                Assert.Equal(2, categories.Pages.Count);

                // Start 1 skips the first actor by name, so five of the six come back in pages of
                // 2, 2 and 1, while Total still reports all six.
                Listing<Participant> actors = Listing<Participant>.Of(new ListVParticipantAgent(server.Address, 2), 1, -1, ParticipantKind.Actor);
                Assert.Equal(new[] { "Hugo Weaving", "Jennifer Aniston", "Joe Pantoliano", "Keanu Reeves", "Laurence Fishburne" }, actors.Items.Select(p => p.Display).ToArray());
                Assert.Equal(new[] { 2, 2, 1 }, actors.Pages.Select(p => p.Count).ToArray());
                Assert.Equal(6, actors.Total);

                // A count that is no multiple of the page size ends with a short request.
                Listing<Participant> three = Listing<Participant>.Of(new ListVParticipantAgent(server.Address, 2), 0, 3, ParticipantKind.Actor);
                Assert.Equal(new[] { 2, 1 }, three.Pages.Select(p => p.Count).ToArray());
                Assert.Equal(new[] { 2, 1 }, Listing<string>.Of(new ListVGenreAgent(server.Address, 2), 0, 3).Pages.Select(p => p.Count).ToArray());

                Listing<Participant> directors = Listing<Participant>.Of(new ListVParticipantAgent(server.Address, 0), 0, 0, ParticipantKind.Director);
                Assert.Equal("Lana Wachowski", directors.Items.Single().Display);

                // The filters of the programs apply: only visible programs, rated TV-14 or wider.
                Listing<string> filtered = Listing<string>.Of(new ListVGenreAgent(server.Address, 0), 0, 0, filter: AudienceRating.TV14, visible: true);
                Assert.Equal(new[] { "Comedy" }, filtered.Items.ToArray());
                Listing<string> searched = Listing<string>.Of(new ListVCategoryAgent(server.Address, 0), 0, 0, searchTerms: new[] { "BAM" });
                Assert.Equal(new[] { "Film" }, searched.Items.ToArray());
            }
        }

        [Fact]
        public void SeriesProgramsAndMediumsAreListedWithFilters()
        {
            using (TestServer server = new TestServer())
            {
                Library library = new Library(server);
                Guid friendsSeries = library.Friends.Series[0].Guid;
                Guid secondEpisode = library.Friends.Programs[1].Guid;

                // Genre matching ignores case: comedy finds Friends. With all set, the same call
                // returns all three series, ordered by their sort titles.
                VideoListing<VSeries> comedy = List<VSeries>(server, 10, false, 0, 0, genre: "comedy");
                Assert.Equal(new[] { friendsSeries }, comedy.Items.Select(s => s.Guid).ToArray());
                VideoListing<VSeries> all = List<VSeries>(server, 10, true, 0, 0, genre: "comedy");
                Assert.Equal(new[] { "Bambi", "Friends", "Matrix, The" }, all.Items.Select(s => s.Title).ToArray());

                VideoListing<VProgram> programs = List<VProgram>(server, 10, false, 0, 0);
                Assert.Equal(new[] { "Bambi", "Episode 1", "Episode 2", "Episode 3", "Matrix, The" }, programs.Items.Select(p => p.TitleSort).ToArray());
                // Four of the five programs are visible; sorted by running time, longest first,
                // The Matrix heads them.
                VideoListing<VProgram> visible = List<VProgram>(server, 10, false, 0, 0, visible: true, sortBy: "RunningTime", ascending: false);
                Assert.Equal("The Matrix", visible.Items[0].TitleDisplay);
                Assert.Equal(4, visible.Total);

                Assert.Equal(3, List<VProgram>(server, 10, false, 0, 0, mediumGuid: library.Friends.Medium.Guid).Items.Count);
                // Episode 3 comes back for the second episode's Guid, so this filter keeps more
                // than the given program. The single result shows that the two terms narrow
                // together and don't each add matches.
                VideoListing<VProgram> sameMedium = List<VProgram>(server, 10, false, 0, 0, programGuid: secondEpisode, searchTerms: new[] { "episode", "3" });
                Assert.Equal("Episode 3", sameMedium.Items.Single().TitleDisplay);
                Assert.Equal(3, List<VProgram>(server, 10, false, 0, 0, seriesGuid: friendsSeries).Total);
                // Participant names match ignoring case. With two participations a program needs
                // both, and no program has Keanu Reeves as director, so the list is empty.
                Participation keanu = new Participation { Name = "keanu reeves", Kind = ParticipantKind.Actor };
                Assert.Equal("The Matrix", List<VProgram>(server, 10, false, 0, 0, participants: new[] { keanu }, category: "Film").Items.Single().TitleDisplay);
                Participation director = new Participation { Name = "Keanu Reeves", Kind = ParticipantKind.Director };
                Assert.Empty(List<VProgram>(server, 10, false, 0, 0, participants: new[] { keanu, director }).Items);

                VideoListing<VMedium> animated = List<VMedium>(server, 10, false, 0, 0, genre: "Animation");
                Assert.Equal(library.Bambi.Medium.Guid, animated.Items.Single().Guid);
                Assert.Equal(2, List<VMedium>(server, 10, false, 0, 0, filter: AudienceRating.TV14).Total);

                // A genre that matches nothing is an empty result, not an error: Error is null,
                // Items is empty and Total is 0.
                VideoListing<VProgram> nothing = List<VProgram>(server, 10, false, 0, 0, genre: "Western");
                Assert.Null(nothing.Error);
                Assert.Empty(nothing.Items);
                Assert.Equal(0, nothing.Total);
            }
        }

        [Fact]
        public void PagesReportProgressTheServersTotalAndAShortLastPage()
        {
            using (TestServer server = new TestServer())
            {
                new Library(server);
                // With count 0 progress is measured against the server's total. Five programs in
                // pages of 2, 2 and 1 give 2/5, 4/5 and 5/5, that is 40, 80 and 100 percent.
                VideoListing<VProgram> paged = List<VProgram>(server, 2, false, 0, 0);
                Assert.Equal(new[] { 2, 2, 1 }, paged.Pages.Select(p => p.Count).ToArray());
                Assert.Equal(new[] { 40, 80, 100 }, paged.Percents.ToArray());
                Assert.Equal(5, paged.Total);
                Assert.Equal(paged.Pages.SelectMany(p => p).Select(p => p.Guid).ToArray(), paged.Items.Select(p => p.Guid).ToArray());

                // With a count of 3 from start 2 progress is measured against the 3 asked for, not
                // the total of 5: 2/3 truncates to 66, then 3/3 is 100.
                VideoListing<VProgram> fromThird = List<VProgram>(server, 2, false, 2, 3);
                Assert.Equal(new[] { "Episode 2", "Episode 3", "Matrix, The" }, fromThird.Items.Select(p => p.TitleSort).ToArray());
                Assert.Equal(new[] { 66, 100 }, fromThird.Percents.ToArray());

                VideoListing<VProgram> three = List<VProgram>(server, 2, false, 0, 3);
                Assert.Equal(new[] { 2, 1 }, three.Pages.Select(p => p.Count).ToArray());
                Assert.Equal(3, three.Items.Count);

                // An unknown sort member ends the listing with an Error and no Items, and the test
                // sees no exception.
                VideoListing<VProgram> unsortable = List<VProgram>(server, 2, false, 0, 0, sortBy: "NoSuchMember");
                Assert.NotNull(unsortable.Error);
                Assert.Null(unsortable.Items);

                // The same agent runs again after a run.
                ListVideoAgent<VSeries> agent = new ListVideoAgent<VSeries>(server.Address, 2, false);
                for (int run = 0; run < 2; run++)
                    Assert.Equal(3, VideoListing<VSeries>.Of(agent, a => a.Start(0, 0, null, null, null, null, None, None, None, AudienceRating.None, null, "", true, ListVideoAgent<VSeries>.PostFetchSelection.RetainSelection)).Items.Count);
            }
        }

        /// <summary>
        /// The handler is attached before the start so the completion is caught. Each call adds one
        /// more handler to the agent it is given, so with a shared agent the earlier handlers run
        /// again, but each writes only to its own captured locals and event.
        /// </summary>
        private static int Total(FetchVideoTotalAgent agent, FetchVideoTotalAgent.Mode mode, Guid guid = default(Guid))
        {
            int result = -2;
            Exception failure = null;
            ManualResetEventSlim done = new ManualResetEventSlim();
            agent.OnComplete += (sender, total, cancelled, error) => { result = total; failure = error; done.Set(); };
            Ui.Start(() => agent.Start(mode, guid));
            Ui.Wait(done);
            Assert.Null(failure);
            return result;
        }

        [Fact]
        public void TotalsCountTheWholeCatalog()
        {
            using (TestServer server = new TestServer())
            {
                Library library = new Library(server);
                // One agent carries every request in turn.
                FetchVideoTotalAgent agent = new FetchVideoTotalAgent(server.Address);
                Assert.Equal(2, Total(agent, FetchVideoTotalAgent.Mode.Categories));
                Assert.Equal(4, Total(agent, FetchVideoTotalAgent.Mode.Genres));
                // Participants counts the six actors and the one director together, 7.
                Assert.Equal(7, Total(agent, FetchVideoTotalAgent.Mode.Participants));
                Assert.Equal(6, Total(agent, FetchVideoTotalAgent.Mode.Actors));
                Assert.Equal(1, Total(agent, FetchVideoTotalAgent.Mode.Directors));
                Assert.Equal(3, Total(agent, FetchVideoTotalAgent.Mode.Series));
                Assert.Equal(5, Total(agent, FetchVideoTotalAgent.Mode.Programs));
                // Only this mode takes a Guid, the Friends series; the other modes pass the
                // default.
                Assert.Equal(3, Total(agent, FetchVideoTotalAgent.Mode.ProgramsInSeries, library.Friends.Series[0].Guid));
                Assert.Equal(3, Total(agent, FetchVideoTotalAgent.Mode.Mediums));
            }
        }

        internal static T Fetch<T>(TestServer server, Guid guid, bool fromProgram = false) where T : MediaItem
        {
            FetchVideoAgent<T> agent = new FetchVideoAgent<T>(server.Address);
            T result = null;
            Exception failure = null;
            ManualResetEventSlim done = new ManualResetEventSlim();
            agent.OnComplete += (sender, item, cancelled, error) => { result = item; failure = error; done.Set(); };
            Ui.Start(() => agent.Start(guid, fromProgram));
            Ui.Wait(done);
            Assert.Null(failure);
            return result;
        }

        [Fact]
        public void OneItemIsFetchedByItsGuid()
        {
            using (TestServer server = new TestServer())
            {
                Library library = new Library(server);
                VProgram episode = library.Friends.Programs[2];
                Assert.Equal("Friends", Fetch<VSeries>(server, library.Friends.Series[0].Guid).TitleDisplay);
                VProgram fetched = Fetch<VProgram>(server, episode.Guid);
                Assert.Equal("Episode 3", fetched.TitleDisplay);
                Assert.Equal(AudienceRating.TV14, fetched.AudienceRating);
                Assert.Equal("Matrix, The", Fetch<VMedium>(server, library.Matrix.Medium.Guid).Title);
                // With fromProgram set the Guid names a program, and the medium holding it comes
                // back: the Friends medium with its three programs.
                VMedium holding = Fetch<VMedium>(server, episode.Guid, true);
                Assert.Equal(library.Friends.Medium.Guid, holding.Guid);
                Assert.Equal(3, holding.Programs.Count);
                // An unknown Guid gives null rather than an error, since Fetch has already
                // asserted that failure is null.
                Assert.Null(Fetch<VProgram>(server, Guid.NewGuid()));
                // A medium's Guid is not a program's, so looking it up as a program finds no
                // medium.
                Assert.Null(Fetch<VMedium>(server, library.Matrix.Medium.Guid, true));
            }
        }
    }
}
