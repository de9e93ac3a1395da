/*
 * An immutable log entry: who logged it, its text and level, and the local time it was made.
 * Logger writes it as one trace line.
 */
using System;

namespace Alvotor.Logging
{
    /// <summary>
    /// Only the constructor sets the members, so an entry never changes after it is made.
    /// </summary>
    public class LogMessage
    {
        public LogMessageSource Source { get; private set; }

        public string Text { get; private set; }

        public LogLevel Level { get; private set; }

        public DateTime Time { get; private set; }

        public LogMessage(LogMessageSource source, string text, LogLevel level)
        {
            Source = source;
            Text = text;
            Level = level;
            Time = DateTime.Now;
        }
    }
}
