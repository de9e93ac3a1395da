namespace EltaTo.IWS.VideoMetadata.Database.Data.Base
{
    /// <summary>
    /// One identifier of a disc, of the given kind.
    /// </summary>
    public class BaseIDRecord
    {
        public DiscIDKind Kind { get; set; }

        public string Identifier { get; set; }
    }
}
