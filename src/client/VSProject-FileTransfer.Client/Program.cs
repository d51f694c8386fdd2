/*
 * Starts the upload window, after three setup steps in this order. It refuses to run when the
 * executable's drive is a CD drive. It writes proxy and network defaults into the executable's
 * config file if they are missing. It stores the first argument in FilenamePreset when that
 * argument names an existing file.
 */
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net.Configuration;
using System.Windows.Forms;

namespace LANTELIX.FileTransfer.Client
{
    static class Program
    {
        public static string FilenamePreset;

        [STAThread]
        static void Main(string[] args)
        {
            var pathRoot = Path.GetPathRoot(Application.ExecutablePath);
            // Drives are matched by their root string, e.g. root "D:\" equals the DriveInfo name
            // "D:\"; a root with no matching drive leaves drive null and skips the check.
            var drive = DriveInfo.GetDrives().FirstOrDefault(di => di.Name == pathRoot);
            if (drive != null && drive.DriveType == DriveType.CDRom)
            {
                MessageBox.Show(string.Format("{0} kann nicht von einer CD ausgeführt werden. Kopieren Sie die Datei '{1}' in ein Verzeichnis auf einem lokalen Datenträger (z.B. Laufwerk C), bevor Sie diese starten.", Application.ProductName, Application.ExecutablePath), "Ausführung nur von lokakem Datenträger möglich", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Application.Exit();
                // Main ends here, before any message loop is started.
                return;
            }

            Configuration configuration = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            DefaultProxySection proxySection = configuration.GetSection("system.net/defaultProxy") as DefaultProxySection;
            // IsPresent is false when the section isn't written in the config file; only then are
            // the system proxy and default credentials enabled, and only the changed sections are
            // saved.
            if (!proxySection.ElementInformation.IsPresent) {
                proxySection.Enabled = true;
                proxySection.UseDefaultCredentials = true;
                proxySection.Proxy.UseSystemDefault = ProxyElement.UseSystemDefaultValues.True;
                configuration.Save(ConfigurationSaveMode.Modified);
            }
            SettingsSection settingsSection = configuration.GetSection("system.net/settings") as SettingsSection;
            // Same pattern as the proxy section, so a setting already in the file is left
            // unchanged.
            if (!settingsSection.ElementInformation.IsPresent) {
                settingsSection.ServicePointManager.Expect100Continue = true;
                configuration.Save(ConfigurationSaveMode.Modified);
            }

            // Any other or extra arguments are ignored, and FilenamePreset stays null.
            if (args.Length > 0 && File.Exists(args[0]))
            {
                FilenamePreset = args[0];
            }

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new UploadForm());
        }
    }
}
