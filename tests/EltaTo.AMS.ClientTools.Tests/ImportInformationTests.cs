/*
 * Tests for ImportInformation, which combines a source file, an identification and a destination
 * into display strings for an import. It decides between TV and movie, builds season/episode codes
 * and separator-joined lists, rates missing metadata as a defect level with a description, and
 * describes the storage destination. Summary builds a one-byte source file in the test folder and
 * a destination with no storage location. The third test shows that the summary reads the bundle
 * live: edits made after construction change DefectLevel.
 */
using System.IO;
using EltaTo.AMS.ClientTools.Agent.Video.Import;
using EltaTo.AMS.ClientTools.Agent.Video.ImportEx;
using EltaTo.Media.Generic;
using EltaTo.Media.Video;
using EltaTo.Storage;
using Xunit;

namespace EltaTo.AMS.ClientTools.Tests
{
    public class ImportInformationTests
    {
        private static ImportInformation Summary(TestFiles files, string fileName, IdentificationInformation id)
        {
            // A null StorageLocation makes the destination count as local storage in the folder
            // given.
            return new ImportInformation(new SourceInformation(files.File(fileName, 1)), id, new DestinationInformation(null, files.Folder.FullName));
        }

        [Fact]
        public void AnEpisodeRangeIsSummarisedWithItsCodeListsAndDefects()
        {
            using (TestFiles files = new TestFiles())
            {
                // The bare title with season 1, episodes 3 to 5, gives three programs with no art,
                // plot or genres.
                ImportInformation info = Summary(files, "Friends.S01E03-E05.mkv", MetadataMigrationTool.NewIdentificationInformation("Friends", 1, 3, 5));
                Assert.True(info.IsTV);
                // Consecutive episodes of one season collapse into a single range, E03-05.
                Assert.Equal("S01E03-05", info.SeasonAndEpisodeCode());
                Assert.Equal("Season: 1 Episode: 3, 4, 5", info.Detail);
                // With distinct false, each program adds one entry, so three programs give "1"
                // three times.
                Assert.Equal("1|1|1", info.SeasonList("|", false));
                Assert.Equal("Friends", info.TitleDisplay);
                Assert.Equal("Friends, Friends, Friends", info.SeriesTitleDisplayList(", "));
                Assert.Equal("Widescreen (16:9)", info.AspectRatioList(";").Split(';')[0]);
                // A program with no art always rates level 2. The description lists every missing
                // value in a fixed order.
                Assert.Equal(2, info.DefectLevel);
                Assert.Equal("Plot, Running Time, Art, Release / Air Date, Genre, Participant", info.DefectDescription(", "));
                // With no location, the server address plays no part; the description shows the
                // local folder.
                Assert.Equal("Local Storage (" + files.Folder.FullName + ")", info.DestinationDescription(new AMSServerAddress("mediahost")));
            }
        }

        [Fact]
        public void AMovieIsSummarisedWithItsYearAndRecordValues()
        {
            using (TestFiles files = new TestFiles())
            {
                IdentificationInformation id = MetadataMigrationTool.NewIdentificationInformation(Records.Matrix(), null);
                ImportInformation info = Summary(files, "The.Matrix.1999.mkv", id);
                Assert.False(info.IsTV);
                Assert.Equal("", info.SeasonAndEpisodeCode());
                Assert.Equal("Movie: 1999", info.Detail);
                // For a movie, the non-distinct season list says "Movie", the distinct one is
                // empty, and the episode list says "N/A".
                Assert.Equal("Movie", info.SeasonList(", ", false));
                Assert.Equal("", info.SeasonList(", ", true));
                Assert.Equal("N/A", info.EpisodeList(", ", false));
                Assert.Equal("1999-03-31", info.ReleaseDateList(", "));
                Assert.Equal("136 min", info.RunningTimeList(", ", " min"));
                Assert.Equal("Action / Science Fiction", info.GenreList(", ", "", " / "));
                // Only the first 40 characters are compared, which covers the first two actors.
                Assert.Equal("Actors: Keanu Reeves, Laurence Fishburne", info.ParticipantList("; ", "").Substring(0, 40));
                // The plot is shortened according to the length argument 10 and ends with "...".
                Assert.Equal("A hacker...", info.PlotSummaryList(", ", 10));
                Assert.Equal("Matrix, The", info.TitleSort);
                Assert.Equal("TheMovieDB.org", info.MetadataSource);
            }
        }

        [Fact]
        public void DefectLevelFollowsTheFirstMissingValue()
        {
            using (TestFiles files = new TestFiles())
            {
                IdentificationInformation id = MetadataMigrationTool.NewIdentificationInformation(Records.Matrix(), null);
                ImportInformation info = Summary(files, "The.Matrix.1999.mkv", id);
                VProgram program = id.MediumBundle.Programs[0];
                // Without art the level is 2 whatever else is there.
                Assert.Equal(2, info.DefectLevel);
                Assert.Equal("Art", info.DefectDescription(", "));

                id.MediumBundle.Medium.ArtMD5 = "abc";
                Assert.Equal(0, info.DefectLevel);
                Assert.Equal("", info.DefectDescription(", "));

                // A missing genre rates only level 1.
                program.Genres.Clear();
                Assert.Equal(1, info.DefectLevel);
                // A year with month and day 0 counts as a missing date. Together with no aspect
                // ratio the level still stays 1.
                program.ReleaseDate = new ReleaseDate(1999, 0, 0);
                program.VideoAspectRatio = AspectRatio.None;
                Assert.Equal(1, info.DefectLevel);
                Assert.Equal("Aspect Ratio, Release / Air Date, Genre", info.DefectDescription(", "));

                // A title of only whitespace counts as missing and raises the level to 2.
                program.TitleDisplay = " ";
                Assert.Equal(2, info.DefectLevel);
                program.TitleDisplay = "The Matrix";
                // A series Guid not found among the bundle's series makes the series title
                // missing, which also rates 2.
                program.Series = System.Guid.NewGuid();
                Assert.Equal(2, info.DefectLevel);
                Assert.Equal("Series Title, Aspect Ratio, Release / Air Date, Genre", info.DefectDescription(", "));

                // An ImportInformation built with nothing at all still answers, at level 2.
                Assert.Equal(2, new ImportInformation(null, null, null).DefectLevel);
            }
        }

        [Fact]
        public void SeasonAndEpisodeCodesListGapsAndFractionsOneByOne()
        {
            using (TestFiles files = new TestFiles())
            {
                IdentificationInformation id = MetadataMigrationTool.NewIdentificationInformation("Friends", 1, 3, 5);
                ImportInformation info = Summary(files, "Friends.S01E03.mkv", id);
                // Moving the third program to S02E01 splits the code into groups joined by "_";
                // the first two programs stay a range, S01E03-04.
                id.MediumBundle.Programs[2].Season = 2;
                id.MediumBundle.Programs[2].Episode = 1;
                Assert.Equal("S01E03-04_S02E01", info.SeasonAndEpisodeCode());
                Assert.Equal("1, 2", info.SeasonList(", ", true));

                id.MediumBundle.Programs[1].Episode = 6;
                // With episodes 3 and 6 no longer consecutive, each is written alone, joined by
                // the given separator.
                Assert.Equal("S01E03 S01E06 S02E01", info.SeasonAndEpisodeCode(" "));
                // The distinct list is sorted: episodes 3, 6 and 1 come out as "1, 3, 6".
                Assert.Equal("1, 3, 6", info.EpisodeList(", ", true));

                id.MediumBundle.Programs[0].Episode = 2.5;
                // A fractional episode switches every number in the code to the "00.00" format.
                // The expectation is built with ToString so it follows the current culture's
                // decimal separator.
                Assert.Equal(string.Format("S{0}E{1}_S{0}E{2}_S{3}E{4}", 1.ToString("00.00"), 2.5.ToString("00.00"), 6.ToString("00.00"), 2.ToString("00.00"), 1.ToString("00.00")), info.SeasonAndEpisodeCode());
            }
        }

        [Fact]
        public void DestinationIsDescribedByItsLocationKind()
        {
            using (TestFiles files = new TestFiles())
            {
                ImportInformation info = Summary(files, "a.mkv", null);
                string sep = Path.DirectorySeparatorChar.ToString();
                AMSServerAddress server = new AMSServerAddress("mediahost");
                info.DestinationInfo = new DestinationInformation(new StorageLocation { Kind = LocationKind.LocalNetwork, Folder = "/srv/Movies" }, "/srv/Movies");
                // A LocalNetwork location is described as a share path: the server's host name,
                // then the folder name Movies, both joined with the platform separator.
                Assert.Equal("Network Storage (" + sep + sep + "mediahost" + sep + "Movies)", info.DestinationDescription(server));
                info.DestinationInfo = new DestinationInformation(new StorageLocation { Kind = LocationKind.Internal, Address = "C", Folder = "Media" }, "C:/Media");
                // An Internal location joins its Address and Folder with the volume separator.
                Assert.Equal("Internal Storage (C" + Path.VolumeSeparatorChar + "Media)", info.DestinationDescription(server));
                info.DestinationInfo = new DestinationInformation(new StorageLocation { Kind = LocationKind.InternetFTP }, "/srv");
                // An InternetFTP location gets the description "None".
                Assert.Equal("None", info.DestinationDescription(server));
                // With a null identification, Detail and ArtMD5 both give empty strings.
                Assert.Equal("", info.Detail);
                Assert.Equal("", info.ArtMD5);
            }
        }
    }
}
