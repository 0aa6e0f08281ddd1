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
            Environment.SetEnvironmentVariable("WWW_BASE", _base);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("WWW_BASE", null);
            Directory.Delete(_base, true);
        }

        [Fact]
        public void BundleUnderTheBaseIsDownloadedAndMenuLoads()
        {
            WriteBundle();
            Play.Scene("Start", "wait 4");

            Assert.True(Play.Saw("[slider] Slider: 1.00"));
            Assert.True(Play.Saw("[scene] Menu"));
            Assert.NotNull(LoadAssets.Asset);
            Play.NoExceptions();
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
                var entry = zip.CreateEntry("noise.bin");
                using (var stream = entry.Open()) stream.Write(new byte[40000], 0, 40000);
            }
        }
    }
}
