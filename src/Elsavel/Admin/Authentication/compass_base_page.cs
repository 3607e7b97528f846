/*
 * Base page for secured admin pages. On load it requires the visitor to be logged in, either in
 * the ASP.NET session or in a classic ASP session, and redirects to /Admin/ otherwise. It then
 * copies the session's userid into a field for subclasses. The classic ASP check asks a bridge
 * .asp page on this server for a session variable and forwards the visitor's ASPSESSIONID cookies,
 * so the bridge reads the visitor's own classic session. The ASP.NET check runs first, so the HTTP
 * round trip happens only when that check fails.
 */
using System;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Net;
using Elsavel;
using Elsavel.Data;

namespace Elsavel.Admin.Authentication
{
    /// <summary>
    /// This is the page that we extend for secured pages. Make sure that any page that needs to hit a secured API call and depend on user being logged in
    /// is extending this page.
    /// </summary>
    public class compass_base_page : System.Web.UI.Page
    {
        protected int entertainer_id;
        /// <summary>
        /// After OnLoad this holds the session's userid as text, or an empty string when the
        /// session has none, so subclasses never see null here.
        /// </summary>
        protected string userid;

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            //If the user is NOT authenticated, redirect to the login page
            if(!userIsAuthenticated()) {
                Response.Redirect("/Admin/");
            }

            var val = Session["userid"];
            if(val == null)
            {
                userid = "";
            }
            else
            {
                userid = Session["userid"].ToString();
                if (userid == null || userid == "")
                {
                    userid = "";
                }

            }
        }


        //Checks whether the user is logged in through the ASP.NET session
        //  or the classic ASP session.
        protected bool userIsAuthenticated()
        {
            //Call the ASP.NET validation function.
            return ASPDotNetValidation() || ASPValidation();
        }

        /// <summary>
        /// True only when the ASP.NET session holds validuser and its string form is exactly "1".
        /// </summary>
        private bool ASPDotNetValidation()
        {
            var x = Session["validuser"];
            return Session["validuser"] != null && Session["validuser"].ToString() == "1";
        }

        private bool ASPValidation()
        {
            // The bridge answers with the variable as text, and the visitor counts as logged in
            // only when that text converts to 1.
            int validuser = getClassicAspSessionValue("validuser").ToInt();
            return validuser == 1;

        }

        protected string getClassicAspSessionValue(string sessionVariableName)
        {
            bool isLocalhost = Request.Url.Host.Contains("localhost");
            // On localhost the bridge is called on the port the site is running on; on any other
            // host it is always called on port 80.
            int port = isLocalhost ? Request.ServerVariables["SERVER_PORT"].ToInt() : 80;

            // The bridge page runs on this same server, so connect to the local address that received the request.
            var bridgeUri = new UriBuilder(Uri.UriSchemeHttp, Request.ServerVariables["LOCAL_ADDR"], port,
                "/Admin/Authentication/asp2netbridge.asp", "?q=" + sessionVariableName).Uri;
            var requestObj = (HttpWebRequest)WebRequest.Create(bridgeUri);
            // The request is addressed to LOCAL_ADDR, so the Host header is set to the site's own
            // host (with the port on localhost) to make it reach the same site.
            requestObj.Host = isLocalhost ? Request.Url.Authority : Request.Url.Host;
            requestObj.ContentType = "text/html";
            requestObj.Credentials = CredentialCache.DefaultCredentials;

            // if you have any cookies that you want to send along, do this
            if (requestObj.CookieContainer == null) requestObj.CookieContainer = new CookieContainer();

            // Only the classic ASP session cookies are copied into the outgoing request, since
            // those are what tie the bridge call to the visitor's classic session.
            foreach (string ckey in Request.Cookies.Keys)
            {
                if (ckey.StartsWith("ASPSESSIONID"))
                {
                    var cookie = (System.Web.HttpCookie)Request.Cookies[ckey.ToString()];
                    requestObj.CookieContainer.Add(bridgeUri, new Cookie(cookie.Name, cookie.Value, cookie.Path));
                }
            }
            try
            {
                var responseObj = (HttpWebResponse)requestObj.GetResponse();
                using (var sr = new StreamReader(responseObj.GetResponseStream())) // closed, else Mono keeps the connection and the 3rd check hangs
                return sr.ReadToEnd();
            }
            catch (WebException ex)
            {
                return ex.Message;
            }
        }

    }
}
