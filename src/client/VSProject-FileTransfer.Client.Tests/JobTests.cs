/*
 * Checks the upload form and the update helper from end to end. Setting a file preset shows it in
 * the form, and sending a file yields an address that serves back the same bytes. The update info
 * names a newer version whose download matches this assembly's file.
 */
using System.IO;
using System.Linq;
using LANTELIX.FileTransfer.Client.WebClient;
using Xunit;

namespace LANTELIX.FileTransfer.Client.Tests
{
    public class JobTests
    {
        [Fact]
        public void StartShowsPresetFile()
        {
            // The preset is static and shared, so it must be set before construction, since the
            // constructor reads it.
            Program.FilenamePreset = "README.md";
            using (var form = new UploadForm())
            {
                Assert.Equal("README.md", form.textBoxFile.Text);
            }
        }

        [Fact]
        public void UploadAnswersAddressOfSentBytes()
        {
            var path = Path.GetTempFileName();
            // All 256 byte values, 0 through 255, so any altered byte shows in the comparison.
            var bytes = Enumerable.Range(0, 256).Select(i => (byte)i).ToArray();
            File.WriteAllBytes(path, bytes);
            // The initializer runs after the constructor, so it overrides any preset that another
            // test left behind.
            using (var form = new UploadForm { textBoxFile = { Text = path } })
            using (var client = new System.Net.WebClient())
            {
                form.Send();
                // The server's answer is used as a URL.
                Assert.Equal(bytes, client.DownloadData(form.textBoxResult.Text));
            }
        }

        [Fact]
        public void UpdateInfoNamesNewerVersionAndDownload()
        {
            var updateInfo = Helper.GetUpdateInfo();
            var path = Path.GetTempFileName();
            Assert.True(updateInfo.UpdateVersion > typeof(UploadForm).Assembly.GetName().Version);
            Assert.True(Helper.DownloadFile(updateInfo.DownloadPath, path));
            Assert.Equal(File.ReadAllBytes(typeof(UploadForm).Assembly.Location), File.ReadAllBytes(path));
            // A missing download path must yield false rather than throw.
            Assert.False(Helper.DownloadFile(updateInfo.DownloadPath + ".fehlt", path));
            Assert.False(System.Net.ServicePointManager.SecurityProtocol.HasFlag(System.Net.SecurityProtocolType.Ssl3));
        }
    }
}
