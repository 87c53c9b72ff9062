/*
 * Drives the scraping classes against the local learning site that LearnSiteProxy starts and
 * routes requests to, checking login detection, course and courseware extraction, and how
 * HttpHelper handles failed requests and cookies. Each test builds its own HttpHelper or
 * CollectManager, so tests share state only through the site itself, and the logged-in tests take
 * their session from LoginCookie.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using Browser;
using Browser.Html;
using Xunit;

namespace Tests
{
    public class ScrapeTests
    {
        public ScrapeTests()
        {
            // Calling Use from every constructor costs nothing after the first time, because it
            // starts the site only once.
            LearnSiteProxy.Use();
        }

        [Fact]
        public void Login_AccountIsLoggedIn_WrongPasswordIsNot()
        {
            string page = new HttpHelper().GetHtml(LearnSiteProxy.Home, "txtUserName=student&txtPassword=123456", true);
            Assert.True(new SubmitHtml(page).IsLogin);
            Assert.Equal(0, new LoginHtml(page).ParamHash["loginstatus"]);

            page = new HttpHelper().GetHtml(LearnSiteProxy.Home, "txtUserName=student&txtPassword=wrong", true);
            Assert.False(new SubmitHtml(page).IsLogin);
            Assert.Equal(-1, new LoginHtml(page).ParamHash["loginstatus"]);
        }

        [Fact]
        public void GetCourse_GivesEachCourseOnce_NoneWithoutLogin()
        {
            // The cookie header from LoginCookie lets Client act as the logged-in student.
            List<Course> courses = new CollectManager(new Client(LearnSiteProxy.LoginCookie())).GetCourse();

            // Equal compares the sequences item by item, so a duplicated or reordered course fails
            // the test.
            Assert.Equal(new[] { "2386", "2166" }, courses.Select(c => c.Id));
            Assert.Equal(new[] { "高等数学(一)", "大学英语(二)" }, courses.Select(c => c.Name));
            Assert.Equal("http://learn.open.com.cn/StudentCenter/ClassRoom.aspx?CourseID=2386", courses[0].Url);
            // A client with no cookie gets an empty list rather than an exception.
            Assert.Empty(new CollectManager(new Client(null)).GetCourse());
        }

        [Fact]
        public void GetHomeworkList_GivesTheCoursewareLinksMadeAbsolute()
        {
            CollectManager manager = new CollectManager(new Client(LearnSiteProxy.LoginCookie()));

            List<string> links = manager.GetHomeworkList("2386", "http://learn.open.com.cn/StudentCenter/ClassRoom.aspx?CourseID=2386");

            Assert.Equal(new[]
            {
                "http://learn.open.com.cn/StudentCenter/CourseWare/Play.aspx?CourseID=2386&WareID=1",
                "http://learn.open.com.cn/StudentCenter/CourseWare/Play.aspx?CourseID=2386&WareID=2"
            }, links);
        }

        [Fact]
        public void HttpHelper_FailedRequestGivesEmpty_StreamAndSetCookie()
        {
            // FreePort releases the port it found, so nothing listens there and both requests
            // fail.
            string closed = "http://127.0.0.1:" + LearnSiteProxy.FreePort() + "/";
            HttpHelper http = new HttpHelper();
            Assert.Equal("", http.GetHtml(closed));
            Assert.Null(http.GetStream(closed));

            using (StreamReader reader = new StreamReader(http.GetStream(LearnSiteProxy.Home)))
            {
                Assert.Contains("教学平台--登录", reader.ReadToEnd());
            }

            http.GetHtml(LearnSiteProxy.Home, "txtUserName=student&txtPassword=123456", true);
            // After one login SetCookie holds a leading comma followed by the single session
            // cookie.
            Assert.Matches("^,ASP.NET_SessionId=[0-9a-f]{32}$", http.SetCookie);

            // A GET takes its data in the query; a helper without a container of its own still logs in.
            Assert.Contains("教学平台--登录", http.GetHtml(LearnSiteProxy.Home, "a=1", false));
            HttpHelper own = new HttpHelper(http.contentType, "*/*", "Tests");
            // The container passed here is used for the post, and the welcome text shows the login
            // went through with it.
            using (StreamReader reader = new StreamReader(own.GetStream(LearnSiteProxy.Home, "txtUserName=student&txtPassword=123456", true, new CookieContainer())))
            {
                Assert.Contains("欢迎您回来", reader.ReadToEnd());
            }
        }
    }
}
