using System;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;

namespace EltaTo.Media.Generic
{
    /// <summary>
    /// A person taking part in a program, by name.
    /// </summary>
    [DataContract]
    public class Participant
    {
        [DataMember]
        public string Name { get; set; } = "";

        public Participant(string name)
        {
            DecodeFromString(name);
        }

        /// <summary>
        /// Takes a name as people write it: surrounding and repeated white space is dropped.
        /// </summary>
        public void DecodeFromString(string name)
        {
            Name = name == null ? "" : Regex.Replace(name.Trim(), @"\s+", " ");
        }

        public string Display
        {
            get { return Name; }
        }
    }
}
