/*
 * Main window that shows the site in tabs and fills the course tree from its events. A login click
 * adds a tab holding a main-type page built from the typed name and password. That page's login
 * event builds a session from its cookie and lists each course with its homework in the tree. Its
 * course-list event adds one points-type tab for each new course link, and each points event
 * stamps the time in the status label.
 */
using Browser.Event;
using System;
using System.Windows.Forms;

namespace Browser
{
    public partial class FrmMain : Form
    {
        public FrmMain()
        {
            InitializeComponent();
        }

        private void BtnLogin_Click(object sender, EventArgs e)
        {
            WebPage page = new WebPage(TxtUserName.Text.Trim(), TxtPassword.Text, "http://learn.open.com.cn/", PageType.Main);
            page.LoginCompleted += Page_LoginCompleted;
            page.LoadCourseListCompleted += Page_LoadCourseListCompleted;
            AddPage("登录", page);
        }

        private void AddPage(string name, WebPage page)
        {
            // The tab's Name is the same string as its text, which is what lets ContainsKey find a
            // course tab by its link.
            TabPage tab = new TabPage(name) { Name = name };
            page.Dock = DockStyle.Fill;
            tab.Controls.Add(page);
            TabMain.TabPages.Add(tab);
        }

        private void Page_LoginCompleted(object sender, LoginEventArgs e)
        {
            CollectManager manager = new CollectManager(new Client(e.Cookie));
            // The tree is cleared first, so a second login replaces the list rather than adding to
            // it.
            TreeCourse.Nodes.Clear();
            foreach (Course course in manager.GetCourse())
            {
                TreeNode node = TreeCourse.Nodes.Add(course.Name);
                foreach (string homework in manager.GetHomeworkList(course.Id, course.Url))
                {
                    node.Nodes.Add(homework);
                }
            }
        }

        private void Page_LoadCourseListCompleted(object sender, CourseEventArgs e)
        {
            // The same growing list comes each time, so only courses without a tab get one.
            foreach (string url in e.CourseUrlList)
            {
                if (!TabMain.TabPages.ContainsKey(url))
                {
                    WebPage page = new WebPage(url, PageType.Integral);
                    page.LoadIntegralCompleted += Page_LoadIntegralCompleted;
                    AddPage(url, page);
                }
            }
        }

        private void Page_LoadIntegralCompleted(object sender, EventArgs e)
        {
            LblStatus.Text = "积分更新：" + DateTime.Now.ToString("HH:mm:ss");
        }
    }
}
