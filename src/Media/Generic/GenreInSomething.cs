/*
 * A genre attached to a program, by name, with its position in Order.
 */
using System.Runtime.Serialization;

namespace EltaTo.Media.Generic
{
    [DataContract]
    public class GenreInSomething
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int Order { get; set; }
    }
}
