/*
 * Hosts a browser control that loads a URL at construction, then handles each finished page
 * according to the pageType fixed in the constructor. For Main pages, the page text is sorted into
 * a sub-page kind. A login page gets the stored credentials filled in. A home page has its cookies
 * read, passed out through LoginCompleted, and then triggers a navigation to a fixed
 * student-center page. A course list has its links gathered into a list that persists between
 * loads. Integral pages start a one-minute timer whose ticks refresh the page once and then raise
 * LoadIntegralCompleted.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Text.RegularExpressions;
using System.Timers;
using System.Windows.Forms;
using Browser.Event;
using Timer = System.Timers.Timer;

namespace Browser
{
    /// <summary>
    ///     网页显示控件
    /// </summary>
    public class WebPage : UserControl
    {
        /// <summary>
        /// 浏览器
        /// </summary>
        private MyWebBrowser WebBrowser;

        /// <summary>
        ///     计时器执行次数
        /// </summary>
        private int count;

        /// <summary>
        ///     课程正则表达式
        /// </summary>
        private readonly Regex courseRegex;

        /// <summary>
        ///     课程链接集合
        /// </summary>
        private readonly List<string> courseUrlList;

        /// <summary>
        ///     界面设计器所需的变量。
        /// </summary>
        private IContainer components = null;

        /// <summary>
        ///     网页类型
        /// </summary>
        private readonly PageType pageType;

        /// <summary>
        ///     加载定时器
        /// </summary>
        private readonly Timer Timer;

        /// <summary>
        ///     监控页面用户名
        /// </summary>
        private readonly string username;

        /// <summary>
        ///     监控页面密码
        /// </summary>
        private readonly string userpwd;

        /// <summary>
        ///     构造函数
        /// </summary>
        public WebPage(string url, PageType pageType)
        {
            // The pattern captures the href of a link inside a TH cell as "url" and the link text
            // as "name"; only "url" is read later, in ProcessCourse.
            courseRegex =
                new Regex(
                    "<TH><A.+?href=\"(?<url>[^\"]+)\">(?<name>.+?)</A>.+?</TH>");
            // The list lives as long as the control, so URLs gathered on several course-list loads
            // accumulate rather than being replaced.
            courseUrlList = new List<string>();
            // The timer is only configured and started when an Integral page finishes loading;
            // Dispose releases it along with the control.
            Timer = new Timer();
            count = 0;
            this.pageType = pageType;
            // InitializeComponent must run before InitUrl, because it creates WebBrowser and hooks
            // DocumentCompleted; in the other order, Navigate would be called on a null field.
            InitializeComponent();
            InitUrl(url);
        }

        /// <summary>
        ///     构造函数
        /// </summary>
        public WebPage(string username, string userpwd, string url, PageType pageType)
        {
            courseRegex =
                new Regex(
                    "<TH><A.+?href=\"(?<url>[^\"]+)\">(?<name>.+?)</A>.+?</TH>");
            courseUrlList = new List<string>();
            Timer = new Timer();
            count = 0;
            // Only this constructor sets username and userpwd, which ProcessLogin writes into the
            // login form; with the other constructor both stay null.
            this.username = username;
            this.userpwd = userpwd;
            this.pageType = pageType;
            InitializeComponent();
            InitUrl(url);
        }

        /// <summary>
        ///     加载课程完成
        /// </summary>
        public event EventHandler<CourseEventArgs> LoadCourseListCompleted;

        /// <summary>
        ///     加载积分完成
        /// </summary>
        public event EventHandler LoadIntegralCompleted;

        /// <summary>
        ///     登录完成
        /// </summary>
        public event EventHandler<LoginEventArgs> LoginCompleted;

        /// <summary>
        ///     清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
            {
                // The timer is released only on the disposing path, that is from Dispose() and not
                // from a finalizer.
                Timer.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        ///     获取Cookie
        /// </summary>
        private string GetCookies(string url)
        {
            // The first call uses a 256-character buffer. If it fails, the buffer is rebuilt with
            // the dataSize value left by that call, and the call is tried once more.
            uint dataSize = 256;
            var sb = new StringBuilder((int) dataSize);

            if (!InternetGetCookieEx(url, null, sb, ref dataSize, 0x2000, IntPtr.Zero))
            {
                if (dataSize < 0)
                {
                    return null;
                }
                sb = new StringBuilder((int) dataSize);
                if (!InternetGetCookieEx(url, null, sb,
                                         ref dataSize, 0x00002000, IntPtr.Zero))
                {
                    // A second failure returns null, and ProcessIndex passes that null on as-is in
                    // LoginEventArgs.
                    return null;
                }
            }

            return sb.ToString();
        }

        /// <summary>
        ///     获取是那个子页面
        /// </summary>
        private MainSub GetMainSub(string html)
        {
            // The checks run in order and the first match wins, so a page containing both "学生中心"
            // and the course navigation list is treated as Index; a page matching none of them
            // stays Unknow.
            var result = MainSub.Unknow;
            if (html.Contains("教学平台--登录"))
            {
                return MainSub.Login;
            }
            else if (html.Contains("学生中心"))
            {
                return MainSub.Index;
            }
            else if (html.Contains(@"<ul class=""myCourseNavUl"">"))
            {
                return MainSub.CourseList;
            }
            else if(html.Contains("我的课堂"))
            {
                // ProcessMain has no case for HomeworkList, so pages classified this way are
                // recognised but otherwise left alone.
                result = MainSub.HomeworkList;
            }
            return result;
        }

        /// <summary>
        ///     初始化网页地址
        /// </summary>
        private void InitUrl(string url)
        {
            // Navigation is asynchronous, so all further work happens in
            // WebBrowser_DocumentCompleted once the page finishes loading.
            WebBrowser.Navigate(url);
        }

        /// <summary>
        ///     课程列表加载完毕
        /// </summary>
        private void OnLoadCourseListCompleted(CourseEventArgs e)
        {
            if (LoadCourseListCompleted != null)
            {
                LoadCourseListCompleted(this, e);
            }
        }


        /// <summary>
        ///     加载积分完成
        /// </summary>
        private void OnLoadIntegralCompleted(EventArgs e)
        {
            if (LoadIntegralCompleted != null)
            {
                LoadIntegralCompleted(this, e);
            }
        }

        /// <summary>
        ///     登录完成
        /// </summary>
        private void OnLoginCompleted(LoginEventArgs e)
        {
            if (LoginCompleted != null)
            {
                LoginCompleted(this, e);
            }
        }

        /// <summary>
        ///     处理课程列表
        /// </summary>
        private void ProcessCourse(HtmlDocument doc)
        {
            // Only the body's InnerHtml is searched, not the full DocumentText. Contains does a
            // linear check, so a URL already found on an earlier load is not added a second time.
            foreach (Match match in courseRegex.Matches(doc.Body.InnerHtml))
            {
                string url = match.Groups["url"].Value;
                if (!courseUrlList.Contains(url))
                {
                    courseUrlList.Add(url);
                }
            }
            // Handlers receive the whole accumulated list on every load, not just the links
            // matched on this page.
            OnLoadCourseListCompleted(new CourseEventArgs(courseUrlList));
        }

        /// <summary>
        ///     处理首页
        /// </summary>
        private void ProcessIndex(HtmlDocument doc)
        {
            // The cookie is read for the same URL that is navigated to next, so handlers get it
            // before that page loads. That page's completion comes back through DocumentCompleted
            // and is classified again by GetMainSub.
            string cookie = GetCookies("http://learn.open.com.cn/StudentCenter/right.aspx");
            OnLoginCompleted(new LoginEventArgs(cookie));
            WebBrowser.Navigate("http://learn.open.com.cn/StudentCenter/right.aspx");
        }

        /// <summary>
        ///     处理获取分数
        /// </summary>
        private void ProcessIntegral()
        {
            // 60000 ms is one minute. The control is the SynchronizingObject, so Elapsed and
            // LoadIntegralCompleted run on the UI thread. Each load of the page comes here, and
            // the handler is attached only once.
            Timer.Interval = 60000;
            Timer.SynchronizingObject = this;
            Timer.Elapsed -= Timer_Elapsed;
            Timer.Elapsed += Timer_Elapsed;
            Timer.Start();
        }

        /// <summary>
        ///     处理登录
        /// </summary>
        private void ProcessLogin(HtmlDocument doc)
        {
            // Only the two fields found by id are filled in and the form is not submitted here; a
            // field that is missing is skipped by SetValue.
            HtmlElement userName = doc.GetElementById("txtUserName");
            SetValue(userName, username);
            HtmlElement password = doc.GetElementById("txtPassword");
            SetValue(password, userpwd);
        }

        /// <summary>
        ///     处理主界面
        /// </summary>
        private void ProcessMain(MainSub sub, HtmlDocument doc)
        {
            // Only Login, Index and CourseList are handled; HomeworkList and Unknow fall through
            // with nothing done.
            switch (sub)
            {
                case MainSub.Login:
                    ProcessLogin(doc);
                    break;
                case MainSub.Index:
                    ProcessIndex(doc);
                    break;
                case MainSub.CourseList:
                    ProcessCourse(doc);
                    break;
            }
        }

        /// <summary>
        ///     设置Html元素的Value值
        /// </summary>
        /// <param name="ele"></param>
        /// <param name="value"></param>
        private void SetValue(HtmlElement ele, string value)
        {
            if (ele != null)
            {
                ele.SetAttribute("value", value);
            }
        }

        /// <summary>
        ///     计时器
        /// </summary>
        private void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Ticks arrive once a minute while the timer runs. The first tick (count 1) only
            // refreshes the page, and every later tick (count 2, 3 and so on) raises
            // LoadIntegralCompleted. count is set to zero only in the constructors.
            count++;
            if (count > 1)
            {
                OnLoadIntegralCompleted(new EventArgs());
            }
            else
            {
                WebBrowser.Refresh();
            }
        }

        private void WebBrowser_BeforeNewWindow(object sender, ExtendedBrowserMessageEventArgs e)
        {
            // Every new-window request raised by the browser is cancelled, whatever its target.
            e.Cancel = true;
        }

        /// <summary>
        ///     网页被加载后
        /// </summary>
        private void WebBrowser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            // DocumentCompleted runs the handling for the pageType chosen at construction; any
            // other pageType value does nothing.
            switch (pageType)
            {
                case PageType.Main:
                    // The full DocumentText is used for classification, while ProcessMain works on
                    // the parsed Document.
                    var sub = GetMainSub(WebBrowser.DocumentText);
                    ProcessMain(sub, WebBrowser.Document);
                    break;
                case PageType.Integral:
                    ProcessIntegral();
                    break;
            }
        }

        /// <summary>
        ///     设计器支持所需的方法 - 不要
        ///     使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.WebBrowser = new MyWebBrowser();
            this.SuspendLayout();
            // 
            // WebBrowser
            // 
            this.WebBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.WebBrowser.Location = new System.Drawing.Point(0, 0);
            this.WebBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            this.WebBrowser.Name = "WebBrowser";
            this.WebBrowser.Size = new System.Drawing.Size(150, 150);
            this.WebBrowser.TabIndex = 0;
            this.WebBrowser.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(this.WebBrowser_DocumentCompleted);
            this.WebBrowser.BeforeNewWindow += new EventHandler<ExtendedBrowserMessageEventArgs>(this.WebBrowser_BeforeNewWindow);
            // 
            // WebPage
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.WebBrowser);
            this.Name = "WebPage";
            this.ResumeLayout(false);
        }

        #region InternetGetCookieEx

        /// <summary>
        /// The wininet cookie reader used by GetCookies; pcchCookieData is passed by ref so that
        /// the call can report a size back in dataSize.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("wininet.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto,
            SetLastError = true)]
        private static extern bool InternetGetCookieEx(
            string pchURL,
            string pchCookieName,
            StringBuilder pchCookieData,
            ref uint pcchCookieData,
            int dwFlags,
            IntPtr lpReserved);

        #endregion

        #region InternetSetCookieEx

        [System.Runtime.InteropServices.DllImport("wininet.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto,
            SetLastError = true)]
        private static extern int InternetSetCookieEx(
            string lpszURL,
            string lpszCookieName,
            string lpszCookieData,
            int dwFlags,
            IntPtr dwReserved);

        #endregion
    }
}
