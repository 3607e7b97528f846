/*
 * Master page for the magazine layout. Page_Init takes an anti-XSRF token from a GUID cookie or
 * creates one, binds it to ViewStateUserKey, and hooks PreLoad. PreLoad stores the token and user
 * name in ViewState on the first request and redirects to /default.aspx on a postback whose values
 * don't match. Page_Load finds the Website, either through the previewed article or the configured
 * WebsiteId with a 300-second cache, then passes its menus, scripts, paths and meta tags to child
 * controls. It also passes values the content page set earlier in the load, such as SiteMetaTags
 * and the footer promos, because the page's load runs before the master's.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Configuration;
using System.Linq;
using SyroVia.Web;
using SyroVia.Controls;
using System.Collections.Generic;
using Elsavel;
using Elsavel.Data;

namespace SyroVia
{
    public partial class SiteMaster_Magazine : SiteMaster
    {

        private const string AntiXsrfTokenKey = "__AntiXsrfToken";
        private const string AntiXsrfUserNameKey = "__AntiXsrfUserName";
        private string _antiXsrfTokenValue;

        //Global Variables

        public string ContentGroupGA4 = "";

        public string logoImage;
        public string cssfile;
        public string imgfolder;
        public string _img;
        public string jsfolder;

        public bool isAuth = false;
        public string GoogleUA;
        public string facebookAppID;
        public string bodyClass = "";
        public string headerClass = "header-container";
        public string bodyStyle = "";
        public string headerNavClass = "";
        public string mobileMenu = "";
        public string mobileSearchCont = "";
        public string parameter = "";
        public string searchResultsURL;
        public string homeUrl = "";
        public string websiteURL;
        public int cookieID;
        public int privacyID;
        public int termsID;
        public string contentGroup1 = "";
        public string contentGroup2 = "";
        public string contentGroup3 = "";
        public string contentGroup4 = "";
        public string contentGroup5 = "";
        public string genreName;
        public string websiteName = "";
        public Website webSite = new Website();
        public Promo MagPromoSubscribe = new Promo();
        public List<ArticleListing> FromOurFamily = new List<ArticleListing>();
        public Menu MoreYouMayBeInt = new Menu();
        public Promo NewsletterPromo = new Promo();
        public bool videoMoreToWatch;
        public bool HasPlayer
        {
            get; set;
        }

        public bool HasMap
        {
            get; set;
        }

        public bool HasModal
        {
            get; set;
        }

        public bool HasContentGrouping
        {
            get; set;
        }
        public Menu MainNavMenu
        {
            get;
            set;
        }

        public Menu FooterNavMenu
        {
            get;
            set;
        }

        public MetaTags SiteMetaTags
        {
            get;
            set;
        }

        public string subscribeLink
        {
            get;
            set;
        }

        protected void Page_Init(object sender, EventArgs e)
        {
            // Placeholder name only; Page_Load replaces it with the site's display_name_headline.
            websiteName = "ELRENOR";
            // The code below helps to protect against XSRF attacks
            var requestCookie = Request.Cookies[AntiXsrfTokenKey];
            Guid requestCookieGuidValue;
            // A cookie is reused only when its value parses as a GUID. Any other value is replaced
            // by a fresh token in "N" format, 32 hex digits.
            if (requestCookie != null && Guid.TryParse(requestCookie.Value, out requestCookieGuidValue))
            {
                // Use the Anti-XSRF token from the cookie
                _antiXsrfTokenValue = requestCookie.Value;
                // Setting ViewStateUserKey ties the view state MAC to this token, so view state
                // issued under a different token fails validation.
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

            // Attached during Init so the token check runs in PreLoad, before any page or master
            // Load handler.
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
                    // A null user name is stored as an empty string so it compares equal to the
                    // same empty value on postback.
                    ViewState[AntiXsrfUserNameKey] = Context.User.Identity.Name ?? String.Empty;
                }
                catch
                {
                    // Any failure writing the token redirects home, and the true argument ends the
                    // response there.
                    Response.Redirect("/default.aspx", true);
                }
            }
            else
            {
                // Validate the Anti-XSRF token
                if ((string)ViewState[AntiXsrfTokenKey] != _antiXsrfTokenValue
                    || (string)ViewState[AntiXsrfUserNameKey] != (Context.User.Identity.Name ?? String.Empty))
                {
                    Response.Redirect("/default.aspx", true);
                }
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            int WebsiteID = 0;
            string strUrlStatus = "";
            string apiurl = "";
            string cacheurl = "";

            AspNetCache _cache = new AspNetCache();
            webSite = new Website();
            strUrlStatus = System.Configuration.ConfigurationManager.AppSettings["BaseAddress"];
            // The editorial preview page takes its site from the previewed article instead of the
            // configured WebsiteId.
            if (Request.Url.LocalPath.ToLowerInvariant() == "/editorial_preview.aspx")
            {
                int id_int = 0;
                id_int = Page.RouteData.Values["id"].ToInt(0);
                // Convert.ToInt32 returns 0 for a missing article-id and throws on a non-numeric
                // value.
                if (id_int == 0)
                    id_int = Convert.ToInt32(Request.QueryString["article-id"]);
                Articles article = new Articles();
                Database db = new Database(null, null);
                string query = "select * from stories where id=" + id_int;
                article = db.Query(query).GetTable().ToArticles();
                if (article == null)
                {
                    // Response.Redirect with its default endResponse stops the request here, so
                    // the lines below don't run for a missing article.
                    Response.Redirect("/admin/admin_compass.asp");
                }
                var _WebsiteController = new SyroVia.Web.WebsiteController();
                var w = _WebsiteController.GetFull(article.website);
                webSite = w[0];
                WebsiteID = webSite.id;
                apiurl = string.Format("api/website/full/{0}", WebsiteID);
                cacheurl = apiurl + "/home";
                // Stores the preview site under the same key the normal path reads, replacing that
                // site's cached entry for 300 seconds.
                _cache.Set(apiurl, webSite, DateTime.UtcNow.AddSeconds(300));
            }
            else
            {
                WebsiteID = ConfigurationManager.AppSettings["WebsiteId"].ToInt(0);
                apiurl = string.Format("api/website/full/{0}", WebsiteID);
                cacheurl = apiurl + "/home";

                // A cache miss loads the full website and caches the first result for 300 seconds.
                webSite = (Website)_cache.Get(apiurl);
                if (webSite == null)
                {
                    var _WebsiteController = new SyroVia.Web.WebsiteController();
                    webSite = _WebsiteController.GetFull(WebsiteID)[0];
                    _cache.Set(apiurl, webSite, DateTime.UtcNow.AddSeconds(300));
                }
            }

            websiteName = webSite.display_name_headline;

            homeUrl = webSite.url;

            GoogleUA = webSite.google_ua;
            facebookAppID = webSite.FacebookAppID;
            FooterNavigation.FooterMenu = webSite.footer_menu;
            op.MetaTagsToPrint = SiteMetaTags;
            FooterMagazineGlobal.MagPromoSubscribe = MagPromoSubscribe;
            FooterMagazineGlobal.FromOurFamily = FromOurFamily;
            FooterMagazineGlobal.MoreYouMayBeInt = MoreYouMayBeInt;
            FooterMagazineGlobal.NewsletterPromo = NewsletterPromo;
            FooterMagazineGlobal.genreName = genreName;
            FooterMagazineGlobal.VideoMoreToWatch = videoMoreToWatch;
            // subscribeLink is set only for magazine-type sites that have a magazine homepage;
            // otherwise it keeps its earlier value.
            if (webSite.website_type.ToLowerInvariant() == "magazine")
                if (webSite.magazine_homepage != null)
                    subscribeLink = webSite.magazine_homepage.feed_url;
            if (!IsPostBack)
            {
                GroupSettings gs = new GroupSettings();
                List<GroupSetting> gsList = gs.GetByGroup(webSite.settings_key);
                // Keys are matched by comparing uppercase forms, so the case of stored keys
                // doesn't matter. With no settings at all, searchResultsURL, the three ids and
                // websiteURL keep their defaults.
                if (gsList.Count > 0)
                {
                    // FirstOrDefault returns null when a key is absent; a missing searchurl,
                    // cookieID, termsID or privacyID keeps its default (null or 0).
                    string url = gsList.FirstOrDefault(f => f.Key.ToUpper() == "searchurl".ToUpper())?.Value.ToString();
                    searchResultsURL = url;

                    int cookies = gsList.FirstOrDefault(f => f.Key.ToUpper() == "cookieID".ToUpper())?.Value.ToInt(0) ?? 0;
                    cookieID = cookies;

                    int terms = gsList.FirstOrDefault(f => f.Key.ToUpper() == "termsID".ToUpper())?.Value.ToInt(0) ?? 0;
                    termsID = terms;

                    int privacy = gsList.FirstOrDefault(f => f.Key.ToUpper() == "privacyID".ToUpper())?.Value.ToInt(0) ?? 0;
                    privacyID = privacy;

                    GroupSetting GS = gsList.FirstOrDefault(f => f.Key.ToUpper() == "http_status".ToUpper());
                    string httpData = GS == null ? "http" : GS.Value.ToString();

                    websiteURL = httpData + "://" + homeUrl + "/";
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
                // The site's GA4 account is used only while ContentGroupGA4 is still the empty
                // default; a content page that sets a value replaces it.
                if (ContentGroupGA4 == "" && ContentGroupGA4 != null)
                    GoogleTagMag.Text = webSite.google_ga4_account;
                else
                    GoogleTagMag.Text = ContentGroupGA4;

                FooterJavascript.Text = webSite.FooterJavascript;
            }
        }
    }
}
