/*
 * Builds IdentificationInformation bundles from TheMovieDB JSON objects or from bare titles; each
 * bundle holds a series, one or more programs and a medium, linked by fresh GUIDs. The New*
 * helpers copy movie or TV-show fields onto VSeries, VProgram and VMedium. The lookup-based
 * overloads first download cover art through FetchCoverArt and stamp its hash on every object.
 * They then link each program to the series and the medium to each program, and call
 * GenerateAggregate last. AddIdentificationInformation appends one more episode to an existing
 * bundle by cloning its first program.
 */
using Alvotor.MetadataServices.TheMovieDB.org.JSON;
using EltaTo.AMS.ClientTools.Agent.Video.Import;
using EltaTo.Media.Generic;
using EltaTo.Media.Video;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EltaTo.AMS.ClientTools.Agent.Video.ImportEx
{
    public static class MetadataMigrationTool
    {
        /// <summary>
        /// Downloads the image at art, stores it in coverArts keyed by its MD5 hash, and returns
        /// that hash. It returns the empty string when either argument is null, the body is empty,
        /// or the request fails.
        /// </summary>
        public static string FetchCoverArt(Dictionary<string, System.IO.Stream> coverArts, System.Uri art)
        {
            string	artMd5 = "";
            if (coverArts == null)
            {
                return artMd5;
            }
            if (art == null)
            {
                return artMd5;
            }
            //fetch art
            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            // Any exception from creating the request, getting the response or copying the body is
            // swallowed by the empty catch below, leaving the empty-string result.
            try
            {
                System.Net.HttpWebRequest httpWebRequest = System.Net.WebRequest.Create(art) as System.Net.HttpWebRequest;
                httpWebRequest.Method = "GET";
                httpWebRequest.Accept = "image/*";
                httpWebRequest.ContentLength = 0;
                using (System.Net.HttpWebResponse httpWebResponse = httpWebRequest.GetResponse() as System.Net.HttpWebResponse)
                {
                    System.IO.Stream httpResponseStream = httpWebResponse.GetResponseStream();

                    stream = new System.IO.MemoryStream();
                    httpResponseStream.CopyTo(stream);
                }
                if (stream != null)
                {
                    if (stream.Length > 0)
                    {
                        // CopyTo leaves the position at the end, so the stream is rewound before
                        // hashing and again afterwards so the stored stream reads from the start.
                        stream.Position = 0;
                        artMd5 = Alvotor.Utilities.Cryptography.HashMD5.Sum(stream);
                        stream.Position = 0;
                        // If the hash is already a key, Add throws and the catch swallows it.
                        // artMd5 is already set by then, so the hash is still returned and the
                        // earlier stream stays stored.
                        coverArts.Add(artMd5, stream);
                    }
                }
            }
            catch
            {
            }
            return artMd5;
        }
        /// <summary>
        /// A null movie yields a blank medium. Otherwise Title holds the sort form of the display
        /// title.
        /// </summary>
        public static VMedium NewMedium(Movie movie)
        {
            VMedium medium = new VMedium("", "");
            if(movie == null)
            {
                return medium;
            }
            medium.TitleDisplay = movie.title;
            medium.Title = TitlingTool.StrU_ForSortingPurposes(medium.TitleDisplay);
            return medium;
        }
        public static VMedium NewMedium(TVShow tvShow)
        {
            VMedium medium = new VMedium("", "");
            if (tvShow == null)
            {
                return medium;
            }
            medium.TitleDisplay = tvShow.name;
            medium.Title = TitlingTool.StrU_ForSortingPurposes(medium.TitleDisplay);
            return medium;
        }

        /// <summary>
        /// A null movie yields a blank program.
        /// </summary>
        public static VProgram NewProgram(Movie movie)
        {
            VProgram program = new VProgram();
            if (movie == null)
            {
                return program;
            }
            program.TitleDisplay = movie.title;
            program.TitleSort = TitlingTool.StrU_ForSortingPurposes(program.TitleDisplay);
            // A missing or unparsable release date leaves ReleaseDate at its default.
            try
            {
                program.ReleaseDate = new ReleaseDate(movie.release_date);
            }
            catch { }
            // A missing runtime becomes 0.
            program.RunningTime = movie.runtime.GetValueOrDefault();

            // Both aspect ratios are fixed at 16:9 whatever the source data says.
            program.VideoAspectRatio = AspectRatio.Widescreen_16x9;
            program.DiscAspectRatio = AspectRatio.Widescreen_16x9;
            
            //Plot
            program.PlotSummary = movie.overview;
            program.PlotSummarySource = "TheMovieDB.org";
            foreach (Genre genre in movie.genres)
            {
                program.GenreAdd(genre.name, 0);
            }
            //Participant
            foreach (Cast cast in movie.credits.cast)
            {
                // Cast entries are added only while Participants has fewer than five entries, so
                // later names in the list are skipped once that limit is reached.
                if (program.Participants.Count < 5)
                {
                    Participant participant = new Participant("");
                    // The cast name string is parsed by DecodeFromString rather than assigned to a
                    // field.
                    participant.DecodeFromString(cast.name);
                    program.ParticipantAdd(participant, ParticipantKind.Actor, 0);
                }
            }
            return program;
        }
        /// <summary>
        /// A null show or episode yields a blank program.
        /// </summary>
        public static VProgram NewProgram(TVShow tvShow, Episode episode, ContentRatings contentRatings)
        {
            VProgram program = new VProgram();
            if (tvShow == null)
            {
                return program;
            }
            if (episode == null)
            {
                return program;
            }
            program.TitleDisplay = episode.name;
            program.TitleSort = TitlingTool.StrU_ForSortingPurposes(program.TitleDisplay);
            // Missing season or episode numbers become 0.
            program.Season = episode.season_number.GetValueOrDefault();
            program.Episode = episode.episode_number.GetValueOrDefault();

            try
            {
                program.ReleaseDate = new ReleaseDate(episode.air_date);
            }
            catch { }

            // Only the first listed run time is used; an empty list leaves RunningTime unchanged.
            if (tvShow.episode_run_time.Count > 0)
            {
                program.RunningTime = tvShow.episode_run_time[0];
            }

            program.VideoAspectRatio = AspectRatio.Widescreen_16x9;
            program.DiscAspectRatio = AspectRatio.Widescreen_16x9;

            //Plot
            program.PlotSummary = episode.overview;
            program.PlotSummarySource = "TheMovieDB.org";
            // Genres and cast come from the show as a whole, not from the episode.
            foreach (Genre genre in tvShow.genres)
            {
                program.GenreAdd(genre.name, 0);
            }
            //Participant
            foreach (Cast cast in tvShow.credits.cast)
            {
                if (program.Participants.Count < 5)
                {
                    Participant participant = new Participant("");
                    participant.DecodeFromString(cast.name);
                    program.ParticipantAdd(participant, ParticipantKind.Actor, 0);
                }
            }
            //Content Ratings
            foreach (ContentRating contentRating in contentRatings.results)
            {
                // Only US ratings are applied. With several US entries the last one wins, and with
                // none the rating stays at its default.
                if (contentRating.iso_3166_1.Equals("US"))//United States of America
                {
                    program.AudienceRating = AudienceRatingHelper.Parse(contentRating.rating);
                }
            }

            return program;
        }

        public static VSeries NewSeries(Movie movie)
        {
            VSeries series = new VSeries("", "");
            if (movie == null)
            {
                return series;
            }
            series.TitleDisplay = movie.title;
            series.Title = TitlingTool.StrU_ForSortingPurposes(series.TitleDisplay);
            series.Description = movie.overview;
            series.DescriptionSource = "TheMovieDB.org";
            return series;
        }
        /// <summary>
        /// The series description is taken from the show overview and tagged with its source.
        /// </summary>
        public static VSeries NewSeries(TVShow tvShow)
        {
            VSeries series = new VSeries("", "");
            if (tvShow == null)
            {
                return series;
            }
            series.TitleDisplay = tvShow.name;
            series.Title = TitlingTool.StrU_ForSortingPurposes(series.TitleDisplay);
            series.Description = tvShow.overview;
            series.DescriptionSource = "TheMovieDB.org";
            return series;
        }

        /// <summary>
        /// The movie bundle gets one series, one program and one medium that share the art hash.
        /// The hash is empty when no art was fetched.
        /// </summary>
        public static IdentificationInformation NewIdentificationInformation(Movie movie,System.Uri art)
        {
            //prepare
            VMediumBundle mediumBundle = new VMediumBundle();
            Dictionary<string, System.IO.Stream> coverArts = new Dictionary<string, System.IO.Stream>();
            //Art
            string artMd5 = FetchCoverArt(coverArts, art);

            //series
            VSeries series = NewSeries(movie);
            series.Guid = Guid.NewGuid();
            series.ArtMD5 = artMd5;
            mediumBundle.Series.Add(series);

            //program
            VProgram program = NewProgram(movie);
            program.Guid = Guid.NewGuid();
            program.ArtMD5 = artMd5;
            program.DiscAspectRatio = AspectRatio.Widescreen_16x9;
            program.VideoAspectRatio = AspectRatio.Widescreen_16x9;
            // Links the program to its series, and the medium below lists the program by GUID.
            // GenerateAggregate runs only after all of these links are in place.
            program.Series = series.Guid;

            mediumBundle.Programs.Add(program);

            //medium
            mediumBundle.Medium = NewMedium(movie);
            mediumBundle.Medium.Guid = Guid.NewGuid();
            mediumBundle.Medium.ArtMD5 = artMd5;
            mediumBundle.Medium.Programs.Add(program.Guid);

            //regenerate Aggregate
            mediumBundle.GenerateAggregate();

            return new IdentificationInformation(mediumBundle, coverArts, "TheMovieDB.org");
        }
        /// <summary>
        /// Builds the same shape as the movie overload, with a single program for the given
        /// episode.
        /// </summary>
        public static IdentificationInformation NewIdentificationInformation(TVShow tvShow, Episode episode,System.Uri art, ContentRatings contentRatings)
        {
            //prepare
            VMediumBundle mediumBundle = new VMediumBundle();
            Dictionary<string, System.IO.Stream> coverArts = new Dictionary<string, System.IO.Stream>();
            //Art
            string artMd5 = FetchCoverArt(coverArts, art);

            //series
            VSeries series = NewSeries(tvShow);
            series.Guid = Guid.NewGuid();
            series.ArtMD5 = artMd5;
            mediumBundle.Series.Add(series);

            //program
            VProgram program = NewProgram(tvShow, episode, contentRatings);
            program.Guid = Guid.NewGuid();
            program.ArtMD5 = artMd5;
            program.Series = series.Guid;

            mediumBundle.Programs.Add(program);

            //medium
            mediumBundle.Medium = NewMedium(tvShow);
            mediumBundle.Medium.Guid = Guid.NewGuid();
            mediumBundle.Medium.ArtMD5 = artMd5;
            mediumBundle.Medium.Programs.Add(program.Guid);

            //regenerate Aggregate
            mediumBundle.GenerateAggregate();

            return new IdentificationInformation(mediumBundle, coverArts, "TheMovieDB.org");
        }
        /// <summary>
        /// Returns IdInfo untouched when it is null, has no bundle or medium, or has no series or
        /// programs.
        /// </summary>
        public static IdentificationInformation AddIdentificationInformation(IdentificationInformation IdInfo, Episode episode, ContentRatings contentRatings)
        {
            if (IdInfo == null)
            {
                return IdInfo;
            }
            if (IdInfo.MediumBundle == null)
            {
                return IdInfo;
            }
            if (IdInfo.MediumBundle.Medium == null)
            {
                return IdInfo;
            }
            if (IdInfo.MediumBundle.Series.Count <= 0)
            {
                return IdInfo;
            }
            if (IdInfo.MediumBundle.Programs.Count <= 0)
            {
                return IdInfo;
            }

            //program
            VProgram program = IdInfo.MediumBundle.Programs[0].DeepClone();
            // The deep clone of Programs[0] supplies every field not overwritten below, such as
            // Series, ArtMD5, genres, participants and running time. The new GUID keeps the two
            // programs apart.
            program.Guid = Guid.NewGuid();
            program.TitleDisplay = episode.name;
            program.TitleSort = TitlingTool.StrU_ForSortingPurposes(program.TitleDisplay);
            program.Season = episode.season_number.GetValueOrDefault();
            program.Episode = episode.episode_number.GetValueOrDefault();
            //Program - Release Date
            // A missing or unparsable air date leaves the date unknown, not the cloned one.
            try
            {
                program.ReleaseDate = new ReleaseDate(episode.air_date);
            }
            catch
            {
                program.ReleaseDate = new ReleaseDate(0, 0, 0);
            }

            //Program - Content Ratings
            foreach (ContentRating contentRating in contentRatings.results)
            {
                // With no US entry, the rating cloned from the first program stays in place.
                if (contentRating.iso_3166_1.Equals("US"))//United States of America
                {
                    program.AudienceRating = AudienceRatingHelper.Parse(contentRating.rating);
                }
            }
            //Program - Plot
            program.PlotSummary = episode.overview;

            //add in mediumbundle
            IdInfo.MediumBundle.Programs.Add(program);
            // Both the program list and the medium's GUID list get the new entry before the
            // aggregate is regenerated.
            IdInfo.MediumBundle.Medium.Programs.Add(program.Guid);
            //regenerate Aggregate
            IdInfo.MediumBundle.GenerateAggregate();

            // The same instance is returned, modified in place.
            return IdInfo;
        }

        /// <summary>
        /// Builds a movie bundle from a title alone, without any lookup. There is no cover art, no
        /// art hash, and the source is "None".
        /// </summary>
        public static IdentificationInformation NewIdentificationInformation(string movieTitle,int movieYear)
        {
            //prepare
            VMediumBundle mediumBundle = new VMediumBundle();
            Dictionary<string, System.IO.Stream> coverArts = new Dictionary<string, System.IO.Stream>();
            
            //series
            VSeries series = new VSeries("", "");
            series.Guid = Guid.NewGuid();
            series.TitleDisplay = movieTitle;
            series.Title = TitlingTool.StrU_ForSortingPurposes(series.TitleDisplay);
            mediumBundle.Series.Add(series);

            //program
            VProgram program = new VProgram();
            program.Guid = Guid.NewGuid();
            program.TitleDisplay = movieTitle;
            program.TitleSort = TitlingTool.StrU_ForSortingPurposes(program.TitleDisplay);
            // A year of 0 or less leaves ReleaseDate at its default. For example, 1999 gives
            // ReleaseDate(1999, 0, 0), with month and day zero.
            if (movieYear > 0)
            {
                program.ReleaseDate = new ReleaseDate(movieYear, 0, 0);
            }
            program.DiscAspectRatio = AspectRatio.Widescreen_16x9;
            program.VideoAspectRatio = AspectRatio.Widescreen_16x9;
            program.Series = series.Guid;

            mediumBundle.Programs.Add(program);

            //medium
            mediumBundle.Medium = new VMedium("", "");
            mediumBundle.Medium.Guid = Guid.NewGuid();
            mediumBundle.Medium.TitleDisplay = movieTitle;
            mediumBundle.Medium.Title = TitlingTool.StrU_ForSortingPurposes(mediumBundle.Medium.TitleDisplay);
            mediumBundle.Medium.Programs.Add(program.Guid);

            //regenerate Aggregate
            mediumBundle.GenerateAggregate();

            return new IdentificationInformation(mediumBundle, coverArts, "None");
        }
        /// <summary>
        /// Builds one program per episode number from firstEpisode to lastEpisode inclusive, all in
        /// the given season and linked to one series and one medium.
        /// </summary>
        public static IdentificationInformation NewIdentificationInformation(string tvShowTitle, int season, int firstEpisode, int lastEpisode)
        {
            //prepare
            VMediumBundle mediumBundle = new VMediumBundle();
            Dictionary<string, System.IO.Stream> coverArts = new Dictionary<string, System.IO.Stream>();

            //series
            VSeries series = new VSeries("", "");
            series.Guid = Guid.NewGuid();
            series.TitleDisplay = tvShowTitle;
            series.Title = TitlingTool.StrU_ForSortingPurposes(series.TitleDisplay);
            mediumBundle.Series.Add(series);

            //medium
            mediumBundle.Medium = new VMedium("", "");
            mediumBundle.Medium.Guid = Guid.NewGuid();
            mediumBundle.Medium.TitleDisplay = tvShowTitle;
            mediumBundle.Medium.Title = TitlingTool.StrU_ForSortingPurposes(mediumBundle.Medium.TitleDisplay);

            // For example, first 3 and last 5 give three programs numbered 3, 4 and 5. A first
            // value greater than the last gives no programs, and the medium lists none.
            for(int episode=firstEpisode;episode<=lastEpisode;episode++)
            {
                //program
                VProgram program = new VProgram();
                program.Guid = Guid.NewGuid();
                // Each program carries the show title, since no episode names are known here.
                program.TitleDisplay = tvShowTitle;
                program.TitleSort = TitlingTool.StrU_ForSortingPurposes(program.TitleDisplay);
                program.Season = season;
                program.Episode = episode;
                program.DiscAspectRatio = AspectRatio.Widescreen_16x9;
                program.VideoAspectRatio = AspectRatio.Widescreen_16x9;
                program.Series = series.Guid;

                mediumBundle.Programs.Add(program);
                mediumBundle.Medium.Programs.Add(program.Guid);
            }
            //regenerate Aggregate
            mediumBundle.GenerateAggregate();

            return new IdentificationInformation(mediumBundle, coverArts, "None");
        }
    }
}
