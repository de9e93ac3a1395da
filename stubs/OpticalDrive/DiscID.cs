// Stand-in for the disc identifiers of the Win32 optical drive library: the disc kind follows the
// image's extension (.iso a DVD, .udf a Blu-ray, a .udf over 50 GiB a 4K one) and each kind of
// identifier is a hex digest of the image's bytes.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Alvotor.Win32.OpticalDrive
{
    public static class DiscID
    {
        private const long UHDSize = 50L * 1024 * 1024 * 1024;

        private static bool HasImage(string driveName, string extension)
        {
            FileInfo image = OpticalDriveTool.Disc(driveName);
            return image != null && image.Extension.Equals(extension, StringComparison.OrdinalIgnoreCase);
        }

        internal static string Digest(HashAlgorithm algorithm, string driveName)
        {
            using (algorithm)
            using (FileStream stream = OpticalDriveTool.RequireDisc(driveName).OpenRead())
            {
                StringBuilder sb = new StringBuilder();
                foreach (byte b in algorithm.ComputeHash(stream))
                    sb.Append(b.ToString("X2"));
                return sb.ToString();
            }
        }

        public static class FusionIDv1
        {
            public static bool IsDVD(string driveName)
            {
                return HasImage(driveName, ".iso");
            }

            public static bool IsBD(string driveName)
            {
                return HasImage(driveName, ".udf");
            }

            public static bool IsBD4K(string driveName)
            {
                return IsBD(driveName) && OpticalDriveTool.Disc(driveName).Length > UHDSize;
            }

            public static string DVD(string driveName)
            {
                return Digest(MD5.Create(), driveName);
            }

            public static string BD(string driveName)
            {
                return Digest(MD5.Create(), driveName);
            }
        }

        public static class FusionIDv3
        {
            public static string DVD(string driveName)
            {
                return Digest(SHA256.Create(), driveName);
            }

            public static string BD(string driveName)
            {
                return Digest(SHA256.Create(), driveName);
            }
        }
    }
}
