/*
 * The kinds of medium a title can be on; the first value is Unknown.
 */
namespace EltaTo.Media.Generic
{
    public enum MediumKind
    {
        Unknown,
        Dvd,
        BluRay,
        UHD,
        File,
        Iso,
        Udf,
        OpticalUdf
    }
}
