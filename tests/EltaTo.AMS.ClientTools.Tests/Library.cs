/*
 * Builds a fixed catalog on a TestServer for the browsing tests by importing three identifications
 * with server.Import. The stored bundles are kept in properties, so tests can compare listed items
 * with their Guids and titles. Each entry is adjusted before import so that the categories,
 * ratings, genres, participants and visibility in the class summary exist on the server.
 */
using EltaTo.AMS.ClientTools.Agent.Video.Import;
using EltaTo.AMS.ClientTools.Agent.Video.ImportEx;
using EltaTo.Media.Generic;
using EltaTo.Media.Video;

namespace EltaTo.AMS.ClientTools.Tests
{
    /// <summary>
    /// A small catalog on the server: a movie, a disc of three episodes and a hidden movie.
    /// Categories Film and Series; genres Action, Science Fiction, Comedy and Animation; six
    /// actors and one director; ratings R, TV-14 and G.
    /// </summary>
    public sealed class Library
    {
        /// <summary>
        /// Each property holds the bundle that server.Import returned for that title.
        /// </summary>
        public VMediumBundle Matrix { get; private set; }
        public VMediumBundle Friends { get; private set; }
        public VMediumBundle Bambi { get; private set; }

        public Library(TestServer server)
        {
            IdentificationInformation matrix = MetadataMigrationTool.NewIdentificationInformation(Records.Matrix(), null);
            VProgram film = matrix.MediumBundle.Programs[0];
            // The movie gets category Film, rating R, and a director added at position 0, on top
            // of the actors and genres from its record.
            film.Categories.Add(new CategoryInSomething { Name = "Film" });
            film.AudienceRating = AudienceRating.R;
            film.ParticipantAdd(new Participant("Lana Wachowski"), ParticipantKind.Director, 0);
            Matrix = server.Import(matrix, "Matrix");

            // Friends starts from the first episode; two more are added to the same bundle, so all
            // three share one series and one medium.
            IdentificationInformation friends = MetadataMigrationTool.NewIdentificationInformation(Records.Friends(), Records.Episode(1, 1), null, Records.Ratings("US", "TV-14"));
            MetadataMigrationTool.AddIdentificationInformation(friends, Records.Episode(1, 2), Records.Ratings("US", "TV-14"));
            MetadataMigrationTool.AddIdentificationInformation(friends, Records.Episode(1, 3), Records.Ratings("US", "TV-14"));
            // Every episode gets the Series category before the single import.
            foreach (VProgram episode in friends.MediumBundle.Programs)
                episode.Categories.Add(new CategoryInSomething { Name = "Series" });
            Friends = server.Import(friends, "Friends");

            IdentificationInformation bambi = MetadataMigrationTool.NewIdentificationInformation("Bambi", 1942);
            VProgram hidden = bambi.MediumBundle.Programs[0];
            hidden.Categories.Add(new CategoryInSomething { Name = "Film" });
            // The bare title has no genres, so Animation is its only genre.
            hidden.GenreAdd("Animation", 0);
            hidden.AudienceRating = AudienceRating.G;
            // Visible false is the only setting that makes Bambi hidden.
            hidden.Visible = false;
            Bambi = server.Import(bambi, "Bambi");
        }
    }
}
