/*
 * Serves a premium user's login state as a small JSON object written into the authData literal.
 * OnLoad reads the site id from the WebsiteId app setting and, for the default "get" action, calls
 * GetFromCookie with the cookie name "PremiumUser" plus that id. GetFromCookie takes the state
 * from the request cookie if there is one, or else from the session object. It rewrites the cookie
 * from that state, decides whether the subscription is still active, and emits either the user's
 * details or a "fail" object with empty fields. Any exception turns the response into a 401.
 */
using System;
using Elsavel;
using Elsavel.Data;

namespace SyroVia
{
    public partial class AuthenticatePremium : System.Web.UI.Page
    {
        public ILog log = LogFactory.Create();
        public Helper h = new Helper();
        public PremiumUser premiumUser;
        public int websiteID;
        public Website website;
        public string name;
        public string email;
        public string password;
        public string expireIssue;
        public string cookieName;
        public string token;
        public string status;
        protected System.Web.UI.WebControls.Literal authData;

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                var action = Request.QueryString["action"];
                if (action == null || action == "") action = "get";
                websiteID = System.Configuration.ConfigurationManager.AppSettings["WebsiteId"].ToInt();
                // A local variable, so the cookieName field keeps its default; for WebsiteId 7 the
                // name is "PremiumUser7".
                var cookieName = "PremiumUser" + websiteID;

                // Only "get" does anything; any other action leaves authData untouched and returns
                // 200.
                if (action == "get") { GetFromCookie(cookieName); }
                   
            }
            catch (Exception ex)
            {
                // Reached on any failure in the setting lookup, the session cast or the response
                // building, so the client sees a 401 rather than an error page.
                log.Exception(ex, ex.Message);
                Response.Status = "401 Unauthorized";
                Response.StatusCode = 401;
                Response.StatusDescription = "Unauthorized";
            }
        }

        public void GetFromCookie(string cookieName)
        {
            var active = false;
            var cookie = Request.Cookies.Get(cookieName);
            // The session entry is cast directly, so an object of another type there throws into
            // OnLoad's catch and yields the 401.
            var sessionInfo = (PremiumUserCookieorSessionInfo)Session["premiumUserCookieorSessionInfo"];

            if (cookie == null || cookie.Values.Count == 0)
            {
                // Without a cookie, only a session whose authenticated value is the exact string
                // "true" issues a new cookie; otherwise active stays false.
                if (sessionInfo != null && sessionInfo.authenticated == "true")
                {
                    Response.Cookies[cookieName]["Name"] = sessionInfo.name;
                    Response.Cookies[cookieName]["Email"] = sessionInfo.email;
                    Response.Cookies[cookieName]["Token"] = sessionInfo.token;
                    Response.Cookies[cookieName]["expireIssue"] = sessionInfo.expireIssue;
                    Response.Cookies[cookieName]["authenticated"] = sessionInfo.authenticated;
                    // The stored cookieExpireDate, not the browser Expires, is what the cookie
                    // branch below checks on later requests.
                    Response.Cookies[cookieName]["cookieExpireDate"] = DateTime.UtcNow.AddDays(30).ToString("MM/dd/yyyy");
                    Response.Cookies[cookieName]["subAcct"] = sessionInfo.subAcct;
                    Response.Cookies[cookieName].Expires = DateTime.UtcNow.AddDays(30);

                    if (sessionInfo.expireIssue != null || sessionInfo.expireIssue != "")
                    {
                        if (sessionInfo.expireIssue.ToDate() >= DateTime.UtcNow) { active = true; }
                    }
                }
            }
            else
            {
                // A cookie whose stored cookieExpireDate is not later than now is ignored
                // entirely, and the result is "fail".
                if (cookie != null && cookie.Values["cookieExpireDate"].ToDate() > DateTime.UtcNow)
                {

                    // Rebuilt only to produce this response and the refreshed cookie; it is not
                    // written back to Session.
                    sessionInfo = new PremiumUserCookieorSessionInfo();

                    sessionInfo.name = cookie.Values["Name"];
                    sessionInfo.email = cookie.Values["Email"];
                    sessionInfo.token = cookie.Values["Token"];
                    sessionInfo.expireIssue = cookie.Values["expireIssue"];
                    sessionInfo.authenticated = cookie.Values["authenticated"];
                    sessionInfo.cookieExpireDate = cookie.Values["cookieExpireDate"];
                    sessionInfo.subAcct = cookie.Values["subAcct"];

                    Response.Cookies[cookieName]["Name"] = sessionInfo.name;
                    Response.Cookies[cookieName]["Email"] = sessionInfo.email;
                    Response.Cookies[cookieName]["Token"] = sessionInfo.token;
                    Response.Cookies[cookieName]["expireIssue"] = sessionInfo.expireIssue;
                    Response.Cookies[cookieName]["authenticated"] = sessionInfo.authenticated;
                    // The stored date is copied unchanged while Expires moves 30 days ahead, so a
                    // cookie issued on day 0 and seen on day 10 keeps cookieExpireDate day 30 and
                    // stops counting as active after day 30.
                    Response.Cookies[cookieName]["cookieExpireDate"] = sessionInfo.cookieExpireDate;
                    Response.Cookies[cookieName]["subAcct"] = sessionInfo.subAcct;
                    Response.Cookies[cookieName].Expires = DateTime.UtcNow.AddDays(30);

                    if (sessionInfo.expireIssue != null || sessionInfo.expireIssue != "")
                    {
                        // Active means the issue expiry is now or later; an equal time still
                        // counts.
                        if (sessionInfo.expireIssue.ToDate() >= DateTime.UtcNow) { active = true; }

                    }
                }
            }

            if (active)
            {
                status = "active";

                // The outer braces are added outside the template so they are not read as
                // placeholders, and each value goes through JavaScriptStringEncode so quotes or
                // backslashes in it cannot end the JSON string early.
                authData.Text = "{" + "\"status\":\"{0}\",\"token\":\"{1}\",\"name\":\"{2}\",\"expireIssue\":\"{3}\",\"email\":\"{4}\"".Plug(status, System.Web.HttpUtility.JavaScriptStringEncode(sessionInfo.token), System.Web.HttpUtility.JavaScriptStringEncode(sessionInfo.name), System.Web.HttpUtility.JavaScriptStringEncode(sessionInfo.expireIssue), System.Web.HttpUtility.JavaScriptStringEncode(sessionInfo.email)) + "}";


            }
            else
            {
                status = "fail";
                // The same keys come back empty, plus a cookieExpireDate key that the success
                // object lacks.
                authData.Text = "{" + "\"status\":\"{0}\",\"token\":\"\",\"name\":\"\",\"expireIssue\":\"\",\"email\":\"\",\"cookieExpireDate\":\"\"".Plug(status) + "}";

            }

        }
    }
}
