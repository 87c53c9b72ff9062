/*
 * Classifies a page after a login attempt. It stores "loginstatus" in ParamHash as 0 when the
 * welcome-back text appears and as -1 otherwise.
 */
using System.Text.RegularExpressions;

namespace Browser.Html {
    public class LoginHtml : BaseHtml {
        public LoginHtml(string html) : base(html) { }

        public override void ParseHtml(string html) 
        {
            Regex reg1 = new Regex("欢迎您回来");
            if (reg1.IsMatch(html))
            {
                ParamHash.Add("loginstatus", 0);
                
            }
            else
            {
                ParamHash.Add("loginstatus", -1);
                
            }          
        }                     
    }
}
