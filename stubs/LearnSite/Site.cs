// Stand-in for the learning site http://learn.open.com.cn, which can't be reached here. It serves
// only the pages that Browser asks for, built from site.txt and the request. Programs reach it
// through a proxy setting: run it on a loopback port and start them with
// http_proxy=http://127.0.0.1:PORT.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;

namespace LearnSite
{
    public class Site
    {
        private const string CourseWareTarget = "ctl00$ContentPlaceHolder1$CourseIndex2$lbtnCourseWare";

        private readonly Dictionary<string, string> accounts = new Dictionary<string, string>();

        private readonly List<string[]> courses = new List<string[]>();

        /// <summary>
        /// Session id to user name.
        /// </summary>
        private readonly Dictionary<string, string> sessions = new Dictionary<string, string>();

        private readonly HttpListener listener = new HttpListener();

        static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
            Start(port);
            Console.WriteLine("Learning site stand-in on port {0}", port);
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>
        /// Loads site.txt beside the program and answers on the port from a background thread.
        /// </summary>
        public static void Start(int port)
        {
            Site site = new Site();
            foreach (string line in File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "site.txt")))
            {
                string[] fields = line.Split('\t');
                if (fields[0] == "account")
                {
                    site.accounts[fields[1]] = fields[2];
                }
                else if (fields[0] == "course")
                {
                    site.courses.Add(fields);
                }
            }
            site.listener.Prefixes.Add(string.Format("http://+:{0}/", port));
            site.listener.Start();
            new Thread(site.Serve) { IsBackground = true }.Start();
        }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                byte[] body = Encoding.UTF8.GetBytes(Answer(context.Request, context.Response));
                context.Response.ContentType = "text/html; charset=utf-8";
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        private string Answer(HttpListenerRequest request, HttpListenerResponse response)
        {
            NameValueCollection form = HttpUtility.ParseQueryString(new StreamReader(request.InputStream).ReadToEnd());
            Cookie session = request.Cookies["ASP.NET_SessionId"];
            string user = null;
            if (session != null)
            {
                sessions.TryGetValue(session.Value, out user);
            }
            string path = request.Url.AbsolutePath;
            string site = "http://" + request.Url.Authority;

            if (path == "/")
            {
                string password;
                if (request.HttpMethod == "POST" && form["txtUserName"] != null
                    && accounts.TryGetValue(form["txtUserName"], out password) && password == form["txtPassword"])
                {
                    string id = Guid.NewGuid().ToString("N");
                    sessions[id] = form["txtUserName"];
                    response.AddHeader("Set-Cookie", "ASP.NET_SessionId=" + id + "; path=/; HttpOnly");
                    return Page("欢迎", "<meta http-equiv=\"refresh\" content=\"0;url=/StudentCenter/Index.aspx\" />",
                                HttpUtility.HtmlEncode(form["txtUserName"]) + "，欢迎您回来！<a href=\"/StudentCenter/Index.aspx\">进入</a>");
                }
                return LoginPage();
            }
            if (user == null && path.StartsWith("/StudentCenter/"))
            {
                return LoginPage();
            }
            if (path == "/StudentCenter/Index.aspx")
            {
                return Page("学生中心", "", HttpUtility.HtmlEncode(user) + " 的学生中心");
            }
            if (path == "/StudentCenter/right.aspx")
            {
                StringBuilder nav = new StringBuilder("<ul class=\"myCourseNavUl\">\n");
                StringBuilder table = new StringBuilder("<table>\n");
                foreach (string[] course in courses)
                {
                    string jump = string.Format("<a href=\"javascript:JumpToUniversity('',{0},0);\">", course[1]);
                    string name = HttpUtility.HtmlEncode(course[2]);
                    nav.AppendFormat("<li>{0}{1}</a></li>\n", jump, name);
                    table.AppendFormat("<TR><TH><A target=\"_blank\" href=\"{0}/StudentCenter/ClassRoom.aspx?CourseID={1}\">{2}</A> {3}进入课堂</a></TH></TR>\n",
                                       site, course[1], name, jump);
                }
                return Page("我的课程", "", nav.Append("</ul>\n").Append(table).Append("</table>").ToString());
            }
            string[] classRoom = courses.Find(c => c[1] == request.QueryString["CourseID"]);
            if (path == "/StudentCenter/ClassRoom.aspx" && classRoom != null)
            {
                string viewState = Convert.ToBase64String(Encoding.UTF8.GetBytes("课堂" + classRoom[1]));
                string validation = Convert.ToBase64String(Encoding.UTF8.GetBytes("ddlCourse=" + classRoom[1]));
                if (form["__EVENTTARGET"] == CourseWareTarget && form["__VIEWSTATE"] == viewState
                    && form["__EVENTVALIDATION"] == validation
                    && form["ctl00$ContentPlaceHolder1$CourseIndex2$ddlCourse"] == classRoom[1])
                {
                    StringBuilder links = new StringBuilder();
                    string[] wares = classRoom[3].Split(' ');
                    for (int i = 0; i < wares.Length; i++)
                    {
                        links.AppendFormat("<a id=\"ware{0}\" class=\"courseLinks\" href=\"../StudentCenter/{1}\" target=\"_blank\">课件{0}</a>\n",
                                           i + 1, HttpUtility.HtmlEncode(wares[i]));
                    }
                    return links.ToString();
                }
                return Page("我的课堂", "", string.Format(
                    "<form method=\"post\" action=\"ClassRoom.aspx?CourseID={0}\">\n" +
                    "<input type=\"hidden\" name=\"__VIEWSTATE\" id=\"__VIEWSTATE\" value=\"{1}\" />\n" +
                    "<input type=\"hidden\" name=\"__EVENTVALIDATION\" id=\"__EVENTVALIDATION\" value=\"{2}\" />\n" +
                    "我的课堂：{3}</form>", classRoom[1], viewState, validation, HttpUtility.HtmlEncode(classRoom[2])));
            }
            response.StatusCode = 404;
            return "";
        }

        private static string LoginPage()
        {
            return Page("教学平台--登录", "",
                        "<form method=\"post\" action=\"/\">\n" +
                        "<input type=\"text\" name=\"txtUserName\" id=\"txtUserName\" />\n" +
                        "<input type=\"password\" name=\"txtPassword\" id=\"txtPassword\" />\n" +
                        "<input type=\"submit\" value=\"登录\" />\n</form>");
        }

        private static string Page(string title, string head, string body)
        {
            return string.Format("<html>\n<head><title>{0}</title>{1}</head>\n<body>\n{2}\n</body>\n</html>", title, head, body);
        }
    }
}
