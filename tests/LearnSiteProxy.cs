using System.Net;
using System.Net.Sockets;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Starts the learning site's stand-in once, on a free loopback port, and points every request
    /// at it through WebRequest.DefaultWebProxy.
    /// </summary>
    static class LearnSiteProxy
    {
        public const string Home = "http://learn.open.com.cn/";

        private static bool started;

        public static void Use()
        {
            lock (typeof(LearnSiteProxy))
            {
                if (!started)
                {
                    int port = FreePort();
                    LearnSite.Site.Start(port);
                    WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port);
                    started = true;
                }
            }
        }

        public static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// Logs the stand-in's account in and gives the session cookie as a browser hands it on.
        /// </summary>
        public static string LoginCookie()
        {
            Use();
            HttpHelper http = new HttpHelper();
            http.GetHtml(Home, "txtUserName=student&txtPassword=123456", true);
            return http.CookieContainer.GetCookieHeader(new System.Uri(Home));
        }
    }
}
