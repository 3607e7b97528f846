/*
 * Renders the page for one online-exclusive show. Page_Init runs only on the first request: it
 * resolves the show id and season from the route or query string, loads the show through a
 * 30-second cache, and fills the host promos, season picker, video lists, top player, ad tags,
 * menus, meta tags and footer controls. The steps depend on website.website_type: network sites
 * get a sorted list of at most eight related videos and a related sub menu, while other sites
 * query videos by season and fill both the generic and premium repeaters. The three ItemDataBound
 * handlers run when those repeaters are data-bound. Each turns one Video into the HTML for its
 * Literal, and each reads OnlineExclusiveShow, so the show must be loaded before any binding.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Menu = Elsavel.Data.Menu;
using Elsavel;
using Elsavel.Data;
using SyroVia.Controls;
using System.Web.UI.HtmlControls;
using System.Data;
using SyroVia.Web;

namespace SyroVia
{
    public partial class OnlineExclusive : BasePage
    {
        /// <summary>
        /// Set from metaTags.Title once the show is loaded, so it holds the show title for the
        /// markup.
        /// </summary>
        protected string PageTitle;
        /// <summary>
        /// Shared by Page_Init and the repeater handlers to build the slug in every video link from
        /// a friendly URL and a headline.
        /// </summary>
        protected Helper helper = new Helper();
        protected string subnavStr;  //plain text version of the subnav selection
        protected string tertnavStr;  //plain text version of the Tertiarynav selection
        protected string subnavLink;
        protected string ternavLink;
        protected string subnavText;
        protected string tertnav;
        protected string tertnav_mobile;
        protected string strSearchText;
        protected string type;
        protected string seasonNumber;
        protected int showID;
        /// <summary>
        /// Page size passed to the get_video_related_to_show procedure; Page_Init sets it to 99
        /// before the query.
        /// </summary>
        protected int start;
        protected int take;
        /// <summary>
        /// Page number for the same procedure; always 1 here, so one call returns the whole listing
        /// up to take.
        /// </summary>
        protected int page;
        public string extra_content_css;
        public Menu subNav { get; set; }
        public int pagerPageCount { get; set; }
        public int pagerCurrentPage { get; set; }
        public SubGenre subGenreItem;
        public string promoImg;
        public string promoMarkerText;
        public string promoLinkText;
        public string promoPageTitle;
        public string promoSeason;
        public string promoLinkToItem;
        /// <summary>
        /// Cleaned friendly URL of the show, built from FriendlyUrl with Title as the second
        /// argument to CleanUpFriendlyURL.
        /// </summary>
        public string friendurl;
        public string season = "";
        public string episode = "";
        public string display_name_headline = "";
        public string teaser = "";
        /// <summary>
        /// Video shown in the top player: the show's First_Episode_Video if it has one, otherwise
        /// the first entry of video_list. Stays null when neither exists, and the player and ad-tag
        /// lookups that depend on it are then skipped.
        /// </summary>
        public Video FirstVideo;
        public int videoPlayerID;
        public string videoIframeURL;
        public string videoIframeImageURL;
        public string videofriendlyurl = "";
        public string showFriendlyURL = "";
        /// <summary>
        /// Declared for the markup but not assigned in this code.
        /// </summary>
        public int totalEpisodeCnt;
        /// <summary>
        /// Set to "reverse" only on sites whose type is magazinepremium, for the markup to use as a
        /// CSS class.
        /// </summary>
        public string reverseClass;
        /// <summary>
        /// Show loaded in Page_Init. The repeater handlers build every link from its FriendlyUrl
        /// and ID.
        /// </summary>
        public Show OnlineExclusiveShow { get; set; }
        public MagazineHomePage magazineHomepage { get; set; }

        /// <summary>
        /// Builds the whole page on the first request. On postback nothing here runs, so the fields
        /// and controls keep only what view state restores.
        /// </summary>
        protected void Page_Init(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // call the base 
                base.OnLoad(e);

                // The show id is read from the route value "id", then the query key "id", then the
                // query key "show-id". The first source that gives a nonzero value is used.
                showID = this.Page.RouteData.Values["id"].ToInt();
                if (showID == 0)
                {
                    showID = Request.QueryString["id"].ToInt();
                }
                if (showID == 0)
                {
                    showID = Request.QueryString["show-id"].ToInt();
                }
                // Response.Redirect(string) ends the response, so a request with no usable id
                // never gets to the show lookup below.
                if (showID == 0)
                    Response.Redirect("/default.aspx");

                take = 99;
                page = 1;
                // Season comes from the route, then the query string, and otherwise is "". It can
                // be replaced further down by the seasons the database actually has.
                seasonNumber = this.Page.RouteData.Values["season"].ToStringOrNull();
                if (seasonNumber == null || seasonNumber == "") seasonNumber = Request.QueryString["season"];
                if (seasonNumber == null || seasonNumber == "") seasonNumber = "";

                // Lets browsers and proxies cache the public page for cacheSeconds, counted from
                // now.
                Response.Cache.SetExpires(DateTime.Now.AddSeconds(cacheSeconds));
                Response.Cache.SetCacheability(HttpCacheability.Public);
                Response.Cache.SetValidUntilExpires(true);

                int videoid = Request.QueryString["vid"].ToInt() == 0 ? 0 : Request.QueryString["vid"].ToInt();
                this.MainNavigationControl.StoryID_To_Use = showID;

                // Setup sub for show

                ShowsController showController = new ShowsController();
                string cacheKeyString = "";

                try
                {
                    if (showID > 0)
                    {
                        // Example: showID 42 and season "3" give cacheKey +
                        // "/onineexclusive/42/3", so each season of a show gets its own cache
                        // entry. The season used here is the requested one, before the seasons
                        // table can change it.
                        cacheKeyString = cacheKey + "/onineexclusive/{0}/{1}".Plug(showID.ToString(), seasonNumber);

                        OnlineExclusiveShow = (Show)cache.Get(cacheKeyString);
                        if (OnlineExclusiveShow == null)
                        {
                            // The database is hit only when the cache entry is missing. The result
                            // is stored for 30 seconds, and a null result is passed to cache.Set
                            // as well.
                            OnlineExclusiveShow = showController.GetByID(showID, websiteID);
                            cache.Set(cacheKeyString, OnlineExclusiveShow, DateTime.UtcNow.AddSeconds(30));
                        }
                    }

                    if (OnlineExclusiveShow != null)
                    {
                        // Only this block and its steps depend on the show having been found. The
                        // footer changes after it run either way.
                        friendurl = helper.CleanUpFriendlyURL(OnlineExclusiveShow.FriendlyUrl, OnlineExclusiveShow.Title);
                        // test out the promos
                        var promos = OnlineExclusiveShow.promo_list;

                        var tempList = OnlineExclusiveShow.listing_page_list;

                        // The about control is filled only when the show has story text. Title and
                        // story are HTML-encoded before they reach the control.
                        if (OnlineExclusiveShow.Story.IsSet())
                        {
                            ShowAbout.show = OnlineExclusiveShow;
                            ShowAbout.Title = HttpUtility.HtmlEncode(OnlineExclusiveShow.Title);
                            ShowAbout.Story = HttpUtility.HtmlEncode(OnlineExclusiveShow.Story);
                        }

                        // The host section is built from promos related to the show's first
                        // listing page. It is hidden when the show has no listing pages or when
                        // that page has no promos.
                        if (tempList != null && tempList.Count > 0)
                        {
                            var promoList = new List<Promo>();

                            promoList = db.GetRelated(Promo.Category, tempList[0].id, 34).ToPromos();
                            if (promoList != null && promoList.Count > 0)
                            {
                                // The same promo list feeds both the magazine and network
                                // personality repeaters, so the markup decides which one is shown.
                                PersonalityRepeater_Mag.DataSource = promoList;
                                PersonalityRepeater_Mag.DataBind();

                                PersonalityRepeater_Network.DataSource = promoList;
                                PersonalityRepeater_Network.DataBind();
                            }
                            else
                                hostsection.Visible = false;
                        }
                        else
                            hostsection.Visible = false;



                        // Only the first promo of the show is used for the promo fields read by
                        // the markup.
                        if (promos != null && promos.Count > 0)
                        {
                            promoImg = promos[0].background_image_url;
                            promoLinkText = promos[0].link_text;
                            promoMarkerText = promos[0].marker_text;
                            promoPageTitle = promos[0].page_title;
                            promoLinkToItem = promos[0].url_link_to_item;
                            promoSeason = promos[0].time_text;
                        }

                        string filter = "";
                        string filterItem = "";
                        // Base for each season link. Example: FriendlyUrl "my-show" and ID 42 give
                        // "/onlineexclusive/my-show/42/", and season 2 then links to
                        // "/onlineexclusive/my-show/42/2".
                        string tempurl = "/onlineexclusive/" + OnlineExclusiveShow.FriendlyUrl + "/" + OnlineExclusiveShow.ID + "/";

                        var temp = db.Sproc("get_show_seasons")
                           .Parameter("@showid", showID)
                           .Parameter("@isExclusive", OnlineExclusiveShow.Is_Online_Exclusive)
                           .GetTable();
                        // Each row's first column is a season number.
                        foreach (DataRow row in temp.Rows)
                        {
                            // With exactly one season, the picker is replaced by a plain heading,
                            // and the page is forced to that season whatever was requested.
                            if (temp.Rows.Count == 1)
                            {
                                filter += "<h3 class='season'>Season {0}</h3>".Plug(row[0].ToString());
                                seasonNumber = row[0].ToString();
                                break;
                            }

                            // With several seasons and none requested, the first row becomes the
                            // current season. The matching option gets "selected". Example: rows 1
                            // and 2 with season "2" requested mark only the second option.
                            if (seasonNumber == null || seasonNumber == "") seasonNumber = row[0].ToString();
                            if (seasonNumber == row[0].ToString()) filterItem = "selected";
                            else
                                filterItem = "";
                            filter += "<option value='{0}' {2} >Season {1}</option>".Plug(
                                tempurl + row[0].ToString(),
                                row[0].ToString(), filterItem
                                );
                        }
                        // The options are wrapped in a select only when there are two or more
                        // seasons. With zero rows the literal is empty.
                        if (temp.Rows.Count > 1) filter = "<select class='has-redirect'>" + filter + "</select>";

                        FilterSelectHTML.Text = filter;

                        if (seasonNumber == null || seasonNumber == "")
                        {
                            if (temp != null && temp.Rows.Count > 0)
                                seasonNumber = temp.Rows[0][0].ToString();
                        }

                        // Get Related Videos for Show

                        string videoListingCacheKey = cacheKeyString + "videos/season" + seasonNumber;

                        // Cached videos are used only when the entry holds a non-empty list. A
                        // null or empty list sends the code back to the database.
                        var videos = (List<Video>)cache.Get(videoListingCacheKey);
                        if (videos == null || videos.Count == 0)
                        {
                            // Non-network sites query videos of the chosen season. If that returns
                            // nothing, they fall back to related videos with no season filter.
                            // Either result is stored on the show and bound to both the generic
                            // and premium repeaters.
                            if (website.website_type.ToLowerInvariant() != "network")
                            {
                                videos = db.Sproc("get_video_related_to_show")
                                   .Parameter("@showid", showID)
                                   .Parameter("@take", take)
                                   .Parameter("@page", page).
                                   Parameter("@season", seasonNumber)
                                   .GetTable()
                                   .ToVideosPremiumFilter();

                                if (videos != null && videos.Count > 0)
                                {
                                    OnlineExclusiveShow.video_list = videos;

                                    videoRepeater.DataSource = videos;
                                    videoRepeater.DataBind();


                                    videoRepeaterPremium.DataSource = videos;
                                    videoRepeaterPremium.DataBind();
                                }
                                else  //oops, no videos after filtering.  Try without seasons!
                                {
                                    videos = db.GetRelated(Video.Category, showID, 6).ToVideosPremiumFilter();
                                    OnlineExclusiveShow.video_list = videos;

                                    videoRepeater.DataSource = videos;
                                    videoRepeater.DataBind();


                                    videoRepeaterPremium.DataSource = videos;
                                    videoRepeaterPremium.DataBind();
                                }
                            }
                            else
                            {                                                               
                                // Network sites use related videos only. They are sorted newest
                                // season first, then newest episode, then latest air date, and at
                                // most eight go to the network repeater. This branch does not
                                // assign video_list.
                                var tempvideos = (db.GetRelated(Video.Category, showID, 6)).ToVideosPremiumFilter();
                                if (tempvideos != null && tempvideos.Count>0)
                                {
                                    videos = tempvideos.OrderByDescending(x => x.season_number)
                                        .ThenByDescending(x => x.episode_number)
                                        .ThenByDescending(x => x.first_air_date).ToList();

                                    videoRepeaterNetwork.DataSource = videos.Take(8);
                                    videoRepeaterNetwork.DataBind();
                                }
                            }
                        }

                        // The no-videos notice appears whenever no list was found, in either
                        // branch.
                        if (videos == null || videos.Count == 0)
                        {
                            NoVideos.Visible = true;
                        }

                        //first video player on top
                        if (OnlineExclusiveShow.First_Episode_Video != null)
                            FirstVideo = OnlineExclusiveShow.First_Episode_Video;

                        else if (OnlineExclusiveShow.video_list != null && OnlineExclusiveShow.video_list.Count > 0)
                            FirstVideo = OnlineExclusiveShow.video_list.FirstOrDefault();



                        // The ad tag is looked up from the most specific source to the most
                        // general: the first video, then the show, then the network homepage, then
                        // the website. Each later lookup runs only while the tag URL is still null
                        // or empty, and it replaces adtagid along with the URL.
                        Helper cHelper = new Helper();
                        int adtagid = 0;
                        string premiumvideoadtag = "";
                        if (FirstVideo != null)
                        {
                            adtagid = cHelper.getVideoAdTagID(AdTagsVideo.Category, FirstVideo.id, DateTime.Now.AddSeconds(cacheSeconds));
                            premiumvideoadtag = cHelper.getAdTagUrl(AdTagsVideo.Category, FirstVideo.id, DateTime.Now.AddSeconds(cacheSeconds));
                        }

                        if (premiumvideoadtag == null || premiumvideoadtag == "")
                        {
                            premiumvideoadtag = cHelper.getAdTagUrl(AdTagsVideo.Category, OnlineExclusiveShow.ID, DateTime.Now.AddSeconds(cacheSeconds));
                            adtagid = cHelper.getVideoAdTagID(AdTagsVideo.Category, OnlineExclusiveShow.ID, DateTime.Now.AddSeconds(cacheSeconds));
                        }

                        if (premiumvideoadtag == null || premiumvideoadtag == "")
                        {
                            // this backup VAST tag is used only when the website type is a Network.
                            if (website.website_type == "Network")
                            {
                                premiumvideoadtag = cHelper.getAdTagUrl(AdTagsVideo.Category, website.network_homepage.id, DateTime.Now.AddSeconds(cacheSeconds));
                                adtagid = cHelper.getVideoAdTagID(AdTagsVideo.Category, website.network_homepage.id, DateTime.Now.AddSeconds(cacheSeconds));
                            }
                        }
                        if (premiumvideoadtag == null || premiumvideoadtag == "")
                        {
                            premiumvideoadtag = cHelper.getAdTagUrl(AdTagsVideo.Category, website.id, DateTime.Now.AddSeconds(cacheSeconds));
                            adtagid = cHelper.getVideoAdTagID(AdTagsVideo.Category, website.id, DateTime.Now.AddSeconds(cacheSeconds));
                        }

                        if (FirstVideo != null)
                        {
                            // Example: video id 1001 with ad tag id 7 gives
                            // "/Video_iframeV9.aspx?vid=1001&autoplay=true&ad-tag-video-id=7".
                            videoIframeURL = "/Video_iframeV9.aspx?vid={0}&autoplay=true&ad-tag-video-id={1}".Plug(FirstVideo.id.ToString(), adtagid);
                            videoIframeImageURL = FirstVideo.hero_image_url;
                            season = FirstVideo.season_number.ToString();
                            episode = FirstVideo.episode_number.ToString();
                            display_name_headline = FirstVideo.display_name_headline;
                            teaser = FirstVideo.teaser;
                            string strTitleToSEO = helper.CleanUpFriendlyURL(FirstVideo.friendly_url, FirstVideo.display_name_headline);
                            // Example: show "my-show" with ID 42 and video 1001 gives
                            // "/onlineexclusive/my-show/videos/42/{slug}/1001", where the slug
                            // comes from CleanUpFriendlyURL.
                            videofriendlyurl = "/onlineexclusive/{0}/videos/{1}/{2}/{3}".Plug(OnlineExclusiveShow.FriendlyUrl, OnlineExclusiveShow.ID, strTitleToSEO, FirstVideo.id);
                            ShowVideoPlayerControl.videoId = FirstVideo.id;
                            ShowVideoPlayerControl.videoToPlay = FirstVideo;
                            ShowVideoPlayerControl.showVideoIframe = true;
                            ShowVideoPlayerControl.showWatchNow = true;
                            ShowVideoPlayerControl.show = OnlineExclusiveShow;
                            ShowVideoPlayerControl.isPremiumMagazineSecondLayout = false;
                            // The player gets the same video, show and ad tag id that the iframe
                            // URL uses, plus a season and episode caption.
                            ShowVideoPlayerControl.PremiumSeasonEpisodeInfo = "<span>Season {0} | Episode {1}</span>".Plug(FirstVideo.season_number, FirstVideo.episode_number);
                            ShowVideoPlayerControl.videoAdTagID = adtagid.ToString();
                        }

                        

                        // Network sites link to the episode-listing route. All other sites link to
                        // the show's video route.
                        if (website.website_type.ToLower() == "network")
                            showFriendlyURL ="/onlineexclusiveepisodelisting/{0}/{1}".Plug(OnlineExclusiveShow.FriendlyUrl, OnlineExclusiveShow.ID);
                        else
                            showFriendlyURL = "/onlineexclusive/{0}/videos/{1}".Plug(OnlineExclusiveShow.FriendlyUrl, OnlineExclusiveShow.ID);


                        // Add new menu master page
                        
                        string fullSite = Page.AppRelativeVirtualPath;

                        ((dynamic)Master).MainNavMenu = website.main_menu;
                        ((dynamic)Master).FooterNavMenu = website.footer_menu;

                        AdTagsDisplay divtag = new AdTagsDisplay();
                        string howscript = "";

                        // The show's own Javascript, if any, is passed along with each header
                        // script ad.
                        if (OnlineExclusiveShow.Javascript != "")  //build header for google analytics purpose
                        {
                            howscript = OnlineExclusiveShow.Javascript;
                        }
                        else
                        {
                            howscript = "";
                        }
                        


                        // The show's ad tags replace the website defaults whenever the show has at
                        // least one. Every headerscript and adpos_top entry is set up in list
                        // order, so when a type repeats, the last entry of that type is the one
                        // applied to the control.
                        var hlist = OnlineExclusiveShow.ad_tag_list.Count > 0 ? OnlineExclusiveShow.ad_tag_list : website.ad_tag_display_defaults;
                        if (hlist.Safe().Any())
                        {
                            foreach (AdTagsDisplay col_t in hlist)
                            {
                                if (col_t.ad_type.ToLowerInvariant().Equals("headerscript"))
                                {
                                    divtag = col_t;
                                    SetupHeaderAd(divtag.adtagDFP, headerscript, divtag.id,howscript,divtag.ad_type);                                    
                                }

                                if (col_t.ad_type.ToLowerInvariant().Equals("adpos_top"))
                                {
                                    SetupAd(col_t, adpos_top, col_t.id);
                                    adpos_top.AdId = col_t.id;
                                }
                            }
                        }

                        if(website.website_type.ToLowerInvariant() == "magazinepremium")
                        {
                            reverseClass = "reverse";
                        }
                        
                        // Setup Menus
                        var menuService = new MenuService();

                        // The main navigation gets the show's main menu item on every site type
                        // before the type-specific submenus are set.
                        SetupMainmenuitem(OnlineExclusiveShow.main_menu_item, MainNavigationControl);
                        if (website.website_type.ToLowerInvariant() == "network")
                        {
                            // On network sites the submenu comes from the menu related to the
                            // show. When no such menu exists, the submenu is not set up and the
                            // network page header stays hidden.
                            Menu thePage = showController.GetRelatedSubMenu(OnlineExclusiveShow.ID);
                            if (thePage != null)
                            {
                                SetupSubmenu(thePage, SubMenuControl, null);
                                SubMenuControl.MainActive = "the show";

                                SubMenuControl.show = OnlineExclusiveShow;
                                SubMenuControl.StoryID_To_Use = OnlineExclusiveShow.ID;

                                MainNavigationControl.MainActive = "Shows";
                                PageHeader_Network.Visible = true;
                            }
                        }
                        else
                        {
                            if (OnlineExclusiveShow.sub_menu != null)
                            {
                                // The breadcrumb shows the items MenuService returns for the sub
                                // menu, with the sub menu's headline as the active entry.
                                OnlineExclusiveShow.sub_menu.child_menu_items = db.GetRelated(MenuItems.Category, OnlineExclusiveShow.sub_menu.id, -1).ToMenuItemss();
                                List<MenuItems> item = menuService.GetMenuItemsListRelatedToContent(OnlineExclusiveShow.sub_menu.id, -1);
                                SubMenuBreadcrumbControl.SubActive = OnlineExclusiveShow.sub_menu.display_name_headline;
                                SubMenuBreadcrumbControl.SubMenuItems = OnlineExclusiveShow.sub_menu.child_menu_items = item;

                                if (website.website_type.ToLowerInvariant() == "magazine")
                                {
                                    // Magazine sites also get a tertiary menu. It is loaded from
                                    // the show's main menu item, and its children are the items of
                                    // the related Menu, when one exists.
                                    Menu thirdmenu = db.Get(OnlineExclusiveShow.main_menu_item.id).ToMenu();
                                    Menu t3 = db.GetRelated(Menu.Category, thirdmenu.id, -1).ToMenu();
                                    if (t3 != null) thirdmenu.child_menu_items = menuService.GetMenuItemsListRelatedToContent(t3.id, -1);
                                    SubMenuBreadcrumbControl.TertiaryMenu = thirdmenu;
                                }
                                
                            }
                            if (OnlineExclusiveShow.tertiary_menu != null)
                            {
                                //Mag Landing Pages
                                OnlineExclusiveShow.tertiary_menu.child_menu_items = db.GetRelated(MenuItems.Category, OnlineExclusiveShow.tertiary_menu.id, -1).
                                    ToMenuItemss();
                                List<MenuItems> items = menuService.GetMenuItemsListRelatedToContent(OnlineExclusiveShow.tertiary_menu.id, -1);
                                // Magazine sites mark "The Show" as active at both levels. Other
                                // sites mark the show title as the active sub entry.
                                if (website.website_type.ToLowerInvariant() == "magazine")
                                {
                                    TertiaryMenuControl.SubActive = "The Show";
                                    TertiaryMenuControl.TertActive = "The Show";
                                }
                                else
                                    TertiaryMenuControl.SubActive = OnlineExclusiveShow.Title;



                                TertiaryMenuControl.MenuItems = OnlineExclusiveShow.tertiary_menu.child_menu_items = items;
                            }

                            if (OnlineExclusiveShow.fourth_menu != null)
                            {
                                var fourItems = menuService.GetMenuItemsListRelatedToContent(OnlineExclusiveShow.fourth_menu.id, -1);
                            }
                        }




                        // Add meta tag details
                        if (OnlineExclusiveShow.Keywords.IsSet())
                            metaTags.Keywords = OnlineExclusiveShow.Keywords;
                        // The template points at the query-string form of this page, while the
                        // canonical URL keeps the path and query of the current request on the
                        // website's host.
                        metaTags.Template = "/onlineexclusive.aspx?show-id={0}".Plug(showID);
                        metaTags.CanonicalURL = http_or_https + "://{0}{1}".Plug(website.url, Request.Url.PathAndQuery);
                        metaTags.URL = metaTags.CanonicalURL;
                        metaTags.Description = OnlineExclusiveShow.MetaDescription;
                        // The teaser is left out when it matches the meta description, ignoring
                        // case, so the same text is not emitted twice.
                        metaTags.Teaser = OnlineExclusiveShow.Teaser.ToLowerInvariant() == OnlineExclusiveShow.MetaDescription.ToLowerInvariant() ? "" : OnlineExclusiveShow.Teaser;
                        metaTags.Title = OnlineExclusiveShow.Title;
                        PageTitle = metaTags.Title;
                        metaTags.PhotoURL = OnlineExclusiveShow.DetailHeroImageUrl;
                        metaTags.StartPublishDate = OnlineExclusiveShow.StartPublishDate.ToString();

                        // set page's meta data
                        var id = (OnlineExclusiveShow.genre_list != null && OnlineExclusiveShow.genre_list.Count > 0 ? OnlineExclusiveShow.genre_list[0].display_name_headline : "");
                        if (id.IsSet()) metaTags.Category = id;

                        var subId = (OnlineExclusiveShow.subgenre_list != null && OnlineExclusiveShow.subgenre_list.Count > 0 ? OnlineExclusiveShow.subgenre_list[0].display_name_headline : "");
                        if (subId.IsSet()) metaTags.SubCategory = subId;

                        ((dynamic)Master).SiteMetaTags = metaTags;
                    }

                    // Magazine Background
                    if (website.website_type.ToLowerInvariant() == "magazine")
                    {
                        // On magazine sites the global magazine footer, when present, is switched
                        // to show the other-magazine, special-interest and issue promos.
                        Controls.FooterMagazineGlobal foot_mag = (Controls.FooterMagazineGlobal)Extensions.FindControlInControl("FooterMagazineGlobal", this.Page);
                        if (foot_mag != null)
                        {
                            foot_mag.ShowOtherMagazines = true;
                            foot_mag.ShowSpecialInterestMagazines = true;
                            foot_mag.ShowMagIssuePromo = true;
                        }
                    }
                    //remove the unnecessary element for Network

                    if (website.website_type.ToLowerInvariant() == "network")
                    {
                        // On network sites the sticky footer inside the footer navigation is
                        // hidden, when both controls are found.
                        Controls.Footer foot = (Controls.Footer)Extensions.FindControlInControl("FooterNavigation", this.Page);
                        if (foot != null)
                        {
                            System.Web.UI.Control stickyFooter = Extensions.FindControlInControl("stickyfooternet", foot);
                            if (stickyFooter != null)
                            {
                                stickyFooter.Visible = false;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any failure is logged with its message and then thrown again, so the request
                    // still fails.
                    log.Exception(ex, ex.Message);
                    throw ex;
                }
            }
        }

        #region Repeater Events

        // for Magazine and generic

        protected void videoRepeater_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            // Renders one item of the generic video list into its VideoHTML literal. Episodes
            // whose air date is now or later get an upcoming block; aired ones get a linked card
            // with a hover panel.
            var html = "";
            var data = (Video)e.Item.DataItem;
            var rowcnt = e.Item.ItemIndex;
            var allrowcount = data.total_row_count;

            // Example: an episode airing later gets "NEXT - Episode 5", its encoded title, and
            // "Coming" followed by the weekday, month name and day.
            if (data.first_air_date >= DateTime.Now)
            {
                html = @"<div class='content new-episode' >
                                    <p><span class='highlight'>NEXT</span> - Episode {1}</p>
                                    <h3>{0}</h3>
                                    <p>Coming {2}</p>
                            </div><!-- .content new-episode -->".Plug(HttpUtility.HtmlEncode(data.display_name_headline), data.episode_number, data.first_air_date.ToString("dddd, MMMM d"));
                ((Literal)e.Item.FindControl("VideoHTML")).Text = html;
            }
            else
            {
                // The headline is HTML-encoded. The thumbnail URL and the link are inserted as
                // they are.
                html = @"
                        <div class='content'>                
                            <a href='{1}' class='article-link video'>
                            <img class='lazy feat-img-sm feat-img-sm' data-src='{0}' alt='{2}' /></a>
                            <div class=""article-content"">                
                                <span class='gray'>S{4} E{5}</span>
                                <h3><a href='{1}' onclick=""_gaq.push(['_trackEvent', 'video-listing-click', 'video-show-page', this.href]);"" >
                                {2}
                                </a></h3>
                            </div>
                        </div>
                        <div class=""article-hover"" aria-hidden=""true""><!--  Premium Update: For non-premium videos we will still pull in a hover state -->
                            <div class=""hover-free"">
                                <div class=""hover-top"">
                                    <a href=""{1}"" class=""video""><span class=""sr-only"">Play</span><span class=""icon-play-video""></span></a>
                                </div>
                            </div>
                            <span class='gray'>S{4} E{5}</span>
                            <h3><a href='{1}'> {2}</a></h3>
                            <p>{3}</p>
                        </div>".Plug(data.thumbnail_image_url,
                    "/onlineexclusive/{0}/videos/{1}/{2}/{3}".Plug(OnlineExclusiveShow.FriendlyUrl, OnlineExclusiveShow.ID, helper.CleanUpFriendlyURL(data.friendly_url, data.display_name_headline), data.id),
                    HttpUtility.HtmlEncode(data.display_name_headline),
                    (data.teaser.Length > 110 ? HttpUtility.HtmlEncode(data.teaser.Substring(0, 110).StripCuteEditor()) + "..." : (HttpUtility.HtmlEncode(data.teaser).StripCuteEditor())),
                    data.season_number,
                    data.episode_number);

                ((Literal)e.Item.FindControl("VideoHTML")).Text = html;
            }
        }


        // for premium magazines

        protected void videoRepeaterPremium_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            // Renders one premium card into PremiumVideoHTML, linked through the
            // onlineexclusivepremium route. The card may be followed by a spacer column and an ad
            // column.
            var html = "";
            var data = (Video)e.Item.DataItem;
            var rowcnt = e.Item.ItemIndex;
            var allrowcount = data.total_row_count;

            // The season and episode label is shown only for videos with an episode number above
            // 0.
            var seasonepesideinfo = @"<div class='highlight'>S{0} Episode {1}</div>".Plug(data.season_number, data.episode_number);

            html = @"
                    <div class='col-xs-6 col-sm-3'>
                        <a href='/onlineexclusivepremium/{0}/videos/{1}/{7}/{2}' class='item-link watch-now' aria-label='article'>
                            <figure>
                                <span><img src='{3}' width='628' height='418' alt='{6}' /></span>
                                <figcaption>
                                    <h3>{5}{4}</h3>
                                </figcaption>
                            </figure>
                        </a>
                        <div class='list-cta' aria-label='video link list'>
                            <a href='/onlineexclusivepremium/{0}/videos/{1}/{7}/{2}' class='watch-now'><span aria-hidden='true' class='icon-arrow-right'></span> Watch Now</a>
                            <a href='' class='add-to-list' data-id='' data-type='video'><span aria-hidden='true' class='icon-close'></span> Add to Watchlist</a>
                        </div>
                    </div>
                    ".Plug(OnlineExclusiveShow.FriendlyUrl,
                           OnlineExclusiveShow.ID,
                           data.id,
                           data.large_thumbnail_image_url,
                           HttpUtility.HtmlEncode(data.display_name_headline),
                           (data.episode_number > 0 ? seasonepesideinfo : ""),
                           (data.teaser.Length > 110 ? HttpUtility.HtmlEncode(data.teaser.Substring(0, 110).StripCuteEditor()) + "..." : (HttpUtility.HtmlEncode(data.teaser).StripCuteEditor())),
                           helper.CleanUpFriendlyURL(data.friendly_url, data.display_name_headline)
                           );
            // When the list holds fewer than three videos, the last card gets a blank column after
            // it. Example: with 2 videos, index 1 gets the spacer.
            if (allrowcount < 3 && rowcnt == allrowcount - 1)
            {
                html += @"
                <div class='col-xs-6 col-sm-3'>&nbsp;</div>";
            }


            // An ad column follows the third card (index 2) and also the last card. Example: with
            // 5 videos, indexes 2 and 4 get one; with 3 videos, index 2 meets both tests but gets
            // a single ad.
            if (rowcnt == 2 || rowcnt == allrowcount - 1)
            {
                var adhtml = @"
                <div class='col-xs-6 col-sm-3'>
                    <!-- AdTagDisplay ID = hardcoded   AdPosition = adpos_rightB-->
                    <div class='ad-label padding-top margin-top'>Advertisement</div>
                    <div id='adpos_rightB'>
                        <script>
                            googletag.cmd.push(function() {googletag.display('adpos_rightB');});
                        </script>
                    </div>
                </div>";
                html += adhtml;
            }
            ((Literal)e.Item.FindControl("PremiumVideoHTML")).Text = html;
        }

        /// <summary>
        /// Renders one item of the network list. Upcoming episodes use the same NEXT block and are
        /// written to the VideoHTML literal; aired episodes become a grid card written to
        /// NetworkVideoHTML.
        /// </summary>
        protected void videoRepeaterNetwork_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            var html = "";
            var data = (Video)e.Item.DataItem;

            if (data.first_air_date >= DateTime.Now)
            {
                html = @"<div class='content new-episode' >
                                    <p><span class='highlight'>NEXT</span> - Episode {1}</p>
                                    <h3>{0}</h3>
                                    <p>Coming {2}</p>
                            </div><!-- .content new-episode -->".Plug(HttpUtility.HtmlEncode(data.display_name_headline), data.episode_number, data.first_air_date.ToString("dddd, MMMM d"));
                ((Literal)e.Item.FindControl("VideoHTML")).Text = html;
            }
            else
            {
                // The S/E label is added only when episode_number is above 0, and appears both in
                // the image overlay and under the card.
                var info = @"<span class='epi-label'>S{0} E{1}</span><br />".Plug(data.season_number, data.episode_number);

                // Uses the same 110-character cut as the other lists, with "..." added after
                // encoding.
                var teaser = data.teaser.Length > 110 ? HttpUtility.HtmlEncode(data.teaser.Substring(0, 110).StripCuteEditor()) + "..." :
                                (HttpUtility.HtmlEncode(data.teaser).StripCuteEditor());

                html = @"
                            <div class='grid-item online-orig'>
                                <div class='lazy feat-img-sm' data-src='{3}'>
                                    <a href='/onlineexclusive/{0}/videos/{1}/{7}/{2}' class='article-link has-info'>
                                        {5}
                                        <h5>{4}</h5>
                                        <p class='clamp-me' data-lines='2'>{6}</p>
                                    </a>
                                </div>
                                <div class='content'>
                                    {5}
                                    <h3><a href='/onlineexclusive/{0}/videos/{1}/{7}/{2}'>{4}</a></h3>
                                </div>
                            </div>".Plug(OnlineExclusiveShow.FriendlyUrl,
                        OnlineExclusiveShow.ID,
                        data.id,
                        data.large_thumbnail_image_url,
                        HttpUtility.HtmlEncode(data.display_name_headline),
                        (data.episode_number > 0 ? info : ""),
                        teaser,
                        helper.CleanUpFriendlyURL(data.friendly_url, data.display_name_headline));

                ((Literal)e.Item.FindControl("NetworkVideoHTML")).Text = html;
            }
        }

        #endregion

    }
}
