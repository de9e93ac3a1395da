/*
 * Defines the program record: identity and art from MediaItemWithArt, titles, ratings, dates,
 * playback settings, and lists of genres, categories and participants, all as data contract
 * members. The initializers give a program made with new non-null text, lists and bookmarks, and
 * make it visible, deletable and refreshable. DataContractSerializer does not run initializers, so
 * a deserialized program holds only the values that were written. The add methods append link
 * records, and DeepClone uses the same data contract to copy the whole object graph.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using EltaTo.Media.Generic;
using EltaTo.Media.Video.Bookmarks;

namespace EltaTo.Media.Video
{
    /// <summary>
    /// A movie or an episode. Series is the Guid of the series it belongs to (Guid.Empty: none).
    /// </summary>
    [DataContract]
    public class VProgram : MediaItemWithArt
    {
        [DataMember] public bool Visible { get; set; } = true;
        [DataMember] public bool AllowDelete { get; set; } = true;
        [DataMember] public bool AllowRefresh { get; set; } = true;
        /// <summary>
        /// Expires and LastPlayedOn use DateTime.MinValue as their unset value.
        /// </summary>
        [DataMember] public DateTime Expires { get; set; } = DateTime.MinValue;
        [DataMember] public long VDBID { get; set; }
        [DataMember] public string TitleSort { get; set; } = "";
        [DataMember] public string TitleDisplay { get; set; } = "";
        [DataMember] public string TitleCutName { get; set; } = "";
        [DataMember] public AspectRatio DiscAspectRatio { get; set; }
        [DataMember] public AspectRatio VideoAspectRatio { get; set; }
        [DataMember] public AudienceRating AudienceRating { get; set; }
        [DataMember] public AudienceRating AudienceRatingUser { get; set; }
        /// <summary>
        /// All three parts start at 0, meaning unknown, so ReleaseDate.ToString gives "" until a
        /// year is set.
        /// </summary>
        [DataMember] public ReleaseDate ReleaseDate { get; set; } = new ReleaseDate(0, 0, 0);
        [DataMember] public int RunningTime { get; set; }
        [DataMember] public bool ThreeD { get; set; }
        /// <summary>
        /// Season and Episode are doubles, so fractional values such as 1.5 are kept; the AsString
        /// properties below print them.
        /// </summary>
        [DataMember] public double Season { get; set; }
        [DataMember] public double Episode { get; set; }
        [DataMember] public int StarRating { get; set; }
        [DataMember] public DateTime LastPlayedOn { get; set; } = DateTime.MinValue;
        [DataMember] public string Studio { get; set; } = "";
        [DataMember] public string Plot { get; set; } = "";
        [DataMember] public string PlotSummary { get; set; } = "";
        [DataMember] public string PlotSummarySource { get; set; } = "";
        [DataMember] public string Review { get; set; } = "";
        [DataMember] public bool Bonus { get; set; }
        [DataMember] public ZoomMode ZoomMode { get; set; }
        /// <summary>
        /// ZoomLevel starts at 100, beside ZoomMode.None, the unzoomed mode.
        /// </summary>
        [DataMember] public int ZoomLevel { get; set; } = 100;
        [DataMember] public VBookmarkSet Bookmarks { get; set; } = new VBookmarkSet();
        [DataMember] public List<CategoryInSomething> Categories { get; set; } = new List<CategoryInSomething>();
        [DataMember] public List<GenreInSomething> Genres { get; set; } = new List<GenreInSomething>();
        [DataMember] public List<ParticipantInSomething> Participants { get; set; } = new List<ParticipantInSomething>();
        [DataMember] public Guid Series { get; set; }

        /// <summary>
        /// The season without trailing zeros: 2 gives "2", 1.5 gives "1.5".
        /// </summary>
        public string SeasonAsString
        {
            // The invariant culture makes the decimal point "." whatever the machine's locale, so
            // 1.5 never prints as "1,5".
            get { return Season.ToString(CultureInfo.InvariantCulture); }
        }

        public string EpisodeAsString
        {
            // Formats like SeasonAsString: 3 gives "3", and 2.5 gives "2.5".
            get { return Episode.ToString(CultureInfo.InvariantCulture); }
        }

        /// <summary>
        /// Appends even when a genre with that name is already listed; the order is stored as given
        /// and nothing is re-sorted.
        /// </summary>
        public void GenreAdd(string name, int order)
        {
            Genres.Add(new GenreInSomething { Name = name, Order = order });
        }

        public void ParticipantAdd(Participant participant, ParticipantKind kind, int order)
        {
            // Appends a new link each time, so the same participant can appear again in another
            // role or at another position.
            Participants.Add(new ParticipantInSomething { Part = participant, Kind = kind, Order = order });
        }

        /// <summary>
        /// A copy sharing nothing with this program, made by serializing it.
        /// </summary>
        public VProgram DeepClone()
        {
            // Every member of VProgram and its nested types carries DataMember, so the write and
            // read below copy the lists, bookmarks and participants as new objects.
            DataContractSerializer serializer = new DataContractSerializer(typeof(VProgram));
            using (MemoryStream stream = new MemoryStream())
            {
                serializer.WriteObject(stream, this);
                // Rewinds the stream so ReadObject reads from the start of what WriteObject just
                // wrote.
                stream.Position = 0;
                return (VProgram)serializer.ReadObject(stream);
            }
        }
    }
}
