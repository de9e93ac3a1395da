/*
 * Builds TheMovieDB JSON objects filled as a lookup would give them, for tests to feed in. Each
 * method returns a new object: a movie with two genres and six cast names, a show, an episode from
 * its season and number, and content ratings from alternating country and rating strings.
 */
using System.Linq;
using Alvotor.MetadataServices.TheMovieDB.org.JSON;

namespace EltaTo.AMS.ClientTools.Tests
{
    /// <summary>
    /// TheMovieDB records as a lookup would give them.
    /// </summary>
    public static class Records
    {
        public static Movie Matrix()
        {
            Movie movie = new Movie { title = "The Matrix", release_date = "1999-03-31", runtime = 136, overview = "A hacker learns the truth." };
            movie.genres.Add(new Genre { name = "Action" });
            movie.genres.Add(new Genre { name = "Science Fiction" });
            foreach (string name in new[] { "Keanu  Reeves", "Laurence Fishburne", "Carrie-Anne Moss", "Hugo Weaving", "Joe Pantoliano", "Marcus Chong" })
                movie.credits.cast.Add(new Cast { name = name });
            return movie;
        }

        public static TVShow Friends()
        {
            TVShow show = new TVShow { name = "Friends", overview = "Six friends in New York." };
            show.episode_run_time.Add(22);
            show.genres.Add(new Genre { name = "Comedy" });
            show.credits.cast.Add(new Cast { name = "Jennifer Aniston" });
            return show;
        }

        public static Episode Episode(int season, int number)
        {
            // Title, plot and air date all derive from number: Episode(1, 3) gives "Episode 3",
            // "Plot 3" and air date "1994-09-24".
            return new Episode { name = "Episode " + number, season_number = season, episode_number = number, air_date = "1994-09-" + (21 + number), overview = "Plot " + number };
        }

        public static ContentRatings Ratings(params string[] countryAndRating)
        {
            ContentRatings ratings = new ContentRatings();
            // Reads the arguments in pairs; an odd last argument has no partner and is skipped, so
            // ("US", "TV-14", "DE") gives one rating.
            for (int i = 0; i + 1 < countryAndRating.Length; i += 2)
                ratings.results.Add(new ContentRating { iso_3166_1 = countryAndRating[i], rating = countryAndRating[i + 1] });
            return ratings;
        }
    }
}
