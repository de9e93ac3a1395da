using System.Collections.Generic;
using System.Linq;

namespace Alvotor.Utilities.Extensions
{
    public static class EnumerableExtensions
    {
        /// <summary>
        /// The items as text joined by separator: the first maxItems of them (0: all), empty ones
        /// kept only when keepEmpty is set.
        /// </summary>
        public static string ToString_SeparatedBy<T>(this IEnumerable<T> items, string separator, int maxItems, bool keepEmpty)
        {
            if (items == null)
                return "";
            IEnumerable<string> texts = items.Select(i => i == null ? "" : i.ToString());
            if (!keepEmpty)
                texts = texts.Where(t => t.Length > 0);
            if (maxItems > 0)
                texts = texts.Take(maxItems);
            return string.Join(separator, texts);
        }
    }
}
