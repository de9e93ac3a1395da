using System.Runtime.Serialization;

namespace EltaTo.Media.Generic
{
    /// <summary>
    /// A participant filter for the list calls: a program passes when one of its participants has
    /// this name and, unless Kind is Null, this kind.
    /// </summary>
    [DataContract]
    public class Participation
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public ParticipantKind Kind { get; set; }
    }
}
