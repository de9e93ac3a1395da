/*
 * Checks that embedded sound IDs play while an unknown path does not, and that a sound's resource
 * stream is a WAV file whose first four bytes read RIFF.
 */
using System.IO;
using EltaTo.AMS.ClientTools.Resources;
using EltaTo.AMS.ClientTools.Resources.Sounds;
using Xunit;

namespace EltaTo.AMS.ClientTools.Tests
{
    public class ResourceToolTests
    {
        [Fact]
        public void EmbeddedSoundsPlayAndAMissingOneDoesNot()
        {
            Assert.True(ResourceTool.PlaySound(SoundIDs.SOUND_CLICK));
            Assert.True(ResourceTool.PlaySound(SoundIDs.SOUND_NOOP));
            Assert.False(ResourceTool.PlaySound("/Resources/Sounds/none.wav"));

            // The resource name is the assembly prefix plus the ID with each slash turned into a
            // dot.
            using (Stream stream = ResourceTool.GetStream("EltaTo.AMS.ClientTools" + SoundIDs.SOUND_NOOP.Replace('/', '.')))
            {
                byte[] header = new byte[4];
                stream.Read(header, 0, 4);
                Assert.Equal("RIFF", System.Text.Encoding.ASCII.GetString(header));
            }
        }
    }
}
