/*
 * TheMovieDB credits: the cast list, which starts empty instead of null.
 */
using System.Collections.Generic;

namespace Alvotor.MetadataServices.TheMovieDB.org.JSON
{
    public class Credits
    {
        public List<Cast> cast { get; set; } = new List<Cast>();
    }
}
