/*
 * Renders the video listing page for one show and runs its whole setup in OnLoad, only on the
 * first (non-postback) request. OnLoad reads the show id from the route or the query string, sets
 * public output caching, and loads the show either directly for a network site or through the
 * linked network website for other site types. It then fills the meta tags, menus and breadcrumbs,
 * places the display ads, and picks a video ad tag through a show, homepage and site fallback
 * chain. Finally it hands the show's first video to the player controls and the full list to the
 * listing control. Any failure inside the main try block is logged and turned into a 404.
 */
using System;
using System.Web;
using System.Web.UI;
using SyroVia.Controls;
using Elsavel.Data;
using Elsavel;
using SyroVia.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;
using System.Linq;
using System.Configuration;

namespace SyroVia
{
    /// <summary>
    /// Page controller for a show's video listing; it relies on BasePage for website, websiteID,
    /// metaTags, cacheSeconds, db, log and the menu and ad setup helpers used below.
    /// </summary>
    public class ShowVideoListing : BasePage
    {
        /// <summary>
        /// Because Master is dynamic, SiteMetaTags and HasPlayer are bound at runtime, so a master
        /// page without those members fails only when the assignment runs.
        /// </summary>
        public new dynamic Master => base.Master; // MasterType: whichever master BasePage picked
        #region Controls
        protected AdControl headerscript;
        protected AdControl rectangle1;
        protected VideoPlayerTop VideoPlayerTop;
        protected MainNavigation MainNavigationControl;
        protected AdControl leaderboard;
        protected HtmlGenericControl PageHeader_Network;
        protected SubMenuControl SubMenuControl;
        protected HtmlGenericControl PageHeader_Mag;
        protected SubMenuBreadcrumb SubMenuBreadcrumbControl;
        protected TertiaryMenuControl TertiaryMenuControl;
        protected Panel panel_not_found;
        protected ShowVideoPlayerControl ShowVideoPlayerControl;
        protected VideoListingControl VideoListingControl;
        protected Panel NetworkPanel;
        protected AdControl leaderboard2;
        protected VideoPlayerJSControl VideoPlayerJSControl;
        #endregion

        #region Properties
        /// <summary>
        /// Set from route value "id", or from query string "show-id" when the route gives 0; 0
        /// after both ends the request with a 404.
        /// </summary>
        protected int showID { get; set; }
        /// <summary>
        /// One-based listing page from query string "page", defaulting to 1 when absent; passed on
        /// to VideoListingControl.customPage.
        /// </summary>
        protected int page { get; set; }
        public string ShowTitle { get; set; }
        /// <summary>
        /// Filled by the show lookup in OnLoad; it is still null when the redirect checks run, so
        /// those checks are reached on every first request.
        /// </summary>
        public Show showItem { get; set; }
        public string VideoHeadline { get; set; }
        public string ShowVideoTypeHeadline { get; set; }
        public string SubMenuName { get; set; }
        public string extra_content_css { get; set; }
        /// <summary>
        /// Starts as "/default.aspx" and is overwritten by the redirect lookup, and by the 404 path
        /// when the show is missing or belongs to another website.
        /// </summary>
        public string returnurl { get; set; }
        #endregion

        /// <summary>
        /// All work happens inside the IsPostBack check, so a postback skips this setup, including
        /// the call to base.OnLoad.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                base.OnLoad(e);
                returnurl = "/default.aspx";

                #region Check Get values
                //set default values
                showID = this.Page.RouteData.Values["id"].ToInt(0);
                // Convert.ToInt32 returns 0 for a missing (null) value, which falls into the 404
                // below; a non-numeric value throws a FormatException here, before the try block,
                // so it is not logged by the catch further down.
                if (showID == 0) showID = Convert.ToInt32(Request.QueryString["show-id"]);

                if (showID == 0)
                {
                    returnurl = "/default.aspx";
                    // Thrown before the try block, so it reaches ASP.NET directly instead of
                    // passing through the logging catch.
                    throw new HttpException(404, "File Not Found");
                }

                //get aand validate the page
                page = Request.QueryString["page"].ToInt(1);
                #endregion

                #region Cache
                // Given the raw id before the show is loaded, so the main navigation knows the
                // current show even if later setup fails.
                MainNavigationControl.StoryID_To_Use = showID;
                // Public caching for cacheSeconds from now; SetValidUntilExpires(true) keeps the
                // cached copy until that time, even when a client sends headers asking for a fresh
                // copy.
                Response.Cache.SetExpires(DateTime.Now.AddSeconds(cacheSeconds));
                Response.Cache.SetCacheability(HttpCacheability.Public);
                Response.Cache.SetValidUntilExpires(true);
                #endregion

                if (website.website_type.ToLowerInvariant() == "magazine")
                {
                    // Only magazine sites turn on the three extra footer sections; a page without
                    // that footer control is skipped silently.
                    FooterMagazineGlobal footerControl = (FooterMagazineGlobal)(Extensions.FindControlInControl("FooterMagazineGlobal", this.Page));
                    if (footerControl != null)
                    {
                        footerControl.ShowOtherMagazines = true;
                        footerControl.ShowSpecialInterestMagazines = true;
                        footerControl.ShowMagIssuePromo = true;
                    }
                }

                // Hides the three sticky footer literals (network, magazine and micro) whatever
                // the site type; each is looked up separately, and any one that is missing is
                // skipped.
                Footer uc = (Footer)Extensions.FindControlInControl("FooterNavigation", this.Page);
                if (uc != null)
                {
                    Literal LiteralControl = (Literal)Extensions.FindControlInControl("stickyfooternet", uc);
                    if (LiteralControl != null)
                        LiteralControl.Visible = false;
                    LiteralControl = (Literal)Extensions.FindControlInControl("stickyfootermag", uc);
                    if (LiteralControl != null)
                        LiteralControl.Visible = false;
                    LiteralControl = (Literal)Extensions.FindControlInControl("stickyfootermicro", uc);
                    if (LiteralControl != null)
                        LiteralControl.Visible = false;
                }

                try
                {
                    #region Get Show data and setup Page
                    ShowsController showService = new ShowsController();
                    if (website.website_type == "Network")
                    {
                        if (showItem == null)
                        {
                            // Network sites check redirects against their own website id. A
                            // non-empty result that differs from the current path and query
                            // triggers a 301, which ends the response with a ThreadAbortException
                            // that the first catch rethrows.
                            returnurl = CheckForRedirect(Request.Url.PathAndQuery, showID, 0, "", websiteID);
                            if (returnurl.IsSet() && returnurl != Request.Url.PathAndQuery)
                            {
                                Response.RedirectPermanent(returnurl);
                            }
                        }
                        //get show
                        showItem = showService.GetByID(showID, websiteID);
                    }
                    else
                    {
                        #region GetNetworkID
                        // Non-network sites read their shows from a linked network website. Its id
                        // comes from group setting "network_website_id" under
                        // website.settings_key, and its schedule_rssfeed_url is passed along to
                        // the show lookup.
                        string sNetPageURL = "";
                        int netWebsiteID = 0;

                        GroupSettings gSetting = new GroupSettings();
                        List<GroupSetting> gSettingList = gSetting.GetByGroup(website.settings_key);
                        if (gSettingList.Count > 0)
                        {
                            // If no group setting has this key, FirstOrDefault returns null and
                            // the id stays 0. The key comparison ignores case because both sides
                            // are upper-cased.
                            int iTemp = gSettingList.FirstOrDefault(f => f.Key.ToUpper() == "network_website_id".ToUpper())?.Value.ToInt(0) ?? 0;
                            netWebsiteID = iTemp;
                        }

                        WebsiteService ws = new WebsiteService();
                        // With no matching group setting, netWebsiteID stays 0 and this lookup is
                        // made for id 0; a null or empty result leaves sNetPageURL as "".
                        Elsavel.Data.Website[] oitems = ws.GetWebsiteById(netWebsiteID);
                        if (oitems != null)
                        {
                            if (oitems.Length > 0)
                                sNetPageURL = oitems[0].schedule_rssfeed_url;
                        }
                        #endregion

                        if (showItem == null)
                        {
                            // Same redirect check as for network sites, but keyed by the linked
                            // network website id instead of the current one.
                            returnurl = CheckForRedirect(Request.Url.PathAndQuery, showID, 0, "", netWebsiteID);
                            if (returnurl.IsSet() && returnurl != Request.Url.PathAndQuery)
                            {
                                Response.RedirectPermanent(returnurl);
                            }
                        }
                        // Passes both the network website id and the current websiteID, so the
                        // show is read from the network's data in the context of this site.
                        showItem = showService.GetByIDAndNetworkWebsite(showID, netWebsiteID, sNetPageURL, websiteID);
                    }



                    //stop if null
                    if (showItem == null || showItem.website != websiteID)
                    {
                        // A show that was found but belongs to another website is treated like a
                        // missing one. Its 404 is caught by the catch below, logged, and thrown
                        // again as a new 404.
                        Helper helper = new Helper();
                        string path = helper.GetRedirect404Path();
                        returnurl = path;
                        throw new HttpException(404, "File Not Found");
                    }

                    if (showItem.Keywords.IsSet()) metaTags.Keywords = showItem.Keywords;
                    // The template uses the loaded show's ID, so a show with ID 42 gives
                    // "/showvideolisting.aspx?show-id=42" whichever URL form reached the page.
                    metaTags.Template = "/showvideolisting.aspx?show-id={0}".Plug(showItem.ID);
                    // Plug binds to the string literal before the + runs, so the result is the
                    // scheme, then "://", the site url and the request path and query.
                    metaTags.CanonicalURL = http_or_https + "://{0}{1}".Plug(website.url, Request.Url.PathAndQuery);
                    metaTags.URL = metaTags.CanonicalURL;
                    metaTags.PhotoURL = showItem.DetailHeroImageUrl;
                    metaTags.Description = showItem.MetaDescription;
                    // The teaser is blanked when it matches the title apart from letter case, so
                    // the same text does not appear twice in the meta data.
                    metaTags.Teaser = (showItem.Teaser.ToLowerInvariant() == showItem.Title.ToLowerInvariant()) ? "" : showItem.Teaser;
                    // A show titled "Travel" gets "Travel - Episodes" only on a network site with
                    // Is_Online_Exclusive equal to 1, and "Travel - Scenes" in every other case.
                    if (website.website_type.ToLowerInvariant() == "network" && showItem.Is_Online_Exclusive == 1)
                        metaTags.Title = showItem.Title + " - Episodes";
                    else
                        metaTags.Title = showItem.Title + " - Scenes";
                    metaTags.ContentType = "Video";
                    metaTags.StartPublishDate = showItem.StartPublishDate.ToString();
                    // Only the first genre and the first subgenre are used; a null or empty list
                    // leaves Category or SubCategory unset.
                    string sGenre = showItem.genre_list != null && showItem.genre_list.Count > 0 ? showItem.genre_list[0].display_name_headline : "";
                    if (sGenre.IsSet()) metaTags.Category = sGenre;
                    string sSubGenre = showItem.subgenre_list != null && showItem.subgenre_list.Count > 0 ? showItem.subgenre_list[0].display_name_headline : "";
                    if (sSubGenre.IsSet()) metaTags.SubCategory = sSubGenre;

                    Master.SiteMetaTags = metaTags;
                    ShowTitle = showItem.Title;


                    //setup menus
                    Elsavel.Data.Menu mns = showService.GetRelatedSubMenu(showID);
                    MenuItems mmns = showService.GetRelatedMainMenuItems(showID);
                    // The main menu is always set up with "Shows" active; the sub menu control is
                    // filled only when the show has a related sub menu.
                    if (mns != null)
                    {
                        SetupMainmenuitem(mmns, MainNavigationControl);
                        MainNavigationControl.MainActive = "Shows";
                        SetupSubmenu(mns, SubMenuControl, null);
                        if (website.website_type.ToLowerInvariant() == "network" && showItem.Is_Online_Exclusive == 1)
                            SubMenuControl.MainActive = "episodes";
                        else
                            SubMenuControl.MainActive = "scenes";

                        SubMenuControl.show = showItem;
                        SubMenuControl.StoryID_To_Use = showItem.ID;
                    }
                    else
                    {
                        SetupMainmenuitem(mmns, MainNavigationControl);
                        MainNavigationControl.MainActive = "Shows";
                    }

                    // Magazine sites swap in the magazine header and hide the network panel; the
                    // show's own main_menu_item then replaces the main menu items set above.
                    if (website.website_type.ToLowerInvariant() == "magazine")
                    {
                        PageHeader_Network.Visible = false;
                        PageHeader_Mag.Visible = true;
                        NetworkPanel.Visible = false;

                        MenuService menuService = new MenuService();
                        //breadcrumbs
                        SetupMainmenuitem(showItem.main_menu_item, MainNavigationControl);

                        // Sub Menu control
                        if (showItem.sub_menu != null)
                        {
                            // These items are replaced by foundItems at the end of this block,
                            // which becomes the list the breadcrumb control shows.
                            showItem.sub_menu.child_menu_items = db.GetRelated(MenuItems.Category, showItem.sub_menu.id, -1).ToMenuItemss();

                            List<MenuItems> foundItems = menuService.GetMenuItemsListRelatedToContent(showItem.sub_menu.id, -1);
                            if (website.website_type.ToLowerInvariant() == "network" && showItem.Is_Online_Exclusive == 1)
                            {
                                showItem.sub_menu.display_name_headline = "Episodes";
                                SubMenuBreadcrumbControl.SubActive = showItem.sub_menu.display_name_headline + " Episodes";
                            }
                            else
                            {
                                if (website.website_type.ToLowerInvariant() == "magazine")
                                {
                                    // The breadcrumb's tertiary menu is the main menu item
                                    // reloaded as a Menu; its children come from the first related
                                    // Menu, and are left unset when none is related.
                                    Elsavel.Data.Menu M = db.Get(showItem.main_menu_item.id).ToMenu();
                                    Elsavel.Data.Menu TM = db.GetRelated(Elsavel.Data.Menu.Category, M.id, -1).ToMenu();
                                    if (TM != null) M.child_menu_items = menuService.GetMenuItemsListRelatedToContent(TM.id, -1);
                                    SubMenuBreadcrumbControl.TertiaryMenu = M;
                                }

                                SubMenuBreadcrumbControl.SubActive = showItem.Title;
                            }

                            // The chained assignment gives the show's sub menu and the breadcrumb
                            // control the same list.
                            SubMenuBreadcrumbControl.SubMenuItems = showItem.sub_menu.child_menu_items = foundItems;
                        }

                        if (showItem.tertiary_menu != null)
                        {
                            // The tertiary menu items shown are the content-related ones from
                            // foundItems, stored on both the show and TertiaryMenuControl.
                            showItem.tertiary_menu.child_menu_items = db.GetRelated(MenuItems.Category, showItem.tertiary_menu.id, -1).ToMenuItemss();
                            List<MenuItems> foundItems = menuService.GetMenuItemsListRelatedToContent(showItem.tertiary_menu.id, -1);
                            TertiaryMenuControl.SubActive = showItem.Title;
                            if (website.website_type.ToLowerInvariant() == "network" && showItem.Is_Online_Exclusive == 1)
                                TertiaryMenuControl.TertActive = showItem.Title;
                            else
                                TertiaryMenuControl.TertActive = "Scenes";
                            TertiaryMenuControl.MenuItems = showItem.tertiary_menu.child_menu_items = foundItems;
                        }




                        if (showItem.fourth_menu != null)
                        {
                            List<MenuItems> foundThirdItems = menuService.GetMenuItemsListRelatedToContent(showItem.fourth_menu.id, -1);
                        }
                    }
                    else if (website.website_type.ToLowerInvariant() == "network")
                    {
                        // Network sites show the network header and panel; any other site type
                        // that is not a magazine leaves all three controls as the markup sets
                        // them.
                        PageHeader_Network.Visible = true;
                        PageHeader_Mag.Visible = false;
                        NetworkPanel.Visible = true;
                    }
                    #endregion

                    #region Setup Ad
                    List<AdTagsDisplay> listOfAds = showService.GetRelatedAdTagsDisplay(showID);

                    // A show with no ad tags of its own falls back to the website's default ad tag
                    // set.
                    if (listOfAds.Count == 0) listOfAds = website.ad_tag_display_defaults;


                    //Magazine custom javascript
                    AdTagsDisplay adsH = new AdTagsDisplay();
                    string sJS = "";
                    // The show's own Javascript, when not empty, goes to SetupHeaderAd together
                    // with the header script tag.
                    if (showItem.Javascript != "")
                    {
                        sJS = showItem.Javascript;                        
                    }
                    else
                    {
                        
                        sJS = "";
                    }
                    // Types are matched after lower-casing; when several tags share a type, the
                    // last one wins for the header script, and SetupAd runs once per tag for the
                    // others.
                    foreach (var adt in listOfAds)
                    {
                        if (adt.ad_type.ToLowerInvariant().Equals("headerscript"))
                            adsH = adt;
                        if (adt.ad_type.ToLowerInvariant().Equals("adpos_righta"))
                            SetupAd(adt, rectangle1);
                        if (adt.ad_type.ToLowerInvariant().Equals("adpos_top"))
                            SetupAd(adt, leaderboard);
                        if (adt.ad_type.ToLowerInvariant().Equals("adpos_bottom"))
                            SetupAd(adt, leaderboard2);
                    }
                    SetupHeaderAd(adsH.adtagDFP, headerscript, adsH.id, sJS, adsH.ad_type);
                    #endregion

                    #region Video Listing
                    // With zero videos the page shows the not-found panel, hides every player and
                    // listing control, and returns before any ad tag or player setup.
                    int count = showService.GetTotalVideoCountForShow(websiteID, showItem.ID);
                    if (count == 0)
                    {
                        panel_not_found.Visible = true;
                        VideoPlayerJSControl.Visible = false;
                        Master.HasPlayer = false;
                        ShowVideoPlayerControl.Visible = false;
                        VideoListingControl.Visible = false;
                        return;
                    }

                    Helper h = new Helper();
                    // The tag URL and its id are fetched separately with the same arguments,
                    // including the same expiry time as the response cache, so each pair should
                    // come from the same level of the fallback chain.
                    var videoAdTag = h.getAdTagUrl(AdTagsVideo.Category, showItem.ID, DateTime.Now.AddSeconds(cacheSeconds));
                    int vatid = h.getVideoAdTagID(AdTagsVideo.Category, showItem.ID, DateTime.Now.AddSeconds(cacheSeconds));

                    //no show ads, load homepage ads
                    if (!videoAdTag.IsSet())
                    {
                        // Compared case-sensitively here, unlike the lower-cased checks elsewhere,
                        // so only an exact "Network" uses the network homepage; every other value
                        // uses the magazine homepage.
                        if (website.website_type == "Network")
                        {
                            //load network homepage ads
                            videoAdTag = h.getAdTagUrl(AdTagsVideo.Category, website.network_homepage.id, DateTime.Now.AddSeconds(cacheSeconds));
                            vatid = h.getVideoAdTagID(AdTagsVideo.Category, website.network_homepage.id, DateTime.Now.AddSeconds(cacheSeconds));
                        }
                        else
                        {
                            //load mag homepage ads
                            videoAdTag = h.getAdTagUrl(AdTagsVideo.Category, website.magazine_homepage.id, DateTime.Now.AddSeconds(cacheSeconds));
                            vatid = h.getVideoAdTagID(AdTagsVideo.Category, website.magazine_homepage.id, DateTime.Now.AddSeconds(cacheSeconds));
                        }
                    }
                    //no homepage ads, load site global ads
                    if (!videoAdTag.IsSet())
                    {
                        videoAdTag = h.getAdTagUrl(AdTagsVideo.Category, websiteID, DateTime.Now.AddSeconds(cacheSeconds));
                        vatid = h.getVideoAdTagID(AdTagsVideo.Category, websiteID, DateTime.Now.AddSeconds(cacheSeconds));
                    }

                    // The first video in the show's list is the one the players start with.
                    var firstVid = showItem.video_list.FirstOrDefault();
                    if (website.website_type == "Network")
                    {
                        // Only network sites fill and show this player; for other site types it
                        // stays as the markup sets it.
                        ShowVideoPlayerControl.videoAdTagID = vatid.ToString();
                        ShowVideoPlayerControl.show = showItem;
                        ShowVideoPlayerControl.videoToPlay = firstVid;
                        ShowVideoPlayerControl.videoId = firstVid.id;
                        ShowVideoPlayerControl.showWatchNow = false;
                        // A missing "UseIframePlayer" setting counts as false, here and in the
                        // check below.
                        ShowVideoPlayerControl.showVideoIframe = ConfigurationManager.AppSettings["UseIframePlayer"].ToBoolean(false);
                        ShowVideoPlayerControl.Visible = true;
                    }

                    // Without the iframe player, the JavaScript player gets the site's VOD player,
                    // the first video, the analytics beacon and the chosen ad tag; with it, the
                    // top player and JavaScript player are hidden.
                    if (!ConfigurationManager.AppSettings["UseIframePlayer"].ToBoolean(false))
                    {
                        VideoPlayerJSControl.videoPlayer = website.vod_video_player;
                        VideoPlayerJSControl.videoId = firstVid.id;
                        VideoPlayerJSControl.videoToPlay = firstVid;
                        VideoPlayerJSControl.mediaAnalyticsBeacon = website.akamai_media_anlaytics_beacon;
                        VideoPlayerJSControl.mediaAnalyticsPlayerId = AkamaiPlayerIdValue.VideoListing;
                        VideoPlayerJSControl.videoAds = videoAdTag;
                        VideoPlayerJSControl.Visible = true;
                    }
                    else
                    {
                        VideoPlayerTop.Visible = false;
                        VideoPlayerJSControl.Visible = false;
                    }
                    
                    // Set to true even in iframe mode, since the listing still plays video there.
                    Master.HasPlayer = true;              
                    VideoListingControl.customPage = page;
                    VideoListingControl.videoListing = showItem.video_list;
                    // TertActive is assigned in this method only when a magazine show has a
                    // tertiary menu; otherwise the control's own value is passed on.
                    VideoListingControl.TertActiveItem = TertiaryMenuControl.TertActive;
                    VideoListingControl.videoAdTagID = vatid;
                    VideoListingControl.show = showItem;
                    // The right-rectangle ad's Story is passed so the listing can place the same
                    // ad tag.
                    VideoListingControl.adpos_rightA_adtag = rectangle1.Story;
                    VideoListingControl.totalvideos = count;
                    #endregion
                }
                catch (System.Threading.ThreadAbortException)
                {
                    // Rethrown as is so that a permanent redirect ends the response instead of
                    // being logged and turned into a 404.
                    throw;
                }
                catch (Exception caughtEx)
                {
                    // Any other failure, including the 404 thrown for a missing show, is logged
                    // and replaced by a fresh 404.
                    log.Exception(caughtEx, caughtEx.Message);
                    throw new HttpException(404, "File Not Found");
                }
            }
        }

        protected void RepeaterShowNavMag_ItemCreated(object sender, RepeaterItemEventArgs e)
        {
            // Marks only the item whose headline is "scenes", in any letter case, as active and
            // clears the class on every other item.
            MenuItems gg = (MenuItems)e.Item.DataItem;
            if (gg.display_name_headline.ToLowerInvariant().Equals("scenes"))
            {
                gg.css_class = "active";
            }
            else
            {
                gg.css_class = "";
            }
        }
    }
}
