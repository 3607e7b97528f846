/*
 * Ties this master page's ViewState to a per-browser token so that postbacks can be checked
 * against forgery. Page_Init reuses or creates a GUID token held in a cookie, makes it the page's
 * ViewStateUserKey and hooks PreLoad. On the first request, the PreLoad handler writes the token
 * and the user name into ViewState. On a postback it compares them with the current values and
 * redirects on any mismatch. The public fields and properties hold defaults and switches with no
 * logic here.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Elsavel.Data;
using SyroVia.Web;

namespace SyroVia
{
    public class AJAX : System.Web.UI.MasterPage
    {
        private const string AntiXsrfTokenKey = "__AntiXsrfToken";
        private const string AntiXsrfUserNameKey = "__AntiXsrfUserName";
        private string _antiXsrfTokenValue;

        protected ContentPlaceHolder AJAXArea;

        public bool isAuth = false;
        public string bodyClass = "";
        public string headerClass = "header-container";
        public string bodyStyle = "";
        public string logoImage;
        public string headerNavClass = "";
        public string mobileMenu = "";
        public string mobileSearchCont = "";
        public string parameter = "";
        public string homeUrl = "";
        public string websiteName = "";
        public bool HasPlayer { get; set; }
        public bool HasMap { get; set; }
        public bool HasModal { get; set; }

        protected void Page_Init(object sender, EventArgs e)
        {
            var requestCookie = this.Request.Cookies[AntiXsrfTokenKey];
            Guid requestCookieGuidValue;
            // Only a cookie whose value parses as a GUID is reused, and any other value gets a
            // fresh token.
            if (requestCookie != null && Guid.TryParse(requestCookie.Value, out requestCookieGuidValue))
            {
                _antiXsrfTokenValue = requestCookie.Value;
                this.Page.ViewStateUserKey = _antiXsrfTokenValue;
            }
            else
            {
                // The "N" format gives 32 hex digits without hyphens, and the cookie is HttpOnly
                // with no expiry set, so it lasts for the browser session.
                _antiXsrfTokenValue = Guid.NewGuid().ToString("N");
                this.Page.ViewStateUserKey = _antiXsrfTokenValue;

                var responseCookie = new HttpCookie(AntiXsrfTokenKey)
                {
                    HttpOnly = true,
                    Value = _antiXsrfTokenValue
                };
                this.Response.Cookies.Set(responseCookie);
            }

            // The handler is attached only after the token is known, because the PreLoad
            // comparison reads it.
            this.Page.PreLoad += master_Page_PreLoad;
        }

        protected void master_Page_PreLoad(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                this.ViewState[AntiXsrfTokenKey] = this.Page.ViewStateUserKey;
                // A null identity name is stored as an empty string, so it compares equal to the
                // empty string on postback.
                this.ViewState[AntiXsrfUserNameKey] = this.Context.User.Identity.Name ?? String.Empty;
            }
            else
            {
                // The user name is checked too, so signing in or out between render and postback
                // also fails the check; Redirect with true ends the response.
                if ((string)this.ViewState[AntiXsrfTokenKey] != _antiXsrfTokenValue
                    || (string)this.ViewState[AntiXsrfUserNameKey] != (this.Context.User.Identity.Name ?? String.Empty))
                {
                    Response.Redirect("/default.aspx", true);
                }
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
