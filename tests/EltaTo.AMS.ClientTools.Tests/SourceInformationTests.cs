/*
 * Checks what SourceInformation works out from a file, an image file or a disc in a drive: its
 * source type, medium kind and size. From a file name it also reads a title, a year, or a season
 * and episodes. Disc cases insert an image into the drive through OpticalDriveTool and always
 * eject it in finally, since later tests share that drive. Other cases cover rejected inputs,
 * PropertyChanged names for the deduced values, and how PossibleTitle splits into keywords.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using Alvotor.Win32.OpticalDrive;
using EltaTo.AMS.ClientTools.Agent.Video.Import;
using EltaTo.IWS.VideoMetadata.Database.Data.Base;
using EltaTo.Media.Generic;
using Xunit;

namespace EltaTo.AMS.ClientTools.Tests
{
    public class SourceInformationTests
    {
        [Fact]
        public void AMovieFileGivesItsKindTitleYearAndLength()
        {
            using (TestFiles files = new TestFiles())
            {
                // Dots become spaces, the year comes from the parentheses, and the resolution tag
                // is dropped: "The Matrix", 1999, a movie.
                SourceInformation source = new SourceInformation(files.File("The.Matrix.(1999).1080p.mkv", 3000));
                Assert.Equal(SourceType.File, source.Type);
                Assert.Equal(MediumKind.File, source.Kind);
                Assert.Equal(3000, source.LengthInBytes);
                Assert.Equal("The Matrix", source.DeducedTitle);
                Assert.Equal(1999, source.DeducedMovieYear);
                Assert.False(source.DeducedIsTV);
                Assert.Null(source.Drive);
            }
        }

        [Fact]
        public void AnEpisodeFileGivesSeasonAndEpisodeRange()
        {
            using (TestFiles files = new TestFiles())
            {
                // S01E02-E03 reads as season 1, episodes 2 to 3; _720p is not part of the title.
                SourceInformation range = new SourceInformation(files.File("Friends_S01E02-E03_720p.avi", 10));
                Assert.True(range.DeducedIsTV);
                Assert.Equal("Friends", range.DeducedTitle);
                Assert.Equal(1, range.DeducedTVSeason);
                Assert.Equal(2, range.DeducedTVEpisode_First);
                Assert.Equal(3, range.DeducedTVEpisode_Last);

                // The 2x05 form gives one episode, so first and last are both 5.
                SourceInformation single = new SourceInformation(files.File("The Office 2x05.mkv", 10));
                Assert.Equal("The Office", single.DeducedTitle);
                Assert.Equal(2, single.DeducedTVSeason);
                Assert.Equal(5, single.DeducedTVEpisode_First);
                Assert.Equal(5, single.DeducedTVEpisode_Last);
            }
        }

        [Fact]
        public void ImageFilesAreClassedByExtensionAndSize()
        {
            using (TestFiles files = new TestFiles())
            {
                // The upper-case .ISO extension still counts as an image, a DVD at this size.
                SourceInformation dvd = new SourceInformation(files.File("disc.ISO", 4096));
                Assert.Equal(SourceType.Image, dvd.Type);
                Assert.Equal(MediumKind.Dvd, dvd.Kind);

                // A Blu-ray image is tens of GB; only past 50 GiB is it a UHD one.
                SourceInformation bluRay = new SourceInformation(files.File("bd.udf", 60L * 1024 * 1024));
                Assert.Equal(SourceType.Image, bluRay.Type);
                Assert.Equal(MediumKind.BluRay, bluRay.Kind);
                // 50 GiB plus one byte, 53,687,091,201 bytes, is the smallest size past the line;
                // TestFiles only sets the length and writes no data.
                SourceInformation uhd = new SourceInformation(files.File("uhd.udf", 50L * 1024 * 1024 * 1024 + 1));
                Assert.Equal(MediumKind.UHD, uhd.Kind);
            }
        }

        [Fact]
        public void ADiscInTheDriveGivesKindIdsRegionsAndSectors()
        {
            using (TestFiles files = new TestFiles())
            {
                DriveInfo drive = new DriveInfo(files.Folder.FullName);
                // 10 * 2048 + 100 is 20,580 bytes: ten full 2048-byte sectors and 100 bytes more.
                OpticalDriveTool.Insert(drive.Name, files.File("movie.iso", 10 * 2048 + 100));
                try
                {
                    SourceInformation source = new SourceInformation(drive);
                    Assert.Equal(SourceType.Disc, source.Type);
                    Assert.Equal(MediumKind.Dvd, source.Kind);
                    Assert.Equal(0, source.FirstSector);
                    Assert.Equal(9, source.LastSector);
                    // Sectors 0 to 9 are expected, with LengthInBytes equal to LastSector times
                    // 2048, 18,432, rather than the file's 20,580.
                    Assert.Equal(9 * 2048, source.LengthInBytes);
                    // A DVD is expected to give three ID kinds in this order, each with a
                    // non-empty identifier.
                    Assert.Equal(new[] { DiscIDKind.Microsoft, DiscIDKind.FusionIDv1, DiscIDKind.FusionIDv3 }, source.IDs.Select(i => i.Kind).ToArray());
                    Assert.All(source.IDs, i => Assert.False(string.IsNullOrEmpty(i.Identifier)));
                    Assert.Equal("1,2,3,4,5,6,7,8", source.RegionIds);
                    Assert.Same(drive, source.Drive);

                    // Inserting again replaces the image; a four-sector .udf reads as a Blu-ray
                    // with no Microsoft ID and an empty PossibleTitle.
                    OpticalDriveTool.Insert(drive.Name, files.File("movie.udf", 4 * 2048));
                    SourceInformation bluRay = new SourceInformation(drive);
                    Assert.Equal(MediumKind.BluRay, bluRay.Kind);
                    Assert.Equal(new[] { DiscIDKind.FusionIDv1, DiscIDKind.FusionIDv3 }, bluRay.IDs.Select(i => i.Kind).ToArray());
                    Assert.Equal("", bluRay.PossibleTitle);
                }
                finally
                {
                    // Inserting null empties the drive even when an assertion fails, as later
                    // tests share it.
                    OpticalDriveTool.Insert(drive.Name, null);
                }
            }
        }

        [Fact]
        public void NeitherADriveNorAnExistingFileIsRejected()
        {
            // Both a FileInfo for a file that does not exist and a bare name are expected to throw
            // ArgumentNullException.
            Assert.Throws<ArgumentNullException>(() => new SourceInformation(new FileInfo("/nonexistent/film.mkv")));
            Assert.Throws<ArgumentNullException>(() => new SourceInformation("film.mkv"));
        }

        [Fact]
        public void DeducedValuesNotifyUnderTheirOwnNames()
        {
            using (TestFiles files = new TestFiles())
            {
                SourceInformation source = new SourceInformation(files.File("a.mkv", 1));
                List<string> names = new List<string>();
                source.PropertyChanged += (sender, e) => names.Add(e.PropertyName);
                source.DeducedTitle = "A";
                source.DeducedTVEpisode_First = 4;
                source.DeducedTVEpisode_Last = 6;
                // Each setter raises PropertyChanged once with its own name, in the order set.
                Assert.Equal(new[] { "DeducedTitle", "DeducedTVEpisode_First", "DeducedTVEpisode_Last" }, names);
            }
        }

        [Fact]
        public void PossibleTitleKeywordsKeepQuotedFieldsWhole()
        {
            using (TestFiles files = new TestFiles())
            {
                SourceInformation source = new SourceInformation(files.File("a.mkv", 1));
                source.PossibleTitle = "Alien, \"Director's Cut\"";
                // The comma splits the fields; the quotes are stripped and the quoted field,
                // apostrophe included, stays one keyword, with the leading space gone.
                Assert.Equal(new[] { "Alien", "Director's Cut" }, source.PossibleTitleKeywords);
            }
        }
    }
}
