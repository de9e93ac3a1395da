using System;
using System.Runtime.Serialization;

namespace EltaTo.Media.Video.Bookmarks
{
    /// <summary>
    /// Where a player stopped in a medium, to resume from there.
    /// </summary>
    [DataContract]
    public class VBookmarkResume
    {
        [DataMember]
        public string PlayerSwSerialNo { get; set; }

        [DataMember]
        public Guid MediumGuid { get; set; }

        [DataMember]
        public Guid ProgramGuid { get; set; }

        [DataMember]
        public TimeSpan Position { get; set; }
    }
}
