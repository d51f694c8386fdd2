/*
 * Shows a small fixed-layout form for picking a file, uploading it to the address from
 * Helper.GetServiceLocation and showing the UTF-8 decoded reply. When first shown, it checks
 * Helper.GetUpdateInfo, and if the offered version is newer and the user agrees, it saves the
 * download to a chosen path. Program.FilenamePreset is read once, in the constructor. Upload
 * WebExceptions are reported in a message box, while those during the update check are swallowed.
 */
using System.IO;
using System.Net;
using System.Text;
using System.Windows.Forms;
using LANTELIX.FileTransfer.Client.WebClient;

namespace LANTELIX.FileTransfer.Client
{
    public class UploadForm : Form
    {
        /// <summary>
        /// Internal so tests can set and read it; its width of 330 leaves room for the browse
        /// button at 345.
        /// </summary>
        internal TextBox textBoxFile = new TextBox { Left = 10, Top = 12, Width = 330 };
        internal TextBox textBoxResult = new TextBox { Left = 10, Top = 76, Width = 360, ReadOnly = true };

        public UploadForm()
        {
            var buttonBrowse = new Button { Text = "...", Left = 345, Top = 10, Width = 25 };
            var buttonSend = new Button { Text = "Senden", Left = 10, Top = 42 };
            buttonBrowse.Click += (sender, e) => Browse();
            buttonSend.Click += (sender, e) => Send();
            // Bound to Shown rather than run in the constructor, so forms that are created but
            // never shown, as in tests, skip the update prompt.
            Shown += (sender, e) => CheckUpdate();
            Controls.AddRange(new Control[] { textBoxFile, buttonBrowse, buttonSend, textBoxResult });
            ClientSize = new System.Drawing.Size(380, 108);
            Text = Application.ProductName;
            // The preset is copied once, so later changes to the static do not reach an existing
            // form.
            textBoxFile.Text = Program.FilenamePreset;
        }

        private void Browse()
        {
            using (var dialog = new OpenFileDialog())
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    textBoxFile.Text = dialog.FileName;
                }
            }
        }

        internal void Send()
        {
            // An empty or missing path warns and returns before any network call.
            if (!File.Exists(textBoxFile.Text))
            {
                MessageBox.Show("Bitte wählen Sie eine vorhandene Datei aus.", "Keine Datei ausgewählt", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            try
            {
                using (var client = new OGWebClient())
                {
                    // UploadFile returns the response body, which is shown as text, for example a
                    // download address.
                    textBoxResult.Text = Encoding.UTF8.GetString(client.UploadFile(Helper.GetServiceLocation(), textBoxFile.Text));
                }
            }
            catch (WebException ex)
            {
                // Only WebException is handled; other exceptions from the upload propagate out of
                // Send.
                MessageBox.Show(ex.Message, "Senden fehlgeschlagen", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void CheckUpdate()
        {
            try
            {
                var updateInfo = Helper.GetUpdateInfo();
                if (updateInfo?.UpdateVersion > GetType().Assembly.GetName().Version && MessageBox.Show(string.Format("Version {0} ist verfügbar. Möchten Sie diese herunterladen?", updateInfo.UpdateVersion), Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    // The suggested name is the last segment of the download path.
                    using (var dialog = new SaveFileDialog { FileName = Path.GetFileName(updateInfo.DownloadPath) })
                    {
                        if (dialog.ShowDialog() == DialogResult.OK)
                        {
                            // The bool from DownloadFile picks the success or failure message.
                            MessageBox.Show(Helper.DownloadFile(updateInfo.DownloadPath, dialog.FileName) ? "Die neue Version wurde gespeichert." : "Die neue Version konnte nicht heruntergeladen werden.", Text);
                        }
                    }
                }
            }
            catch (WebException)
            {
            }
        }
    }
}
