using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Browser
{
    /// <summary>
    ///     浏览器: raises BeforeNewWindow when a page asks for a new window.
    /// </summary>
    public class MyWebBrowser : WebBrowser
    {
        /// <summary>
        ///     打开新窗口前; setting Cancel refuses the window.
        /// </summary>
        public event EventHandler<ExtendedBrowserMessageEventArgs> BeforeNewWindow;

        protected override void OnNewWindow(CancelEventArgs e)
        {
            var args = new ExtendedBrowserMessageEventArgs();
            if (BeforeNewWindow != null)
            {
                BeforeNewWindow(this, args);
            }
            e.Cancel = args.Cancel;
            base.OnNewWindow(e);
        }
    }

    /// <summary>
    ///     新窗口事件
    /// </summary>
    public class ExtendedBrowserMessageEventArgs : CancelEventArgs
    {
    }
}
