using System;
using System.Runtime.Serialization;

namespace EltaTo.Media.Generic
{
    /// <summary>
    /// Base of every item the server lists and fetches; the Guid identifies it on the server.
    /// </summary>
    [DataContract]
    public class MediaItem
    {
        [DataMember]
        public Guid Guid { get; set; }
    }
}
