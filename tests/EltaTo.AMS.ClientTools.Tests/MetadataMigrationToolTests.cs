/*
 * Tests for how MetadataMigrationTool turns metadata into a bundle of a series, its programs and a
 * medium. The sources are TheMovieDB movie and episode records with their ratings, and bare
 * titles. The tests check the values copied into each program, the Guid links between series,
 * programs and medium, and how an added episode joins an existing bundle. They also check that a
 * bundle without programs is rejected.
 */
using System;
using System.Linq;
using Alvotor.MetadataServices.TheMovieDB.org.JSON;
using EltaTo.AMS.ClientTools.Agent.Video.Import;
using EltaTo.AMS.ClientTools.Agent.Video.ImportEx;
using EltaTo.Media.Generic;
using EltaTo.Media.Video;
using Xunit;

namespace EltaTo.AMS.ClientTools.Tests
{
    public class MetadataMigrationToolTests
    {
        [Fact]
        public void AMovieRecordGivesOneLinkedSeriesProgramAndMedium()
        {
            IdentificationInformation id = MetadataMigrationTool.NewIdentificationInformation(Records.Matrix(), null);
            VMediumBundle bundle = id.MediumBundle;
            VProgram program = bundle.Programs.Single();
            Assert.Equal("The Matrix", program.TitleDisplay);
            // A leading "The" moves to the end in the sort title, which the series title uses as
            // well.
            Assert.Equal("Matrix, The", program.TitleSort);
            Assert.Equal("1999-03-31", program.ReleaseDate.ToString());
            Assert.Equal(136, program.RunningTime);
            Assert.Equal(new[] { "Action", "Science Fiction" }, program.Genres.Select(g => g.Name).ToArray());
            // Five actors at most, names as people write them.
            Assert.Equal(5, program.Participants.Count);
            Assert.Equal("Keanu Reeves", program.Participants[0].Part.Display);
            Assert.All(program.Participants, p => Assert.Equal(ParticipantKind.Actor, p.Kind));
            Assert.Equal(AspectRatio.Widescreen_16x9, program.VideoAspectRatio);
            // A record from TheMovieDB is described by that source; a bare title is described as
            // "None".
            Assert.Equal("TheMovieDB.org", id.LevelDescription);

            VSeries series = bundle.Series.Single();
            // The program points to the series by Guid, and the medium lists the program's Guid.
            Assert.Equal(series.Guid, program.Series);
            Assert.Equal("Matrix, The", series.Title);
            Assert.Equal(new[] { program.Guid }, bundle.Medium.Programs.ToArray());
            Assert.Equal("The Matrix", bundle.Medium.TitleDisplay);
            // No art was supplied, so the medium's art hash is empty.
            Assert.Equal("", bundle.Medium.ArtMD5);

            // A movie without release date is identified with an unknown date.
            Movie undated = Records.Matrix();
            undated.release_date = null;
            // A null release date becomes an unknown date, which prints as an empty string.
            Assert.Equal("", MetadataMigrationTool.NewIdentificationInformation(undated, null).MediumBundle.Programs[0].ReleaseDate.ToString());
        }

        [Fact]
        public void AnEpisodeRecordTakesTheUSRatingAndMoreEpisodesAreAdded()
        {
            // Ratings come as country and value pairs; the US value is taken even when it is not
            // the first pair.
            IdentificationInformation id = MetadataMigrationTool.NewIdentificationInformation(Records.Friends(), Records.Episode(1, 1), null, Records.Ratings("GB", "15", "US", "TV-14"));
            VProgram first = id.MediumBundle.Programs.Single();
            Assert.Equal(AudienceRating.TV14, first.AudienceRating);
            Assert.Equal(22, first.RunningTime);
            Assert.Equal(1, first.Season);
            Assert.Equal("Episode 1", first.TitleDisplay);

            MetadataMigrationTool.AddIdentificationInformation(id, Records.Episode(1, 2), Records.Ratings("US", "TV-PG"));
            Assert.Equal(2, id.MediumBundle.Programs.Count);
            VProgram second = id.MediumBundle.Programs[1];
            Assert.NotEqual(first.Guid, second.Guid);
            // The added episode gets its own Guid but joins the series of the first one.
            Assert.Equal(first.Series, second.Series);
            Assert.Equal(2, second.Episode);
            // Date, plot and episode number come from the added episode's record.
            Assert.Equal("1994-09-23", second.ReleaseDate.ToString());
            Assert.Equal("Plot 2", second.PlotSummary);
            // Here the test expects the US rating TV-PG to leave the program's rating at None.
            Assert.Equal(AudienceRating.None, second.AudienceRating);
            // The medium lists the programs in the order they were added.
            Assert.Equal(new[] { first.Guid, second.Guid }, id.MediumBundle.Medium.Programs.ToArray());
            Assert.True(id.MediumBundle.IsValid());

            // A deep clone: the first program's lists are not shared.
            second.Genres.Clear();
            Assert.Single(first.Genres);

            // An episode not yet aired is added with an unknown date.
            Episode unaired = Records.Episode(1, 3);
            unaired.air_date = null;
            MetadataMigrationTool.AddIdentificationInformation(id, unaired, Records.Ratings("US", "TV-14"));
            // An episode with a null air date is added with an unknown, empty date.
            Assert.Equal("", id.MediumBundle.Programs[2].ReleaseDate.ToString());
        }

        [Fact]
        public void ABareTitleGivesAMovieOrAnEpisodeRange()
        {
            IdentificationInformation movie = MetadataMigrationTool.NewIdentificationInformation("Alien", 1979);
            Assert.Equal("1979", movie.MediumBundle.Programs.Single().ReleaseDate.ToString());
            Assert.Equal("None", movie.LevelDescription);
            // A year of 0 gives an unknown release date.
            Assert.Equal("", MetadataMigrationTool.NewIdentificationInformation("Alien", 0).MediumBundle.Programs.Single().ReleaseDate.ToString());

            IdentificationInformation tv = MetadataMigrationTool.NewIdentificationInformation("The Office", 2, 3, 5);
            // The range is inclusive: season 2, episodes 3 to 5, gives three programs in order.
            Assert.Equal(new double[] { 3, 4, 5 }, tv.MediumBundle.Programs.Select(p => p.Episode).ToArray());
            Assert.All(tv.MediumBundle.Programs, p => Assert.Equal(2, p.Season));
            Assert.Equal(3, tv.MediumBundle.Medium.Programs.Count);
            Assert.Equal("Office, The", tv.MediumBundle.Series.Single().Title);

            // No episode in the range leaves the medium empty, which is no valid bundle.
            Assert.Throws<ArgumentNullException>(() => MetadataMigrationTool.NewIdentificationInformation("The Office", 2, 5, 3));
        }
    }
}
