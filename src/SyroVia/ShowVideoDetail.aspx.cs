/*
 * Renders the detail page for one video of a show. OnLoad reads the show id, video id and season
 * from route values or the query string. It then loads the show, directly on network sites or
 * through the linked network website on others, and sends a permanent redirect when
 * CheckForRedirect returns a different path. Next it sets up menus, footers, headers and ad slots
 * by website type, choosing ad tags from the video, then the show, then the site defaults. When a
 * video is found it fills meta tags, optional structured data, a season/episode line and a season
 * selector or related-scenes block. Errors inside the main try block are logged and turned into
 * 404 responses.
 */
using System;
using SyroVia.Web;
using System.Collections.Generic;
using ImageProcessor;
using Elsavel;
using Elsavel.Data;
using System.Web;
using System.Linq;
using System.IO;
using System.Net.Http;
using System.Data;

namespace SyroVia
{
    public partial class ShowVideoDetail : BasePage
    {
        /// <summary>
        /// Holds HTML markup, not plain text: a paragraph with the season and, when set, the
        /// episode. It is filled only when the video has a season number above zero.
        /// </summary>
        protected string season_episode_html;
        protected int showID { get; set; }
        protected int videoID { get; set; }
        /// <summary>
        /// Stays null when no positive video id is given or the lookup finds nothing, and OnLoad
        /// then shows the not-found panel.
        /// </summary>
        public Video videoItem { get; set; }
        /// <summary>
        /// OnLoad declares its own local showItem, so this property is not assigned by that method.
        /// </summary>
        public Show showItem { get; set; }
        public string ShowTitle { get; set; }
        public string SubMenuName { get; set; }
        public string extra_content_css { get; set; }
        public string returnurl { get; set; }
        public string websiteUrl;
        public string videoItemUrl;
        public string videoCategory;
        public string seasonNumber;
        public string episodeNumber;
        public string genreName;
        public string categoryName;
        /// <summary>
        /// Comma-separated ids of the show's genres, built in OnLoad; stays empty when the show has
        /// no genres.
        /// </summary>
        public string genreIDList = "";
        public string subgenreIDList = "";
        public Helper helper = new Helper();


        protected override void OnLoad(EventArgs e)
        {
            // All work runs only on the first request; on a postback nothing here runs, including
            // base.OnLoad.
            if (!Page.IsPostBack)
            {
                base.OnLoad(e);
                ((dynamic)Master).webSite = this.website;
                Helper helper = new Helper();
                returnurl = "/default.aspx";
                // A route value that gives 0 falls back to the show-id query string parameter.
                showID = this.Page.RouteData.Values["id"].ToInt();
                if (showID == 0)
                    showID = Request.QueryString["show-id"].ToInt();
                if (showID == 0)
                {
                    returnurl = "/default.aspx";
                    // Thrown before the try block, so this 404 skips the logging catch below and
                    // keeps its own message with the request URL and referrer.
                    throw new HttpException(404, ("Show Video Detail Not Found {0}:: Referring URL={1}").Plug(Request.Url.AbsoluteUri, Request.UrlReferrer?.AbsoluteUri));
                }

                videoID = this.Page.RouteData.Values["video-id"].ToInt();

                if (videoID == 0)
                    videoID = Request.QueryString["video-id"].ToInt();


                // Season comes from the route, then the query string; an empty result is kept as
                // "" so the season loop below selects the first season returned.
                seasonNumber = this.Page.RouteData.Values["season"].ToStringOrNull();
                if (seasonNumber == null || seasonNumber == "")
                    seasonNumber = Request.QueryString["season"];

                if (seasonNumber == null || seasonNumber == "")
                    seasonNumber = ""; //use first season when no season is given

                MainNavigationControl.StoryID_To_Use = showID;

                // The response is publicly cacheable until cacheSeconds from now, and
                // SetValidUntilExpires(true) makes the ASP.NET cache ignore client headers that
                // would invalidate it early.
                Response.Cache.SetExpires(DateTime.Now.AddSeconds(this.cacheSeconds));
                Response.Cache.SetCacheability(HttpCacheability.Public);
                Response.Cache.SetValidUntilExpires(true);

                // Only magazine sites switch on the extra magazine footer sections, and only when
                // that footer control is found on the page.
                if (website.website_type.ToLowerInvariant() == "magazine")
                {
                    var footermag = (SyroVia.Controls.FooterMagazineGlobal)Extensions.FindControlInControl("FooterMagazineGlobal", this.Page);
                    if (footermag != null)
                    {
                        footermag.ShowOtherMagazines = true;
                        footermag.ShowSpecialInterestMagazines = true;
                        footermag.ShowMagIssuePromo = true;
                    }
                }

                // The three sticky footer literals are hidden whenever they exist, whatever the
                // website type.
                var footer = (SyroVia.Controls.Footer)Extensions.FindControlInControl("FooterNavigation", this.Page);
                if (footer != null)
                {
                    System.Web.UI.WebControls.Literal stickyfooternet = (System.Web.UI.WebControls.Literal)Extensions.FindControlInControl("stickyfooternet", footer);
                    if (stickyfooternet != null)
                        stickyfooternet.Visible = false;

                    System.Web.UI.WebControls.Literal stickyfootermag = (System.Web.UI.WebControls.Literal)Extensions.FindControlInControl("stickyfootermag", footer);
                    if (stickyfootermag != null)
                        stickyfootermag.Visible = false;

                    System.Web.UI.WebControls.Literal stickyfootermicro = (System.Web.UI.WebControls.Literal)Extensions.FindControlInControl("stickyfootermicro", footer);
                    if (stickyfootermicro != null)
                        stickyfootermicro.Visible = false;

                }

                // Any exception inside this block except ThreadAbortException is logged and
                // rethrown as a 404, including the 404 raised when the show is missing.
                try
                {
                    Show showItem = null;
                    ShowsController fc = new ShowsController();

                    //if there is an item which contains the show ID, get it

                    if (website.website_type == "Network")
                    {
                        // showItem is still null at this point, so the redirect check runs on
                        // every network request before the show lookup.
                        if (showItem == null)
                        {
                            // A non-empty result that differs from the current path and query
                            // causes a 301. Response.RedirectPermanent ends the response by
                            // raising ThreadAbortException, which the catch below rethrows.
                            returnurl = CheckForRedirect(Request.Url.PathAndQuery, showID, 0, "", websiteID);
                            if (returnurl.IsSet() && returnurl != Request.Url.PathAndQuery)
                            {
                                Response.RedirectPermanent(returnurl);
                            }
                        }
                        showItem = fc.GetByID(showID, websiteID);
                    }
                    else
                    {
                        // Non-network sites load shows through their linked network website; both
                        // values stay 0 and "" when no link is configured.
                        string networkSiteRSSUrl = "";
                        int networkSiteID = 0;


                        GroupSettings GroupSettings = new Elsavel.GroupSettings();
                        List<Elsavel.GroupSetting> list = GroupSettings.GetByGroup(website.settings_key);

                        if (list.Count > 0)
                        {
                            // FirstOrDefault returns null when no network_website_id key exists,
                            // and the id then stays 0.
                            int network_website_id = list.FirstOrDefault(f => f.Key.ToUpper() == "network_website_id".ToUpper())?.Value.ToInt() ?? 0;

                            networkSiteID = network_website_id;
                        }
                        SyroVia.Web.WebsiteService websiteService = new SyroVia.Web.WebsiteService();
                        Website[] networkWebsiteList = websiteService.GetWebsiteById(networkSiteID);

                        // Only the first website returned supplies the schedule RSS feed URL; an
                        // empty or null array leaves it "".
                        if (networkWebsiteList != null && networkWebsiteList.Length > 0)
                            networkSiteRSSUrl = networkWebsiteList[0].schedule_rssfeed_url;


                        if (showItem == null)
                        {
                            // On non-network sites the redirect check uses the network site id
                            // instead of this site's id.
                            returnurl = CheckForRedirect(Request.Url.PathAndQuery, showID, 0, "", networkSiteID);
                            if (returnurl.IsSet() && returnurl != Request.Url.PathAndQuery)
                            {
                                Response.RedirectPermanent(returnurl);
                            }
                        }
                        showItem = fc.GetByIDAndNetworkWebsite(showID, networkSiteID, networkSiteRSSUrl, websiteID);

                    }

                    // A show that exists but belongs to another website is treated as missing.
                    // returnurl is set to the 404 path, and the HttpException is then rewrapped by
                    // the catch below.
                    if (showItem == null || showItem.website != websiteID)
                    {
                        var return404Path = helper.GetRedirect404Path();
                        this.returnurl = return404Path;
                        throw new HttpException(404, "File Not Found");
                    }
                    this.ShowTitle = showItem.Title;

                    List<Elsavel.Data.Genre> showGenres = showItem.genre_list;
                    if (showGenres != null && showGenres.Count > 0)
                    {
                        genreName = showGenres[0].display_name_headline;
                    }

                    // Builds the id list without a leading comma: genres with ids 5 and 9 give
                    // "5,9". A null genre list is treated as empty.
                    foreach (Elsavel.Data.Genre g in showGenres ?? new List<Elsavel.Data.Genre>())
                    {
                        genreIDList += genreIDList.Length > 0 ? "," + g.id : g.id.ToString();
                    }

                    List<Elsavel.Data.SubGenre> subgenres = showItem.subgenre_list;
                    // Same comma-joined format as the genre list, e.g. subgenre ids 12 and 40 give
                    // "12,40".
                    foreach (Elsavel.Data.SubGenre sg in subgenres)
                    {
                        subgenreIDList += subgenreIDList.Length > 0 ? "," + sg.id : sg.id.ToString();
                    }

                    string excludeVideoCategories = "361646";
                    if (website.website_type.ToLowerInvariant() != "magazinepremium")
                        excludeVideoCategories += ",392217";



                    #region "Mag Networks Menu"


                    Menu submenu = fc.GetRelatedSubMenu(showItem.ID);
                    MenuItems itemmenu = fc.GetRelatedMainMenuItems(showItem.ID);

                    // The main menu is set up in both branches; the submenu control is filled and
                    // bound to the show only when a related submenu exists.
                    if (submenu != null)
                    {
                        SetupMainmenuitem(itemmenu, MainNavigationControl);
                        MainNavigationControl.MainActive = "Shows";
                        SetupSubmenu(submenu, SubMenuControl, null);
                        SubMenuControl.MainActive = "scenes";
                        SubMenuControl.show = showItem;
                        SubMenuControl.StoryID_To_Use = showItem.ID;
                    }
                    else
                    {
                        SetupMainmenuitem(itemmenu, MainNavigationControl);
                        MainNavigationControl.MainActive = "Shows";
                    }

                    // Magazine sites show the magazine header and rebuild main, sub and tertiary
                    // menus from the show's own menu links, replacing the main menu set just
                    // above.
                    if (website.website_type.ToLowerInvariant() == "magazine")
                    {
                        PageHeader_Network.Visible = false;
                        PageHeader_Mag.Visible = true;

                        MenuService ms = new MenuService();

                        SetupMainmenuitem(showItem.main_menu_item, MainNavigationControl);

                        if (showItem.sub_menu != null)
                        {
                            // The submenu heading is forced to "Scenes", so the breadcrumb's
                            // active entry is always "Scenes Scenes" for shows that have a
                            // submenu.
                            showItem.sub_menu.child_menu_items = DataTableExtensionsMenuItems.ToMenuItemss(db.GetRelated(MenuItems.Category, showItem.sub_menu.id, -1));
                            var submenuItems_tmp = ms.GetMenuItemsListRelatedToContent(showItem.sub_menu.id, -1);
                            List<MenuItems> submenuItems = submenuItems_tmp;
                            showItem.sub_menu.display_name_headline = "Scenes";
                            this.SubMenuBreadcrumbControl.SubActive = showItem.sub_menu.display_name_headline + " Scenes";
                            this.SubMenuBreadcrumbControl.SubMenuItems = showItem.sub_menu.child_menu_items = submenuItems;

                            // The tertiary menu is loaded from the show's main menu item, and its
                            // children come from the first related menu when one exists.
                            Menu TertiaryMenu = DataTableExtensionsMenu.ToMenu(db.Get(showItem.main_menu_item.id));
                            Menu tertiarySubmenu = DataTableExtensionsMenu.ToMenu(db.GetRelated(Menu.Category, TertiaryMenu.id, -1));
                            if (tertiarySubmenu != null)
                                TertiaryMenu.child_menu_items = ms.GetMenuItemsListRelatedToContent(tertiarySubmenu.id, -1);

                            SubMenuBreadcrumbControl.TertiaryMenu = TertiaryMenu;
               }
                   
                        // Tertiary items come from content related to the show's tertiary menu,
                        // with both active markers set to "Scenes".
                        if (showItem.tertiary_menu != null)
                        {
                            showItem.tertiary_menu.child_menu_items = DataTableExtensionsMenuItems.ToMenuItemss(db.GetRelated(MenuItems.Category, showItem.tertiary_menu.id, -1));
                            List<MenuItems> tertiaryItems = ms.GetMenuItemsListRelatedToContent(showItem.tertiary_menu.id, -1);
                            this.TertiaryMenuControl.SubActive = "Scenes";
                            this.TertiaryMenuControl.TertActive = "Scenes";
                            this.TertiaryMenuControl.MenuItems = showItem.tertiary_menu.child_menu_items = tertiaryItems;
                        }
                        if (showItem.fourth_menu != null)
                        {
                            List<MenuItems> fourthmenuItems = ms.GetMenuItemsListRelatedToContent(showItem.fourth_menu.id, -1);
                        }
                    }
                    else if (website.website_type.ToLowerInvariant() == "network")
                    {
                        PageHeader_Network.Visible = true;
                        PageHeader_Mag.Visible = false;
                    }

                    #endregion


                    VideoListingControl.show = showItem;

                    string options = "";
                    string season_url_options = "";

                    // Base URL for season links: FriendlyUrl "my-show" and ID 42 give
                    // "/onlineexclusive/my-show/42/", and season 3 then links to
                    // "/onlineexclusive/my-show/42/3".
                    string SiteCategoryUrl = "/onlineexclusive/" +  showItem.FriendlyUrl + "/" + showItem.ID + "/";

                    VideoController VideoController = new VideoController();

                    // Without a positive video id no lookup happens and the page falls through to
                    // the not-found branch.
                    if (videoID > 0)
                        videoItem = VideoController.Get(videoID);

                    // The category name prefers the video's first subgenre and falls back to the
                    // show's first genre name; otherwise it stays null.
                    if (videoItem != null && videoItem.subgenre_list != null && videoItem.subgenre_list.Count > 0)
                    {
                        categoryName = videoItem.subgenre_list[0].display_name_headline;
                    }
                    else if (!string.IsNullOrEmpty(genreName))
                    {
                        categoryName = genreName;
                    }


                    AdTagsDisplay headerscript = new AdTagsDisplay();

                    string txt = "";
                    // The show's custom JavaScript is passed to the header ad setup below, or ""
                    // when the show has none.
                    if (showItem.Javascript != "")
                    {
                        txt = showItem.Javascript;
                    }
                    else
                    {
                        txt = "";
                    }

                    // Ad tags fall back in order: tags of the video, then of the show, then the
                    // website defaults; each fallback is used only when the previous list is
                    // empty.
                    List<AdTagsDisplay> adtags = VideoController.GetRelatedAdTagsDisplay(videoID);

                    if (adtags.Count == 0)
                    {
                        if (showItem != null)
                            adtags = fc.GetRelatedAdTagsDisplay(showItem.ID);
                    }


                    if (adtags.Count == 0)
                        adtags = website.ad_tag_display_defaults;


                    // Ad types are matched case-insensitively. When several tags share a type the
                    // last one wins for the header script, and every matching tag is passed to
                    // SetupAd for the other slots.
                    foreach (AdTagsDisplay tag in adtags)
                    {
                        if (tag.ad_type.ToLowerInvariant().Equals("headerscript"))
                            headerscript = tag;

                        if (tag.ad_type.ToLowerInvariant().Equals("adpos_righta"))
                        {
                            SetupAd(tag, rectangle1);
                            // The listing control gets the rectangle ad's Story after SetupAd has
                            // filled rectangle1.
                            VideoListingControl.adpos_rightA_adtag = this.rectangle1.Story;
                        }

                        if (tag.ad_type.ToLowerInvariant().Equals("adpos_top"))
                            SetupAd(tag, this.adpos_top);


                        // The same adpos_bottoma tag goes to adpos_bottomB on magazine sites and
                        // to adpos_bottomA on all others.
                        if (website.website_type.ToLowerInvariant() == "magazine" && tag.ad_type.ToLowerInvariant().Equals("adpos_bottoma"))
                            SetupAd(tag, this.adpos_bottomB);
                        else if (website.website_type.ToLowerInvariant() != "magazine" && tag.ad_type.ToLowerInvariant().Equals("adpos_bottoma"))
                            SetupAd(tag, this.adpos_bottomA);


                    }
                    // If no headerscript tag was found, the default-constructed AdTagsDisplay from
                    // above is passed.
                    SetupHeaderAd(headerscript.adtagDFP, this.AdControl1, headerscript.id, txt, headerscript.ad_type);


                    // A video whose cms_name is "FAILED" is handled as not found.
                    if (videoItem != null && videoItem.cms_name != "FAILED")
                    {

                        // Base video path, e.g. cleaned friendly URL "my-show" and ID 42 give
                        // "/show/my-show/videos/42".
                        var url = "/show/{0}/videos/{1}".Plug(helper.CleanUpFriendlyURL(showItem.FriendlyUrl, showItem.Title), showItem.ID);
                        websiteUrl = "https://" + website.url;

                        #region "Video Item URL"
                        if (showItem != null)
                        {
                            string friendlyUrl = helper.CleanUpFriendlyURL(videoItem.friendly_url, videoItem.display_name_headline);
                            // Continuing the example, a video "clip-one" with id 1001 gets
                            // "/show/my-show/videos/42/clip-one/1001".
                            videoItemUrl = "{0}/{1}/{2}".Plug(url, friendlyUrl, videoItem.id);
                        }
                        else
                        {
                            videoItemUrl = "/video/{0}/{1}/{2}".Plug(videoItem.id, website.vod_video_player.id, website.vod_video_player.enable_autoplay);
                        }
                        #endregion

                        #region "Meta Tags"
                        if (videoItem.keywords.IsSet())
                            metaTags.Keywords = videoItem.keywords;

                        metaTags.Template = "/showvideodetail.aspx?show-id={0}&video-id=".Plug(showID, videoID);
                        // The canonical URL repeats the current path and query on the site's
                        // configured host with the page's scheme, and it is also used as the page
                        // URL.
                        metaTags.CanonicalURL = this.http_or_https + "://{0}{1}".Plug(website.url, Request.Url.PathAndQuery);
                        metaTags.URL = metaTags.CanonicalURL;
                        metaTags.PhotoURL = videoItem.thumbnail_image_url;
                        metaTags.Description = videoItem.meta_description;
                        metaTags.Title = videoItem.meta_page_title.IsSet() ? videoItem.meta_page_title : videoItem.display_name_headline;
                        metaTags.Teaser = (videoItem.teaser.ToLowerInvariant() == metaTags.Title.ToLowerInvariant()) ? "" : videoItem.teaser; //don't repeat the title
                        metaTags.StartPublishDate = videoItem.startpublishdate.ToString();
                        metaTags.ModifyDate = videoItem.modifydate.ToStringOrNull();
                        metaTags.ContentType = "Video";


                        // Category and subcategory come from the video's first genre and subgenre
                        // and are set only when non-empty.
                        var catagory = (videoItem.genre_list != null && videoItem.genre_list.Count > 0 ? videoItem.genre_list[0].display_name_headline : "");
                        if (catagory.IsSet())
                            metaTags.Category = catagory;

                        var subcatagory = (videoItem.subgenre_list != null && videoItem.subgenre_list.Count > 0 ? videoItem.subgenre_list[0].display_name_headline : "");
                        if (subcatagory.IsSet())
                            metaTags.SubCategory = subcatagory;


                        videoCategory = "";
                        // The video category prefers a related subgenre topic and falls back to a
                        // related subgenre. Both lookups are cached until cacheSecondsQuery
                        // seconds from now, and the category stays "" when neither exists.
                        SubGenreTopic subgenreTopic = DataTableExtensionsSubGenreTopic.ToSubGenreTopic(db.GetRelatedCached(SubGenreTopic.Category, videoItem.id, DateTime.Now.AddSeconds(cacheSecondsQuery), 4));
                        if (subgenreTopic != null)
                        {
                            videoCategory = subgenreTopic.display_name_headline;
                        }
                        else
                        {
                            SubGenre subgenre = DataTableExtensionsSubGenre.ToSubGenre(db.GetRelatedCached(SubGenre.Category, videoItem.id, DateTime.Now.AddSeconds(cacheSecondsQuery), 3));
                            if (subgenre != null)
                                videoCategory = subgenre.display_name_headline;
                        }

                        // Structured video data is output only when the video-structured-data
                        // group setting, whose key matches case-insensitively, has the value "on"
                        // in any letter case.
                        Elsavel.GroupSetting weburl = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "video-structured-data".ToUpper());
                        if (weburl.IsSet() && weburl.Value.ToLower() == "on")
                        {
                            metaTags.DisplayVideoStrucuredData = true;

                            if(videoItem.duration_ !=null && videoItem.duration_ !="")
                                {

								// The duration is read as seconds and written as an ISO 8601
								// duration, e.g. "3725" gives 1 h 2 m 5 s and "PT1H2M5S". Values
								// under one second leave VideoDuration unset.
								TimeSpan minimum = TimeSpan.FromSeconds(1);
								TimeSpan time = TimeSpan.FromSeconds(videoItem.duration_.ToDouble());	
								if(time >= minimum )
								{
								    string videoduration = "PT{0}H{1}M{2}S".Plug(time.Hours,time.Minutes,time.Seconds);
								    metaTags.VideoDuration = videoduration;
				
								}

                                }
                            //check if closed caption is enable and is a unique(not the default) url
                            if (videoItem.enable_closed_captioning_ == 1 && videoItem.closed_captioning_url != null && videoItem.closed_captioning_url.Length > 0 && videoItem.closed_captioning_url.IndexOf(".vtt") > 0)
                            {
                                // IndexOf must be greater than 0, so a URL that starts with ".vtt"
                                // is not accepted.
                                metaTags.ClosedCaptionURL = videoItem.closed_captioning_url;
                            }
                            // The structured description uses cms_description and falls back to
                            // meta_description when it is empty.
                            metaTags.VideoDescription = videoItem.cms_description.Length > 0 ? videoItem.cms_description : videoItem.meta_description;
                            metaTags.VideoName = videoItem.cms_name;
                            metaTags.VideoThumbnailURL = videoItem.thumbnail_image_url;
                            metaTags.VideoCreateDate = videoItem.createdate.ToString();
                        }

                        ((dynamic)this.Master).SiteMetaTags = metaTags;
                        #endregion

                        // Season 2, episode 5 gives "<p>Season 2  <span class='divider'>|</span>
                        // Episode 5</p>". An episode number is shown only when a season number is
                        // present.
                        if (videoItem.season_number > 0)
                        {
                            season_episode_html = "<p>Season {0}  ".Plug(videoItem.season_number);

                            if (videoItem.episode_number > 0)
                                season_episode_html += "<span class='divider'>|</span>  Episode " + videoItem.episode_number;

                            season_episode_html += "</p>";
                        }
                        // The video ad tag URL falls back in order: video, show, network or
                        // magazine homepage by site type, then the website itself. Every lookup is
                        // cached for cacheSeconds.
                        string adtagvideodetail = helper.getAdTagUrl(AdTagsVideo.Category, videoItem.id, DateTime.Now.AddSeconds(this.cacheSeconds)); //video detail
                        if (!adtagvideodetail.IsSet())
                            adtagvideodetail = helper.getAdTagUrl(AdTagsVideo.Category, showItem.ID, DateTime.Now.AddSeconds(this.cacheSeconds)); //video detail
                        if (!adtagvideodetail.IsSet())
                        {
                            // This check is case-sensitive "Network", as in the show lookup above,
                            // while the menu and listing checks compare lower-cased values.
                            if (website.website_type == "Network")
                            {
                                adtagvideodetail = helper.getAdTagUrl(AdTagsVideo.Category, website.network_homepage.id, DateTime.Now.AddSeconds(this.cacheSeconds)); //network home
                            }
                            else
                            {
                                adtagvideodetail = helper.getAdTagUrl(AdTagsVideo.Category, website.magazine_homepage.id, DateTime.Now.AddSeconds(this.cacheSeconds)); //magazine home
                            }
                        }
                        if (!adtagvideodetail.IsSet())
                            adtagvideodetail = helper.getAdTagUrl(AdTagsVideo.Category, websiteID, DateTime.Now.AddSeconds(this.cacheSeconds)); //Website

                        string routeValue = this.Page.AppRelativeVirtualPath;
                        listingPageTake = 12;

                        if (website.website_type.ToLowerInvariant() == "network")
                        {

                            // Only network sites fill the video listing, with the show's related
                            // videos, the VOD player and the listing's total taken from that
                            // list's count.
                            List<Video> videos = fc.GetRelatedVideos(showItem.ID);
                            int totalvideos = fc.GetTotalVideoCountForShow(websiteID, showItem.ID);
                            this.VideoListingControl.totalvideos = videos.Count;
                            this.VideoListingControl.videoListing = videos;
                            this.VideoListingControl.video_player = website.vod_video_player;
                            this.VideoListingControl.showSeeAll = false;
                            this.VideoListingControl.VideoHeadline = "";
                        }

                        string interstitial = "";

                        // get_show_seasons returns one row per season, with the season number in
                        // the first column, filtered by the show's online-exclusive flag.
                        DataTable dt = db.Sproc("get_show_seasons")
                                         .Parameter("@showid", showID)
                                         .Parameter("@isExclusive", showItem.Is_Online_Exclusive)
                                         .GetTable();

                        foreach (DataRow dr in dt.Rows)
                        {
                            // With exactly one season only a heading is written, and the page
                            // season is forced to that season whatever the request asked for.
                            if (dt.Rows.Count == 1)
                            {
                                options += "<h3 class='season'>Season {0}</h3>".Plug(dr[0].ToString());
                                this.seasonNumber = dr[0].ToString();
                                break;
                            }
                            else
                            {
                                // With several seasons and none requested, the first row becomes
                                // the current season. For rows 1, 2, 3 and season "", option 1 is
                                // marked selected and the options link to ".../42/1", ".../42/2"
                                // and ".../42/3".
                                if (seasonNumber == null || seasonNumber == "")
                                    seasonNumber = dr[0].ToString();

                                if(seasonNumber == dr[0].ToString())
                                    season_url_options = "selected";
                                else
                                    season_url_options = "";

                                options += "<option value='{0}' {2} >Season {1}</option>".Plug(SiteCategoryUrl + dr[0].ToString(), dr[0].ToString(), season_url_options);
                            }
                        }

                        // Several seasons become a has-redirect select. One season or none takes
                        // the other branch: the video-list container whose data-list-source points
                        // at VideoRelatedJSON.aspx with the show, site, URL-encoded season and
                        // video id, followed by the Related Scenes heading.
                        if (dt.Rows.Count > 1)
                            options = "<select class='has-redirect'>" + options + "</select>";
                        else
                        {
                            interstitial += "<div id='video-list' data-list-source='/VideoRelatedJSON.aspx?format=json&showid={0}&websiteID={1}&season={2}&videoid={3}' class='col-xs-12 col-sm-4 has-scenes'>".Plug(showID, websiteID, HttpUtility.UrlEncode(seasonNumber ?? ""), videoItem.id);
                            options += "<strong>Related Scenes</strong>\r\n                                <span id='video-count'>{0}</span>";
                        }
                        // Both literals get the same markup; only relatedvideos appends the
                        // closing div.
                        FilterSelectHTML.Text = interstitial + options;
                        relatedvideos.Text = interstitial + options + "</div>";
                    }
                    else
                    {
                        // A missing or failed video shows the not-found panel, hides the player
                        // and tells the master page there is no player.
                        this.panel_not_found.Visible = true;
                        this.VideoPlayerControl2.Visible = false;
                        ((dynamic)Master).HasPlayer = false;
                    }

                }
                catch (System.Threading.ThreadAbortException)
                {
                    // Rethrown so that the redirects above complete instead of being turned into a
                    // 404.
                    throw;
                }
                catch (Exception ex)
                {
                    log.Exception(ex, ex.Message);
                    // The new 404 message carries the request URL, the referrer and the original
                    // stack trace, and the original exception is logged just before.
                    throw new HttpException(404, ("Show Video Detail Not Found {0}:: Referring URL={1} :: {2}").Plug(Request.Url.AbsoluteUri, Request.UrlReferrer?.AbsoluteUri, ex.StackTrace));
                }
            }
        }

    }
}
