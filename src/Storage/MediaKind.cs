/*
 * Kinds of media; None, the first value, is what an unset MediaKind holds.
 */
namespace EltaTo.Storage
{
    public enum MediaKind
    {
        None,
        Audio,
        Image,
        Video
    }
}
