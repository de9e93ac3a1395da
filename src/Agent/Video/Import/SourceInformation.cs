/*
 * Describes a video source to import: either a ready optical drive, or an existing file whose
 * extension marks it as a DVD or Blu-ray image or as a plain video file. The constructor assigns
 * Source once, and that setter resets every derived field and then probes the source. For discs it
 * collects disc identifiers, region and volume label, title metadata and the sector range; for
 * files it takes the size and lets a file-name deduction fill the title, TV and year fields. The
 * deduced values are also writable, and their setters raise PropertyChanged, while probing writes
 * the fields directly without events. A source that cannot be used leaves Source null, and the
 * constructor then throws.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.ServiceModel;
using System.Text.RegularExpressions;
using Alvotor.Win32.OpticalDrive;
using Alvotor.DirectX.Utilities;
using Alvotor.Utilities.MediaIDServices.BD;
using Alvotor.Utilities.MediaIDServices.DeductionTools;
using EltaTo.IWS.VideoMetadata.Database.Data.Base;
using EltaTo.Media.Video;
using EltaTo.Media.Generic;
using EltaTo.AMS.ClientTools.CybevanServerMgmtSvc;

namespace EltaTo.AMS.ClientTools.Agent.Video.Import
{
	public class SourceInformation : INotifyPropertyChanged
    {
        #region Private Properties

        private Object _source = null;
        public Object Source
        {
            get { return this._source; }
            private set
            {
                // Clearing first means a value that fails the checks below leaves no data from an
                // earlier source behind. IDs is rebuilt empty on its next access.
                this._source = null;
                this._ids = null;
                this._kind = MediumKind.Unknown;
                this._possibleTitle = "";
                this._regionIds = "";
                this._volumeLabel = "";
                this._firstSector = 0;
                this._lastSector = 0;
                this._lengthInBytes = 0;
                this._deducedTitle = "";
                this._deducedIsTV = false;
                this._deducedMovieYear = 0;
                this._deducedTVSeason = 0;
                this._deducedTVEpisode_First = 0;
                this._deducedTVEpisode_Last = 0;
                // A drive whose media is not ready is treated the same as an unusable source.
                if (value != null && value is DriveInfo && ((DriveInfo)value).IsReady)
                {
                    this._source = value;
                    this._type = SourceType.Disc;

                    // The DVD check and the Blu-ray check both run, so if both report true the
                    // Blu-ray kind, set second, wins. A ready drive matching neither keeps
                    // MediumKind.Unknown but still gets its sector range below.
                    if (Alvotor.Win32.OpticalDrive.DiscID.FusionIDv1.IsDVD(this.Drive.Name))
                    {
                        this._kind = MediumKind.Dvd;
                        // Each identifier is fetched in its own try block, so one failing method
                        // does not stop the others. Empty results are not added.
                        try
                        {
                            string mDvdID = MicrosoftDVDID.Fetch(this.Drive.Name);
                            if (!String.IsNullOrEmpty(mDvdID))
                            {
                                this.AddID(new BaseIDRecord { Kind = DiscIDKind.Microsoft, Identifier = mDvdID });
                            }
                        }
                        catch
                        {
                            // Ignored
                        }
                        try
                        {
                            string dvdIDv1 = Alvotor.Win32.OpticalDrive.DiscID.FusionIDv1.DVD(this.Drive.Name);
                            if (!String.IsNullOrEmpty(dvdIDv1))
                            {
                                this.AddID(new BaseIDRecord { Kind = DiscIDKind.FusionIDv1, Identifier = dvdIDv1 });
                            }
                        }
                        catch
                        {
                            // Ignored
                        }
                        try
                        {
                            string dvdIDv3 = Alvotor.Win32.OpticalDrive.DiscID.FusionIDv3.DVD(this.Drive.Name);
                            if (!String.IsNullOrEmpty(dvdIDv3))
                            {
                                this.AddID(new BaseIDRecord { Kind = DiscIDKind.FusionIDv3, Identifier = dvdIDv3 });
                            }
                        }
                        catch
                        {
                            // Ignored
                        }
                        // These two calls are not inside a try block, so an exception from them
                        // leaves the setter and the constructor.
                        this._regionIds = RegionTool.DVD_DescribeRegions(RegionTool.DVD_PermittedRegionMask(this.Drive.Name));
                        this._volumeLabel = this.Drive.VolumeLabel;
                    }
                    if (Alvotor.Win32.OpticalDrive.DiscID.FusionIDv1.IsBD(this.Drive.Name))
                    {
                        this._kind = MediumKind.BluRay;
                        // A 4K disc first passes the Blu-ray check, so UHD overrides the BluRay
                        // kind just set.
                        if (Alvotor.Win32.OpticalDrive.DiscID.FusionIDv1.IsBD4K(this.Drive.Name))
                        {
                            this._kind = MediumKind.UHD;
                        }
                        try
                        {
                            string bdIDv1 = Alvotor.Win32.OpticalDrive.DiscID.FusionIDv1.BD(this.Drive.Name);
                            if (!String.IsNullOrEmpty(bdIDv1))
                            {
                                this.AddID(new BaseIDRecord { Kind = DiscIDKind.FusionIDv1, Identifier = bdIDv1 });
                            }
                        }
                        catch
                        {
                            // Ignored
                        }
                        try
                        {
                            string bdIDv3 = Alvotor.Win32.OpticalDrive.DiscID.FusionIDv3.BD(this.Drive.Name);
                            if (!String.IsNullOrEmpty(bdIDv3))
                            {
                                this.AddID(new BaseIDRecord { Kind = DiscIDKind.FusionIDv3, Identifier = bdIDv3 });
                            }
                        }
                        catch
                        {
                            // Ignored
                        }
                        try
                        {
                            // Uses the public setter, which raises no event. If the lookup fails,
                            // the title stays empty.
                            this.PossibleTitle = BDMetadataTool.GetTitle(Drive.Name);
                        }
                        catch
                        {
                            // Ignored
                        }
                        this._volumeLabel = this.Drive.VolumeLabel;
                    }
                    using (SafeOpticalDriveHandle myFileHandle = OpticalDriveTool.Open(Drive.Name, true, true))
                    {
                        // Writes straight into the backing fields through out parameters.
                        OpticalDriveTool.GetSectorRange(myFileHandle, out this._firstSector, out this._lastSector);
                        this._lengthInBytes = 0;
                        if (this.LastSector > this.FirstSector)
                        {
                            // Counts 2048 bytes per sector. For example, sectors 0 to 1000 give
                            // 1000 × 2048 = 2,048,000 bytes; a last sector that is not above the
                            // first leaves the length at 0.
                            this._lengthInBytes = (this.LastSector - this.FirstSector) * 2048;
                        }
                    }
                }
                else if (value != null && value is FileInfo && ((FileInfo)value).Exists)
                {
                    this._source = value;
                    this._kind = MediumKind.File;
                    this._type = SourceType.File;
                    // The extension comparison ignores case, so "movie.iso" and "MOVIE.ISO" both
                    // count as a DVD image. Any other extension stays a plain File.
                    if (File.Extension.Equals(".ISO", StringComparison.OrdinalIgnoreCase))
                    {
                        this._kind = MediumKind.Dvd;
                        this._type = SourceType.Image;
                    }
                    if (File.Extension.Equals(".UDF", StringComparison.OrdinalIgnoreCase))
                    {
                        this._kind = MediumKind.BluRay;
                        this._type = SourceType.Image;
                        // An image larger than 50 GiB (53,687,091,200 bytes) is classed as UHD,
                        // otherwise as BluRay.
                        if (((FileInfo)value).Length > 50L * 1024 * 1024 * 1024)
                        {
                            this._kind = MediumKind.UHD;
                        }
                    }
                    // Uses the file size instead of a sector range, so FirstSector and LastSector
                    // stay 0 for files.
                    this._lengthInBytes = this.File.Length;
                    if (this.Source != null && this.Source is FileInfo)
                    {
                        // Passes the name without folder or extension, so "C:\Video\Example.mkv"
                        // hands over "Example". The results go into the fields through out
                        // parameters and raise no PropertyChanged.
                        DeductionTool_ForFiles.Deduce_FromFileName(Path.GetFileNameWithoutExtension((this.Source as FileInfo).FullName), out this._deducedTitle, out this._deducedIsTV, out this._deducedMovieYear, out this._deducedTVSeason, out this._deducedTVEpisode_First, out this._deducedTVEpisode_Last);
                    }
                }
            }
        }
        /// <summary>
        /// Null unless the source is a drive. File below is null unless the source is a file, so at
        /// most one of the two is set.
        /// </summary>
        public DriveInfo Drive
        {
            get { return this.Source as DriveInfo; }
        }
        public FileInfo File
        {
            get { return this.Source as FileInfo; }
        }

        private SourceType _type;
        public SourceType Type
        {
            get { return this._type; }
        }

        private List<BaseIDRecord> _ids = null;
        /// <summary>
        /// Created on demand, so callers always get a list. It is empty for files and for discs
        /// where every identifier lookup failed.
        /// </summary>
        public List<BaseIDRecord> IDs
        {
            get
            {
                if (this._ids == null)
                {
                    this._ids = new List<BaseIDRecord>();
                }
                return this._ids;
            }
        }
        private void AddID(BaseIDRecord id)
        {
            if (id == null)
            {
                return;
            }
            this.IDs.Add(id);
        }

        private string _possibleTitle = "";
        public string PossibleTitle
        {
            get { return this._possibleTitle; }
            set { this._possibleTitle = value; }
        }
        public List<string> PossibleTitleKeywords
        {
            get
            {
                List<string> kw = new List<string>();
                if (string.IsNullOrEmpty(this.PossibleTitle))
                {
                    return kw;
                }
                string strSeparatorChar = " ,";
                char strDelimiter = '"';
                // Splits the title like a CSV row: a space or comma separates fields, double
                // quotes enclose fields that contain them, and a doubled quote stands for one
                // quote. Example: "Star Wars" IV,1977 gives Star Wars, IV and 1977. Empty fields
                // from repeated separators or from the final end-of-text match are dropped. The
                // regex is built again on every read.
                Regex regCSVParser = new Regex(String.Format("((?<field>[^\\r\\n{1}{0}]*)|[{1}](?<field>([^{1}]|[{1}][{1}])*)[{1}])([{0}]|(?<rowbreak>\\r\\n|\\n|$))", strSeparatorChar, strDelimiter));
                foreach (Match match in regCSVParser.Matches(this.PossibleTitle))
                {
                    string field = match.Result("${field}").Replace("\"\"", "\"").Trim();
                    if (field != string.Empty)
                    {
                        kw.Add(field);
                    }
                }
                return kw;
            }
        }
        private MediumKind _kind = MediumKind.Unknown;
        public MediumKind Kind
        {
            get { return this._kind; }
        }

        private string _regionIds = "";
        public string RegionIds
        {
            get { return this._regionIds; }
        }

        private string _volumeLabel = "";
        public string VolumeLabel
        {
            get { return this._volumeLabel; }
        }

        private long _firstSector;
        public long FirstSector
        {
            get { return this._firstSector; }
        }
        private long _lastSector;
        public long LastSector
        {
            get { return this._lastSector; }
        }

        private long _lengthInBytes;
        /// <summary>
        /// For discs this comes from the sector range and for files from the file size. It stays 0
        /// for a disc whose range is empty.
        /// </summary>
        public long LengthInBytes
        {
            get { return this._lengthInBytes; }
        }

        private string _deducedTitle = "";
        public string DeducedTitle
        {
            get { return this._deducedTitle; }
            // Each Deduced setter raises PropertyChanged with its own property name, even when the
            // value is unchanged. Probing in Source bypasses these setters.
            set
            {
                this._deducedTitle = value;
                this.NotifyOnPropertyChanged("DeducedTitle");
            }
        }
        private bool _deducedIsTV = false;
        public bool DeducedIsTV
        {
            get { return this._deducedIsTV; }
            set
            {
                this._deducedIsTV = value;
                this.NotifyOnPropertyChanged("DeducedIsTV");
            }
        }
        private int _deducedMovieYear = 0;
        public int DeducedMovieYear
        {
            get { return this._deducedMovieYear; }
            set
            {
                this._deducedMovieYear = value;
                this.NotifyOnPropertyChanged("DeducedMovieYear");
            }
        }
        private int _deducedTVSeason = 0;
        public int DeducedTVSeason
        {
            get { return this._deducedTVSeason; }
            set
            {
                this._deducedTVSeason = value;
                this.NotifyOnPropertyChanged("DeducedTVSeason");
            }
        }
        private int _deducedTVEpisode_First = 0;
        public int DeducedTVEpisode_First
        {
            get { return this._deducedTVEpisode_First; }
            set
            {
                this._deducedTVEpisode_First = value;
                this.NotifyOnPropertyChanged("DeducedTVEpisode_First");
            }
        }
        private int _deducedTVEpisode_Last = 0;
        public int DeducedTVEpisode_Last
        {
            get { return this._deducedTVEpisode_Last; }
            set
            {
                this._deducedTVEpisode_Last = value;
                this.NotifyOnPropertyChanged("DeducedTVEpisode_Last");
            }
        }

        #region Private OnPropertyChanged Event

        /// <summary>
        /// Guards only the handler delegate, not the property values.
        /// </summary>
        protected object _eventLocker = new object();

        protected PropertyChangedEventHandler _onPropertyChanged;
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                lock (this._eventLocker)
                {
                    this._onPropertyChanged += value;
                }
            }
            remove
            {
                lock (this._eventLocker)
                {
                    // Removing null clears every handler at once.
                    if (value == null)
                    {
                        this._onPropertyChanged = null;
                    }
                    else
                    {
                        this._onPropertyChanged -= value;
                    }
                }
            }
        }
        protected virtual void NotifyOnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler localOnPropertyChanged;
            // The delegate is copied under the lock and invoked outside it, so a handler may add
            // or remove handlers without deadlocking.
            lock (this._eventLocker)
            {
                localOnPropertyChanged = this._onPropertyChanged;
            }
            if (localOnPropertyChanged != null)
            {
                localOnPropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        #endregion

        public SourceInformation(Object source)
        {
            // The setter ignores a null, a drive that is not ready, a missing file and any other
            // type, so checking Source afterwards catches all of these. Each case throws
            // ArgumentNullException, even for a non-null argument.
            this.Source = source;
            if (this.Source == null)
            {
                throw new ArgumentNullException("Source");
            }
        }
    }
}
