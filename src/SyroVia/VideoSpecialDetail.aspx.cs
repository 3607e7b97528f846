/*
 * Builds the detail page for one video inside a specialty listing. On the first request only,
 * Page_Init reads the listing and video ids from the route or query string, sets public cache
 * headers, adjusts the footer controls and loads the video and its listing page. When the video
 * loads, the same pass fills the master page's meta tags and menus, configures the breadcrumb and
 * tertiary menus, picks ad tags through a video, listing and website fallback chain, and hands the
 * player control its video. When the video load reports "FAILED", the not-found panel is shown
 * instead. Exceptions inside that work are logged and the request moves to a fixed error page.
 */
#region

using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using SyroVia.Controls;
using SyroVia.Web;
using Elsavel;
using Elsavel.Data;
using Menu = Elsavel.Data.Menu;

#endregion

namespace SyroVia
{
    public class VideoSpecialDetail : BasePage
    {
        protected string season_episode_html;

        // Paging Variables
        protected int take;
        protected int start;

        /// <summary>
        /// Copied from the listing page only when it loaded without the "FAILED" marker; otherwise
        /// it keeps its default of null.
        /// </summary>
        public string sub_title;

        /// <summary>
        /// The listing's website headline with spaces turned into hyphens, so "Home Garden" becomes
        /// "Home-Garden"; a lowercased copy goes to the listing control.
        /// </summary>
        public string listingWebsiteName;

        /// <summary>
        /// Comes from the "id" route value, falling back to the "listing-id" query value; 0 means
        /// no listing, and then no listing page is fetched.
        /// </summary>
        public int listingID { get; set; }

        protected AdControl headerscript;

        protected VideoPlayerTop VideoPlayerTop;
        protected MainNavigation MainNavigationControl;
        protected AdControl adpos_top;

        protected HtmlGenericControl magazine_listing_layout;

        protected SubMenuBreadcrumb SubMenuBreadcrumbControl;
        protected TertiaryMenuControl TertiaryMenuControl;

        /// <summary>
        /// Comes from the "video-id" route value, falling back to the query string of the same
        /// name.
        /// </summary>
        protected int videoID { get; set; }

        protected VideoListingControlSpecialty VideoListingControl;

        public Video videoItem { get; set; }
        public ListingPage listingPage { get; set; }
        public Show showItem { get; set; }

        public string SubMenuName { get; set; }

        protected Panel panel_not_found;

        protected VideoPlayerJSControl VideoPlayerJSControl;

        public String extra_content_css { get; set; }

        /// <summary>
        /// All setup happens only when the request is not a postback; postbacks skip every step
        /// below.
        /// </summary>
        protected void Page_Init(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // Called ahead of the rest so that whatever the base page's load step prepares is
                // in place before website and the master are used.
                OnLoad(e);

                var cs = Master.GetType();
                ((dynamic)Master).webSite = website;

                listingID = this.Page.RouteData.Values["id"].ToInt();
                if (listingID == 0)
                    listingID = Request.QueryString["listing-id"].ToInt();

                videoID = this.Page.RouteData.Values["video-id"].ToInt();
                // Convert.ToInt32 returns 0 for a missing query value but throws on non-numeric
                // text, and this step runs before the try block below.
                if (videoID == 0)
                    videoID = Convert.ToInt32(Request.QueryString["video-id"]);

                take = listingPageTake;

                // Portal sites show 99 items per page; the value is also written back to
                // listingPageTake so later readers see the same page size.
                if (website.website_type.ToLowerInvariant() == "portal")
                {
                    take = 99;
                    listingPageTake = 99;
                }

                // Page number from the query string, with 1 passed to ToInt as the fallback.
                page = Request.QueryString["page"].ToInt(1);

                // The response is publicly cacheable for cacheSeconds; SetValidUntilExpires(true)
                // makes the output cache ignore client requests to invalidate it before that time.
                Response.Cache.SetExpires(DateTime.Now.AddSeconds(cacheSeconds));
                Response.Cache.SetCacheability(HttpCacheability.Public);
                Response.Cache.SetValidUntilExpires(true);

                // Magazine sites switch on extra footer sections, but only if the footer control
                // exists on the page.
                if (website.website_type.ToLowerInvariant() == "magazine")
                {
                    var footer = (FooterMagazineGlobal)Extensions.FindControlInControl("FooterMagazineGlobal", Page);
                    if (footer != null)
                    {
                        footer.ShowOtherMagazines = true;
                        footer.ShowSpecialInterestMagazines = true;
                        footer.ShowMagIssuePromo = true;
                    }
                }

                // The three sticky footer literals are looked up and hidden one by one, and each
                // lookup is null-checked because any of them may be absent.
                var footerNavigation = (Footer)Extensions.FindControlInControl("FooterNavigation", Page);

                if (footerNavigation != null)
                {
                    var stickyfooternet = (Literal)Extensions.FindControlInControl("stickyfooternet", footerNavigation);
                    if (stickyfooternet != null)
                        stickyfooternet.Visible = false;
                    stickyfooternet = (Literal)Extensions.FindControlInControl("stickyfootermag", footerNavigation);
                    if (stickyfooternet != null)
                        stickyfooternet.Visible = false;
                    stickyfooternet = (Literal)Extensions.FindControlInControl("stickyfootermicro", footerNavigation);
                    if (stickyfooternet != null)
                        stickyfooternet.Visible = false;
                }

                // Any exception below is logged, and Server.Transfer then ends this request's
                // processing and renders the error page in its place.
                try
                {
                    var videoController = new VideoController();
                    videoItem = videoController.Get(videoID);

                    if (listingID > 0)
                    {
                        // The key holds the listing id, page number and page size, so for listing
                        // 12, page 2 and take 99 it ends in "/personalityvideolisting/12/2/99" and
                        // each combination is cached separately.
                        var cacheKeyHelper = $@"{cacheKey}/personalityvideolisting/{listingID}/{page}/{take}";
                        listingPage = GetListingPageFromCache(cacheKeyHelper, listingID, page, take, "", 0);
                    }

                    if (listingPage != null && listingPage.cms_name != "FAILED")
                    {
                        sub_title = listingPage.sub_title;
                    }

                    ((dynamic)Master).videoMoreToWatch = false;

                    // The listing control receives videos only when the listing has some, along
                    // with the listing id and the hyphenated website name used in its links.
                    if (listingPage.video_list != null && listingPage.video_list.Count > 0)
                    {
                        VideoListingControl.videoListing = listingPage.video_list;
                        VideoListingControl.listingID = listingID;

                        var personalitywebsite = db.Get(listingPage.website).ToWebsite();
                        listingWebsiteName = personalitywebsite.display_name_headline.Replace(" ", "-");
                        VideoListingControl.websiteName = listingWebsiteName.ToLower();
                    }


                    // "FAILED" in cms_name is the marker for a video that did not load; only a
                    // loaded video gets meta tags, menus, ads and the player.
                    if (videoItem.cms_name != "FAILED")
                    {
                        if (videoItem.keywords.IsSet())
                            metaTags.Keywords = videoItem.keywords;
                        // Plug fills {0} with videoID and {1} with listingID, so video 7 in
                        // listing 12 gives "/VideoSpecialDetail.aspx?listing-id=12&video-id=7".
                        metaTags.Template = "/VideoSpecialDetail.aspx?listing-id={1}&video-id={0}".Plug(videoID, listingID);
                        // The canonical URL is the site's configured host plus the current path
                        // and query, so the query string stays part of it.
                        metaTags.CanonicalURL = http_or_https + "://{0}{1}".Plug(website.url, Request.Url.PathAndQuery);
                        metaTags.URL = metaTags.CanonicalURL;
                        metaTags.Description = videoItem.meta_description;
                        metaTags.Title = videoItem.meta_page_title.IsSet() ? videoItem.meta_page_title : videoItem.display_name_headline;
                        // The teaser is dropped when it matches the title, ignoring case, so the
                        // same text is not emitted twice.
                        metaTags.Teaser = videoItem.teaser.ToLowerInvariant() == metaTags.Title.ToLowerInvariant() ? "" : videoItem.teaser;
                        metaTags.StartPublishDate = videoItem.startpublishdate.ToString();
                        metaTags.ModifyDate = videoItem.modifydate.ToStringOrNull();
                        metaTags.ContentType = "Video";
                        metaTags.PhotoURL = videoItem.thumbnail_image_url;

                        // Only the first genre becomes the category, and the first subgenre
                        // becomes the subcategory; an empty list leaves the tag unset.
                        var categ = videoItem.genre_list != null && videoItem.genre_list.Count > 0 ? videoItem.genre_list[0].display_name_headline : "";
                        if (categ.IsSet()) metaTags.Category = categ;

                        var subcatge = videoItem.subgenre_list != null && videoItem.subgenre_list.Count > 0 ? videoItem.subgenre_list[0].display_name_headline : "";
                        if (subcatge.IsSet()) metaTags.SubCategory = subcatge;

                        //Meta tags
                        ((dynamic)Master).SiteMetaTags = metaTags;
                        //header 
                        ((dynamic)Master).MainNavMenu = website.main_menu;
                        ((dynamic)Master).FooterNavMenu = website.footer_menu;

                        var menuService = new MenuService();

                        SetupMainmenuitem(listingPage.main_menu_item, MainNavigationControl);

                        if (listingPage.sub_menu != null)
                        {
                            // The menu service's list, assigned to the same property just below,
                            // replaces this one before the breadcrumb uses it.
                            listingPage.sub_menu.child_menu_items = db.GetRelated(MenuItems.Category, listingPage.sub_menu.id, -1).ToMenuItemss();
                            var childmenu_items = menuService.GetMenuItemsListRelatedToContent(listingPage.sub_menu.id, -1);

                            SubMenuBreadcrumbControl.SubActive = listingPage.sub_menu.display_name_headline;
                            SubMenuBreadcrumbControl.SubMenuItems = listingPage.sub_menu.child_menu_items = childmenu_items;

                            // On premium magazine sites the breadcrumb's tertiary menu is the main
                            // menu item reloaded as a menu, with children taken from its related
                            // menu when one exists.
                            if (website.website_type.ToLowerInvariant() == "magazinepremium")
                            {
                                var mainMenu = db.Get(listingPage.main_menu_item.id).ToMenu();
                                var signupMenu = db.GetRelated(Menu.Category, mainMenu.id, -1).ToMenu();
                                if (signupMenu != null)
                                    mainMenu.child_menu_items = menuService.GetMenuItemsListRelatedToContent(signupMenu.id, -1);

                                SubMenuBreadcrumbControl.TertiaryMenu = mainMenu;
                            }
                        }

                        if (listingPage.tertiary_menu != null && listingPage.sub_menu != null)
                        {
                            listingPage.tertiary_menu.child_menu_items = db.GetRelated(MenuItems.Category, listingPage.tertiary_menu.id, -1).ToMenuItemss();
                            var childmenu_items = menuService.GetMenuItemsListRelatedToContent(listingPage.tertiary_menu.id, -1);

                            // This reads sub_menu, so the tertiary menu is set up only when the
                            // listing has a sub menu as well.
                            TertiaryMenuControl.SubActive = listingPage.sub_menu.display_name_headline;
                            TertiaryMenuControl.TertActive = listingPage.tertiary_menu.display_name_headline;
                            TertiaryMenuControl.MenuItems = listingPage.tertiary_menu.child_menu_items = childmenu_items;
                            TertiaryMenuControl.SubMenu = listingPage.sub_menu;
                        }

                        if (listingPage.forth_menu != null)
                        {
                            var childmenu_items = menuService.GetMenuItemsListRelatedToContent(listingPage.forth_menu.id, -1);
                        }

                        var adTagsDisplay = new AdTagsDisplay();

                        // The video's own script goes into the header ad slot; an empty script
                        // string leaves the slot's extra content empty.
                        var headerscriptctr = "";
                        if (videoItem.javascript != "")
                        {
                            headerscriptctr = videoItem.javascript;
                        }
                        else
                        {
                            headerscriptctr = "";
                        }

                        // Ad tags come from the video first, then the listing page, then the
                        // website defaults, moving on whenever a source yields nothing.
                        var adTagsDisplayList = videoController.GetRelatedAdTagsDisplay(videoID);
                        if (!adTagsDisplayList.IsSet() || adTagsDisplayList.Count == 0) adTagsDisplayList = listingPage.ad_tag_list;
                        if (!adTagsDisplayList.IsSet() || adTagsDisplayList.Count == 0) adTagsDisplayList = website.ad_tag_display_defaults;

                        if (adTagsDisplayList.Safe().Any())
                        {
                            // When several headerscript entries exist, the last one wins; without
                            // one, SetupHeaderAd receives the freshly constructed AdTagsDisplay.
                            // Each adpos_top entry is applied to the same top ad control.
                            foreach (var ads in adTagsDisplayList)
                            {
                                if (ads.ad_type.ToLowerInvariant().Equals("headerscript"))
                                {
                                    adTagsDisplay = ads;
                                }

                                if (ads.ad_type.ToLowerInvariant().Equals("adpos_top")) SetupAd(ads, adpos_top, ads.id);
                            }

                            SetupHeaderAd(adTagsDisplay.adtagDFP, headerscript, adTagsDisplay.id, headerscriptctr, adTagsDisplay.ad_type);
                        }

                        var helper = new Helper();
                        // The player's ad URL is looked up for the video, then the listing page,
                        // then the website id, moving on each time the result is empty.
                        var adstag = helper.getAdTagUrl(AdTagsVideo.Category, videoItem.id, DateTime.Now.AddSeconds(cacheSeconds));

                        if (!adstag.IsSet() && (listingPage != null && listingPage.id > 0))
                            adstag = helper.getAdTagUrl(AdTagsVideo.Category, listingPage.id, DateTime.Now.AddSeconds(cacheSeconds));

                        if (!adstag.IsSet())
                            adstag = helper.getAdTagUrl(AdTagsVideo.Category, websiteID, DateTime.Now.AddSeconds(cacheSeconds));

                        var pageview = this.Page.AppRelativeVirtualPath;

                        // The player control gets the site's player, the video, the analytics
                        // settings, the ad URL and the page's virtual path, and the master is told
                        // a player is present.
                        VideoPlayerJSControl.videoPlayer = website.vod_video_player;
                        VideoPlayerJSControl.videoId = videoID;
                        VideoPlayerJSControl.videoToPlay = videoItem;
                        VideoPlayerJSControl.mediaAnalyticsBeacon = website.akamai_media_anlaytics_beacon;
                        VideoPlayerJSControl.mediaAnalyticsPlayerId = AkamaiPlayerIdValue.VideoListing;
                        VideoPlayerJSControl.videoAds = adstag;
                        VideoPlayerJSControl.pageView = pageview;
                        VideoPlayerJSControl.Visible = true;
                        ((dynamic)Master).HasPlayer = true;
                    }
                    else
                    {
                        panel_not_found.Visible = true;
                    }
                }
                catch (Exception exception)
                {
                    log.Exception(exception, exception.Message);
                    Server.Transfer("/errorpage.aspx?content-id=247055");
                }
            }
        }

        /// <summary>
        /// Returns the URL column of the last related row for the given category and id, or an
        /// empty string when there are no rows.
        /// </summary>
        public string getAdTagUrl(int category, int id)
        {
            var ds = db.GetRelated(category, id, -1);
            var result = "";
            // Each row overwrites the result, so only the final row's URL is kept.
            foreach (DataRow row in ds.Rows)
            {
                if (row["URL"].ToString() != null)
                {
                    result = row["URL"].ToString();
                }
            }
            return result;
        }
    }
}
