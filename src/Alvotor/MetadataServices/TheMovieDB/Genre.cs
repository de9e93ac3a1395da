/*
 * A genre as TheMovieDB's JSON names it, by name only.
 */
namespace Alvotor.MetadataServices.TheMovieDB.org.JSON
{
    public class Genre
    {
        public string name { get; set; }
    }
}
