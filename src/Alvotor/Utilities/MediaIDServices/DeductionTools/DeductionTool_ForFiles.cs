using System.Text.RegularExpressions;

namespace Alvotor.Utilities.MediaIDServices.DeductionTools
{
    /// <summary>
    /// Guesses what a video file holds from its name.
    /// </summary>
    public static class DeductionTool_ForFiles
    {
        private static readonly Regex _episode = new Regex(@"\bS(\d{1,2})\s*E(\d{1,3})(?:\s*-?\s*E(\d{1,3}))?|\b(\d{1,2})x(\d{2,3})\b", RegexOptions.IgnoreCase);
        private static readonly Regex _year = new Regex(@"[\(\[]((?:19|20)\d{2})[\)\]]|\b((?:19|20)\d{2})\b");

        /// <summary>
        /// A name holding S01E02 (S01E02-E03 or S01E02E03 for a range) or 1x02 is TV, its title
        /// the text before that. Any other name is a movie, with a 19xx or 20xx year in brackets
        /// or after the title. Dots and underscores read as spaces. What is not found stays 0.
        /// </summary>
        public static void Deduce_FromFileName(string name, out string title, out bool isTV, out int movieYear, out int tvSeason, out int tvEpisodeFirst, out int tvEpisodeLast)
        {
            string text = Regex.Replace(name ?? "", @"[._]", " ");
            isTV = false;
            movieYear = 0;
            tvSeason = 0;
            tvEpisodeFirst = 0;
            tvEpisodeLast = 0;

            Match episode = _episode.Match(text);
            if (episode.Success)
            {
                isTV = true;
                bool sxe = episode.Groups[1].Success;
                tvSeason = int.Parse(sxe ? episode.Groups[1].Value : episode.Groups[4].Value);
                tvEpisodeFirst = int.Parse(sxe ? episode.Groups[2].Value : episode.Groups[5].Value);
                tvEpisodeLast = episode.Groups[3].Success ? int.Parse(episode.Groups[3].Value) : tvEpisodeFirst;
                title = CleanTitle(text.Substring(0, episode.Index));
                return;
            }

            foreach (Match year in _year.Matches(text))
            {
                if (year.Index == 0)
                    continue;
                movieYear = int.Parse(year.Groups[1].Success ? year.Groups[1].Value : year.Groups[2].Value);
                title = CleanTitle(text.Substring(0, year.Index));
                return;
            }
            title = CleanTitle(text);
        }

        private static string CleanTitle(string text)
        {
            return Regex.Replace(text, @"\s+", " ").Trim(' ', '-', '(', '[');
        }
    }
}
