using System;
using System.Linq;
using System.Runtime.Serialization;

namespace EltaTo.Storage
{
    /// <summary>
    /// A folder where the server stores media. Folder is the path on the machine at Address.
    /// </summary>
    [DataContract]
    public class StorageLocation
    {
        [DataMember]
        public Guid Guid { get; set; }

        [DataMember]
        public LocationKind Kind { get; set; }

        [DataMember]
        public string Address { get; set; } = "";

        [DataMember]
        public string Folder { get; set; } = "";

        /// <summary>
        /// Filled by the server for its report and its selection.
        /// </summary>
        [DataMember]
        public long FreeSpaceInBytes { get; set; }

        /// <summary>
        /// The name the server shares the folder under: the last folder name of Folder.
        /// </summary>
        public string ShareName()
        {
            if (string.IsNullOrEmpty(Folder))
                return "";
            return Folder.Split(new char[] { '/', '\\' }, StringSplitOptions.RemoveEmptyEntries).LastOrDefault() ?? "";
        }
    }
}
