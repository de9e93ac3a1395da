// Stand-in for the AMS management server (see AmsServer.cs): the editor contract.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.ServiceModel;
using EltaTo.AMS.ClientTools.CybevanServerMgmtSvc;
using EltaTo.Media.Generic;
using EltaTo.Media.Video;
using EltaTo.Media.Video.Bookmarks;
using EltaTo.Storage;
using ICSharpCode.SharpZipLib.Zip;

namespace Stubs.AmsServer
{
    public partial class AmsService : IMgrVEditContract
    {
        #region Categories, genres, participants

        public void EditVCategory(string oldName, string newName)
        {
            lock (_lock)
                foreach (CategoryInSomething c in _programs.Values.SelectMany(p => p.Categories).Where(c => Same(c.Name, oldName)))
                    c.Name = newName;
        }

        public void DeleteVCategory(string name)
        {
            lock (_lock)
                foreach (VProgram p in _programs.Values)
                    p.Categories.RemoveAll(c => Same(c.Name, name));
        }

        public void EditVGenre(string oldName, string newName)
        {
            lock (_lock)
                foreach (GenreInSomething g in _programs.Values.SelectMany(p => p.Genres).Where(g => Same(g.Name, oldName)))
                    g.Name = newName;
        }

        public void DeleteVGenre(string name)
        {
            lock (_lock)
                foreach (VProgram p in _programs.Values)
                    p.Genres.RemoveAll(g => Same(g.Name, name));
        }

        public void EditVParticipant(string oldName, string newName)
        {
            lock (_lock)
                foreach (ParticipantInSomething i in _programs.Values.SelectMany(p => p.Participants).Where(i => Same(i.Part.Display, oldName)))
                    i.Part = new Participant(newName);
        }

        public void DeleteVParticipant(string name)
        {
            lock (_lock)
                foreach (VProgram p in _programs.Values)
                    p.Participants.RemoveAll(i => Same(i.Part.Display, name));
        }

        #endregion

        #region Series

        public VSeries AddVSeries(string artmd5, bool allowDelete, bool allowRefresh, long vdbid, string title, string titleDisplay, string description, string descriptionSource)
        {
            VSeries series = new VSeries(title ?? "", titleDisplay ?? "")
            {
                Guid = Guid.NewGuid(), ArtMD5 = artmd5 ?? "", AllowDelete = allowDelete, AllowRefresh = allowRefresh, VDBID = vdbid,
                Description = description ?? "", DescriptionSource = descriptionSource ?? ""
            };
            lock (_lock)
                _series.Add(series.Guid, series);
            return series;
        }

        public void EditVSeries(Guid[] guids, string artmd5, bool? allowDelete, bool? allowRefresh, long? vdbid, string title, string titleDisplay, string description, string descriptionSource)
        {
            lock (_lock)
            {
                foreach (VSeries s in guids.Select(SeriesOf).ToList())
                {
                    s.ArtMD5 = artmd5 ?? s.ArtMD5;
                    s.AllowDelete = allowDelete ?? s.AllowDelete;
                    s.AllowRefresh = allowRefresh ?? s.AllowRefresh;
                    s.VDBID = vdbid ?? s.VDBID;
                    s.Title = title ?? s.Title;
                    s.TitleDisplay = titleDisplay ?? s.TitleDisplay;
                    s.Description = description ?? s.Description;
                    s.DescriptionSource = descriptionSource ?? s.DescriptionSource;
                }
            }
        }

        /// <summary>
        /// Its programs stay, linked to no series.
        /// </summary>
        public void DeleteVSeries(Guid guid)
        {
            lock (_lock)
            {
                _series.Remove(SeriesOf(guid).Guid);
                foreach (VProgram p in _programs.Values.Where(p => p.Series == guid))
                    p.Series = Guid.Empty;
            }
        }

        /// <summary>
        /// Gives each program of the series (with moviesOnly, each with no season) a series of its
        /// own, titled like the program.
        /// </summary>
        public void ExpandSeries(Guid guid, bool moviesOnly)
        {
            lock (_lock)
            {
                SeriesOf(guid);
                foreach (VProgram p in _programs.Values.Where(p => p.Series == guid && (!moviesOnly || p.Season <= 0)).ToList())
                    GiveOwnSeries(p);
            }
        }

        public void ExpandProgramsToSeries(Guid[] guids)
        {
            lock (_lock)
                foreach (VProgram p in guids.Select(ProgramOf).ToList())
                    GiveOwnSeries(p);
        }

        private void GiveOwnSeries(VProgram program)
        {
            VSeries series = new VSeries(program.TitleSort, program.TitleDisplay) { Guid = Guid.NewGuid() };
            _series.Add(series.Guid, series);
            program.Series = series.Guid;
        }

        #endregion

        #region Programs

        /// <summary>
        /// Stores the program on the medium mediumGuid names, when it names one.
        /// </summary>
        public Guid AddVProgram(Guid mediumGuid, string artmd5, bool visible, bool allowDelete, bool allowRefresh, DateTime expires, long vdbid, string titleSort, string titleDisplay, string titleCutName, AspectRatio discAspectRatio, AspectRatio videoAspectRatio, AudienceRating audienceRating, AudienceRating audienceRatingUser, ReleaseDate releaseDate, int runningTime, bool threeD, double season, double episode, int starRating, string studio, string plot, string plotSummary, string plotSummarySource, string review, bool bonus, ZoomMode zoomMode, int zoomLevel, VBookmarkSet bookmarks, CategoryInSomething[] categories, GenreInSomething[] genres, ParticipantInSomething[] participants, Guid seriesGuid)
        {
            VProgram p = new VProgram
            {
                Guid = Guid.NewGuid(), ArtMD5 = artmd5 ?? "", Visible = visible, AllowDelete = allowDelete, AllowRefresh = allowRefresh, Expires = expires, VDBID = vdbid,
                TitleSort = titleSort ?? "", TitleDisplay = titleDisplay ?? "", TitleCutName = titleCutName ?? "",
                DiscAspectRatio = discAspectRatio, VideoAspectRatio = videoAspectRatio, AudienceRating = audienceRating, AudienceRatingUser = audienceRatingUser,
                ReleaseDate = releaseDate ?? new ReleaseDate(0, 0, 0), RunningTime = runningTime, ThreeD = threeD, Season = season, Episode = episode, StarRating = starRating,
                Studio = studio ?? "", Plot = plot ?? "", PlotSummary = plotSummary ?? "", PlotSummarySource = plotSummarySource ?? "", Review = review ?? "",
                Bonus = bonus, ZoomMode = zoomMode, ZoomLevel = zoomLevel, Bookmarks = bookmarks ?? new VBookmarkSet(),
                Categories = (categories ?? new CategoryInSomething[0]).ToList(), Genres = (genres ?? new GenreInSomething[0]).ToList(),
                Participants = (participants ?? new ParticipantInSomething[0]).ToList(), Series = seriesGuid
            };
            lock (_lock)
            {
                if (mediumGuid != Guid.Empty)
                    MediumOf(mediumGuid).Programs.Add(p.Guid);
                _programs.Add(p.Guid, p);
            }
            return p.Guid;
        }

        /// <summary>
        /// Applies each value that is not null to each listed program.
        /// </summary>
        public void EditVPrograms(Guid[] guids, string artmd5, DateTime? expires, bool? visible, bool? allowDelete, bool? allowRefresh, long? vdbid, string titleSort, string titleDisplay, string titleCutName, AspectRatio? discAspectRatio, AspectRatio? videoAspectRatio, AudienceRating? audienceRating, AudienceRating? audienceRatingUser, ReleaseDate releaseDate, int? runningTime, bool? threeD, double? season, double? episode, int? starRating, DateTime? lastPlayedOn, string studio, string plot, string plotSummary, string plotSummarySource, string review, bool? bonus, ZoomMode? zoomMode, int? zoomLevel, VBookmarkSet bookmarks, CategoryInSomething[] categories, GenreInSomething[] genres, ParticipantInSomething[] participants, Guid? seriesGuid)
        {
            lock (_lock)
            {
                foreach (VProgram p in guids.Select(ProgramOf).ToList())
                {
                    p.ArtMD5 = artmd5 ?? p.ArtMD5;
                    p.Expires = expires ?? p.Expires;
                    p.Visible = visible ?? p.Visible;
                    p.AllowDelete = allowDelete ?? p.AllowDelete;
                    p.AllowRefresh = allowRefresh ?? p.AllowRefresh;
                    p.VDBID = vdbid ?? p.VDBID;
                    p.TitleSort = titleSort ?? p.TitleSort;
                    p.TitleDisplay = titleDisplay ?? p.TitleDisplay;
                    p.TitleCutName = titleCutName ?? p.TitleCutName;
                    p.DiscAspectRatio = discAspectRatio ?? p.DiscAspectRatio;
                    p.VideoAspectRatio = videoAspectRatio ?? p.VideoAspectRatio;
                    p.AudienceRating = audienceRating ?? p.AudienceRating;
                    p.AudienceRatingUser = audienceRatingUser ?? p.AudienceRatingUser;
                    p.ReleaseDate = releaseDate ?? p.ReleaseDate;
                    p.RunningTime = runningTime ?? p.RunningTime;
                    p.ThreeD = threeD ?? p.ThreeD;
                    p.Season = season ?? p.Season;
                    p.Episode = episode ?? p.Episode;
                    p.StarRating = starRating ?? p.StarRating;
                    p.LastPlayedOn = lastPlayedOn ?? p.LastPlayedOn;
                    p.Studio = studio ?? p.Studio;
                    p.Plot = plot ?? p.Plot;
                    p.PlotSummary = plotSummary ?? p.PlotSummary;
                    p.PlotSummarySource = plotSummarySource ?? p.PlotSummarySource;
                    p.Review = review ?? p.Review;
                    p.Bonus = bonus ?? p.Bonus;
                    p.ZoomMode = zoomMode ?? p.ZoomMode;
                    p.ZoomLevel = zoomLevel ?? p.ZoomLevel;
                    p.Bookmarks = bookmarks ?? p.Bookmarks;
                    p.Categories = categories == null ? p.Categories : categories.ToList();
                    p.Genres = genres == null ? p.Genres : genres.ToList();
                    p.Participants = participants == null ? p.Participants : participants.ToList();
                    p.Series = seriesGuid ?? p.Series;
                }
            }
        }

        /// <summary>
        /// Removes the program and its place on its medium.
        /// </summary>
        public void DeleteVProgram(Guid guid)
        {
            lock (_lock)
            {
                _programs.Remove(ProgramOf(guid).Guid);
                foreach (VMedium m in _mediums.Values)
                    m.Programs.Remove(guid);
            }
        }

        public void AddVProgramBookmark(Guid guid, VBookmark bookmark, bool start)
        {
            lock (_lock)
            {
                VBookmarkSet set = ProgramOf(guid).Bookmarks;
                if (start)
                    set.Start = bookmark;
                else
                    set.Bookmarks.Add(bookmark);
            }
        }

        public void RemoveVProgramBookmark(Guid guid, Guid bookmarkId)
        {
            lock (_lock)
            {
                VBookmarkSet set = ProgramOf(guid).Bookmarks;
                set.Bookmarks.RemoveAll(b => b.Id == bookmarkId);
                if (set.Start != null && set.Start.Id == bookmarkId)
                    set.Start = null;
            }
        }

        public void ClearVProgramBookmarks(Guid guid)
        {
            lock (_lock)
                ProgramOf(guid).Bookmarks = new VBookmarkSet();
        }

        #endregion

        #region Mediums

        /// <summary>
        /// Registers a title an import has stored: reads the .amv bundle beside the media file,
        /// adds its medium, programs and series, and keeps each image of the .art zip for the
        /// cover art service.
        /// </summary>
        public void ImportVMedium(Guid storageLocation, string relativeLocation)
        {
            StorageLocation location;
            lock (_lock)
                location = _locations.FirstOrDefault(l => l.Guid == storageLocation);
            if (location == null)
                throw Unknown("storage location", storageLocation);
            string mediaPath = Path.GetFullPath(Path.Combine(location.Folder, relativeLocation));
            string basePath = Path.Combine(Path.GetDirectoryName(mediaPath), Path.GetFileNameWithoutExtension(mediaPath));
            if (!File.Exists(basePath + ".amv"))
                throw new FaultException("No metadata bundle for " + relativeLocation);

            VMediumBundle bundle;
            using (FileStream stream = File.OpenRead(basePath + ".amv"))
                bundle = (VMediumBundle)new DataContractSerializer(typeof(VMediumBundle)).ReadObject(stream);
            if (!bundle.IsValid())
                throw new FaultException("Invalid metadata bundle for " + relativeLocation);

            if (File.Exists(basePath + ".art"))
            {
                using (ZipFile zip = new ZipFile(basePath + ".art"))
                {
                    foreach (ZipEntry entry in zip)
                    {
                        MemoryStream jpeg = new MemoryStream();
                        zip.GetInputStream(entry).CopyTo(jpeg);
                        lock (_lock)
                            _art[Path.GetFileNameWithoutExtension(entry.Name)] = jpeg.ToArray();
                    }
                }
            }

            lock (_lock)
            {
                _mediums[bundle.Medium.Guid] = bundle.Medium;
                _mediaPaths[bundle.Medium.Guid] = mediaPath;
                foreach (VProgram p in bundle.Programs)
                    _programs[p.Guid] = p;
                foreach (VSeries s in bundle.Series)
                    _series[s.Guid] = s;
            }
        }

        public void EditVMediums(Guid[] guids, string artmd5, bool? allowDelete, bool? allowRefresh, long? vdbid, string title, string titleDisplay, MediumKind? kind, string regionIDs, int? discNumber, string discSide, int? discCount)
        {
            lock (_lock)
            {
                foreach (VMedium m in guids.Select(MediumOf).ToList())
                {
                    m.ArtMD5 = artmd5 ?? m.ArtMD5;
                    m.AllowDelete = allowDelete ?? m.AllowDelete;
                    m.AllowRefresh = allowRefresh ?? m.AllowRefresh;
                    m.VDBID = vdbid ?? m.VDBID;
                    m.Title = title ?? m.Title;
                    m.TitleDisplay = titleDisplay ?? m.TitleDisplay;
                    m.Kind = kind ?? m.Kind;
                    m.RegionIDs = regionIDs ?? m.RegionIDs;
                    m.DiscNumber = discNumber ?? m.DiscNumber;
                    m.DiscSide = discSide ?? m.DiscSide;
                    m.DiscCount = discCount ?? m.DiscCount;
                }
            }
        }

        /// <summary>
        /// Removes the medium and its programs.
        /// </summary>
        public void DeleteVMedium(Guid guid)
        {
            lock (_lock)
            {
                foreach (Guid program in MediumOf(guid).Programs)
                    _programs.Remove(program);
                _mediums.Remove(guid);
                _mediaPaths.Remove(guid);
            }
        }

        #endregion
    }
}
