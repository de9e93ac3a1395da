// Stand-in for the Win32 optical drive library, which needs a real drive: a drive here holds a
// disc image file that only the caller's own Insert puts in. Sectors are 2048 bytes of the image.
using System;
using System.Collections.Generic;
using System.IO;

namespace Alvotor.Win32.OpticalDrive
{
    public static class OpticalDriveTool
    {
        public const int SectorSize = 2048;

        private static readonly Dictionary<string, FileInfo> _discs = new Dictionary<string, FileInfo>();

        /// <summary>
        /// Puts a disc image in the drive of that name (DriveInfo.Name); null empties the drive.
        /// </summary>
        public static void Insert(string driveName, FileInfo image)
        {
            lock (_discs)
            {
                if (image == null)
                    _discs.Remove(driveName);
                else
                    _discs[driveName] = image;
            }
        }

        /// <summary>
        /// The image in the drive, or null when it holds none.
        /// </summary>
        internal static FileInfo Disc(string driveName)
        {
            lock (_discs)
            {
                FileInfo image;
                return _discs.TryGetValue(driveName, out image) ? image : null;
            }
        }

        internal static FileInfo RequireDisc(string driveName)
        {
            FileInfo image = Disc(driveName);
            if (image == null)
                throw new IOException("No disc in drive " + driveName);
            return image;
        }

        public static SafeOpticalDriveHandle Open(string driveName, bool read, bool shared)
        {
            FileInfo image = RequireDisc(driveName);
            return new SafeOpticalDriveHandle(new FileStream(image.FullName, FileMode.Open, FileAccess.Read, shared ? FileShare.Read : FileShare.None));
        }

        /// <summary>
        /// From sector 0 to the last whole sector of the disc.
        /// </summary>
        public static void GetSectorRange(SafeOpticalDriveHandle handle, out long firstSector, out long lastSector)
        {
            firstSector = 0;
            lastSector = handle.Stream.Length / SectorSize - 1;
        }

        /// <summary>
        /// Copies count sectors from the given one to destination and returns how many whole
        /// sectors were read.
        /// </summary>
        public static int Sectors_SeekAndRead(SafeOpticalDriveHandle handle, ulong sector, int count, Stream destination)
        {
            byte[] buffer = new byte[count * SectorSize];
            handle.Stream.Seek((long)sector * SectorSize, SeekOrigin.Begin);
            int total = 0;
            int read;
            while (total < buffer.Length && (read = handle.Stream.Read(buffer, total, buffer.Length - total)) > 0)
                total += read;
            int sectors = total / SectorSize;
            destination.Write(buffer, 0, sectors * SectorSize);
            return sectors;
        }
    }

    /// <summary>
    /// An open drive: here, the open image file.
    /// </summary>
    public class SafeOpticalDriveHandle : IDisposable
    {
        internal FileStream Stream { get; private set; }

        internal SafeOpticalDriveHandle(FileStream stream)
        {
            Stream = stream;
        }

        public void Dispose()
        {
            Stream.Dispose();
        }
    }
}
