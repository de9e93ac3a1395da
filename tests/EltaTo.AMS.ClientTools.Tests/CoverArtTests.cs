/*
 * Checks two paths for cover art. FetchCoverArt downloads an image from a test site into a
 * dictionary keyed by its MD5. CoverArtCache fetches art from a test server in the background and
 * reports each file it writes through OnCoverArtAvailable. In the cache test, each GetFileInfo
 * that returns null is followed by one wait on the semaphore the handler releases, so available
 * and notes grow in the same order as the requests.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using Alvotor.Utilities.Cryptography;
using EltaTo.AMS.ClientTools.Agent.Video.ImportEx;
using EltaTo.Storage;
using Xunit;

namespace EltaTo.AMS.ClientTools.Tests
{
    public class CoverArtTests
    {
        [Fact]
        public void ArtIsDownloadedIntoTheDictionaryUnderItsMD5()
        {
            byte[] poster = Outcome.Jpeg(20, 30);
            using (ArtSite site = new ArtSite(poster))
            {
                Dictionary<string, Stream> arts = new Dictionary<string, Stream>();
                // The returned key is the MD5 of the downloaded bytes, and the bytes are stored
                // under it as a stream.
                string md5 = MetadataMigrationTool.FetchCoverArt(arts, site.Image);
                Assert.Equal(HashMD5.Sum(new MemoryStream(poster)), md5);
                // The stored stream is left at position 0, so a reader starts at the first byte
                // without rewinding.
                Assert.Equal(0, arts[md5].Position);
                Assert.Equal(poster.Length, arts[md5].Length);
                // Fetching the same image again returns the same key and adds no entry, as the
                // single-entry check below confirms.
                Assert.Equal(md5, MetadataMigrationTool.FetchCoverArt(arts, site.Image));
                Assert.Single(arts);

                // A missing image, a null address and a null dictionary each give the empty string
                // instead of an exception.
                Assert.Equal("", MetadataMigrationTool.FetchCoverArt(arts, site.Missing));
                Assert.Equal("", MetadataMigrationTool.FetchCoverArt(arts, null));
                Assert.Equal("", MetadataMigrationTool.FetchCoverArt(null, site.Image));

                // A movie identified with its poster: series, program and medium share the art.
                var id = MetadataMigrationTool.NewIdentificationInformation(Records.Matrix(), site.Image);
                Assert.Equal(md5, id.MediumBundle.Medium.ArtMD5);
                Assert.Equal(md5, id.MediumBundle.Series[0].ArtMD5);
                // The identification reports the art by the same MD5 the fetch produced.
                Assert.True(id.HasCoverArt(md5));
            }
        }

        [Fact]
        public void TheCacheDownloadsNotifiesClearsAndExports()
        {
            using (TestServer server = new TestServer())
            {
                byte[] art = Outcome.Jpeg(40, 60);
                string md5 = server.Service.StoreArt(art);
                CoverArtCache cache = new CoverArtCache(server.Files.Folder.CreateSubdirectory("cache"));
                List<FileInfo> available = new List<FileInfo>();
                SemaphoreSlim arrived = new SemaphoreSlim(0);
                List<string> notes = new List<string>();
                // Each announcement releases the semaphore once, so every Wait below consumes
                // exactly one announced file.
                cache.OnCoverArtAvailable += (sender, hash, kind, height, width, location) =>
                {
                    notes.Add(hash + " " + kind + " " + height + "x" + width);
                    available.Add(location);
                    arrived.Release();
                };

                // With nothing cached, the call returns null and the file arrives later through
                // the event.
                Assert.Null(cache.GetFileInfo(server.Address, md5, MediaKind.Video));
                Assert.True(arrived.Wait(TimeSpan.FromSeconds(30)));
                Assert.Equal(art, File.ReadAllBytes(available[0].FullName));
                // Once the file is cached, the same request returns it at once.
                Assert.Equal(available[0].FullName, cache.GetFileInfo(server.Address, md5, MediaKind.Video).FullName);

                // At a given height, the width follows the aspect ratio.
                Assert.Null(cache.GetFileInfo(server.Address, md5, MediaKind.Video, 30, -1));
                Assert.True(arrived.Wait(TimeSpan.FromSeconds(30)));
                Assert.Equal(md5 + "_30x-1.jpg", available[1].Name);
                using (Image image = Image.FromFile(available[1].FullName))
                    Assert.Equal(new Size(20, 30), image.Size);
                // The unsized request is announced as 0x0.
                Assert.Equal(new[] { md5 + " Video 0x0", md5 + " Video 30x-1" }, notes.ToArray());

                // Data that is no image is neither kept nor announced; a refresh replaces the file.
                string broken = server.Service.StoreArt(new byte[] { 1, 2, 3 });
                // Three bytes are not an image, so no event fires; the next Wait is therefore
                // answered by the forced refresh, which rewrites md5.jpg.
                Assert.Null(cache.GetFileInfo(server.Address, broken, MediaKind.Video));
                Assert.Null(cache.GetFileInfo(server.Address, md5, MediaKind.Video, forceRefresh: true));
                Assert.True(arrived.Wait(TimeSpan.FromSeconds(30)));
                Assert.Equal(md5 + ".jpg", available[2].Name);
                Assert.Equal(art, File.ReadAllBytes(available[2].FullName));
                Assert.False(File.Exists(Path.Combine(cache.VideoCoverArt.FullName, broken + ".jpg")));

                DirectoryInfo export = new DirectoryInfo(Path.Combine(server.Files.Folder.FullName, "export"));
                cache.Export(MediaKind.Video, export);
                // Export copies both the full-size file and the resized file.
                Assert.Equal(new[] { md5 + ".jpg", md5 + "_30x-1.jpg" }, export.GetFiles().Select(f => f.Name).OrderBy(n => n).ToArray());

                cache.Clear(MediaKind.Video);
                Assert.Empty(cache.VideoCoverArt.GetFiles());
                // A null server address throws, while MediaKind.None yields null.
                Assert.Throws<ArgumentNullException>(() => cache.GetFileInfo(null, md5, MediaKind.Video));
                Assert.Null(cache.GetFileInfo(server.Address, md5, MediaKind.None));
            }
        }
    }
}
