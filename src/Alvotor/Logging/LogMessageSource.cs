namespace Alvotor.Logging
{
    /// <summary>
    /// Who logs: an application and a component of it.
    /// </summary>
    public class LogMessageSource
    {
        public string Application { get; private set; }

        public string Component { get; private set; }

        public LogMessageSource(string application, string component)
        {
            Application = application;
            Component = component;
        }
    }
}
