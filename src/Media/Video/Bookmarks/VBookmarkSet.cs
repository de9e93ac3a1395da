using System.Collections.Generic;
using System.Runtime.Serialization;

namespace EltaTo.Media.Video.Bookmarks
{
    /// <summary>
    /// A program's bookmarks; Start, when set, is where playback begins.
    /// </summary>
    [DataContract]
    public class VBookmarkSet
    {
        [DataMember]
        public VBookmark Start { get; set; }

        [DataMember]
        public List<VBookmark> Bookmarks { get; set; } = new List<VBookmark>();
    }
}
