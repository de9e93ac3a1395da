/*
 * The kinds of place a StorageLocation folder can lie in, held in its Kind.
 */
namespace EltaTo.Storage
{
    public enum LocationKind
    {
        Internal,
        LocalNetwork,
        InternetFTP
    }
}
