/*
 * Prepares the editorial preview page before its controls are built. In PreInit it reads an
 * article id from the route or query string and loads that story row. It then loads the story's
 * owning website, picks the master page from that website and seeds the meta tags. Finally it
 * overrides a set of page settings from the website's group settings. The steps form one chain:
 * id, story, website, group settings. A missing story ends the request before any website step
 * runs, and the website's scheme setting is applied to the canonical URL last. The instance fields
 * hold values that later page stages and the markup read.
 */
using Newtonsoft.Json;
using SyroVia.Controls;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Elsavel;
using Elsavel.Data;
using static Elsavel.DataTableExtensions;
using static Elsavel.ObjectExtensions;
using static Elsavel.StringExtensions;

namespace SyroVia
{
    public partial class Editorial_Preview : BasePage
    {
        public new dynamic Master => base.Master; // what <%@ MasterType %> gives the page: the master that the website names
        #region " Declarations "
        protected int articleId { get; set; }
      
        public Website THE_website;
        protected int thiswebsiteId { get; set; }
        public Articles articleItem { get; set; }
        public string ListingTitle { get; set; }
        public string extraContentCSS { get; set; }
        protected int listingID;
        protected int start;
        protected int take;
        protected int page;
        public string storyReplaced { get; set; }
        protected int photoID;
    
        public string articleContentType { get; set; }
        public string act_listingPage_url { get; set; }
        public string articleSubContentType { get; set; }
        public string moreLink { get; set; }
        public string prevLink;
        public string nextLink;
        public string newslettersignupurl { get; set; }

        public Sponsor sponsor { get; set; }
        public string websiteUrl { get; set; }

        public string dash;
      
        protected int cnt;
        protected int totalcnt;
        
        public string VideoCss { get; set; }
        public string articleCSS { get; set; }
        public string articleCss2 { get; set; }
        public string articleCss3 { get; set; }
        public string artcileCss4 { get; set; }
        public string articleCssSponor { get; set; }
       
        public string post_date_String;
       
        public int isSponsored { get; set; }
        public string websiteName { get; set; }
        public Website _website { get; set; }
        public bool autolink { get; set; }
        public string sponsorLogo;
        public string sponsorName;
        public string sponsorUrl;

        public Photo GalleryStoryPhoto { get; set; }
        protected ListingPage ArticleListingPageForPortalAds { get; set; }
        private int is_External_canonical { get; set; }

        public string sponsoredByText;
        public string hostUrl;

        public string buyNow;
        public Promo EditorialMagSubscribePromo { get; set; }
        public string listingPageSectValue { get; set; }
        public int LatestListingID { get; set; }
        public string LatestListingName { get; set; }
        public string LatestListingURL { get; set; }
        public string ListingpageDisplayName;
        public string moreRecommendedArticles;
        public string yearly_subscription { get; set; }

        public string moreVideosLink;
        public string moreTrendingLink;
        public string ListingpageTitle;
        public string ListingpageLink;
        public string GetMagazineHeadline;
        public string recipePrintButton;

        public bool articleIsPremium { get; set; }
        public bool articleIsFree { get; set; }
        

        public int articleContentTypeListingID;
        public int articleSubContentTypeListingID;
        public string articleWebsiteName;
      
        protected MagazineHomePage magazineHomePage;
        protected PortalHomePage portalHomePage;

        public List<Video> videoplaylist { get; set; }
        /// <summary>
        /// Static, so one list is shared by every instance of this page across all requests in the
        /// application, unlike the per-request instance fields around it.
        /// </summary>
        public static List<GroupSetting> _gsList;
        //For Referral Tracking
        protected string referralURL;
        public string magzineSalesImageURL { get; set; }
        public string magzineSalesTargetURL { get; set; }

        public string PromoStory;
        public string benefitsPageURL;
        public bool isGalleryFullpage;
        public string subscribeMagImage { get; set; }
        public string subscribeLink { get; set; }

        public string showArticleListLeft;
        public string recommendInStory;

        public bool showGalleryHeadlineStory;

        public string videoIframeImageURL;
        public string videoIframeURL;
        public string videoMPfilepath;

        public string main_article_sub_title;
        public string main_article_story;

        public string gallery_number;
        public string gallery_h1;
        public string gallery_prev_html;
        public string gallery_next_html;

        public GroupSetting ampgroupsetting;
        #endregion

        #region " Controls "
        /// <summary>
        /// ASP.NET fills each of these protected fields from the server control whose ID matches
        /// the field name, so renaming a field without renaming the control leaves the field null.
        /// </summary>
        protected AdControl AdControl1;
        protected AdControl leaderboard;
        protected AdControl rectangle1;
        protected AdControl rectangle2;
        protected AdControl rectangle4;
        protected VideoPlayerTop VideoPlayerTop;
        protected AudioPlayerTop AudioPlayerTop;
        protected MainNavigation MainNavigationControl;
        protected AdControl adpos_top;
        protected HtmlGenericControl magazine_content;
        protected SubMenuBreadcrumb SubMenuBreadcrumbControl;
        protected TertiaryMenuControl TertiaryMenuControl;
        protected HtmlGenericControl main_article;
        protected HtmlGenericControl sponsor_left;
        protected HtmlGenericControl article_list_left;
        protected HtmlGenericControl magPromoRightRail;
        protected HtmlGenericControl GalleryStoryLead;
        protected Literal BylineandPostedDate;
        protected HtmlInputHidden gPage;
        protected HtmlInputHidden pCount;
        protected HtmlGenericControl hero_photo;
        protected Literal BylineandPostedDate2;
        protected HtmlGenericControl VideoPlayerDivIframe;
        protected HtmlGenericControl VideoPlayerDiv;
        protected HtmlGenericControl podcastplayer;
        protected ProductBuyNowControl ProductBuyNowController;
        protected Literal Message;
        protected HtmlGenericControl recommendedArticlesSection;
        protected ArticleListingRecommendedControl ArticleListingControlRecommended;
        protected TrendingVideos RecentVideosControl;
        protected HtmlGenericControl trendingArticlesSection;
        protected ArticleListingControl ArticleListingControlTrending;
        protected HtmlGenericControl moreSectionArticles;
        protected Literal SectionTitle;
        protected ArticleListingControl ArticleListingControlSection;
        protected HtmlGenericControl micrositepromo_content;
        protected SubMenuBreadcrumb SubMenuBreadcrumb1;
        protected TertiaryMenuControl TertiaryMenuControl1;
        protected Literal BylineandPostedDateMicrosite;
        protected HtmlGenericControl HeroImageDivMicrosite;
        protected HtmlGenericControl figcaption;
        protected HtmlGenericControl VideoPlayerDivMicrositeIframe;
        protected HtmlGenericControl VideoPlayerDivMicrosite;
        protected ArticleListingControl ArticleListingControlMicrositePromo;
        protected HtmlGenericControl portalcontent;
        protected HtmlGenericControl HeroImageDivPortal;
        protected Literal BylineandPostedDatePortal;
        protected HtmlGenericControl VideoPlayerDivPortal;
        protected HtmlGenericControl mag_premium_content_container;
        protected SubMenuBreadcrumb SubMenuBreadcrumbPremium;
        protected TertiaryMenuControl TertiaryMenuControlPremium;
        protected HtmlGenericControl Figure1;
        protected Literal BylineandPostedDatePremium;
        protected HtmlInputHidden Hidden1;
        protected HtmlInputHidden Hidden2;
        protected HtmlGenericControl Figure2;
        protected HtmlGenericControl mp_video_container_iframe;
        protected HtmlGenericControl mp_video_container;
        protected HtmlGenericControl mp_audio_article;
        protected Literal BylineandPostedDatePremium2;
        protected ProductBuyNowControl ProductBuyNowControl1;
        protected HtmlGenericControl mag_premium_latest_from;
        protected HtmlGenericControl sidebaradunit;
        protected HtmlGenericControl sponsorcontainer;
        protected HtmlGenericControl gopremium;
        protected ArticleListingControl RecommendedArticlesPortal;
        protected TrendingVideos TrendingVideos;
        protected HtmlGenericControl mid_ad;
        protected TrendingArticlesByGenre TrendingArticlesByGenre;
        protected HtmlGenericControl getmagazineSection;
        protected PortalMagazineSubscribe SubscribeMagazineControl;
        protected HtmlGenericControl videowrapper;
        protected HtmlGenericControl videoPlayerControlDiv;
        protected VideoPlayerJSControl VideoPlayerJSControl1;
        #endregion

        /// <summary>
        /// Runs at the PreInit stage, which is the last point where ASP.NET accepts a
        /// MasterPageFile change; setting it later throws InvalidOperationException, so the master
        /// page choice must stay in this handler.
        /// </summary>
        private void Page_PreInit(object sender, EventArgs e)
        {
            // Creates the per-request database, cache and logger that every following step and the
            // base page use; the story query below needs db to exist first.
            db = new Database();
            cache = new AspNetCache();
            log = LogFactory.Create();
            // The route value "id" is tried first, and a result of 0 falls back to the
            // "article-id" query-string value. For example, a request with ?article-id=42 and no
            // route id gives 42. Convert.ToInt32 returns 0 for a missing key but throws
            // FormatException for non-numeric text.
            articleId = this.Page.RouteData.Values["id"].ToInt(0);
            if (articleId == 0) articleId = Convert.ToInt32(Request.QueryString["article-id"]);
            // articleId is an int, so the interpolated SQL carries only digits and an optional
            // minus sign.
            string sql = $"select * from stories where id={articleId}";

            // The stories row is turned into an Articles object; a null result is treated below as
            // no story for that id.
            articleItem = db.Query (sql).GetTable().ToArticles();

            if (articleItem == null)
            {
                // Response.Redirect with a single argument ends the response by aborting the
                // request thread. Because of that, the lines below, which read
                // articleItem.website, do not run when no story was found.
                Response.Redirect("/admin/admin_compass.asp");
            }

            var websiteController = new Web.WebsiteController();
            // The story's website id selects the full website record; the first element of the
            // returned collection is taken as the site.
            var individualWebsite = websiteController.GetFull(articleItem.website);
            this.website = individualWebsite[0];
            this.websiteID = articleItem.website;

            this.apiToken = System.Configuration.ConfigurationManager.AppSettings["ApiToken"];
            this.baseAddress = System.Configuration.ConfigurationManager.AppSettings["BaseAddress"];
            // Cache keys are built from the website id; for website 7 this gives
            // "api/website/full/7" and "api/website/full/7/home", and the group settings key below
            // becomes "GroupSettings7".
            this.cacheKey = string.Format("api/website/full/{0}", websiteID);
            this.cacheKeyHomePage = cacheKey + "/home";
 
            website = this.website;
            this.grpCacheKey = "GroupSettings" + (websiteID);

            // When no website object is available, the site is reloaded by id and cached under
            // cacheKey with an absolute UTC expiry cacheSecondsQuery seconds from now.
            if (website == null)
            {
                website = websiteController.GetFull(websiteID)[0]; ;
                website = this.website;
                groupSettings = GetGroupSettings(grpCacheKey);
                groupSettings = this.groupSettings;
                cache.Set(cacheKey, website, DateTime.UtcNow.AddSeconds(cacheSecondsQuery));
            }
            
            // The website record decides which master page wraps the preview, so the same page
            // renders inside each site's own layout.
            string customMasterPage = website.master_file;
            
            // A null or empty master_file falls back to the default Site.Master; any other value
            // is passed through the "~{0}" template to form an app-relative path.
            if (customMasterPage == null || customMasterPage == "")
                this.MasterPageFile = "~/Site.Master";
            else
                this.MasterPageFile = "~{0}".Plug(customMasterPage);
            
            base.MasterPageFile = MasterPageFile;

            // Defaults to "http" so the canonical URL below can be built even when the website has
            // no "http_status" setting; that setting replaces the scheme further down.
            http_or_https = "http";

            this.metaTags = new MetaTags();
            this.metaTags.BaseURL = website.url;
            this.metaTags.SiteName = website.display_name_headline;
            this.metaTags.Title = website.page_title;
            this.metaTags.Description = website.meta_description;
            this.metaTags.Keywords = website.meta_keywords;
            this.metaTags.BaseURL = website.url;
            this.metaTags.CanonicalURL = $"{http_or_https}://{website.url}";
            this.metaTags.URL = website.url;

            //fill in with website specific
            groupSettings = GetGroupSettings(grpCacheKey);
           
            // With an empty settings list, every setting keeps its value from before this block
            // and the canonical URL keeps its "http" scheme. Keys are matched without regard to
            // case by upper-casing both sides. With duplicate keys, FirstOrDefault takes the first
            // match.
            if (groupSettings.Count > 0)
            {

                GroupSetting _listingPageTake = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "Listing_Take".ToUpper());
                // A missing "Listing_Take" or "Carousel_Take" setting keeps the current take
                // value, and a present one is converted with ToInt.
                listingPageTake = _listingPageTake == null ? this.listingPageTake : _listingPageTake.Value.ToInt();
                listingPageTake = this.listingPageTake;

                GroupSetting _carouselTake = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "Carousel_Take".ToUpper());
                carouselTake = _carouselTake == null ? this.carouselTake : _carouselTake.Value.ToInt();
                carouselTake = this.carouselTake;

                GroupSetting _website_base_img_path = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "website_base_img_path".ToUpper());
                // The four base asset paths (images, CSS, fonts, JavaScript) follow the same rule:
                // a missing setting keeps the current path, and a present one replaces it with its
                // string value.
                website_base_img_path = _website_base_img_path == null ? this.website_base_img_path : _website_base_img_path.Value.ToString();
                website_base_img_path = this.website_base_img_path;

                GroupSetting _website_base_css_path = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "website_base_css_path".ToUpper());
                website_base_css_path = _website_base_css_path == null ? this.website_base_css_path : _website_base_css_path.Value.ToString();
                website_base_css_path = this.website_base_css_path;

                GroupSetting _website_base_font_path = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "website_base_font_path".ToUpper());
                website_base_font_path = _website_base_font_path == null ? this.website_base_font_path : _website_base_font_path.Value.ToString();
                website_base_font_path = this.website_base_font_path;

                GroupSetting _website_base_js_path = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "website_base_js_path".ToUpper());
                website_base_js_path = _website_base_js_path == null ? this.website_base_js_path : _website_base_js_path.Value.ToString();
                website_base_js_path = this.website_base_js_path;

                GroupSetting _shows_all_listingID = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "shows_all_listingID".ToUpper());
                // Unlike the take and path settings, a missing shows or genre listing id setting
                // yields 0 rather than keeping the current value.
                shows_all_listingID = _shows_all_listingID == null ? 0 : _shows_all_listingID.Value.ToInt();
                shows_all_listingID = this.shows_all_listingID;
                GroupSetting _shows_current_listingID = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "shows_current_listingID".ToUpper());
                shows_current_listingID = _shows_current_listingID == null ? 0 : _shows_current_listingID.Value.ToInt();
                shows_current_listingID = this.shows_current_listingID;
                GroupSetting _shows_online_listingID = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "shows_online_listingID".ToUpper());
                shows_online_listingID = _shows_online_listingID == null ? 0 : _shows_online_listingID.Value.ToInt();
                shows_online_listingID = this.shows_online_listingID;

                GroupSetting _shows_podcasts_listingID = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "shows_podcasts_listingID".ToUpper());
                shows_podcasts_listingID = _shows_podcasts_listingID == null ? 0 : _shows_podcasts_listingID.Value.ToInt();
                shows_podcasts_listingID = this.shows_podcasts_listingID;

                GroupSetting _videobygenre_default_listingID = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "videobygenre_default_listingID".ToUpper());
                videobygenre_default_listingID = _videobygenre_default_listingID == null ? 0 : _videobygenre_default_listingID.Value.ToInt();
                videobygenre_default_listingID = this.videobygenre_default_listingID;

                // The key read here is "shows_personalities_listingID", with "shows" plural, while
                // the field name uses "show".
                GroupSetting _show_personalities_listingID = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "shows_personalities_listingID".ToUpper());
                show_personalities_listingID = _show_personalities_listingID == null ? 0 : _show_personalities_listingID.Value.ToInt();
                show_personalities_listingID = this.show_personalities_listingID;

                // A site whose settings lack "searchurl", "cookieID", "termsID" or "privacyID"
                // keeps the current value for that setting.
                searchResultsURL = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "searchurl".ToUpper())?.Value.ToString() ?? this.searchResultsURL;
                searchResultsURL = this.searchResultsURL;

                cookieID = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "cookieID".ToUpper())?.Value.ToInt() ?? this.cookieID;
                cookieID = this.cookieID;

                termsID = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "termsID".ToUpper())?.Value.ToInt() ?? this.termsID;
                termsID = this.termsID;

                privacyID = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "privacyID".ToUpper())?.Value.ToInt() ?? this.privacyID;
                privacyID = this.privacyID;

                // The comparison is lower-cased, so a website_type of "Network" or "NETWORK" also
                // takes this branch. Websites of any other type do not read
                // "schedule_feed_baseURL".
                if (website.website_type.ToLowerInvariant() == "network")
                {
                    var scheduleUrl = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "schedule_feed_baseURL".ToUpper()).Value.ToString();
                    // A null feed base value is stored as an empty string, so schedule_rssfeed_url
                    // holds text rather than null.
                    website.schedule_rssfeed_url = scheduleUrl == null ? "" : scheduleUrl;
                    website.schedule_rssfeed_url = this.website.schedule_rssfeed_url;
                }

                var http_or_httpsitem = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "http_status".ToUpper());
                http_or_https = http_or_httpsitem == null ? "http" : http_or_httpsitem.Value.ToString();
                http_or_https = this.http_or_https;
                ////now update previous metaTags with website specific
                metaTags.CanonicalURL = $"{http_or_https}://{website.url}";
                metaTags.CanonicalURL = this.metaTags.CanonicalURL;
            }
            metaTags = this.metaTags;
            website = this.website;
        }


    }
}
