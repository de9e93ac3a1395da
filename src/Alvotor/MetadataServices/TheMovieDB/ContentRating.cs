namespace Alvotor.MetadataServices.TheMovieDB.org.JSON
{
    /// <summary>
    /// The rating one country (iso_3166_1, such as "US") gives a show.
    /// </summary>
    public class ContentRating
    {
        public string iso_3166_1 { get; set; }
        public string rating { get; set; }
    }
}
