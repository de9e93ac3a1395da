/*
 * The kinds of identifier a BaseIDRecord can hold for a disc.
 */
namespace EltaTo.IWS.VideoMetadata.Database.Data.Base
{
    public enum DiscIDKind
    {
        Microsoft,
        FusionIDv1,
        FusionIDv3
    }
}
