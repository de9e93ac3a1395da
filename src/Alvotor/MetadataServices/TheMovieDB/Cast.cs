/*
 * One cast member in TheMovieDB's JSON credits, by name only.
 */
namespace Alvotor.MetadataServices.TheMovieDB.org.JSON
{
    public class Cast
    {
        public string name { get; set; }
    }
}
