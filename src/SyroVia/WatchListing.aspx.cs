/*
 * Builds a video listing page on the first, non-postback request. Page_Init reads the listing id,
 * page number and optional featured video id from the route or query string, then loads the
 * listing page through a cache. If the listing belongs to the current website, it sets up ads,
 * menus and meta tags. A "videos" listing then gets a day-of-week video of the day and a per-genre
 * trending repeater, a "relatedgenre" listing gets a featured player plus a cached HTML grid, and
 * a genre dropdown and a network promo repeater follow. Any other listing goes through a parallel
 * setup for "relatedgenreandsubgenre" and a magazine subscribe section. Both repeater
 * ItemDataBound handlers run inside the DataBind calls made from Page_Init and read listingPage
 * and website as Page_Init has left them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Elsavel;
using Elsavel.Data;
using SyroVia.Controls;
using SyroVia.Web;
using System.Configuration;
using Google.Apis.Indexing.v3;

// WATCH LISTING SECTION 


namespace SyroVia
{
    public partial class WatchListing : BasePage
    {
        /// <summary>
        /// Set from metaTags.Title once the listing's meta tags are built, so it stays null when
        /// the listing fails to load or belongs to another website.
        /// </summary>
        protected string PageTitle;
        protected string subnavStr;
        protected string tertnavStr;
        protected string subnavLink;
        protected string ternavLink;
        protected string subnavText;
        protected string tertnav;
        protected string tertnav_mobile;
        protected string strSearchText;
        protected string type;
        /// <summary>
        /// Resolved in Page_Init from the route value "id", then the query value "id", then
        /// "listing-id". Zero means no id was found, and no listing page is loaded in that case.
        /// </summary>
        protected int listingID;
        protected int start;
        /// <summary>
        /// Page size used in cache keys and in Take. It starts as listingPageTake, becomes 16 on
        /// portal websites, and the relatedgenre grid loop later overwrites it with 12 or 15.
        /// </summary>
        protected int take;
        /// <summary>
        /// One-based page number from the "page" query value, defaulting to 1. It is part of every
        /// cache key, so each page is cached separately.
        /// </summary>
        protected int page;
        /// <summary>
        /// Id of the genre or subgenre whose videos fill the grid, set only in the relatedgenre and
        /// relatedgenreandsubgenre branches.
        /// </summary>
        protected int dataloadID;

        public string SectionHeadline = "";
        public string FeatureVideoByLineDate = "";
        public Video FeaturedVideo { get; set; }
        /// <summary>
        /// Static, so one value is shared by every request in the application domain rather than
        /// held per page instance.
        /// </summary>
        protected static string strSavedSearch = "";
        /// <summary>
        /// Static like strSavedSearch, so it is shared across all requests.
        /// </summary>
        protected static int intSavedPage = 0;
        public string extra_content_css = "";
        public Pill pill { get; set; }
        public Elsavel.Data.Menu subNav { get; set; }
        public string newslettersignupurl { get; set; }
        public int pagerPageCount { get; set; }
        public int pagerCurrentPage { get; set; }
        protected Helper helper = new Helper();
        public string dataloadDisplayName;
        public MenuService menusvr = new MenuService();
        /// <summary>
        /// Starts as an empty ListingPage and is replaced from the cache only when listingID is
        /// greater than zero.
        /// </summary>
        public Elsavel.Data.ListingPage listingPage = new ListingPage();
        public string videoLink;
        /// <summary>
        /// Full genre loaded by id from the listing's first genre in the relatedgenre branch. Its
        /// relatedListingPage is filled before the grid markup links to it.
        /// </summary>
        public Elsavel.Data.Genre genreItem;
        /// <summary>
        /// Full subgenre loaded from the listing's first subgenre in the relatedgenreandsubgenre
        /// branch, used the same way as genreItem.
        /// </summary>
        public Elsavel.Data.SubGenre subgenreItem;

        /// <summary>
        /// Chosen from the portal homepage's list for the current weekday. It is set to null when
        /// no usable video is found, which hides the video_of_day block.
        /// </summary>
        public Elsavel.Data.Video VideoOfTheDay { get; set; }
        /// <summary>
        /// Loaded from the cache in Page_Init. The video-of-the-day logic and the ad tag fallbacks
        /// read it without a null check, so those paths need it to be non-null.
        /// </summary>
        protected Elsavel.Data.PortalHomePage portalHomePage;
        public string videooftheday_headline = "";
        public string videooftheday_teaser = "";
        public string videooftheday_genre_name = "";
        /// <summary>
        /// True when the UseIframePlayer app setting is on. The iframe image and URL fields below
        /// are then filled instead of configuring VideoPlayerJSControl.
        /// </summary>
        public bool showVideoIframe = false;
        public string videoIframeImageURL;
        public string videoIframeURL;

        /// <summary>
        /// All page setup runs here, and only when the request is not a postback. A postback
        /// therefore leaves every field at its initializer value.
        /// </summary>
        protected void Page_Init(object sender, EventArgs e)
        {

            if (!IsPostBack)
            {
                // Runs the page's OnLoad from Init, so whatever load handling the page and its
                // base class do happens before the code below reads website and the cache
                // settings.
                OnLoad(e);

                // Lookup order is route value "id", then query "id", then query "listing-id". For
                // "?listing-id=42" with no route id, the first two give 0 and listingID ends up as
                // 42.
                listingID = Request.RequestContext.RouteData.Values["id"].ToInt();

                if (listingID == 0)
                    listingID = Request.QueryString["id"].ToInt();

                if (listingID == 0)
                    listingID = Request.QueryString["listing-id"].ToInt();

                //get max items
                take = listingPageTake;
                // Portal websites always show 16 items. listingPageTake is overwritten too, so
                // anything that reads it later in the request also sees 16.
                if (website.website_type.ToLowerInvariant() == "portal")
                {
                    take = 16;
                    listingPageTake = 16;
                }

                //CMS 260 set CDN cache expiry
                Response.Cache.SetExpires(DateTime.Now.AddSeconds(cacheSeconds));
                // With this on, ASP.NET keeps serving the cached response until it expires, even
                // if a client sends cache-invalidation headers.
                Response.Cache.SetValidUntilExpires(true);

                // A missing or non-numeric page value falls back to 1.
                page = Request.QueryString["page"].ToInt(1);


                type = Request.QueryString["type"].ToStringOrNull();

                int FeaturedVid = 0;
                // The featured video id from the "vid" query value, 0 when absent. Both branches
                // of the conditional give the same number, so "vid=77" yields 77.
                FeaturedVid = Request.QueryString["vid"].ToInt(0) == 0 ? 0 : Request.QueryString["vid"].ToInt(0);

                Master.MainNavMenu = website.main_menu;
                Master.FooterNavMenu = website.footer_menu;
                // Tells the main navigation which content id is current so it can mark the active
                // item.
                MainNavigationControl.StoryID_To_Use = listingID;


                //CMS 219
                portalHomePage = GetPortalHomePageFromCache(cacheKeyHomePage, website.portal_homepage.id, website.id);
                


                // Cleared before the branches run, so the markup gets empty strings unless a video
                // of the day is found.
                videooftheday_genre_name = "";
                videooftheday_headline = "";
                videooftheday_teaser = "";

                #region content

                // Any exception below is written to the log with its message and then thrown
                // again, so the request still fails.
                try
                {

                    if (listingID > 0)
                    {
                        // The key joins cacheKey, the listing id, page and take, and the text
                        // 361646 is added directly after take with no separator. For id 42, page 2
                        // and take 16 it ends "/watchlisting/42/2/16361646".
                        string listingPagecachekey = cacheKey + "/watchlisting/" + listingID.ToString() + "/" + page.ToString() + "/" + take.ToString() + "361646";
                        this.listingPage = GetListingPageFromCache(listingPagecachekey, listingID, page, take, "361646");

                    }

                    #region Meta Setup

                    // A cms_name of "FAILED" is treated as a load failure. In that case, or when
                    // listingPage is null, every ad, menu and content step below is skipped and
                    // only the footer adjustments run.
                    if (listingPage != null && listingPage.cms_name != "FAILED")
                    {
                        string VideoPAkey = "_MagVideoListingSeeMore" + listingID.ToString() + "_" + page.ToString() + "_" + websiteID.ToString() + "_" + start.ToString() + "_" + take.ToString(); ;
                        // Chooses between two setups by ownership: a listing owned by the current
                        // website gets the portal layout, and a listing whose website field
                        // differs gets the other layout in the else branch.
                        if (listingPage.website == websiteID)
                        {


                            AdTagsDisplay Ad1Div = new AdTagsDisplay();
                            AdTagsDisplay Ad2Div = new AdTagsDisplay();
                            AdTagsDisplay Ad3Div = new AdTagsDisplay();
                            AdTagsDisplay Ad4Div = new AdTagsDisplay();//
                            string JavaScript = "";

                            //javascript
                            if (listingPage.javascript != "")
                            {
                                // The listing's own script is handed to the header ad setup
                                // together with the header ad tag.
                                JavaScript = listingPage.javascript;
                            }
                            else { JavaScript = ""; }

                            // The listing's own ad tags win whenever it has at least one.
                            // Otherwise the website's default ad tags are used.
                            System.Collections.Generic.List<AdTagsDisplay> ads_to_use = listingPage.ad_tag_list.Count > 0
                                ? listingPage.ad_tag_list
                                : website.ad_tag_display_defaults;

                            if (ads_to_use.Safe().Any())
                            {
                                // Each ad tag is matched on its lower-cased ad_type to one slot.
                                // The checks are independent, so if two tags share a type, the
                                // later one configures the same slot again and wins.
                                foreach (AdTagsDisplay atd in ads_to_use)
                                {
                                    // The header script tag is passed to SetupHeaderAd along with
                                    // its DFP tag, id and the listing's script.
                                    if (atd.ad_type.ToLowerInvariant().Equals("headerscript"))
                                    {
                                        Ad1Div = atd;
                                        SetupHeaderAd(Ad1Div.adtagDFP, headerscript, Ad1Div.id, JavaScript,
                                            Ad1Div.ad_type);
                                    }
                                    if (atd.ad_type.ToLowerInvariant().Equals("adpos_top"))
                                    {
                                        // The top slot uses the SetupAd overload that also takes
                                        // the tag id. The mid slot below uses the shorter one.
                                        SetupAd(atd, adpos_top, atd.id);
                                        adpos_top.AdId = atd.id;
                                    }

                                    if (atd.ad_type.ToLowerInvariant().Equals("adpos_mid"))
                                    {
                                        SetupAd(atd, adpos_mid);
                                        adpos_mid.AdId = atd.id;
                                    }

                                    if (atd.ad_type.ToLowerInvariant().Equals("adpos_bottoma"))
                                    {
                                        // Footer slots sit inside the master's FooterPortal
                                        // control, so this path needs the master page to be a
                                        // Site_Portal that contains one. A different master makes
                                        // the cast throw.
                                        FooterPortal F = ((Site_Portal)this.Page.Master).FindControl("FooterPortal") as FooterPortal;

                                        // FindControl returns null when no control has this id,
                                        // and the cast lets null through, so the check below skips
                                        // a missing slot instead of failing.
                                        AdControl adcontrol = (AdControl)F.FindControl("adpos_bottomA");

                                        if (adcontrol != null)
                                        {
                                            SetupAd(atd, adcontrol);
                                            adcontrol.AdId = atd.id;
                                        }
                                    }

                                    if (atd.ad_type.ToLowerInvariant().Equals("adpos_bottomb"))
                                    {
                                        FooterPortal F = ((Site_Portal)this.Page.Master).FindControl("FooterPortal") as FooterPortal;

                                        AdControl adcontrol = (AdControl)F.FindControl("adpos_bottomB");

                                        if (adcontrol != null)
                                        {
                                            SetupAd(atd, adcontrol);
                                            adcontrol.AdId = atd.id;
                                        }
                                    }
                                    if (atd.ad_type.ToLowerInvariant().Equals("adpos_bottom"))
                                    {
                                        FooterPortal F = ((Site_Portal)this.Page.Master).FindControl("FooterPortal") as FooterPortal;

                                        AdControl adcontrol = (AdControl)F.FindControl("adpos_bottom");

                                        if (adcontrol != null)
                                        {
                                            SetupAd(atd, adcontrol);
                                            adcontrol.AdId = atd.id;
                                        }
                                    }
                                }
                            }
                            // Marks the listing's main menu item as active in the main navigation.
                            SetupMainmenuitem(listingPage.main_menu_item, MainNavigationControl);

                            // The breadcrumb uses the sub menu's own headline as the active entry
                            // here. The other layout uses the fixed text "Videos" instead.
                            if (listingPage.sub_menu != null)
                            {
                                SubMenuBreadcrumbControl.SubActive =
                                    listingPage.sub_menu.display_name_headline;
                                SubMenuBreadcrumbControl.SubMenuItems = listingPage.sub_menu.child_menu_items;
                            }

                            // The tertiary menu is filled only when both menus exist, because it
                            // also takes the sub menu and its headline.
                            if (listingPage.tertiary_menu != null && listingPage.sub_menu != null)
                            {
                                TertiaryMenuControl.MenuItems = listingPage.tertiary_menu.child_menu_items;
                                TertiaryMenuControl.SubActive =
                                    listingPage.sub_menu.display_name_headline;
                                TertiaryMenuControl.SubMenu = listingPage.sub_menu;
                                TertiaryMenuControl.TertActive =
                                    listingPage.tertiary_menu.display_name_headline;



                            }

                            // For a fourth-level listing, the listing's own headline becomes the
                            // active fourth-level entry.
                            if (listingPage.forth_menu != null)
                            {
                                List<MenuItems> items = menusvr.GetMenuItemsListRelatedToContent(listingPage.forth_menu.id, -1);
                                TertiaryMenuControl.FourthActive = listingPage.display_name_headline;
                            }


                            // keywords
                            if (listingPage.keywords.IsSet()) metaTags.Keywords = listingPage.keywords;

                            metaTags.Template = "/watchlisting.aspx?listing-id={0}".Plug(listingID);
                            // Built from the scheme in http_or_https, the website's url and the
                            // current request's path and query. Query values such as page
                            // therefore stay part of the canonical URL.
                            metaTags.CanonicalURL = http_or_https + "://{0}{1}".Plug(website.url, Request.Url.PathAndQuery);
                            metaTags.URL = metaTags.CanonicalURL;
                            metaTags.Description = listingPage.meta_description;
                            // The teaser is dropped when it matches the meta title ignoring case.
                            // For example, teaser "Top Shows" with title "top shows" gives an
                            // empty teaser, so the text is not repeated.
                            metaTags.Teaser = listingPage.teaser.ToLowerInvariant() == listingPage.meta_title.ToLowerInvariant() ? "" : listingPage.teaser;
                            metaTags.Title = listingPage.meta_title;



                            PageTitle = metaTags.Title;

                            // Only the first content type's headline is used. An empty or null
                            // list leaves metaTags.Category unchanged.
                            string category = listingPage.contenttypes_list != null && listingPage.contenttypes_list.Count > 0 ? listingPage.contenttypes_list[0].display_name_headline : "";
                            if (category.IsSet()) metaTags.Category = category;

                            string subcategory = listingPage.subcontenttypes_list != null && listingPage.subcontenttypes_list.Count > 0 ? listingPage.subcontenttypes_list[0].display_name_headline : "";
                            if (subcategory.IsSet()) metaTags.SubCategory = subcategory;

                            // The share image is the promo's logo when there is a promo. Otherwise
                            // it is og.png in the website's icons folder, as an absolute URL built
                            // like the canonical one.
                            if (listingPage.promo != null)
                            {
                                metaTags.PhotoURL = (listingPage.promo.logo_image_url);
                            }
                            else
                                metaTags.PhotoURL = http_or_https + "://{0}{1}".Plug(website.url, website.img_filepath + "/icons/og.png");


                            // Formatted with the server's current culture, because ToString is
                            // called without a format.
                            metaTags.StartPublishDate = listingPage.startpublishdate.ToString();

                            Master.SiteMetaTags = metaTags;
                            #endregion

                            // A "videos" listing gets a video of the day and a trending-by-genre
                            // repeater. The type check ignores case.
                            if (listingPage.listing_type.ToLowerInvariant() == "videos")
                            {
                                // A blank placeholder, so the genre check below has an object to
                                // test when today's list is empty or missing.
                                VideoOfTheDay = new Elsavel.Data.Video();

                                //Choose Video Of The Day
                                //Refersh everyday based on the day of the week
                                if (DateTime.Now.DayOfWeek.ToString().ToLowerInvariant() == "monday" && portalHomePage.Video_Of_The_Day_Mon_list != null && portalHomePage.Video_Of_The_Day_Mon_list.Count > 0)
                                {
                                    VideoOfTheDay = portalHomePage.Video_Of_The_Day_Mon_list[0];
                                }
                                if (DateTime.Now.DayOfWeek.ToString().ToLowerInvariant() == "tuesday" && portalHomePage.Video_Of_The_Day_Tue_list != null && portalHomePage.Video_Of_The_Day_Tue_list.Count > 0)
                                {
                                    VideoOfTheDay = portalHomePage.Video_Of_The_Day_Tue_list[0];
                                }
                                if (DateTime.Now.DayOfWeek.ToString().ToLowerInvariant() == "wednesday" && portalHomePage.Video_Of_The_Day_Wed_list != null && portalHomePage.Video_Of_The_Day_Wed_list.Count > 0)
                                {
                                    VideoOfTheDay = portalHomePage.Video_Of_The_Day_Wed_list[0];
                                }
                                if (DateTime.Now.DayOfWeek.ToString().ToLowerInvariant() == "thursday" && portalHomePage.Video_Of_The_Day_Thu_list != null && portalHomePage.Video_Of_The_Day_Thu_list.Count > 0)
                                {
                                    VideoOfTheDay = portalHomePage.Video_Of_The_Day_Thu_list[0];
                                }

                                if (DateTime.Now.DayOfWeek.ToString().ToLowerInvariant() == "friday" && portalHomePage.Video_Of_The_Day_Fri_list != null && portalHomePage.Video_Of_The_Day_Fri_list.Count > 0)
                                {
                                    VideoOfTheDay = portalHomePage.Video_Of_The_Day_Fri_list[0];
                                }

                                if (DateTime.Now.DayOfWeek.ToString().ToLowerInvariant() == "saturday" && portalHomePage.Video_Of_The_Day_Sat_list != null && portalHomePage.Video_Of_The_Day_Sat_list.Count > 0)
                                {
                                    VideoOfTheDay = portalHomePage.Video_Of_The_Day_Sat_list[0];
                                }

                                if (DateTime.Now.DayOfWeek.ToString().ToLowerInvariant() == "sunday" && portalHomePage.Video_Of_The_Day_Sun_list != null && portalHomePage.Video_Of_The_Day_Sun_list.Count > 0)
                                {
                                    VideoOfTheDay = portalHomePage.Video_Of_The_Day_Sun_list[0];
                                }


                                // A video with no genres, including the blank placeholder, is
                                // dropped. This hides the video of the day, and no player or ad
                                // tag is set up.
                                if (VideoOfTheDay.genre_list == null || VideoOfTheDay.genre_list.Count < 1)
                                {
                                    VideoOfTheDay = null;
                                }
                                else
                                {
                                    //CMS 218- Use Customized Ad Tag For Video Player On Landing Page

                                    string ad_tag_url = helper.getAdTagUrl(AdTagsVideo.Category, website.portal_homepage.id, DateTime.Now.AddSeconds(cacheSeconds));
                                    // Ad tag lookup for the player, first by the portal homepage
                                    // id, with an expiry of now plus cacheSeconds.
                                    int ad_tag_video_id = helper.getVideoAdTagID(AdTagsVideo.Category, website.portal_homepage.id, DateTime.Now.AddSeconds(cacheSeconds));

                                    // If the homepage has no video ad tag, the lookup is repeated
                                    // with the website id. An empty result there leaves the player
                                    // without an ad URL.
                                    if (!ad_tag_url.IsSet())
                                    {
                                        ad_tag_url = helper.getAdTagUrl(AdTagsVideo.Category, website.id, DateTime.Now.AddSeconds(cacheSeconds));
                                        ad_tag_video_id = helper.getVideoAdTagID(AdTagsVideo.Category, website.id, DateTime.Now.AddSeconds(cacheSeconds));
                                    }

                                    // The page's app-relative path is passed to the player as its
                                    // page view value.
                                    var enablePageViewScript = this.Page.AppRelativeVirtualPath;

                                    // Only one player path is configured. The iframe path only
                                    // fills the fields the markup reads, while the other path
                                    // turns on and configures the server-side player controls.
                                    if (ConfigurationManager.AppSettings["UseIframePlayer"].ToBoolean())
                                    {
                                        showVideoIframe = true;
                                        // Falls back to a fixed gradient image when the video has
                                        // no hero image.
                                        videoIframeImageURL = VideoOfTheDay != null && VideoOfTheDay.hero_image_url != null ? VideoOfTheDay.hero_image_url : "/img/BackgroundGradLoad.jpg";
                                        // For video id 501 and ad tag video id 9 this gives
                                        // "/Video_iframeV9.aspx?vid=501&autoplay=true&ad-tag-video-id=9".
                                        videoIframeURL = "/Video_iframeV9.aspx?vid={0}&autoplay=true&ad-tag-video-id={1}".Plug(VideoOfTheDay.id.ToString(), ad_tag_video_id);
                                    }
                                    else { 
                                        //CMS 129
                                        //CMS 172 - Enable The Use of GOOGLE DFP IMA Player
                                        VideoPlayerTop.Visible = true;

                                        VideoPlayerJSControl.Visible = true;
                                        VideoPlayerJSControl.videoPlayer = website.vod_video_player;
                                        VideoPlayerJSControl.videoId = VideoOfTheDay.id;
                                        VideoPlayerJSControl.videoToPlay = VideoOfTheDay;
                                        VideoPlayerJSControl.mediaAnalyticsBeacon = website.akamai_media_anlaytics_beacon;
                                        VideoPlayerJSControl.mediaAnalyticsPlayerId = AkamaiPlayerIdValue.VideoListing;
                                        VideoPlayerJSControl. videoAds = ad_tag_url;
                                        VideoPlayerJSControl. pageView = enablePageViewScript;
                                        VideoPlayerJSControl.Visible = true;
                                    }
                                    // Set on both player paths so the master page knows a player
                                    // is on this page.
                                    Master.HasPlayer = true;
                                }

                                if (VideoOfTheDay == null)
                                    video_of_day.Visible = false;
                                else
                                {
                                    videooftheday_teaser = VideoOfTheDay.teaser;
                                    videooftheday_headline = VideoOfTheDay.link_headline;
                                    // The genre name shown with the video comes from a
                                    // related-content lookup. If nothing related is found, the
                                    // name stays empty.
                                    Elsavel.Data.Genre genre_item = db.GetRelated(Elsavel.Data.Genre.Category, VideoOfTheDay.id).ToGenre();
                                    if (genre_item != null) videooftheday_genre_name = genre_item.display_name_headline;
                                }



                                // DataBind calls trendingVideosByGenreRepeater_ItemDataBound once
                                // per website genre. That handler reads listingPage, which is
                                // already loaded at this point.
                                trendingVideosByGenreRepeater.DataSource = website.genres;
                                trendingVideosByGenreRepeater.DataBind();

                            }
                            //related genre
                            if (listingPage.listing_type.ToLowerInvariant() == "relatedgenre" &&
                                listingPage.genre_list != null && listingPage.genre_list.Count > 0)
                            {
                                List<Elsavel.Data.Video> temp_videos = new List<Elsavel.Data.Video>();
                                // Only the listing's first genre is used. It is loaded in full so
                                // its id and headline drive the cache keys, the grid's tag links
                                // and the footer.
                                genreItem = db.Get(listingPage.genre_list[0].id).ToGenre();

                                dataloadID = genreItem.id;

                                SectionHeadline = listingPage.genre_list[0].display_name_headline;

                                dataloadDisplayName = SectionHeadline;
                                // This key always uses 16 as the size, whatever take is. For
                                // website 3, listing 42, page 1 and genre 7 it is
                                // "videos/3/42/1/16/7/nopreview361646".
                                string videotypecachekey = "videos/{0}/{1}/{2}/{3}/{4}/nopreview361646".Plug(websiteID, listingID, page, 16, listingPage.genre_list[0].id);
                                List<Elsavel.Data.Video> videotypeitemcahce = (List<Elsavel.Data.Video>)cache.Get(videotypecachekey);

                                // On a cache miss, the listing page's own video list is stored for
                                // cacheSecondsQuery seconds and used from then on.
                                if (videotypeitemcahce == null)
                                {
                                    videotypeitemcahce = listingPage.video_list;
                                    cache.Set(videotypecachekey, videotypeitemcahce, DateTime.UtcNow.AddSeconds(cacheSecondsQuery));
                                }

                                if (videotypeitemcahce != null && videotypeitemcahce.Count > 0)
                                {
                                    // The total count comes from total_row_count on the first
                                    // item, not from the number of items in the list.
                                    int videocount = videotypeitemcahce[0].total_row_count;

                                    // With a "vid" value, that video is fetched and featured and
                                    // the first 15 list items form the grid. Without one, the
                                    // first list item is featured and the rest form the grid. From
                                    // 16 items, either way gives 15 grid items.
                                    if (FeaturedVid != 0)
                                    {
                                        VideoController videoController = new VideoController();
                                        FeaturedVideo = videoController.Get(FeaturedVid);
                                        temp_videos = videotypeitemcahce.Take(15).ToList();
                                    }
                                    else
                                    {
                                        FeaturedVideo = videotypeitemcahce[0];
                                        temp_videos = videotypeitemcahce.Skip(1).ToList();
                                    }

                                    //CMS 164 skip first one.

                                    //use sanitized friendly url

                                    String FeatureVideoFriedlyURL = helper.CleanUpFriendlyURL(FeaturedVideo.friendly_url, FeaturedVideo.display_name_headline);
                                    // The cleaned-up friendly URL replaces the one stored on the
                                    // featured video object.
                                    FeaturedVideo.friendly_url = FeatureVideoFriedlyURL;

                                    //CMS 116
                                    //CMS 218- Use Customized Ad Tag For Video Player On Landing Page

                                    string ad_tag_url = helper.getAdTagUrl(AdTagsVideo.Category, FeaturedVid, DateTime.Now.AddSeconds(cacheSeconds));
                                    // Ad tag fallback order is the featured video id (0 when none
                                    // was requested), then the portal homepage, then the website.
                                    // A later step runs only when the earlier lookup returned no
                                    // URL.
                                    int ad_tag_video_id = helper.getVideoAdTagID(AdTagsVideo.Category, FeaturedVid, DateTime.Now.AddSeconds(cacheSeconds));
              

                                    if (!ad_tag_url.IsSet())
                                    {
                                        ad_tag_url = helper.getAdTagUrl(AdTagsVideo.Category, portalHomePage.id, DateTime.Now.AddSeconds(cacheSeconds));
                                        ad_tag_video_id = helper.getVideoAdTagID(AdTagsVideo.Category, portalHomePage.id, DateTime.Now.AddSeconds(cacheSeconds));
                                    }

                                    if (!ad_tag_url.IsSet())
                                    {
                                        ad_tag_url = helper.getAdTagUrl(AdTagsVideo.Category, websiteID, DateTime.Now.AddSeconds(cacheSeconds));
                                        ad_tag_video_id = helper.getVideoAdTagID(AdTagsVideo.Category, websiteID, DateTime.Now.AddSeconds(cacheSeconds));
                                    }

                                    var enablePageViewScript = this.Page.AppRelativeVirtualPath;

                                    if (ConfigurationManager.AppSettings["UseIframePlayer"].ToBoolean())
                                    {
                                        showVideoIframe = true;
                                        videoIframeImageURL = FeaturedVideo != null && FeaturedVideo.hero_image_url != null ? FeaturedVideo.hero_image_url : "/img/BackgroundGradLoad.jpg";
                                        // Same iframe URL pattern as the video of the day, built
                                        // from the featured video's id.
                                        videoIframeURL = "/Video_iframeV9.aspx?vid={0}&autoplay=true&ad-tag-video-id={1}".Plug(FeaturedVideo.id.ToString(), ad_tag_video_id);
                                    }
                                    else
                                    {
                                        //CMS129
                                        //CMS 172 - Enable The Use of GOOGLE DFP IMA Player
                                        VideoPlayerTop.Visible = true;

                                        VideoPlayerJSControl.Visible = true;
                                        VideoPlayerJSControl.videoPlayer = website.vod_video_player;
                                        VideoPlayerJSControl.videoId = FeaturedVideo.id;
                                        VideoPlayerJSControl.videoToPlay = FeaturedVideo;
                                        VideoPlayerJSControl.mediaAnalyticsBeacon = website.akamai_media_anlaytics_beacon;
                                        VideoPlayerJSControl.mediaAnalyticsPlayerId = AkamaiPlayerIdValue.VideoListing;
                                        VideoPlayerJSControl.videoAds = ad_tag_url;
                                        VideoPlayerJSControl.pageView = enablePageViewScript;
                                    }
                                    Master.HasPlayer = true;


                                    // The listing page related to the genre gives the id used in
                                    // every grid item's genre tag link, so it must exist before
                                    // the markup is built.
                                    ListingPage gsp = db.GetRelated(Elsavel.Data.ListingPage.Category, genreItem.id, 2).ToListingPage();

                                    genreItem.relatedListingPage = gsp;

                                    WebsiteController websitecontroller = new WebsiteController();
                                    string allgenrevideos = "";
                                    string seriesvideo = "";
                                    int count = 0;

                                    string idreq = "";
                                    int listingPagePerRow = 0;

                                    //Cache hmml part of result
                                    //CMS 161 include page in the cache key
                                    string htmlkey = "videos/{0}/{1}/{2}/{3}/{4}/{5}/{6}".Plug(websiteID, listingPage.id, page, take, genreItem.id, page, FeaturedVid != 0);
                                    string htmlitemcache = (string)cache.Get(htmlkey);
                                    // On a cache hit the stored HTML is used as it is, and the
                                    // loop below does not run.
                                    if (htmlitemcache != null) allgenrevideos = htmlitemcache;
                                    else
                                    {
                                        foreach (var video in temp_videos)
                                        {
                                            count++;

                                            if (count == videocount)
                                            {
                                                idreq = "id='endrequest'";
                                            }
                                            seriesvideo = "/video/{0}/{1}/{2}".Plug(video.id,
                                                website.vod_video_player.id,
                                                website.vod_video_player.enable_autoplay);

                                            listingPagePerRow++;

                                            String FriendlyURL = helper.CleanUpFriendlyURL(video.friendly_url, video.display_name_headline);
                                        
                                            // Grid links take the form "/videodetail/{friendly
                                            // url}/{listing id}/{video id}", for example
                                            // "/videodetail/my-show/42/501".
                                            seriesvideo = "/videodetail/{0}/{1}/{2}".Plug(FriendlyURL, listingID,
                                                video.id);

                                            // Sets the page-wide take field inside the loop. In
                                            // this branch the listing type is always
                                            // "relatedgenre", so take ends up as 15.
                                            take = 12;
                                            if (listingPage.listing_type.ToLowerInvariant() != "videos") take = 15;

                                            string filtersortby = genreItem.link_url;
                                            // Placeholders in the markup: {0} is the detail link,
                                            // {1} the genre listing link, {2} the genre name, {3}
                                            // the video headline, {4} the formatted date and {5}
                                            // the lazy-loaded thumbnail.
                                            allgenrevideos += @"<div class=""grid-item"">       

                                                <div class=""content"">
                
                                                    <a href=""{0}"" alt=""{3}"" title=""{3}""
                                                        class=""article-link video""
                                                        ><img class=""lazy feat-img-sm feat-img-sm"" 
                                                            data-src=""{5}"" 
                                                            alt=""{3}"" /></a>
                                                    <div class=""article-content"">
                                                        <a href=""{1}"" class=""tag btn"" alt=""{3}"" title=""{3}"">{2}</a>
                                                        <h3><a href=""{0}"" alt=""{3}"" title=""{3}"" onclick=""_gaq.push(['_trackEvent', 'video-listing-click', '', this.href]);"">
                                                        {3}
                                                        </a></h3>
                                                        <p></p>
                                                        <div class=""site-name""><a href=""{0}"" alt=""{3}"" title=""{3}"">{4}<span class=""icon-play""></span></a></div>
                                                    </div>
                                                </div><!-- end .content -->
                                            </div><!-- end .grid-item -->
                                             ".Plug(seriesvideo,
                                                    "/watchlisting/{0}/{1}".Plug(
                                                       helper.CleanUpFriendlyURL("", genreItem.display_name_headline),
                                                        genreItem.relatedListingPage.id),
                                                    genreItem.display_name_headline,
                                                    video.link_headline,
                                                    helper.FormatVideoDate(video),
                                                    video.thumbnail_image_url, video.teaser);
                                        }

                                        // The grid HTML is cached for a fixed 1200 seconds (20
                                        // minutes), separately from cacheSeconds.
                                        cache.Set(htmlkey, allgenrevideos, DateTime.UtcNow.AddSeconds(1200));

                                    }

                                    // The grid is written into the literal as raw HTML.
                                    portalAllGenreVidosHtml.Text = allgenrevideos;
                                }

                                // Formats the featured video's date for the byline.
                                FeatureVideoByLineDate = helper.FormatVideoDate(FeaturedVideo);

                                //Site Header
                                WarMode.Visible = false;
                                //CMS 219
                                LiveEventPromo.Visible = false; //no need since this is bin top video carousel
                                trendingVideosByGenreRepeater.Visible = false;

                                

                                //Site footer

                                FooterPortal footer = (FooterPortal)Extensions.FindControlInControl("FooterPortal", this.Page);
                                // The footer is found by searching the page's control tree, and
                                // gets the genre name shown above.
                                footer.GenreName = genreItem.display_name_headline;

                            }

                            //popular shows from various networks
                            SyroVia.Web.WebsiteService siteservice = new SyroVia.Web.WebsiteService();
                            // Every website of type "network" is sorted by headline and bound.
                            // DataBind runs networkPromosSchedule_ItemDataBound once for each
                            // site.
                            List<Elsavel.Data.Website> websites = siteservice.GetWebsiteByWebsiteType("network");

                            networkPromosSchedule.DataSource = websites
                                .OrderBy(w => w.display_name_headline)
                                .ToList();
                            networkPromosSchedule.DataBind();


                            #region Magazine Repeater
                            string output = "";

                            string selected = "";

                            // The two fixed options both have the value "#". selected is still
                            // empty at this point, so neither is ever marked selected.
                            output += "<option value='{0}' {2} >{1}</option>".Plug("#",
                                "Most Recent", selected);
                            output += "<option value='{0}' {2} >{1}</option>".Plug("#",
                                "Popular This Week", selected);

                            // One dropdown option per website genre. Each one costs a service call
                            // to find the genre's related listing pages.
                            foreach (Elsavel.Data.Genre gg in website.genres)
                            {
                                ListingPageService listingpageservice = new ListingPageService();
                                List<Elsavel.Data.ListingPage> related_ListingPage =
                                    listingpageservice.GetRelatedByCategoryId(
                                        Elsavel.Data.ListingPage.Category,
                                        Elsavel.Data.Genre.Category, gg.id);

                                // Keeps only listing pages owned by this website whose cms_name
                                // contains "watch" in any case. The first match becomes the
                                // option's target.
                                related_ListingPage = related_ListingPage.FindAll(x =>
                                                                x.website == website.id &&
                                                                x.cms_name.ToLowerInvariant().Contains("watch"));

                                Elsavel.Data.ListingPage li = related_ListingPage != null && related_ListingPage.Count > 0 ? related_ListingPage[0] : null;

                                // The option for the listing's first genre is marked selected, so
                                // the dropdown shows the current filter.
                                if (listingPage.genre_list != null && listingPage.genre_list.Count > 0 && listingPage.genre_list[0].id == gg.id)
                                    selected = "selected";
                                else selected = "";


                                //Build a drop down to filter by genre
                                if (li != null)
                                {
                                    //CMS 142
                                    li.friendly_url = helper.CleanUpFriendlyURL(li.friendly_url, li.link_headline);
                                    // A genre with no matching watch listing page gets no option.
                                    // Otherwise the option value is "/watchlisting/{friendly
                                    // url}/{id}".
                                    output += "<option value='{0}' {2} >{1}</option>".Plug("/watchlisting/" + li.friendly_url + "/" + li.id,
                                        gg.display_name_headline, selected);


                                }
                            }
                            output = "<select style='width:250'>" + output + "</select>";

                            // The whole select element is written as raw HTML.
                            FilterSelectHTML.Text = output;

                            #endregion
                        }

                        else
                        {
                            //non portal website, pillar, microsite, featured site, magazine
                            popularTVNetwork.Visible = false;
                            // This layout hides the portal-only sections: network promos, war
                            // mode, video of the day, live event promo, trending repeater and the
                            // mid ad.
                            WarMode.Visible = false;
                            video_of_day.Visible = false;
                            LiveEventPromo.Visible = false;
                            trendingVideosByGenreRepeater.Visible = false;

                            adpos_mid.Visible = false;
                            // Shown here by default. The magazine feed check near the end may hide
                            // it again.
                            getmagazineSection.Visible = true;

                            //adposition
                            AdTagsDisplay Ad1Div = new AdTagsDisplay();
                            AdTagsDisplay Ad2Div = new AdTagsDisplay();
                            AdTagsDisplay Ad3Div = new AdTagsDisplay();
                            AdTagsDisplay Ad4Div = new AdTagsDisplay();//
                            string JavaScript = "";

                            //javascript
                            if (listingPage.javascript != "")
                            {
                                JavaScript = listingPage.javascript;
                            }
                            else { JavaScript = ""; }

                            // Same rule as the portal layout: the listing's own ad tags if it has
                            // any, otherwise the website defaults.
                            System.Collections.Generic.List<AdTagsDisplay> ads_to_use = listingPage.ad_tag_list.Count > 0
                                ? listingPage.ad_tag_list
                                : website.ad_tag_display_defaults;

                            if (ads_to_use.Safe().Any())
                            {
                                foreach (AdTagsDisplay atd in ads_to_use)
                                {
                                    if (atd.ad_type.ToLowerInvariant().Equals("headerscript"))
                                    {
                                        Ad1Div = atd;
                                        SetupHeaderAd(Ad1Div.adtagDFP, headerscript, Ad1Div.id, JavaScript, Ad1Div.ad_type);
                                    }

                                    if (atd.ad_type.ToLowerInvariant().Equals("adpos_top"))
                                    {
                                        SetupAd(atd, adpos_top, atd.id);
                                        adpos_top.AdId = atd.id;
                                    }

                                    if (atd.ad_type.ToLowerInvariant().Equals("adpos_mid"))
                                    {
                                        // The mid slot is still configured even though it was
                                        // hidden above, so it stays invisible.
                                        SetupAd(atd, adpos_mid);
                                        adpos_mid.AdId = atd.id;
                                    }

                                    if (atd.ad_type.ToLowerInvariant().Equals("adpos_bottoma"))
                                    {
                                        FooterPortal F = ((Site_Portal)this.Page.Master).FindControl("FooterPortal") as FooterPortal;

                                        AdControl adcontrol = (AdControl)F.FindControl("adpos_bottomA");

                                        if (adcontrol != null)
                                        {
                                            SetupAd(atd, adcontrol);
                                            adcontrol.AdId = atd.id;
                                        }
                                    }

                                    if (atd.ad_type.ToLowerInvariant().Equals("adpos_bottomb"))
                                    {
                                        FooterPortal F = ((Site_Portal)this.Page.Master).FindControl("FooterPortal") as FooterPortal;

                                        AdControl adcontrol = (AdControl)F.FindControl("adpos_bottomB");

                                        if (adcontrol != null)
                                        {
                                            SetupAd(atd, adcontrol);
                                            adcontrol.AdId = atd.id;
                                        }
                                    }
                                    if (atd.ad_type.ToLowerInvariant().Equals("adpos_bottom"))
                                    {
                                        FooterPortal F = ((Site_Portal)this.Page.Master).FindControl("FooterPortal") as FooterPortal;

                                        AdControl adcontrol = (AdControl)F.FindControl("adpos_bottom");

                                        if (adcontrol != null)
                                        {
                                            SetupAd(atd, adcontrol);
                                            adcontrol.AdId = atd.id;
                                        }
                                    }
                                }
                            }
                            SetupMainmenuitem(listingPage.main_menu_item, MainNavigationControl);

                            if (listingPage.sub_menu != null)
                            {
                                // In this layout the active breadcrumb entry is always the fixed
                                // text "Videos".
                                SubMenuBreadcrumbControl.SubActive =
                                    "Videos";
                                SubMenuBreadcrumbControl.SubMenuItems = listingPage.sub_menu.child_menu_items;
                            }

                            // Only the tertiary menu is required here, so SubMenu is set to null
                            // when the listing has no sub menu.
                            if (listingPage.tertiary_menu != null)
                            {
                                TertiaryMenuControl.MenuItems = listingPage.tertiary_menu.child_menu_items;
                                TertiaryMenuControl.SubActive =
                                    "Videos";
                                TertiaryMenuControl.SubMenu = listingPage.sub_menu;
                                TertiaryMenuControl.TertActive =
                                    listingPage.tertiary_menu.display_name_headline;



                            }

                            if (listingPage.forth_menu != null)
                            {
                                List<MenuItems> items = menusvr.GetMenuItemsListRelatedToContent(listingPage.forth_menu.id, -1);
                                TertiaryMenuControl.FourthActive = listingPage.display_name_headline;
                                // SubActive is set to "Videos" again so the fourth-level case
                                // shows the same active entry.
                                TertiaryMenuControl.SubActive = "Videos";
                            }

                            // keywords
                            if (listingPage.keywords.IsSet()) metaTags.Keywords = listingPage.keywords;

                            metaTags.Template = "/watchlisting.aspx?listing-id={0}".Plug(listingID);
                            // Built the same way as in the portal layout, from the website's url
                            // plus the request's path and query.
                            metaTags.CanonicalURL = http_or_https + "://{0}{1}".Plug(website.url, Request.Url.PathAndQuery);
                            metaTags.URL = metaTags.CanonicalURL;
                            metaTags.Description = listingPage.meta_description;
                            // Same rule as above: the teaser is emptied when it equals the meta
                            // title ignoring case.
                            metaTags.Teaser = listingPage.teaser.ToLowerInvariant() == listingPage.meta_title.ToLowerInvariant() ? "" : listingPage.teaser;
                            metaTags.Title = listingPage.meta_title;



                            PageTitle = metaTags.Title;


                            string category = listingPage.contenttypes_list != null && listingPage.contenttypes_list.Count > 0 ? listingPage.contenttypes_list[0].display_name_headline : "";
                            if (category.IsSet()) metaTags.Category = category;

                            string subcategory = listingPage.subcontenttypes_list != null && listingPage.subcontenttypes_list.Count > 0 ? listingPage.subcontenttypes_list[0].display_name_headline : "";
                            if (subcategory.IsSet()) metaTags.SubCategory = subcategory;

                            if (listingPage.promo != null)
                            {
                                metaTags.PhotoURL = (listingPage.promo.logo_image_url);
                            }
                            else
                                metaTags.PhotoURL = http_or_https + "://{0}{1}".Plug(website.url, website.img_filepath + "/icons/og.png");


                            metaTags.StartPublishDate = listingPage.startpublishdate.ToString();

                            Master.SiteMetaTags = metaTags;
                            #endregion

                            #region Related Genre and SubGenre

                            //related genre and subgenre
                            if (listingPage.listing_type.ToLowerInvariant() == "relatedgenreandsubgenre"
                                && listingPage.genre_list != null && listingPage.genre_list.Count > 0 &&
                                listingPage.subgenre_list != null && listingPage.subgenre_list.Count > 0)
                            {
                                List<Elsavel.Data.Video> temp_videos = new List<Elsavel.Data.Video>();
                                subgenreItem = db.Get(listingPage.subgenre_list[0].id).ToSubGenre();

                                dataloadID = subgenreItem.id;

                                dataloadDisplayName = subgenreItem.display_name_headline;

                                // Unlike the genre key, this one uses the current take and has no
                                // suffix. With take 12, for example, it is "videos/3/42/1/12/9".
                                string videotypecachekey = "videos/{0}/{1}/{2}/{3}/{4}".Plug(websiteID, listingID, page, take, listingPage.subgenre_list[0].id);
                                List<Elsavel.Data.Video> videotypeitemcahce = (List<Elsavel.Data.Video>)cache.Get(videotypecachekey);


                                if (videotypeitemcahce == null)
                                {

                                    videotypeitemcahce = listingPage.video_list;

                                    cache.Set(videotypecachekey, videotypeitemcahce, DateTime.UtcNow.AddSeconds(cacheSecondsQuery));
                                }

                                if (videotypeitemcahce != null && videotypeitemcahce.Count > 0)
                                {
                                    // The count comes from the first item's total_row_count. The
                                    // emptiness check here always passes, since the enclosing
                                    // condition already needs at least one item.
                                    int videocount = videotypeitemcahce.Count > 0 ? videotypeitemcahce[0].total_row_count : 0;

                                    // With a "vid" value, up to take items from the list form the
                                    // grid. Without one, the first item is featured and all the
                                    // rest form the grid. With take 12 and 13 items, both cases
                                    // give 12 grid items.
                                    if (FeaturedVid != 0)
                                    {
                                        VideoController videoController = new VideoController();
                                        FeaturedVideo = videoController.Get(FeaturedVid);
                                        temp_videos = videotypeitemcahce.Take(take).ToList();
                                    }
                                    else
                                    {
                                        FeaturedVideo = videotypeitemcahce[0];
                                        temp_videos = videotypeitemcahce.Skip(1).ToList();
                                    }

                                    //CMS 164 skip the first one

                                    //use sanitized friendly url
                                    String FeatureVideoFriedlyURL = helper.CleanUpFriendlyURL(FeaturedVideo.friendly_url, FeaturedVideo.link_headline);
                                    FeaturedVideo.friendly_url = FeatureVideoFriedlyURL;

                                    //CMS 218 - Use Similar Ads As Landsing Pages
                                    string ad_tag_url = helper.getAdTagUrl(AdTagsVideo.Category, FeaturedVid, DateTime.Now.AddSeconds(cacheSeconds));
                                    // Ad tag fallback here has four steps: the featured video id,
                                    // then the listing page id, then the portal homepage id, then
                                    // the website id.
                                    int ad_tag_video_id = helper.getVideoAdTagID(AdTagsVideo.Category, FeaturedVid, DateTime.Now.AddSeconds(cacheSeconds));

                                    if (!ad_tag_url.IsSet())
                                    {
                                        ad_tag_url = helper.getAdTagUrl(AdTagsVideo.Category, listingPage.id, DateTime.Now.AddSeconds(cacheSeconds));
                                        ad_tag_video_id = helper.getVideoAdTagID(AdTagsVideo.Category, listingPage.id, DateTime.Now.AddSeconds(cacheSeconds));
                                    }

                                    if (!ad_tag_url.IsSet())
                                    {
                                        ad_tag_url = helper.getAdTagUrl(AdTagsVideo.Category, portalHomePage.id, DateTime.Now.AddSeconds(cacheSeconds));
                                        ad_tag_video_id = helper.getVideoAdTagID(AdTagsVideo.Category, portalHomePage.id, DateTime.Now.AddSeconds(cacheSeconds));
                                    }

                                    if (!ad_tag_url.IsSet())
                                    {
                                        ad_tag_url = helper.getAdTagUrl(AdTagsVideo.Category, websiteID, DateTime.Now.AddSeconds(cacheSeconds));
                                        ad_tag_video_id = helper.getVideoAdTagID(AdTagsVideo.Category, websiteID, DateTime.Now.AddSeconds(cacheSeconds));
                                    }

                                    var enablePageViewScript = this.Page.AppRelativeVirtualPath;

                                    

                                    if (ConfigurationManager.AppSettings["UseIframePlayer"].ToBoolean())
                                    {
                                        showVideoIframe = true;
                                        videoIframeImageURL = FeaturedVideo != null && FeaturedVideo.hero_image_url != null ? FeaturedVideo.hero_image_url : "/img/BackgroundGradLoad.jpg";
                                        // Same iframe URL pattern, built from the featured video's
                                        // id.
                                        videoIframeURL = "/Video_iframeV9.aspx?vid={0}&autoplay=true&ad-tag-video-id={1}".Plug(FeaturedVideo.id.ToString(), ad_tag_video_id);
                                    }
                                    else
                                    {
                                        //CMS 129
                                        //CMS 172 - Enable The Use of GOOGLE DFP IMA Player
                                        VideoPlayerTop.Visible = true;

                                        VideoPlayerJSControl.Visible = true;
                                        VideoPlayerJSControl.videoPlayer = website.vod_video_player;
                                        VideoPlayerJSControl.videoId = FeaturedVideo.id;
                                        VideoPlayerJSControl.videoToPlay = FeaturedVideo;
                                        VideoPlayerJSControl.mediaAnalyticsBeacon = website.akamai_media_anlaytics_beacon;
                                        VideoPlayerJSControl.mediaAnalyticsPlayerId = AkamaiPlayerIdValue.VideoListing;
                                        VideoPlayerJSControl.videoAds = ad_tag_url;
                                        VideoPlayerJSControl.pageView = enablePageViewScript;
                                    }
                                    Master.HasPlayer = true;

                                    // The subgenre's related listing page gives the id for the
                                    // grid's tag links.
                                    ListingPage gsp = db.GetRelated(Elsavel.Data.ListingPage.Category, subgenreItem.id, 2).ToListingPage();

                                    subgenreItem.relatedListingPage = gsp;

                                    WebsiteController websitecontroller = new WebsiteController();
                                    string allgenrevideos = "";
                                    string seriesvideo = "";
                                    // Starts at 1 and is incremented before each comparison, so
                                    // the first grid item is counted as 2. It is compared against
                                    // the total row count to detect the last item.
                                    int pagesize = 1;

                                    string idreq = "";
                                    int listingPagePerRow = 0;

                                    //Cache hmml part of result
                                    string htmlkey = "videos/{0}/{1}/{2}/{3}/{4}/{5}/{6}".Plug(websiteID, listingPage.id, page, take, subgenreItem.id, page, FeaturedVid != 0);
                                    string htmlitemcache = (string)cache.Get(htmlkey);
                                    // On a cache hit the loop is skipped, so PortalLoadMore keeps
                                    // the visibility set in the markup.
                                    if (htmlitemcache != null) allgenrevideos = htmlitemcache;
                                    else
                                    {
                                        foreach (var video in temp_videos)
                                        {
                                            pagesize++;

                                            // Example: with total_row_count 5 and no "vid", the
                                            // four grid items give pagesize values 2, 3, 4 and 5.
                                            // The last one hides the load-more block.
                                            if (pagesize == videocount)
                                            {
                                                idreq = "id='endrequest'";
                                                PortalLoadMore.Visible = false;
                                            }
                                            seriesvideo = "/video/{0}/{1}/{2}".Plug(video.id,
                                                website.vod_video_player.id,
                                                website.vod_video_player.enable_autoplay);

                                            listingPagePerRow++;

                                            String FriendlyURL = helper.CleanUpFriendlyURL(video.friendly_url, video.link_headline);
                                          
                                            // Same detail link pattern as the genre grid: friendly
                                            // URL, listing id, video id.
                                            seriesvideo = "/videodetail/{0}/{1}/{2}".Plug(FriendlyURL, listingID,
                                                video.id);

                                            // Same grid markup as the genre branch, without the
                                            // play icon next to the date.
                                            allgenrevideos += @"<div class=""grid-item"">       

                                                <div class=""content"">
                
                                                    <a href=""{0}"" alt=""{3}"" title=""{3}""
                                                        class=""article-link video""
                                                        ><img class=""lazy feat-img-sm feat-img-sm"" 
                                                            data-src=""{5}"" 
                                                            alt=""{3}"" /></a>
                                                    <div class=""article-content"">
                                                        <a href=""{1}"" class=""tag btn"" alt=""{3}"" title=""{3}"">{2}</a>
                                                        <h3><a href=""{0}"" alt=""{3}"" title=""{3}"" onclick=""_gaq.push(['_trackEvent', 'video-listing-click', '', this.href]);"">
                                                        {3}
                                                        </a></h3>
                                                        <p></p>
                                                        <div class=""site-name""><a href=""{0}"" alt=""{3}"" title=""{3}"">{4}</a></div>
                                                    </div>
                                                </div><!-- end .content -->
                                            </div><!-- end .grid-item -->
                                             ".Plug(seriesvideo,
                                                    "/watchlisting/{0}/{1}".Plug(
                                                        helper.CleanUpFriendlyURL("", subgenreItem.display_name_headline),
                                                        subgenreItem.relatedListingPage.id),
                                                    subgenreItem.display_name_headline,
                                                    video.link_headline,
                                                    helper.FormatVideoDate(video),
                                                    video.thumbnail_image_url, video.teaser);
                                        }

                                        // Cached for a fixed 20 minutes, like the genre grid.
                                        cache.Set(htmlkey, allgenrevideos, DateTime.UtcNow.AddSeconds(1200));
                                    }

                                    portalAllGenreVidosHtml.Text = allgenrevideos;

                                    // The byline date is set only when videos were found, unlike
                                    // the genre branch, which sets it after the block.
                                    FeatureVideoByLineDate = helper.FormatVideoDate(FeaturedVideo);
                                }
                            }
                            #endregion

                            // Hidden first, then shown below only when the portal feed returns at
                            // least one magazine.
                            SubscribeMagazineControl.Visible = false;

                            string feedurl;

                            string[] urlparts;

                            feedurl = website.portal_homepage.feed_url;
                            // Only the first ';'-separated part of the portal homepage's feed_url
                            // is read.
                            urlparts = feedurl.Split(";");
                            //if current website portal fitness does not contain any
                            //subscribable website(magazine)
                            //DO NOT SHOW THE SUBSCRIBE SECTION
                            if (urlparts != null && urlparts.Length > 0)
                            {
                                string primaryurl = urlparts[0];
                                List<MagazineFeed> portalmls = GetPortalMagazinesListingFeed(primaryurl);
                                
                                // No feed entries hides both the subscribe control and its
                                // section, overriding the section being made visible earlier in
                                // this branch.
                                if (portalmls == null || portalmls.Count == 0)
                                {
                                    SubscribeMagazineControl.Visible = false;
                                    getmagazineSection.Visible = false;
                                }
                                else
                                {
                                    // The control gets the feed entries and is set up as a
                                    // "subscribe" carousel with items styled "caro-item".
                                    getmagazineSection.Visible = true;
                                    SubscribeMagazineControl.FeedMagazines = portalmls;
                                    SubscribeMagazineControl.Visible = true;
                                    SubscribeMagazineControl.ActionType = "subscribe";
                                    SubscribeMagazineControl.cssClass = "caro-item";
                                }
                            }
                            else
                            {
                                SubscribeMagazineControl.Visible = false;
                                getmagazineSection.Visible = false;
                            }
                        }
                    }

                    // Runs for every non-postback request inside the try, whatever happened with
                    // the listing. On magazine websites it turns on the three extra sections of
                    // the magazine footer.
                    if (website.website_type.ToLowerInvariant() == "magazine")
                    {
                        FooterMagazineGlobal magazineFooter = (FooterMagazineGlobal)Extensions.FindControlInControl("FooterMagazineGlobal", this.Page);
                        if (magazineFooter != null)
                        {
                            magazineFooter.ShowOtherMagazines = true;
                            magazineFooter.ShowSpecialInterestMagazines = true;
                            magazineFooter.ShowMagIssuePromo = true;
                        }
                    }

                    // Looked up by control id across the page. Each sticky or fixed footer literal
                    // that is found is hidden, and missing ones are skipped because of the null
                    // checks.
                    Footer footerNavigation = (Footer)Extensions.FindControlInControl("FooterNavigation", this.Page);
                    if (footerNavigation != null)
                    {
                        Literal footerLiteral = (Literal)Extensions.FindControlInControl("stickyfooternet", footerNavigation);
                        if (footerLiteral != null) footerLiteral.Visible = false;
                        footerLiteral = (Literal)Extensions.FindControlInControl("stickyfootermag", footerNavigation);
                        if (footerLiteral != null) footerLiteral.Visible = false;
                        footerLiteral = (Literal)Extensions.FindControlInControl("stickyfootermicro", footerNavigation);
                        if (footerLiteral != null) footerLiteral.Visible = false;
                        footerLiteral = (Literal)Extensions.FindControlInControl("fixedadfooter", footerNavigation);
                        if (footerLiteral != null) footerLiteral.Visible = false;
                    }
                }
                catch (Exception ex)
                {
                    log.Exception(ex, ex.Message);
                    // Rethrown after logging, so the error still reaches ASP.NET's normal error
                    // handling.
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Called once per network website during networkPromosSchedule.DataBind. It loads that
        /// network's homepage and fills the row's carousel and schedule banner.
        /// </summary>
        protected void networkPromosSchedule_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            Elsavel.Data.Website networkSite = (Elsavel.Data.Website)e.Item.DataItem;
            NetworkHomePageController networkController = new NetworkHomePageController();
            // Loads the network's homepage in full for the current website. The last two arguments
            // are both 1.
            NetworkHomePage networkHomePage = networkController.GetFull(networkSite.network_homepage.id, websiteID, 1, 1);
            HomePageTopCarousel topCarousel = (HomePageTopCarousel)e.Item.FindControl("HomePageTopCarousel");

            // Picks the popular-show promo list for today's weekday, using the same English day
            // names and server clock as the video of the day.
            switch (DateTime.Now.DayOfWeek.ToString().ToLowerInvariant())
            {
                case "monday":
                    topCarousel.TopCarouselPromos = networkHomePage.popular_show_promo_mon_list;
                    break;
                case "tuesday":
                    topCarousel.TopCarouselPromos = networkHomePage.popular_show_promo_tue_list;
                    break;
                case "wednesday":
                    topCarousel.TopCarouselPromos = networkHomePage.popular_show_promo_wed_list;
                    break;
                case "thursday":
                    topCarousel.TopCarouselPromos = networkHomePage.popular_show_promo_thu_list;
                    break;
                case "friday":
                    topCarousel.TopCarouselPromos = networkHomePage.popular_show_promo_fri_list;
                    break;
                case "saturday":
                    topCarousel.TopCarouselPromos = networkHomePage.popular_show_promo_sat_list;
                    break;
                case "sunday":
                    topCarousel.TopCarouselPromos = networkHomePage.popular_show_promo_sun_list;
                    break;
                default:
                    topCarousel.Visible = false;
                    break;
            }

            topCarousel.networkName = networkSite.display_name_headline;
            // Three fixed site ids get a fixed short name. Any other network leaves networkAbbr
            // unchanged.
            if (networkSite.id == 1263) topCarousel.networkAbbr = "odc";
            else if (networkSite.id == 1262) topCarousel.networkAbbr = "torriria";
            else if (networkSite.id == 81941) topCarousel.networkAbbr = "sc";

            // An empty or null promo list hides the carousel, even after a day list was assigned.
            if (topCarousel.TopCarouselPromos == null || topCarousel.TopCarouselPromos.Count == 0) topCarousel.Visible = false;

            ScheduleBannerControl scheduleBanner = (ScheduleBannerControl)e.Item.FindControl("ScheduleBanner");
            scheduleBanner.websiteID = networkSite.id;
            scheduleBanner.website_To_Use = networkSite;
            // The site id and site object have to be set before PopulateSchedule runs, since it
            // fills the banner for that site.
            scheduleBanner.PopulateSchedule();
        }

        /// <summary>
        /// Called once per genre during trendingVideosByGenreRepeater.DataBind. It attaches the
        /// genre's related listing page and fills the row's video listing control.
        /// </summary>
        protected void trendingVideosByGenreRepeater_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            Elsavel.Data.Genre genre = (Elsavel.Data.Genre)e.Item.DataItem;
            Elsavel.Data.ListingPage relatedPage = db.GetRelated(Elsavel.Data.ListingPage.Category, genre.id, 2).ToListingPage();
            genre.relatedListingPage = relatedPage;

            VideoListingControl videoListingControl = (VideoListingControl)e.Item.FindControl("VideoListingControl");
            // Each row costs one recent-videos query plus one full fetch per returned video.
            List<Elsavel.Data.Video> topVideos = SetTopVideosByGenre(genre);
            videoListingControl.videoListing = topVideos;
            videoListingControl.video_player = website.vod_video_player;
            videoListingControl._genre = genre;

            // Inside a "videos" listing, the row gets a "Top … Videos" headline with bold markup,
            // a see-all link and the current listing page. Other listings get the plain genre name
            // and no see-all link.
            if (listingPage.listing_type.ToLowerInvariant() == "videos")
            {
                videoListingControl.VideoHeadline = "Top <strong>{0} Videos</strong>".Plug(genre.display_name_headline);
                videoListingControl.VideoLoadMoreHeadline = genre.display_name_headline;
                videoListingControl.listingPage = listingPage;
                videoListingControl.showSeeAll = true;
                // totalvideos is the number of videos actually returned, which is at most the 12
                // requested.
                videoListingControl.totalvideos = topVideos.Count;
                videoListingControl.isCarousel = true;
            }
            else
            {
                videoListingControl.VideoHeadline = genre.display_name_headline;
                videoListingControl.VideoLoadMoreHeadline = genre.display_name_headline;
                videoListingControl.showSeeAll = false;
                videoListingControl.totalvideos = topVideos.Count;
                videoListingControl.isCarousel = true;
            }
        }

        /// <summary>
        /// Returns up to 12 recent videos for one genre, each re-fetched in full by id. The result
        /// is an empty list, not null, when none are found.
        /// </summary>
        protected List<Elsavel.Data.Video> SetTopVideosByGenre(Elsavel.Data.Genre genre)
        {
            VideoController videoController = new VideoController();
            Elsavel.Data.Video fullVideo = new Elsavel.Data.Video();
            List<Elsavel.Data.Video> videos = new List<Elsavel.Data.Video>();

            string videoFilter = "361646";
            // Every website type except "magazinepremium" also gets the second filter id. A
            // "portal" website, for example, ends up with "361646,392217".
            if (website.website_type.ToLowerInvariant() != "magazinepremium") videoFilter += ",392217";

            // Asks for 12 videos from page 1, filtered by the genre id and the filter string built
            // above.
            List<Elsavel.Data.Video> recentVideos = videoController.GetRecentVideos(website, 12, 1, genre.id.ToString(), "", "", videoFilter);

            if (recentVideos != null && recentVideos.Count > 0)
            {
                videos = new List<Elsavel.Data.Video>();
                foreach (Elsavel.Data.Video recentVideo in recentVideos)
                {
                    // Recent videos are replaced by full records one by one, in the same order, so
                    // the list keeps the recency order.
                    fullVideo = videoController.Get(recentVideo.id);
                    videos.Add(fullVideo);
                }
            }

            return videos;
        }
    }
}
