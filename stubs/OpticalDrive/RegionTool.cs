// Stand-in for the DVD region calls of the Win32 optical drive library: every disc image plays in
// all regions (mask 0); the description of a mask is real.
using System.Collections.Generic;

namespace Alvotor.Win32.OpticalDrive
{
    public static class RegionTool
    {
        /// <summary>
        /// A set bit n forbids region n + 1.
        /// </summary>
        public static byte DVD_PermittedRegionMask(string driveName)
        {
            OpticalDriveTool.RequireDisc(driveName);
            return 0;
        }

        /// <summary>
        /// The regions a mask permits, such as "1,2,3,4,5,6,7,8" for 0 or "2" for 0xFD.
        /// </summary>
        public static string DVD_DescribeRegions(byte mask)
        {
            List<string> regions = new List<string>();
            for (int region = 1; region <= 8; region++)
            {
                if ((mask & (1 << (region - 1))) == 0)
                    regions.Add(region.ToString());
            }
            return string.Join(",", regions);
        }
    }
}
