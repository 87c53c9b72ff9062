/*
 * Decides whether a response shows a logged-in state by checking whether it mentions the student
 * index page path. The constructor parses at once, so IsLogin is ready as soon as the object
 * exists.
 */
using System;
using System.Linq;

namespace Browser.Html
{
    public class SubmitHtml
    {
        public SubmitHtml(string html)
        {
            ParseHtml(html);
        }

        private void ParseHtml(string html)
        {
            // Plain substring test, so any occurrence, even inside a link or script, counts as
            // logged in; a null html throws NullReferenceException.
            if (html.Contains("/StudentCenter/Index.aspx"))
            {
                IsLogin = true;
            }
            else
            {
                IsLogin = false;
            }

        }

        /// <summary>
        /// 是否已登录
        /// </summary>
        private bool _isLogin;
        public bool IsLogin
        {
            get { return _isLogin; }
            set { _isLogin = value; }
        }
    }
}
