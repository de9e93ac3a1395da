namespace EltaTo.Media.Generic
{
    /// <summary>
    /// A player's zoom modes. None, the first, shows the picture unzoomed.
    /// </summary>
    public enum ZoomMode
    {
        None,
        Zoom,
        Stretch
    }
}
