/*
 * Links a Participant to a program, with the role it plays and its place in the list.
 */
using System.Runtime.Serialization;

namespace EltaTo.Media.Generic
{
    [DataContract]
    public class ParticipantInSomething
    {
        [DataMember]
        public Participant Part { get; set; }

        [DataMember]
        public ParticipantKind Kind { get; set; }

        [DataMember]
        public int Order { get; set; }
    }
}
