/*
 * Builds a listing page of recent videos whose layout and content depend on the site type.
 * Magazine sites get a card grid split around a featured-video block, with ad rails.
 * Magazinepremium sites get show-based cards. Premium sites with a series also get up to four
 * episode tiles from the latest season. Page_Init does all the work on first load: it resolves the
 * listing id, sets the page size, loads the listing page and videos through caches, and writes
 * HTML strings into Literal controls. It then sets up ads, menus, meta tags and which sections are
 * visible. CloseGrid and the repeater's item handler are called from that flow and read page
 * fields that Page_Init sets first, such as videoAllListingURL.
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
using SyroVia.Web;

namespace SyroVia {
    public class WatchAll : BasePage {

        public Pill pill { get; set; }
        public Elsavel.Data.Menu subNav { get; set; }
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
        /// Listing id taken from the route, or else from the id or listing-id query values; 0 means
        /// none was found, and then no listing page is fetched.
        /// </summary>
        protected int listingID;
        /// <summary>
        /// Number of videos fetched per request. Page_Init sets it per site type, and it also goes
        /// into the cache keys, the SQL paging and the grid-closing test in the card loop.
        /// </summary>
        protected int start;
        protected int take;
        /// <summary>
        /// 1-based page number read from the query string, defaulting to 1; it feeds the cache keys
        /// and the SQL OFFSET.
        /// </summary>
        protected int page;
        public string extra_content_css;
        public string newslettersignupurl { get; set; }
        public int pagerPageCount { get; set; }
        public int pagerCurrentPage { get; set; }
        public List<Promo> OnlineExclusivePromos { get; set; }
        /// <summary>
        /// Starts as an empty object rather than null, so the null check in Page_Init passes on
        /// this default when listingID is 0 and nothing is fetched.
        /// </summary>
        public Elsavel.Data.ListingPage listingPage = new Elsavel.Data.ListingPage();
        public MagazineHomePage magazineHomepage { get; set; }
        public string VideoSectionHeadline { get; set; }
        /// <summary>
        /// Copied from the magazine homepage's video_listing_url when that is non-empty. Its last
        /// path segment serves as a fallback listing page id, and CloseGrid links to it from the
        /// "See All Videos" button.
        /// </summary>
        public string videoAllListingURL { get; set; }
        /// <summary>
        /// Set from the featured video's first subgenre and possibly replaced by later cards, so
        /// whatever it holds last is the label shown in the featured block.
        /// </summary>
        public SubGenre subGenreItem;
        /// <summary>
        /// Controls from the page markup. Page_Init sets properties on several of them and switches
        /// whole sections on or off per site type.
        /// </summary>
        protected SyroVia.Controls.AdControl headerscript;
        protected SyroVia.Controls.MainNavigation MainNavigationControl;
        protected SyroVia.Controls.VideoPlayerTop VideoPlayerTop;
        protected HtmlGenericControl MagazineTopSection;
        protected SyroVia.Controls.AdControl adpos_top;
        protected SyroVia.Controls.PremiumDropDownMenuBreadcrumb PremiumBreadcrumb;
        protected SyroVia.Controls.TertiaryMenuControl TertiaryMenuControl;
        protected SyroVia.Controls.WarMode WarMode;
        protected SyroVia.Controls.PromoCarouselControl PromoCarouselControl;
        protected HtmlGenericControl NoVideos;
        protected Repeater MagazinePremiumVideoRepeater;
        protected Literal SeeAllButtonHTML;
        protected HtmlGenericControl MagazinePopularVideosSection;
        protected Literal PopularVidosHtml;
        protected HtmlGenericControl MagazinePremiumPopularVideosSection;
        protected Literal PopularPremiumVidosHtml;
        protected HtmlGenericControl MagazineAdBottomSection;
        protected HtmlGenericControl MagazinePremiumAdBottomSection;
        protected SyroVia.Controls.ShowListingControlPremium ShowListingControlPremium;
        protected SyroVia.Controls.VideoPlayerJSControl VideoPlayerJSControl;
        protected int filterSubGenre {
            get;
            set;
        }

        protected string filterLetter {
            get;
            set;
        }
        /// <summary>
        /// Builds cleaned-up URL segments and friendly video URLs for the HTML that Page_Init and
        /// the repeater handler generate.
        /// </summary>
        protected Elsavel.Helper helper = new Elsavel.Helper();
        private PremiumSeriesController premiumSeriesController { get; set; }
        private PremiumSeries premiumSeries { get; set; }
        private PremiumEpisodeController premiumEpisodeController { get; set; }
        private List<PremiumEpisode> premiumEpisodesAll { get; set; }
        /// <summary>
        /// Despite its name, this holds the episodes of the series' last listed season, which
        /// Page_Init picks because the page offers no season choice.
        /// </summary>
        private List<PremiumEpisode> premiumEpisodesSeasonOne { get; set; }
        private PremiumEpisode premiumEpisode { get; set; }
        /// <summary>
        /// Title of the first entry in website.premium_series, set only when the site is premium
        /// and has a series id.
        /// </summary>
        public string premiumSeriesTitle { get; set; }
        /// <summary>
        /// Does every step of building the page, in one pass: listing id, premium episodes, page
        /// size, caching headers, listing page, video HTML, dropdown, ads, menus, meta tags and
        /// section visibility. Later steps read fields set by earlier ones (take, listingPage,
        /// videoAllListingURL, subGenreItem), so the order should be kept.
        /// </summary>
        protected void Page_Init(object sender, EventArgs e) {
            // Nothing below runs on a postback, so none of these fields or controls are set by
            // this method then.
            if (!IsPostBack) {
                base.OnLoad(e);
                // Each fallback is tried only while the id is still 0: the route value comes
                // first, then ?id=, then ?listing-id=.
                listingID = Request.RequestContext.RouteData.Values["id"].ToInt();
                if (listingID == 0) listingID = Request.QueryString["id"].ToInt();
                if (listingID == 0) listingID = Request.QueryString["listing-id"].ToInt();

                if (SiteIsPremium) {
                    // The episode block needs both a premium site and a positive series id;
                    // otherwise the repeater is never bound and its section stays as the markup
                    // defines it.
                    if (SiteSeriesID > 0) {
                        int seriesID = SiteSeriesID;
                        int seasonOneID = 0;

                        premiumSeriesController = new PremiumSeriesController();
                        // For seasons [1, 2, 3] the last entry, 3, is chosen. With an empty list
                        // seasonOneID stays 0, and the episode query below is made with season 0.
                        List<int> seasons = premiumSeriesController.GetPremiumSeriesSeasons(seriesID);
                        //Pick the latest season, because in this page users can't pick a season
                        if (seasonOneID == 0 && seasons.Count() > 0) { seasonOneID = seasons.Last(); }
                        premiumSeries = premiumSeriesController.Get(seriesID);

                        premiumEpisodeController = new PremiumEpisodeController();
                        premiumEpisodesAll = premiumEpisodeController.GetPremiumEpisodesBySeries(seriesID);
                        // Only this latest-season list drives the repeater; premiumEpisodesAll is
                        // fetched for the whole series alongside it.
                        premiumEpisodesSeasonOne = premiumEpisodeController.GetPremiumEpisodesBySeasonAndSeries(seriesID, seasonOneID);

                        if (premiumEpisodesSeasonOne.Count > 0) {
                            // At most four episodes are bound, so the repeater's fourth-item check
                            // can add the "See All Episodes" button only when the season has four
                            // or more episodes.
                            MagazinePremiumVideoRepeater.DataSource = premiumEpisodesSeasonOne.Take(4);
                            MagazinePremiumVideoRepeater.DataBind();
                        } else {
                            // With no episodes in the chosen season, the repeater stays unbound
                            // and the "no videos" element is shown instead.
                            NoVideos.Visible = true;
                        }

                        // Indexes the first series entry directly, so a premium site with a series
                        // id is expected to have at least one entry in website.premium_series.
                        premiumSeriesTitle = website.premium_series[0].Title;
                    }
                }

                // Sets the page size from the site type. Magazine uses 19 videos and
                // magazinepremium 4, and any premium site is then forced back to 19, whatever its
                // type. listingPageTake is also overwritten here, so base-page code that reads it
                // later sees these values.
                take = listingPageTake;
                if (website.website_type.ToLowerInvariant() == "magazine") { take = 19; listingPageTake = 13; }
                if (website.website_type.ToLowerInvariant() == "magazinepremium") { take = 4; listingPageTake = 4; }

                if (SiteIsPremium) {
                    take = 19;
                    listingPageTake = 13;
                }

                // Output caching is set to expire cacheSeconds from now.
                // SetValidUntilExpires(true) keeps the cached copy in use until then, even when a
                // client sends cache-invalidating headers.
                Response.Cache.SetExpires(DateTime.Now.AddSeconds(cacheSeconds));
                Response.Cache.SetValidUntilExpires(true);
                page = Request.QueryString["page"].ToInt(1);
                type = Request.QueryString["type"].ToStringOrNull();
                // The ternary yields the same ToInt(0) value on both branches, so filterVideoID is
                // 0 when vid is absent or 0 and otherwise the given id, which later selects the
                // featured video.
                int filterVideoID = Request.QueryString["vid"].ToInt(0) == 0 ? 0 : Request.QueryString["vid"].ToInt(0);
                // The main navigation is told which listing is being shown, using the id resolved
                // above.
                MainNavigationControl.StoryID_To_Use = listingID;

                // The magazine homepage object is loaded through the page's cache helper. It
                // supplies the carousel data and the video_listing_url used for fallbacks and "See
                // All" links.
                magazineHomepage = this.GetMagazineHomePageFromCache(cacheKeyHomePage, website.magazine_homepage.id, website.id);
                PromoCarouselControl.magazineHomepage = magazineHomepage;
                // Premium sites get the carousel's alternate layout.
                PromoCarouselControl.useMagazinePremium2ndlayout = SiteIsPremium;

                // Any exception below is logged and then rethrown, so the request still fails, but
                // the error is recorded first.
                try {
                    if (listingID > 0) {
                        // The cache key varies by listing, page and take, so each page size and
                        // page number of a listing is cached separately. The same fixed id string
                        // is appended to the key and passed to the fetch.
                        string cacheListing = cacheKey + "/watchall/" + listingID.ToString() + "/" + page.ToString() + "/" + take.ToString() + "361646";
                        listingPage = this.GetListingPageFromCache(cacheListing, listingID, page, take, "361646", 0);
                    }
                    // A fetched page whose cms_name is "FAILED" is treated as a failed load:
                    // everything that depends on the listing is skipped, while the footer and
                    // visibility settings after this block still run.
                    if (listingPage != null && listingPage.cms_name != "FAILED") {

                        int adtagvideoid = 0;
                        if (magazineHomepage.video_listing_url != null && magazineHomepage.video_listing_url != "") {
                            videoAllListingURL = magazineHomepage.video_listing_url;
                        }
                        // Stays empty unless the listing type is "videos"; the loop over it
                        // produces every card after the featured one.
                        List<Elsavel.Data.Video> filteredVideos = new List<Elsavel.Data.Video>();
                        // Only listings whose type is "videos" (any letter case) build the video
                        // HTML and the genre dropdown.
                        if (listingPage.listing_type.ToLowerInvariant() == "videos") {
                            // Both keys include site, listing, page and take, so different pages
                            // and page sizes never share a cached video list or HTML.
                            string cacheVideo = "popularvideos/" + websiteID + "/" + listingID + "/" + page + "/" + take;
                            string cacheVideoHTML = "popularvideoshtml/" + websiteID + "/" + listingID + "/" + page + "/" + take;

                            // On a cache hit the stored list is used as it is, and neither the
                            // query nor the fallbacks below run.
                            var videos = (List<Elsavel.Data.Video>)cache.Get(cacheVideo);
                            if (videos == null) {
                                VideoController videoController = new VideoController();


                                //magazine premium website
                                string filterHomePageVideos = "361646";
                                // Magazinepremium sites query the stories table directly. Rows
                                // must be in category 202, belong to this site, have a nonzero
                                // intData1, have an intdata6 outside the exclusion list, be active
                                // and archived, and have a publish window that includes the
                                // current time. They are sorted newest first and paged with OFFSET
                                // and FETCH. For example, page 3 with take 4 skips 8 rows and
                                // returns the next 4.
                                if (website.website_type.ToLowerInvariant() == "magazinepremium") {
                                    string sqlHomePageVideos = $@"SELECT s.* FROM stories s
	    WHERE s.category=202
		and s.intData1 != 0
        and s.intdata6 not in ({filterHomePageVideos})
        and s.intdata2 = {websiteID}
        AND s.StartPublishDate <= GETDATE()
	    AND s.EndPublishDate >= GETDATE()
	    AND s.Active = 1
		AND s.Archived = 1

		ORDER BY 
			s.startpublishdate desc OFFSET (({page} - 1) * {take}) ROWS

		FETCH NEXT {take} ROWS ONLY;";
                                    var dt = db.Query(sqlHomePageVideos).GetTable();
                                    // videos is left null when the query returns no table or no
                                    // rows, which lets the listing page's own video_list take over
                                    // below.
                                    if (dt != null && dt.Rows.Count > 0) videos = dt.ToVideos();
                                } else {
                                    //Also exclude this video
                                    filterHomePageVideos = filterHomePageVideos + ",392217";
                                    videos = videoController.GetRecentVideos(website, take, 1, "", "", "", filterHomePageVideos);
                                }
                                // If the fetch gives nothing, the listing page's own video list is
                                // used. Whatever results is cached for cacheSecondsQuery seconds,
                                // measured in UTC.
                                if (videos == null) videos = listingPage.video_list;
                                cache.Set(cacheVideo, videos, DateTime.UtcNow.AddSeconds(cacheSecondsQuery));
                            }
                            string video_list_html = "";
                            if (videos != null && videos.Count > 0 && (video_list_html == null || video_list_html == "")) {

                                video_list_html = "";
                                string showHeadline = "";
                                string showURL = "";
                                Video cat = new Video();

                                // The featured video is the one named by ?vid= when given,
                                // otherwise the first in the list. In both cases the first list
                                // entry is dropped from the grid, so 19 fetched videos give 18
                                // cards.
                                if (filterVideoID != 0) {
                                    var videoController = new VideoController();
                                    cat = videoController.Get(filterVideoID);
                                    filteredVideos = videos.Skip(1).ToList();
                                } else {
                                    cat = videos[0];
                                    filteredVideos = videos.Skip(1).ToList();
                                }
                                var hFUrl = "";
                                int hLU = 0;
                                // Only magazine sites look up the featured video's genre and
                                // subgenre to set the featured block's label and its "more"
                                // button.
                                if (website.website_type.ToLowerInvariant() == "magazine") {
                                    var hchildren = db.GetRelated(Elsavel.Data.Genre.Category, cat.id, -1).ToGenres();
                                    // If the first related genre has no listing page attached, one
                                    // is loaded from the database so the check below can test it.
                                    if (hchildren != null && hchildren.Count() > 0 && hchildren[0].relatedListingPage == null) hchildren[0].relatedListingPage = db.GetRelated(ListingPage.Category, hchildren[0].id, -1).ToListingPage();
                                    hLU = 0;
                                    if (hchildren == null || hchildren.Count() == 0 || hchildren[0].relatedListingPage == null) {
                                        // Falls back to the last path segment of the "watch all"
                                        // URL. For example "/watchlisting/videos/345" gives "345",
                                        // which becomes the listing id 345.
                                        string theListingPageID = (videoAllListingURL != null && videoAllListingURL != "") ? videoAllListingURL.Substring(videoAllListingURL.LastIndexOf("/") + 1) : "";
                                        if (theListingPageID != null && theListingPageID != "") hLU = theListingPageID.ToInt(); else {
                                            // With neither a genre listing nor a "watch all" URL,
                                            // an HTML comment naming the video is recorded in the
                                            // headline text instead.
                                            showHeadline += "<!-- NO GENRE RELATED TO VIDEO ID: " + cat.id + " NAME: " + cat.display_name_headline + " -->";
                                            hFUrl = "";
                                        }
                                    } else {
                                        if (hchildren[0].relatedListingPage != null) hLU = hchildren[0].relatedListingPage.id;
                                    }

                                    // The featured video's subgenres are loaded for this site. The
                                    // first one becomes subGenreItem and its headline replaces
                                    // anything put in showHeadline above.
                                    cat.subgenre_list = db.GetRelatedItemsWithWebsite(SubGenre.Category, cat.id, cat.website, -1).ToSubGenres();
                                    if (cat.subgenre_list == null || cat.subgenre_list.Count < 1) {
                                        showHeadline += "<!-- NO SUBGENRE RELATED TO VIDEO ID: " + cat.id + " NAME: " + cat.display_name_headline + " -->";
                                        hFUrl = "";
                                    } else {
                                        subGenreItem = cat.subgenre_list[0];
                                        showHeadline = subGenreItem.display_name_headline;
                                    }
                                }
                                // subGenreItem may still be null here, because non-magazine sites
                                // and videos without a subgenre skip the lookup above. In that
                                // case id 0 is looked up.
                                var cat_list_page_list = db.GetRelatedItemsWithWebsite(ListingPage.Category, subGenreItem == null ? 0 : subGenreItem.id, websiteID, -1).ToListingPage();
                                if (cat_list_page_list != null) {
                                    subGenreItem.relatedListingPage = cat_list_page_list;

                                    // The "more" link becomes /listing/video/{cleaned subgenre
                                    // headline}/{listing page id}, with "-" used as the headline
                                    // when no subgenre is set.
                                    hFUrl = @"/listing/video/{0}/{1}".Plug(new object[] { helper.CleanUpFriendlyURL("", subGenreItem == null ? "-" : subGenreItem.display_name_headline), subGenreItem == null || subGenreItem.relatedListingPage == null ? 0 : subGenreItem.relatedListingPage.id });
                                    hLU = cat_list_page_list.id;
                                }

                                // showURL and showHeadline together feed the featured block's
                                // button, which is left out when both are empty.
                                showURL = hFUrl;

                                // Premium sites replace the subgenre button with a generic "More
                                // Videos" link to the "watch all" URL.
                                if(SiteIsPremium) {
                                    showHeadline = "More Videos";
                                    showURL = videoAllListingURL;
                                }

                                // Ad-tag lookup and video-player setup happen only on magazine
                                // sites.
                                if (website.website_type.ToLowerInvariant() == "magazine") {

                                    Elsavel.Helper hp = new Elsavel.Helper();
                                    // The ad tag is looked up in a fixed order: first the featured
                                    // video's own tag, then the listing page's tag if the video
                                    // has none. Each lookup passes an expiry of cacheSeconds from
                                    // now.
                                    string vURL = hp.getAdTagUrl(AdTagsVideo.Category, cat.id, DateTime.Now.AddSeconds(cacheSeconds));
                                    adtagvideoid = hp.getVideoAdTagID(AdTagsVideo.Category, cat.id, DateTime.Now.AddSeconds(cacheSeconds));
                                    //If there is no tag for the video, use the video tags for the listing page
                                    if (!vURL.IsSet()) {
                                        vURL = hp.getAdTagUrl(AdTagsVideo.Category, listingID, DateTime.Now.AddSeconds(cacheSeconds));
                                        adtagvideoid = hp.getVideoAdTagID(AdTagsVideo.Category, listingID, DateTime.Now.AddSeconds(cacheSeconds));
                                    }

                                    if (website.website_type.ToLowerInvariant() == "magazine") {
                                        // When no ad-tag video id has been found yet, the magazine
                                        // homepage's tag replaces both the URL and the id.
                                        if (adtagvideoid == 0) {
                                            vURL = hp.getAdTagUrl(AdTagsVideo.Category, website.magazine_homepage.id, DateTime.Now.AddSeconds(cacheSeconds));
                                            adtagvideoid = hp.getVideoAdTagID(AdTagsVideo.Category, website.magazine_homepage.id, DateTime.Now.AddSeconds(cacheSeconds));
                                        }
                                    }

                                    if (!vURL.IsSet() && website.website_type.ToLowerInvariant() == "magazinepremium") {
                                        vURL = hp.getAdTagUrl(AdTagsVideo.Category, website.magazine_homepage.id, DateTime.Now.AddSeconds(cacheSeconds));
                                        adtagvideoid = hp.getVideoAdTagID(AdTagsVideo.Category, website.magazine_homepage.id, DateTime.Now.AddSeconds(cacheSeconds));
                                    }
                                    if (!vURL.IsSet() && website.website_type.ToLowerInvariant() == "network") {
                                        vURL = hp.getAdTagUrl(AdTagsVideo.Category, website.network_homepage.id, DateTime.Now.AddSeconds(cacheSeconds));
                                        adtagvideoid = hp.getVideoAdTagID(AdTagsVideo.Category, website.network_homepage.id, DateTime.Now.AddSeconds(cacheSeconds));
                                    }
                                    if (!vURL.IsSet() && website.website_type.ToLowerInvariant() == "portal") {
                                        vURL = hp.getAdTagUrl(AdTagsVideo.Category, website.portal_homepage.id, DateTime.Now.AddSeconds(cacheSeconds));
                                        adtagvideoid = hp.getVideoAdTagID(AdTagsVideo.Category, website.portal_homepage.id, DateTime.Now.AddSeconds(cacheSeconds));
                                    }
                                    // Last resort: the site-level tag URL. Only the URL is updated
                                    // here, so adtagvideoid keeps any value found earlier,
                                    // including 0.
                                    if (!vURL.IsSet()) vURL = hp.getAdTagUrl(AdTagsVideo.Category, website.id, DateTime.Now.AddSeconds(cacheSeconds));

                                    // Every video uses the same page path for the player's
                                    // page-view value, because all of them are shown on this page.
                                    var vVideoPageURL = this.Page.AppRelativeVirtualPath; //same for every video as same page    

                                    // The player control is given the featured video and the media
                                    // analytics settings, and the master page is told through a
                                    // dynamic call that a player is present.
                                    VideoPlayerJSControl.videoId = cat.id;
                                    VideoPlayerJSControl.videoToPlay = cat;
                                    VideoPlayerJSControl.mediaAnalyticsBeacon = website.akamai_media_anlaytics_beacon;
                                    VideoPlayerJSControl.mediaAnalyticsPlayerId = SyroVia.Controls.AkamaiPlayerIdValue.VideoListing;
                                    dynamic dMaster = Master;
                                    dMaster.HasPlayer = true;
                                    // A tag URL that already carries a section custom parameter is
                                    // used as is. Otherwise the parameter for this page is
                                    // appended: for listing 57 the suffix is
                                    // "&cust_params=sect%3Dwatchall%2C57", the percent-encoded
                                    // form of sect=watchall,57.
                                    if (vURL.Contains("&cust_params=sect%3D")) {
                                        VideoPlayerJSControl.videoAds = vURL;
                                    } else {
                                        VideoPlayerJSControl.videoAds = vURL + @"&cust_params=sect%3Dwatchall%2C{0}".Plug(listingID);
                                    }
                                    VideoPlayerJSControl.pageView = vVideoPageURL;
                                    VideoPlayerJSControl.Visible = true;

                                    VideoPlayerJSControl.videoPlayer = website.vod_video_player;
                                    // Both player controls end up hidden. The featured video
                                    // reaches the page as the lazy iframe in the featured HTML
                                    // block further down.
                                    VideoPlayerJSControl.Visible = false;
                                    VideoPlayerTop.Visible = false;
                                }

                                string vURL1 = "";
                                // Counts the cards actually rendered, since skipped videos never
                                // increment it. It drives where sections open, where the featured
                                // block goes and where grids close.
                                int adsCount = 0;
                                string hFUrl1 = "";

                                // One controller is created for the whole loop, so magazinepremium
                                // sites can look up each card's show.
                                var showsController = new ShowsController();
                                foreach (Video video in filteredVideos) {
                                    string videoLinkHeadline = helper.CleanUpFriendlyURL(video.friendly_url, video.display_name_headline);
                                    int listPageID = 0;
                                    // Loads genres, subgenres and subgenre topics for each card
                                    // from the database on every render of uncached HTML. These
                                    // per-video queries are why the HTML also goes into the cache.
                                    video.genre_list = db.GetRelated(Genre.Category, video.id, -1).ToGenres();
                                    video.subgenre_list = db.GetRelatedItemsWithWebsite(SubGenre.Category, video.id, websiteID, -1).ToSubGenres();
                                    video.subgenretopic_list = db.GetRelatedItemsWithWebsite(SubGenreTopic.Category, video.id, websiteID, -1).ToSubGenreTopics();

                                    //Try to get the related subgenre topic to this video, if it fails use the subgenre. If they both fail use the magazine video homepage listing page

                                    if (video.subgenretopic_list != null && video.subgenretopic_list.Count > 0) {
                                        // Listing page choice for the card: the first topic's
                                        // listing page, else the first subgenre's. A video with a
                                        // topic but no subgenre and no topic listing page is
                                        // skipped, leaving an HTML comment behind.
                                        var topicListingPage = db.GetRelatedItemsWithWebsite(ListingPage.Category, video.subgenretopic_list[0].id, websiteID, -1).ToListingPage();
                                        if (topicListingPage != null) {
                                            listPageID = topicListingPage.id;
                                        } else if (video.subgenre_list != null && video.subgenre_list.Count > 0) {
                                            var cat_list_page_list2 = db.GetRelatedItemsWithWebsite(ListingPage.Category, video.subgenre_list[0].id, websiteID, -1).ToListingPage();
                                            if (cat_list_page_list2 != null) listPageID = cat_list_page_list2.id;
                                        } else {
                                            video_list_html += "<!-- NO SUBGENRE OR SUBGENRE TOPIC RELATED TO VIDEO ID: " + video.id + " NAME: " + video.display_name_headline + " -->";
                                            continue;
                                        }
                                    } else if (video.subgenre_list != null && video.subgenre_list.Count > 0) {
                                        // With no topic, the first subgenre's listing page is used
                                        // if one exists; when none exists, listPageID stays 0 and
                                        // the fallback below decides.
                                        var cat_list_page_list3 = db.GetRelatedItemsWithWebsite(ListingPage.Category, video.subgenre_list[0].id, websiteID, -1).ToListingPage();
                                        if (cat_list_page_list3 != null) {
                                            // subGenreItem is a page field, so it carries over to
                                            // later cards and the featured block. Each card shows
                                            // its own video's subgenre label.
                                            subGenreItem = video.subgenre_list[0];
                                            listPageID = cat_list_page_list3.id;
                                        }
                                    }
                                    // A card still without a listing page borrows the id from the
                                    // last segment of the "watch all" URL. It is skipped only when
                                    // the homepage has a listing URL but that segment is empty.
                                    // When the homepage has no listing URL, the card is rendered
                                    // with listing id 0.
                                    if (listPageID == 0) {

                                        if (magazineHomepage.video_listing_url != null && magazineHomepage.video_listing_url != "") {
                                            //use this as the default
                                            string theListingPageID = (videoAllListingURL != null && videoAllListingURL != "") ? videoAllListingURL.Substring(videoAllListingURL.LastIndexOf("/") + 1) : "";
                                            if (theListingPageID != null && theListingPageID != "") listPageID = theListingPageID.ToInt(); else {
                                                video_list_html += "<!-- NO SUBGENRE RELATED TO VIDEO ID: " + video.id + " NAME: " + video.display_name_headline + " -->";
                                                continue;
                                            }
                                        }
                                    }
                                    // Incremented before rendering, so the first rendered card
                                    // sees 1.
                                    adsCount = adsCount + 1;
                                    if (website.website_type.ToLowerInvariant() == "magazine") {


                                        // The first rendered card opens the top section, with its
                                        // "Recent Videos" heading and a grid row that cards 1 to 9
                                        // fill.
                                        if (adsCount == 1) {
                                            video_list_html += @"<section class='wrapper has-grid lastest-articles clearfix no-padding-bottom'>
                                                                        <div class='row flex-grid video-grid' id='grid-0001'>
                                                                            <div class='col-xs-12'>
                                                                                <h2>Recent Videos</h2>
                                                                            </div>
                                                                            <div class='col-xs-12 col-sm-8 col-md-9'>
                                                                                <div class='row video-grid'>";
                                        }

                                        // The tenth card first closes the top grid with the rightA
                                        // sidebar ad, then adds the featured-video section and
                                        // opens a second grid section. So cards 1 to 9 sit above
                                        // the featured video and card 10 onward below it.
                                        if (adsCount == 10) {
                                            // The featured link uses the featured video's headline
                                            // and id, with the listing page id resolved for the
                                            // current (tenth) card.
                                            vURL1 = @"/videodetail/{0}/{1}/{2}".Plug(new object[] { helper.CleanUpFriendlyURL(cat.friendly_url, cat.display_name_headline), listPageID, cat.id });

                                            video_list_html += @"</div> <!-- .row video-grid -->
                                                        </div><!-- END col-xs-12 col-sm-8 col-md-9 top 9 -->";
                                            video_list_html += @"<!-- Sidebar second -->
                                                                    <div class='col-xs-12 col-sm-4 col-md-3 is-sidebar'>
                                                                        <!--hardcoded AdTagDisplay   AdPosition = adpos_rightA-->
                                                                        <div class='is-fixed has-ad'>
                                                                            <div class='advertisement-label'>Advertisement</div>
                                                                            <div id='adpos_rightA'>
                                                                                <script>
                                                                                    googletag.cmd.push(function () { googletag.display('adpos_rightA'); });
                                                                                </script>
                                                                            </div>
                                                                        </div>
                                                                    </div> <!-- .sidebar -->
                                                        </div> <!-- .row flex-grid -->
                                                    </section> <!-- .wrapper has-grid lastest-articles no-padding-top clearfix -->
                                                                       <!--   FEATURED VIDEO  -->";
                                            // The button is dropped only when both headline and
                                            // URL are empty. If just one is empty, a button is
                                            // still rendered with an empty label or link.
                                            string vHom = @"<a href='{1}' class='btn'>{0}</a>";
                                            if (showHeadline == "" && showURL == "") {
                                                vHom = "";
                                            } else {
                                                vHom = vHom.Plug(new object[] { showHeadline, showURL });
                                            }

                                                    // Placeholder order matters. {0} is the hero image,
                                                    // {1} the video id in the iframe source, {2} the
                                                    // detail link, {3} and {4} the encoded headline and
                                                    // teaser, {5} the button, {6} the player id and {7}
                                                    // the ad-tag video id. {8} adds "&bypassads=false"
                                                    // only when that id is above 0, and {9} is the
                                                    // subgenre label.
                                                    video_list_html += Elsavel.StringExtensions.Plug(@"<!--   FEATURED VIDEO  -->
                                                    <!-- FEATURED VIDEO IN CODEBHIND printed after the first 9 -->
                                                    <section class='inline-video-feature'> 
                                                        <div class='wrapper'>
                                                            <h2 class='no-underline no-margin-bottom padding-top no-margin-top'>Featured Video</h2>                                                       
                                                            <div class='row padding-bottom'>
                                                                <div class='col-xs-12 col-sm-5'>
                                                                    <div class=""full-video"">
                                                                        <div class='frame-video hero-video popout-video auto-play play-twice'>
                                                                            <span class='close' style='display:none;'>&times;</span>
                                                                            <iframe class='lazy-frame video-check lazy' data-src='{0}'
                                                                                data-media-src='/video_iframev9.aspx?vid={1}&autoplay=true&video-player-id={6}&ad-tag-video-id={7}{8}'></iframe>
                                                                        </div>
                                                                    </div>
                                                                </div>
                                                                <div class='col-xs-12 col-sm-7'>
                                                                    <div class='article-content'>
                                                                        <strong class='gray'>{9}</strong>
                                                                        <h3><a href='{2}' onclick=""_gaq.push(['_trackEvent', 'article-listing-click', '', this.href]); "">{3}</a></h3>
                                                                        <div class='trim' data-lines= '4'>
                                                                            <p>{4}</p>
                                                                        </div>
                                                                           {5}
                                                                    </div> <!-- .article-content -->
                                                                </div> <!-- .col-xs-12 col-sm-7 -->
                                                           </div> <!-- .row padding-bottom -->
                                                        </div> <!-- .wrapper -->
                                                    </section>
                                            ", new object[] { cat.hero_image_url, cat.id, vURL1, System.Web.HttpUtility.HtmlEncode(cat.link_headline), System.Web.HttpUtility.HtmlEncode(cat.teaser.StripCuteEditor()), vHom, website.vod_video_player.id, adtagvideoid, adtagvideoid > 0 ? "&bypassads=false" : "", subGenreItem == null ? "" : subGenreItem.display_name_headline });


                                            // Opens the second grid. Unlike the first it has no
                                            // heading, and it is closed either by the take - 1
                                            // check below or after the loop.
                                            video_list_html += @"<section class='wrapper has-grid lastest-articles clearfix'>
                                                                        <div class='row flex-grid video-grid' id='grid-0001'>
                                                                            <div class='col-xs-12 col-sm-8 col-md-9'>
                                                                                <div class='row video-grid'>";

                                        }
                                        // Card links take the form /videodetail/{friendly
                                        // headline}/{listing page id}/{video id}.
                                        hFUrl1 = @"/videodetail/{0}/{1}/{2}".Plug(new object[] { videoLinkHeadline, listPageID, video.id });
                                        // The label comes from the card's own first subgenre, not
                                        // from subGenreItem, so it is blank when the video has no
                                        // subgenre.
                                        string cardSubGenre = (video.subgenre_list != null && video.subgenre_list.Count > 0) ? video.subgenre_list[0].display_name_headline : "";

                                        // Teasers longer than 110 characters are cut before
                                        // encoding and get "...". For example, a 150-character
                                        // teaser shows its first 110 characters. The tag button
                                        // links to /listing/video/{label or "-"}/{listing page
                                        // id}.
                                        video_list_html += @"<div class='grid-item col-xs-12 col-sm-6 col-md-4' >
                                                    <div class=""content"">
                                                        <a href=""{0}"" alt=""{3}"" title=""{3}""
                                                            class=""article-link video"">
                                                        <img class=""lazy feat-img-sm"" 
                                                                data-src=""{5}"" 
                                                                alt=""{3}"" /></a>
                                                        <div class=""article-content"">
                                                            <a href=""{1}"" class=""tag btn"" alt=""{3}"" title=""{3}"">{2}</a>
                                                            <h3><a href=""{0}"" alt=""{3}"" title=""{3}"" onclick=""_gaq.push(['_trackEvent', 'video-listing-click', '', this.href]);"">
                                                            {3}
                                                            </a></h3>
                                                        </div>
                                                    
                                                    ".Plug(new object[] { hFUrl1, "/listing/video/{0}/{1}".Plug(new object[] { helper.CleanUpFriendlyURL("", cardSubGenre == "" ? "-" : cardSubGenre), listPageID }),
            cardSubGenre,
            (System.Web.HttpUtility.HtmlEncode(video.link_headline)),
            video.teaser.Length > 110 ? (System.Web.HttpUtility.HtmlEncode(video.teaser.Substring(0, 110).StripCuteEditor()) + "...") : System.Web.HttpUtility.HtmlEncode(video.teaser).StripCuteEditor(),
            video.thumbnail_image_url, video.teaser.Length > 110 ? (System.Web.HttpUtility.HtmlEncode(video.teaser.Substring(0, 110).StripCuteEditor()) + "...") : System.Web.HttpUtility.HtmlEncode(video.teaser).StripCuteEditor() });


                                        // The hover overlay repeats the link, label, headline and
                                        // the same truncated teaser for free videos.
                                        video_list_html += @"<div class=""article-hover"" aria-hidden=""true""><!--  Premium Update: For non-premium videos we will still pull in a hover state -->
                                                            <div class=""hover-free"">
                                                                <div class=""hover-top"">
                                                                    <a href=""{0}"" class=""video""><span class=""sr-only"">Play</span><span class=""icon-play-video""></span></a>
                                                                </div>
                                                            </div>
                                                            <strong class='gray'>{1}</strong>
                                                            <h3><a href='{0}'>{2}</a></h3>
                                                            <p>{3}</p>
                                                        </div>".Plug(new object[] { hFUrl1, cardSubGenre,
            (System.Web.HttpUtility.HtmlEncode(video.link_headline)),
            video.teaser.Length > 110 ? (System.Web.HttpUtility.HtmlEncode(video.teaser.Substring(0, 110).StripCuteEditor()) + "...") : System.Web.HttpUtility.HtmlEncode(video.teaser).StripCuteEditor() });



                                        // Closes the content and grid-item divs opened by the card
                                        // markup above.
                                        video_list_html += @"</div><!-- end .content -->
                                            </div><!--end.grid-item-->";

                                        // When the fetch returns 19 videos, 18 cards remain after
                                        // the featured one, so the eighteenth card (take - 1)
                                        // closes the second grid with the rightB ad.
                                        if (adsCount == take - 1) {
                                            video_list_html += CloseGrid("adpos_rightB");

                                        }
                                    }
                                    // Magazinepremium cards link to the video through its show, so
                                    // each card needs the show record.
                                    if (website.website_type.ToLowerInvariant() == "magazinepremium") {
                                        var show = showsController.GetByID(video.show, websiteID);
                                        if (show != null) {
                                            // The thumbnail is the show's DVD image, or an empty
                                            // string when it has none; the alt text and caption
                                            // use the encoded headline.
                                            hFUrl1 = helper.GenerateOnlineExclusivePremiumFriendlyVideoURL(show, video);

                                            video_list_html += @"<div class='col-xs-6 col-sm-3'>
                                                                    <a href='{0}' class='watch-now item-link' aria-label='article'><!-- friendlyURL-->
                                                                        <figure>
                                                                            <span><img data-flickity-lazyload='{2}' width='300' height='402' alt='{1}' /></span><!-- show_dvd_thumbnail_image_url-->
                                                                            <figcaption>
                                                                                <h3>{1}</h3><!-- link_headline-->
                                                                            </figcaption>
                                                                        </figure>
                                                                    </a>

                                                                    <div class='list-cta' aria-label='video link list'>
                                                                        <a href='{0}' class='watch-now'><span aria-hidden='true' class='icon-arrow-right'></span> Watch Now</a><!-- friendlyURL-->
                                                                        <!-- <a href='' class='add-to-list' data-id='' data-type='video'><span aria-hidden='true' class='icon-close'></span> Add to Watchlist</a> -->
                                                                    </div>

                                                                </div>
                                                    ".Plug(new object[] { hFUrl1, (System.Web.HttpUtility.HtmlEncode(video.link_headline)),
                                                show != null && show.dvd_thumbnail_image_url != null && show.dvd_thumbnail_image_url != "" ? show.dvd_thumbnail_image_url : "" });
                                        } else {
                                            // A video without a matching show is left out of the
                                            // grid, and only an HTML comment with its id is
                                            // recorded.
                                            video_list_html += @"<!-- ALERT: Most Recent Video selected does not have a corresponding show. Video ID: {0} -->".Plug(new object[] { video.id });
                                        }
                                    }
                                }
                                // A grid that ended before its last card is closed here with its
                                // right-rail ad slot.
                                if (website.website_type.ToLowerInvariant() == "magazine" && adsCount > 0 && adsCount < take - 1) {
                                    // Closes a grid the loop left open. For example, 7 cards leave
                                    // the top grid open, so it gets the rightA ad; 14 cards leave
                                    // the second grid open, so it gets rightB. Exactly 9 cards
                                    // also use rightA, because the top grid closes only on the
                                    // tenth.
                                    video_list_html += CloseGrid(adsCount < 10 ? "adpos_rightA" : "adpos_rightB");
                                }
                                // The finished HTML is stored for 20 minutes under its own key.
                                cache.Set(cacheVideoHTML, video_list_html, DateTime.UtcNow.AddMinutes(20));
                            } else {
                                // Reached when no videos came back at all, from cache, query or
                                // listing page.
                                video_list_html = "<!-- NO RECENT VIDEOS RETURNED DUE TO VIDEOS DO NOT HAVE GENRE/SUBGENRE AND/OR THE SUBGENRE DOESN'T HAVE A LISTING PAGE RELATED -->";
                            }
                            // Each site type writes the HTML to its own literal; other types leave
                            // both unset.
                            if (website.website_type.ToLowerInvariant() == "magazine") PopularVidosHtml.Text = video_list_html;
                            if (website.website_type.ToLowerInvariant() == "magazinepremium") PopularPremiumVidosHtml.Text = video_list_html;

                            // Builds a genre dropdown: two fixed options, then one per site genre.
                            // Each genre option links to the first related listing page on this
                            // site whose cms_name contains "watch" in any letter case. selected2x
                            // is still empty when the two fixed options are added.
                            string listCatOptions = "";
                            string selected2x = "";

                            //Insert now and popular drop downs
                            listCatOptions += @"<option value='{0}' {2} >{1}</option>".Plug(new object[] { "#",
        "Most Recent",
        selected2x });
                            listCatOptions += @"<option value='{0}' {2} >{1}</option>".Plug(new object[] { "#",
        "Popular This Week",
        selected2x });

                            foreach (Genre vcat in website.genres) {
                                ListingPageService lsService = new ListingPageService();
                                List<ListingPage> vrelatedlist = lsService.GetRelatedByCategoryId(ListingPage.Category, Genre.Category, vcat.id);
                                vrelatedlist = vrelatedlist.FindAll(x => x.website == website.id && x.cms_name.ToLowerInvariant().Contains("watch"));
                                var vrelated = (vrelatedlist != null && vrelatedlist.Count > 0) ? vrelatedlist[0] : null;
                                // A genre is marked selected when it matches the first genre of
                                // the current listing page.
                                if (listingPage.genre_list != null && listingPage.genre_list.Count > 0
                                                         && listingPage.genre_list[0].id == vcat.id) selected2x = "selected"; else selected2x = "";
                                if (vrelated != null) {
                                    vrelated.friendly_url = helper.CleanUpFriendlyURL(vrelated.friendly_url, vrelated.link_headline);
                                    // Option values take the form /watchlisting/{cleaned friendly
                                    // url}/{listing page id}.
                                    listCatOptions += @"<option value='{0}' {2} >{1}</option>".Plug(new object[] { "/watchlisting/" + vrelated.friendly_url + "/" + vrelated.id,
        vcat.display_name_headline,
        selected2x });
                                }
                            }
                            listCatOptions = "<select style='width:250'>" + listCatOptions + "</select>";
                        }
                        // Magazinepremium sites also pass the listing page and id to the premium
                        // show-listing control and set the section headline.
                        if (website.website_type.ToLowerInvariant() == "magazinepremium") {
                            VideoSectionHeadline = "<h2>Popular Videos</h2>";
                            ShowListingControlPremium.listingPage = this.listingPage;
                            ShowListingControlPremium.listingID = listingID;
                        }

                        ((dynamic)Master).MainNavMenu = website.main_menu;
                        ((dynamic)Master).FooterNavMenu = website.footer_menu;

                        AdTagsDisplay headerscripttag = new AdTagsDisplay();
                        string footerjs = "";
                        // Any listing-specific JavaScript is handed to the header ad setup below,
                        // to be output with the header script.
                        if (listingPage.javascript != "") {
                            footerjs = listingPage.javascript;
                        } else {
                            footerjs = "";
                        }
                        // The listing page's own ad tags are used when it has any; otherwise the
                        // site defaults are used. Tags are matched on ad_type regardless of letter
                        // case.
                        var tmpAdTags = (listingPage.ad_tag_list.Count > 0) ? listingPage.ad_tag_list : website.ad_tag_display_defaults;
                        if (tmpAdTags.Safe().Any()) {
                            foreach (AdTagsDisplay adTag in tmpAdTags) {
                                // Each headerscript tag calls SetupHeaderAd; if there are several,
                                // headerscripttag ends up as the last one.
                                if (adTag.ad_type.ToLowerInvariant().Equals("headerscript")) {
                                    headerscripttag = adTag;
                                    SetupHeaderAd(headerscripttag.adtagDFP, this.headerscript, headerscripttag.id, footerjs, headerscripttag.ad_type);
                                }
                                // The top ad slot takes an adpos_top tag's settings and its id.
                                if (adTag.ad_type.ToLowerInvariant().Equals("adpos_top")) {
                                    SetupAd(adTag, adpos_top, adTag.id);
                                    adpos_top.AdId = adTag.id;
                                }
                            }
                        }
                        // Sets the active main-menu item, the breadcrumb label and the breadcrumb
                        // menu id from the listing page.
                        SetupMainmenuitem(listingPage.main_menu_item, MainNavigationControl);
                        PremiumBreadcrumb.SubActive = this.listingPage.display_name_headline;
                        PremiumBreadcrumb.menuID = this.listingPage.main_menu_item.id;

                        // The tertiary menu control is filled only when the listing page has a
                        // tertiary menu; otherwise it keeps whatever state the markup gives it.
                        if (listingPage.tertiary_menu != null) {
                            TertiaryMenuControl.MenuItems = listingPage.tertiary_menu.child_menu_items;
                            TertiaryMenuControl.SubActive = this.listingPage.display_name_headline;
                            TertiaryMenuControl.SubMenu = this.listingPage.sub_menu;
                            TertiaryMenuControl.TertActive = this.listingPage.tertiary_menu.display_name_headline;
                        }

                        // Keywords are set only when present, so an empty value does not overwrite
                        // the default.
                        if (Elsavel.ObjectExtensions.IsSet(listingPage.keywords)) metaTags.Keywords = listingPage.keywords;
                        metaTags.Template = @"/watchAll.aspx?listing-id={0}".Plug(listingID);
                        // The canonical URL is built from the site host and the full path with
                        // query, so page, type and vid values all become part of it.
                        metaTags.CanonicalURL = http_or_https + @"://{0}{1}".Plug(new object[] { website.url, Request.Url.PathAndQuery });
                        metaTags.URL = metaTags.CanonicalURL;
                        metaTags.Description = listingPage.meta_description;
                        // The teaser is blanked when it matches the meta title regardless of
                        // letter case, so the same text does not appear twice.
                        metaTags.Teaser = (listingPage.teaser.ToLowerInvariant() == listingPage.meta_title.ToLowerInvariant()) ? "" : listingPage.teaser;
                        metaTags.Title = listingPage.meta_title;
                        PageTitle = metaTags.Title;
                        // Category and subcategory come from the first entry of each list and are
                        // set only when non-empty.
                        string category1 = (listingPage.contenttypes_list != null && listingPage.contenttypes_list.Count > 0) ? listingPage.contenttypes_list[0].display_name_headline : "";
                        if (Elsavel.ObjectExtensions.IsSet(category1)) metaTags.Category = category1;
                        string subcategory1 = (listingPage.subcontenttypes_list != null && listingPage.subcontenttypes_list.Count > 0) ? listingPage.subcontenttypes_list[0].display_name_headline : "";
                        if (Elsavel.ObjectExtensions.IsSet(subcategory1)) metaTags.SubCategory = subcategory1;
                        // The share image is the promo logo when the listing has a promo,
                        // otherwise the site's og.png icon under its image path.
                        if (listingPage.promo != null) {
                            metaTags.PhotoURL = listingPage.promo.logo_image_url;
                        } else
                            metaTags.PhotoURL = http_or_https + @"://{0}{1}".Plug(website.url, website.img_filepath + @"/icons/og.png");
                        metaTags.StartPublishDate = (listingPage.startpublishdate).ToString();

                        // The master page receives the finished meta tags through a dynamic
                        // property.
                        dynamic dMaster1 = Master;
                        dMaster1.SiteMetaTags = metaTags;
                    }
                    // Magazine sites turn on three extra footer sections, if the footer control is
                    // found anywhere on the page.
                    if (website.website_type.ToLowerInvariant() == "magazine") {
                        Controls.FooterMagazineGlobal objcon1 = (SyroVia.Controls.FooterMagazineGlobal)Extensions.FindControlInControl("FooterMagazineGlobal", Page);
                        if (objcon1 != null) {
                            objcon1.ShowOtherMagazines = true;
                            objcon1.ShowSpecialInterestMagazines = true;
                            objcon1.ShowMagIssuePromo = true;
                        }
                    }

                    // Magazine layout: the top, bottom-ad and popular-videos sections are shown,
                    // and the premium popular section is hidden.
                    if (website.website_type.ToLowerInvariant() == "magazine") {
                        MagazineTopSection.Visible = true;
                        MagazineAdBottomSection.Visible = true;
                        MagazinePopularVideosSection.Visible = true;
                        MagazinePremiumPopularVideosSection.Visible = false;
                    }

                    // Magazinepremium layout: the footer's latest-articles block and the top ad
                    // are hidden, the premium popular section is shown, and the magazine-only
                    // sections are hidden.
                    if (website.website_type.ToLowerInvariant() == "magazinepremium") {
                        Controls.FooterMagazineGlobal objcon1 = (SyroVia.Controls.FooterMagazineGlobal)Extensions.FindControlInControl("FooterMagazineGlobal", Page);
                        if (objcon1 != null) {
                            Controls.LatestArticlesByContentType objcon2 = (SyroVia.Controls.LatestArticlesByContentType)Extensions.FindControlInControl("LatestArticlesByContentType", objcon1);
                            if (objcon2 != null) objcon2.Visible = false;
                        }

                        MagazineTopSection.Visible = true;
                        MagazinePremiumPopularVideosSection.Visible = true;

                        adpos_top.Visible = false;
                        MagazineAdBottomSection.Visible = false;
                        MagazinePopularVideosSection.Visible = false;
                    }

                } catch (Exception ex) {
                    // The exception is logged with its message and then thrown again.
                    log.Exception(ex, ex.Message);
                    throw ex;
                }
            }
        }


        /// <summary>
        /// Closes a grid of cards: "See All Videos" when a listing URL exists, then the right-rail
        /// ad slot adPos.
        /// </summary>
        string CloseGrid(string adPos) {
            // Must run after Page_Init has set videoAllListingURL; when that is empty, no "See All
            // Videos" button is added.
            string html = "";
            if (videoAllListingURL != null && videoAllListingURL != "") {
                html += Elsavel.StringExtensions.Plug(@"<div class='col-xs-12'><a href='{0}' class='btn full-gray'>See All Videos</a></div>
                                                    ", new object[] { videoAllListingURL });
            }

            // These two closing tags end the video-grid row and the main column that the card loop
            // opened.
            html += @"</div></div> <!-- END col-xs-12 col-sm-8 col-md-9 last 9 -->";
            // adPos is written both as the element id and as the argument to the ad display call,
            // so the slot renders only if the same name is passed for both. The trailing tags
            // close the flex-grid row and the section.
            html += @"<!-- Sidebar second -->
                <div class='col-xs-12 col-sm-4 col-md-3 is-sidebar'>
                    <!--hardcoded AdTagDisplay   AdPosition = " + adPos + @"-->
                    <div class='is-fixed has-ad'>
                        <div class='advertisement-label'>Advertisement</div>
                        <div id='" + adPos + @"'>
                            <script>
                                googletag.cmd.push(function () { googletag.display('" + adPos + @"'); });
                            </script>
                        </div>
                    </div>
                </div>
            </div>
         </section>";
            return html;
        }

        /// <summary>
        /// Renders one episode tile per bound item into the item's Literal. Page_Init binds at most
        /// four episodes, so this runs at most four times per request.
        /// </summary>
        protected void MagazinePremiumVideoRepeater_ItemDataBound(object sender, RepeaterItemEventArgs e) {

            String premiumVideoHTML = "";
            PremiumEpisode premiumEpisodeRepeater = (PremiumEpisode)e.Item.DataItem;
            // 1-based position of the item, so the fourth tile gives 4.
            int incrementer = e.Item.ItemIndex + 1;
            // Episode links take the form /showepisode/{clean series title}/videos/{series
            // id}/{clean episode title}/{episode id}, always using the first series entry.
            string premiumVideoURLRepeater = Elsavel.StringExtensions.Plug("/showepisode/{0}/videos/{1}/{2}/{3}", new object[] { helper.CleanUpURL(website.premium_series[0].Title), website.premium_series[0].Id, helper.CleanUpURL(premiumEpisodeRepeater.Title), premiumEpisodeRepeater.Id });
            // Free episodes get a "Free" label, is-free classes and one hover for everyone. Paid
            // episodes get separate hovers for signed-in and anonymous visitors, the anonymous one
            // with a subscribe link. Both show "S{season} E{episode}", for example "S2 E5".
            if (premiumEpisodeRepeater.IsFree == true) {
                premiumVideoHTML = Elsavel.StringExtensions.Plug(
                            @"<div class='content' ><a href='{0}' class='article-link video is-premium is-free'>
                            <span class=""free-label"">Free</span><!-- Premium Update: this is added when we have a free episode -->
                                <img class='lazy feat-img-sm' 
                                data-src='{1}' 
                                alt='{2}' /></a>
                            <div class='article-content'>
                                <strong class='gray'>S{4} E{3}</strong>
                                <h3><a href='{0}' class='is-free'>{2}</a></h3>
                            </div>
                                <span class=""sr-only"">Premium Content - Free Episode</span><!--  Premium Update: this is for screen readers only -->
                                <div class=""article-hover"" aria-hidden=""true""><!--  Premium Update: hover state for free episode -->
                                    <div class=""hover-anon hover-auth"">
                                        <div class=""hover-top"">
                                            <a href=""{0}"" class=""video is-free""><span class=""sr-only"">Play</span><span class=""icon-play-video""></span></a>
                                        </div>
                                    </div>
                                    <strong class='gray'>S{4} E{3}</strong>
                                    <h3><a href='{0}' class='is-free'>{2}</a></h3>
                                    <p>{5}</p>
                                </div>
                            </div>", premiumVideoURLRepeater, premiumEpisodeRepeater.ThumbnailUrl, premiumEpisodeRepeater.Title, premiumEpisodeRepeater.EpisodeNumber, premiumEpisodeRepeater.SeasonNumber, premiumEpisodeRepeater.Description);
            } else {
                premiumVideoHTML = Elsavel.StringExtensions.Plug(
                            @"<div class='content' ><a href='{0}' class='article-link video is-premium'>
                                <img class='lazy feat-img-sm' 
                                data-src='{1}' 
                                alt='{2}' /></a>
                            <div class='article-content'>
                                <strong class='gray'>S{4} E{3}</strong>
                                <h3><a href='{0}' >{2}</a></h3>
                            </div>
                                <span class=""sr-only"">Premium Content -</span><!--  Premium Update: this is for screen readers only -->
                                <div class=""article-hover"" aria-hidden=""true""><!--  Premium Update: hover state for free episode -->
                                    <div class=""hover-auth hide-anon"">
                                        <div class=""hover-top"">
                                            <a href=""{0}"" class=""video""><span class=""sr-only"">Play</span><span class=""icon-play-video""></span></a>
                                        </div>
                                    </div>
                                    <div class=""hover-anon hide-auth""><!--  Premium Update: For anon users -->
                                        <div class=""hover-top"">
                                            <div class=""center"">To watch this episode and every other episode of Trailside Channel</div>
                                            <a href=""/website-top-right"" class=""btn"">Subscribe to the Magazine</a>
                                        </div>
                                    </div>
                                    <strong class='gray'>S{4} E{3}</strong>
                                    <h3><a href='{0}'>{2}</a></h3>
                                    <p>{5}</p>
                                </div>
                            </div>", premiumVideoURLRepeater, premiumEpisodeRepeater.ThumbnailUrl, premiumEpisodeRepeater.Title, premiumEpisodeRepeater.EpisodeNumber, premiumEpisodeRepeater.SeasonNumber, premiumEpisodeRepeater.Description);
            }

            // Only the fourth item adds the "See All Episodes" link, so a season with fewer than
            // four episodes shows no button.
            if (incrementer == 4) {
                var seeAllButton = Elsavel.StringExtensions.Plug("<div class='col-xs-12'><a href='{0}' class='btn full-gray is-free'>See All Episodes</a></div>", new object[] { Elsavel.StringExtensions.Plug("/showepisodelisting/{0}/{1}", new object[] { helper.CleanUpURL(website.premium_series[0].Title), website.premium_series[0].Id }) });
                SeeAllButtonHTML.Text = seeAllButton;
            }

            // The item template must contain a Literal with this id for the tile HTML to be shown.
            Literal htmlOutput = (Literal)e.Item.FindControl("MagazinePremiumVideoRepeaterHTML");
            htmlOutput.Text = premiumVideoHTML;


        }
    }
}
