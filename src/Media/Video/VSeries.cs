using System.Runtime.Serialization;
using EltaTo.Media.Generic;

namespace EltaTo.Media.Video
{
    /// <summary>
    /// A series groups programs: the episodes of a show, or the one program of a movie.
    /// </summary>
    [DataContract]
    public class VSeries : MediaItemWithArt
    {
        [DataMember]
        public string Title { get; set; } = "";

        [DataMember]
        public string TitleDisplay { get; set; } = "";

        [DataMember]
        public string Description { get; set; } = "";

        [DataMember]
        public string DescriptionSource { get; set; } = "";

        [DataMember]
        public bool AllowDelete { get; set; } = true;

        [DataMember]
        public bool AllowRefresh { get; set; } = true;

        [DataMember]
        public long VDBID { get; set; }

        public VSeries(string title, string titleDisplay)
        {
            Title = title;
            TitleDisplay = titleDisplay;
        }
    }
}
