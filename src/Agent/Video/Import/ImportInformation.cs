/*
 * Bundles the source, identification and destination details of one video import and turns them
 * into display text for the import view. The Type getter picks movie or TV from the source's
 * deduced flag, and most other members walk IdentificationInfo, then MediumBundle, then its
 * Medium, Programs or Series. When a link in that chain is null, they return an empty string, 0,
 * or true for the missing-data checks. The list methods build one entry per program and join the
 * entries with a caller-given separator. The Is...Missing checks feed DefectLevel,
 * DefectDescription and DefectColor, which grade how complete the identified metadata is. Nothing
 * is cached, so every getter recomputes from the three info objects on each read.
 */
#region Usings

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using EltaTo.Media.Video;
using Alvotor.Utilities.Extensions;
using System.Windows.Media;
using System.Windows;
using Alvotor.MetadataServices.Generic;
using EltaTo.Media.Generic;
using System.Security.Cryptography;
using EltaTo.Storage;

#endregion

namespace EltaTo.AMS.ClientTools.Agent.Video.Import
{
    /// <summary>
    /// One import item as shown to the user. Most getters tolerate a missing IdentificationInfo,
    /// but MediumKind, MetadataSource and DestinationDescription dereference their info objects
    /// without a null check.
    /// </summary>
    public class ImportInformation
    {
        #region Variables Acting As Properties

        /// <summary>
        /// Set only through the constructors, because the SourceInfo setter is private; Type
        /// depends on it.
        /// </summary>
        private SourceInformation _sourceInfo;
        /// <summary>
        /// Stays null after the one-argument constructor until a caller assigns IdentificationInfo.
        /// Every identification-based getter then falls back to its empty result.
        /// </summary>
        private IdentificationInformation _identificationInfo;
        /// <summary>
        /// Also null after the one-argument constructor; DestinationDescription needs it to be set
        /// before it is called.
        /// </summary>
        private DestinationInformation _destinationInfo;

        #endregion

        #region Properties

        /// <summary>
        /// The private setter means the source of an import cannot change after construction, so
        /// Type and MediumKind stay stable for the object's lifetime.
        /// </summary>
        public SourceInformation SourceInfo
        {
            get
            {
                return _sourceInfo;
            }
            private set
            {
                _sourceInfo = value;
            }
        }

        /// <summary>
        /// Publicly settable so identification can be attached or replaced after construction; the
        /// derived getters see the new value on their next read.
        /// </summary>
        public IdentificationInformation IdentificationInfo
        {
            get
            {
                return _identificationInfo;
            }
            set
            {
                _identificationInfo = value;
            }
        }

        /// <summary>
        /// Publicly settable, like IdentificationInfo; only DestinationDescription reads it.
        /// </summary>
        public DestinationInformation DestinationInfo
        {
            get
            {
                return _destinationInfo;
            }
            set
            {
                _destinationInfo = value;
            }
        }

        /// <summary>
        /// Chooses between the two metadata kinds that the rest of the class branches on. A switch
        /// on Type in other members therefore only ever sees Movie or TV from here, and their
        /// default branches are not reached through this getter.
        /// </summary>
        public MetadataType Type
        {
            get
            {
                // With no source attached, the item is treated as a movie rather than failing.
                if (SourceInfo == null)
                {
                    return MetadataType.Movie;
                }
                else if (SourceInfo.DeducedIsTV)
                {
                    return MetadataType.TV;
                }
                else
                {
                    return MetadataType.Movie;
                }
            }
        }

        /// <summary>
        /// Shorthand comparison on Type, so it carries the same null-source fallback of Movie.
        /// </summary>
        public bool IsTV
        {
            get
            {
                return Type == MetadataType.TV;
            }
        }

        /// <summary>
        /// Short summary text: the release year for movies, and season and episode lists for TV. It
        /// needs a non-null Medium, not only Programs, before it produces anything.
        /// </summary>
        public string Detail
        {
            get
            {
                // Each level of the chain is checked in turn, so a partly built identification
                // yields an empty string instead of an exception.
                if (IdentificationInfo == null)
                {
                    return "";
                }
                else if (IdentificationInfo.MediumBundle == null)
                {
                    return "";
                }
                else if (IdentificationInfo.MediumBundle.Medium == null)
                {
                    return "";
                }
                else
                {
                    switch (Type)
                    {

                        case MetadataType.Movie:
                            // MovieYear is 0 when there are no programs or no year is known, so
                            // the text then falls back to the bare word. For example, a year of
                            // 1999 gives "Movie: 1999".
                            if (MovieYear > 0)
                            {
                                return "Movie: " + MovieYear.ToString();
                            }
                            else
                            {
                                return "Movie";
                            }

                        case MetadataType.TV:
                            // Both lists are built in unique mode with a comma separator. For
                            // example, programs with season 2 and episodes 3 and 4 give "Season: 2
                            // Episode: 3, 4".
                            return "Season: " + SeasonList(", ", true) + " Episode: " + EpisodeList(", ", true);

                        default:
                            return "";

                    }
                }
            }
        }
        
        /// <summary>
        /// Reads straight from SourceInfo with no null check, so it needs a source object, which
        /// both constructors accept as their first argument.
        /// </summary>
        public MediumKind MediumKind
        {
            get
            {
                return SourceInfo.Kind;
            }
        }

        /// <summary>
        /// Reads the description from IdentificationInfo with no guard, so it can only be used
        /// after identification has been attached.
        /// </summary>
        public string MetadataSource
        {
            get
            {
                return IdentificationInfo.LevelDescription;
            }
        }

        /// <summary>
        /// Builds a label for where the import will be stored. An explicit Location takes priority
        /// over a plain local Folder, and DestinationInfo itself must be non-null.
        /// </summary>
        public string DestinationDescription(AMSServerAddress AmsServerAddress)
        {
            if (DestinationInfo.Location != null)
            {
                switch (DestinationInfo.Location.Kind)
                {
                    case LocationKind.Internal:
                        // Joins the location's Address and Folder with the platform volume
                        // separator, which is a colon on Windows, inside "Internal Storage (...)".
                        return "Internal Storage (" + DestinationInfo.Location.Address + Path.VolumeSeparatorChar + DestinationInfo.Location.Folder + ")";

                    case LocationKind.LocalNetwork:
                        // The server address object builds the network path for the location, so
                        // the text depends on which server is passed in.
                        return "Network Storage (" + AmsServerAddress.UNCPath(DestinationInfo.Location) + ")";

                    // Any other location kind reports "None", even though a Location object is
                    // present.
                    default:
                        return "None";
                }
            }
            else if (!string.IsNullOrEmpty(DestinationInfo.Folder))
            {
                // Used only when there is no Location at all and the Folder is not null or empty.
                return "Local Storage (" + DestinationInfo.Folder + ")";
            }
            else
            {
                // No location and no folder gives an empty label rather than "None".
                return "";
            }
        }

        /// <summary>
        /// Release year of the first program for movies. TV items and any missing link in the chain
        /// give 0, which Detail treats as "no year".
        /// </summary>
        public int MovieYear
        {
            get
            {
                if (IdentificationInfo == null)
                {
                    return 0;
                }
                else if (IdentificationInfo.MediumBundle == null)
                {
                    return 0;
                }
                else if (IdentificationInfo.MediumBundle.Medium == null)
                {
                    return 0;
                }
                else
                {
                    switch (Type)
                    {

                        case MetadataType.Movie:
                            // Only the first program counts, so a bundle with several programs
                            // reports the year of the one listed first.
                            if (IdentificationInfo.MediumBundle.Programs.Count > 0)
                            {
                                return IdentificationInfo.MediumBundle.Programs[0].ReleaseDate.Year;
                            }
                            else
                            {
                                return 0;
                            }

                        // TV items never report a year here; Detail shows season and episode text
                        // for them instead.
                        case MetadataType.TV:
                            return 0;

                        default:
                            return 0;
                    }
                }
            }
        }

        /// <summary>
        /// Main title: the first program's display title for movies, and the first series' display
        /// title for TV. Unlike Detail, it checks Programs and Series rather than Medium.
        /// </summary>
        public string TitleDisplay
        {
            get
            {
                if (IdentificationInfo == null)
                {
                    return "";
                }
                else if (IdentificationInfo.MediumBundle == null)
                {
                    return "";
                }
                else if (IdentificationInfo.MediumBundle.Programs == null)
                {
                    return "";
                }
                else if (IdentificationInfo.MediumBundle.Series == null)
                {
                    // Series must be non-null even for a movie, otherwise the result is empty
                    // before Type is consulted.
                    return "";
                }
                else
                {
                    switch (Type)
                    {

                        case MetadataType.Movie:
                            if (IdentificationInfo.MediumBundle.Programs.Count > 0)
                            {
                                return IdentificationInfo.MediumBundle.Programs[0].TitleDisplay;
                            }
                            else
                            {
                                return "";
                            }

                        case MetadataType.TV:
                            if (IdentificationInfo.MediumBundle.Series.Count > 0)
                            {
                                // Only the first series is used, even when the programs belong to
                                // several series.
                                return IdentificationInfo.MediumBundle.Series[0].TitleDisplay;
                            }
                            else
                            {
                                return "";
                            }

                        default:
                            return "";
                    }
                }
            }
        }

        /// <summary>
        /// One title per program, joined by the separator: the program's own title for movies, and
        /// its series' title for TV.
        /// </summary>
        public string TitleDisplayList(string separator)
        {
            if (IdentificationInfo == null)
            {
                return "";
            }
            else if (IdentificationInfo.MediumBundle == null)
            {
                return "";
            }
            else if (IdentificationInfo.MediumBundle.Programs == null)
            {
                return "";
            }
            else
            {
                List<string> names = new List<string>();

                switch (Type)
                {
                    case MetadataType.Movie:

                        foreach (VProgram vprogram in IdentificationInfo.MediumBundle.Programs)
                        {
                            names.Add(vprogram.TitleDisplay);
                        }

                        break;
                    case MetadataType.TV:

                        foreach (VProgram vprogram in IdentificationInfo.MediumBundle.Programs)
                        {
                            // Each program refers to its series by identifier, and the bundle
                            // resolves that identifier to a series object.
                            VSeries vseries = IdentificationInfo.MediumBundle.FindSeriesByGuid(vprogram.Series);
                            if (vseries != null)
                            {
                                names.Add(vseries.TitleDisplay);
                            }
                            else
                            {
                                // An unresolved series still adds an empty entry, so the entries
                                // stay aligned one per program.
                                names.Add("");
                            }
                        }

                        break;
                    default:
                        // Reached only for a Type other than Movie or TV, in which case nothing is
                        // joined.
                        return "";
                }
                
                return names.ToString_SeparatedBy<string>(separator, 0, true);
            }
        }

        /// <summary>
        /// Sort key for the item. Movies use the first program's TitleSort, while TV uses the first
        /// series' Title, not its display title.
        /// </summary>
        public string TitleSort
        {
            get
            {
                if (IdentificationInfo == null)
                {
                    return "";
                }
                else if (IdentificationInfo.MediumBundle == null)
                {
                    return "";
                }
                else if (IdentificationInfo.MediumBundle.Programs == null)
                {
                    return "";
                }
                else if (IdentificationInfo.MediumBundle.Series == null)
                {
                    return "";
                }
                else
                {
                    switch (Type)
                    {

                        case MetadataType.Movie:
                            if (IdentificationInfo.MediumBundle.Programs.Count > 0)
                            {
                                return IdentificationInfo.MediumBundle.Programs[0].TitleSort;
                            }
                            else
                            {
                                return "";
                            }

                        case MetadataType.TV:
                            if (IdentificationInfo.MediumBundle.Series.Count > 0)
                            {
                                // For TV, the series Title field serves as the sort text.
                                return IdentificationInfo.MediumBundle.Series[0].Title;
                            }
                            else
                            {
                                return "";
                            }

                        default:
                            return "";
                    }
                }
            }
        }

        /// <summary>
        /// Same as the TV branch of TitleDisplayList, but it runs whatever the Type is and also
        /// requires Series to be non-null.
        /// </summary>
        public string SeriesTitleDisplayList(string separator)
        {
            if (IdentificationInfo == null)
            {
                return "";
            }
            else if (IdentificationInfo.MediumBundle == null)
            {
                return "";
            }
            else if (IdentificationInfo.MediumBundle.Programs == null)
            {
                return "";
            }
            else if (IdentificationInfo.MediumBundle.Series == null)
            {
                return "";
            }
            else
            {
                List<string> names = new List<string>();

                foreach (VProgram vprogram in IdentificationInfo.MediumBundle.Programs)
                {
                    VSeries vseries = IdentificationInfo.MediumBundle.FindSeriesByGuid(vprogram.Series);
                    if (vseries != null)
                    {
                        names.Add(vseries.TitleDisplay);
                    }
                    else
                    {
                        // Keeps one entry per program even when the series lookup fails.
                        names.Add("");
                    }
                }

                return names.ToString_SeparatedBy<string>(separator, 0, true);
            }
        }

        /// <summary>
        /// True as soon as one program has no resolvable series, or a series whose display title is
        /// empty or blank by the extension's test. A null link in the chain also counts as missing.
        /// </summary>
        public bool IsSeriesTitleDisplayMissing()
        {
            if (IdentificationInfo == null)
            {
                return true;
            }
            else if (IdentificationInfo.MediumBundle == null)
            {
                return true;
            }
            else if (IdentificationInfo.MediumBundle.Programs == null)
            {
                return true;
            }
            else if (IdentificationInfo.MediumBundle.Series == null)
            {
                return true;
            }
            else
            {
                // The check runs for every program regardless of Type. An empty program list finds
                // nothing to flag and falls through to false.
                foreach (VProgram vprogram in IdentificationInfo.MediumBundle.Programs)
                {
                    VSeries vseries = IdentificationInfo.MediumBundle.FindSeriesByGuid(vprogram.Series);
                    if (vseries == null)
                    {
                        return true;
                    }
                    else if (vseries.TitleDisplay.IsNullOrReallyEmpty())
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Display titles of all programs in bundle order, with no dependence on Type.
        /// </summary>
        public string ProgramTitleDisplayList(string separator)
        {
            if (IdentificationInfo == null)
            {
                return "";
            }
            else if (IdentificationInfo.MediumBundle == null)
            {
                return "";
            }
            else if (IdentificationInfo.MediumBundle.Programs == null)
            {
                return "";
            }
            else
            {
                List<string> names = new List<string>();

                foreach (VProgram vprogram in IdentificationInfo.MediumBundle.Programs)
                {
                    names.Add(vprogram.TitleDisplay);
                }

                return names.ToString_SeparatedBy<string>(separator, 0, true);
            }
        }

        /// <summary>
        /// True if the chain is broken or any program's display title is empty by the same
        /// extension test used for series titles.
        /// </summary>
        public bool IsProgramTitleDisplayMissing()
        {
            if (IdentificationInfo == null)
            {
                return true;
            }
            else if (IdentificationInfo.MediumBundle == null)
            {
                return true;
            }
            else if (IdentificationInfo.MediumBundle.Programs == null)
            {
                return true;
            }
            else
            {
                foreach (VProgram vprogram in IdentificationInfo.MediumBundle.Programs)
                {
                    if (vprogram.TitleDisplay.IsNullOrReallyEmpty())
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Checksum text of the medium's art, used by the defect checks to decide whether art is
        /// present.
        /// </summary>
        public string ArtMD5
        {
            get
            {
                if (IdentificationInfo == null)
                {
                    return "";
                }
                else if (IdentificationInfo.MediumBundle == null)
                {
                    return "";
                }
                else if (IdentificationInfo.MediumBundle.Medium == null)
                {
                    return "";
                }
                else
                {
                    // The medium is cast to the art-carrying type, so a medium of any other type
                    // throws InvalidCastException here instead of returning an empty string.
                    return ((MediaItemWithArt)IdentificationInfo.MediumBundle.Medium).ArtMD5;
                }
            }
        }

        /// <summary>
        /// Season numbers of the programs as text. Unique mode gives distinct, sorted seasons above
        /// 0; otherwise there is one entry per program.
        /// </summary>
        public string SeasonList(string separator, bool unique)
        {
            if (IdentificationInfo == null)
            {
                return "";
            }
            else if (IdentificationInfo.MediumBundle == null)
            {
                return "";
            }
            else if (IdentificationInfo.MediumBundle.Medium == null)
            {
                return "";
            }
            else
            {
                List<string> sl = new List<string>();

                if (unique)
                {
                    // The dictionary key is the season's text, which is how repeated seasons are
                    // skipped; the first program seen with a season supplies the stored value.
                    Dictionary<string, string> d = new Dictionary<string, string>();

                    foreach (VProgram vp in IdentificationInfo.MediumBundle.Programs)
                    {
                        if (!d.ContainsKey(vp.Season.ToString()))
                        {
                            // Seasons of 0 or below are left out of unique mode entirely, so a
                            // movie-like program adds nothing here.
                            if (vp.Season > 0)
                            {
                                d.Add(vp.Season.ToString(), vp.SeasonAsString);
                            }
                        }
                    }

                    // Only the keys are listed, and the sort compares them as strings, not as
                    // numbers.
                    sl = d.Keys.ToList<string>();

                    sl.Sort();
                }
                else
                {
                    foreach (VProgram vp in IdentificationInfo.MediumBundle.Programs)
                    {
                        if (vp.Season > 0)
                        {
                            sl.Add(vp.Season.ToString());
                        }
                        else
                        {
                            // In non-unique mode a season of 0 or below shows as "Movie", so the
                            // list keeps one entry per program. For example, seasons 1 and 0 give
                            // "1, Movie" with a comma separator.
                            sl.Add("Movie");
                        }
                    }
                }

                // Joined with the caller's separator by the same extension used throughout this
                // class.
                return sl.ToString_SeparatedBy<string>(separator, 0, true);
            }
        }

        /// <summary>
        /// Episode counterpart of SeasonList, with the same unique and non-unique rules, the same
        /// string-keyed de-duplication and the same string sort.
        /// </summary>
        public string EpisodeList(string separator, bool unique)
        {
            if (IdentificationInfo == null)
            {
                return "";
            }
            else if (IdentificationInfo.MediumBundle == null)
            {
                return "";
            }
            else if (IdentificationInfo.MediumBundle.Medium == null)
            {
                return "";
            }
            else
            {
                List<string> el = new List<string>();

                if (unique)
                {
                    Dictionary<string, string> d = new Dictionary<string, string>();

                    foreach (VProgram vp in IdentificationInfo.MediumBundle.Programs)
                    {
                        if (!d.ContainsKey(vp.Episode.ToString()))
                        {
                            if (vp.Episode > 0)
                            {
                                d.Add(vp.Episode.ToString(), vp.EpisodeAsString);
                            }
                        }
                    }

                    el = d.Keys.ToList<string>();

                    el.Sort();
                }
                else
                {
                    foreach (VProgram vp in IdentificationInfo.MediumBundle.Programs)
                    {
                        if (vp.Episode > 0)
                        {
                            el.Add(vp.Episode.ToString());
                        }
                        else
                        {
                            // Episodes of 0 or below show as "N/A" in non-unique mode, which keeps
                            // one entry per program.
                            el.Add("N/A");
                        }
                    }
                }

                return el.ToString_SeparatedBy<string>(separator, 0, true);
            }
        }

        /// <summary>
        /// Compact season/episode code such as "S01E03-05", with entries joined by the separator.
        /// Movies give an empty string. For TV the code reads the program list without null checks,
        /// so IdentificationInfo, MediumBundle and Programs must all be present.
        /// </summary>
        public string SeasonAndEpisodeCode(string separator = "_")
        {
            // Only Movie short-circuits, so any other Type goes on to read the programs.
            if (Type == MetadataType.Movie)
            {
                return "";
            }
            else
            {
                StringBuilder sb = new StringBuilder();

                // A single program with a non-whole season or episode switches every entry to the
                // two-decimal format.
                bool usingFractions = false;
                // see if we are using fractions
                foreach (VProgram vp in IdentificationInfo.MediumBundle.Programs)
                {
                    // A remainder of 1 that is not 0 means the value has a fractional part, for
                    // example 2.5.
                    if (vp.Season % 1 != 0)
                    {
                        usingFractions = true;
                    }
                    if (vp.Episode % 1 != 0)
                    {
                        usingFractions = true;
                    }
                }
                
                if (usingFractions)
                {
                    // Groups episodes under their season, then sorts both the seasons and each
                    // season's episodes, so the output order does not depend on program order.
                    Dictionary<double, List<double>> seDict = new Dictionary<double, List<double>>();

                    foreach (VProgram vp in IdentificationInfo.MediumBundle.Programs)
                    {
                        double s = vp.Season;
                        double e = vp.Episode;

                        if (!seDict.ContainsKey(s))
                        {
                            seDict.Add(s, new List<double>());
                        }

                        seDict[s].Add(e);
                    }

                    List<double> sl = seDict.Keys.ToList<double>();
                    sl.Sort();
                    foreach (double s in sl)
                    {
                        seDict[s].Sort();
                    }

                    foreach (double s in sl)
                    {
                        foreach (double e in seDict[s])
                        {
                            StringBuilder sbse = new StringBuilder();
                            sbse.Append("S");
                            // The "00.00" format pads to two integer digits and two decimals. For
                            // example, season 1.5 and episode 3 give "S01.50E03.00".
                            sbse.Append(s.ToString("00.00"));
                            sbse.Append("E");
                            sbse.Append(e.ToString("00.00"));
                            // The separator is added only before the second and later entries, so
                            // it never leads or trails.
                            if (sb.Length > 0)
                            {
                                sb.Append(separator);
                            }
                            sb.Append(sbse.ToString());
                        }
                    }
                }
                else
                {
                    // Whole-number path. It groups episodes by season the same way, using
                    // integers.
                    Dictionary<int, List<int>> seDict = new Dictionary<int, List<int>>();

                    foreach (VProgram vp in IdentificationInfo.MediumBundle.Programs)
                    {
                        // The values are known to be whole at this point, so the conversion keeps
                        // them exactly.
                        int s = Convert.ToInt32(vp.Season);
                        int e = Convert.ToInt32(vp.Episode);

                        if (!seDict.ContainsKey(s))
                        {
                            seDict.Add(s, new List<int>());
                        }

                        seDict[s].Add(e);
                    }

                    List<int> sl = seDict.Keys.ToList<int>();
                    sl.Sort();
                    foreach (int s in sl)
                    {
                        seDict[s].Sort();
                    }

                    // A single flag for all seasons: a gap or repeat in any one season switches
                    // every season to individual codes.
                    bool hasConsecutiveEpisodes = true;
                    foreach (int s in sl)
                    {
                        for (int i=0;i<seDict[s].Count-1;i++)
                        {
                            // Neighbours in the sorted list must differ by exactly 1. Episodes 3,
                            // 4, 5 pass; 3, 5 fail, and a repeated 3, 3 also fails.
                            if (seDict[s][i] != seDict[s][i + 1] - 1)
                            {
                                hasConsecutiveEpisodes = false;
                            }
                        }
                    }

                    // Each season collapses to one code. For example, season 1 with episodes 3, 4,
                    // 5 and season 2 with episode 1 give "S01E03-05_S02E01" with the default
                    // separator.
                    if (hasConsecutiveEpisodes)
                    {
                        foreach (int s in sl)
                        {
                            StringBuilder sbse = new StringBuilder();
                            sbse.Append("S");
                            sbse.Append(s.ToString("00"));
                            if (seDict[s].Count == 1)
                            {
                                sbse.Append("E");
                                sbse.Append(seDict[s][0].ToString("00"));
                            }
                            else
                            {
                                sbse.Append("E");
                                sbse.Append(seDict[s][0].ToString("00"));
                                sbse.Append("-");
                                // The range ends at the last and largest episode of the sorted
                                // list.
                                sbse.Append(seDict[s][seDict[s].Count-1].ToString("00"));
                            }
                            if (sb.Length > 0)
                            {
                                sb.Append(separator);
                            }
                            sb.Append(sbse.ToString());
                        }
                    }
                    else
                    {
                        // Every season/episode pair is written separately. For example, season 1
                        // with episodes 3 and 5 gives "S01E03_S01E05".
                        foreach (int s in sl)
                        {
                            foreach (int e in seDict[s])
                            {
                                StringBuilder sbse = new StringBuilder();
                                sbse.Append("S");
                                sbse.Append(s.ToString("00"));
                                sbse.Append("E");
                                sbse.Append(e.ToString("00"));
                                if (sb.Length > 0)
                                {
                                    sb.Append(separator);
                                }
                                sb.Append(sbse.ToString());
                            }
                        }
                    }
                }

                // Empty when there are no programs, because nothing is appended.
                return sb.ToString();
            }
        }

        /// <summary>
        /// One long-form aspect-ratio label per program, as produced by the helper, joined in
        /// bundle order.
        /// </summary>
        public string AspectRatioList(string separator)
        {
            if (IdentificationInfo == null)
            {
                return "";
            }
            else if (IdentificationInfo.MediumBundle == null)
            {
                return "";
            }
            else if (IdentificationInfo.MediumBundle.Programs == null)
            {
                return "";
            }
            else
            {
                List<string> sl = new List<string>();

                foreach (VProgram vp in IdentificationInfo.MediumBundle.Programs)
                {
                    sl.Add(AspectRatioHelper.ToLongString(vp.VideoAspectRatio));
                }

                return sl.ToString_SeparatedBy<string>(separator, 0, true);
            }
        }

        /// <summary>
        /// A program whose aspect ratio is None counts as missing. A broken chain counts too, while
        /// an empty program list does not.
        /// </summary>
        public bool IsAspectRatioMissing()
        {
            if (IdentificationInfo == null)
            {
                return true;
            }
            else if (IdentificationInfo.MediumBundle == null)
            {
                return true;
            }
            else if (IdentificationInfo.MediumBundle.Programs == null)
            {
                return true;
            }
            else
            {
                foreach (VProgram vp in IdentificationInfo.MediumBundle.Programs)
                {
                    // The first program without an aspect ratio ends the search.
                    if (vp.VideoAspectRatio == AspectRatio.None)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// One pretty-printed audience rating per program from the helper, joined by the separator.
        /// </summary>
        public string AudienceRatingList(string separator)
        {
            if (IdentificationInfo == null)
            {
                return "";
            }
            else if (IdentificationInfo.MediumBundle == null)
            {
                return "";
            }
            else if (IdentificationInfo.MediumBundle.Programs == null)
            {
                return "";
            }
            else
            {
                List<string> sl = new List<string>();

                foreach (VProgram vp in IdentificationInfo.MediumBundle.Programs)
                {
                    sl.Add(AudienceRatingHelper.ToPrettyString(vp.AudienceRating));
                }

                return sl.ToString_SeparatedBy<string>(separator, 0, true);
            }
        }

        /// <summary>
        /// Each program's release date in its default text form, one entry per program.
        /// </summary>
        public string ReleaseDateList(string separator)
        {
            if (IdentificationInfo == null)
            {
                return "";
            }
            else if (IdentificationInfo.MediumBundle == null)
            {
                return "";
            }
            else if (IdentificationInfo.MediumBundle.Programs == null)
            {
                return "";
            }
            else
            {
                List<string> sl = new List<string>();

                foreach (VProgram vp in IdentificationInfo.MediumBundle.Programs)
                {
                    // Dates come out in the default ToString form of the date type, with no format
                    // argument.
                    sl.Add(vp.ReleaseDate.ToString());
                }

                return sl.ToString_SeparatedBy<string>(separator, 0, true);
            }
        }

        /// <summary>
        /// Missing when any program's release date fails the IsValid extension check, or when the
        /// chain is broken.
        /// </summary>
        public bool IsReleaseDateMissing()
        {
            if (IdentificationInfo == null)
            {
                return true;
            }
            else if (IdentificationInfo.MediumBundle == null)
            {
                return true;
            }
            else if (IdentificationInfo.MediumBundle.Programs == null)
            {
                return true;
            }
            else
            {
                foreach (VProgram vp in IdentificationInfo.MediumBundle.Programs)
                {
                    // Validity is decided by the extension, not by comparing against a fixed value
                    // here.
                    if (!vp.ReleaseDate.IsValid())
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Release years only, joined through the integer overload of the same join extension.
        /// </summary>
        public string ReleaseYearList(string separator)
        {
            if (IdentificationInfo == null)
            {
                return "";
            }
            else if (IdentificationInfo.MediumBundle == null)
            {
                return "";
            }
            else if (IdentificationInfo.MediumBundle.Programs == null)
            {
                return "";
            }
            else
            {
                List<int> sl = new List<int>();

                foreach (VProgram vp in IdentificationInfo.MediumBundle.Programs)
                {
                    // The year is taken as is, with no validity check, unlike
                    // IsReleaseDateMissing.
                    sl.Add(vp.ReleaseDate.Year);
                }

                return sl.ToString_SeparatedBy<int>(separator, 0, true);
            }
        }

        /// <summary>
        /// Running times with the caller's suffix appended to each. For example, 120 with the
        /// suffix " min" gives "120 min".
        /// </summary>
        public string RunningTimeList(string separator, string suffix)
        {
            if (IdentificationInfo == null)
            {
                return "";
            }
            else if (IdentificationInfo.MediumBundle == null)
            {
                return "";
            }
            else if (IdentificationInfo.MediumBundle.Programs == null)
            {
                return "";
            }
            else
            {
                List<string> sl = new List<string>();

                foreach (VProgram vp in IdentificationInfo.MediumBundle.Programs)
                {
                    // The suffix is attached per entry, before the entries are joined.
                    sl.Add(vp.RunningTime.ToString() + suffix);
                }

                return sl.ToString_SeparatedBy<string>(separator, 0, true);
            }
        }

        /// <summary>
        /// A running time of 0 or below on any program counts as missing.
        /// </summary>
        public bool IsRunningTimeMissing()
        {
            if (IdentificationInfo == null)
            {
                return true;
            }
            else if (IdentificationInfo.MediumBundle == null)
            {
                return true;
            }
            else if (IdentificationInfo.MediumBundle.Programs == null)
            {
                return true;
            }
            else
            {
                foreach (VProgram vp in IdentificationInfo.MediumBundle.Programs)
                {
                    // Zero is treated as unknown, so it counts as missing along with negative
                    // values.
                    if (vp.RunningTime <= 0)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Genre names grouped per program. Inside a program, names are joined by
        /// internalSeparator; programs are joined by separator. For example, Drama and Comedy give
        /// "Drama, Comedy".
        /// </summary>
        public string GenreList(string separator, string suffix, string internalSeparator = ", ")
        {
            if (IdentificationInfo == null)
            {
                return "";
            }
            else if (IdentificationInfo.MediumBundle == null)
            {
                return "";
            }
            else if (IdentificationInfo.MediumBundle.Programs == null)
            {
                return "";
            }
            else
            {
                List<string> sl = new List<string>();

                foreach (VProgram vp in IdentificationInfo.MediumBundle.Programs)
                {
                    List<string> genres = new List<string>();

                    // Only each genre's Name is shown.
                    foreach (GenreInSomething p in vp.Genres)
                    {
                        genres.Add(p.Name);
                    }

                    // A program with no genres still adds an entry, built from an empty list.
                    sl.Add(genres.ToString_SeparatedBy<string>(internalSeparator, 0, true));
                }

                return sl.ToString_SeparatedBy<string>(separator, 0, true);
            }
        }

        /// <summary>
        /// Missing when any program has an empty genre collection, or when the chain is broken.
        /// </summary>
        public bool IsGenreMissing()
        {
            if (IdentificationInfo == null)
            {
                return true;
            }
            else if (IdentificationInfo.MediumBundle == null)
            {
                return true;
            }
            else if (IdentificationInfo.MediumBundle.Programs == null)
            {
                return true;
            }
            else
            {
                foreach (VProgram vp in IdentificationInfo.MediumBundle.Programs)
                {
                    // Genres must be non-null here, since their Count is read directly.
                    if (vp.Genres.Count <= 0)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// For each program, adds an "Actors: ..." entry and then a "Director: ..." entry. Both
        /// kinds of entry go into one outer list, so the separator also falls between the actors
        /// and directors of the same program.
        /// </summary>
        public string ParticipantList(string separator, string suffix, string internalSeparator = ", ", bool useInternalPrefix = true)
        {
            if (IdentificationInfo == null)
            {
                return "";
            }
            else if (IdentificationInfo.MediumBundle == null)
            {
                return "";
            }
            else if (IdentificationInfo.MediumBundle.Programs == null)
            {
                return "";
            }
            else
            {
                List<string> sl = new List<string>();

                foreach (VProgram vp in IdentificationInfo.MediumBundle.Programs)
                {
                    List<string> actors = new List<string>();

                    // Two passes over the same participant list: the first keeps actors only, and
                    // the second keeps directors only.
                    foreach (ParticipantInSomething p in vp.Participants)
                    {
                        if (p.Kind == ParticipantKind.Actor)
                        {
                            actors.Add(p.Part.Display);
                        }
                    }
                    if (actors.Count > 0)
                    {
                        // Added only when at least one actor exists, so a program without actors
                        // adds no empty "Actors:" entry.
                        sl.Add("Actors: "+ actors.ToString_SeparatedBy<string>(internalSeparator, 0, true));
                    }

                    // A fresh list is needed so that the director pass does not include the actors
                    // collected above.
                    actors = new List<string>();

                    foreach (ParticipantInSomething p in vp.Participants)
                    {
                        if (p.Kind == ParticipantKind.Director)
                        {
                            actors.Add(p.Part.Display);
                        }
                    }
                    if (actors.Count > 0)
                    {
                        // Directors use the singular label even when several are listed.
                        sl.Add("Director: " + actors.ToString_SeparatedBy<string>(internalSeparator, 0, true));
                    }
                }

                return sl.ToString_SeparatedBy<string>(separator, 0, true);
            }
        }

        /// <summary>
        /// Missing only when a program has no participants at all. A program with participants of
        /// any kind, even neither actors nor directors, passes.
        /// </summary>
        public bool IsParticipantMissing()
        {
            if (IdentificationInfo == null)
            {
                return true;
            }
            else if (IdentificationInfo.MediumBundle == null)
            {
                return true;
            }
            else if (IdentificationInfo.MediumBundle.Programs == null)
            {
                return true;
            }
            else
            {
                foreach (VProgram vp in IdentificationInfo.MediumBundle.Programs)
                {

                    // Participants must be non-null here, since their Count is read directly.
                    if (vp.Participants.Count <= 0)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Plot summaries in bundle order. A positive limit shortens each one through the
        /// TruncateAtWord extension.
        /// </summary>
        public string PlotSummaryList(string separator, int limit = 0)
        {
            if (IdentificationInfo == null)
            {
                return "";
            }
            else if (IdentificationInfo.MediumBundle == null)
            {
                return "";
            }
            else if (IdentificationInfo.MediumBundle.Programs == null)
            {
                return "";
            }
            else
            {
                List<string> sl = new List<string>();

                foreach (VProgram vp in IdentificationInfo.MediumBundle.Programs)
                {
                    // A limit of 0, the default, or a negative limit leaves each summary at full
                    // length.
                    if (limit > 0)
                    {
                        sl.Add(vp.PlotSummary.TruncateAtWord(limit, true));
                    }
                    else
                    {
                        sl.Add(vp.PlotSummary);
                    }
                }

                return sl.ToString_SeparatedBy<string>(separator, 0, true);
            }
        }

        /// <summary>
        /// Missing when any plot summary is null or empty by the extension test, or when the chain
        /// is broken.
        /// </summary>
        public bool IsPlotSummaryMissing()
        {
            if (IdentificationInfo == null)
            {
                return true;
            }
            else if (IdentificationInfo.MediumBundle == null)
            {
                return true;
            }
            else if (IdentificationInfo.MediumBundle.Programs == null)
            {
                return true;
            }
            else
            {
                foreach (VProgram vp in IdentificationInfo.MediumBundle.Programs)
                {
                    if (vp.PlotSummary.IsNullOrReallyEmpty())
                    {
                        return true;
                    }
                }
                return false;
            }
        }


        /// <summary>
        /// Worst defect grade, checked in a fixed order: 2 for plot, running time, art, series
        /// title or program title; 1 for aspect ratio, release date, genre or participants; 0 when
        /// all are present. The first check that fails decides the result.
        /// </summary>
        public int DefectLevel
        {
            get
            {
                // A missing IdentificationInfo makes this first check true, so an unidentified
                // item always grades 2.
                if (IsPlotSummaryMissing())
                {
                    return 2;
                }
                else if (IsRunningTimeMissing())
                {
                    return 2;
                }
                else if (ArtMD5.IsNullOrReallyEmpty())
                {
                    // ArtMD5 returns an empty string for a broken chain, so the art check also
                    // treats that case as a severe defect.
                    return 2;
                }
                else if (IsSeriesTitleDisplayMissing())
                {
                    return 2;
                }
                else if (IsProgramTitleDisplayMissing())
                {
                    return 2;
                }
                else if (IsAspectRatioMissing())
                {
                    // Grade 1 is reached only when all five severe checks have passed.
                    return 1;
                }
                else if (IsReleaseDateMissing())
                {
                    return 1;
                }
                else if (IsGenreMissing())
                {
                    return 1;
                }
                else if (IsParticipantMissing())
                {
                    return 1;
                }
                else
                {
                    // Reached only when every check passes.
                    return 0;
                }
            }
        }

        /// <summary>
        /// Lists the label of every defect found, not only the worst, in the same order as
        /// DefectLevel. An item with no defects gives an empty join.
        /// </summary>
        public string DefectDescription(string separator)
        {
            List<string> defects = new List<string>();

            if (IsPlotSummaryMissing())
            {
                defects.Add("Plot");
            }
            if (IsRunningTimeMissing())
            {
                defects.Add("Running Time");
            }
            if (ArtMD5.IsNullOrReallyEmpty())
            {
                defects.Add("Art");
            }
            if (IsSeriesTitleDisplayMissing())
            {
                defects.Add("Series Title");
            }
            if (IsProgramTitleDisplayMissing())
            {
                defects.Add("Program Title");
            }
            if (IsAspectRatioMissing())
            {
                defects.Add("Aspect Ratio");
            }
            if (IsReleaseDateMissing())
            {
                defects.Add("Release / Air Date");
            }
            if (IsGenreMissing())
            {
                defects.Add("Genre");
            }
            if (IsParticipantMissing())
            {
                defects.Add("Participant");
            }

            // For example, missing art and genre with ", " give "Art, Genre".
            return defects.ToString_SeparatedBy<string>(separator, 0, true);
        }

        /// <summary>
        /// Maps DefectLevel to a row colour: white for 0, yellow for 1 and red for 2. A new brush
        /// is created on every call.
        /// </summary>
        public Brush DefectColor()
        {
            switch (DefectLevel)
            {
                case 0:
                    return new SolidColorBrush(System.Windows.Media.Colors.White);
                case 1:
                    return new SolidColorBrush(System.Windows.Media.Colors.Yellow);
                case 2:
                    return new SolidColorBrush(System.Windows.Media.Colors.Red);

                // DefectLevel only returns 0, 1 or 2, so this fallback repeats the no-defect
                // colour.
                default:
                    return new SolidColorBrush(System.Windows.Media.Colors.White);
            }
        }
        
        /// <summary>
        /// Always 1, whatever the item's content.
        /// </summary>
        public int AlternationIndex
        {
            get
            {
                return 1;
            }
        }

        #endregion

        #region Constructor / Destructor

        /// <summary>
        /// Takes all three parts at once. Null identification or destination is accepted, and the
        /// getters then fall back to their empty results.
        /// </summary>
        public ImportInformation(SourceInformation sourceInfo, IdentificationInformation identificationInfo, DestinationInformation destinationInfo)
        {
            SourceInfo = sourceInfo;
            IdentificationInfo = identificationInfo;
            DestinationInfo = destinationInfo;
        }

        /// <summary>
        /// Source-only form. Identification and destination stay null until they are set through
        /// their public setters, and the members that do not check for null need that done first.
        /// </summary>
        public ImportInformation(SourceInformation sourceInfo)
        {
            SourceInfo = sourceInfo;
        }
        #endregion
    }
}
