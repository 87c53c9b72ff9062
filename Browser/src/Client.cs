using System;

namespace Browser
{
    /// <summary>
    ///     A site session: an HttpHelper holding the cookies that the browser's login gave.
    /// </summary>
    public class Client
    {
        /// <summary>
        ///     cookie is the browser's "a=1; b=2" string; a null one leaves the session empty.
        /// </summary>
        public Client(string cookie)
        {
            HttpHelper = new HttpHelper();
            if (!string.IsNullOrEmpty(cookie))
            {
                HttpHelper.CookieContainer.SetCookies(new Uri("http://learn.open.com.cn/"), cookie.Replace(';', ','));
            }
        }

        public HttpHelper HttpHelper { get; private set; }
    }
}
