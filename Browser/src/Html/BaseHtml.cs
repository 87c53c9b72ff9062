using System.Collections;

namespace Browser.Html
{
    /// <summary>
    ///     页面解析基类: the constructor hands the page to ParseHtml, which fills ParamHash.
    /// </summary>
    public class BaseHtml
    {
        public BaseHtml(string html)
        {
            ParamHash = new Hashtable();
            ParseHtml(html);
        }

        /// <summary>
        ///     解析结果
        /// </summary>
        public Hashtable ParamHash { get; private set; }

        public virtual void ParseHtml(string html)
        {
        }
    }
}
