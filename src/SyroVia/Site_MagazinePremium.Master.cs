/*
 * Serves as the master page for premium magazine pages, guarding postbacks with an anti-XSRF token
 * and filling header, footer and analytics controls from site settings. Page_Init reads or issues
 * the token cookie, binds it to the view state user key and hooks PreLoad. In PreLoad, first
 * requests store the token and user name in view state, and postbacks must match both. Page_Load
 * resolves the Website record, from a previewed story's site or the configured WebsiteId through a
 * five-minute cache, then pushes menus, paths, scripts and promos into child controls. Content
 * pages must set SiteMetaTags before this Load runs, or the request goes to the 404 path.
 */
using Newtonsoft.Json;
using SyroVia.Controls;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Policy;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Elsavel;
using Elsavel.Data;
using Menu = Elsavel.Data.Menu;

namespace SyroVia
{
    public class Site_MagazinePremium : SiteMaster
    {
        public bool isAuth = false;
        public string headerClass = "header-container";
        public string bodyStyle = "";
        public string headerNavClass = "";
        public string mobileMenu = "";
        public string mobileSearchCont = "";
        public string parameter = "";
        public string homeUrl = "";
        public string logoImage;
        public string cssfile;
        public string contentGroup1 = "";
        public string contentGroup2 = "";
        public string contentGroup3 = "";
        public string contentGroup4 = "";
        public string contentGroup5 = "";
        /// <summary>
        /// When a content page sets this, it replaces the site's GA4 account markup written into
        /// GoogleTagMag on the first request.
        /// </summary>
        public string ContentGroupGA4 = "";
        public string imgfolder;
        public string _img;
        public string jsfolder;
        public string GoogleUA;
        public string facebookAppID;
        public string searchResultsURL;
        public string websiteURL;
        public int cookieID;
        public int privacyID;
        public int termsID;

        public string websiteName = "";
        /// <summary>
        /// Reassigned in Page_Load on every request, so a value set by a content page is replaced
        /// by the record loaded from preview data or the cache.
        /// </summary>
        public Website webSite = new Website();
        /// <summary>
        /// These promo, listing and genre fields are handed unchanged to FooterMagazineGlobal on
        /// every request, including postbacks; content pages fill them before this master's Load
        /// runs.
        /// </summary>
        public Promo MagPromoSubscribe = new Promo();
        public List<ArticleListing> FromOurFamily = new List<ArticleListing>();
        public Menu MoreYouMayBeInt = new Menu();
        public Promo NewsletterPromo = new Promo();
        public string genreName;
        public bool videoMoreToWatch;

        public bool HasContentGrouping { get; set; }

        public Menu MainNavMenu { get; set; }

        public Menu FooterNavMenu { get; set; }

        /// <summary>
        /// Required: Page_Load transfers to the 404 path when no content page has set it before the
        /// master's Load event.
        /// </summary>
        public MetaTags SiteMetaTags { get; set; }

        public string subscribeLink { get; set; }

        /// <summary>
        /// Name of the cookie holding the token, and of the view state entry that echoes it back on
        /// postback.
        /// </summary>
        private const string AntiXsrfTokenKey = "__AntiXsrfToken";
        /// <summary>
        /// View state entry holding the user name seen when the page was first rendered, so a
        /// postback under another identity fails the check.
        /// </summary>
        private const string AntiXsrfUserNameKey = "__AntiXsrfUserName";
        /// <summary>
        /// Token for the current request, taken from the cookie or newly issued in Page_Init and
        /// compared against view state in PreLoad.
        /// </summary>
        private string _antiXsrfTokenValue;

        protected void Page_Init(object sender, EventArgs e)
        {
            websiteName = "ELRENOR";
            // The code below helps to protect against XSRF attacks
            var requestCookie = Request.Cookies[AntiXsrfTokenKey];
            Guid requestCookieGuidValue;
            // The cookie is reused only when its value parses as a GUID; a missing or malformed
            // cookie leads to a fresh token below.
            if (requestCookie != null && Guid.TryParse(requestCookie.Value, out requestCookieGuidValue))
            {
                // Use the Anti-XSRF token from the cookie
                _antiXsrfTokenValue = requestCookie.Value;
                // Setting ViewStateUserKey ties the view state MAC to this token, so view state
                // produced under a different token fails validation.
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
                Response.Cookies.Set(responseCookie);
            }

            // PreLoad runs after view state has been restored, so the handler can read the values
            // stored on the first request.
            Page.PreLoad += master_Page_PreLoad;
        }

        /// <summary>
        /// On a first request records the token and user name in view state; on a postback compares
        /// both with this request's token and current user and redirects to the home page on any
        /// mismatch, ending the response.
        /// </summary>
        protected void master_Page_PreLoad(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                try
                {
                    // Set Anti-XSRF token
                    ViewState[AntiXsrfTokenKey] = Page.ViewStateUserKey;
                    ViewState[AntiXsrfUserNameKey] = Context.User.Identity.Name ?? String.Empty;
                }
                catch
                {
                    Response.Redirect("/default.aspx", true);
                }
            }
            else
            {
                // Validate the Anti-XSRF token
                if ((string)ViewState[AntiXsrfTokenKey] != _antiXsrfTokenValue
                    || (string)ViewState[AntiXsrfUserNameKey] != (Context.User.Identity.Name ?? String.Empty))
                {
                    // Either a changed token cookie or a change in the signed-in user since the
                    // page was rendered counts as a mismatch.
                    Response.Redirect("/default.aspx", true);
                }
            }
        }

        protected CssJsReferences CssJsReferences;
        protected Literal GoogleTagMag;
        protected Literal GoogleOptimize;
        protected Literal TopJavascript;
        protected Literal premiumClass;
        protected Literal GTM_body_Tag;
        protected FooterMagazineGlobal FooterMagazineGlobal;
        protected Literal FooterJavascript;
        /// <summary>
        /// Chooses the Website record and checks the meta tags. It copies the values every request
        /// shares into the footer controls. On first requests only, it also loads group settings
        /// and writes analytics, scripts and asset paths.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            int websiteId = 0;
            string cacheKey = "";
            string cacheKeyHome = "";
            AspNetCache aspNetCache = new AspNetCache();
            webSite = new Website();
            string BaseAddress = ConfigurationManager.AppSettings["BaseAddress"];

            //call api web
            if (Request.Url.LocalPath.ToLowerInvariant() == "/editorial_preview.aspx")
            {
                int parm_id = 0;
                // On the preview page the story id comes from the route value id, falling back to
                // the article-id query string when that is zero.
                parm_id = Page.RouteData.Values["id"].ToInt();
                if (parm_id == 0)
                    parm_id = Convert.ToInt32(Request.QueryString["article-id"]);


                //set the website based on the editorial
                Articles editorial = new Articles();
                Database db = new Database();
                string sql = "select * from stories where id=" + parm_id;
                // The story's website field decides which site's settings are used for the
                // preview.
                editorial = db.Query(sql).GetTable().ToArticles();
                if (editorial == null)
                    Response.Redirect("/admin/admin_compass.asp");

                SyroVia.Web.WebsiteController webserviceWebsite = new SyroVia.Web.WebsiteController();
                Website[] webSites = webserviceWebsite.GetFull(editorial.website);
                webSite = webSites[0];

                //api caching
                websiteId = webSite.id;
                cacheKey = String.Format("api/website/full/{0}", websiteId);
                cacheKeyHome = $"{cacheKey}/home";

                // The preview stores the fetched site under the same key that normal requests
                // read, so for the next 300 seconds those requests get this record too.
                aspNetCache.Set(cacheKey, webSite, DateTime.UtcNow.AddSeconds(300));
            }
            else
            {
                //call api
                websiteId = ConfigurationManager.AppSettings["WebsiteId"].ToInt();
                cacheKey = String.Format("api/website/full/{0}", websiteId);
                cacheKeyHome = $"{cacheKey}/home";

                //see if in cache
                webSite = (Website)aspNetCache.Get(cacheKey);

                // On a cache miss the site is fetched and cached for 300 seconds, so changes to
                // the site record can take up to five minutes to show.
                if (webSite == null)
                {
                    SyroVia.Web.WebsiteController webserviceWebsite = new SyroVia.Web.WebsiteController();
                    webSite = webserviceWebsite.GetFull(websiteId)[0];


                    //cache information
                    aspNetCache.Set(cacheKey, webSite, DateTime.UtcNow.AddSeconds(300));
                }
            }

            // SiteMetaTags comes from the content page; Server.Transfer ends the current request,
            // so nothing below runs without it.
            if(SiteMetaTags == null)
            {
                Helper helper = new Helper();
                var error404Path = helper.GetRedirect404Path();
                Server.Transfer(error404Path);
            }

            websiteName = webSite.display_name_headline;
            homeUrl = webSite.url;
            GoogleUA = webSite.google_ua;
            facebookAppID = webSite.FacebookAppID;

            // The footer menu is assigned on every request, postbacks included, unlike the other
            // footer menus set in the first-load block.
            FooterNavigation.FooterMenu = webSite.footer_menu;

            List<GroupSetting> settingsList;


            op.MetaTagsToPrint = SiteMetaTags;
            FooterMagazineGlobal.MagPromoSubscribe = MagPromoSubscribe;
            FooterMagazineGlobal.FromOurFamily = FromOurFamily;
            FooterMagazineGlobal.MoreYouMayBeInt = MoreYouMayBeInt;
            FooterMagazineGlobal.NewsletterPromo = NewsletterPromo;
            FooterMagazineGlobal.genreName = genreName;
            FooterMagazineGlobal.VideoMoreToWatch = videoMoreToWatch;


            if (webSite.website_type.ToLowerInvariant() == "magazine") subscribeLink = webSite.magazine_homepage.feed_url;

            // Settings, footer menus, scripts and asset paths are loaded only on the first
            // request; postbacks skip them.
            if (!IsPostBack)
            {
                //get details for given websiteID here
                GroupSettings groupSettings = new GroupSettings();
                settingsList = groupSettings.GetByGroup(webSite.settings_key);

                if (settingsList.Count > 0)
                {
                    // Each lookup compares keys case-insensitively by upper-casing both sides; a
                    // missing searchurl, cookieID, termsID or privacyID keeps its default (null or 0).
                    var searchSetting = settingsList.FirstOrDefault(f => f.Key.ToUpper() == "searchurl".ToUpper())?.Value.ToString();
                    searchResultsURL = searchSetting;

                    var cookieIDSetting = settingsList.FirstOrDefault(f => f.Key.ToUpper() == "cookieID".ToUpper())?.Value.ToInt() ?? 0;
                    cookieID = cookieIDSetting;

                    var termsDocSetting = settingsList.FirstOrDefault(f => f.Key.ToUpper() == "termsID".ToUpper())?.Value.ToInt() ?? 0;
                    termsID = termsDocSetting;

                    var privacyDocSetting = settingsList.FirstOrDefault(f => f.Key.ToUpper() == "privacyID".ToUpper())?.Value.ToInt() ?? 0;
                    privacyID = privacyDocSetting;

                    GroupSetting httpsSetting = settingsList.FirstOrDefault(f => f.Key.ToUpper() == "http_status".ToUpper());
                    string http_or_https = httpsSetting == null ? "http" : httpsSetting.Value.ToString();
                    websiteURL = http_or_https + "://" + homeUrl + "/";
                }

                //populate the footer navigation
                FooterNavigation.SocialMenu = webSite.social_menu;
                FooterNavigation.CorpMenu = webSite.corporate_menu;
                FooterNavigation.PrivacyMenu = webSite.privacy_menu;
                FooterNavigation.FooterMainMenu = webSite.footer_main_menu;
                op.MetaTagsToPrint = SiteMetaTags;

                //google tag managers
                TopJavascript.Text = webSite.google_tag_manager_;

                GTM_body_Tag.Text = webSite.FacebookJavascript;
                CssJsReferences.cssfile = webSite.css_filepath;
                CssJsReferences.imgfolder = webSite.img_filepath; 
                jsfolder = webSite.js_filepath;

                GoogleOptimize.Text = webSite.google_optimize;

                // Google Analytics 4 
                GoogleTagMag.Text = webSite.google_ga4_account;

                // check for content grouping
                if (ContentGroupGA4 == "")
                    GoogleTagMag.Text = webSite.google_ga4_account;
                else
                {
                    // A non-empty ContentGroupGA4 from the content page replaces the account
                    // markup written just above.
                    GoogleTagMag.Text = ContentGroupGA4;
                }

                FooterJavascript.Text = webSite.FooterJavascript;

            }
        }
    }
}
