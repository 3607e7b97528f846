/*
 * Builds the episode listing page for one show, with a season picker, episode cards and inline ad
 * slots. Page_Init reads the show and season from route data or the query string, loads the show
 * through a short-lived cache, and picks one of two paths. The premium path is used when the show
 * ID equals the site's first premium series ID; every other show reads its seasons and episodes
 * through stored procedures. Both paths call createSeasonDDL to render the season select and
 * settle which season to show, set videoListCount and usePremiumLayout, and then bind
 * videoRepeater. videoRepeater_ItemDataBound reads those fields to render each card. After
 * binding, Page_Init sets up ads, menus, meta tags and the footer.
 */
using Google.Apis.Services;
using SyroVia.Controls;
using SyroVia.Web;

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using Elsavel;
using Elsavel.Data;

using Menu = Elsavel.Data.Menu;

namespace SyroVia
{
    public partial class ShowEpisodeListing : BasePage
    {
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
        protected string seasonNumber;
        protected int showID;
        protected int start;
        protected int take;
        protected int page;
        protected int seasonParam;
        protected int seriesID;
        public string extra_content_css;
        public SubGenre subGenreItem;
        public string promoImg;
        public string promoMarkerText;
        public string promoLinkText;
        public string promoPageTitle;
        public string promoSeason;
        public string promoLinkToItem;
        protected Helper helper = new Helper();
        public string friendurl;
        /// <summary>
        /// Suffixes for inline ad slot IDs. Its length caps a page at nine inline slots, because
        /// VideoSetCnt indexes into it.
        /// </summary>
        protected string[] alpha = new string[] { "1", "2", "3", "4", "5", "6", "7", "8", "9" };
        /// <summary>
        /// Count of inline ad slots emitted so far during binding. It picks the next suffix from
        /// alpha and stops new slots once it reaches alpha.Length.
        /// </summary>
        protected int VideoSetCnt;
        public bool videoCountDivisByThree = false;
        /// <summary>
        /// Number of items bound to the repeater, set just before DataBind. ItemDataBound uses it
        /// so no ad follows the last card.
        /// </summary>
        public int videoListCount = 0;
        public string showTitle = "";
        /// <summary>
        /// Id of the site's first premium series, or 0 when the site has none. Page_Init compares
        /// it with showID to choose the premium layout.
        /// </summary>
        public int websitePremiumSeriesID = 0;
        /// <summary>
        /// Decides whether ItemDataBound casts each DataItem to PremiumEpisode or to Video, so it
        /// must match the list bound to the repeater.
        /// </summary>
        public bool usePremiumLayout = false;
        public string secureContentClass = "";

        public Menu subNav { get; set; }
        public int pagerPageCount { get; set; }
        public int pagerCurrentPage { get; set; }

        public MagazineHomePage magazineHomepage { get; set; }
        public NetworkHomePage networkHomepage { get; set; }
        /// <summary>
        /// The show loaded for showID. When it is null, the listing, ads, menus and meta tags are
        /// all skipped.
        /// </summary>
        public Show OnlineExclusiveShow { get; set; }

        // premium series services
        private PremiumSeriesController premiumSeriesController { get; set; }
        private PremiumEpisodeController premiumEpisodeController { get; set; }
        private List<PremiumEpisode> premiumEpisodesAll { get; set; }
        private List<PremiumEpisode> premiumEpisodesSeasonOne { get; set; }
        private PremiumEpisode premiumEpisode { get; set; }

        protected void Page_Init(object sender, EventArgs e)
        {
            // Setup runs only on the first request, not on postbacks.
            if (!IsPostBack)
            {
                base.OnLoad(e);

                // The route value is tried first, then query "id", then query "show-id". An ID of
                // 0 counts as absent at each step.
                showID = this.Page.RouteData.Values["id"].ToInt(0);
                seasonParam = this.Page.RouteData.Values["season"].ToInt(0);
                if (showID == 0) showID = Request.QueryString["id"].ToInt(0);
                if (showID == 0) showID = Request.QueryString["show-id"].ToInt(0);
                if (seasonParam == 0) seasonParam = Request.QueryString["season"].ToInt(0);
                // Response.Redirect with only a URL ends the current response, so nothing below
                // runs without a show ID.
                if (showID == 0) Response.Redirect("/default.aspx");

                // Passed as @take and @page to the non-premium episode procedure.
                take = 99;
                page = 1;

                // The season is also kept as its raw string, route value first and query string
                // second. The cache keys use this string, while the listing itself uses the int
                // seasonParam.
                try
                { if (this.Page.RouteData.Values["season"] != null) seasonNumber = this.Page.RouteData.Values["season"].ToString(); }
                catch {; }
                finally { if (seasonNumber == null || seasonNumber == "") seasonNumber = Request.QueryString["season"]; }

                // Marks the response as publicly cacheable for cacheSeconds, a value set outside
                // this class.
                Response.Cache.SetExpires(DateTime.Now.AddSeconds(cacheSeconds));
                Response.Cache.SetCacheability(HttpCacheability.Public);
                Response.Cache.SetValidUntilExpires(true);

                int vid = Request.QueryString["vid"].ToInt(0) == 0 ? 0 : Request.QueryString["vid"].ToInt(0);

                // set our parents
                MainNavigationControl.StoryID_To_Use = showID;

                ShowsController showController = new ShowsController();

                string cacheKey_ = "";
                try
                {
                    // retrieve the object
                    if (showID > 0)
                    {
                        // The key combines the base cacheKey, the show ID and the raw season text.
                        // For example, show 42 with season "3" gives cacheKey + "/show/42/3", so
                        // each season URL caches its own copy of the show.
                        cacheKey_ = cacheKey + "/show/{0}/{1}".Plug(showID.ToString(), seasonNumber);
                        OnlineExclusiveShow = (Show)cache.Get(cacheKey_);

                        if (OnlineExclusiveShow == null)
                        {
                            OnlineExclusiveShow = showController.GetByID(showID, websiteID);
                            // A show fetched on a miss stays cached for 30 seconds.
                            cache.Set(cacheKey_, OnlineExclusiveShow, DateTime.UtcNow.AddSeconds(30));
                        }
                    }

                    // Only the first entry in premium_series is considered.
                    if (website.premium_series.Count > 0) websitePremiumSeriesID = website.premium_series[0].Id;

                    if (websitePremiumSeriesID == showID && OnlineExclusiveShow != null)
                    {
                        usePremiumLayout = true;
                        secureContentClass = "has-secure-content";

                        premiumSeriesController = new PremiumSeriesController();

                        // Check our show level series override first, if not set, check our magazine level premium series
                        int seriesID = OnlineExclusiveShow.PremiumSeriesId > 0 ? OnlineExclusiveShow.PremiumSeriesId : SiteSeriesID > 0 ? SiteSeriesID : 0;

                        // When neither the show nor the site supplies a series ID, no episodes are
                        // loaded. The repeater then stays empty and panel_not_found stays hidden.
                        if (seriesID > 0)
                        {
                            // Starts from the requested season. 0 means none was requested, and
                            // createSeasonDDL replaces it with the last season listed.
                            int displaySeason = seasonParam;
                            List <int> premiumSeriesSeasons = premiumSeriesController.GetPremiumSeriesSeasons(seriesID);
                            // create our season dropdownlist
                            displaySeason = createSeasonDDL(displaySeason, premiumSeriesSeasons);

                            premiumEpisodeController = new PremiumEpisodeController();

                            // retrieve our season episodes
                            premiumEpisodesAll = premiumEpisodeController.GetPremiumEpisodesBySeries(seriesID);
                            // Only the chosen season's episodes are bound to the repeater.
                            premiumEpisodesSeasonOne = premiumEpisodeController.GetPremiumEpisodesBySeasonAndSeries(seriesID, displaySeason);

                            // check if we have a "failed" API result & then set our repeater data source
                            if (premiumEpisodesSeasonOne.Count() > 0)
                            {
                                PremiumEpisode pe = premiumEpisodesSeasonOne.First();

                                // Only the first item is checked, and the comparison ignores case.
                                // An empty list binds nothing and leaves the not-found panel
                                // hidden.
                                if (pe.Title.ToLower() != "failed")
                                { 
                                    // The heading uses the premium series title here, not the
                                    // show's own title.
                                    showTitle = website.premium_series[0].Title;
                                    videoListCount = premiumEpisodesSeasonOne.Count();
                                    videoRepeater.DataSource = premiumEpisodesSeasonOne;
                                    videoRepeater.DataBind();
                                }
                                else
                                {
                                    panel_not_found.Visible = true;
                                }
                            }
                        }

                        Menu subNav = website.main_menu;
                    }
                    else if(websitePremiumSeriesID != showID && OnlineExclusiveShow != null)
                    {
                        // Get the Seasons and Episodes
                        int displaySeason = seasonParam;
                        // Seasons come from the first column of each row returned by
                        // get_show_seasons. The query depends on whether the show is an online
                        // exclusive.
                        List<int> seasonListItems = new List<int>();
                        
                        DataTable seasonListTable = db.Sproc("get_show_seasons")
                                                      .Parameter("@showid", showID)
                                                      .Parameter("@isExclusive", OnlineExclusiveShow.Is_Online_Exclusive).GetTable();

                        foreach (DataRow row in seasonListTable.Rows)
                        {
                            seasonListItems.Add(row[0].ToInt(0));
                        }

                        // create our season dropdownlist
                        displaySeason = createSeasonDDL(displaySeason, seasonListItems);


                        // The episode cache key adds the raw season text to the show key. A cached
                        // list that is empty is treated as a miss and fetched again.
                        string cacheKey_episodes = cacheKey_ + "videos/season" + seasonNumber;
                        List<Video> episodesList = (List<Video>)cache.Get(cacheKey_episodes);
                        if (episodesList == null || episodesList.Count == 0)
                        {
                            // Fetched by displaySeason. When no season was requested, the key ends
                            // in "season" while the query uses the last listed season.
                            episodesList = db.Sproc("get_video_related_to_show")
                                        .Parameter("@showid", showID)
                                        .Parameter("@take", take)
                                        .Parameter("@page", page)
                                        .Parameter("@season", displaySeason.ToString())
                                        .GetTable().ToVideosPremiumFilter();
                        }

                        // Unlike the premium path, an empty or missing list shows the not-found
                        // panel.
                        if (episodesList != null && episodesList.Count > 0)
                        {
                            // check if we have a "failed" API result & then set our repeater data source
                            Video v = episodesList.First();

                            if (v.cms_name.ToLower() != "failed")
                            { 
                                showTitle = OnlineExclusiveShow.Title;
                                videoListCount = episodesList.Count();
                                videoRepeater.DataSource = episodesList;
                                videoRepeater.DataBind();
                            }
                            else
                            {
                                panel_not_found.Visible = true;
                            }
                        }
                        else
                        {
                            panel_not_found.Visible = true;
                        }

                        Menu subNav = website.main_menu;
                    }

                    // Every step below dereferences the show, so the whole block needs it loaded.
                    if(OnlineExclusiveShow != null)
                    {
                        // Master is typed dynamic, so these property names are resolved at run
                        // time against whichever master page is in use.
                        Master.MainNavMenu = website.main_menu;
                        Master.FooterNavMenu = website.footer_menu;


                        // Get our "top" position ad set.
                        AdTagsDisplay adTag = new AdTagsDisplay();
                        string baseAdTag = "";

                        // The show's script is passed along as the base tag to the header ad
                        // setup.
                        if (OnlineExclusiveShow.Javascript != "")
                        {
                            baseAdTag = OnlineExclusiveShow.Javascript;
                        }
                        else
                        {
                            baseAdTag = "";
                        }

                        // The show's own ad tags replace the site defaults entirely whenever it
                        // has at least one.
                        List<AdTagsDisplay> adListToUse = OnlineExclusiveShow.ad_tag_list.Count > 0 ? OnlineExclusiveShow.ad_tag_list : website.ad_tag_display_defaults;

                        if (adListToUse.Safe().Any())
                        {
                            foreach (AdTagsDisplay ad in adListToUse)
                            {
                                // Ad types are matched ignoring case. Every matching entry is
                                // applied in list order, so a later headerscript or adpos_top
                                // entry overwrites an earlier one.
                                if (ad.ad_type.ToLowerInvariant().Equals("headerscript"))
                                {
                                    adTag = ad;

                                    SetupHeaderAd(adTag.adtagDFP, headerscript, adTag.id, baseAdTag, adTag.ad_type);

                                }
                                if (ad.ad_type.ToLowerInvariant().Equals("adpos_top"))
                                {

                                    SetupAd(ad, adpos_top, ad.id);
                                    adpos_top.AdId = ad.id;

                                }
                            }
                        }

                        var menuService = new MenuService();

                        int watchid = 0;
                        foreach (var item in website.main_menu.ArrayOfMenuItems)
                        {
                            if (item.display_name_headline.ToLower() == "watch")
                            {
                                watchid = item.id;
                            }
                        }

                        // The children loaded from db are replaced two lines later by the menu
                        // service's list. That list is also the one handed to the breadcrumb, with
                        // "<Title> Episodes" marked as active.
                        if (OnlineExclusiveShow.sub_menu != null)
                        {
                            OnlineExclusiveShow.sub_menu.child_menu_items = db.GetRelated(MenuItems.Category, OnlineExclusiveShow.sub_menu.id).ToMenuItemss();

                            List<MenuItems> mi = menuService.GetMenuItemsListRelatedToContent(OnlineExclusiveShow.sub_menu.id, -1);
                            SubMenuBreadcrumbControl.SubActive = OnlineExclusiveShow.Title + " Episodes";
                            OnlineExclusiveShow.sub_menu.child_menu_items = SubMenuBreadcrumbControl.SubMenuItems = mi;

                            // The tertiary menu is loaded from the show's main menu item. Its
                            // children come from the related menu only when one exists.
                            Menu tertiaryMenu = db.Get(OnlineExclusiveShow.main_menu_item.id).ToMenu();
                            Menu subtertiary = db.GetRelated(Menu.Category, tertiaryMenu.id).ToMenu();
                            if (subtertiary != null) tertiaryMenu.child_menu_items = menuService.GetMenuItemsListRelatedToContent(subtertiary.id, -1);

                            SubMenuBreadcrumbControl.TertiaryMenu = tertiaryMenu;
                        }

                        // Fills the tertiary menu control with the same two-step load, marking
                        // "Episodes" as active.
                        if (OnlineExclusiveShow.tertiary_menu != null)
                        {
                            OnlineExclusiveShow.tertiary_menu.child_menu_items = db.GetRelated(MenuItems.Category, OnlineExclusiveShow.tertiary_menu.id).ToMenuItemss();

                            List<MenuItems> mi = menuService.GetMenuItemsListRelatedToContent(OnlineExclusiveShow.tertiary_menu.id, -1);
                            TertiaryMenuControl.TertActive = "Episodes";
                            OnlineExclusiveShow.tertiary_menu.child_menu_items = TertiaryMenuControl.MenuItems = mi;
                        }

                        if (OnlineExclusiveShow.fourth_menu != null)
                        {
                            List<MenuItems> mi = menuService.GetMenuItemsListRelatedToContent(OnlineExclusiveShow.fourth_menu.id, -1);

                        }


                        if (OnlineExclusiveShow.Keywords.IsSet()) metaTags.Keywords = OnlineExclusiveShow.Keywords;

                        metaTags.Template = "/showepisodelisting.aspx?show-id={0}".Plug(showID);
                        // The canonical URL keeps the full path and query string, so each season
                        // URL is its own canonical page.
                        metaTags.CanonicalURL = http_or_https + "://{0}{1}".Plug(website.url, Request.Url.PathAndQuery);
                        metaTags.URL = metaTags.CanonicalURL;
                        metaTags.Description = OnlineExclusiveShow.MetaDescription;
                        // The teaser is left empty when it matches the meta description ignoring
                        // case. For example, "New Episodes" against "new episodes" gives "".
                        metaTags.Teaser = OnlineExclusiveShow.Teaser.ToLowerInvariant() == OnlineExclusiveShow.MetaDescription.ToLowerInvariant() ? "" : OnlineExclusiveShow.Teaser;
                        metaTags.Title = OnlineExclusiveShow.Title;
                        PageTitle = metaTags.Title;
                        metaTags.PhotoURL = OnlineExclusiveShow.DetailHeroImageUrl;
                        metaTags.StartPublishDate = OnlineExclusiveShow.StartPublishDate.ToString();
                        // Only the first genre and the first subgenre feed the category fields,
                        // and empty names leave the fields unset.
                        var categoryName = OnlineExclusiveShow.genre_list != null && OnlineExclusiveShow.genre_list.Count > 0 ? OnlineExclusiveShow.genre_list[0].display_name_headline : "";
                        if (categoryName.IsSet()) metaTags.Category = categoryName;
                        var subCategoryName = OnlineExclusiveShow.subgenre_list != null && OnlineExclusiveShow.subgenre_list.Count > 0 ? OnlineExclusiveShow.subgenre_list[0].display_name_headline : "";
                        if (subCategoryName.IsSet()) metaTags.SubCategory = subCategoryName;

                        Master.SiteMetaTags = metaTags;
                    }

                    // On magazine sites, the footer is switched to show other magazines,
                    // special-interest magazines and the issue promo.
                    if (website.website_type.ToLowerInvariant() == "magazine")
                    {
                        FooterMagazineGlobal mag = (FooterMagazineGlobal)Extensions.FindControlInControl("FooterMagazineGlobal", this.Page);
                        if (mag != null)
                        {
                            mag.ShowOtherMagazines = true;
                            mag.ShowSpecialInterestMagazines = true;
                            mag.ShowMagIssuePromo = true;
                        }
                    }

                    // On network sites, the sticky footer inside the footer navigation is hidden
                    // when both controls are found.
                    if (website.website_type.ToLowerInvariant() == "network")
                    {
                        Footer netfoot = (Footer)Extensions.FindControlInControl("FooterNavigation", this.Page);
                        if (netfoot != null)
                        {
                            Control sfn = Extensions.FindControlInControl("stickyfooternet", netfoot);
                            if (sfn != null)
                            {
                                sfn.Visible = false;
                            }
                        }
                    }

                }
                catch (Exception e3)
                {
                    // The exception is logged with its message and then thrown again, so the
                    // request still fails.
                    log.Exception(e3, e3.Message);

                    throw e3;
                }
            }
        }

        /// <summary>
        /// Writes the season select into EpisodeDDL and returns the season to list. Each option's
        /// value is the season's listing URL, and the option matching displaySeason is marked
        /// selected. For example, seasons [1, 2, 3] with displaySeason 0 returns 3 and selects
        /// "Season 3". An empty list returns the input unchanged inside an empty select. The method
        /// reads OnlineExclusiveShow, so callers must check it for null first, as both callers do.
        /// </summary>
        protected int createSeasonDDL(int displaySeason, List<int> seasonList)
        {
            // "Last" means the final element in the list's order, which is the order the caller's
            // data source returned.
            if (displaySeason == 0 && seasonList.Count() > 0) displaySeason = seasonList.Last();

            string options = "";
            foreach (int s in seasonList)
            {
                string option = "";

                if (s == displaySeason)
                {
                    option = "selected='selected'";
                }

                // The URL takes the form /showepisodelisting/<cleaned friendly
                // URL>/<showID>/<season>. It is built from the same show for every option.
                var seasonURL = "/showepisodelisting/{0}/{1}/{2}".Plug(helper.CleanUpFriendlyURL(OnlineExclusiveShow.FriendlyUrl, OnlineExclusiveShow.Title), showID, s.ToString());

                options += "<option value=\"{1}\" {2}>Season {0}</option>".Plug(s.ToString(), seasonURL, option);
            }

            string episodeSeasonDDL =
                @"<select name=""season"" id=""season-dropdown"" class=""has-redirect"" >
                                                    {0}
                                            </select>".Plug(options);

            EpisodeDDL.Text = episodeSeasonDDL;

            return displaySeason;
        }

        /// <summary>
        /// Renders one episode card into the item's VideoHTML literal, plus an inline ad slot after
        /// some cards. The counter is 1-based, so the first card is 1.
        /// </summary>
        protected void videoRepeater_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            string ad = "";
            int counter = e.Item.ItemIndex + 1;

            if (usePremiumLayout)
            {
                // This cast holds only because the premium path binds a PremiumEpisode list
                // whenever usePremiumLayout is true.
                PremiumEpisode video = (PremiumEpisode)e.Item.DataItem;

                // Episode links use the site's first premium series ID, not the show's own ID.
                var urlFriendlyVideoUrl = "/showepisode/{0}/videos/{1}/{2}/{3}".Plug(helper.CleanUpFriendlyURL(OnlineExclusiveShow.FriendlyUrl, OnlineExclusiveShow.Title), website.premium_series[0].Id, helper.CleanUpURL(video.Title), video.Id);

                // Title and description are HTML-encoded, and the description is cut to 110
                // characters before encoding, with "..." appended. Free episodes get a Free label,
                // "Watch Now" and target "self". Paid ones get the premium classes, "Subscribe
                // Now" and target "_blank". Placeholders 1 and 2 are filled but not used by the
                // markup.
                ad = @"
                    <div class='is-episode is-podcast row'>
                        <a href='{0}' class='overlay {11}' target='{12}'></a>
                        <div class='col-xs-12 col-md-4 media lazy {8}'>{9}<img src='{3}' /></div>
                        <div class='col-xs-12 col-md-8 content'>
                            <p>Season {7}  |  Episode {5}</p>
                            <h3 class='clamp-me' data-lines='2'>{4}</h3>
                            <p class=' clamp-me' data-lines='2'>{6}</p>
                            <p><a href='{0}' class='cta {11}'><span class='icon-arrow-right'></span>
                            <span class=""cta-text hide-anon"">Watch Now</span>
                            <span class=""cta-text hide-auth"">{10}</span>
                            </a></p>
                        </div>
                    </div>".Plug(
                                urlFriendlyVideoUrl,
                                video.Id,
                                video.Id,	                                /* 2 */
                                video.ThumbnailUrl,                         /* 3 */
                                HttpUtility.HtmlEncode(video.Title),        /* 4 */
                                video.EpisodeNumber,                        /* 5 */
                                video.Description.Length > 110
                                                    ? HttpUtility.HtmlEncode(video.Description.Substring(0, 110)).StripCuteEditor() + @"..."
                                                    : HttpUtility.HtmlEncode(video.Description).StripCuteEditor(),/* 6 */
                                video.SeasonNumber,                         /* 7 */
                                video.IsFree ? "" : "video is-premium",                                             /* 8 */
                                video.IsFree ? "<span class=\"free-label\">Free</span>" : "",                       /* 9 */
                                video.IsFree ? "Watch Now" : "Subscribe Now",                                       /* 10 AUTH CONTENT BUTTON TEXT */
                                video.IsFree ? "is-free" : "",                                                      /* 11 AUTH CONTENT BUTTON TARGET */
                                video.IsFree ? "self" : "_blank"                                                    /* 12 */
                    );
            }
            else
            {
                // The non-premium path binds Video items, so this cast matches it.
                Video video = (Video)e.Item.DataItem;

                // These links are built from the show's friendly URL and ID plus the video's
                // cleaned friendly URL and ID.
                var urlFriendlyVideoUrl = "/onlineexclusive/{0}/videos/{1}/{2}/{3}".Plug(OnlineExclusiveShow.FriendlyUrl, OnlineExclusiveShow.ID, helper.CleanUpFriendlyURL(video.friendly_url, video.display_name_headline), video.id);

                ad = @"
                        <div class='is-episode is-podcast row'>
                            <a href='{0}' class='overlay'></a>
                            <div class='col-xs-12 col-md-4 media lazy'><img src='{3}' /></div>
                            <div class='col-xs-12 col-md-8 content'>
                                <p>Season {7}  |  Episode {5}</p>
                                <h3 class='clamp-me' data-lines='2'>{4}</h3>
                                <p class=' clamp-me' data-lines='2'>{6}</p>
                                <p><a href='{0}' class='cta'><span class='icon-arrow-right'></span> Watch Now</a></p>
                            </div>
                        </div>".Plug(
                                     urlFriendlyVideoUrl,
                                     OnlineExclusiveShow.ID,
                                     video.id,	                                /* 2 */
                                     video.large_thumbnail_image_url,           /* 3 */
                                     HttpUtility.HtmlEncode(video.display_name_headline),             /* 4 */
                                     video.episode_number,                      /* 5 */
                                     video.teaser.Length > 110
                                                         ? HttpUtility.HtmlEncode(video.teaser.Substring(0, 110)).StripCuteEditor() + @"..."
                                                         : HttpUtility.HtmlEncode(video.teaser).StripCuteEditor(),/* 6 */
                                     video.season_number                        /* 7 */
                    );

            }


            // A slot goes after every third card except the last. With 7 cards, slots follow cards
            // 3 and 6; with 6 cards, only card 3, since 6 is not below 6.
            if (counter % 3 == 0 && counter < videoListCount)
            {
                if (VideoSetCnt < alpha.Length)
                {
                    var stringName = alpha[VideoSetCnt];
                    // Slot IDs run adpos_schedule_1 through adpos_schedule_9 in order, so each one
                    // on the page is distinct.
                    var uniqueAdPos = "adpos_schedule_" + stringName;

                    ad = ad + @"
                    <div class='center'>
                        <div class='advertisement-label has-ad'>Advertisement</div>
                        <div id='" + uniqueAdPos + @"' class='inline-ad'>
                            <script>
                                googletag.cmd.push(function() {googletag.display('" + uniqueAdPos + @"');});
                            </script> 
                        </div>
                    </div>";

                    VideoSetCnt++; // increment our ad counter
                }
            }

            // The item template must contain a Literal with ID VideoHTML, or this cast yields null
            // and the next line fails.
            Literal lit = (Literal)e.Item.FindControl("VideoHTML");
            lit.Text = ad;
        }
    }
}
