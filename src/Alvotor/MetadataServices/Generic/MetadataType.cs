/*
 * The two kinds of metadata a title can have: movie or TV.
 */
namespace Alvotor.MetadataServices.Generic
{
    public enum MetadataType
    {
        Movie,
        TV
    }
}
