/*
 * A serializable list of storage locations; a newly constructed report starts with an empty list.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace EltaTo.Storage
{
    [DataContract]
    public class StorageLocationReport
    {
        [DataMember]
        public List<StorageLocation> Locations { get; set; } = new List<StorageLocation>();
    }
}
