/*
 * Reads a pipe-separated definition from a URL, which an environment variable can override, and
 * caches the service base URL and update details in static fields. Each getter loads the
 * definition only when its own field is still empty. DownloadFile fetches a file and reports
 * success as a bool, with a 30-second timeout.
 */
using System;
using System.Net;

namespace LANTELIX.FileTransfer.Client.WebClient
{
    class Helper
    {
        public class UpdateInfo
        {
            public Version UpdateVersion { get; set; }
            public string DownloadPath { get; set; }
        }

        private static String urlBase = null;
        private static UpdateInfo updateInfo = null;

        private static void initFileTransferDefinition()
        {
            using (var client = new OGWebClient(30))
            {
                var contentDefinition = client.DownloadString(Environment.GetEnvironmentVariable("FILETRANSFER_DEFINITION_URL") ?? "https://updates.example/getLANTELIX.FileTransfer.Definition.ini");
                if (!string.IsNullOrEmpty(contentDefinition))
                {
                    var split = contentDefinition.Split('|');
                    urlBase = split[0];
                    updateInfo = new UpdateInfo { UpdateVersion = new Version(split[1]), DownloadPath = split[2] };
                }
            }
        }

        public static String GetServiceLocation()
        {
            // An empty definition caches nothing, so each later call downloads it again.
            if(string.IsNullOrEmpty(urlBase))
            {
                initFileTransferDefinition();
            }
            return urlBase;
        }

        public static UpdateInfo GetUpdateInfo()
        {
            if (updateInfo == null)
            {
                initFileTransferDefinition();
            }
            return updateInfo;
        }

        public static bool DownloadFile(string src, string dest)
        {
            try
            {
                using (var client = new OGWebClient(30))
                {
                    client.DownloadFile(src, dest);
                }
                return true;
            }
            catch
            {
                // Any exception, such as a bad URL or a write error, is turned into false.
                return false;
            }
        }
    }
}
