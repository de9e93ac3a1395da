namespace Alvotor.Logging
{
    /// <summary>
    /// From the most verbose to the most severe; Information is another name for Info.
    /// </summary>
    public enum LogLevel
    {
        VV,
        V,
        Debug,
        Info,
        Information = Info,
        W,
        Critical
    }
}
