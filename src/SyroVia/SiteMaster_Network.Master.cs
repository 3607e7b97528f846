/*
 * Defines two master pages and a page that embeds a video player. Both masters keep an
 * anti-forgery token: Page_Init reuses or issues it through a cookie and binds it to view state,
 * and a PreLoad handler stores it with the user name on the first request and checks both on
 * postback. SiteMaster_Network also loads the cached website record, group settings and menus into
 * its literals and footer on the first request, and it needs SiteMetaTags already set.
 * Video_iframe reads player options from the query string, resolves an ad tag URL through ordered
 * fallbacks and configures its player control.
 */
using SyroVia.Controls;
using SyroVia.Web;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Elsavel;
using Elsavel.Data;
using Menu = Elsavel.Data.Menu;


namespace SyroVia
{
    /// <summary>
    /// Extends SiteMaster with data-driven header and footer values. It declares its own copies of
    /// several base fields and handlers, which hide the base ones, so shared behaviour may need
    /// changing in both classes.
    /// </summary>
    public class SiteMaster_Network : SiteMaster
    {
        private const string AntiXsrfTokenKey = "__AntiXsrfToken";
        private const string AntiXsrfUserNameKey = "__AntiXsrfUserName";
        /// <summary>
        /// Holds this request's token; on postback, PreLoad compares the stored view state values
        /// against it.
        /// </summary>
        private string _antiXsrfTokenValue;
        public bool isAuth = false;
        public string bodyClass = "";
        public string headerClass = "header-container";
        public string bodyStyle = "";
        public string headerNavClass = "";
        public string mobileMenu = "";
        public string mobileSearchCont = "";


        public string logoImage;
        public string networkcss;
        public string networkimgfolder;
        public string searchResultsURL;
        public string _img;
        /// <summary>
        /// cookieID, privacyID and termsID are filled from group settings in OnLoad, and only on
        /// the first request.
        /// </summary>
        public int cookieID;
        public int privacyID;
        public int termsID;
        public string networkjsfolder;
       
        public string parameter = "";
        public string homeUrl = "";
        public string GoogleUA;
        public string facebookAppID;
        public string websiteName = "";
        public string websiteURL;

        /// <summary>
        /// All fourteen imgfolder literals receive the same image path in OnLoad, so the markup can
        /// emit that path in separate places.
        /// </summary>
        protected Literal imgfolder;
        protected Literal imgfolder1;
        protected Literal imgfolder2;
        protected Literal imgfolder3;
        protected Literal imgfolder4;
        protected Literal imgfolder5;
        protected Literal imgfolder6;
        protected Literal imgfolder7;
        protected Literal imgfolder8;
        protected Literal imgfolder9;
        protected Literal imgfolder10;
        protected Literal imgfolder11;
        protected Literal imgfolder12;
        protected Literal imgfolder13;
        protected Literal cssfile;
        protected Literal GoogleTagMag;
        protected Literal GoogleOptimize;
        protected Literal TopJavascript;
        protected ContentPlaceHolder FooterNav;
        protected Literal FooterJavascript;

        /// <summary>
        /// Set to true through a dynamic cast of Master by pages such as Video_iframe when they
        /// configure a player.
        /// </summary>
        public bool HasPlayer
        {
            get;
            set;
        }

        public bool HasMap
        {
            get; set;
        }
        public bool HasModal
        {
            get; set;
        }
        public Menu MainNavMenu{ get; set; }
        public Menu FooterNavMenu { get; set; }
        public MetaTags SiteMetaTags { get; set; }
        public Website webSite = new Website();
        public Promo MagPromoSubscribe = new Promo();
        public List<ArticleListing> FromOurFamily = new List<ArticleListing>();
        public Menu MoreYouMayBeInt = new Menu();
        public Promo NewsletterPromo = new Promo();
        protected void Page_Init(object sender, EventArgs e)
        {
            // Only a cookie holding a parsable GUID is reused. A missing or malformed value gets a
            // fresh token, which also replaces the cookie.
            var requestCookie = Request.Cookies[AntiXsrfTokenKey];
            Guid requestCookieGuidValue;
            if (requestCookie != null && Guid.TryParse(requestCookie.Value, out requestCookieGuidValue))
            {
                // Use the Anti-XSRF token from the cookie
                _antiXsrfTokenValue = requestCookie.Value;
                // Binding ViewStateUserKey ties view state to this token, so view state produced
                // under a different token fails validation.
                Page.ViewStateUserKey = _antiXsrfTokenValue;
            }
            else
            {
                // Generate a new Anti-XSRF token and save to the cookie
                _antiXsrfTokenValue = Guid.NewGuid().ToString("N");
                Page.ViewStateUserKey = _antiXsrfTokenValue;

                // With no expiry set, the cookie lasts for the browser session, and HttpOnly keeps
                // scripts from reading it. ToString("N") yields 32 hex digits without hyphens,
                // which Guid.TryParse accepts on the next request.
                var responseCookie = new HttpCookie(AntiXsrfTokenKey)
                {
                    HttpOnly = true, Value = _antiXsrfTokenValue
                };

                Response.Cookies.Set(responseCookie);
            }

            // PreLoad runs after view state has been loaded, which is the point where the stored
            // token can be compared.
            Page.PreLoad += master_Page_PreLoad;

        }

        /// <summary>
        /// On the first request, the token and user name are written into view state. On postback,
        /// both must match the cookie token and the current user, or the response ends with a
        /// redirect to /default.aspx. A user who logs in or out between requests therefore fails
        /// the name check.
        /// </summary>
        protected void master_Page_PreLoad(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // Set Anti-XSRF token
                ViewState[AntiXsrfTokenKey] = Page.ViewStateUserKey;
                ViewState[AntiXsrfUserNameKey] = Context.User.Identity.Name ?? String.Empty;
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

        /// <summary>
        /// Runs only on the first request. On postback the public string fields are not
        /// repopulated, and controls keep only what view state restores.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {

            if (!this.IsPostBack)
            {
                int WebsiteId = ConfigurationManager.AppSettings["WebsiteId"].ToInt(0);

                string BaseAddress = ConfigurationManager.AppSettings["BaseAddress"];


                AspNetCache ResourceCache = new AspNetCache();

                webSite = new Website();
                // The key includes the website id, so each site gets its own cache entry. On a
                // miss, the first record from GetFull is cached with an absolute expiry 300
                // seconds ahead, and an empty result throws.
                string key = String.Format("api/website/full/{0}", WebsiteId);
                string menuCacheKey = key + "/home";
                webSite = (Website)ResourceCache.Get(key);

                if (webSite == null)
                {
                    WebsiteController wc = new WebsiteController();
                    webSite = wc.GetFull(WebsiteId)[0];
                    ResourceCache.Set(key, webSite, DateTime.UtcNow.AddSeconds(300));
                }

                

                // The content page must already have set SiteMetaTags, since its Load runs before
                // the master's. Otherwise the request is transferred to the 404 path and the rest
                // of this method does not run.
                if (this.SiteMetaTags == null)
                {
                    Helper h = new Helper();
                    string redirectUrl = h.GetRedirect404Path();
                    this.Server.Transfer(redirectUrl);
                }

                homeUrl = webSite.url;
                GoogleUA = webSite.google_ua;
                facebookAppID = webSite.FacebookAppID;
                websiteName = webSite.display_name_headline;

                // FooterNavigation and op are declared in SiteMaster. Here the footer receives all
                // five menus, whereas SiteMaster.Page_Load sets only FooterMenu.
                FooterNavigation.FooterMenu = webSite.footer_menu;
                FooterNavigation.SocialMenu = webSite.social_menu;
                FooterNavigation.CorpMenu = webSite.corporate_menu;
                FooterNavigation.PrivacyMenu = webSite.privacy_menu;
                FooterNavigation.FooterMainMenu = webSite.footer_main_menu;

                op.MetaTagsToPrint = this.SiteMetaTags;
                // The tag manager, Optimize and GA4 snippets and the stylesheet path are taken
                // directly from the website record.
                TopJavascript.Text = webSite.google_tag_manager_;
                GoogleOptimize.Text = webSite.google_optimize;
                GoogleTagMag.Text = webSite.google_ga4_account;
                cssfile.Text = webSite.css_filepath;
                imgfolder.Text = webSite.img_filepath;

                imgfolder1.Text = webSite.img_filepath;
                imgfolder2.Text = webSite.img_filepath;
                imgfolder3.Text = webSite.img_filepath;
                imgfolder4.Text = webSite.img_filepath;
                imgfolder5.Text = webSite.img_filepath;
                imgfolder6.Text = webSite.img_filepath;
                imgfolder7.Text = webSite.img_filepath;
                imgfolder8.Text = webSite.img_filepath;
                imgfolder9.Text = webSite.img_filepath;
                imgfolder10.Text = webSite.img_filepath;
                imgfolder11.Text = webSite.img_filepath;
                imgfolder12.Text = webSite.img_filepath;
                imgfolder13.Text = webSite.img_filepath;

                networkjsfolder = webSite.js_filepath;
                FooterJavascript.Text = webSite.FooterJavascript;
                
                GroupSettings gs = new GroupSettings();
                // Settings are looked up by the website's settings_key. When none come back,
                // searchResultsURL, the three ids and websiteURL all keep their defaults.
                List<GroupSetting> groupSettings = gs.GetByGroup(webSite.settings_key);

                
                if (groupSettings.Count > 0)
                {
                    // Keys match case-insensitively. If "searchurl", "cookieID", "termsID" or
                    // "privacyID" is absent, the field keeps its default (null or 0).
                    string settingsSearchURL = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "searchurl".ToUpper())?.Value.ToString();
                    searchResultsURL = settingsSearchURL;

                    int settingsCookieID = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "cookieID".ToUpper())?.Value.ToInt(0) ?? 0;
                    cookieID = settingsCookieID;

                    int settingsTermsID = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "termsID".ToUpper())?.Value.ToInt(0) ?? 0;
                    termsID = settingsTermsID;

                    int settingsPrivacyID = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "privacyID".ToUpper())?.Value.ToInt(0) ?? 0;
                    privacyID = settingsPrivacyID; 
                    
                    // http_status supplies the scheme. A value of https with a homeUrl of host
                    // gives https, then ://host/, and a missing key falls back to http.
                    var Http_Settings = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "http_status".ToUpper());
                    var http_status = Http_Settings == null ? "http" : Http_Settings.Value.ToString();
                    
                    websiteURL = http_status + "://" + homeUrl + "/";
                }
            }
        }
    }

    /// <summary>
    /// Base master page with the same anti-forgery handling and a short Load that copies site
    /// values from webSite.
    /// </summary>
    public class SiteMaster : System.Web.UI.MasterPage
    {
        private const string AntiXsrfTokenKey = "__AntiXsrfToken";
        private const string AntiXsrfUserNameKey = "__AntiXsrfUserName";
        private string _antiXsrfTokenValue;
        public bool isAuth = false;
        public string bodyClass = "";
        public string headerClass = "header-container";
        public string bodyStyle = "";
        public string headerNavClass = "";
        public string mobileMenu = "";
        public string mobileSearchCont = "";


        public string logoImage;

        public string parameter = "";
        public string homeUrl = "";
        public string GoogleUA;
        public string facebookAppID;
        public string websiteName = "";

        protected _MetaTags op;
        protected ContentPlaceHolder oq;
        protected ContentPlaceHolder Stylesheets;
        protected ContentPlaceHolder MainNav;
        protected ContentPlaceHolder os;
        protected Footer FooterNavigation;
        protected ContentPlaceHolder JSPlaceHolder;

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
        public Menu MainNavMenu { get; set; }
        public Menu FooterNavMenu { get; set; }
        public MetaTags SiteMetaTags { get; set; }
        /// <summary>
        /// Holds a freshly constructed Website unless another class assigns one before Load, so
        /// Page_Load reads either that assignment or empty defaults.
        /// </summary>
        public Website webSite = new Website();
        public Promo MagPromoSubscribe = new Promo();
        public List<ArticleListing> FromOurFamily = new List<ArticleListing>();
        public Menu MoreYouMayBeInt = new Menu();
        public Promo NewsletterPromo = new Promo();
        protected void Page_Init(object sender, EventArgs e)
        {
            var requestCookie = Request.Cookies[AntiXsrfTokenKey];
            Guid requestCookieGuidValue;
            if (requestCookie != null && Guid.TryParse(requestCookie.Value, out requestCookieGuidValue))
            {
                // Use the Anti-XSRF token from the cookie
                _antiXsrfTokenValue = requestCookie.Value;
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
            Page.PreLoad += master_Page_PreLoad;

        }

        protected void master_Page_PreLoad(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // Set Anti-XSRF token
                ViewState[AntiXsrfTokenKey] = Page.ViewStateUserKey;
                ViewState[AntiXsrfUserNameKey] = Context.User.Identity.Name ?? String.Empty;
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

        /// <summary>
        /// Copies fields from webSite on every request, postbacks included, unlike the derived
        /// OnLoad.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            homeUrl = webSite.url;
            GoogleUA = webSite.google_ua;
            facebookAppID = webSite.FacebookAppID;
            websiteName = webSite.display_name_headline;

            FooterNavigation.FooterMenu = webSite.footer_menu;
            op.MetaTagsToPrint = this.SiteMetaTags;

        }

    }

    /// <summary>
    /// Renders a single video in a player for embedding; all setup happens in Page_Init from
    /// query-string values.
    /// </summary>
    public class Video_iframe : System.Web.UI.Page
    {
        public int video_id { get; set; }
        public Video videoItem { get; set; }
        public ILog log;
        public int VideoPlayerID { get; set; }
        public int VideoAdTagID { get; set; }
        public string message;
        public int websiteID;
        public VideoPlayer VideoPlayer;
        /// <summary>
        /// Lifetime of each cached lookup; every expiry is computed as the current time plus this
        /// many seconds.
        /// </summary>
        public int cacheSeconds = 300;
        public bool AutoPlay { get; set; }
        public bool ByPassAds { get; set; }
        public Database db = new Database(null, null);

        protected VideoPlayerTop VideoPlayerTop;
        protected VideoPlayerControl VideoPlayerControl;
        protected VideoPlayerJSControl VideoPlayerJSControl;

        protected void Page_Init(object sender, EventArgs e)
        {
            int vid = 0;
            log = LogFactory.Create();
            bool secondTry = false;
            string b_id = "";

            try
            {
                // When vid parses to 0 and bid is present, the video id is looked up by bid
                // instead. Since vid is assigned a non-zero value only in the last step, any
                // failure leaves it at 0.
                vid = Request.QueryString["vid"].ToInt(0);
                if (vid == 0 && Request.QueryString["bid"] != null)
                {
                    secondTry = true;
                    b_id = Request.QueryString["bid"].ToString();

                    VideoService vs = new VideoService();
                    Video v2 = vs.GetVideoByBrightcoveID(b_id);
                    vid = v2.id.ToInt(0);
                }
            }
            catch { }

            try
            {
                // Each optional parameter is read in its own try block, so a failure in one does
                // not stop the others from being read.
                VideoPlayerID = Request.QueryString["video-player-id"].ToInt(0);
            }
            catch { }
            try
            {
                VideoAdTagID = Request.QueryString["ad-tag-video-id"].ToInt(0);
            }
            catch { }
            try
            {
                // Only "0", "false" and "true" change AutoPlay. Any other value, including a
                // missing parameter, leaves it false, the default for bool.
                string autoPlay = Request.QueryString["autoplay"];

                if (autoPlay == "0" || autoPlay == "false")
                {
                    this.AutoPlay = false;
                }
                else if (autoPlay == "true")
                {
                    this.AutoPlay = true;
                }
            }
            catch
            {
                this.AutoPlay = true;
            }

            try
            {
                // Parsed the same way as autoplay, so ByPassAds ends true only for the exact text
                // true.
                string ByPassAdsString = Request.QueryString["bypassads"];

                if (ByPassAdsString == "0" || ByPassAdsString == "false")
                {
                    this.ByPassAds = false;
                }
                else if (ByPassAdsString == "true")
                {
                    this.ByPassAds = true;
                }
            }
            catch
            {
                this.ByPassAds = false;
            }

            try
            {

                VideoController controller = new VideoController();
                this.videoItem = controller.Get(vid);

                // A video in this category is refused by throwing. The catch at the end logs the
                // exception, and the page renders without a configured player.
                if (this.videoItem.video_category == 392217)
                {
                    throw new Exception("Can not play premium video here.");
                }

                // A wid of 0 falls back to the WebsiteId app setting.
                websiteID = Request.QueryString["wid"].ToInt(0);
                if (websiteID == 0)
                    websiteID = ConfigurationManager.AppSettings["WebsiteId"].ToInt(0);

                Website webSite = this.db.GetCached(websiteID, DateTime.Now.AddSeconds(cacheSeconds)).ToWebsite();
                int adTagFilterId = 0;
                ShowService ss = new ShowService();
                Show showBasedOnGivenVideoId = ss.GetShowByRelatedVideoId(vid);
                Helper h = new Helper();

                // The ad tag is resolved in this order: the ad-tag-video-id override, the video's
                // own tag, the related show's tag, the site's network or magazine home page tag,
                // and the website id's tag. Each fallback runs only when IsSet reports the URL
                // from the previous step as unset. The override replaces the video's tag even when
                // that tag is set. For example, a video with no tag and no related show on a
                // Network site takes the network home page's tag.
                string adTagsUrl = h.getAdTagUrl(AdTagsVideo.Category, this.videoItem.id, DateTime.Now.AddSeconds(cacheSeconds));
                if (this.VideoAdTagID != 0)
                {
                    AdTagsVideo adTag = this.db.GetCached(VideoAdTagID, DateTime.Now.AddSeconds(cacheSeconds)).ToAdTagsVideo();
                    adTagsUrl = adTag.url;
                }
                else if(adTagsUrl.IsSet() == false)
                {
                    // A show id of 0 or less counts as no show.
                    if(showBasedOnGivenVideoId != null && showBasedOnGivenVideoId.ID > 0)
                        adTagsUrl = h.getAdTagUrl(AdTagsVideo.Category, showBasedOnGivenVideoId.ID, DateTime.Now.AddSeconds(cacheSeconds));


                    if (adTagsUrl.IsSet() == false)
                    {
                        //if no tag (and no override) found, we need to determine the websiteID of the landing page
                        if (webSite.website_type == "Network")
                        {
                            adTagFilterId = this.db.GetRelated(NetworkHomePage.Category, webSite.id, -1).ToNetworkHomePage().id;
                            adTagsUrl = h.getAdTagUrl(AdTagsVideo.Category, adTagFilterId, DateTime.Now.AddSeconds(cacheSeconds));
                        }
                        else
                        {
                            // Any website_type other than Network takes this branch.
                            adTagFilterId = this.db.GetRelated(MagazineHomePage.Category, webSite.id, -1).ToMagazineHomePage().id;
                            adTagsUrl = h.getAdTagUrl(AdTagsVideo.Category, adTagFilterId, DateTime.Now.AddSeconds(cacheSeconds));
                        }
                    }

                    if (adTagsUrl.IsSet() == false)
                        adTagsUrl = h.getAdTagUrl(AdTagsVideo.Category, websiteID, DateTime.Now.AddSeconds(cacheSeconds));
                }


                // The site's default player is fetched first through the cache. A positive
                // video-player-id replaces it with that player, read without the cache.
                VideoPlayer videoPlayer = GetVideoPlayer(websiteID, DateTime.Now.AddSeconds(cacheSeconds));

                string path = this.Page.AppRelativeVirtualPath;
                if (this.VideoPlayerID > 0)
                {
                    Database db = new Database(null, null);
                    videoPlayer = db.Get(VideoPlayerID).ToVideoPlayer();
                }

                // When no player is found, the control stays unconfigured and HasPlayer is not
                // set.
                if (videoPlayer != null)
                {
                    this.VideoPlayerJSControl.videoPlayer = videoPlayer;
                    this.VideoPlayerJSControl.videoId = vid;
                    this.VideoPlayerJSControl.videoToPlay = this.videoItem;
                    this.VideoPlayerJSControl.mediaAnalyticsBeacon = webSite.akamai_media_anlaytics_beacon;
                    this.VideoPlayerJSControl.videoAds = adTagsUrl;
                    this.VideoPlayerJSControl.Autoplay = this.AutoPlay;
                    this.VideoPlayerJSControl.Bypassads = this.ByPassAds;
                    // Master is cast to dynamic, so HasPlayer is resolved at run time on whichever
                    // master page is in use. A master without that property throws, and the catch
                    // below logs it.
                    this.VideoPlayerJSControl.Visible = true;
                    ((dynamic)this.Master).HasPlayer = true;
                    
                }

            }
            catch (Exception ex)
            {
                // Exceptions from any step of the setup are only logged, so the page still
                // renders.
                log.Exception(ex, ex.Message);
            }


        }


        /// <summary>
        /// Returns the player related to the given website id through the cached lookup. The result
        /// may be null, which Page_Init checks before using it.
        /// </summary>
        private VideoPlayer GetVideoPlayer(int id, DateTime expiration)
        {
            Database db = new Database(null, null);
            VideoPlayer videoPlayer = db.GetRelatedCached(VideoPlayer.Category, id, expiration, 12).ToVideoPlayer();
            return videoPlayer;
        }
    }
}
