using System;
using System.IO;
using Xunit;

// The optical drive stand-in is one drive for the whole process, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EltaTo.AMS.ClientTools.Tests
{
    /// <summary>
    /// A temporary folder for one test, removed with everything in it.
    /// </summary>
    public sealed class TestFiles : IDisposable
    {
        public DirectoryInfo Folder { get; private set; }

        public TestFiles()
        {
            Folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "amstest-" + Guid.NewGuid().ToString("N")));
        }

        /// <summary>
        /// A file of the given size under the folder; sizes past a megabyte are left sparse.
        /// </summary>
        public FileInfo File(string name, long length)
        {
            FileInfo file = new FileInfo(Path.Combine(Folder.FullName, name));
            Directory.CreateDirectory(file.DirectoryName);
            using (FileStream stream = file.Create())
            {
                if (length > 1 << 20)
                    stream.SetLength(length);
                else
                    for (long i = 0; i < length; i++)
                        stream.WriteByte((byte)(i % 251));
            }
            file.Refresh();
            return file;
        }

        public void Dispose()
        {
            if (Folder.Exists)
                Folder.Delete(true);
        }
    }
}
