using System.Diagnostics;

namespace Alvotor.Logging
{
    /// <summary>
    /// The one logger of the process; each message becomes one line on the trace listeners.
    /// </summary>
    public class Logger
    {
        private static readonly Logger _instance = new Logger();

        private Logger()
        {
        }

        public static Logger GetInstance()
        {
            return _instance;
        }

        public void Log(LogMessage message)
        {
            if (message == null)
                return;
            string source = message.Source == null ? "" : message.Source.Application + "/" + message.Source.Component;
            Trace.WriteLine(message.Time.ToString("yyyy-MM-dd HH:mm:ss") + " [" + message.Level + "] " + source + ": " + message.Text);
        }
    }
}
