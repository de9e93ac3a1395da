using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;

namespace EltaTo.Media.Video
{
    /// <summary>
    /// The metadata of one imported title: its medium, the programs on it and their series. It is
    /// written beside the media file as the .amv file the server reads on import.
    /// </summary>
    [DataContract]
    public class VMediumBundle
    {
        [DataMember]
        public VMedium Medium { get; set; }

        [DataMember]
        public List<VProgram> Programs { get; set; } = new List<VProgram>();

        [DataMember]
        public List<VSeries> Series { get; set; } = new List<VSeries>();

        [DataMember]
        public DateTime Created { get; set; } = DateTime.Now;

        public VSeries FindSeriesByGuid(Guid guid)
        {
            return Series.FirstOrDefault(s => s.Guid == guid);
        }

        /// <summary>
        /// A medium and at least one program, each program listed by the medium.
        /// </summary>
        public bool IsValid()
        {
            if (Medium == null || Programs.Count == 0)
                return false;
            return Programs.All(p => p != null && Medium.Programs.Contains(p.Guid));
        }

        /// <summary>
        /// Makes the bundle whole: the medium lists the bundle's programs in their order, and only
        /// the series a program refers to are kept.
        /// </summary>
        public void GenerateAggregate()
        {
            if (Medium != null)
                Medium.Programs = Programs.Select(p => p.Guid).ToList();
            Series = Series.Where(s => Programs.Any(p => p.Series == s.Guid)).ToList();
        }

        public void Write(FileInfo file)
        {
            using (FileStream stream = new FileStream(file.FullName, FileMode.Create, FileAccess.Write))
            {
                new DataContractSerializer(typeof(VMediumBundle)).WriteObject(stream, this);
            }
        }
    }
}
