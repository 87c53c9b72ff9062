/*
 * Wraps HttpWebRequest to fetch pages as text or as open streams, by GET or POST, sending cookies,
 * fixed browser-like Accept and User-Agent headers and optional credentials. The short overloads
 * near the end pass the instance CookieContainer to the full overloads, which do the work.
 * Failures inside a request are caught and come back as an empty string or a null stream rather
 * than an exception. Each successful response may overwrite SetCookie and ResponseInfo, so these
 * reflect only the latest call that set them and are shared by everything using the instance.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Net;
using System.Web;
using System.Text.RegularExpressions;

public class HttpHelper {
    #region 成员

    /// <summary>
    /// Cookie jar for the short overloads; successful GET and stream responses also copy their
    /// cookies into it. When it is null, those overloads send requests without cookies and nothing
    /// is copied back.
    /// </summary>
    private CookieContainer _cookieContainer;
    /// <summary>
    /// COOKIE身份认证容器
    /// </summary>
    public CookieContainer CookieContainer {
        get { return _cookieContainer; }
        set { _cookieContainer = value; }
    }

    /// <summary>
    /// 页面编码
    /// </summary>
    public Encoding Encoding {
        get { return encoding; }
        set { encoding = value; }
    }

    /// <summary>
    /// Sent as the Accept header on every request; the constructors that take three strings replace
    /// it together with the content type and user agent.
    /// </summary>
    private string accept = "image/gif, image/x-xbitmap, image/jpeg, image/pjpeg, application/x-shockwave-flash, application/x-silverlight, application/vnd.ms-excel, application/vnd.ms-powerpoint, application/msword, application/x-ms-application, application/x-ms-xbap, application/vnd.ms-xpsdocument, application/xaml+xml, application/x-silverlight-2-b1, */*";

    /// <summary>
    /// Sent as the User-Agent header on every request, presenting the client as Internet Explorer 8
    /// on an older Windows.
    /// </summary>
    private string userAgent = "Mozilla/4.0 (compatible; MSIE 8.0; Windows NT 5.1; Trident/4.0; QQDownload 732; GTB7.4; .NET CLR 2.0.50727; .NET CLR 3.0.4506.2152; .NET CLR 3.5.30729; .NET4.0C; .NET4.0E)";

    /// <summary>
    /// Decodes every response body. Request bodies do not use it: they are encoded with
    /// Encoding.Default.
    /// </summary>
    private Encoding encoding = Encoding.GetEncoding("utf-8");

    /// <summary>
    /// Both stay empty until SetCredentials is called; while username is empty, no request gets
    /// credentials.
    /// </summary>
    private string username = string.Empty;
    private string password = string.Empty;

    /// <summary>
    /// This becomes ServicePoint.ConnectionLimit in GetStream, the number of connections allowed at
    /// once to the host. The ServicePoint is shared by every request to that host in the process.
    /// </summary>
    private int connectionLimit = 300;

    /// <summary>
    /// Backs SetCookie: a leading comma plus the filtered name=value pairs from the latest response
    /// that had a Set-Cookie header, e.g. ",sid=abc,uid=5". A response without that header leaves
    /// the previous value.
    /// </summary>
    private string _SetCookie;
    /// <summary>
    /// 获取Cookie
    /// </summary>
    public string SetCookie {
        get { return _SetCookie; }
        set { _SetCookie = value; }
    }

    /// <summary>
    /// Backs ResponseInfo: the final response URI of the latest call that records it, which differs
    /// from the requested URL after a redirect.
    /// </summary>
    private string _ResponseInfo;
    /// <summary>
    /// 返回信息
    /// </summary>
    public string ResponseInfo {
        get { return _ResponseInfo; }
        set { _ResponseInfo = value; }
    }

    /// <summary>
    /// Sent as Content-Type on every request, GETs included; the default matches form bodies such
    /// as the postback that CollectManager builds.
    /// </summary>
    public string contentType = "application/x-www-form-urlencoded";

    #endregion 成员

    #region 构造

    /// <summary>
    /// Starts with its own empty jar, so cookies from one call, such as a login, are sent on later
    /// calls on this instance.
    /// </summary>
    public HttpHelper() {
        CookieContainer = new CookieContainer();
    }

    /// <summary>
    /// Uses the caller's container, so several helpers can share one session; passing null gives
    /// the no-cookie behaviour described for CookieContainer.
    /// </summary>
    public HttpHelper(CookieContainer cc) {
        CookieContainer = cc;
    }

    /// <summary>
    /// Leaves CookieContainer null, so the short overloads send no cookies until a container is
    /// assigned.
    /// </summary>
    public HttpHelper(string contentType, string accept, string userAgent) {
        this.contentType = contentType;
        this.accept = accept;
        this.userAgent = userAgent;
    }

    public HttpHelper(CookieContainer cc, string contentType, string accept, string userAgent) {
        this.CookieContainer = cc;
        this.contentType = contentType;
        this.accept = accept;
        this.userAgent = userAgent;
    }

    #endregion 构造

    /// <summary>
    /// 设置认证
    /// </summary>
    /// <param name="username"></param>
    /// <param name="password"></param>
    public void SetCredentials(string username, string password) {
        // Stored for later POSTs; only the POST paths attach them as a NetworkCredential, and GETs
        // never do.
        this.username = username;
        this.password = password;
    }

    #region GetHtml

    /// <summary>
    /// A null or empty postData turns the call into a plain GET on url; with isPost false the data
    /// goes into url's query string, as a GET carries no body. Non-ASCII text in postData
    /// is sent in the machine's code page unless the caller has already percent-encoded it.
    /// </summary>
    public string GetHtml(string url, string postData, bool isPost, CookieContainer cookieContainer) {
        if (string.IsNullOrEmpty(postData)) { return GetHtml(url, cookieContainer); }
        if (!isPost) { return GetHtml(GetUrl(url, postData), cookieContainer); }

        HttpWebResponse resp = null;
        try {
            byte[] data = Encoding.Default.GetBytes(postData);

            HttpWebRequest req = WebRequest.Create(url) as HttpWebRequest;
            // A null container here means this request neither sends nor stores cookies.
            req.CookieContainer = cookieContainer;
            req.ContentType = this.contentType;
            // The Referer header is the target URL itself.
            req.Referer = url;
            req.Accept = accept;
            req.UserAgent = userAgent;
            req.Method = "POST";
            // ContentLength must be set before GetRequestStream and counts bytes, not characters;
            // a character taking two bytes in the code page adds 2.
            req.ContentLength = data.Length;
            // Turns off the Expect: 100-continue handshake so the body follows the headers at
            // once. The setting lives on the ServicePoint, which every request to that host
            // shares.
            req.ServicePoint.Expect100Continue = false;
            if (!string.IsNullOrEmpty(username)) {
                req.Credentials = new NetworkCredential(username, password);
            }

            // The body must be written in full and the stream closed before GetResponse.
            Stream stream = req.GetRequestStream();
            stream.Write(data, 0, data.Length);
            stream.Close();

            // GetResponse throws WebException for error statuses such as 404 or 500, so those end
            // in the catch and the error page body is lost.
            resp = req.GetResponse() as HttpWebResponse;
            Stream respStream = resp.GetResponseStream();
            StreamReader reader = new StreamReader(respStream, encoding);
            string result = reader.ReadToEnd();

            if (resp.Headers["Set-Cookie"] != null) {
                // Unlike the other text overloads, this one leaves ResponseInfo unchanged.
                SetCookie = "," + GetSetCookie(resp.Headers["Set-Cookie"]);
            }

            reader.Close();
            respStream.Close();
            // Abort and Close run only after ReadToEnd, so the returned text is complete.
            req.Abort();
            resp.Close();

            return result;
        }
        catch (Exception ex) {
            if (null != resp) {
                resp.Close();
            }
            return string.Empty;
        }
    }

    /// <summary>
    /// Posts the bytes exactly as given, with no re-encoding. Only null falls back to a GET, so an
    /// empty array with isPost true still sends a POST with Content-Length 0. With isPost false the
    /// bytes are decoded with Encoding.Default and appended to the query string.
    /// </summary>
    public string GetHtml(string url, byte[] postData, bool isPost, CookieContainer cookieContainer) {
        if (postData == null) { return GetHtml(url, cookieContainer); }
        if (!isPost) { return GetHtml(GetUrl(url, Encoding.Default.GetString(postData)), cookieContainer); }

        HttpWebResponse resp = null;
        try {
            byte[] data = postData;

            HttpWebRequest req = WebRequest.Create(url) as HttpWebRequest;
            req.CookieContainer = cookieContainer;
            req.ContentType = this.contentType;
            req.Referer = url;
            req.Accept = accept;
            req.UserAgent = userAgent;
            req.Method = "POST";
            req.ContentLength = data.Length;
            req.ServicePoint.Expect100Continue = false;
            if (!string.IsNullOrEmpty(username)) {
                req.Credentials = new NetworkCredential(username, password);
            }

            Stream stream = req.GetRequestStream();
            stream.Write(data, 0, data.Length);
            stream.Close();

            resp = req.GetResponse() as HttpWebResponse;
            Stream respStream = resp.GetResponseStream();
            StreamReader reader = new StreamReader(respStream, encoding);
            string result = reader.ReadToEnd();

            if (resp.Headers["Set-Cookie"] != null) {
                SetCookie = "," + GetSetCookie(resp.Headers["Set-Cookie"]);
            }

            // Records the address the response finally came from, after any redirects the request
            // followed.
            if (resp.ResponseUri != null) {
                ResponseInfo = resp.ResponseUri.ToString();
            }

            reader.Close();
            respStream.Close();
            req.Abort();
            resp.Close();

            return result;
        }
        catch (Exception ex) {
            if (null != resp) {
                resp.Close();
            }
            return string.Empty;
        }
    }

    /// <summary>
    /// Same steps as the first POST overload but with an explicit Referer, and it also records
    /// ResponseInfo. With isPost false it goes to the GET overload that takes a referer, so the
    /// referer is kept.
    /// </summary>
    public string GetHtml(string url, string referer, string postData, bool isPost, CookieContainer cookieContainer) {
        if (string.IsNullOrEmpty(postData)) { return GetHtml(url, cookieContainer); }
        if (!isPost) { return GetHtml(GetUrl(url, postData), referer, cookieContainer); }

        HttpWebResponse resp = null;
        try {
            byte[] data = Encoding.Default.GetBytes(postData);

            HttpWebRequest req = WebRequest.Create(url) as HttpWebRequest;
            req.CookieContainer = cookieContainer;
            req.ContentType = this.contentType;
            req.Referer = referer;
            req.Accept = accept;
            req.UserAgent = userAgent;
            req.Method = "POST";
            req.ContentLength = data.Length;
            req.ServicePoint.Expect100Continue = false;
            if (!string.IsNullOrEmpty(username)) {
                req.Credentials = new NetworkCredential(username, password);
            }

            Stream stream = req.GetRequestStream();
            stream.Write(data, 0, data.Length);
            stream.Close();

            resp = req.GetResponse() as HttpWebResponse;
            Stream respStream = resp.GetResponseStream();
            StreamReader reader = new StreamReader(respStream, encoding);
            string result = reader.ReadToEnd();

            if (resp.Headers["Set-Cookie"] != null) {
                SetCookie = "," + GetSetCookie(resp.Headers["Set-Cookie"]);
            }

            if (resp.ResponseUri != null) {
                ResponseInfo = resp.ResponseUri.ToString();
            }

            reader.Close();
            respStream.Close();
            req.Abort();
            resp.Close();

            return result;
        }
        catch (Exception ex) {
            if (null != resp) {
                resp.Close();
            }
            return string.Empty;
        }
    }

    public string GetHtml(string url, CookieContainer cookieContainer) {

        HttpWebResponse resp = null;
        try {
            HttpWebRequest req = WebRequest.Create(url) as HttpWebRequest;
            req.CookieContainer = cookieContainer;
            req.ContentType = this.contentType;
            req.Referer = url;
            req.Accept = accept;
            req.UserAgent = userAgent;
            req.Method = "GET";
            // Each text GET asks for its connection to close after the response.
            req.KeepAlive = false;

            resp = req.GetResponse() as HttpWebResponse;
            Stream respStream = resp.GetResponseStream();
            StreamReader reader = new StreamReader(respStream, encoding);
            string result = reader.ReadToEnd();

            // These go into the instance CookieContainer, when there is one, not the cookieContainer
            // argument. HttpWebRequest has already stored them in the argument, so when both are
            // the same object they are added twice.
            if (CookieContainer != null && resp.Cookies != null && resp.Cookies.Count > 0) {
                CookieContainer.Add(resp.Cookies);
            }

            if (resp.Headers["Set-Cookie"] != null) {
                SetCookie = "," + GetSetCookie(resp.Headers["Set-Cookie"]);
            }

            if (resp.ResponseUri != null) {
                ResponseInfo = resp.ResponseUri.ToString();
            }

            reader.Close();
            respStream.Close();
            req.Abort();
            resp.Close();

            return result;
        }
        catch (Exception ex) {
            if (null != resp) {
                resp.Close();
            }
            return string.Empty;
        }
    }

    /// <summary>
    /// GET with a chosen Referer; otherwise it follows the same steps as the two-argument GET,
    /// including copying cookies into the instance container.
    /// </summary>
    public string GetHtml(string url, string referer, CookieContainer cookieContainer) {

        HttpWebResponse resp = null;
        try {
            HttpWebRequest req = WebRequest.Create(url) as HttpWebRequest;
            req.CookieContainer = cookieContainer;
            req.ContentType = this.contentType;
            req.Referer = referer;
            req.Accept = accept;
            req.UserAgent = userAgent;
            req.Method = "GET";
            req.KeepAlive = false;

            resp = req.GetResponse() as HttpWebResponse;
            Stream respStream = resp.GetResponseStream();
            StreamReader reader = new StreamReader(respStream, encoding);
            string result = reader.ReadToEnd();

            if (CookieContainer != null && resp.Cookies != null && resp.Cookies.Count > 0) {
                CookieContainer.Add(resp.Cookies);
            }

            if (resp.Headers["Set-Cookie"] != null) {
                SetCookie = "," + GetSetCookie(resp.Headers["Set-Cookie"]);
            }

            if (resp.ResponseUri != null) {
                ResponseInfo = resp.ResponseUri.ToString();
            }

            reader.Close();
            respStream.Close();
            req.Abort();
            resp.Close();

            return result;
        }
        catch (Exception ex) {
            if (null != resp) {
                resp.Close();
            }
            return string.Empty;
        }
    }

    #endregion GetHtml

    #region GetStream

    /// <summary>
    /// Returns the live response stream instead of text. The response is left open here, so the
    /// caller must read and close the stream; on failure the result is null.
    /// </summary>
    public Stream GetStream(string url, CookieContainer cookieContainer) {

        HttpWebRequest req = null;
        HttpWebResponse resp = null;

        try {
            req = WebRequest.Create(url) as HttpWebRequest;
            req.CookieContainer = cookieContainer;
            req.ContentType = this.contentType;
            req.ServicePoint.ConnectionLimit = connectionLimit;
            req.Accept = accept;
            req.UserAgent = userAgent;
            req.Method = "GET";

            // KeepAlive is not changed here, unlike in the text GETs, so the default persistent
            // connection applies.
            resp = req.GetResponse() as HttpWebResponse;
            Stream respStream = resp.GetResponseStream();

            if (CookieContainer != null && resp.Cookies != null && resp.Cookies.Count > 0) {
                CookieContainer.Add(resp.Cookies);
            }

            if (resp.Headers["Set-Cookie"] != null) {
                SetCookie = "," + GetSetCookie(resp.Headers["Set-Cookie"]);
            }

            if (resp.ResponseUri != null) {
                ResponseInfo = resp.ResponseUri.ToString();
            }
            return respStream;
        }
        catch {
            // On failure the request is aborted and any response closed before returning null.
            if (null != req) {
                req.Abort();
            }
            if (null != resp) {
                resp.Close();
            }
            return null;
        }
    }

    /// <summary>
    /// Same as the two-argument stream GET, but with an explicit Referer.
    /// </summary>
    public Stream GetStream(string url, string referer, CookieContainer cookieContainer) {


        HttpWebRequest req = null;
        HttpWebResponse resp = null;

        try {
            req = WebRequest.Create(url) as HttpWebRequest;
            req.CookieContainer = cookieContainer;
            req.ContentType = this.contentType;
            req.Referer = referer;
            req.ServicePoint.ConnectionLimit = connectionLimit;
            req.Accept = accept;
            req.UserAgent = userAgent;
            req.Method = "GET";

            resp = req.GetResponse() as HttpWebResponse;
            Stream respStream = resp.GetResponseStream();

            if (CookieContainer != null && resp.Cookies != null && resp.Cookies.Count > 0) {
                CookieContainer.Add(resp.Cookies);
            }

            if (resp.Headers["Set-Cookie"] != null) {
                SetCookie = "," + GetSetCookie(resp.Headers["Set-Cookie"]);
            }

            if (resp.ResponseUri != null) {
                ResponseInfo = resp.ResponseUri.ToString();
            }
            return respStream;
        }
        catch {
            if (null != req) {
                req.Abort();
            }
            if (null != resp) {
                resp.Close();
            }
            return null;
        }
    }

    /// <summary>
    /// Only a null postData falls back to a GET. An empty string with isPost true posts an empty
    /// body, and with isPost false GetUrl returns url unchanged.
    /// </summary>
    public Stream GetStream(string url, string postData, bool isPost, CookieContainer cookieContainer) {
        if (null == postData) { return GetStream(url, cookieContainer); }
        if (!isPost) { return GetStream(GetUrl(url, postData), cookieContainer); }

        HttpWebRequest req = null;
        HttpWebResponse resp = null;

        try {
            byte[] data = Encoding.Default.GetBytes(postData);

            req = WebRequest.Create(url) as HttpWebRequest;
            req.CookieContainer = cookieContainer;
            req.ContentType = this.contentType;
            req.Referer = url;
            req.Accept = accept;
            req.UserAgent = userAgent;
            req.Method = "POST";
            req.ContentLength = data.Length;
            req.ServicePoint.Expect100Continue = false;
            if (!string.IsNullOrEmpty(username)) {
                req.Credentials = new NetworkCredential(username, password);
            }

            Stream stream = req.GetRequestStream();
            stream.Write(data, 0, data.Length);
            stream.Close();

            resp = req.GetResponse() as HttpWebResponse;
            Stream respStream = resp.GetResponseStream();

            if (CookieContainer != null && resp.Cookies != null && resp.Cookies.Count > 0) {
                this.CookieContainer.Add(resp.Cookies);
            }

            if (resp.Headers["Set-Cookie"] != null) {
                SetCookie = "," + GetSetCookie(resp.Headers["Set-Cookie"]);
            }

            if (resp.ResponseUri != null) {
                ResponseInfo = resp.ResponseUri.ToString();
            }

            // The request stream is already closed, but the response stays open until the caller
            // closes the returned stream.
            return respStream;
        }
        catch (Exception ex) {
            if (null != req) {
                req.Abort();
            }
            if (null != resp) {
                resp.Close();
            }
            return null;
        }
    }

    /// <summary>
    /// Referer version of the POST stream overload; with isPost false it goes to the referer GET,
    /// keeping the referer.
    /// </summary>
    public Stream GetStream(string url, string referer, string postData, bool isPost, CookieContainer cookieContainer) {
        if (null == postData) { return GetStream(url, cookieContainer); }
        if (!isPost) { return GetStream(GetUrl(url, postData), referer, cookieContainer); }

        HttpWebRequest req = null;
        HttpWebResponse resp = null;

        try {
            byte[] data = Encoding.Default.GetBytes(postData);

            req = WebRequest.Create(url) as HttpWebRequest;
            req.CookieContainer = cookieContainer;
            req.ContentType = this.contentType;
            req.Referer = referer;
            req.Accept = accept;
            req.UserAgent = userAgent;
            req.Method = "POST";
            req.ContentLength = data.Length;
            req.ServicePoint.Expect100Continue = false;
            if (!string.IsNullOrEmpty(username)) {
                req.Credentials = new NetworkCredential(username, password);
            }

            Stream stream = req.GetRequestStream();
            stream.Write(data, 0, data.Length);
            stream.Close();

            resp = req.GetResponse() as HttpWebResponse;
            Stream respStream = resp.GetResponseStream();

            if (CookieContainer != null && resp.Cookies != null && resp.Cookies.Count > 0) {
                this.CookieContainer.Add(resp.Cookies);
            }

            if (resp.Headers["Set-Cookie"] != null) {
                SetCookie = "," + GetSetCookie(resp.Headers["Set-Cookie"]);
            }

            if (resp.ResponseUri != null) {
                ResponseInfo = resp.ResponseUri.ToString();
            }
            return respStream;
        }
        catch (Exception ex) {
            if (null != req) {
                req.Abort();
            }
            if (null != resp) {
                resp.Close();
            }
            return null;
        }
    }

    #endregion GetStream

    #region 自动使用该类中有的对象

    /// <summary>
    /// Encoding:default
    /// CookieContainer：this
    /// </summary>
    public string GetHtml(string url) {
        // Sends cookies gathered by earlier calls on this helper; the text is decoded with the
        // Encoding property.
        return GetHtml(url, CookieContainer);
    }

    /// <summary>
    /// Encoding:default
    /// CookieContainer：this
    /// </summary>
    public string GetHtml(string url, string referer) {
        return GetHtml(url, referer, CookieContainer);
    }

    /// <summary>
    /// Encoding:default
    /// CookieContainer：this
    /// </summary>
    public string GetHtml(string url, string postData, bool isPost) {
        // A form POST through this overload shares the instance jar with the preceding GET, which
        // keeps one session across both, as CollectManager relies on.
        return GetHtml(url, postData, isPost, CookieContainer);
    }

    /// <summary>
    /// Encoding:default
    /// CookieContainer：this
    /// </summary>
    public string GetHtml(string url, string referer, string postData, bool isPost) {
        return GetHtml(url, referer, postData, isPost, CookieContainer);
    }

    /// <summary>
    /// Encoding:default
    /// CookieContainer：this
    /// </summary>
    public string GetHtml(string url, byte[] postData, bool isPost) {
        return GetHtml(url, postData, isPost, CookieContainer);
    }

    /// <summary>
    /// Null on failure; otherwise the caller must close the returned stream.
    /// </summary>
    public Stream GetStream(string url) {
        return GetStream(url, CookieContainer);
    }

    public Stream GetStream(string url, string referer) {
        return GetStream(url, referer, CookieContainer);
    }

    public Stream GetStream(string url, string postData, bool isPost) {
        return GetStream(url, postData, isPost, CookieContainer);
    }

    public Stream GetStream(string url, string referer, string postData, bool isPost) {
        return GetStream(url, referer, postData, isPost, CookieContainer);
    }

    #endregion 自动使用该类中有的对象

    #region 辅助方法

    /// <summary>
    /// Reduces a raw Set-Cookie header to comma-joined name=value pairs, dropping the path, domain
    /// and expires attributes.
    /// </summary>
    private string GetSetCookie(string header) {
        StringBuilder str = new StringBuilder();

        // Each match is a run without ; or , on both sides of an =, so flags without a value, such
        // as HttpOnly, never match. Names keep any leading space, e.g. " path".
        Regex reg = new Regex(@"((?<name>[^;,]+)=(?<value>[^;,]+))");

        foreach (Match m in reg.Matches(header)) {
            // Substring test on lowercased names, so path=/ and expires=... pairs are dropped, and
            // so is any cookie whose name merely contains those words, such as mypath=1.
            if (!(m.Groups["name"].Value.ToLower().Contains("path") || m.Groups["name"].Value.ToLower().Contains("domain") || m.Groups["name"].Value.ToLower().Contains("expires"))) {
                str.Append(m.Value);
                str.Append(",");
            }
        }
        // Trim removes the trailing comma. For example, "sid=abc; path=/,uid=5" gives matches
        // "sid=abc", " path=/" (dropped) and "uid=5", so the result is "sid=abc,uid=5".
        return str.ToString().Trim(',');
    }

    /// <summary>
    /// A GET carries no body, so its data goes into the query string.
    /// </summary>
    private string GetUrl(string url, string data) {
        // Empty data leaves url unchanged. Otherwise "a.aspx?x=1" with "y=2" gives
        // "a.aspx?x=1&y=2", and "a.aspx" gives "a.aspx?y=2"; the data is appended as given,
        // without encoding.
        if (data.Length == 0) { return url; }
        return url + (url.Contains("?") ? "&" : "?") + data;
    }

    private int GetDynamicDelay() {


        return 0;
    }

    #endregion 辅助方法

}
