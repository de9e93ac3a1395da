using System.Collections.Generic;
using System.Runtime.Serialization;

namespace EltaTo.Media.Video
{
    /// <summary>
    /// What a player needs to play the medium that holds a program: the medium, its programs and
    /// the medium's file as the server stores it.
    /// </summary>
    [DataContract]
    public class VMediumEnvelope
    {
        [DataMember]
        public VMedium Medium { get; set; }

        [DataMember]
        public List<VProgram> Programs { get; set; } = new List<VProgram>();

        [DataMember]
        public string MediaPath { get; set; }
    }
}
