/*
 * A named playback position in a program, identified by its own Guid.
 */
using System;
using System.Runtime.Serialization;

namespace EltaTo.Media.Video.Bookmarks
{
    [DataContract]
    public class VBookmark
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public TimeSpan Position { get; set; }
    }
}
