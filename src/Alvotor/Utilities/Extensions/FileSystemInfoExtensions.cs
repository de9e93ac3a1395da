using System.IO;

namespace Alvotor.Utilities.Extensions
{
    public static class FileSystemInfoExtensions
    {
        /// <summary>
        /// Exists as the file system has it now, not as it was when the object was made.
        /// </summary>
        public static bool ReallyExists(this FileSystemInfo info)
        {
            info.Refresh();
            return info.Exists;
        }

        public static DirectoryInfo GetDirectoryInfo(this DirectoryInfo folder, string name)
        {
            return new DirectoryInfo(Path.Combine(folder.FullName, name));
        }

        public static FileInfo GetFileInfo(this DirectoryInfo folder, string name)
        {
            return new FileInfo(Path.Combine(folder.FullName, name));
        }

        public static string FullNameIncludingTrailingPathDelimiter(this DirectoryInfo folder)
        {
            string name = folder.FullName;
            if (name.EndsWith(Path.DirectorySeparatorChar.ToString()) || name.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
                return name;
            return name + Path.DirectorySeparatorChar;
        }

        /// <summary>
        /// "mkv" for "a.mkv", "" for a file with no extension.
        /// </summary>
        public static string ExtensionWithoutDot(this FileInfo file)
        {
            return file.Extension.TrimStart('.');
        }

        public static string NameWithoutExtension(this FileInfo file)
        {
            return Path.GetFileNameWithoutExtension(file.Name);
        }
    }
}
