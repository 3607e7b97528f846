/*
 * Serves as the master page for AMP pages: it guards postbacks with an anti-XSRF token and fills
 * site-wide fields and child controls from one website record. Page_Init reuses or creates the
 * token cookie, sets ViewStateUserKey and hooks master_Page_PreLoad, which depends on the token
 * Page_Init stored. PreLoad saves the token and user name in ViewState on a first request and
 * compares them on postbacks, redirecting to /default.aspx on a mismatch. Page_Load fetches the
 * website record through a shared cache and, on first requests, reads the site's group settings
 * and hands menus, CSS and image paths to the child controls.
 */
using SyroVia.Controls;
using SyroVia.Web;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using Elsavel;
using Elsavel.Data;

namespace SyroVia
{
    public class Site_AMP : SiteMaster
    {
        /// <summary>
        /// Copied from the website record's google_ua on every Page_Load.
        /// </summary>
        public string GoogleUA;
        /// <summary>
        /// The website record loaded in Page_Load, from the cache or from WebsiteController; the
        /// site fields below are derived from it.
        /// </summary>
        public Website webSite;
        #region Private Fields

        /// <summary>
        /// Serves both as the cookie name and as the ViewState key for the token.
        /// </summary>
        private const string AntiXsrfTokenKey = "__AntiXsrfToken";
        private const string AntiXsrfUserNameKey = "__AntiXsrfUserName";
        /// <summary>
        /// Set in Page_Init on every request and compared in master_Page_PreLoad, so the postback
        /// check depends on Page_Init having run first.
        /// </summary>
        private string _antiXsrfTokenValue;
        public bool HasPlayer { get; set; }
        /// <summary>
        /// These fields, like logo and GA4AccountID, are assigned only on non-postback requests, so
        /// on a postback they keep null or 0.
        /// </summary>
        public string searchResultsURL;
        public string websiteURL;
        public int cookieID;
        public int privacyID;
        public int termsID;
        public string homeUrl;
        public string websiteName;
        public string logo;
        /// <summary>
        /// Assigned only when the use_amp_pages setting is "on" in any letter case, otherwise it
        /// stays null; it is "" when that setting is on but there is no ga4AccountID setting.
        /// </summary>
        public string GA4AccountID;
        #endregion

        #region DataSets

        public MetaTags SiteMetaTags
        {
            get;
            set;
        }
        #endregion

        public bool isAuth = false;
        #region Event Handlers
        protected void Page_Init(object sender, EventArgs e)
        {
            // Replaced in Page_Load by the website record's display_name_headline, so this value
            // only lasts until then.
            websiteName = "ELRENOR";
            // The code below helps to protect against XSRF attacks
            var requestCookie = Request.Cookies[AntiXsrfTokenKey];
            Guid requestCookieGuidValue;
            // Only a value that parses as a GUID is reused; a missing, empty or malformed cookie
            // falls through to a new token.
            if (requestCookie != null && Guid.TryParse(requestCookie.Value, out requestCookieGuidValue))
            {
                // Use the Anti-XSRF Token from the cookie
                _antiXsrfTokenValue = requestCookie.Value;
                // ViewStateUserKey is mixed into the view-state MAC, so view state posted back
                // under a different token fails ASP.NET's validation.
                Page.ViewStateUserKey = _antiXsrfTokenValue;
            }
            else
            {
                // Generate a new Anti-XSRF Token and save to the cookie
                _antiXsrfTokenValue = Guid.NewGuid().ToString("N");
                Page.ViewStateUserKey = _antiXsrfTokenValue;

                // No Expires is set, so the browser keeps it as a session cookie; HttpOnly keeps
                // it out of client script.
                var responseCookie = new HttpCookie(AntiXsrfTokenKey)
                {
                    HttpOnly = true,
                    Value = _antiXsrfTokenValue
                };
                Response.Cookies.Set(responseCookie);
            }

            // PreLoad fires after view state has been restored, which the postback comparison
            // needs.
            Page.PreLoad += master_Page_PreLoad;
        }

        protected void master_Page_PreLoad(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // Set Anti-XSRF token
                try
                {
                    ViewState[AntiXsrfTokenKey] = Page.ViewStateUserKey;
                    // An anonymous user yields "" here and on the postback side, so the name check
                    // passes while both sides are anonymous.
                    ViewState[AntiXsrfUserNameKey] = Context.User.Identity.Name ?? String.Empty;
                }
                catch
                {
                    // Any failure while writing ViewState sends the browser home; passing true
                    // ends the response at once.
                    Response.Redirect("/default.aspx", true);
                }
            }
            else
            {
                // Validate the Anti-XSRF token
                if ((string)ViewState[AntiXsrfTokenKey] != _antiXsrfTokenValue || (string)ViewState[AntiXsrfUserNameKey] != (Context.User.Identity.Name ?? String.Empty))
                {
                    Response.Redirect("/default.aspx", true);
                }
            }
        }
        #endregion
        protected SyroVia.Controls._MetaTags MetaTagsControlMaster;
        protected SyroVia.Controls.CssJsReferences AMPCss;
        protected global::System.Web.UI.WebControls.ContentPlaceHolder HeadPlaceholder;
        protected global::SyroVia.Controls.AMPMainNavigation AMPMainNav;
        protected global::System.Web.UI.WebControls.ContentPlaceHolder MainContent;
        protected global::SyroVia.Controls.AMPFooter AMPFooterNavigation;
        protected void Page_Load(object sender, EventArgs e)
        {
            int websiteID = 0;
            string url = "";
            string key = "";
            string homekey = "";
            AspNetCache dataCache = new AspNetCache();
            webSite = new Website();
            url = System.Configuration.ConfigurationManager.AppSettings["BaseAddress"];
            // With WebsiteId 7 the key becomes "api/website/full/7"; VideoRelatedJSON reads and
            // writes the same key format, so either page may supply the cached record.
            websiteID = ConfigurationManager.AppSettings["WebsiteId"].ToInt(0);
            key = String.Format("api/website/full/{0}", websiteID);
            homekey = key + "/home";


            // A null result from the cache counts as no entry and triggers the controller fetch
            // below.
            webSite = (Website)dataCache.Get(key);
            if (webSite == null)
            {
                SyroVia.Web.WebsiteController websiteController = new SyroVia.Web.WebsiteController();

                // Only the first record of GetFull's list is used; an empty list throws here.
                webSite = websiteController.GetFull(websiteID)[0];
                // The expiry is absolute, 300 seconds from now in UTC.
                dataCache.Set(key, webSite, DateTime.UtcNow.AddSeconds(300));  //Cache For 5 Minutes Only
            }
            websiteName = webSite.display_name_headline;
            homeUrl = webSite.url;
            GoogleUA = webSite.google_ua;
            // The footer menu is assigned on every request, unlike the other menus, which are
            // assigned only on a first load.
            AMPFooterNavigation.FooterMenu = webSite.footer_menu;

   
           
            MetaTagsControlMaster.MetaTagsToPrint = this.SiteMetaTags;
            if (!this.IsPostBack)
            {
                GroupSettings groupSettings = new GroupSettings();
                // The website's settings_key picks which settings group is read.
                List<GroupSetting> settingslist = groupSettings.GetByGroup(webSite.settings_key);

                if (settingslist.Count > 0)
                {

                    // Key matching ignores case. A missing searchurl, cookieID, termsID or
                    // privacyID keeps its default (null or 0).
                    string searchresults = settingslist.FirstOrDefault(f => f.Key.ToUpper() == "searchurl".ToUpper())?.Value.ToString();
                    this.searchResultsURL = searchresults;

                    int cookieid = settingslist.FirstOrDefault(f => f.Key.ToUpper() == "cookieID".ToUpper())?.Value.ToInt(0) ?? 0;
                    this.cookieID = cookieid;

                    int termsid = settingslist.FirstOrDefault(f => f.Key.ToUpper() == "termsID".ToUpper())?.Value.ToInt(0) ?? 0;
                    this.termsID = termsid;

                    int privacyid = settingslist.FirstOrDefault(f => f.Key.ToUpper() == "privacyID".ToUpper())?.Value.ToInt(0) ?? 0;
                    this.privacyID = privacyid;

                    var protocol = settingslist.FirstOrDefault(f => f.Key.ToUpper() == "http_status".ToUpper());
                    string httpStatus = protocol == null ? "http" : protocol.Value.ToString();
                    websiteURL = httpStatus + "://" + homeUrl + "/";

                    if (settingslist.FirstOrDefault(f => f.Key.ToUpper() == "use_amp_pages".ToUpper()) != null)
                    {
                        var AMPFlag = settingslist.FirstOrDefault(f => f.Key.ToUpper() == "use_amp_pages".ToUpper()).Value.ToString();
                        // The flag is lowercased before the comparison, so "On" and "ON" also
                        // enable the GA4 lookup.
                        if (AMPFlag.ToLowerInvariant() == "on")
                        {
                            var GA4ID = settingslist.FirstOrDefault(f => f.Key.ToUpper() == "ga4AccountID".ToUpper());

                            if (settingslist.FirstOrDefault(f => f.Key.ToUpper() == "ga4AccountID".ToUpper()) != null)
                                GA4AccountID = GA4ID.Value.ToString();
                            else
                                GA4AccountID = "";
                        }

                    }

                }

                AMPMainNav.MainMenu = webSite.main_menu;

                AMPFooterNavigation.MainMenu = webSite.main_menu;

                AMPFooterNavigation.FooterMainMenu = webSite.footer_main_menu;

                AMPFooterNavigation.SocialMenu = webSite.social_menu;

                AMPFooterNavigation.CorpMenu = webSite.corporate_menu;

                AMPFooterNavigation.PrivacyMenu = webSite.privacy_menu;

                AMPFooterNavigation.TheMagazineMenu = webSite.the_magazine_menu;



                MetaTagsControlMaster.MetaTagsToPrint = this.SiteMetaTags;

                AMPCss.cssfile = webSite.css_filepath;
                AMPCss.imgfolder = webSite.img_filepath;
                // Substring(1) removes the first character of img_filepath, such as the leading
                // slash of "/img", since websiteURL already ends in "/"; an empty img_filepath
                // throws ArgumentOutOfRangeException.
                logo = "{0}{1}/logo.svg".Plug(websiteURL, webSite.img_filepath.Substring(1));
            }
        }

    }
}
