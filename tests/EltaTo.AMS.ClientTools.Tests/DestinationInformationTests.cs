/*
 * Checks how DestinationInformation derives a target name, a subfolder and file paths under a root
 * folder from a title, a medium kind and an optional source file. Each BuildFilenames call fixes
 * the names that the Get methods then return. Creating the media folder between builds makes the
 * next build choose a subfolder with a counter appended.
 */
using System;
using System.IO;
using EltaTo.AMS.ClientTools.Agent.Video.Import;
using EltaTo.Media.Generic;
using Xunit;

namespace EltaTo.AMS.ClientTools.Tests
{
    public class DestinationInformationTests
    {
        [Fact]
        public void NamesComeFromTheTitleAndTakeACounterWhenTheFolderExists()
        {
            using (TestFiles files = new TestFiles())
            {
                FileInfo media = files.File("source/film.MKV", 1);
                DestinationInformation first = new DestinationInformation(null, files.Folder.FullName);
                // "My Movie: Part 2" becomes "My_Movie_Part_2": spaces turn into underscores and
                // the colon is dropped.
                first.BuildFilenames("My Movie: Part 2", MediumKind.File, media);
                Assert.Equal("My_Movie_Part_2", first.TargetName);
                Assert.Equal("My_Movie_Part_2", first.TargetSubfolder);
                // For a File medium, the source extension is kept exactly, including its case
                // ".MKV".
                Assert.Equal(Path.Combine(files.Folder.FullName, "My_Movie_Part_2", "My_Movie_Part_2.MKV"), first.GetMediaFile().FullName);
                // The true overloads prefix the name with "$$". Cover art uses ".art" and metadata
                // uses ".amv".
                Assert.Equal("$$My_Movie_Part_2.MKV", first.GetMediaFile(true).Name);
                Assert.Equal("$$My_Movie_Part_2.art", first.GetCoverArtFile(true).Name);
                Assert.Equal("My_Movie_Part_2.amv", first.GetMetadataFile().Name);
                // The partial path is relative to the root folder and uses a forward slash.
                Assert.Equal("My_Movie_Part_2/My_Movie_Part_2.MKV", first.GetMediaPartialPath());

                // Once this folder exists, the next build with the same title cannot reuse it.
                first.GetMediaFolder().Create();
                DestinationInformation second = new DestinationInformation(null, files.Folder.FullName);
                second.BuildFilenames("My Movie: Part 2", MediumKind.Iso, null);
                // The counter is appended straight to the name ("…_2" + "2"), while the file name
                // inside stays unsuffixed.
                Assert.Equal("My_Movie_Part_22", second.TargetSubfolder);
                Assert.Equal("My_Movie_Part_2.iso", second.GetMediaFile().Name);
                Assert.Equal("My_Movie_Part_22/My_Movie_Part_2.iso", second.GetMediaPartialPath());
                second.GetMediaFolder().Create();
                DestinationInformation third = new DestinationInformation(null, files.Folder.FullName);
                third.BuildFilenames(null, MediumKind.Udf, null);
                // A null title falls back to the empty Guid's string as the name.
                Assert.Equal(Guid.Empty.ToString(), third.TargetName);
                Assert.Equal(".udf", third.GetMediaFile().Extension);
                // The same instance can be rebuilt. Both earlier folders exist, so the counter now
                // reaches 3.
                third.BuildFilenames("My Movie: Part 2", MediumKind.OpticalUdf, null);
                Assert.Equal("My_Movie_Part_23", third.TargetSubfolder);

                // A disc kind has no file of its own: a disc is stored as an image.
                third.BuildFilenames("Disc", MediumKind.Dvd, null);
                Assert.Null(third.GetMediaFile());
                Assert.Equal("", third.GetMediaPartialPath());
                // A File medium without a source file throws ArgumentNullException.
                Assert.Throws<ArgumentNullException>(() => third.BuildFilenames("Film", MediumKind.File, null));
            }
        }

        [Fact]
        public void AFileAlreadyInTheFolderIsTakenInPlace()
        {
            using (TestFiles files = new TestFiles())
            {
                FileInfo media = files.File("Films/Alien.avi", 1);
                // The root folder is the source file's own folder, with a trailing slash. The file
                // is taken in place: Folder becomes its parent and the subfolder becomes "Films".
                DestinationInformation destination = new DestinationInformation(null, Path.Combine(files.Folder.FullName, "Films") + "/");
                destination.BuildFilenames(media);
                Assert.Equal(files.Folder.FullName, destination.Folder);
                Assert.Equal("Films", destination.TargetSubfolder);
                Assert.Equal(media.FullName, destination.GetMediaFile().FullName);

                DestinationInformation elsewhere = new DestinationInformation(null, files.Folder.FullName);
                // When the file is not directly in the given root, the build throws
                // ArgumentNullException.
                Assert.Throws<ArgumentNullException>(() => elsewhere.BuildFilenames(media));
            }
        }

        [Fact]
        public void CleanUpRemovesOnlyAnEmptyTargetFolder()
        {
            using (TestFiles files = new TestFiles())
            {
                DestinationInformation destination = new DestinationInformation(null, files.Folder.FullName);
                destination.BuildFilenames("Alien", MediumKind.Iso, null);
                destination.GetMediaFolder().Create();
                File.WriteAllText(destination.GetMetadataFile().FullName, "x");
                // CleanUp keeps the folder while the metadata file is still in it, and removes the
                // folder once it is empty.
                destination.CleanUp();
                Assert.True(destination.GetMediaFolder().Exists);

                destination.GetMetadataFile().Delete();
                destination.CleanUp();
                Assert.False(destination.GetMediaFolder().Exists);
            }
        }
    }
}
