/*
 * Tests for how IdentificationInformation keeps cover art: the keys it holds, which ones it keeps,
 * how it copies them out and how it clears them. The constructor keeps only the supplied art whose
 * key matches the bundle's medium or program art hash, ignoring case. AddCoverArt may add art the
 * bundle does not use. ClearUnusedCoverArt then removes that art again. Bundle makes a fresh
 * "Alien" identification so each test controls exactly which hashes count as used.
 */
using System;
using System.Collections.Generic;
using System.IO;
using EltaTo.AMS.ClientTools.Agent.Video.Import;
using EltaTo.AMS.ClientTools.Agent.Video.ImportEx;
using EltaTo.Media.Video;
using Xunit;

namespace EltaTo.AMS.ClientTools.Tests
{
    public class IdentificationInformationTests
    {
        /// <summary>
        /// Sets the art hash on the medium and on the first program, so these two values are the
        /// only used keys; null or empty leaves that side unused.
        /// </summary>
        private static VMediumBundle Bundle(string mediumArt, string programArt)
        {
            VMediumBundle bundle = MetadataMigrationTool.NewIdentificationInformation("Alien", 1979).MediumBundle;
            bundle.Medium.ArtMD5 = mediumArt;
            bundle.Programs[0].ArtMD5 = programArt;
            return bundle;
        }

        private static MemoryStream Bytes(params byte[] bytes)
        {
            return new MemoryStream(bytes);
        }

        [Fact]
        public void ArtIsKeptOnlyWhereTheBundleUsesItAndCopiedOnRequest()
        {
            Dictionary<string, Stream> art = new Dictionary<string, Stream> { { "aa11", Bytes(1, 2) }, { "bb22", Bytes(3) }, { "cc33", Bytes(4) } };
            // "AA11" on the medium matches the stored key "aa11", so both keys the bundle uses are
            // kept and "cc33" is dropped at construction.
            IdentificationInformation id = new IdentificationInformation(Bundle("AA11", "bb22"), art, "test");
            Assert.True(id.HasCoverArt("aa11"));
            Assert.True(id.HasCoverArt("BB22"));
            Assert.False(id.HasCoverArt("cc33"));
            // An empty key is not reported, even though the bundle in the third test uses empty
            // hashes.
            Assert.False(id.HasCoverArt(""));

            MemoryStream added = Bytes(7, 8, 9);
            // The stream is not rewound before the call, yet the copy below still holds all three
            // bytes.
            added.Position = 2;
            id.AddCoverArt("DD44", added);
            Assert.True(id.HasCoverArt("dd44"));
            Dictionary<string, Stream> copy = id.CopyOfCoverArts;
            // The test expects the keys lower-cased and in the order they were added.
            Assert.Equal(new[] { "aa11", "bb22", "dd44" }, new List<string>(copy.Keys).ToArray());
            Assert.Equal(3, copy["dd44"].Length);
            // The copy hands out a new stream, so callers can read it without moving the stored
            // one.
            Assert.NotSame(added, copy["dd44"]);

            // "dd44" is used by neither the medium nor the program, so it goes; "aa11" stays
            // because the medium uses it.
            id.ClearUnusedCoverArt();
            Assert.False(id.HasCoverArt("dd44"));
            Assert.True(id.HasCoverArt("aa11"));

            id.ClearCoverArt();
            Assert.False(id.HasCoverArt("aa11"));
            Assert.Empty(id.CopyOfCoverArts);
            // Clearing unused art on an empty store must not throw.
            id.ClearUnusedCoverArt();
        }

        [Fact]
        public void ArtIsAddedFromAFileAndReplacesTheSameKey()
        {
            using (TestFiles files = new TestFiles())
            {
                IdentificationInformation id = new IdentificationInformation(Bundle("ee55", null), null, "test");
                // This is the FileInfo overload: a five-byte file is read into the store under its
                // key.
                id.AddCoverArt("ee55", files.File("cover.jpg", 5));
                Assert.Equal(5, id.CopyOfCoverArts["ee55"].Length);
                // The same key in upper case replaces the earlier entry instead of adding a second
                // one.
                id.AddCoverArt("EE55", Bytes(1));
                Assert.Equal(1, id.CopyOfCoverArts["ee55"].Length);
                // A file that does not exist adds nothing and raises no exception.
                id.AddCoverArt("ff66", new FileInfo(Path.Combine(files.Folder.FullName, "missing.jpg")));
                Assert.False(id.HasCoverArt("ff66"));
                id.ClearUnusedCoverArt();
                Assert.True(id.HasCoverArt("ee55"));
            }
        }

        [Fact]
        public void AnInvalidBundleIsRejected()
        {
            // With no programs listed on the medium the bundle is invalid, and the constructor
            // reports this as ArgumentNullException.
            VMediumBundle bundle = Bundle("", "");
            bundle.Medium.Programs.Clear();
            Assert.Throws<ArgumentNullException>(() => new IdentificationInformation(bundle, null, "test"));
        }
    }
}
