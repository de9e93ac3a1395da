namespace Alvotor.Utilities.Extensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// True for null, empty or white space only.
        /// </summary>
        public static bool IsNullOrReallyEmpty(this string value)
        {
            return string.IsNullOrWhiteSpace(value);
        }

        /// <summary>
        /// Shortens the text to at most limit characters, cutting at the last space that fits (or
        /// at the limit when there is none), and appends "..." when ellipsis is set.
        /// </summary>
        public static string TruncateAtWord(this string value, int limit, bool ellipsis)
        {
            if (value == null)
                return "";
            if (value.Length <= limit)
                return value;
            int cut = value.LastIndexOf(' ', limit);
            string result = (cut > 0 ? value.Substring(0, cut) : value.Substring(0, limit)).TrimEnd();
            return ellipsis ? result + "..." : result;
        }
    }
}
