/*
 * A category attached to a program, serialized by name.
 */
using System.Runtime.Serialization;

namespace EltaTo.Media.Generic
{
    [DataContract]
    public class CategoryInSomething
    {
        [DataMember]
        public string Name { get; set; }
    }
}
