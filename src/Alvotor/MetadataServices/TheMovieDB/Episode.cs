/*
 * One TV episode as TheMovieDB's JSON names it. The season and episode numbers are nullable, so a
 * missing value stays null.
 */
namespace Alvotor.MetadataServices.TheMovieDB.org.JSON
{
    public class Episode
    {
        public string name { get; set; }
        public int? season_number { get; set; }
        public int? episode_number { get; set; }
        public string air_date { get; set; }
        public string overview { get; set; }
    }
}
