using System;
using System.Collections.Generic;

namespace EltaTo.Media.Generic
{
    /// <summary>
    /// Valued by the four-digit prefixes of the rating icons: a higher value suits a wider
    /// audience. None means not rated.
    /// </summary>
    public enum AudienceRating
    {
        None = 0,
        X = 100,
        UR = 400,
        NC17 = 1000,
        TVMA = 2000,
        R = 3000,
        TV14 = 4000,
        PG13 = 5000,
        PG = 6000,
        G = 7000,
        TVY7 = 8000,
        TVY = 9000
    }

    public static class AudienceRatingHelper
    {
        private static readonly Dictionary<AudienceRating, string> _pretty = new Dictionary<AudienceRating, string>
        {
            { AudienceRating.None, "" }, { AudienceRating.X, "X" }, { AudienceRating.UR, "UR" },
            { AudienceRating.NC17, "NC-17" }, { AudienceRating.TVMA, "TV-MA" }, { AudienceRating.R, "R" },
            { AudienceRating.TV14, "TV-14" }, { AudienceRating.PG13, "PG-13" }, { AudienceRating.PG, "PG" },
            { AudienceRating.G, "G" }, { AudienceRating.TVY7, "TV-Y7" }, { AudienceRating.TVY, "TV-Y" }
        };

        /// <summary>
        /// Reads a rating as the rating boards write it: "PG-13" gives PG13, "TV-MA" TVMA, "NR" or
        /// "Unrated" UR. Anything else gives None.
        /// </summary>
        public static AudienceRating Parse(string rating)
        {
            if (string.IsNullOrWhiteSpace(rating))
                return AudienceRating.None;
            string key = rating.Trim().Replace("-", "").Replace(" ", "").ToUpperInvariant();
            if (key == "NR" || key == "UNRATED")
                return AudienceRating.UR;
            foreach (AudienceRating value in _pretty.Keys)
            {
                if (value.ToString().ToUpperInvariant() == key)
                    return value;
            }
            return AudienceRating.None;
        }

        public static string ToPrettyString(AudienceRating rating)
        {
            string pretty;
            return _pretty.TryGetValue(rating, out pretty) ? pretty : "";
        }
    }
}
