/*
 * Fetches course and courseware pages from a learning site through the given Client's HttpHelper
 * and extracts their links, so every request carries the cookies that helper holds. GetCourse
 * downloads one course-list page and turns each JumpToUniversity anchor into a Course with a
 * classroom URL, deduplicated by id. GetHomeworkList takes one such classroom URL and course id
 * and makes two requests: a GET for the page's hidden state fields, then a POST that replays the
 * courseware postback. From the result it collects absolute, deduplicated link URLs. A failed
 * request yields empty text, so either method then returns an empty list.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;

namespace Browser
{
    public class CollectManager
    {

        public CollectManager(Client client)
        {
            this.Client = client;
        }

        private string courseUrl = "http://learn.open.com.cn/StudentCenter/right.aspx";

        private Regex courseRegex = new Regex("<a.+?class=\"courseLinks\".+?href=\"(?<url>[^\"]+)\"[^>]*?>(?<name>.+?)</a>");

        private Regex courseIdRegex = new Regex("CourseID=(?<id>\\d+)");

        private Regex homeworkRegex = new Regex("<a.+?class=\"courseLinks\" href=\"(?<url>.+?)\"[^>]+?>");

        private Regex viewRegex = new Regex("<input type=\"hidden\" name=\"__VIEWSTATE\" id=\"__VIEWSTATE\" value=\"(?<value>.+?)\" />");

        private Regex validationRegex = new Regex("<input type=\"hidden\" name=\"__EVENTVALIDATION\" id=\"__EVENTVALIDATION\" value=\"(?<value>.+?)\" />");

        public Client Client { get; private set; }

        /// <summary>
        /// Captures the numeric id and link text of each course anchor; [\w\W]+? spans line breaks
        /// and stops at the first closing tag. For example, JumpToUniversity('',1234,0) with text "
        /// Math " gives id "1234" and, after Trim, name "Math".
        /// </summary>
        Regex regex = new Regex("<a href=\"javascript:JumpToUniversity[(]'',(?<courseId>\\d+),0[)];\">(?<courseName>[\\w\\W]+?)</a>");

        public List<Course> GetCourse()
        {
            string html = Client.HttpHelper.GetHtml(courseUrl);

            return GetCourse(html);
        }

        /// <summary>
        /// Scans the page once in document order; the first anchor for each id wins and later ones
        /// are skipped.
        /// </summary>
        private List<Course> GetCourse(string html)
        {
            List<Course> list = new List<Course>();

            foreach (Match match in regex.Matches(html))
            {
                string courseName = match.Groups["courseName"].Value.Trim();
                string courseId = match.Groups["courseId"].Value;

                // http://learn.open.com.cn/StudentCenter/ClassRoom.aspx?CourseID=2386
                string courseUrl = string.Format("http://learn.open.com.cn/StudentCenter/ClassRoom.aspx?CourseID={0}", courseId);

                Course course = new Course() { Url = courseUrl, Name = courseName, Id = courseId };

                if (!IsExistsCourse(course, list))
                {
                    list.Add(course);
                }

            }

            return list;
        }

        /// <summary>
        /// Linear scan comparing Id strings only, so two anchors with different names but the same
        /// id count as one course.
        /// </summary>
        private bool IsExistsCourse(Course course, List<Course> list)
        {
            if (!(list.Count > 0))
            {
                return false;
            }

            else
            {
                bool isExist = false;

                foreach (Course temp in list)
                {
                    if (temp.Id == course.Id)
                    {
                        isExist = true;

                        break;
                    }
                }

                return isExist;
            }
        }

        public List<string> GetHomeworkList(string id, string url)
        {
            //http://learn.open.com.cn/StudentCenter/ClassRoom.aspx?CourseID=2166
            List<string> list = new List<string>();

            //读取文档
            string html = Client.HttpHelper.GetHtml(url);

            // A missing hidden field yields an empty string, and the POST below still goes out
            // with that field empty.
            string view = viewRegex.Match(html).Groups["value"].Value;

            string validation = validationRegex.Match(html).Groups["value"].Value;

            //发送点击事件
            string sendData = string.Format("ctl00$ContentPlaceHolder1$CourseIndex2$ScriptManager1=ctl00$ContentPlaceHolder1$CourseIndex2$UpdatePanel1|ctl00$ContentPlaceHolder1$CourseIndex2$lbtnCourseWare&__EVENTTARGET=ctl00%24ContentPlaceHolder1%24CourseIndex2%24lbtnCourseWare&__EVENTARGUMENT=&__VIEWSTATE={0}&ctl00$ContentPlaceHolder1$CourseIndex2$ddlCourse={1}&__EVENTVALIDATION={2}&", HttpUtility.UrlEncode(view, Encoding.UTF8), id, HttpUtility.UrlEncode(validation, Encoding.UTF8));

            // The POST must carry the hidden state from the GET just above and go through the same
            // helper so the session cookies match. The state values are URL-encoded because base64
            // text contains + / and =, which would otherwise be read as form syntax.
            html = Client.HttpHelper.GetHtml(url, sendData, true);

            foreach (Match m in homeworkRegex.Matches(html))
            {

                // Every ".." in the link is replaced, not only a leading one, and &amp; is
                // unescaped. For example, ../StudentCenter/X.aspx?a=1&amp;b=2 becomes an absolute
                // URL ending in X.aspx?a=1&b=2.
                string homework = m.Groups["url"].Value.Replace("..", "http://learn.open.com.cn").Replace("&amp;", "&");

                // Drops repeats while keeping first-seen order.
                if (!list.Contains(homework))
                {
                    list.Add(homework);
                }

            }

            return list;
        }
    }
}
