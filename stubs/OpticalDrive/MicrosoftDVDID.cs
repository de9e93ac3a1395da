// Stand-in for the DirectShow DVD ID: a hex digest of the disc image in the drive.
using System.Security.Cryptography;
using Alvotor.Win32.OpticalDrive;

namespace Alvotor.DirectX.Utilities
{
    public static class MicrosoftDVDID
    {
        public static string Fetch(string driveName)
        {
            return DiscID.Digest(SHA1.Create(), driveName);
        }
    }
}
