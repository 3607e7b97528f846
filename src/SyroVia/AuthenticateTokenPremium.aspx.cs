/*
 * Reports whether the visitor's stored premium login is still valid, as a small JSON object in
 * authData. OnLoad derives the per-site cookie name from the WebsiteId setting and, for the
 * default get action, calls ValidateTokenFromCookie. That method reads the cookie, asks the
 * subscription publisher service to verify the email and token, and either echoes them with status
 * active or expires the cookie, drops the session copy and reports fail. Anything thrown out of
 * this work ends as a 401 response.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Configuration;
using System.Text;
using System.Net;
using System.IO;

using Elsavel;
using Elsavel.Data;
using Newtonsoft.Json;

namespace SyroVia
{
    public class AuthenticateTokenPremium : Page
    {
        public ILog log = LogFactory.Create();
        public PremiumUser premiumUser;
        public PremiumUserCookieorSessionInfo premiumUserCookieorSessionInfo;

        public int websiteID;
        public Website website;

        public string name;
        public string email;
        public string password;
        public string expireIssue;
        public string cookieName;
        public string token;
        public string status;
        public Helper h = new Helper();

        protected Literal authData;

        protected override void OnLoad(EventArgs e)
        {
            try
            {

                string action = Request.QueryString["action"];
                // A missing or empty action falls back to get, the only action handled; any other
                // value produces no output.
                if(action==null || action == "") action = "get";
                websiteID = System.Configuration.ConfigurationManager.AppSettings["WebsiteId"].ToInt(0);

                // One cookie per site, e.g. WebsiteId 12 gives PremiumUser12.
                string cookieName = "PremiumUser" + websiteID;
                if (action == "get")
                {
                    ValidateTokenFromCookie(cookieName);
                }
            }
            catch (Exception ex)
            {
                // Anything thrown here that the inner catch does not absorb is logged and answered
                // with a 401 status.
                log.Exception(ex, ex.Message);
                Response.Status = "401 Unauthorized";
                Response.StatusCode = 401;
                Response.StatusDescription = "Unauthorized";
            }
        }

        public void ValidateTokenFromCookie(string cookieName)
        {
            bool IsTokenValid = false;
            HttpCookie cookie = Request.Cookies.Get(cookieName);
            PremiumUserTokenResponse premiumUserTokenResponse = new PremiumUserTokenResponse();
            // A missing or empty cookie is invalid without calling the service; a cookie whose
            // cookieExpireDate is not in the future matches neither branch and also stays invalid.
            if (cookie == null || cookie.Values.Count==0)
            {
                IsTokenValid = false;
            }
            else if (cookie != null && cookie.Values["cookieExpireDate"].ToDate() > DateTime.UtcNow)
            {
                // This object is filled only in this branch, and IsTokenValid can only become true
                // here, so the success path below always has it.
                premiumUserCookieorSessionInfo = new PremiumUserCookieorSessionInfo();
                premiumUserCookieorSessionInfo.name = cookie.Values["Name"];
                premiumUserCookieorSessionInfo.email = cookie.Values["Email"];
                premiumUserCookieorSessionInfo.token = cookie.Values["Token"];
                premiumUserCookieorSessionInfo.expireIssue = cookie.Values["expireIssue"];
                premiumUserCookieorSessionInfo.authenticated = cookie.Values["authenticated"];
                premiumUserCookieorSessionInfo.cookieExpireDate = cookie.Values["cookieExpireDate"];
                premiumUserCookieorSessionInfo.subAcct = cookie.Values["subAcct"];
                try
                {
                    // Email and token are escaped into the path, with null sent as an empty
                    // segment, and the POST carries no body.
                    string urlVerifyToken = System.Configuration.ConfigurationManager.AppSettings["SubsPublisherAddress"] + "/api/acct/verifyt/{0}/gudp/{1} ".Plug(Uri.EscapeDataString(premiumUserCookieorSessionInfo.email ?? ""), Uri.EscapeDataString(premiumUserCookieorSessionInfo.token ?? ""));

                    var requestToVerifyToken = WebRequest.Create(urlVerifyToken);
                    requestToVerifyToken.Method = "POST";
                    requestToVerifyToken.ContentType = "text/json";
                    using (var response1 = (HttpWebResponse)requestToVerifyToken.GetResponse())
                    {
                        using (var dataStream = response1.GetResponseStream())
                        {
                            using (var streamReader = new StreamReader(dataStream, Encoding.UTF8))
                            {
                                string result = streamReader.ReadToEnd();
                                premiumUserTokenResponse = JsonConvert.DeserializeObject<PremiumUserTokenResponse>(result);
                                // Only a token field equal to success counts; a non-success HTTP
                                // status (GetResponse throws on it) or an unreadable reply ends in
                                // the catch as invalid.
                                if (premiumUserTokenResponse.token == "success")
                                {
                                    IsTokenValid = true;
                                }
                            }
                        }
                    }
                }
                catch
                {
                    IsTokenValid = false;
                }
            }
            if (IsTokenValid)
            {
                status = "active";
                // Token and email are JSON-escaped before being written into the object.
                authData.Text = "{" + "\"status\":\"{0}\",\"token\":\"{1}\",\"email\":\"{2}\"".Plug(HttpUtility.JavaScriptStringEncode(status), HttpUtility.JavaScriptStringEncode(premiumUserCookieorSessionInfo.token), HttpUtility.JavaScriptStringEncode(premiumUserCookieorSessionInfo.email)) + "}";
            }
            else
            {
                // Overwrites every value of the site cookie and dates its expiry 30 days back so
                // the browser discards it; the session copy goes too.
                cookieName = "PremiumUser" + websiteID;
                Response.Cookies[cookieName]["Name"] = "";
                Response.Cookies[cookieName]["Email"] = "";
                Response.Cookies[cookieName]["Token"] = "";
                Response.Cookies[cookieName]["expireIssue"] = "";
                Response.Cookies[cookieName]["authenticated"] = "false";
                Response.Cookies[cookieName]["cookieExpireDate"] = DateTime.UtcNow.AddDays(-30).ToString("MM/dd/yyyy");
                Response.Cookies[cookieName]["subAcct"] = "";
                Response.Cookies[cookieName].Expires = DateTime.UtcNow.AddDays(-30);
                Session.Remove("premiumUserCookieorSessionInfo");

                status = "fail";
                // The fail response keeps the same three keys, with empty token and email.
                authData.Text = "{" + "\"status\":\"{0}\",\"token\":\"{1}\",\"email\":\"{2}\"".Plug(status, "", "") + "}";
            }
        }
    }
}
