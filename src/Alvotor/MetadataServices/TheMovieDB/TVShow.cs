/*
 * A TV show as TheMovieDB's JSON names it. Episode_run_time is a list of ints, and all lists and
 * the credits start empty.
 */
using System.Collections.Generic;

namespace Alvotor.MetadataServices.TheMovieDB.org.JSON
{
    public class TVShow
    {
        public string name { get; set; }
        public string overview { get; set; }
        public List<int> episode_run_time { get; set; } = new List<int>();
        public List<Genre> genres { get; set; } = new List<Genre>();
        public Credits credits { get; set; } = new Credits();
    }
}
