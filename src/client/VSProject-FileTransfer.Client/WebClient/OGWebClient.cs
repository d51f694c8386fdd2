/*
 * A WebClient whose requests time out after a number of seconds, 100 by default. Before each
 * request it sets the allowed TLS versions.
 */
using System;
using System.Net;

namespace LANTELIX.FileTransfer.Client.WebClient
{
    public class OGWebClient : System.Net.WebClient
    {
        public int Timeout { get; set; }

        public OGWebClient() : this(100)
        {
        }

        public OGWebClient(int timeout)
        {
            this.Timeout = timeout;
        }

        protected override WebRequest GetWebRequest(Uri uri)
        {
            // This is a process-wide setting, so it also affects connections made elsewhere.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12 | SecurityProtocolType.Tls11;
            WebRequest webRequest = base.GetWebRequest(uri);
            // Seconds become milliseconds, e.g. 30 gives 30000.
            webRequest.Timeout = this.Timeout * 1000;
            return webRequest;
        }
    }
}
