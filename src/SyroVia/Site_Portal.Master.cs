/*
 * Master page for the portal that guards postbacks against cross-site request forgery and fills
 * the shared header and footer from the website record. Page_Init takes the anti-XSRF token from a
 * cookie or creates one, binds it to ViewStateUserKey, and subscribes master_Page_PreLoad. That
 * handler stores the token and user name on a first load and checks them on every postback.
 * Page_Load then loads the website and portal home page through the cache and transfers to the 404
 * path when SiteMetaTags is null. It also copies menus, tracking scripts, asset paths and group
 * settings into controls and public fields.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Web;
using System.Web.Routing;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using SyroVia.Web;
using Elsavel;
using Elsavel.Data;

namespace SyroVia
{
    public class Site_Portal : SiteMaster
    {
        /// <summary>
        /// Serves as both the cookie name and the ViewState key for the token.
        /// </summary>
        private const string AntiXsrfTokenKey = "__AntiXsrfToken";
        private const string AntiXsrfUserNameKey = "__AntiXsrfUserName";
        /// <summary>
        /// Set in Page_Init from the cookie or a new GUID, and compared against ViewState in
        /// master_Page_PreLoad.
        /// </summary>
        private string _antiXsrfTokenValue;
        public bool isAuth = false;
        public string logoImage, bodyClass = "", headerClass = "header-container", bodyStyle = "", headerNavClass = "";
        public string mobileMenu = "";
        public string mobileSearchCont = "";
        public string cssfile, imgfolder, _img, jsfolder, GoogleUA, facebookAppID, parameter = "";
        public string homeUrl = "";
        public string searchResultsURL;
        public string websiteURL;
        public int cookieID;
        public int privacyID;
        public int termsID;
        public string genreName;
        public bool HasPlayer { get; set; }
        public bool HasMap { get; set; }
        public bool HasModal { get; set; }
        public bool HasContentGrouping { get; set; }
        public string contentGroup1 = "", contentGroup2 = "", contentGroup3 = "", contentGroup4 = "", contentGroup5 = "";
        public string ContentGroupGA4 = "";
        public bool videoMoreToWatch;
        public string websiteName = "";
        public Elsavel.Data.Menu MainNavMenu { get; set; }
        public Elsavel.Data.Menu FooterNavMenu { get; set; }
 

        /// <summary>
        /// Replaced in Page_Load by the cached or freshly loaded website, whose fields feed most of
        /// the header and footer values.
        /// </summary>
        public Elsavel.Data.Website webSite = new Elsavel.Data.Website();
        public Elsavel.Data.Menu MoreYouMayBeInt = new Elsavel.Data.Menu();
        public Elsavel.Data.MetaTags SiteMetaTags { get; set; }

        protected SyroVia.Controls.CssJsReferences CssJsReferences;
        protected System.Web.UI.WebControls.Literal GoogleTagMag;
        protected System.Web.UI.WebControls.Literal GoogleOptimize;
        protected System.Web.UI.WebControls.Literal TopJavascript;
        protected System.Web.UI.WebControls.Literal GTM_body_Tag;
        protected SyroVia.Controls.FooterPortal FooterPortal;
        protected System.Web.UI.WebControls.Literal FooterJavascript;

        protected void Page_Init(object sender, EventArgs e)
        {
            websiteName = "ELRENOR";

            // The code below helps to protect against XSRF attacks
            var requestCookie = this.Request.Cookies[AntiXsrfTokenKey];
            Guid requestCookieGuidValue;
            // The cookie is reused only when its value parses as a GUID; any other value is
            // replaced with a fresh token.
            if (requestCookie != null && Guid.TryParse(requestCookie.Value, out requestCookieGuidValue))
            {
                // Use the Anti-XSRF token from the cookie
                _antiXsrfTokenValue = requestCookie.Value;
                // Setting ViewStateUserKey makes the view state MAC depend on the token, so view
                // state posted with a different token fails validation.
                Page.ViewStateUserKey = _antiXsrfTokenValue;
            }
            else
            {
                // Generate a new Anti-XSRF token and save to the cookie
                _antiXsrfTokenValue = Guid.NewGuid().ToString("N");
                Page.ViewStateUserKey = _antiXsrfTokenValue;
                var responseCookie = new HttpCookie(AntiXsrfTokenKey)
                {
                    HttpOnly = true,
                    Value = _antiXsrfTokenValue
                };
                this.Response.Cookies.Set(responseCookie);
            }

            // PreLoad fires after Init and before Load, so the token check runs before Page_Load
            // touches any data.
            Page.PreLoad += master_Page_PreLoad;

        }


        protected void master_Page_PreLoad(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                
                try
                {
                    // A first load records the token and the current user name, or an empty string
                    // for anonymous users, so the next postback can be compared against them.
                    ViewState[AntiXsrfTokenKey] = Page.ViewStateUserKey;
                    ViewState[AntiXsrfUserNameKey] = Context.User.Identity.Name ?? String.Empty;

                }
                catch
                {
                    // If reading the identity or writing ViewState throws, the request is sent to
                    // the home page and the response ends.
                    Response.Redirect("/default.aspx", true);
                }
            }
            else
            {
                // During all subsequent post backs to the page, the token value from
                // the cookie should be validated against the token in the view state
                // form field. Additionally user name should be compared to the
                // authenticated users name
                if ((string)ViewState[AntiXsrfTokenKey] != _antiXsrfTokenValue
                    || (string)ViewState[AntiXsrfUserNameKey] != (Context.User.Identity.Name ?? String.Empty))
                {
                    // A mismatch in either the token or the user name sends the request to the
                    // home page and ends the response.
                    Response.Redirect("/default.aspx", true);
                }
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                // The website id comes from configuration here, not from the request.
                Int32 id = ConfigurationManager.AppSettings["WebsiteId"].ToInt();
                string baseUrl = ConfigurationManager.AppSettings["BaseAddress"];
                AspNetCache cache = new AspNetCache();


                webSite = new Website();
                // The website is cached for 300 seconds, and the portal home page is cached under
                // the same key with /home appended.
                string cacheKey = string.Format("api/website/full/{0}", id);
                string cacheKeyhome = cacheKey + "/home";
                webSite = (Website)cache.Get(cacheKey);
                if (webSite == null)
                {
                    WebsiteController bc = new WebsiteController();
                    webSite = bc.GetFull(id)[0];
                    cache.Set(cacheKey, webSite, DateTime.UtcNow.AddSeconds(300));
                }

                // When SiteMetaTags is null at this point, the request is sent to the path
                // returned by GetRedirect404Path.
                if (SiteMetaTags == null)
                {
                    Helper helper = new Helper();
                    string url404 = helper.GetRedirect404Path();
                    // Server.Transfer ends the current request by throwing ThreadAbortException.
                    // The catch below rethrows it, so none of the following assignments run.
                    Server.Transfer(url404);
                }
                else
                {
                    //10800 seconds is 3hours cache

                    PortalHomePage ph = new PortalHomePage();
                    ph = (PortalHomePage)cache.Get(cacheKeyhome);
                    if (ph == null)
                    {
                        PortalHomePageController drc = new PortalHomePageController();
                        // The home page record is fetched by the website's portal_homepage id
                        // together with the configured website id; only its Popular_Shows_Promos
                        // reach the footer.
                        ph = drc.GetFull(webSite.portal_homepage.id, id, 1, 5);
                        cache.Set(cacheKeyhome, ph, DateTime.UtcNow.AddSeconds(10800));
                    }
                    if (ph != null)
                    {
                        FooterPortal.Popular_Shows_Promos = ph.Popular_Shows_Promos;
                    }
                }

                
                websiteName = webSite.display_name_headline;
                homeUrl = webSite.url;
                GoogleUA = webSite.google_ua;
                facebookAppID = webSite.FacebookAppID;

                

                // These assignments run on every request, postbacks included, while the settings
                // and scripts below are set only on a first load.
                FooterNavigation.FooterMenu = webSite.footer_menu;
                op.MetaTagsToPrint = SiteMetaTags;
                FooterPortal.MoreYouMayBeInt = MoreYouMayBeInt;

                if (!IsPostBack)
                {
                    GroupSettings groupsettings = new GroupSettings();
                    List<GroupSetting> groupsettingsList = groupsettings.GetByGroup(webSite.settings_key);
                    // Key lookups compare upper-cased forms, so setting names match in any letter
                    // case.
                    if (groupsettingsList.Count > 0)
                    {
                        // FirstOrDefault returns null when a key is missing; searchurl, cookieID,
                        // termsID and privacyID then keep their defaults (null or 0).
                        string searchurl = groupsettingsList.FirstOrDefault(f => f.Key.ToUpper() == "searchurl".ToUpper())?.Value.ToString();
                        searchResultsURL = searchurl;
                        int cookieid = groupsettingsList.FirstOrDefault(f => f.Key.ToUpper() == "cookieID".ToUpper())?.Value.ToInt(0) ?? 0;
                        cookieID = cookieid;
                        int termsid = groupsettingsList.FirstOrDefault(f => f.Key.ToUpper() == "termsID".ToUpper())?.Value.ToInt(0) ?? 0;
                        termsID = termsid;
                        int privacyid = groupsettingsList.FirstOrDefault(f => f.Key.ToUpper() == "privacyID".ToUpper())?.Value.ToInt(0) ?? 0;
                        privacyID = privacyid;
                        var http_status = groupsettingsList.FirstOrDefault(f => f.Key.ToUpper() == "http_status".ToUpper());
                        var http = (http_status == null) ? "http" : http_status.Value.ToString();
                        websiteURL = http + "://" + homeUrl+"/";
                    }

                    FooterNavigation.SocialMenu = webSite.social_menu;
                    FooterNavigation.CorpMenu = webSite.corporate_menu;
                    FooterNavigation.PrivacyMenu = webSite.privacy_menu;
                    FooterNavigation.FooterMainMenu = webSite.footer_main_menu;

                    op.MetaTagsToPrint = SiteMetaTags;
                    TopJavascript.Text = webSite.google_tag_manager_;
                    GTM_body_Tag.Text = webSite.FacebookJavascript;
                    CssJsReferences.cssfile = webSite.css_filepath;
                    CssJsReferences.imgfolder = webSite.img_filepath;
                    jsfolder = webSite.js_filepath;
                   
                    GoogleOptimize.Text = webSite.google_optimize;
                    GoogleTagMag.Text = webSite.google_ga4_account;
                    // The condition holds only when ContentGroupGA4 is empty, its default, and
                    // then the GA4 account is kept; any other value, null included, replaces the
                    // account text.
                    if (ContentGroupGA4 == "" && ContentGroupGA4 != null)
                        GoogleTagMag.Text = webSite.google_ga4_account;
                    else
                        GoogleTagMag.Text = ContentGroupGA4;
                    FooterJavascript.Text = webSite.FooterJavascript;
                }
            }
            catch (Exception ex)
            {
                // The message is read and the exception is rethrown with a bare throw, which keeps
                // the original stack trace.
                string exmsg = ex.Message;
                throw;
            }
        }
    }
}
