/*
 * Drives the windows in-process through their controls and, by reflection, their private handlers,
 * and starts the built program once as a separate process. Find looks a control up by name
 * anywhere below a parent. Raise calls a non-public instance method, so tests can fire page events
 * directly. Login presses the login button and returns the page placed in the first tab.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Browser;
using Browser.Event;
using RegUtil;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The windows need a display (xvfb-run).
    /// </summary>
    public class BrowserTests
    {
        /// <summary>
        /// Searching all children reaches nested controls; a missing name gives an empty array, so
        /// indexing it throws.
        /// </summary>
        private static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true)[0];
        }

        private static void Raise(object target, string method, params object[] arguments)
        {
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, arguments);
        }

        /// <summary>
        /// Shows the main window, fills in the account and presses 登录; gives the login page.
        /// </summary>
        private static WebPage Login(FrmMain main)
        {
            main.Show();
            Find<TextBox>(main, "TxtUserName").Text = "student";
            Find<TextBox>(main, "TxtPassword").Text = "123456";
            Find<Button>(main, "BtnLogin").PerformClick();
            // The login page is the only control of the first tab, as AddPage places it.
            return (WebPage)Find<TabControl>(main, "TabMain").TabPages[0].Controls[0];
        }

        [Fact]
        public void Register_RefusesAWrongCode()
        {
            // A 16-character code can never equal the 64-character hex SHA-256 string, so this is
            // refused on any machine.
            Assert.False(RegisterUtil.Register("REGISTRATION_KEY_PLACEHOLDER", "0123456789ABCDEF"));
        }

        [Fact]
        public void Start_ShowsTheRegistrationWindowAndWaits()
        {
            using (Process process = Process.Start(new ProcessStartInfo("mono", "Browser.exe")
            {
                WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory,
                UseShellExecute = false
            }))
            {
                // WaitForExit returning false means the process was still running after five
                // seconds, as it is while the registration window waits; Kill then ends it.
                Assert.False(process.WaitForExit(5000));
                process.Kill();
            }
        }

        [Fact]
        public void Login_OpensTheSiteInATabThatRefusesNewWindows()
        {
            using (FrmMain main = new FrmMain())
            {
                WebPage page = Login(main);

                Assert.Equal(1, Find<TabControl>(main, "TabMain").TabCount);
                CancelEventArgs newWindow = new CancelEventArgs();
                // MyWebBrowser copies the handler's Cancel into the event's arguments, so a true
                // Cancel here shows that the page refused the new window.
                Raise(Find<MyWebBrowser>(page, "WebBrowser"), "OnNewWindow", newWindow);
                Assert.True(newWindow.Cancel);
            }
        }

        [Fact]
        public void LoginCompleted_ListsTheCoursesWithTheirCourseware()
        {
            using (FrmMain main = new FrmMain())
            {
                // Raising the page's login event with the proxy's cookie runs FrmMain's handler,
                // which fills the tree.
                Raise(Login(main), "OnLoginCompleted", new LoginEventArgs(LearnSiteProxy.LoginCookie()));

                TreeView tree = Find<TreeView>(main, "TreeCourse");
                // There are two courses at the top level; the first has two homework entries and
                // the second has one.
                Assert.Equal(2, tree.Nodes.Count);
                Assert.Equal("高等数学(一)", tree.Nodes[0].Text);
                Assert.Equal(2, tree.Nodes[0].Nodes.Count);
                Assert.Single(tree.Nodes[1].Nodes);
            }
        }

        [Fact]
        public void CourseList_OpensEachCourseOnce_AndShowsItsPoints()
        {
            System.Timers.Timer timer;
            using (FrmMain main = new FrmMain())
            {
                WebPage page = Login(main);
                TabControl tabs = Find<TabControl>(main, "TabMain");
                var urls = new System.Collections.Generic.List<string> { "http://learn.open.com.cn/StudentCenter/ClassRoom.aspx?CourseID=2386" };
                Raise(page, "OnLoadCourseListCompleted", new CourseEventArgs(urls));
                urls.Add("http://learn.open.com.cn/StudentCenter/ClassRoom.aspx?CourseID=2166");
                Raise(page, "OnLoadCourseListCompleted", new CourseEventArgs(urls));
                // The second event repeats the first link, so only one new tab is added: the login
                // tab plus two course tabs make three.
                Assert.Equal(3, tabs.TabCount);

                // The points timer starts with each load of the page; its first tick refreshes the
                // page, the next reports the points, on the window's thread.
                tabs.SelectedIndex = 1;
                WebPage course = (WebPage)tabs.TabPages[1].Controls[0];
                // The private Timer field is read so the test can shorten its interval and check,
                // after disposal, that it stopped.
                timer = (System.Timers.Timer)typeof(WebPage).GetField("Timer", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(course);
                int ticks = 0, ticksBeforePoints = -1;
                bool onWindowThread = false;
                Thread window = Thread.CurrentThread;
                course.LoadIntegralCompleted += delegate
                {
                    if (ticksBeforePoints < 0) { ticksBeforePoints = ticks; onWindowThread = Thread.CurrentThread == window; }
                };
                Raise(course, "WebBrowser_DocumentCompleted", null, null);
                Raise(course, "WebBrowser_DocumentCompleted", null, null);
                timer.Elapsed += delegate { ticks++; };
                timer.Interval = 100;
                // This pumps the window's messages every 10 ms, letting work sent to the window's
                // thread run, and gives up after 500 rounds if no points arrive.
                for (int wait = 0; wait < 500 && ticksBeforePoints < 0; wait++)
                {
                    Application.DoEvents();
                    Thread.Sleep(10);
                }
                Assert.Equal(1, ticksBeforePoints);
                Assert.True(onWindowThread);
                Assert.StartsWith("积分更新：", Find<Label>(main, "LblStatus").Text);
            }
            // Disposing the window at the end of the using block must have stopped the timer.
            Assert.False(timer.Enabled);
        }
    }
}
