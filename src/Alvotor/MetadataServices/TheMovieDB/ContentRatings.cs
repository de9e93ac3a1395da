/*
 * TheMovieDB's list of content ratings for a show, one per country.
 */
using System.Collections.Generic;

namespace Alvotor.MetadataServices.TheMovieDB.org.JSON
{
    public class ContentRatings
    {
        public List<ContentRating> results { get; set; } = new List<ContentRating>();
    }
}
