/*
 * Master page for promo microsite pages. It protects postbacks with an anti-forgery token and
 * fills the shared page chrome from the website record. Page_Init issues or reuses a token cookie,
 * ties view state to it and hooks master_Page_PreLoad, which stores the token and user name on a
 * first request and compares them on a postback. Page_Load loads the website named by the
 * WebsiteId setting through the cache, requires SiteMetaTags to be set, and copies names, menus,
 * settings IDs and script snippets into fields and literals for the markup.
 */
using System;
using System.Web;
using Elsavel;
using System.Collections.Generic;
using System.Linq;
using SyroVia.Controls;
using Elsavel.Data;
using SubGenre = Elsavel.Data.SubGenre;
using System.IO.Compression;
using System.Configuration;
using SyroVia.Web;
using Newtonsoft.Json;
using RestSharp;
using HttpCookie = System.Web.HttpCookie;

namespace SyroVia
{
    public partial class Site_MicrositePromo : SiteMaster
    {
        /// <summary>
        /// Name used both for the token cookie and for the token's view state entry.
        /// </summary>
        private const string AntiXsrfTokenKey = "__AntiXsrfToken";
        private const string AntiXsrfUserNameKey = "__AntiXsrfUserName";
        private string _antiXsrfTokenValue;
        /// <summary>
        /// Left empty, GoogleTagMag shows the website's own account; any other value set before
        /// Page_Load replaces it.
        /// </summary>
        public string ContentGroupGA4 = "";
        public string logoImage, cssfile, imgfolder, _img, jsfolder, GoogleUA, facebookAppID, searchResultsURL;
        /// <summary>
        /// These stay 0 unless the settings group supplies cookieID, privacyID or termsID.
        /// </summary>
        public int cookieID = 0, privacyID = 0, termsID = 0;
        public bool isAuth = false;
        public bool HasPlayer { get; set; } = false;
        public bool HasMap { get; set; } = false;
        public bool HasModal { get; set; } = false;
        public string bodyClass = "", headerClass = "header-container", bodyStyle = "", headerNavClass = "",
                           mobileMenu = "", mobileSearchCont = "", parameter = "", homeUrl = "", websiteName = "";
        public Elsavel.Data.Website webSite = new Elsavel.Data.Website();
        public Promo MagPromoSubscribe = new Promo();
        public List<ArticleListing> FromOurFamily = new List<ArticleListing>();
        public Menu MoreYouMayBeInt = new Menu();
        public Menu MainNavMenu { get; set; }
        public Menu FooterNavMenu { get; set; }

        /// <summary>
        /// Must be assigned before the master's Page_Load runs, e.g. by the content page during its
        /// own load, which comes first; otherwise the request is transferred to the 404 path.
        /// </summary>
        public MetaTags SiteMetaTags { get; set; }

        public Promo NewsletterPromo = new Promo();

        protected void Page_Init(object sender, EventArgs e)
        {
            // This value is used until Page_Load replaces it with the website's
            // display_name_headline.
            websiteName = "ELRENOR";

            var anxtokenCookie = Request.Cookies[AntiXsrfTokenKey];
            Guid parsedAnxtoken;
            // A cookie holding a valid GUID is reused. Anything else gets a fresh 32-digit token
            // (format N), which is written back as an HTTP-only cookie. Setting ViewStateUserKey
            // ties view state to the token, so view state posted under a different token fails
            // validation.
            if (anxtokenCookie != null && Guid.TryParse(anxtokenCookie.Value, out parsedAnxtoken))
            {
                _antiXsrfTokenValue = anxtokenCookie.Value;
                Page.ViewStateUserKey = _antiXsrfTokenValue;
            }
            else
            {
                _antiXsrfTokenValue = Guid.NewGuid().ToString("N");
                Page.ViewStateUserKey = _antiXsrfTokenValue;

                var anxsrfTokenCookie = new HttpCookie(AntiXsrfTokenKey)
                {
                    HttpOnly = true,
                    Value = _antiXsrfTokenValue,
                };
                Response.Cookies.Set(anxsrfTokenCookie);
            }

            // The check waits for PreLoad, because view state has been restored by then.
            Page.PreLoad += master_Page_PreLoad;
        }

        protected void master_Page_PreLoad(object sender, EventArgs e)
        {
            // On a first request, record the token and the user name (null becomes empty) in view
            // state. On a postback, both must match the current cookie token and user, or the
            // request ends with a redirect home.
            if (!IsPostBack)
            {
                ViewState[AntiXsrfTokenKey] = Page.ViewStateUserKey;
                ViewState[AntiXsrfUserNameKey] = Context.User.Identity.Name ?? string.Empty;
            }
            else
            {
                if ((string)ViewState[AntiXsrfTokenKey] != _antiXsrfTokenValue
                    || (string)ViewState[AntiXsrfUserNameKey] != (Context.User.Identity.Name ?? string.Empty))
                {
                    Response.Redirect("/default.aspx", endResponse: true);
                }
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            int webID = System.Configuration.ConfigurationManager.AppSettings["WebsiteId"].ToInt(0);
            string baseUrl = System.Configuration.ConfigurationManager.AppSettings["BaseAddress"];

            var cache = new AspNetCache();
            webSite = new Elsavel.Data.Website();
            var WebseiteRequestString = $"api/website/full/{webID}";
            var WebseiteHomeCacheString = $"{WebseiteRequestString}/home";
            // The website is cached for 300 seconds, under the same key format the see-more pages
            // build for the same id.
            webSite = (Elsavel.Data.Website)cache.Get($"{WebseiteRequestString}");
            if (webSite == null)
            {
                var controller = new WebsiteController();
                webSite = controller.GetFull(webID)[0];
                cache.Set(WebseiteRequestString, webSite, DateTime.UtcNow.AddSeconds(300));
            }

            // Server.Transfer ends this request, so nothing below runs without meta tags.
            if (SiteMetaTags == null)
            {
                var helper = new Helper();
                var redirectPath = helper.GetRedirect404Path();
                Server.Transfer(redirectPath);
            }

            // These are set on every request, postbacks included; the first-request block below
            // repeats them and adds the rest.
            websiteName = webSite.display_name_headline;
            homeUrl = webSite.url;
            GoogleUA = webSite.google_ua;
            facebookAppID = webSite.FacebookAppID;
            FooterNavigation.FooterMenu = webSite.footer_menu;
            op.MetaTagsToPrint = SiteMetaTags;

            if (!IsPostBack)
            {
                var groupsettings = new GroupSettings();
                var settings = groupsettings.GetByGroup(webSite.settings_key);

                // Keys are matched case-insensitively through ToUpper. A missing searchurl leaves
                // searchResultsURL null, and a missing ID setting gives 0.
                if (settings.Count > 0)
                {
                    var searchurl = settings.FirstOrDefault(f => f.Key.ToUpper() == "searchurl".ToUpper())?.Value.ToString();
                    searchResultsURL = searchurl;
                    var cookie = settings.FirstOrDefault(f => f.Key.ToUpper() == "cookieID".ToUpper())?.Value.ToInt(0) ?? 0;

                    cookieID = cookie;

                    var terms = settings.FirstOrDefault(f => f.Key.ToUpper() == "termsID".ToUpper())?.Value.ToInt(0) ?? 0;
                    termsID = terms;

                    var privacy = settings.FirstOrDefault(f => f.Key.ToUpper() == "privacyID".ToUpper())?.Value.ToInt(0) ?? 0;
                    privacyID = privacy;
                }

                homeUrl = webSite.url;
                GoogleUA = webSite.google_ua;
                facebookAppID = webSite.FacebookAppID;
                websiteName = webSite.display_name_headline;
                FooterNavigation.FooterMenu = webSite.footer_menu;

                FooterNavigation.SocialMenu = webSite.social_menu;
                FooterNavigation.CorpMenu = webSite.corporate_menu;
                FooterNavigation.PrivacyMenu = webSite.privacy_menu;
                FooterNavigation.FooterMainMenu = webSite.footer_main_menu;
                op.MetaTagsToPrint = SiteMetaTags;

                // Script and tag snippets from the website record go into the head, body and
                // footer literals unchanged.
                TopJavascript.Text = webSite.google_tag_manager_;
                GTM_body_Tag.Text = webSite.FacebookJavascript;

                CssJsReferences.cssfile = webSite.css_filepath;
                CssJsReferences.imgfolder = webSite.img_filepath;
                jsfolder = webSite.js_filepath;

                GoogleOptimize.Text = webSite.google_optimize;
                GoogleTagMag.Text = webSite.google_ga4_account;
                // This is true only for an empty ContentGroupGA4, which keeps the website account;
                // a value set by the content page replaces it.
                if (ContentGroupGA4 == "" && ContentGroupGA4 != null) GoogleTagMag.Text = webSite.google_ga4_account;
                else
                {
                    GoogleTagMag.Text = ContentGroupGA4;
                }

                FooterJavascript.Text = webSite.FooterJavascript;
            }
        }
        protected System.Web.UI.WebControls.Literal GoogleTagMag;
        protected System.Web.UI.WebControls.Literal GoogleOptimize;
        protected System.Web.UI.WebControls.Literal TopJavascript;
        protected System.Web.UI.WebControls.Literal GTM_body_Tag;
        protected System.Web.UI.WebControls.Literal FooterJavascript;
        protected Controls.CssJsReferences CssJsReferences;
    }
}
