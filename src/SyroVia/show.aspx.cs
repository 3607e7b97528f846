/*
 * Builds a show's landing page for the current site. On a first, non-postback load it reads a show
 * ID from the route or the query string and loads that show, then fills the page's menus, meta
 * tags, ad slots, featured player, video and photo listings, host list and promo panels. Network
 * sites load the show directly. Magazine sites first find their parent network site through group
 * settings, and premium magazine sites also build episode data for a premium series. Most of the
 * work sits inside one try block whose catch logs the error and redirects to returnurl, so each
 * failure path sets returnurl before it throws.
 */
using SyroVia.Controls;
using SyroVia.Web;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Elsavel;
using Elsavel.Data;
using AkamaiPlayerIdValue = SyroVia.Controls.AkamaiPlayerIdValue;

namespace SyroVia
{
    /// <summary>
    /// All state below is set during a single first load and read by the page's controls and markup
    /// in the same request.
    /// </summary>
    public class ShowPage : BasePage // not "Show": that is Elsavel.Data.Show, which the code in namespace SyroVia names (one assembly)
    {
        public new dynamic Master => base.Master; // MasterType: whichever master BasePage picked
        protected int showID { get; set; }
        public Elsavel.Data.Show showItem { get; set; }
        public string extra_content_css { get; set; }
        public Website network_website { get; set; }
        public string showCoverageURL { get; set; }
        /// <summary>
        /// Destination used by the catch block's redirect. Each path that throws first points it at
        /// the intended target, such as the 404 path.
        /// </summary>
        public string returnurl { get; set; }

        private PremiumSeriesController premiumSeriesController { get; set; }
        /// <summary>
        /// Set only on premium sites whose show has a series ID above zero.
        /// </summary>
        private PremiumSeries premiumSeries { get; set; }
       
        private PremiumEpisodeController premiumEpisodeController { get; set; }
        private List<PremiumEpisode> premiumEpisodesAll { get; set; }

        /// <summary>
        /// Despite its name, this holds the episodes of the series' highest-numbered season, as
        /// picked in OnLoad.
        /// </summary>
        private List<PremiumEpisode> premiumEpisodesSeasonOne { get; set; }
        private PremiumEpisode premiumEpisode { get; set; }
        /// <summary>
        /// Built from the series' latest free episode and used later to replace the featured video
        /// on premium sites.
        /// </summary>
        private Video freePremiumEpisodeVideo { get; set; }

        /// <summary>
        /// Episodes converted to Video objects so that VideoListingControl can list them the same
        /// way as ordinary videos.
        /// </summary>
        private List<Video> premiumVideosfromEpisodes { get; set; }
        /// <summary>
        /// Total episode count for the series across all seasons. It replaces the video total in
        /// the listing on premium sites.
        /// </summary>
        public int premiumEpisodesTotalCount { get; set; }
        
        /// <summary>
        /// Filled from the first entry of the show's promo_list. They stay null when the list is
        /// empty.
        /// </summary>
        public string promoBackgroundImage;
        public string promoDisplayName;
        public string promoLinkText;
        public string promoDescription;
        public string promoUrlLinkToItem;
        public string promoMarkerText;
        
        /// <summary>
        /// Filled only when the show has a warmode promo with an ID above zero. WarmodePanel is
        /// shown in the same step.
        /// </summary>
        public string warmode_promoDisplayName;
        public string warmode_promoLinkText;
        public string warmode_promoDescription;
        public string warmode_promoUrlLinkToItem;
        public string warmode_promoMarkerText;
        /// <summary>
        /// Handed to the schedule banner and to the magazine show lookup. Magazine sites always
        /// clear it before use.
        /// </summary>
        public string scheduleJSONURL;

        /// <summary>
        /// Ad slots that the ad loop fills according to each ad tag's ad_type.
        /// </summary>
        protected AdControl headerscript;
        protected AdControl rectangle1;
        protected AdControl rectangle2;
        protected AdControl rectangle3;
        protected AdControl rectangle4;
        protected VideoPlayerTop VideoPlayerTop;
        protected MainNavigation MainNavigationControl;
        protected AdControl adpos_top;
        protected HtmlGenericControl PageHeader_Network;
        protected SubMenuControl SubMenuControl;
        protected HtmlGenericControl PageHeader_Mag;
        protected SubMenuBreadcrumb SubMenuBreadcrumbControl;
        protected TertiaryMenuControl TertiaryMenuControl;
        protected Panel WarmodePanel;
        protected ScheduleBannerShowControl ScheduleBannerShowControl;
        protected ShowVideoPlayerControl ShowVideoPlayerControl;
        protected VideoListingControl VideoListingControl;
        protected AdControl adpos_mid;
        protected ShowAboutControl ShowAboutControl;
        protected PhotoListingControl PhotoListingControl;
        protected AdControl adpos_bottomA;
        protected PersonalityHostListingControl PersonalityHostListingControl;
        protected Panel fullseasonsPromoPanel;
        protected Panel FullSeasonPromoPanel_Mag;
        protected ValnoTixShowsControl ValnoTixShowsControl1;
        protected Panel CoveragePanel;
        protected ArticleListingControl ArticleListingCoverage;
        protected Panel panel_not_found;
        protected VideoPlayerJSControl VideoPlayerJSControl;

        /// <summary>
        /// Does all of its work on the first GET only. A postback skips the whole body, including
        /// base.OnLoad, so nothing here is refreshed on postbacks.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            if (!IsPostBack)
            {
                base.OnLoad(e);
               

                // Listing size used for network and other non-magazine video lists. Event shows
                // change it to 12 later, but only after the video listing has already been built,
                // so the new value affects just the coverage lookup.
                listingPageTake = 11;

                returnurl = "/default.aspx";
                // 0 means no ID was found. If the route's "id" gives 0, the "show-id" query value
                // is tried next. If that also gives 0, the request goes back to the home page.
                showID = Page.RouteData.Values["id"].ToInt(0);
                if (showID == 0) showID = Request.QueryString["show-id"].ToInt(0);
                if (showID == 0)
                {
                    returnurl = "/default.aspx";
                    // This redirect sits outside the try block, so the catch handler below does
                    // not see it.
                    Response.Redirect(returnurl);
                }

                // The main navigation is told which story it is showing before any menus are
                // built.
                MainNavigationControl.StoryID_To_Use = showID;

                // The response is publicly cacheable for cacheSeconds. SetValidUntilExpires(true)
                // keeps the cached copy in use until it expires, even when a browser asks for a
                // fresh one.
                Response.Cache.SetExpires(DateTime.Now.AddSeconds(cacheSeconds));
                Response.Cache.SetCacheability(HttpCacheability.Public);
                Response.Cache.SetValidUntilExpires(true);

                // The three sticky footer literals are hidden on this page. Each is looked up by
                // ID and skipped if the footer or the literal is missing.
                Footer footerControl = (Footer)Extensions.FindControlInControl("FooterNavigation", Page);
                if (footerControl != null)
                {
                    Literal litstickyfooternet = (Literal)Extensions.FindControlInControl("stickyfooternet", footerControl);
                    if (litstickyfooternet != null)
                        litstickyfooternet.Visible = false;
                    Literal litstickyfootermag = (Literal)Extensions.FindControlInControl("stickyfootermag", footerControl);
                    if (litstickyfootermag != null)
                        litstickyfootermag.Visible = false;
                    Literal litstickyfootermicro = (Literal)Extensions.FindControlInControl("stickyfootermicro", footerControl);
                    if (litstickyfootermicro != null)
                        litstickyfootermicro.Visible = false;
                }


                Elsavel.Helper WinHelper = new Elsavel.Helper();
                // The 404 path is read before the try block so that the not-found branches can
                // copy it into returnurl before throwing.
                String Redirect404Path = WinHelper.GetRedirect404Path();

                // Any exception thrown in this block ends in the catch below, which logs it and
                // redirects to returnurl. This includes the 404 HttpExceptions, so a missing show
                // is handled as a redirect rather than an error page.
                try
                {
                    ShowsController showsController = new ShowsController();

                    // This comparison is case-sensitive, while the magazine test below lowercases
                    // the type. A site typed "network" in lower case therefore matches neither
                    // branch.
                    if (website.website_type == "Network")
                    {

                        if (showItem == null)
                        {
                            // The redirect lookup runs before the show is fetched. Comparing its
                            // answer with the current path stops a lookup that returns this same
                            // URL from redirecting the page to itself.
                            returnurl = CheckForRedirect(Request.Url.PathAndQuery, showID, 0, "", websiteID);
                           

                            if (returnurl.IsSet() && returnurl != Request.Url.PathAndQuery)
                            {
                                // RedirectPermanent sends a 301, which tells clients and crawlers
                                // that the old address has moved for good.
                                Response.RedirectPermanent(returnurl);
                            }
                        }

                        showItem = showsController.GetByID(showID, websiteID);
                        // A show that exists but belongs to another website is treated as not
                        // found. This stops one site from showing another site's show by guessing
                        // its ID.
                        if (showItem == null || showItem.website != websiteID)
                        {
                            returnurl = Redirect404Path;
                            throw new HttpException(404, "Show is null OR does not belong to website.  ShowID=" + showID + " :: website=" + websiteID);
                        }
                        network_website = website;
                    }


                    else if (website.website_type.ToLowerInvariant() == "magazine")
                    {//Magazine
                        Int32 network_websiteId = 0;
                        GroupSettings groupSettingsObj = new GroupSettings();
                        var groupSettingsCollection = groupSettingsObj.GetByGroup(website.settings_key);
                        if (groupSettingsCollection.Count > 0)
                        {
                            // The setting key is matched without regard to case by uppercasing
                            // both sides. A missing key leaves the ?. chain null, and ?? turns
                            // that into 0.
                            var nwId = groupSettingsCollection.FirstOrDefault(f => f.Key.ToUpper() == "network_website_id".ToUpper())?.Value.ToInt(0) ?? 0;
                            network_websiteId = nwId;
                        }

                        WebsiteService websiteController = new WebsiteService();
                        var networkWebsiteCollection = websiteController.GetWebsiteById(network_websiteId);

                        // When no network site is found, network_website stays null, and the
                        // lookup below runs with network_websiteId 0.
                        if (networkWebsiteCollection.Length > 0)
                        {
                            network_website = networkWebsiteCollection[0];
                            groupSettingsCollection = groupSettingsObj.GetByGroup(network_website.settings_key);
                            if (groupSettingsCollection.Count > 0)
                            {
                                var userName = groupSettingsCollection.FirstOrDefault(f => f.Key.ToUpper() == "schedule_feed_baseURL".ToUpper()).Value.ToString();
                                scheduleJSONURL = userName;
                            }
                        }

                        scheduleJSONURL = ""; //temp disable schedule for all magazine sites
                        //Deal with the available shows for mag website
                        if (showItem == null)
                        {   
                            //check to see if there is a redirect for old URLs
                            returnurl = CheckForRedirect(Request.Url.PathAndQuery, showID, 0, "", network_websiteId);
                            
                            if (returnurl.IsSet() && returnurl != Request.Url.PathAndQuery)
                            {
                                Response.RedirectPermanent(returnurl);
                            }
                        }
                        // The magazine lookup passes the parent network site, the schedule URL
                        // (already cleared above) and the magazine's own site ID. The ownership
                        // check that follows still compares against the magazine's ID.
                        showItem = showsController.GetByIDAndNetworkWebsite(showID, network_websiteId, scheduleJSONURL,websiteID);//Mag
                        if (showItem == null || showItem.website != websiteID)
                        {
                            returnurl = Redirect404Path;
                            throw new HttpException(404, "Show is null OR does not belong to website.  ShowID=" + showID + " :: website=" + websiteID);
                        }

                        // Magazine pages never show the photo listing or the bottom ad slot,
                        // whatever the later gallery and ad checks find.
                        PhotoListingControl.Visible = false;

                        //Ad slot control on show page
                        adpos_bottomA.Visible = false;
                        if (SiteIsPremium)
                        {
                            var PremiumSeriesID = showItem.PremiumSeriesId;
                            // Premium data is built only when the show is linked to a series.
                            // Otherwise freePremiumEpisodeVideo and premiumVideosfromEpisodes stay
                            // null.
                            if (PremiumSeriesID > 0)
                            {
                                premiumSeriesController = new PremiumSeriesController();
                                premiumSeries = premiumSeriesController.Get(showItem.PremiumSeriesId);

                                List<int> premiumSeriesSeasons = premiumSeriesController.GetPremiumSeriesSeasons(showItem.PremiumSeriesId);
                                // Max picks the highest season number. For example, seasons [1, 2,
                                // 3] give 3, and that season's episodes are the ones listed.
                                var premiumSeriesLatestSeason = premiumSeriesSeasons.Max();

                                premiumEpisodeController = new PremiumEpisodeController();
                                premiumEpisodesSeasonOne = premiumEpisodeController.GetPremiumEpisodesBySeasonAndSeries(showItem.PremiumSeriesId, premiumSeriesLatestSeason);
                                premiumVideosfromEpisodes = new List<Video>();
                                // Each episode becomes a Video carrying the episode's ID,
                                // thumbnail, text, season and episode numbers, and free flag. The
                                // episode thumbnail also serves as the hero image.
                                foreach (PremiumEpisode episode in premiumEpisodesSeasonOne)
                                {
                                    Video video = new Video();
                                    video.id = episode.Id;
                                    video.thumbnail_image_url = episode.ThumbnailUrl;
                                    video.teaser = episode.Description;
                                    video.display_name_headline = episode.Title;
                                    video.hero_image_url = episode.ThumbnailUrl;
                                    video.friendly_url = "";
                                    video.season_number = episode.SeasonNumber;
                                    video.episode_number = episode.EpisodeNumber;
                                    video.IsFree = episode.IsFree;
                                    premiumVideosfromEpisodes.Add(video);
                                }
                                // The count covers the whole series, not just the season converted
                                // above, so the listing can offer "see all" over more items than
                                // it shows.
                                premiumEpisodesTotalCount = premiumEpisodeController.GetPremiumEpisodeTotalCountBySeries(showItem.PremiumSeriesId);
                                var premiumSeriesFreeEpisode = premiumEpisodeController.GetLatestFreePremiumEpisode(showItem.PremiumSeriesId);
                                // The free episode is copied into a separate Video so that the
                                // premium player branch can swap it in for the show's latest
                                // video.
                                freePremiumEpisodeVideo = new Video();
                                freePremiumEpisodeVideo.id = premiumSeriesFreeEpisode.Id;
                                freePremiumEpisodeVideo.thumbnail_image_url = premiumSeriesFreeEpisode.ThumbnailUrl;
                                freePremiumEpisodeVideo.hero_image_url = premiumSeriesFreeEpisode.ThumbnailUrl;
                                freePremiumEpisodeVideo.display_name_headline = premiumSeriesFreeEpisode.Title;
                                freePremiumEpisodeVideo.teaser = premiumSeriesFreeEpisode.Description;
                                freePremiumEpisodeVideo.mp4_url_no_flash = premiumSeriesFreeEpisode.ViewLiftGuid;
                                freePremiumEpisodeVideo.friendly_url = "vl";
                                freePremiumEpisodeVideo.season_number = premiumSeriesFreeEpisode.SeasonNumber;
                                freePremiumEpisodeVideo.episode_number = premiumSeriesFreeEpisode.EpisodeNumber;
                            }
                        }
                        
                    }

                    // The show is still null here only when website_type is neither exactly
                    // "Network" nor "magazine" in any casing.
                    if (showItem == null)
                    {
                        throw new HttpException(404, "Show is null.  ShowID=" + showID);
                    }

                    //Setup Meta Tags and Ad Tags
                    if (showItem.Keywords.IsSet()) metaTags.Keywords = showItem.Keywords;
                    // The template always points to the show-id query form, whatever URL the
                    // request actually used.
                    metaTags.Template = "/show.aspx?show-id={0}".Plug(showID);
                    // The canonical URL joins the site's configured host with the requested path
                    // and query, so it keeps any query string the visitor sent.
                    metaTags.CanonicalURL = http_or_https + "://{0}{1}".Plug(website.url, Request.Url.PathAndQuery);
                    metaTags.URL = metaTags.CanonicalURL;
                    metaTags.PhotoURL = showItem.DetailHeroImageUrl;
                    metaTags.Description = showItem.MetaDescription;
                    // The teaser is dropped when it only repeats the title. For example, Title
                    // "Road Trip" with Teaser "road trip" gives an empty teaser.
                    metaTags.Teaser = showItem.Teaser.ToLowerInvariant() == showItem.Title.ToLowerInvariant() ? "" : showItem.Teaser;
                    metaTags.Title = showItem.Title; 
                    metaTags.StartPublishDate = showItem.StartPublishDate.ToString();
                    metaTags.ContentType = "Show";
                    // Only the first genre and the first subgenre are used, and each is set only
                    // when its headline is non-empty.
                    var category = (showItem.genre_list != null && showItem.genre_list.Count > 0) ? showItem.genre_list[0].display_name_headline : "";
                    if (category.IsSet()) metaTags.Category = category;
                    var sub_category = (showItem.subgenre_list != null && showItem.subgenre_list.Count > 0) ? showItem.subgenre_list[0].display_name_headline : "";
                    if (sub_category.IsSet()) metaTags.SubCategory = sub_category;

                    //Meta Tags
                    Master.SiteMetaTags = metaTags;


                    Elsavel.Data.Menu sub_menu = showsController.GetRelatedSubMenu(showID);
                    MenuItems mainmenu_item = showsController.GetRelatedMainMenuItems(showID);
                    // Network sites that have a related sub menu get the network header. Every
                    // other case, including a network site without a sub menu, builds the
                    // magazine-style breadcrumb and tertiary menus from the show's own menu links.
                    if (website.website_type == "Network" && sub_menu != null)
                    {
                        SetupSubmenu(sub_menu, SubMenuControl, null);
                        SubMenuControl.MainActive = "the show";
                        SubMenuControl.show = showItem;
                        SubMenuControl.StoryID_To_Use = showItem.ID;

                        MainNavigationControl.MainActive = "Shows";

                        PageHeader_Mag.Visible = false;
                        SetupMainmenuitem(mainmenu_item, MainNavigationControl);
                        PageHeader_Mag.Visible = false;

                    }
                    else
                    {
                        //Submenu

                        PageHeader_Network.Visible = false;
                        MenuService menuController = new MenuService();

                        // This magazine-style path assumes the show's main_menu_item is set,
                        // because the sub menu branch reads its id.
                        SetupMainmenuitem(showItem.main_menu_item, MainNavigationControl);
                        if (showItem.sub_menu != null)
                        {
                            showItem.sub_menu.child_menu_items = db.GetRelated(MenuItems.Category, showItem.sub_menu.id, -1).ToMenuItemss();
                            var child_menu_items = menuController.GetMenuItemsListRelatedToContent(showItem.sub_menu.id, -1);
                            SubMenuBreadcrumbControl.SubActive = showItem.Title;
                            SubMenuBreadcrumbControl.SubMenuItems = showItem.sub_menu.child_menu_items = child_menu_items;

                            // The breadcrumb's tertiary menu is the main menu's related sub menu.
                            // Its items stay null when the main menu has no related sub menu.
                            var mainMenu = db.Get(showItem.main_menu_item.id).ToMenu();

                            var mainSubMenu = db.GetRelated(Elsavel.Data.Menu.Category, mainMenu.id, -1).ToMenu();
                            mainMenu.child_menu_items = mainSubMenu != null ? menuController.GetMenuItemsListRelatedToContent(mainSubMenu.id, -1) : null;
                            SubMenuBreadcrumbControl.TertiaryMenu = mainMenu;
                        }

                        // The tertiary menu control marks this show as active and "The Show" as
                        // the current tab.
                        if (showItem.tertiary_menu != null)
                        {
                            showItem.tertiary_menu.child_menu_items = db.GetRelated(MenuItems.Category, showItem.tertiary_menu.id, -1).ToMenuItemss();
                            var child_menu_items = menuController.GetMenuItemsListRelatedToContent(showItem.tertiary_menu.id, -1);
                            TertiaryMenuControl.SubActive = showItem.Title;
                            TertiaryMenuControl.TertActive = "The Show";
                            TertiaryMenuControl.MenuItems = showItem.tertiary_menu.child_menu_items = child_menu_items;
                        }
                        if (showItem.fourth_menu != null)
                        {
                            var child_menu_items = menuController.GetMenuItemsListRelatedToContent(showItem.fourth_menu.id, -1);
                        }
                    }




                    // When the show has no ad tags of its own, the site's default tag set is used
                    // instead.
                    var adcollection_related = showsController.GetRelatedAdTagsDisplay(showID);
                    if (adcollection_related.Count == 0)
                        adcollection_related = website.ad_tag_display_defaults;

                    //Take adHeaderScript object and remove from collection
                    var adHeaderScriptItem = new AdTagsDisplay();
                    string headerScripttxt = "";
                    // The show's own Javascript is passed to SetupHeaderAd with the header script
                    // tag, as extra header script text.
                    if (showItem.Javascript != "")
                    {
                        headerScripttxt = showItem.Javascript;
                    }
                    else
                    {
                        headerScripttxt = "";
                    }


                    // Each tag is matched to a slot by a case-insensitive ad_type. If two tags
                    // share a type, the later one wins, because the AdId and the header item are
                    // overwritten.
                    foreach (AdTagsDisplay adrow in adcollection_related)
                    {
                        if (adrow.ad_type.ToLowerInvariant().Equals("headerscript"))
                        {
                            adHeaderScriptItem = adrow;
                            headerscript.AdId = adrow.id;
                        }

                        // On magazine sites, rectangle1 gets only its AdId. SetupAd is not called,
                        // and the video grid gets no in-list ad.
                        if (adrow.ad_type.ToLowerInvariant().Equals("adpos_righta"))
                        {
                            if (adrow.ad_type.ToLowerInvariant().Equals("adpos_righta") && website.website_type.ToLowerInvariant() != "magazine")
                            {
                                SetupAd(adrow, rectangle1);
                                // The ad's markup is read from rectangle1.Story, so SetupAd must
                                // run first. It is wrapped as a grid item so it can sit among the
                                // video tiles.
                                VideoListingControl.adpos_rightA_adtag = "<div class='grid-item'>"+rectangle1.Story+"</div>";
                            }
                            rectangle1.AdId = adrow.id;
                        }
                        if (adrow.ad_type.ToLowerInvariant().Equals("adpos_rightb"))
                        {
                            SetupAd(adrow, rectangle2);
                            rectangle2.AdId = adrow.id;
                        }
                        if (adrow.ad_type.ToLowerInvariant().Equals("adpos_rightc"))
                        {
                            SetupAd(adrow, rectangle3);
                            rectangle3.AdId = adrow.id;
                        }
                        if (adrow.ad_type.ToLowerInvariant().Equals("adpos_rightd"))
                        {
                            SetupAd(adrow, rectangle4);
                            rectangle4.AdId = adrow.id;
                        }
                        if (adrow.ad_type.ToLowerInvariant().Equals("adpos_top"))
                        {
                            // adpos_top is the only slot whose SetupAd call is also given the
                            // tag's ID.
                            SetupAd(adrow, adpos_top, adrow.id);
                            adpos_top.AdId = adrow.id;
                        }
                        if (adrow.ad_type.ToLowerInvariant().Equals("adpos_mid"))
                        {
                            SetupAd(adrow, adpos_mid);
                            adpos_mid.AdId = adrow.id;
                        }
                        if (adrow.ad_type.ToLowerInvariant().Equals("adpos_bottoma"))
                        {
                            SetupAd(adrow, adpos_bottomA);
                            adpos_bottomA.AdId = adrow.id;
                        }
                    }
                    //Setup header script tag
                    SetupHeaderAd(adHeaderScriptItem.adtagDFP, headerscript, adHeaderScriptItem.id, headerScripttxt, adHeaderScriptItem.ad_type);

                    // Magazine pages turn on the global magazine footer's extra sections if that
                    // footer is present.
                    if (website.website_type.ToLowerInvariant() == "magazine")
                    {

                        FooterMagazineGlobal FooterMagazineGlobal = (FooterMagazineGlobal)Extensions.FindControlInControl("FooterMagazineGlobal", Page);
                        if (FooterMagazineGlobal != null)
                        {
                            FooterMagazineGlobal.ShowOtherMagazines = true;
                            FooterMagazineGlobal.ShowSpecialInterestMagazines = true;
                            FooterMagazineGlobal.ShowMagIssuePromo = true;
                        }
                    }

                    //Schedule Banner
                    ScheduleBannerShowControl.StoryID_To_Use = showItem.ID;
                    // The schedule banner gets the show, the network site and the week's schedule
                    // days. For magazines, its feed URL is the empty string set earlier.
                    ScheduleBannerShowControl.ListingHeroImageUrl = showItem.ListingHeroImageUrl;
                    ScheduleBannerShowControl.ShowTitle = showItem.Title;
                    ScheduleBannerShowControl.network_website = network_website;
                    ScheduleBannerShowControl.showItem = showItem;
                    ScheduleBannerShowControl.EpisodesList = showItem.schedule_week_days;
                    ScheduleBannerShowControl.RSSFeedURL = scheduleJSONURL;

                    //Video - Most Recent Video for featured player
                    VideoController videoController = new VideoController();
                    var video_list = showItem.video_list;
                    // A first video whose cms_name is "FAILED" counts as no video at all, and the
                    // else branch hides every player and listing.
                    if (video_list != null && video_list.Count > 0 && video_list[0].cms_name != "FAILED")
                    {
                        Video videoToPlay = video_list.FirstOrDefault();
                        //Video
                        ShowVideoPlayerControl.show = showItem;
                        ShowVideoPlayerControl.videoToPlay = videoToPlay;
                        ShowVideoPlayerControl.videoId = videoToPlay.id;
                        ShowVideoPlayerControl.showWatchNow = true;
                        // If the UseIframePlayer setting is missing, it is read as false.
                        ShowVideoPlayerControl.showVideoIframe = ConfigurationManager.AppSettings["UseIframePlayer"].ToBoolean(false);

                        if (SiteIsPremium)
                        {
                            // When a free premium episode exists, it replaces the latest show
                            // video in the player and forces the iframe player on. The JS player
                            // below still gets the ordinary video, because it checks the config
                            // setting again rather than this flag.
                            if (freePremiumEpisodeVideo.id > 0)
                            {
                                ShowVideoPlayerControl.isPremiumMagazineSecondLayout = true;
                                ShowVideoPlayerControl.showVideoIframe = true;
                                ShowVideoPlayerControl.videoToPlay = freePremiumEpisodeVideo;
                                ShowVideoPlayerControl.videoId = freePremiumEpisodeVideo.id;
                                ShowVideoPlayerControl.isPremiumMagazineSecondLayout = true;
                                string premiumSeasonNumber = "";
                                if (freePremiumEpisodeVideo.season_number > 0)
                                {
                                     premiumSeasonNumber = "Season {0}".Plug(freePremiumEpisodeVideo.season_number);

                                }
                                string premiumEpisodeNumber = "";
                                if(freePremiumEpisodeVideo.episode_number > 0)
                                {
                                    premiumEpisodeNumber = "Episode {0}".Plug(freePremiumEpisodeVideo.episode_number);

                                }
                                // Each part stays empty when its number is 0 or less, but the " |
                                // " separator is always written.
                                ShowVideoPlayerControl.PremiumSeasonEpisodeInfo = "<span>{0} | {1}</span>".Plug(premiumSeasonNumber, premiumEpisodeNumber);
                                ShowVideoPlayerControl.PremiumEpisodeIsFree = true;
                            }
                        }
                        //Setup Player and video ad each time
                        Elsavel.Helper hlp = new Elsavel.Helper();
                        // AdTagsVideo.Category is the ad placement used for the video player on the show page. The
                        // tag and its ID are fetched with the same expiry as the page cache.
                        string videoPlayerVideoAdTag = hlp.getAdTagUrl(AdTagsVideo.Category, showItem.ID, DateTime.Now.AddSeconds(cacheSeconds)); //video player //show page = 108
                        int videoPlayerVideoAdTagID = hlp.getVideoAdTagID(AdTagsVideo.Category, showItem.ID, DateTime.Now.AddSeconds(cacheSeconds)); //video player //show page = 108
                        //fall back to network homepage for ads
                        if (videoPlayerVideoAdTag == null || videoPlayerVideoAdTag == "")
                        {
                            // Fallback order for the video ad tag: first the show itself, then the
                            // network or magazine homepage, then the website. The tag ID comes
                            // from whichever lookup ran last.
                            if (website.website_type == "Network")
                            {
                                videoPlayerVideoAdTag = hlp.getAdTagUrl(AdTagsVideo.Category, website.network_homepage.id, DateTime.Now.AddSeconds(cacheSeconds));
                                videoPlayerVideoAdTagID = hlp.getVideoAdTagID(AdTagsVideo.Category, website.network_homepage.id, DateTime.Now.AddSeconds(cacheSeconds));
                            }
                            else
                            {//for magazines
                                videoPlayerVideoAdTag = hlp.getAdTagUrl(AdTagsVideo.Category, website.magazine_homepage.id, DateTime.Now.AddSeconds(cacheSeconds));
                                videoPlayerVideoAdTagID = hlp.getVideoAdTagID(AdTagsVideo.Category, website.magazine_homepage.id, DateTime.Now.AddSeconds(cacheSeconds));
                            }
                        }
                        if (videoPlayerVideoAdTag == null || videoPlayerVideoAdTag == "")
                        {
                            // This final fallback runs whether or not the homepage lookup was
                            // tried, as long as the tag is still empty.
                            videoPlayerVideoAdTag = hlp.getAdTagUrl(AdTagsVideo.Category, website.id, DateTime.Now.AddSeconds(cacheSeconds));
                            videoPlayerVideoAdTagID = hlp.getVideoAdTagID(AdTagsVideo.Category, website.id, DateTime.Now.AddSeconds(cacheSeconds));
                        }
                        ShowVideoPlayerControl.videoAdTagID = videoPlayerVideoAdTagID.ToString();


                        // The JS player is set up only when the iframe player is off in config.
                        // The section parameters are appended unless the tag already carries them.
                        // For friendly URL "road-trip" and ID 42, the appended value decodes to
                        // sect=show,road-trip,42.
                        if (!ConfigurationManager.AppSettings["UseIframePlayer"].ToBoolean(false))
                        {
                            VideoPlayerJSControl.videoPlayer = website.vod_video_player;
                            VideoPlayerJSControl.videoId = videoToPlay.id;
                            VideoPlayerJSControl.videoToPlay = videoToPlay;
                            VideoPlayerJSControl.mediaAnalyticsBeacon = website.akamai_media_anlaytics_beacon;
                            VideoPlayerJSControl.mediaAnalyticsPlayerId = AkamaiPlayerIdValue.ShowPage;
                            //detect if it already has the added string
                            if (videoPlayerVideoAdTag.Contains("&cust_params=sect%3D"))
                            {
                                VideoPlayerJSControl.videoAds = videoPlayerVideoAdTag;
                            }
                            else
                            {
                                VideoPlayerJSControl.videoAds = videoPlayerVideoAdTag + "&cust_params=sect%3Dshow%2C{0}%2C{1}".Plug(showItem.FriendlyUrl, showID.ToString());
                            }
                            VideoPlayerJSControl.Visible = true;

                            // Tells the master page that this page carries the JS video player.
                            Master.HasPlayer = true;
                        }
                        else
                        {
                            // With the iframe player, the top player and the JS player are both
                            // hidden. ShowVideoPlayerControl stays visible and renders the iframe
                            // instead.
                            VideoPlayerTop.Visible = false;
                            VideoPlayerJSControl.Visible = false;
                        }



                        //Video Listing
                        VideoListingControl.show = showItem;

                        // The total comes from a separate count query, so it can exceed the number
                        // of videos actually listed.
                        var totalvideosforshow = showsController.GetTotalVideoCountForShow(websiteID, showItem.ID);
                        VideoListingControl.totalvideos = totalvideosforshow;
                        VideoListingControl.showLoadMore = false;
                        VideoListingControl.showSeeAll = true;
                        if(website.website_type.ToLowerInvariant() == "magazine")
                        {
                            // Magazines list at most 6 videos. Event shows use the heading
                            // "Videos" instead of "Scenes from the Show".
                            VideoListingControl.videoListing = video_list.Take(6).ToList();
                            VideoListingControl.VideoHeadline = "Scenes from the Show";
                            VideoListingControl.onShowLanding = true;
                            if(showItem.Show_Event.ToLowerInvariant() == "event")
                            {
                                VideoListingControl.VideoHeadline = "Videos";
                            } 
                            if (SiteIsPremium)
                            {
                                // On premium magazine sites, the episode list replaces the show
                                // videos. The total becomes the series-wide episode count, and
                                // isPremiumEpisodeList tells the control to treat the items as
                                // episodes.
                                VideoListingControl.videoListing = premiumVideosfromEpisodes.Take(6).ToList();
                                VideoListingControl.VideoHeadline = "Recent Episodes";
                                VideoListingControl.totalvideos = premiumEpisodesTotalCount;
                                VideoListingControl.showLoadMore = false;
                                VideoListingControl.showSeeAll = true;
                                VideoListingControl.isPremiumEpisodeList = true;
                            }
                            
                        }
                        else if (website.website_type.ToLowerInvariant() == "network")
                        {
                            // Network sites list up to listingPageTake videos, which is 11 at this
                            // point. Online exclusives (Is_Online_Exclusive == 1) are headed as
                            // episodes rather than videos.
                            VideoListingControl.videoListing = video_list.Take(listingPageTake).ToList();
                            if(showItem.Is_Online_Exclusive == 1)
                                VideoListingControl.VideoHeadline = "Latest Episodes";
                            else
                                VideoListingControl.VideoHeadline = "Latest Videos";

                        }
                        else
                        {
                           
                            VideoListingControl.videoListing = video_list.Take(listingPageTake).ToList();
                        }

                    }
                    else
                    {
                        // With no usable video, the master is told there is no player and all
                        // three video controls are hidden.
                        Master.HasPlayer = false;
                        ShowVideoPlayerControl.Visible = false;
                        VideoListingControl.Visible = false;
                        VideoPlayerJSControl.Visible = false;
                    }

                    //About
                    ShowAboutControl.show = showItem;
                    // Events hide the About block and show coverage articles from the listing page
                    // for the event's year. A missing or non-numeric year skips the coverage.
                    if (showItem.Show_Event.ToLowerInvariant() == "event")
                    {
                        listingPageTake = 12;
                        ShowAboutControl.Visible = false;
                        var showYear = showItem.Year.ToInt(0);
                        if (showYear > 0)
                        {
                            ListingPage listingPage = new ListingPage();
                            try
                            {
                                // The cache key includes the year, page 1 and the page size. For
                                // example, year 2019 gives cacheKey + "/listing/2019/1/12".
                                var cacheKeyPath = cacheKey + "/listing/" + showYear.ToString() + "/1/" + listingPageTake.ToString();
                                listingPage = GetListingPageFromCache(cacheKeyPath, showYear, 1, listingPageTake, "", 0);
                                showCoverageURL = "/listing/" + listingPage.friendly_url + "/" + listingPage.id + "/";
                                ArticleListingCoverage.ArticleListingData = listingPage.listing_set.article_listing;
                            }
                            catch (Exception)
                            {
                                // Any failure while loading the coverage listing redirects to the
                                // home page with the "lper" query flag.
                                returnurl = "default.aspx?lper";
                                Response.Redirect(returnurl);
                            }
                        }
                    }


                    //Personalities
                    PersonalityService personalityController = new PersonalityService();
                    // Hosts are looked up as content related to the show ID. The host list is
                    // hidden when none are found.
                    var personalityCollection = personalityController.GetRelatedContent(Personality_Host.Category, showID);
                    if (personalityCollection != null && personalityCollection.Count > 0)
                    {
                        PersonalityHostListingControl.personalityList = personalityCollection;
                        PersonalityHostListingControl.show = showItem;
                    }
                    else
                        PersonalityHostListingControl.Visible = false;

                    //Photos
                    var galleryList = showItem.gallery_list;
                    List<Photo> photoList = new List<Photo>();
                    if (galleryList != null && galleryList.Count > 0)
                    {

                        // Only the show's first gallery supplies photos. The control also gets the
                        // show ID and gallery ID.
                        photoList = db.GetRelated(Photo.Category, galleryList[0].id, 3).ToPhotos();
                        PhotoListingControl.photoList = photoList;
                        PhotoListingControl.showID = showID;
                        PhotoListingControl.galleryID = galleryList[0].id;
                    }
                    else
                        PhotoListingControl.Visible = false;

                    //What to Watch Next Ad Control
                    if (video_list != null && video_list.Count > 0 && video_list[0].cms_name != "FAILED" && (galleryList != null && galleryList.Count > 0))
                    {
                        adpos_mid.Visible = true;
                    }

                    WarmodePanel.Visible = false;
                    // The warmode panel starts hidden and is shown only for a promo whose ID is
                    // above zero. Its text fields are filled at the same time.
                    if(showItem.warmode_promo != null) {
                        if(showItem.warmode_promo.id > 0) {
                        WarmodePanel.Visible = true;
                            var promo_item = showItem.warmode_promo;
                            warmode_promoDisplayName = promo_item.display_name_headline;
                            warmode_promoLinkText = promo_item.link_text;
                            warmode_promoDescription = promo_item.description;
                            warmode_promoUrlLinkToItem = promo_item.url_link_to_item;
                            warmode_promoMarkerText = promo_item.marker_text;
                        }
                    }

                    // Network pages use the full-seasons promo panel. Magazine pages use the
                    // magazine promo panel, unless the site is premium, in which case both panels
                    // give way to the ValnoTix shows control.
                    if (website.website_type == "Network")
                    {
                       
                            fullseasonsPromoPanel.Visible = true;
                            FullSeasonPromoPanel_Mag.Visible = false;
                            ValnoTixShowsControl1.Visible = false;
                       
                    }
                    else
                    {
                        fullseasonsPromoPanel.Visible = false;
                        FullSeasonPromoPanel_Mag.Visible = true;
                        ValnoTixShowsControl1.Visible = false;
                        if (SiteIsPremium)
                        {
                            ValnoTixShowsControl1.showItem = showItem;
                            ValnoTixShowsControl1.Visible = true;
                            fullseasonsPromoPanel.Visible = false;
                            FullSeasonPromoPanel_Mag.Visible = false;
                        }
                    }
                   

                    // The panel choice above holds only when the show has a promo. An empty
                    // promo_list hides both promo panels, but the ValnoTix control keeps its
                    // visibility.
                    if (showItem.promo_list.Count > 0)
                    {
                        var promo_item = showItem.promo_list[0];
                        promoDisplayName = promo_item.display_name_headline;
                        promoBackgroundImage= promo_item.background_image_url;
                        promoLinkText = promo_item.link_text;
                        promoDescription = promo_item.description;
                        promoUrlLinkToItem = promo_item.url_link_to_item;
                        promoMarkerText = promo_item.marker_text;
                    }
                    else
                    {
                        fullseasonsPromoPanel.Visible = false;
                        FullSeasonPromoPanel_Mag.Visible = false;
                    }
                    
                }
                catch (Exception ex) { log.Exception(ex, ex.Message + " :: Show Video Detail Not Found {0}:: Referring URL={1}".Plug(Request.Url.AbsoluteUri, Request.UrlReferrer?.AbsoluteUri)); Response.Redirect(returnurl); }

            }

        }

      
    }
}
