/*
 * Defines the medium record that VMediumBundle and VMediumEnvelope carry: its stored and displayed
 * titles, the Guids of the programs on it, flags allowing delete or refresh, and disc details such
 * as regions, number and side. Every member is a data contract member, so all of them are
 * serialized.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using EltaTo.Media.Generic;

namespace EltaTo.Media.Video
{
    /// <summary>
    /// A disc, disc image or file, holding the programs listed by Guid in Programs.
    /// </summary>
    [DataContract]
    public class VMedium : MediaItemWithArt
    {
        [DataMember]
        public string Title { get; set; } = "";

        [DataMember]
        public string TitleDisplay { get; set; } = "";

        [DataMember]
        public List<Guid> Programs { get; set; } = new List<Guid>();

        [DataMember]
        public bool AllowDelete { get; set; } = true;

        [DataMember]
        public bool AllowRefresh { get; set; } = true;

        [DataMember]
        public long VDBID { get; set; }

        [DataMember]
        public MediumKind Kind { get; set; }

        [DataMember]
        public string RegionIDs { get; set; } = "";

        [DataMember]
        public int DiscNumber { get; set; }

        [DataMember]
        public string DiscSide { get; set; } = "";

        [DataMember]
        public int DiscCount { get; set; }

        /// <summary>
        /// Only the two titles are set here. The other members keep their initializers, so Programs
        /// starts empty and both Allow flags start true.
        /// </summary>
        public VMedium(string title, string titleDisplay)
        {
            Title = title;
            TitleDisplay = titleDisplay;
        }
    }
}
