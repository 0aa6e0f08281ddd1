/*
 * Serves a fake asset bundle from a temporary folder that WWW_BASE points every download at, then
 * plays the Start scene. A found bundle fills the slider, leads to Menu, and its voices play in
 * LivingRoom. A missing one shows an error panel whose Retry and Quit buttons are tried.
 */
using System;
using System.IO;
using System.IO.Compression;
using Assets._Scripts.Start;
using Host;
using Xunit;

namespace Tests
{
    public class StartTests : IDisposable
    {
        private readonly string _base = Path.Combine(Path.GetTempPath(), "www-" + Guid.NewGuid().ToString("N"));

        public StartTests()
        {
            Directory.CreateDirectory(Path.Combine(_base, "host"));
            // With a base that has no "://", WWW maps a URL's path onto files under this folder,
            // so the zip must sit at host/YOUR_FOLDER_ID.
            Environment.SetEnvironmentVariable("WWW_BASE", _base);
        }

        public void Dispose()
        {
            // The variable is process-wide, so it is cleared before the folder is deleted, leaving
            // later downloads to use their URLs as given.
            Environment.SetEnvironmentVariable("WWW_BASE", null);
            Directory.Delete(_base, true);
        }

        [Fact]
        public void BundleUnderTheBaseIsDownloadedAndItsVoicesSpeakInLivingRoomOnly()
        {
            WriteBundle();
            Play.Scene("Start", "wait 4", "click Play", "wait 1", "drag Glasses 0 0");

            Assert.True(Play.Saw("[slider] Slider: 1.00"));
            Assert.True(Play.Saw("[scene] Menu"));
            Assert.True(Play.Saw("[sound] pp - At first, it is necessary - en"));
            Assert.True(Play.Saw("[sound] pp - Put the sunglasses in dad's bag - en"));
            Play.NoExceptions();

            Play.Scene("G1", "drag Glasses 0 0");
            Assert.True(Play.Saw("[sound] tap_bag"));
            Assert.False(Play.Saw("[sound] pp - Put the sunglasses in dad's bag - en"));
        }

        [Fact]
        public void MissingBundleShowsTheErrorPanelWhoseButtonsRetryAndQuit()
        {
            Play.Scene("Start", "look");
            Assert.True(Play.Saw("[look] Retry (-1.50, -2.00) Retry"));

            WriteBundle();
            Commands.Execute("click Retry", "wait 4");
            Assert.True(Play.Saw("[scene] Menu"));

            Environment.SetEnvironmentVariable("WWW_BASE", _base + "-none");
            Play.Scene("Start", "click Quit");
            Assert.True(Play.Saw("[quit]"));
        }

        private void WriteBundle()
        {
            using (var zip = ZipFile.Open(Path.Combine(_base, "host", "YOUR_FOLDER_ID"), ZipArchiveMode.Create))
            {
                foreach (var voice in new[] {"pp - At first, it is necessary - en", "pp - Put the sunglasses in dad's bag - en"})
                {
                    // LoadAsset looks entries up by name without extension, so each voice is found
                    // by its plain name.
                    using (var writer = new BinaryWriter(zip.CreateEntry(voice + ".wav").Open()))
                    {
                        writer.Write("RIFF".ToCharArray());
                        writer.Write(36 + 20000);
                        writer.Write("WAVEfmt ".ToCharArray());
                        // Each entry is an 8 kHz, 8-bit mono PCM WAV: fmt size 16, then 0x10001
                        // packs format 1 and one channel, and 0x80001 packs a block of 1 byte and
                        // 8 bits a sample. The 20000 data bytes last 2.5 s at 8000 bytes a second.
                        foreach (var field in new[] {16, 0x10001, 8000, 8000, 0x80001}) writer.Write(field);
                        writer.Write("data".ToCharArray());
                        writer.Write(20000);
                        writer.Write(new byte[20000]);
                    }
                }
            }
        }
    }
}
