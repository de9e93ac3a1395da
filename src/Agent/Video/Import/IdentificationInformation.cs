/*
 * Holds the metadata bundle chosen for a medium together with its cover-art images, which are kept
 * in memory under the lower-cased art hash. Setting the bundle or the art dictionary runs
 * TrimCoverArt. That drops art no medium, program or series refers to and lower-cases the keys
 * that remain, so HasCoverArt and GetCoverArt lower-case their argument to match. Every read and
 * write of the art dictionary goes through one lock object, and that lock is reentrant, so the
 * CoverArts getter locking again inside TrimCoverArt does not deadlock. Added art is copied into
 * new memory streams, and readers rewind a stream before using it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Windows.Media.Imaging;
using Alvotor.Win32.OpticalDrive;
using Alvotor.Utilities.Extensions;
using EltaTo.IWS.VideoMetadata.Database.Data.Base;
using EltaTo.Media.Video;
using EltaTo.Media.Generic;
using Alvotor.Utilities.MediaIDServices.DeductionTools;
using EltaTo.AMS.ClientTools.CybevanServerMgmtSvc;

namespace EltaTo.AMS.ClientTools.Agent.Video.Import
{
	public class IdentificationInformation
    {
        #region Private Properties

        /// <summary>
        /// Backing field, written only through MediumBundle so that each change re-trims the stored
        /// art.
        /// </summary>
        private VMediumBundle _mediumBundle = null;
        public VMediumBundle MediumBundle
        {
            get { return this._mediumBundle; }
            private set
            {
                this._mediumBundle = value;
                this.TrimCoverArt();
            }
        }

        private Dictionary<string, Stream> _coverArts = null;
        /// <summary>
        /// The getter creates an empty dictionary on demand, so code in this class never gets null
        /// from it, even after ClearCoverArt.
        /// </summary>
        protected Dictionary<string, Stream> CoverArts
        {
            get
            {
                lock (this._coverArtsLock)
                {
                    if (this._coverArts == null)
                    {
                        this._coverArts = new Dictionary<string, Stream>();
                    }
                    return this._coverArts;
                }
            }
            private set
            {
                lock (this._coverArtsLock)
                {
                    // A null value is stored as given, but the TrimCoverArt call that follows
                    // reads CoverArts, which replaces the null with an empty dictionary.
                    this._coverArts = value;
                    this.TrimCoverArt();
                }
            }
        }
        public Dictionary<string, Stream> CopyOfCoverArts
        {
            get
            {
                lock (this._coverArtsLock)
                {
                    // Each entry is copied into a fresh MemoryStream, so callers can read or
                    // dispose the copies without touching the stored streams. The source is
                    // rewound first because an earlier read may have left it at its end. Each copy
                    // is left at its end after CopyTo, so a reader must reset Position first.
                    Dictionary<string, Stream> copy = new Dictionary<string, Stream>();
                    foreach (string key in this.CoverArts.Keys)
                    {
                        MemoryStream artStream = new MemoryStream();
                        this.CoverArts[key].Position = 0;
                        this.CoverArts[key].CopyTo(artStream);
                        copy.Add(key, artStream);
                    }
                    return copy;
                }
            }
        }
        /// <summary>
        /// Keeps only art whose key matches, case-insensitively, the ArtMD5 of the medium, a
        /// program or a series, under the lower-case key that lookups use. Entries that share the
        /// same art keep one key.
        /// </summary>
        private void TrimCoverArt()
        {
            // Without a bundle there are no hashes to match against, so the art stays as it is.
            if (this.MediumBundle == null)
            {
                return;
            }
            lock (this._coverArtsLock)
            {
                if (this.CoverArts == null)
                {
                    return;
                }
                if (this.CoverArts.Count == 0)
                {
                    return;
                }
                // Built separately and swapped in at the end, because entries cannot be removed
                // from a dictionary while its keys are being enumerated.
                Dictionary<string, Stream> requiredArt = new Dictionary<string, Stream>();
                foreach (string key in this.CoverArts.Keys)
                {
                    // Example: a stored key "A1B2" matches a medium ArtMD5 of "a1b2", and the
                    // stream is kept under "a1b2".
                    if (this.MediumBundle.Medium != null && !String.IsNullOrEmpty(this.MediumBundle.Medium.ArtMD5) && this.MediumBundle.Medium.ArtMD5.Equals(key, StringComparison.OrdinalIgnoreCase))
                    {
                        requiredArt[key.ToLower()] = this.CoverArts[key];
                    }
                    // Each key is checked against every program and every series as well, and a
                    // match in any of them is enough to keep it.
                    foreach (VProgram program in this.MediumBundle.Programs)
                    {
                        if (!String.IsNullOrEmpty(program.ArtMD5) && program.ArtMD5.Equals(key, StringComparison.OrdinalIgnoreCase) && !requiredArt.ContainsKey(program.ArtMD5))
                        {
                            requiredArt[key.ToLower()] = this.CoverArts[key];
                        }
                    }
                    foreach (VSeries series in this.MediumBundle.Series)
                    {
                        if (!String.IsNullOrEmpty(series.ArtMD5) && series.ArtMD5.Equals(key, StringComparison.OrdinalIgnoreCase) && !requiredArt.ContainsKey(series.ArtMD5))
                        {
                            requiredArt[key.ToLower()] = this.CoverArts[key];
                        }
                    }
                }
                // Assigns the field rather than the CoverArts setter, because the setter would
                // call TrimCoverArt again.
                this._coverArts = requiredArt;
            }
        }

        private object _coverArtsLock = new object();

		private string _levelDescription = "";
        public string LevelDescription
        {
            get { return this._levelDescription; }
            private set { this._levelDescription = value; }
        }
        #endregion

        /// <summary>
        /// Throws ArgumentNullException also for a non-null bundle whose IsValid returns false.
        /// Both setters trim, so after construction the art holds only entries the bundle refers
        /// to, under lower-case keys, and a null coverArts ends up as an empty dictionary.
        /// </summary>
        public IdentificationInformation(VMediumBundle mediumBundle, Dictionary<string, Stream> coverArts, string levelDescription)
        {
            if (mediumBundle == null || mediumBundle.IsValid() == false)
            {
                throw new ArgumentNullException("mediumBundle");
            }
            this.MediumBundle = mediumBundle;
            this.CoverArts = coverArts;
            this.LevelDescription = levelDescription;
        }

        /// <summary>
        /// Returns false for a null or empty hash. The hash is lower-cased because every stored key
        /// is lower-case, so "ABC" and "abc" find the same entry.
        /// </summary>
        public bool HasCoverArt(string artMD5)
        {
            if (this.CoverArts == null)
            {
                return false;
            }
            if (String.IsNullOrEmpty(artMD5))
            {
                return false;
            }
            lock (this._coverArtsLock)
            {
                string key = artMD5.ToLower();
                return this.CoverArts.ContainsKey(key);
            }
        }
        public BitmapFrame GetCoverArt(string artMD5)
        {
            if (this.CoverArts == null)
            {
                return null;
            }
            if (String.IsNullOrEmpty(artMD5))
            {
                return null;
            }
            lock (this._coverArtsLock)
            {
                string key = artMD5.ToLower();
                if (this.CoverArts.ContainsKey(key) == false)
                {
                    return null;
                }
                // Rewinds because an earlier decode or copy leaves the stream at its end.
                this.CoverArts[key].Position = 0;
                try
                {
                    // OnLoad reads all pixel data during decoding, so the frame stays usable after
                    // the stream is replaced. If the stream is not a decodable JPEG the decoder
                    // throws, and the method then returns null.
                    JpegBitmapDecoder decoder = new JpegBitmapDecoder(this.CoverArts[key], BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);
                    return decoder.Frames[0];
                }
                catch
                {
                    // Ignored
                }
                return null;
            }
        }
        /// <summary>
        /// Returns null when there is no bundle or no medium. A medium without an ArtMD5 also gives
        /// null, through GetCoverArt's check for an empty hash.
        /// </summary>
        public BitmapFrame GetMediumCoverArt()
        {
            if (this.MediumBundle == null)
            {
                return null;
            }
            if (this.MediumBundle.Medium == null)
            {
                return null;
            }
            return GetCoverArt(this.MediumBundle.Medium.ArtMD5);
        }
        /// <summary>
        /// The caller's stream is copied from its start into a new MemoryStream, so the caller may
        /// dispose it afterwards. It must be seekable, because Position is reset. An existing entry
        /// under the same lower-cased key is replaced. The hash is not checked against the bundle,
        /// so ClearUnusedCoverArt removes the entry later if nothing refers to it.
        /// </summary>
        public void AddCoverArt(string artMD5, MemoryStream ms)
        {
            if (String.IsNullOrEmpty(artMD5))
            {
                return;
            }
            if (ms == null)
            {
                return;
            }
            string key = artMD5.ToLower();
            lock (this._coverArtsLock)
            {
                // Re-creates the dictionary after ClearCoverArt has set it to null.
                if (this._coverArts == null)
                {
                    this._coverArts = new Dictionary<string, Stream>();
                }
                MemoryStream temp = new MemoryStream();
                ms.Position = 0;
                ms.CopyTo(temp);
                if (this._coverArts.ContainsKey(key)) {
                    this._coverArts[key] = temp;
                }
                else
                {
                    this._coverArts.Add(key, temp);
                }
            }
        }
        /// <summary>
        /// Same as the MemoryStream overload. The file data is copied into memory before the method
        /// returns, so the entry stays valid after the FileStream is closed.
        /// </summary>
        public void AddCoverArt(string artMD5, FileStream fs)
        {
            if (String.IsNullOrEmpty(artMD5))
            {
                return;
            }
            if (fs == null)
            {
                return;
            }
            string key = artMD5.ToLower();
            lock (this._coverArtsLock)
            {
                if (this._coverArts == null)
                {
                    this._coverArts = new Dictionary<string, Stream>();
                }
                MemoryStream temp = new MemoryStream();
                fs.Position = 0;
                fs.CopyTo(temp);
                if (this._coverArts.ContainsKey(key))
                {
                    this._coverArts[key] = temp;
                }
                else
                {
                    this._coverArts.Add(key, temp);
                }
            }
        }
        public void AddCoverArt(string artMD5, FileInfo file)
        {
            if (String.IsNullOrEmpty(artMD5))
            {
                return;
            }
            if (file == null)
            {
                return;
            }
            // A file that ReallyExists rejects adds nothing and raises no error.
            if (file.ReallyExists() == false)
            {
                return;
            }
            // Opens the file read-only and lets the FileStream overload copy it. The using block
            // closes the file once the data is in memory.
            using (FileStream fs = new FileStream(file.FullName, FileMode.Open, FileAccess.Read))
            {
                this.AddCoverArt(artMD5, fs);
            }
        }
        /// <summary>
        /// Drops all art. The next access through CoverArts or AddCoverArt starts again from an
        /// empty dictionary.
        /// </summary>
        public void ClearCoverArt()
        {
            lock (this._coverArtsLock)
            {
                this._coverArts = null;
            }
        }
        /// <summary>
        /// Unlike TrimCoverArt, this removes entries in place and leaves their keys unchanged. It
        /// reads MediumBundle.Medium.ArtMD5 directly, so the bundle must have a Medium.
        /// </summary>
        public void ClearUnusedCoverArt()
        {
            lock (this._coverArtsLock)
            {
                // Enumerates a snapshot list of the keys, because removing entries while
                // enumerating the dictionary's own Keys would throw.
                foreach (string key in this.CoverArts.Keys.ToList())
                {
                    bool required = false;
					// The static String.Equals accepts null, so a medium, program or series
					// without a hash matches no key.
					if (String.Equals(this.MediumBundle.Medium.ArtMD5, key, StringComparison.OrdinalIgnoreCase))
                    {
                        required = true;
                    }
					foreach (VProgram program in this.MediumBundle.Programs)
                    {
						if (String.Equals(program.ArtMD5, key, StringComparison.OrdinalIgnoreCase))
                        {
                            required = true;
                        }
                    }
                    foreach (VSeries series in this.MediumBundle.Series)
                    {
						if (String.Equals(series.ArtMD5, key, StringComparison.OrdinalIgnoreCase))
                        {
                            required = true;
                        }
                    }
                    if (!required)
                    {
                        this._coverArts.Remove(key);
                    }
                }
            }
        }
    }
}
