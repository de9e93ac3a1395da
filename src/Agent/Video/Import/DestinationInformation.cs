/*
 * Describes where one imported medium is stored: a base folder, a per-title subfolder, a file
 * name, a kind and an extension. From these it derives absolute paths for the media, cover art and
 * metadata files, and each path also has a "$$"-prefixed temporary form. One BuildFilenames
 * overload must run before the file getters are used, because they throw while the name is empty.
 * The title overload picks a subfolder that does not exist yet, while the file overload adopts an
 * existing file's location. GetMediaPartialPath gives the media path relative to the base folder,
 * and CleanUp removes the subfolder once no files remain in it.
 */
using System;
using System.Linq;
using System.IO;

using Alvotor.Utilities.Extensions;

using EltaTo.AMS;
using EltaTo.Storage;
using EltaTo.Media.Generic;


namespace EltaTo.AMS.ClientTools.Agent.Video.Import
{
    public class DestinationInformation
    {
        private StorageLocation _location;
        private string _folder;
        /// <summary>
        /// Starts as the empty Guid's text, so GetMediaFolder passes its checks even before a
        /// BuildFilenames call replaces it.
        /// </summary>
        private string _targetSubfolder = Guid.Empty.ToString();
        /// <summary>
        /// Chooses the extension in the getters below; kinds other than Iso, Udf, OpticalUdf and
        /// File get no media path.
        /// </summary>
        private MediumKind _targetKind;
        private string _targetName;
        private string _targetExtension;
        private bool _deleteSourceAfterTransfer = false;

        public StorageLocation Location
        {
            get { return _location; }
            private set { _location = value; }
        }

        public string Folder
        {
            get { return _folder; }
            private set { _folder = value; }
        }

        public string TargetSubfolder
        {
            get { return _targetSubfolder; }
            private set { _targetSubfolder = value; }
        }

        public MediumKind TargetKind
        {
            get { return _targetKind; }
           private set { _targetKind = value; }
        }

        public string TargetName
        {
            get { return _targetName; }
            private set { _targetName = value; }
        }

        public string TargetExtension
        {
            get { return _targetExtension; }
            private set { _targetExtension = value; }
        }

        /// <summary>
        /// Joins Folder with TargetSubfolder, the directory that holds all three files of the
        /// medium; it does not check that the directory exists.
        /// </summary>
        public DirectoryInfo GetMediaFolder()
        {
            if (string.IsNullOrEmpty(Folder))
                throw new Exception("Folder not defined");

            if (string.IsNullOrEmpty(TargetSubfolder))
                throw new Exception("Target subfolder not defined");

            return new DirectoryInfo(Path.Combine(Folder, TargetSubfolder));
        }

        /// <summary>
        /// Builds Folder, TargetSubfolder and TargetName plus an extension chosen by TargetKind,
        /// with "$$" before the name for the temporary form. For Folder "D:\Media", subfolder and
        /// name "Movie" and kind Iso, it gives D:\Media\Movie\Movie.iso, or
        /// D:\Media\Movie\$$Movie.iso when temporary is true. Any other kind returns null rather
        /// than a file.
        /// </summary>
        public FileInfo GetMediaFile(bool temporary = false)
        {
            if (string.IsNullOrEmpty(Folder))
                throw new Exception("Folder not defined");

            if (string.IsNullOrEmpty(TargetSubfolder))
                throw new Exception("Target subfolder not defined");

            if (string.IsNullOrEmpty(TargetName))
                throw new Exception("Target name not defined");

            switch (TargetKind)
            {
                case MediumKind.Iso:
                    {
                        if (temporary)
                            return new FileInfo(Path.Combine(Folder, TargetSubfolder, "$$" + TargetName + ".iso"));

                        return new FileInfo(Path.Combine(Folder, TargetSubfolder, TargetName + ".iso"));
                    }
                // Both UDF kinds share the .udf extension.
                case MediumKind.Udf:
                case MediumKind.OpticalUdf:
                    {
                        if (temporary)
                            return new FileInfo(Path.Combine(Folder, TargetSubfolder, "$$" + TargetName + ".udf"));

                        return new FileInfo(Path.Combine(Folder, TargetSubfolder, TargetName + ".udf"));
                    }
                case MediumKind.File:
                    {
                        // Only the File kind uses TargetExtension, and only the title overload of
                        // BuildFilenames or the file overload sets it.
                        if (string.IsNullOrEmpty(TargetExtension))
                            throw new Exception("Target extension not defined");

                        if (temporary)
                            return new FileInfo(Path.Combine(Folder, TargetSubfolder, "$$" + TargetName + "." + TargetExtension));

                        return new FileInfo(Path.Combine(Folder, TargetSubfolder, TargetName + "." + TargetExtension));
                    }
                default:
                    {
                        return null;
                    }
            }
        }

        /// <summary>
        /// Names the same file as GetMediaFile(false), but relative to Folder and joined with '/',
        /// for example "Movie/Movie.iso". DoWork passes this path to the import service together
        /// with the location Guid. Unknown kinds give an empty string rather than null.
        /// </summary>
        public String GetMediaPartialPath()
        {
            if (string.IsNullOrEmpty(Folder))
                throw new Exception("Folder not defined");

            if (string.IsNullOrEmpty(TargetSubfolder))
                throw new Exception("Target subfolder not defined");

            if (string.IsNullOrEmpty(TargetName))
                throw new Exception("Target name not defined");

            switch (TargetKind)
            {
                case MediumKind.Iso:
                    {
                        // Use '/' rather than Path.DirectorySeparatorChar for file separator.
                        return (TargetSubfolder + "/" + TargetName + ".iso");
                    }
                case MediumKind.Udf:
                    {
                        // Use '/' rather than Path.DirectorySeparatorChar for file separator.
                        return (TargetSubfolder + "/" + TargetName + ".udf");
                    }
                case MediumKind.OpticalUdf:
                    {
                        // Use '/' rather than Path.DirectorySeparatorChar for file separator.
                        return (TargetSubfolder + "/" + TargetName + ".udf");
                    }
                case MediumKind.File:
                    {
                        if (string.IsNullOrEmpty(TargetExtension))
                            throw new Exception("Target extension not defined");

                        // Use '/' rather than Path.DirectorySeparatorChar for file separator.
                        return (TargetSubfolder + "/" + TargetName + "." + TargetExtension);
                    }
                default:
                    {
                        return "";
                    }
            }
        }

        /// <summary>
        /// Cover art sits beside the media file under the same name with the .art extension; DoWork
        /// writes it as a zip archive.
        /// </summary>
        public FileInfo GetCoverArtFile(bool temporary = false)
        {
            if (string.IsNullOrEmpty(Folder))
                throw new Exception("Folder not defined");

            if (string.IsNullOrEmpty(TargetSubfolder))
                throw new Exception("Target subfolder not defined");

            if (string.IsNullOrEmpty(TargetName))
                throw new Exception("Target name not defined");

            if (temporary)
                return new FileInfo(Path.Combine(Folder, TargetSubfolder, "$$" + TargetName + ".art"));

            return new FileInfo(Path.Combine(Folder, TargetSubfolder, TargetName + ".art"));
        }

        /// <summary>
        /// The metadata file uses the .amv extension and the same name and "$$" temporary form as
        /// the media file.
        /// </summary>
        public FileInfo GetMetadataFile(bool temporary = false)
        {
            if (string.IsNullOrEmpty(Folder))
                throw new Exception("Folder not defined");

            if (string.IsNullOrEmpty(TargetSubfolder))
                throw new Exception("Target subfolder not defined");

            if (string.IsNullOrEmpty(TargetName))
                throw new Exception("Target name not defined");

            if (temporary)
                return new FileInfo(Path.Combine(Folder, TargetSubfolder, "$$" + TargetName + ".amv"));

            return new FileInfo(Path.Combine(Folder, TargetSubfolder, TargetName + ".amv"));
        }

        public bool DeleteSourceAfterTransfer
        {
            get { return _deleteSourceAfterTransfer; }
            set { _deleteSourceAfterTransfer = value; }
        }

        /// <summary>
        /// Only the base folder is checked; a null storageLocation is accepted, and DoWork then
        /// skips the server import.
        /// </summary>
        public DestinationInformation(StorageLocation storageLocation, string storagePath)
        {
            if (string.IsNullOrEmpty(storagePath))
                throw new ArgumentNullException("storagePath");

            Location = storageLocation;

            Folder = storagePath;
        }

        /// <summary>
        /// Prepares names for a new import. Each character that is not a word character or a hyphen
        /// becomes "_", and then runs of "_" collapse into one, so "My Movie: Part 1" becomes
        /// "My_Movie_Part_1". An empty title falls back to the empty Guid's text. The extension is
        /// taken from mediaFile only for the File kind, which therefore needs a non-null file.
        /// </summary>
        public void BuildFilenames(string title, MediumKind kind, FileInfo mediaFile)
        {
            if (string.IsNullOrEmpty(title))
                title = Guid.Empty.ToString();

            TargetKind = kind;

            if (kind == MediumKind.File)
            {
                if (mediaFile == null)
                    throw new ArgumentNullException("mediaFile");

                TargetExtension = mediaFile.ExtensionWithoutDot();
            }

            TargetName = title;

            // Replace any characters not alphanumeric, hyphen, or underscore with an underscore.
            TargetName = System.Text.RegularExpressions.Regex.Replace(TargetName, @"[^\w-]", "_");

            // Replace any multiple underscores with a single underscore.
            TargetName = System.Text.RegularExpressions.Regex.Replace(TargetName, @"_+", "_");

			// The subfolder starts as the sanitised name. If that directory already exists, a
			// counter is appended with no separator, trying "My_Movie_Part_12", then
			// "My_Movie_Part_13" and so on until a free name is found, so an existing folder is
			// never reused.
			TargetSubfolder = TargetName;

            DirectoryInfo folder = new DirectoryInfo(Path.Combine(Folder, TargetSubfolder));

            int counter = 2;

            while (folder.ReallyExists())
            {
                TargetSubfolder = TargetName + counter.ToString();

                folder = new DirectoryInfo(Path.Combine(Folder, TargetSubfolder));

                counter++;
            }
        }

        /// <summary>
        /// Adopts an existing file in place instead of choosing new names. The file's directory
        /// must equal Folder, compared case-insensitively, or an exception is thrown. Name and
        /// extension come from the file. Folder then moves up to that directory's parent and the
        /// directory's name becomes TargetSubfolder, so the two joined still point at the file. For
        /// example, Folder "D:\Media\Movie" becomes Folder "D:\Media" with subfolder "Movie".
        /// </summary>
        public void BuildFilenames(FileInfo mediaFile)
        {
            TargetKind = MediumKind.File;

            if (mediaFile == null)
                throw new ArgumentNullException("mediaFile");

            string requestedFolder = (new DirectoryInfo(Folder)).FullNameIncludingTrailingPathDelimiter();

            string mediaFolder = mediaFile.Directory.FullNameIncludingTrailingPathDelimiter();

            if (!requestedFolder.Equals(mediaFolder, StringComparison.OrdinalIgnoreCase))
                throw new ArgumentNullException("mediaFile not in Folder");

            TargetExtension = mediaFile.ExtensionWithoutDot();

            TargetName = mediaFile.NameWithoutExtension();

            TargetSubfolder = mediaFile.Directory.Name;

            // A directory with no parent is a drive root, and in that case Folder stays at that
            // root.
            Folder = (mediaFile.Directory.Parent == null) ? mediaFile.Directory.FullName : mediaFile.Directory.Parent.FullName ;
        }

        /// <summary>
        /// Returns without action when Folder or the subfolder is empty or the directory is
        /// missing. Files in nested directories count as well, so a subfolder holding any file
        /// anywhere beneath it is kept.
        /// </summary>
        public void CleanUp()
        {
            if (string.IsNullOrEmpty(Folder))
                return;

            if (string.IsNullOrEmpty(TargetSubfolder))
                return;

            DirectoryInfo targetDir = new DirectoryInfo(Path.Combine(Folder, TargetSubfolder));

            if (!targetDir.Exists)
                return;

            FileInfo[] targetFiles = targetDir.GetFiles("*.*", SearchOption.AllDirectories);

            // Remove the Target Subfolder if and only if it is empty.
            if (targetFiles == null || targetFiles.Count() <= 0)
                targetDir.Delete();
        }
    }
}
