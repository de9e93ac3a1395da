using System;

namespace EltaTo.Media.Generic
{
    public static class TitlingTool
    {
        private static readonly string[] _articles = { "The", "A", "An" };

        /// <summary>
        /// The form a title is sorted by: trimmed, with a leading article moved behind a comma, so
        /// "The Matrix" gives "Matrix, The".
        /// </summary>
        public static string StrU_ForSortingPurposes(string title)
        {
            if (title == null)
                return "";
            string trimmed = title.Trim();
            foreach (string article in _articles)
            {
                if (trimmed.Length > article.Length + 1 && trimmed.StartsWith(article + " ", StringComparison.OrdinalIgnoreCase))
                    return trimmed.Substring(article.Length + 1).Trim() + ", " + trimmed.Substring(0, article.Length);
            }
            return trimmed;
        }
    }
}
