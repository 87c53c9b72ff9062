using System;

namespace Browser.Event
{
    /// <summary>
    ///     登录完成事件
    /// </summary>
    public class LoginEventArgs : EventArgs
    {
        public LoginEventArgs(string cookie)
        {
            Cookie = cookie;
        }

        /// <summary>
        ///     Cookie, as the browser gives it: "a=1; b=2"
        /// </summary>
        public string Cookie { get; private set; }
    }
}
