/*
 * Renders the detail page for one online-exclusive show and the video playing on it. All the work
 * runs in Page_Init on non-postback requests. It reads the show and video ids from the route or
 * the query string, loads the show (caching it for 30 seconds) and sets up navigation and ads. It
 * then picks the video to play, builds the season selector and binds the episode lists, and fills
 * the page's meta tags. The site type string ("network", "magazine", "magazinepremium") decides
 * the branch at almost every step. The three repeater ItemDataBound handlers build each item's
 * HTML from OnlineExclusiveShow and videoID, so both fields must be set before any DataBind call
 * runs.
 */
using Elsavel;
using Elsavel.Data;
using Microsoft.CSharp.RuntimeBinder;
using SyroVia.Controls;
using SyroVia.Web;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI.WebControls;
namespace SyroVia
{
    /// <summary>
    /// Uses inherited members such as website, websiteID, db, cache, cacheKey, cacheSeconds,
    /// metaTags, groupSettings and log, none of which are declared in this class.
    /// </summary>
    public class OnlineExclusiveDetail : BasePage
    {
        public new dynamic Master => base.Master; // what <%@ MasterType %> gives the page: the master that the website names
        protected string PageTitle;

        protected int showID;
        protected int start;
        protected int take;
        protected int page;
        public string extra_content_css;
        public string videoItemUrl;
        public string season_episode_html;
        public string seasonNumber;
        public string episodeNumber;
        public Articles related_article;
        public string nextEpisode;
        public string relatedContent;
        public string videoCategory;
        public string videoStory;

        protected AdControl headerscript;
        protected MainNavigation MainNavigationControl;
        protected AdControl adpos_top;
        protected System.Web.UI.HtmlControls.HtmlGenericControl PageHeader_Network;
        protected SubMenuControl SubMenuControl;
        protected Panel playerPanel;
        protected Literal FilterSelectHTMLNetwork;
        protected Repeater EpisodeCarouselRepeater;
        protected SubMenuBreadcrumb SubMenuBreadcrumbControl;
        protected TertiaryMenuControl TertiaryMenuControl;
        protected Literal videoTeaser;
        protected Literal FilterSelectHTMLMagazine;
        protected Repeater MagEpisodeCarouselRepeater;
        protected ValnoTixShowsControl ValnoTixShows;
        protected Panel NoVideos;
        protected Literal FilterSelectHTML;
        protected Repeater videoRepeater;
        protected Panel panel_not_found;

        public Elsavel.Data.Menu subNav { get; set; }
        public MagazineHomePage magazineHomepage { get; set; }
        public Show OnlineExclusiveShow { get; set; }
        /// <summary>
        /// Starts as the requested video id from the route or query. Page_Init overwrites it with
        /// the id of the video actually chosen, and the carousel handlers compare each item against
        /// it to mark the active one.
        /// </summary>
        protected int videoID { get; set; }
        public Video videoItem { get; set; }
        public string ShowTitle { get; set; }

        protected Helper helper = new Helper();
        /// <summary>
        /// Written by MagEpisodeCarouselRepeater_ItemDataBound once per bound item. After binding
        /// it holds the value looked up for the last item.
        /// </summary>
        public int videoAdTagID = 0;

        /// <summary>
        /// Everything happens only when the request is not a postback. The show lookup, menus and
        /// meta tags must finish before the repeaters bind, because their item handlers read
        /// OnlineExclusiveShow and videoID.
        /// </summary>
        protected void Page_Init(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // Calls the base class OnLoad here, inside Init, before any of the code below
                // reads base members such as website, cache and db.
                base.OnLoad(e);

                // The show id is taken from the first source that yields a non-zero value: the
                // "id" route value, then the "id" query parameter, then "show-id". For example,
                // ?show-id=42 with no route id gives 42. The fallback passed to ToInt is 0.
                showID = Page.RouteData.Values["id"].ToInt(0);
                if (showID == 0)
                    showID = Request.QueryString["id"].ToInt(0);

                if (showID == 0)
                    showID = Request.QueryString["show-id"].ToInt(0);

                // With a single argument, Response.Redirect ends the response, so a request with
                // no usable show id never reaches the lookups below.
                if (showID == 0)
                    Response.Redirect("/default.aspx");

                videoID = Page.RouteData.Values["video-id"].ToInt(0);
                if (videoID == 0)
                    videoID = Request.QueryString["video-id"].ToInt(0);

                // The season comes from the route, then the "season" query parameter, and ends as
                // "" when neither has it. Later code only replaces null or "0" with the first
                // listed season.
                seasonNumber = Page.RouteData.Values["season"].ToStringOrNull();

                if (seasonNumber == null || seasonNumber == "")
                    seasonNumber = Request.QueryString["season"];

                if (seasonNumber == null || seasonNumber == "")
                    seasonNumber = "";

                take = 99;
                page = 1;

                // The response is publicly cacheable for cacheSeconds. SetValidUntilExpires(true)
                // makes the output cache ignore client cache-invalidation headers until that time.
                Response.Cache.SetExpires(DateTime.Now.AddSeconds(cacheSeconds));
                Response.Cache.SetCacheability(System.Web.HttpCacheability.Public);
                Response.Cache.SetValidUntilExpires(true);

                // The main navigation control is told the show id before the show is loaded, so it
                // gets the id even if the lookup below finds nothing.
                MainNavigationControl.StoryID_To_Use = showID;

                var c = new Web.ShowsController();
                var key = "";

                try
                {
                    if (showID > 0)
                    {
                        // The cache key adds the show id to the site's cacheKey. For example, show
                        // 42 gives cacheKey + "/show/42/". The same key is extended later for the
                        // per-season video list.
                        key = cacheKey + "/show/{0}/".Plug(showID);

                        OnlineExclusiveShow = (Show)cache.Get(key);

                        if (OnlineExclusiveShow == null)
                        {
                            OnlineExclusiveShow = c.GetByID(showID, websiteID);
                            // On a cache miss the show is loaded through ShowsController and
                            // stored for 30 seconds. A null result is also passed to cache.Set.
                            cache.Set(key, this.OnlineExclusiveShow, DateTime.UtcNow.AddSeconds(30));
                        }
                    }

                    // When no show is found, the whole block down to the meta tags is skipped and
                    // only the footer adjustments further down still run.
                    if (OnlineExclusiveShow != null)
                    {
                        Master.MainNavMenu = website.main_menu;
                        Master.FooterNavMenu = website.footer_menu;

                        var headerAd = new Elsavel.Data.AdTagsDisplay();
                        var adposTop = new Elsavel.Data.AdTagsDisplay();                        
                        var bannerAd = new Elsavel.Data.AdTagsDisplay();



                        // The show's Javascript value, when it is not "", is passed to
                        // SetupHeaderAd as the page name; otherwise an empty page name is used.
                        var pagename = "";
                        if (OnlineExclusiveShow.Javascript != "")
                        {
                            pagename = OnlineExclusiveShow.Javascript;
                        } else
                        {
                            pagename = "";
                        }   

                        // The show's own ad tags take over only when it has at least one.
                        // Otherwise the website's default ad tags are used.
                        var adTags = OnlineExclusiveShow.ad_tag_list.Count > 0 ? OnlineExclusiveShow.ad_tag_list : website.ad_tag_display_defaults;

                        if (adTags.Safe().Any())
                        {
                            foreach (var adTag in adTags)
                            {
                                // The ad type is matched case-insensitively. Every entry of type
                                // headerscript or adpos_top is passed to its setup call in list
                                // order, so with duplicates each one is applied in turn.
                                if (adTag.ad_type.ToLowerInvariant().Equals("headerscript"))
                                {
                                    headerAd = adTag;
                                    SetupHeaderAd(headerAd.adtagDFP, headerscript, headerAd.id, pagename, headerAd.ad_type);
                                }
                                if (adTag.ad_type.ToLowerInvariant().Equals("adpos_top"))
                                {
                                    SetupAd(adTag, adpos_top, adTag.id);
                                    adpos_top.AdId = adTag.id;
                                }
                            }
                        }

                        var menuService = new MenuService();
                        SetupMainmenuitem(OnlineExclusiveShow.main_menu_item, MainNavigationControl);

                        // On network sites, the sub menu and main menu items come from
                        // ShowsController by show id. The main nav is marked "Shows" whether or
                        // not a related sub menu exists.
                        if (website.website_type.ToLowerInvariant() == "network")
                        {
                            var subMenu = c.GetRelatedSubMenu(showID);
                            var mainMenu = c.GetRelatedMainMenuItems(showID);

                            if (subMenu != null)
                            {
                                SetupSubmenu(subMenu, SubMenuControl, null);
                                SubMenuControl.MainActive = "episodes";
                                SubMenuControl.show = OnlineExclusiveShow;
                                SubMenuControl.StoryID_To_Use = OnlineExclusiveShow.ID;
                                MainNavigationControl.MainActive = "Shows";
                                SetupMainmenuitem(mainMenu, MainNavigationControl);
                            }
                            else { 
                                SetupMainmenuitem(mainMenu, MainNavigationControl);
                                MainNavigationControl.MainActive = "Shows";
                            }
                        }                        
                        else
                        {
                            // On other site types, the breadcrumb, tertiary and fourth menus come
                            // from the show's own menu references. Each child item list is loaded
                            // through MenuService with -1 as its second argument.
                            if (OnlineExclusiveShow.sub_menu != null)
                            {
                                var childmenuitems = menuService.GetMenuItemsListRelatedToContent(OnlineExclusiveShow.sub_menu.id, -1);

                                SubMenuBreadcrumbControl.SubActive = OnlineExclusiveShow.sub_menu.display_name_headline;
                                SubMenuBreadcrumbControl.SubMenuItems = OnlineExclusiveShow.sub_menu.child_menu_items = childmenuitems;

                                // Magazine sites also build a tertiary menu for the breadcrumb
                                // from the show's main menu item. Its children are filled only
                                // when a related category menu is found.
                                if (website.website_type.ToLowerInvariant() == "magazine") {
                                    var tmsubmenu = DataTableExtensionsMenu.ToMenu(db.Get(OnlineExclusiveShow.main_menu_item.id));
                                    var fmsubmenu = DataTableExtensionsMenu.ToMenu(db.GetRelated(Elsavel.Data.Menu.Category, tmsubmenu.id, -1));
                                    if (fmsubmenu != null) tmsubmenu.child_menu_items = menuService.GetMenuItemsListRelatedToContent(fmsubmenu.id, -1);
                                    SubMenuBreadcrumbControl.TertiaryMenu = tmsubmenu;
                                }
                            }

                            if (OnlineExclusiveShow.tertiary_menu != null)
                            {
                                var childmenuitems = menuService.GetMenuItemsListRelatedToContent(OnlineExclusiveShow.tertiary_menu.id, -1);
                                TertiaryMenuControl.SubActive = OnlineExclusiveShow.Title;
                                TertiaryMenuControl.MenuItems = OnlineExclusiveShow.tertiary_menu.child_menu_items = childmenuitems;
                                TertiaryMenuControl.TertActive = "Episodes";
                            }

                            if (OnlineExclusiveShow.fourth_menu != null)
                            {
                                var childmenuitems = menuService.GetMenuItemsListRelatedToContent(OnlineExclusiveShow.fourth_menu.id, -1);
                                TertiaryMenuControl.FourthActive = "episodes";
                            }                            
                        }

                        // get_show_seasons returns one row per season, and the first column holds
                        // the season number. Both season loops below read that column as r[0].
                        var showSeason = db.Sproc("get_show_seasons")
                            .Parameter("@showid", showID)
                            .Parameter("@isExclusive", OnlineExclusiveShow.Is_Online_Exclusive)
                            .GetTable();

                        // A null or "0" season becomes the first row's season when any seasons
                        // exist.
                        if (showSeason.Rows.Count > 0 && (seasonNumber == null || seasonNumber == "0"))
                        {
                            seasonNumber = showSeason.Rows[0][0].ToString();
                        }

                        var season_html = "";
                        var selected = "";

                        var seasonURL = "";

                        // Each season option links to seasonURL plus the season number. For
                        // example, a network show with friendly URL "my-show" and ID 42 gives
                        // "/onlineexclusiveepisodelisting/my-show/42/2" for season 2.
                        if (website.website_type.ToLowerInvariant() == "network")
                            seasonURL = "/onlineexclusiveepisodelisting/" + OnlineExclusiveShow.FriendlyUrl + "/" + OnlineExclusiveShow.ID + "/";
                        else
                            seasonURL = "/onlineexclusive/" + OnlineExclusiveShow.FriendlyUrl + "/videos/" + OnlineExclusiveShow.ID + "/";

                        var season = "";
                        //Create Season/Episode select list
                        var vc = new Web.VideoController();
                        //Get Video Item
                        if (videoID > 0)
                            videoItem = vc.Get(videoID);
                        if (videoItem != null && videoItem.cms_name != "FAILED")
                        {
                            // Keeps videoID as the id the lookup returned. An unknown id
                            // falls through to the first-episode path below.
                            videoID = videoItem.id;

                            // The label wording depends on site type. For episode 5 of season 2:
                            // network gives "Season 2 Episode 5", magazine gives "Season 2 -
                            // Episode 5", and any other type gives "Episode 5 - Season 2".
                            if (website.website_type.ToLowerInvariant() == "network")
                                season_episode_html = "Season {1} Episode {0}".Plug(videoItem.episode_number, videoItem.season_number);
                            else if (website.website_type.ToLowerInvariant() == "magazine")
                                season_episode_html = "Season {1} - Episode {0}".Plug(videoItem.episode_number, videoItem.season_number);
                            else
                                season_episode_html = "Episode {0} - Season {1}".Plug(videoItem.episode_number, videoItem.season_number);

                            seasonNumber = videoItem.season_number.ToString();
                            episodeNumber = videoItem.episode_number.ToString();

                            // Builds the season options. With seasons 1, 2 and 3 and the video in
                            // season 2, three option tags are produced and only the season 2 one
                            // carries "selected".
                            foreach (DataRow r in showSeason.Rows)
                            {
                                // With exactly one season, non-magazine sites emit a "Season N"
                                // heading instead of options and stop the loop. Magazine sites
                                // keep going and emit a single option.
                                if (showSeason.Rows.Count == 1)
                                {
                                    if (website.website_type.ToLowerInvariant() != "magazine") {
                                        season_html += "<h3 class='season'>Season {0}</h3>".Plug(r[0].ToString());
                                        seasonNumber = r[0].ToString();
                                        break;
                                    }
                                }

                                if (website.website_type.ToLowerInvariant() != "magazine")
                                {
                                    if (seasonNumber == null || seasonNumber == "")
                                        seasonNumber = r[0].ToString();
                                }

                                // Selection compares the playing video's season with the row as
                                // strings, so "2" matches only a row whose first column prints as
                                // "2".
                                if (videoItem.season_number.ToString() == r[0].ToString())
                                    selected = "selected";
                                else
                                    selected = "";

                                season_html += "<option value='{0}' {2}>Season {1}</option>".Plug(seasonURL + r[0].ToString(), r[0].ToString(), selected);
                            }
                            // With several seasons, the options are wrapped in a select with the
                            // has-redirect class. Magazine sites also get the season-drop
                            // container div.
                            if (showSeason.Rows.Count > 1)
                            {
                                if (website.website_type.ToLowerInvariant() != "magazine")
                                    season_html = "<select class='has-redirect'>{0}</select>".Plug(season_html);
                                else
                                    season_html = "<div class='season-drop padding-top'><select class='has-redirect'>{0}</select></div>".Plug(season_html);
                            }
                            // In this branch a single season is also wrapped in the season-drop
                            // select div. For non-magazine sites that wrapper holds the h3
                            // heading; for magazine sites it holds the single option.
                            if (showSeason.Rows.Count == 1)
                            {
                                season_html = "<div class='season-drop padding-top'><select class='has-redirect'>{0}</select></div>".Plug(season_html);
                            }

                            // The same markup goes to three literals. The two non-magazine ones
                            // get a trailing "</div>" and the magazine one does not.
                            FilterSelectHTML.Text = season_html + "</div>";
                            FilterSelectHTMLNetwork.Text = season_html + "</div>";
                            FilterSelectHTMLMagazine.Text = season_html;
                        }
                        else
                        {
                            //Load 1st Video from video list
                            if (website.website_type.ToLowerInvariant() == "magazine" || website.website_type.ToLowerInvariant() == "magazinepremium")
                            {
                                // Magazine and magazinepremium sites take the first video from the
                                // show's videos for the chosen season, one page of up to take
                                // rows.
                                videoItem = db.Sproc("get_video_related_to_show")
                                    .Parameter("@showid", showID)
                                    .Parameter("@take", take)
                                    .Parameter("@page", page)
                                    .Parameter("@season", seasonNumber)
                                    .GetTable().ToVideo();
                            }

                            if (website.website_type.ToLowerInvariant() == "network")
                            {
                                // Network sites play the lowest season and then lowest episode. An
                                // empty video_list leaves videoItem null.
                                var videoList = OnlineExclusiveShow.video_list.OrderBy(x => x.season_number).ThenBy(x => x.episode_number).ToList();
                                videoItem = videoList.FirstOrDefault();
                            }

                            videoCategory = "";

                            // The video category is the headline of the related sub-genre topic
                            // when one exists, otherwise of the related sub-genre. When neither
                            // exists it stays "".
                            if (videoItem != null)
                            {
                                var SubGenreTopic = db.GetRelatedCached(Elsavel.Data.SubGenreTopic.Category, videoItem.id, DateTime.Now.AddSeconds(cacheSecondsQuery), 4).ToSubGenreTopic();

                                if (SubGenreTopic != null)
                                {
                                    videoCategory = SubGenreTopic.display_name_headline;
                                }
                                else
                                {
                                    var subGenre = db.GetRelatedCached(Elsavel.Data.SubGenre.Category, videoItem.id, DateTime.Now.AddSeconds(cacheSecondsQuery), 3).ToSubGenre();

                                    if (subGenre != null)
                                        videoCategory = subGenre.display_name_headline;

                                }

                                // videoID becomes the chosen video's id, so the carousel handlers
                                // mark this video active and the ad tag lookups below use it.
                                videoID = videoItem.id;

                                if (website.website_type.ToLowerInvariant() == "network")
                                    season_episode_html = "Season {1} Episode {0}".Plug(videoItem.episode_number, videoItem.season_number);
                                else if (website.website_type.ToLowerInvariant() == "magazine")
                                    season_episode_html = "Season {1} - Episode {0}".Plug(videoItem.episode_number, videoItem.season_number);
                                else
                                    season_episode_html = "Episode {0} - Season {1}".Plug(videoItem.episode_number, videoItem.season_number);

                                seasonNumber = videoItem.season_number.ToString();
                                episodeNumber = videoItem.episode_number.ToString();

                                // This loop differs from the one above for a single season: the
                                // break runs for every site type, so a one-season magazine site
                                // leaves season_html empty. No extra single-season wrapper follows
                                // here.
                                foreach (DataRow r in showSeason.Rows)
                                {
                                    if (showSeason.Rows.Count == 1)
                                    {

                                        if (website.website_type.ToLowerInvariant() != "magazine") {
                                            season_html += "<h3 class='season'>Season {0}</h3>".Plug(r[0].ToString());
                                            seasonNumber = r[0].ToString();
                                        }
                                        break;
                                    }

                                    if (website.website_type.ToLowerInvariant() != "magazine")
                                    {
                                        if (seasonNumber == null || seasonNumber == "")
                                            seasonNumber = r[0].ToString();
                                    }

                                    if (videoItem.season_number.ToString() == r[0].ToString())
                                        selected = "selected";
                                    else
                                        selected = "";

                                    season_html += "<option value='{0}' {2}>Season {1}</option>".Plug(seasonURL + r[0].ToString(), r[0].ToString(), selected);
                                }
                                if (showSeason.Rows.Count > 1)
                                {
                                    if (website.website_type.ToLowerInvariant() != "magazine")
                                        season_html = "<select class='has-redirect'>{0}</select>".Plug(season_html);
                                    else
                                        season_html = "<div class='season-drop padding-top'><select class='has-redirect'>{0}</select></div>".Plug(season_html);
                                }

                                FilterSelectHTML.Text = season_html + "</div>";
                                FilterSelectHTMLNetwork.Text = season_html + "</div>";
                                FilterSelectHTMLMagazine.Text = season_html;
                            }
                            else
                            {
                                //Hide repeater control if no videos returned in video list
                                NoVideos.Visible = true;
                                // Returning here ends Page_Init, so the video URL, ad tags, meta
                                // tags and footer adjustments are all skipped when no video could
                                // be chosen.
                                playerPanel.Visible = false;
                                return;
                            }

                        }
                        if (videoItem != null)
                        {
                            // The playable video's link is built by Helper.FormatVideoLink from
                            // the chosen video.
                            videoItemUrl = helper.FormatVideoLink(videoItem);

                            // The teaser is HTML-encoded and then run through StripCuteEditor,
                            // inside a div with data-lines='3'. An empty or null teaser hides the
                            // literal instead.
                            if (videoItem.teaser != null && videoItem.teaser != "")
                                videoTeaser.Text = "<div class='trim' data-lines='3'><p>" + HttpUtility.HtmlEncode(videoItem.teaser).StripCuteEditor() + "</p></div>";
                            else
                                videoTeaser.Visible = false;
                        }
                        if (website.website_type.ToLowerInvariant() == "network")
                        {
                            // Network sites with a related article expose it and add a "Learn
                            // More" link to the current path plus "#relatedContent". The path is
                            // attribute-encoded before it goes into the href.
                            if (videoItem.related_article != null)
                            {
                                related_article = (Articles)videoItem.related_article;
                                relatedContent = "<a href='{0}#relatedContent' class='btn transparent'>Learn More</a>".Plug(HttpUtility.HtmlAttributeEncode(Request.Url.PathAndQuery));
                            }
                            else
                                relatedContent = "";
                        }

                        // The per-season list key extends the show key, for example cacheKey +
                        // "/show/42/videos/season2". A null or empty cached list means the list is
                        // rebuilt below.
                        var key2 = key + "videos/season" + seasonNumber;
                        var video_list = (List<Video>)cache.Get(key2);

                        if (video_list == null || video_list.Count == 0)
                        {
                            //Load 1st Video from video list
                            if (website.website_type.ToLowerInvariant() == "magazine" || website.website_type.ToLowerInvariant() == "magazinepremium")
                            {
                                // Magazine types load the season's videos through the premium
                                // filter. A non-empty result replaces the show's video_list and
                                // binds the list repeater.
                                video_list = db.Sproc("get_video_related_to_show")
                                    .Parameter("@showid", showID)
                                    .Parameter("@take", take)
                                    .Parameter("@page", page)
                                    .Parameter("@season", seasonNumber)
                                    .GetTable().ToVideosPremiumFilter();

                                if (video_list != null && video_list.Count > 0)
                                {
                                    OnlineExclusiveShow.video_list = video_list;

                                    videoRepeater.DataSource = video_list;
                                    videoRepeater.DataBind();
                                }
                                else
                                {
                                    // When the season query returns nothing, the show's related
                                    // videos are used instead, fetched by GetRelated with 6 as its
                                    // last argument.
                                    video_list = db.GetRelated(Elsavel.Data.Video.Category, showID, 6).ToVideosPremiumFilter();

                                    OnlineExclusiveShow.video_list = video_list;

                                    videoRepeater.DataSource = video_list;
                                    videoRepeater.DataBind();
                                }


                            }

                            // Network sites reuse the show's own video list, ordered by season and
                            // then episode, so the carousel order matches the first-episode choice
                            // above.
                            if (website.website_type.ToLowerInvariant() == "network" && OnlineExclusiveShow.video_list.Count > 0)
                            {
                                video_list = OnlineExclusiveShow.video_list.OrderBy(x => x.season_number).ThenBy(x => x.episode_number).ToList();
                            }
                        }

                        if (video_list != null && video_list.Count > 0)
                        {
                            // Each site type binds a different repeater: magazine binds the
                            // magazine carousel, magazinepremium binds the list repeater, and
                            // network binds the episode carousel.
                            if (website.website_type.ToLowerInvariant() == "magazine")
                            {
                                MagEpisodeCarouselRepeater.DataSource = video_list;
                                MagEpisodeCarouselRepeater.DataBind();
                            }
                            if (website.website_type.ToLowerInvariant() == "magazinepremium")
                            {
                                videoRepeater.DataSource = video_list;
                                videoRepeater.DataBind();
                            }

                            if (website.website_type.ToLowerInvariant() == "network")
                            {
                                EpisodeCarouselRepeater.DataSource = video_list;
                                EpisodeCarouselRepeater.DataBind();

                                // The next-episode button links to the item after the playing
                                // video. With ids [10, 11, 12] and video 11 playing, index 1 gives
                                // the link to 12. With 12 playing (the last index) or with the
                                // video absent (-1), the button is "".
                                var CurrentIndex = video_list.FindIndex(v => v.id == videoItem.id);
                                if (CurrentIndex > -1 && CurrentIndex < video_list.Count - 1)
                                {
                                    var nextEp = video_list[CurrentIndex + 1];

                                    var epDisplay = helper.CleanUpFriendlyURL(nextEp.friendly_url, nextEp.display_name_headline);
                                    var ShowDisplay = helper.CleanUpFriendlyURL(OnlineExclusiveShow.FriendlyUrl, OnlineExclusiveShow.Title);
                                    var nextLink = "/onlineexclusive/{0}/videos/{1}/{2}/{3}".Plug(ShowDisplay, OnlineExclusiveShow.ID, epDisplay, nextEp.id);
                                    nextEpisode = "<a href='{0}' class='btn transparent'>WATCH THE NEXT EPISODE</a>".Plug(nextLink);
                                }
                                else
                                    nextEpisode = "";
                            }
                        }

                        //Meta Tags + Ad Tags Setup
                        var adHelper = new Elsavel.Helper();

                        var adTagID = 0;

                        // The video ad tag is found by falling back step by step. The code tries
                        // videoID, then videoItem.id (also reading its tag id), then the show id,
                        // then the magazine or network homepage id, and finally the website id.
                        // Each step runs only while no tag URL has been found.
                        var vAdTag = adHelper.getAdTagUrl(AdTagsVideo.Category, videoID, DateTime.Now.AddSeconds(cacheSeconds));

                        if (!vAdTag.IsSet()) {
                            adTagID = adHelper.getVideoAdTagID(Elsavel.Data.AdTagsVideo.Category, videoItem.id, DateTime.Now.AddSeconds(cacheSeconds));
                            vAdTag = adHelper.getAdTagUrl(AdTagsVideo.Category, videoItem.id, DateTime.Now.AddSeconds(cacheSeconds));
                        }
                        if (vAdTag == null || vAdTag == "") {
                            vAdTag = adHelper.getAdTagUrl(AdTagsVideo.Category, OnlineExclusiveShow.ID, DateTime.Now.AddSeconds(cacheSeconds));
                            adTagID = adHelper.getVideoAdTagID(Elsavel.Data.AdTagsVideo.Category, OnlineExclusiveShow.ID, DateTime.Now.AddSeconds(cacheSeconds));
                        }
                        if (!vAdTag.IsSet()) {
                            if (website.website_type.ToLowerInvariant() == "magazine")
                                vAdTag = adHelper.getAdTagUrl(AdTagsVideo.Category, website.magazine_homepage.id, DateTime.Now.AddSeconds(cacheSeconds));
                            else
                                vAdTag = adHelper.getAdTagUrl(AdTagsVideo.Category, website.network_homepage.id, DateTime.Now.AddSeconds(cacheSeconds));
                        }
                        if (!vAdTag.IsSet()) {
                            vAdTag = adHelper.getAdTagUrl(AdTagsVideo.Category, websiteID, DateTime.Now.AddSeconds(cacheSeconds));
                        }

                        var pageTemplate = this.Page.AppRelativeVirtualPath;
                        //  Keywords
                        if (OnlineExclusiveShow.Keywords.IsSet()) metaTags.Keywords = OnlineExclusiveShow.Keywords;
                        //  Page URLs
                        metaTags.Template = "/onlineexclusivedetail.aspx?show-id={0}&video-id={1}".Plug(showID, videoID);
                        // The canonical URL joins the scheme, the site's configured url and the
                        // request path with its query. For example, "https" + "://example.com" +
                        // "/onlineexclusive/my-show/videos/42/" forms it. The same value is also
                        // used as the page URL.
                        metaTags.CanonicalURL = http_or_https + "://{0}{1}".Plug(website.url, Request.Url.PathAndQuery);
                        metaTags.URL = metaTags.CanonicalURL;

                        //  Description and Teaser
                        metaTags.Description = OnlineExclusiveShow.MetaDescription;

                        // The show teaser is blanked when it equals the meta description ignoring
                        // case, so the same text is not sent twice.
                        metaTags.Teaser = OnlineExclusiveShow.Teaser.ToLowerInvariant() == OnlineExclusiveShow.MetaDescription.ToLowerInvariant() ? "" : OnlineExclusiveShow.Teaser;
                        //  Title
                        metaTags.Title = OnlineExclusiveShow.Title;
                        PageTitle = metaTags.Title;
                        //  Photo URL
                        metaTags.PhotoURL = videoItem.thumbnail_image_url;
                        //  Start Publish Date -> published_time
                        metaTags.StartPublishDate = OnlineExclusiveShow.StartPublishDate.ToString();
                        //  Category 
                        var genreName = OnlineExclusiveShow.genre_list != null && OnlineExclusiveShow.genre_list.Count > 0 ? OnlineExclusiveShow.genre_list[0].display_name_headline : "";
                        if (genreName.IsSet()) metaTags.Category = genreName;
                        //  SubCategory 
                        var subGenreName = OnlineExclusiveShow.subgenre_list != null && OnlineExclusiveShow.subgenre_list.Count > 0 ? OnlineExclusiveShow.subgenre_list[0].display_name_headline : "";
                        if (subGenreName.IsSet()) metaTags.SubCategory = subGenreName;

                        //  Video Structured Data
                        var setting = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "video-structured-data".ToUpper());
                        // Video structured data is emitted only when the group setting named
                        // video-structured-data (key matched ignoring case) has the value "on" in
                        // any letter case.
                        if (setting.IsSet() && setting.Value.ToLower() == "on")
                        {
                            metaTags.DisplayVideoStrucuredData = true;

                            //  Duration (ISO 8601 duration) PT{Hours}H{Minutes}M{Seconds}S
                            if (videoItem.duration_ != null && videoItem.duration_ != "")
                            {
                                TimeSpan minTimeSpan = TimeSpan.FromSeconds(1);
                                // duration_ is read as seconds and written as an ISO 8601
                                // duration. For example, "3725" becomes 1 hour, 2 minutes and 5
                                // seconds, giving "PT1H2M5S". Values under one second produce no
                                // duration.
                                TimeSpan timeSpan = TimeSpan.FromSeconds(videoItem.duration_.ToDouble());
                                if (timeSpan >= minTimeSpan)
                                {
                                    var duration = "PT{0}H{1}M{2}S".Plug(timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
                                    metaTags.VideoDuration = duration;
                                }
                            }
                            //  Closed Caption URL (.vtt only)
                            if (    videoItem.enable_closed_captioning_ == 1 && 
                                    videoItem.closed_captioning_url != null && 
                                    videoItem.closed_captioning_url.Length > 0 &&
                                    videoItem.closed_captioning_url.IndexOf(".vtt") > 0 
                                )
                            {
                                // A caption URL is published only when captioning is enabled (flag
                                // 1) and ".vtt" appears after the URL's first character.
                                metaTags.ClosedCaptionURL = videoItem.closed_captioning_url;
                            }
                            //  Video Description
                            metaTags.VideoDescription = (videoItem.cms_description.Length > 0) ? videoItem.cms_description : videoItem.meta_description;
                            //  Video Name
                            metaTags.VideoName = videoItem.cms_name;
                            //  Video Thumbnail URL
                            metaTags.VideoThumbnailURL = videoItem.thumbnail_image_url;
                            //  Video Create Date
                            metaTags.VideoCreateDate = videoItem.createdate.ToString();
                        }

                        // The completed meta tags are handed to the master page, which is typed
                        // dynamic, so the property is resolved at run time.
                        Master.SiteMetaTags = metaTags;

                        // The tickets control receives the loaded show.
                        ValnoTixShows.showItem = OnlineExclusiveShow;
                    }

                    //Set up magazine Sticky Footer
                    var footerControl = (Footer)Extensions.FindControlInControl("FooterNavigation", this.Page);
                    // The sticky magazine footer is hidden on every site type whenever the footer
                    // control and its literal are found.
                    if (footerControl != null)
                    {
                        //Magazine Element
                        var stickyFooterMag = (Literal)Extensions.FindControlInControl("stickyfootermag", footerControl);
                        if (stickyFooterMag != null)
                            stickyFooterMag.Visible = false;
                    }

                    //Turn on elements for FooterMagazine Control if Magazine
                    if (website.website_type.ToLowerInvariant() == "magazine")
                    {
                        // Magazine sites turn on the other-magazines, special-interest and
                        // issue-promo sections of the global magazine footer when it is present.
                        var footerMagazineGlobal = (FooterMagazineGlobal)Extensions.FindControlInControl("FooterMagazineGlobal", this.Page);

                        if (footerMagazineGlobal != null)
                        {
                            footerMagazineGlobal.ShowOtherMagazines = true;
                            footerMagazineGlobal.ShowSpecialInterestMagazines = true;
                            footerMagazineGlobal.ShowMagIssuePromo = true;
                        }
                    }
                    // Network sites also hide the network sticky footer.
                    if (website.website_type.ToLowerInvariant() == "network")
                    {
                        var footerControl2 = (Footer)Extensions.FindControlInControl("FooterNavigation", this.Page);
                        if (footerControl2 != null)
                        {
                            var stickyFootermag = Extensions.FindControlInControl("stickyfooternet", footerControl2);
                            if (stickyFootermag != null)
                            {
                                stickyFootermag.Visible = false;
                            }
                        }
                    }
                }

                catch (Exception x)
                {
                    // The log entry records the exception message, the requested URL and the
                    // referrer ("" when there is none), and the exception is then thrown again.
                    log.Exception(x, x.Message + " ::OnlineExclusive Not Found {0}:: Referring URL={1}".Plug(Request.Url.AbsoluteUri, Request.UrlReferrer != null ? Request.UrlReferrer.AbsoluteUri : ""));
                    throw x;
                }
            }
        }

        /// <summary>
        /// Builds one list item per video: a thumbnail link and a title link with the "S {season}
        /// Episode {episode}" label, written into the item's "VideoHTML" literal.
        /// </summary>
        protected void videoRepeater_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            string VideoHTML = "";
            Video item = (Video)e.Item.DataItem;

            VideoHTML = "<div class='content' >";

            // Both links follow /onlineexclusive/{show friendly url}/videos/{show id}/{cleaned
            // video slug}/{video id}. For example: /onlineexclusive/my-show/videos/42/pilot/1001.
            VideoHTML += ("<a href='/onlineexclusive/{0}/videos/{1}/{8}/{2}' \r\n                            " +
                "class='article-link video'>\r\n                            " +
                "<img class='lazy feat-img-sm' \r\n                                " +
                "data-src='{3}' \r\n                                " +
                "alt='{4}' /></a>\r\n                            " +
                "<div class='article-content'>\r\n                                " +
                "<p><strong class='gray'>S {7} Episode {5}</strong></p>\r\n                                " +
                "<h3><a href='/onlineexclusive/{0}/videos/{1}/{8}/{2}'>{4}</a></h3>\r\n                            " +
                "</div>\r\n                        </div>").Plug(OnlineExclusiveShow.FriendlyUrl, OnlineExclusiveShow.ID, item.id, item.thumbnail_image_url, item.display_name_headline,
                item.episode_number, item.teaser.Replace("  ", " ").Replace("\r\n", " ").StripCuteEditor(), item.season_number,
                helper.CleanUpFriendlyURL(item.friendly_url, item.display_name_headline));

            ((Literal)e.Item.FindControl("VideoHTML")).Text = VideoHTML;

        }

        /// <summary>
        /// Builds one network carousel tile per video, written into the item's "VideoHTMLNetork"
        /// literal. The tile whose id equals videoID gets the "active" class.
        /// </summary>
        protected void EpisodeCarouselRepeater_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            string VideoHTML = "";
            Video item = (Video)e.Item.DataItem;

            // The teaser has double spaces and CRLF line breaks turned into single spaces before
            // StripCuteEditor runs, so it fits the data-descrip attribute and the clamped
            // paragraph. The episode label reads like "S2E5".
            VideoHTML = ("\r\n                            " +
                "<div class='grid-item online-orig {9}' data-descrip='{6}' data-category='S{7}E{5}' data-video-id='{2}'>" +
                "\r\n                                <div class='lazy feat-img-sm' style='background-image: url(&quot;{3}&quot;);'>" +
                "\r\n                                    <a href= '/onlineexclusive/{0}/videos/{1}/{8}/{2}' class='article-link has-info'>" +
                "\r\n                                        <span class='epi-label'>S{7}E{5}</span><br>" +
                "\r\n                                        <h5>{4}</h5>" +
                "\r\n                                        <p class='clamp-me' data-lines='2'>{6}" +
                "</p>\r\n                                    </a>\r\n                                </div>" +
                "\r\n                                <div class='content'>\r\n                                    <span class='epi-label'>" +
                "S{7}E{5}</span><br>\r\n                                    <h3>\r\n                                        <a href= '/onlineexclusive/{0}/videos/{1}/{8}/{2}' >{4}</a>" +
                "\r\n                                    </h3>" +
                "\r\n                                </div>\r\n                            </div><!-- .grid-item -->" +
                "\r\n                            ").Plug(OnlineExclusiveShow.FriendlyUrl, OnlineExclusiveShow.ID, item.id, item.thumbnail_image_url, item.display_name_headline,
                item.episode_number, item.teaser.Replace("  ", " ").Replace("\r\n", " ").StripCuteEditor(), item.season_number,
                helper.CleanUpFriendlyURL(item.friendly_url, item.display_name_headline),
                item.id == videoID ? "active" : "");

            ((Literal)e.Item.FindControl("VideoHTMLNetork")).Text = VideoHTML;

        }

        /// <summary>
        /// Builds one magazine carousel tile per video, written into the item's
        /// "MagazineVideoRepeaterHTML" literal. The tile matching videoID is marked "active".
        /// </summary>
        protected void MagEpisodeCarouselRepeater_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            string VideoHTML = "";
            Video item = (Video)e.Item.DataItem;

            var active = "";

            if (item.id == videoID)
                active = "active";

            var adHelper = new Elsavel.Helper();
            // Each item's own video ad tag id is looked up and stored in the videoAdTagID field.
            // That id goes into the item's iframe URL below.
            videoAdTagID = adHelper.getVideoAdTagID(Elsavel.Data.AdTagsVideo.Category, item.id, DateTime.Now.AddSeconds(cacheSeconds));

            // The tile link uses the cleaned show slug, showID, FormatVideoLink for the video and
            // the video id. Its href gets "#player" appended.
            var link = "/onlineexclusive/{0}/videos/{1}/{2}/{3}".Plug(helper.CleanUpFriendlyURL(OnlineExclusiveShow.FriendlyUrl, OnlineExclusiveShow.Title), showID, helper.FormatVideoLink(item), item.id);

            // Teasers longer than 110 characters are cut to their first 110, encoded and followed
            // by "...". A 150-character teaser shows 110 characters plus the ellipsis.
            // data-video-url points at the iframe player with autoplay, this item's ad tag id and
            // the site's player id.
            VideoHTML = ("\r\n                " +
                "<div class='grid-item online-orig {8}' data-descrip='{5}' data-category='S{4}E{3}' data-video-id='{6}'>\r\n                   " +
                " <div class='content'>" +
                "\r\n                        <a href='{0}' data-video-url='{7}' " +
                "\r\n                            class='article-link video'" +
                "\r\n                            ><img class='lazy feat-img-sm feat-img-sm'" +
                "\r\n                                data-src='{1}'" +
                "\r\n                                alt='{2}' /></a" +
                ">" +
                "\r\n                            <div class='article-content'>" +
                "\r\n                                <span class='gray'>S{4} E{3}</span>" +
                "\r\n                                <h3><a href='{0}' data-video-url='{7}'" +
                "\r\n                                onclick =\"_gaq.push(['_trackEvent', 'video-listing-click', 'video-show-page', this.href]);\" >" +
                "\r\n                                {2}" +
                "\r\n                            </a></h3>" +
                "\r\n                        </div>" +
                "\r\n                    " +
                "</div>" +
                "\r\n                    <div class='article-hover' aria-hidden='true'><!--  Premium Update: For non-premium videos we will still pull in a hover state -->" +
                "\r\n                        <div class='hover-free'>" +
                "\r\n                            <div class='hover-top'>" +
                "\r\n                                <a href='{0}' data-video-url='{7}' " +
                "class='video' onclick =\"_gaq.push(['_trackEvent', 'video-listing-click', " +
                "'video-show-page', this.href]);\" >" +
                "\r\n                                    <span class='sr-only'>Play</span><span class='icon-play-video'></span>" +
                "\r\n                                </a>\r\n                            </div>" +
                "\r\n                        </div>" +
                "\r\n                        <span class='gray'>S{4} E{3}</span>" +
                "\r\n                        <h3><a href='{0}' data-video-url='{7}'" +
                " \r\n                        onclick =\"_gaq.push(['_trackEvent', 'video-listing-click', 'video-show-page', this.href]);\" >" +
                "\r\n                        {2}" +
                "\r\n                        </a></h3>" +
                "\r\n                        <p>{5}</p>\r\n                    </div>\r\n                </div><!-- .grid-item -->")
                    .Plug(link + "#player",
                            item.thumbnail_image_url,
                            HttpUtility.HtmlEncode(item.display_name_headline).StripCuteEditor(),
                            item.episode_number,
                            item.season_number,
                            item.teaser.Length > 110 ? ((HttpUtility.HtmlEncode(item.teaser.Substring(0, 110)).StripCuteEditor()) + "...") : HttpUtility.HtmlEncode(item.teaser).StripCuteEditor(),
                            item.id,
                            "/Video_iframeV9.aspx?vid={0}&autoplay=true&ad-tag-video-id={1}&video-player-id={2}".Plug(item.id, videoAdTagID, website.vod_video_player.id),
                            active);

            ((Literal)e.Item.FindControl("MagazineVideoRepeaterHTML")).Text = VideoHTML;

        }

    }
}
