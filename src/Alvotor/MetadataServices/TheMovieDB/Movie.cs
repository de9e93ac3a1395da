/*
 * Holds a movie's title, release date text, runtime, overview, genres and cast. Runtime is
 * nullable, and the genre list and the credits start empty instead of null.
 */
using System.Collections.Generic;

namespace Alvotor.MetadataServices.TheMovieDB.org.JSON
{
    /// <summary>
    /// A movie as TheMovieDB's JSON names it.
    /// </summary>
    public class Movie
    {
        public string title { get; set; }
        public string release_date { get; set; }
        public int? runtime { get; set; }
        public string overview { get; set; }
        public List<Genre> genres { get; set; } = new List<Genre>();
        public Credits credits { get; set; } = new Credits();
    }
}
