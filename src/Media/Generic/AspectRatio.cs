/*
 * The aspect ratios an item can have, and their display text. ToLongString gives an empty string
 * for None and for any value it does not name.
 */
namespace EltaTo.Media.Generic
{
    public enum AspectRatio
    {
        None,
        Major,
        Widescreen_16x9
    }

    public static class AspectRatioHelper
    {
        public static string ToLongString(AspectRatio aspectRatio)
        {
            switch (aspectRatio)
            {
                case AspectRatio.Major: return "Major";
                case AspectRatio.Widescreen_16x9: return "Widescreen (16:9)";
                default: return "";
            }
        }
    }
}
