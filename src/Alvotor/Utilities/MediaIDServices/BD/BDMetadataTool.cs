using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Alvotor.Utilities.MediaIDServices.BD
{
    public static class BDMetadataTool
    {
        /// <summary>
        /// The disc title that a Blu-ray's BDMV/META/DL/bdmt_*.xml gives (its first name
        /// element). Throws when the drive holds no such file or the file names no title.
        /// </summary>
        public static string GetTitle(string drive)
        {
            DirectoryInfo meta = new DirectoryInfo(Path.Combine(drive, "BDMV", "META", "DL"));
            FileInfo file = meta.GetFiles("bdmt_*.xml").OrderBy(f => f.Name).First();
            XElement name = XDocument.Load(file.FullName).Descendants().First(x => x.Name.LocalName == "name");
            return name.Value.Trim();
        }
    }
}
