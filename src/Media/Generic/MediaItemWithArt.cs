using System.Runtime.Serialization;

namespace EltaTo.Media.Generic
{
    /// <summary>
    /// An item with cover art, named by the MD5 of the image ("" when it has none).
    /// </summary>
    [DataContract]
    public class MediaItemWithArt : MediaItem
    {
        [DataMember]
        public string ArtMD5 { get; set; } = "";
    }
}
