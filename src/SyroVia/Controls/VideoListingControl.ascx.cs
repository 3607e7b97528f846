/*
 * Builds the HTML for a paged list of videos on first load and writes it into literals whose
 * panels are shown or hidden by the site's type: magazine, network or portal. The caller fills the
 * public fields (the videos, an optional show, listing page, genre, player and flags) before load.
 * OnLoad then fixes the page size and page number, chooses link formats, trims the list to the
 * requested page and renders each item with markup for that site type. On the first magazine page
 * with more than ten videos, the first video leaves the grid and is rendered as a featured block,
 * with a landing-page tag found through related subgenre, topic or listing-page records. The
 * markup is stored in the shared cache under a key built from site, listing or show, page, size,
 * genre and nextset, then the pager is set up and next-page values are left in public fields for
 * the markup.
 */
using System.Collections.Generic;
using System.Web;
using System.Web.Caching;
using SyroVia.Web;
using Elsavel;
using Elsavel.Data;
using System.Linq;
using System;
using Newtonsoft.Json;
using log4net;
using Google;
using System.Web.UI;

namespace SyroVia.Controls
{
    public partial class VideoListingControl : BaseUserControl
    {
        /// <summary>
        /// Site id, copied from the hosting page during load, so any value assigned beforehand is
        /// replaced.
        /// </summary>
        public int websiteid;
        /// <summary>
        /// Show id, taken from show when one is set. It forms part of the magazine cache key, where
        /// it keeps its assigned value (zero by default) when no show is given.
        /// </summary>
        public int showid;
        /// <summary>
        /// 1-based page number, set in OnLoad from customPage or to 1. On magazine and network
        /// sites it is incremented at the end, so afterwards it holds the next page.
        /// </summary>
        public int page;
        /// <summary>
        /// Page size. It starts at 18 for magazine sites and 12 otherwise; portal listings switch
        /// it to 12 for listing type 'videos' and to 15 for other types. It caps rendered items on
        /// network and magazine sites and is passed to the pager.
        /// </summary>
        public int take;
        /// <summary>
        /// Next page number for the markup's load-more link; set only on magazine and network
        /// sites.
        /// </summary>
        public int newPage;
        /// <summary>
        /// Size for the next request: 12 on magazine sites and 11 on network sites, independent of
        /// take.
        /// </summary>
        public int newTake;
        /// <summary>
        /// Total number of videos in the whole listing. The item whose running count equals it is
        /// marked as the end of the set, and the value is passed to the pager.
        /// </summary>
        public int totalvideos;
        /// <summary>
        /// Start position for the next magazine request. It defaults to take when unset and is
        /// recomputed after a magazine page is rendered.
        /// </summary>
        public int newStart;
        public int autoplay;
        public string friendlyurl;
        public string title;
        public string videoFriendlyURLBase;
        public string premiumVideoFriendlyURLBase;
        public string showScenesURL;
        /// <summary>
        /// Magazine show landing pages and network pages show a see-more control only when this is
        /// true.
        /// </summary>
        public bool showLoadMore = false;
        /// <summary>
        /// Chooses between see-all and load-more controls on magazine show landings and on portal
        /// listings.
        /// </summary>
        public bool showSeeAll = false;
        /// <summary>
        /// On portal pages, forces the carousel item markup even when the listing page has genres,
        /// and on portal see-all pages selects the top-genre see-all control.
        /// </summary>
        public bool isCarousel = false;
        /// <summary>
        /// Last segment of the cache key, so different sets of the same page get separate cache
        /// entries.
        /// </summary>
        public int nextset = 1;
        /// <summary>
        /// Subgenre whose headline forms the slug of the featured video's landing-page link;
        /// resolved only on page 1 of a magazine listing that has a featured video.
        /// </summary>
        public SubGenre subGenreItem;
        /// <summary>
        /// All candidate videos. When null or empty the whole panel is hidden. Each page is
        /// rendered from a new list built from it, but the items themselves are modified: the
        /// featured video and portal items get related lists filled in.
        /// </summary>
        public List<Video> videoListing { get; set; }
        /// <summary>
        /// When set, links point under the show's own video path and the show see-more panel is
        /// used; when null, the live-video see-more panel is shown instead.
        /// </summary>
        public Show show { get; set; }

        /// <summary>
        /// Builds URL slugs from a friendly URL and a headline, and formats the video dates shown
        /// on portal items.
        /// </summary>
        public Helper helper = new Helper();
        /// <summary>
        /// Ad markup inserted after the third item of a network listing.
        /// </summary>
        public string adpos_rightA_adtag { get; set; }
        public string message { get; set; }
        /// <summary>
        /// Wrapped in an h2 on load when non-empty; left unchanged when null or empty.
        /// </summary>
        public string VideoHeadline { get; set; }
        public string PremiumContentClass { get; set; }
        public string PremiumButtonClass { get; set; }
        public string VideoLoadMoreHeadline { get; set; }
        /// <summary>
        /// Player used for /video links when there is no show and useVideodetail is false; its id
        /// and autoplay setting become path segments.
        /// </summary>
        public VideoPlayer video_player { get; set; }
        /// <summary>
        /// Genre filter. Its id goes into the cache key (0 when null), it supplies the tag link and
        /// name on portal items, and when set it replaces videoFriendlyURLBase with its
        /// watch-listing link. Its relatedListingPage is read whenever the genre is used for links.
        /// </summary>
        public Elsavel.Data.Genre _genre { get; set; }
        public int listingid { get; set; }

        /// <summary>
        /// Listing page behind portal rendering: its id goes into the cache key and links,
        /// listing_type sets sizes and panels, and genre_list chooses the item markup. It also
        /// supplies the featured tag on magazine pages. Portal sites and /videodetail links read it
        /// without a null check.
        /// </summary>
        public ListingPage listingPage { get; set; }

        /// <summary>
        /// Switches links to episode routes and adds season/episode labels, free or premium classes
        /// and a subscribe prompt for paid episodes.
        /// </summary>
        public bool isPremiumEpisodeList { get; set; }

        /// <summary>
        /// Ad tag id passed to the featured video's iframe; a positive value also appends
        /// bypassads=false to its query.
        /// </summary>
        public int videoAdTagID { get; set; }
        /// <summary>
        /// Page to render when positive; otherwise page 1 is used.
        /// </summary>
        public int customPage { get; set; }

        /// <summary>
        /// When equal to "Scenes", the featured heading reads Scene instead of Video.
        /// </summary>
        public string TertActiveItem { get; set; }

        /// <summary>
        /// Used only when there is no show: selects /videodetail links carrying the listing page id
        /// instead of /video links carrying player settings.
        /// </summary>
        public bool useVideodetail { get; set; }

        /// <summary>
        /// Set when videoListing already begins at the requested page, so later pages are rendered
        /// without skipping anything.
        /// </summary>
        public bool pagingOffsetCompleted { get; set; } = false;

        /// <summary>
        /// This is the new mag split and seemore across api.
        /// </summary>
        public bool onShowLanding { get; set; } = false;

        /// <summary>
        /// Runs only on the first request, not on postbacks. The order of steps matters: size and
        /// page are fixed first because the cache key, the skip offset and the pager all read them,
        /// and the portal branch may change take before the key is built. Any exception is logged
        /// and rethrown.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (!IsPostBack)
            {
                try
                {
                    // Hosting page that supplies the website type and id, the magazine home page
                    // cache and the pager setup.
                    var activePage = this.BasePage;
                    // Lets the whole response be cached publicly for 4800 seconds (80 minutes).
                    // SetValidUntilExpires keeps client cache-control headers from ending the
                    // output cache entry early.
                    Response.Cache.SetExpires(DateTime.Now.AddSeconds(4800));
                    Response.Cache.SetCacheability(HttpCacheability.Public);
                    Response.Cache.SetValidUntilExpires(true);
                    // Website type checks here and below compare lower-cased values, so the stored
                    // case does not matter.
                    if (activePage.website.website_type.ToLowerInvariant() == "magazine")
                    {
                        take = 18;
                    }
                    else {
                        take = 12;
                    }
                    // customPage lets the caller render a later page directly; zero or a negative
                    // value falls back to page 1.
                    if (customPage > 0) {
                        page = customPage;
                    }
                    else { 
                    page = 1;
                    }
                    websiteid = activePage.websiteID;
                    // Runs before any portal change to take, so on portal sites an unset newStart
                    // becomes 12 even when take later turns into 15.
                    if (newStart == 0) newStart = take;
                    if (VideoHeadline != null && VideoHeadline.Length > 0)
                    {
                        // The headline text goes into the heading markup without encoding.
                        VideoHeadline = "<h2>" + VideoHeadline + "</h2>";
                    }

                    // Everything below needs at least one video; otherwise the else branch hides
                    // the panel.
                    if (videoListing != null && videoListing.Count > 0)
                    {
                        // html collects all markup. i counts items rendered in the active site
                        // branch and is compared with take. videoCount counts every item visited
                        // and is compared with totalvideos. cssClass becomes the end-of-set
                        // attribute.
                        var html = "";
                        int i = 0;
                        var url = "";
                        int videoCount = 0;

                        var cssClass = "";

                        if (show != null)
                        {
                            // Show values are copied into public fields that the markup reads for
                            // its links.
                            friendlyurl = show.FriendlyUrl;
                            title = show.Title;
                            showid = show.ID;


                            // Both links start as /show/{slug}/videos/{id}, for example
                            // /show/some-slug/videos/7 for show id 7; per-video links then append
                            // the video slug and id.
                            videoFriendlyURLBase = @"/show/{0}/videos/{1}".Plug(helper.CleanUpFriendlyURL(show.FriendlyUrl, show.Title), show.ID);
                            showScenesURL = @"/show/{0}/videos/{1}".Plug(helper.CleanUpFriendlyURL(show.FriendlyUrl, show.Title), show.ID);

                            // Premium episode lists point both links at the episode listing and
                            // episode routes and set the CSS classes the markup uses for secure
                            // content.
                            if (isPremiumEpisodeList)
                            {
                                showScenesURL = "/showepisodelisting/{0}/{1}".Plug(helper.CleanUpFriendlyURL(show.FriendlyUrl, show.Title), show.ID);

                                videoFriendlyURLBase = "/showepisode/{0}/videos/{1}".Plug(helper.CleanUpFriendlyURL(show.FriendlyUrl, show.Title), show.ID);

                                PremiumContentClass = "has-secure-content";
                                PremiumButtonClass = "is-free";
                            }
                            // Defaults for a show: its see-more panel on and the live panel off.
                            // The site-type checks below may override them.
                            ShowVideoSeeMorePanel.Visible = true;
                            LiveVideoSeeMorePanel.Visible = false;
                            // On a magazine show landing, the see-more div is shown only when
                            // load-more is allowed; the pager section is hidden either way, and
                            // seeAlldiv follows showSeeAll.
                            if (activePage.website.website_type.ToLowerInvariant() == "magazine" && onShowLanding)
                            {
                                if (!showLoadMore)
                                {
                                    seeMorediv.Visible = false;
                                    pagerSection.Visible = false;
                                }
                                else
                                {
                                    seeMorediv.Visible = true;
                                    pagerSection.Visible = false;
                                }
                                if (!showSeeAll)
                                {
                                    seeAlldiv.Visible = false;
                                }
                                else
                                {
                                    seeAlldiv.Visible = true;
                                }
                            }
                            // On network sites with load-more off, both see-more panels are
                            // hidden; with it on, the show panel stays and the see-more div is
                            // hidden.
                            if (activePage.website.website_type.ToLowerInvariant() == "network")
                            {
                                if (!showLoadMore)
                                {
                                    ShowVideoSeeMorePanel.Visible = false;
                                    LiveVideoSeeMorePanel.Visible = false;
                                }
                                else
                                {
                                    ShowVideoSeeMorePanel.Visible = true;
                                    seeMorediv.Visible = false;
                                }
                            }
                           
                            // Portal sites hide every see-more control and choose between the
                            // short video panel (12 items) for listing type 'videos' and the full
                            // panel (15 items) for other types.
                            if (activePage.website.website_type.ToLowerInvariant() == "portal") {
                                ShowVideoSeeMorePanel.Visible = false;
                                LiveVideoSeeMorePanel.Visible = false;
                                ShowVideoSeeMorePanel.Visible = false;
                                seeMorediv.Visible = false;
                                if (listingPage.listing_type.ToLowerInvariant() == "videos") {
                                    take = 12;
                                    portalVideoListingPanel.Visible = true;
                                    portalFullVideoListingPanel.Visible = false;
                                }
                                else {
                                    take = 15;
                                    portalFullVideoListingPanel.Visible = true;
                                    portalVideoListingPanel.Visible = false;
                                }
                            }
                        }
                        else
                        {
                            // Without a show, the live-video see-more panel is used and the
                            // see-more div is hidden.
                            ShowVideoSeeMorePanel.Visible = false;
                            LiveVideoSeeMorePanel.Visible = true;
                            seeMorediv.Visible = false;
                        }

                        var _subGenreURL = "";
                        // Used by portal items to look up each video's website.
                        WebsiteController controller = new WebsiteController();
                        var _videoCacheKey = "";
                        // Second key segment: listing page id on portal sites, showid on magazine
                        // sites, the show id on network sites with a show, otherwise 0. Example:
                        // site 5, magazine, showid 0, page 1, take 18, no genre, nextset 1 gives
                        // videos/5/0/1/18/0/1.
                        if (activePage.website.website_type.ToLowerInvariant() == "portal")
                            _videoCacheKey = @"videos/{0}/{1}/{2}/{3}/{4}/{5}".Plug(this.BasePage.websiteID, listingPage.id, page, take, _genre != null ? _genre.id : 0, nextset);
                        else if (activePage.website.website_type.ToLowerInvariant() == "magazine")
                        {
                            _videoCacheKey = @"videos/{0}/{1}/{2}/{3}/{4}/{5}".Plug(this.BasePage.websiteID, showid, page, take, _genre != null ? _genre.id : 0, nextset);
                        }
                        else
                            _videoCacheKey = @"videos/{0}/{1}/{2}/{3}/{4}/{5}".Plug(this.BasePage.websiteID, 0, page, take, _genre != null ? _genre.id : 0, nextset);

                        // Comes after the type checks above, so on network sites with a show the
                        // show id replaces the 0 segment.
                        if (show != null && activePage.website.website_type.ToLowerInvariant() == "network")
                        {
                            _videoCacheKey = @"videos/{0}/{1}/{2}/{3}/{4}/{5}".Plug(this.BasePage.websiteID, show.ID, page, take, _genre != null ? _genre.id : 0, nextset);
                        }

                        //check cache for request
                        var _cachedVideos = (string)cache.Get(_videoCacheKey);

                        // Title and link of the featured video's tag, filled only on page 1 of a
                        // magazine listing with a featured video. When no subgenre is found, the
                        // title holds an HTML comment that renders as nothing visible.
                        var _landingPageTitle = "";
                        var _landingPageLink = "";

                        //build html output
                        List<Video> _videos = new List<Video>();
                        // An empty Video with id 0 unless a featured video is chosen; the featured
                        // block is rendered only when this id is positive.
                        var _topVideo = new Video();



                        // Page 1 renders the list from its start; later pages skip past the items
                        // of earlier pages.
                        if (page == 1)
                        {
                            //first we need to pull the top video and list of other videos
                            //check to see if the post request has come with a listingID
                            //if so then use that landing page to build our top video link
                            //otherwise if related subgenre group exists
                            //use that listing page as it contains all the required information to build the landing page link
                            // Only magazine sites render the top video as the featured video, after
                            // the first nine grid items, so only they take it out of the grid, and
                            // only when a tenth grid item follows it.
                            if (videoListing.Count > 10 && activePage.website.website_type.ToLowerInvariant() == "magazine")
                            {
                                //we do not have a list of subgenres in our main return group, so take the top video
                                //we will pull the related subgenre group and grab the first sub genre and listing page link
                                _topVideo = videoListing[0];
                                // Example: 25 videos give one featured video and 24 grid
                                // candidates, of which take (18) are rendered.
                                _videos = videoListing.Skip(1).ToList();

                                //check to see if we have an initial request setup with a listing page
                                if (listingPage != null)
                                {
                                    // A listing page passed in wins: its headline and id make the
                                    // tag, with no database lookups. Headline "Top Picks" and id
                                    // 42 give a link like /listing/video/top-picks/42, depending
                                    // on the slug helper.
                                    _landingPageTitle += listingPage.display_name_headline;
                                    _landingPageLink = @"/listing/video/{0}/{1}".Plug(helper.CleanUpFriendlyURL("", listingPage.display_name_headline), listingPage.id);
                                }
                                else
                                {
                                    // Without a listing page, the first related subgenre of the
                                    // top video, scoped to the video's own website, names the tag.
                                    _topVideo.subgenre_list = DataTableExtensionsSubGenre.ToSubGenres(db.GetRelatedItemsWithWebsite(SubGenre.Category, _topVideo.id, _topVideo.website));

                                    if (_topVideo.subgenre_list == null || _topVideo.subgenre_list.Count < 1)
                                    {
                                        // The title becomes an HTML comment carrying the video id
                                        // and headline, and the link stays empty.
                                        _landingPageTitle += @"<!-- NO SUBGENRE RELATED TO VIDEO ID: {0} NAME: {1} -->".Plug(_topVideo.id, _topVideo.display_name_headline);
                                        _landingPageLink = "";
                                    }
                                    else
                                    {
                                        // The first subgenre both names the tag and, below,
                                        // selects the listing page.
                                        subGenreItem = _topVideo.subgenre_list[0];
                                        _landingPageTitle = subGenreItem.display_name_headline;

                                    }
                                    // Looks up the listing page related to that subgenre on this
                                    // site; id 0 is queried when no subgenre was found.
                                    ListingPage _listingPage2 = DataTableExtensionsListingPage.ToListingPage(db.GetRelatedItemsWithWebsite(ListingPage.Category, subGenreItem != null? subGenreItem.id : 0, websiteid));

                                    if (_listingPage2 != null)
                                    {
                                        // Found: the link becomes /listing/video/{subgenre
                                        // slug}/{listing page id}.
                                        subGenreItem.relatedListingPage = _listingPage2;

                                        _landingPageLink = @"/listing/video/{0}/{1}".Plug(helper.CleanUpFriendlyURL("", subGenreItem != null ? subGenreItem.display_name_headline : "-"), subGenreItem != null && subGenreItem.relatedListingPage != null ? subGenreItem.relatedListingPage.id : 0);
                                    }
                                    else
                                    {

                                        //pull subgenreid and listingid
                                        int listingPageID = 0;

                                        // Fallback when no listing page is tied to the first
                                        // subgenre: genres, subgenres and subgenre topics of the
                                        // top video are read again on this site and searched for a
                                        // listing page id, which stays 0 when none is found.
                                        _topVideo.genre_list = DataTableExtensionsGenre.ToGenres(db.GetRelated(Genre.Category, _topVideo.id));

                                        //pull first subgenre/subgenreTopic
                                        _topVideo.subgenre_list = Elsavel.Data.DataTableExtensionsSubGenre.ToSubGenres(db.GetRelatedItemsWithWebsite(Elsavel.Data.SubGenre.Category, _topVideo.id, websiteid));
                                        _topVideo.subgenretopic_list = Elsavel.Data.DataTableExtensionsSubGenreTopic.ToSubGenreTopics(db.GetRelatedItemsWithWebsite(Elsavel.Data.SubGenreTopic.Category, _topVideo.id, websiteid));

                                        // Subgenre topics take priority: the first topic's listing
                                        // page is tried, then the first subgenre's.
                                        if (_topVideo.subgenretopic_list != null && _topVideo.subgenretopic_list.Count > 0)
                                        {
                                            //pull subgenreTopic
                                            var _listingPage21 = DataTableExtensionsListingPage.ToListingPage(db.GetRelatedItemsWithWebsite(ListingPage.Category, _topVideo.subgenretopic_list[0].id, websiteid));

                                            if (_listingPage21 != null)
                                                listingPageID = _listingPage21.id;
                                            else if (_topVideo.subgenre_list != null && _topVideo.subgenre_list.Count > 0)
                                            {
                                                var _listingPage22 = DataTableExtensionsListingPage.ToListingPage(db.GetRelatedItemsWithWebsite(ListingPage.Category, _topVideo.subgenre_list[0].id, websiteid));
                                                listingPageID = _listingPage22 != null ? _listingPage22.id : 0;
                                            }
                                            else
                                            {
                                                // Reached only when a topic exists without a listing
                                                // page and there is no subgenre.
                                                _landingPageTitle += @"<!-- NO SUBGENRE OR SUBGENRE TOPIC RELATED TO VIDEO ID: {0} NAME: {1} -->".Plug(_topVideo.id, _topVideo.display_name_headline);
                                                _landingPageLink = "";
                                            }
                                        }
                                        else if (_topVideo.subgenre_list != null && _topVideo.subgenre_list.Count > 0)
                                        {
                                            // Without a topic, the first subgenre's listing page
                                            // is used, and that subgenre is kept for the link
                                            // slug.
                                            var subgenreListingPage = DataTableExtensionsListingPage.ToListingPage(db.GetRelatedItemsWithWebsite(ListingPage.Category, _topVideo.subgenre_list[0].id, websiteid));

                                            if (subgenreListingPage != null)
                                            {
                                                subGenreItem = _topVideo.subgenre_list[0];
                                                listingPageID = subgenreListingPage.id;
                                            }
                                        }

                                        // Last resort on magazine sites: the id is the final path
                                        // segment of the magazine home page's video listing URL.
                                        // For /listing/video/some-slug/42 that is 42; a URL
                                        // without a slash yields the whole string.
                                        if (listingPageID == 0 && activePage.website.website_type.ToLower() == "magazine") {
                                            var magazineHomePage = activePage.GetMagazineHomePageFromCache(activePage.cacheKeyHomePage, activePage.website.magazine_homepage.id, activePage.website.id);

                                          // Skipped when the home page has no video listing URL,
                                          // which leaves the link empty.
                                          if(magazineHomePage.video_listing_url != null && magazineHomePage.video_listing_url != "") {
                                                var url2 = magazineHomePage.video_listing_url;
                                                var lpID = url2 != null && url2 != "" && url2.Length > 0 ? url2.Substring(url2.LastIndexOf("/") + 1) : "";
                                                if (lpID != null && lpID != "")
                                                    listingPageID = lpID.ToInt();
                                                else
                                                {
                                                    _landingPageTitle += @"<!-- NO SUBGENRE RELATED TO VIDEO ID: {0} NAME: {1} -->".Plug(_topVideo.id, _topVideo.display_name_headline);
                                                    _landingPageLink = "";
                                                }
                                            }
                                        }

                                        // The slug uses the headline of subGenreItem when any step
                                        // above set it, otherwise "-". When no id was found, the
                                        // link stays empty.
                                        if (listingPageID > 0)
                                        {

                                            _landingPageLink = @"/listing/video/{0}/{1}".Plug(helper.CleanUpFriendlyURL("", subGenreItem != null ? subGenreItem.display_name_headline : "-"), listingPageID);
                                        }
                                    }



                                }
                            }
                            else
                            {
                                //a magazine with 10 or fewer videos (no tenth grid item to follow a featured video), or a network or portal listing
                               _videos = videoListing.ToList();
                            }
                        }
                        else
                        {
                            if (!pagingOffsetCompleted)
                            {
                                // On magazine sites pages after the first skip one extra item
                                // because page 1 shows the first video as the featured video, not
                                // in the grid. With take 18 and page 3, this skips (2 * 18) + 1 = 37 items.
                                int itemToSkipOver = ((page-1) * take) + (activePage.website.website_type.ToLowerInvariant() == "magazine" ? 1 : 0);
                                // Example for network or portal: take 12 and page 2 skip 12 items.
                                // Skipping past the end leaves an empty list, so nothing is
                                // rendered.
                                _videos = videoListing.Skip(itemToSkipOver).ToList();
                               
                            }
                           
                            else {
                                _videos = videoListing.ToList();
                            }

                        }
                        // One pass renders the remaining videos. Only the branch for the current
                        // site type runs, and only the network and magazine branches stop at take,
                        // so every portal item is rendered.
                        foreach (var v in _videos)
                        {
                            videoCount++;
                            // The item whose 1-based count equals totalvideos gets id='endrequest'
                            // and hides the see-more div and panels, since nothing follows it.
                            // cssClass stays set for any later items.
                            if (videoCount == totalvideos)
                            {
                                cssClass = "id='endrequest'";
                                seeMorediv.Visible = false;
                                ShowVideoSeeMorePanel.Visible = false;
                                LiveVideoSeeMorePanel.Visible = false;
                            }


                            // Link for each item: the show path, /videodetail with the listing
                            // page id, or /video with the player id and autoplay. Portal items
                            // replace this further down.
                            if (show != null)
                            {
                                url = "{0}/{1}/{2}".Plug(videoFriendlyURLBase, helper.CleanUpFriendlyURL(v.friendly_url, v.display_name_headline), v.id);

                            }
                            else
                            {
                                if (useVideodetail)
                                {
                                    url = @"/videodetail/{0}/{1}/{2}".Plug(helper.CleanUpFriendlyURL(v.friendly_url, v.display_name_headline), listingPage.id, v.id);
                                }
                                else
                                {
                                    url = @"/video/{0}/{1}/{2}/{3}".Plug(helper.CleanUpFriendlyURL(v.friendly_url, v.display_name_headline), v.id, video_player.id, video_player.enable_autoplay);
                                }
                            }

                            if (activePage.website.website_type.ToLowerInvariant() == "network")
                            {
                                // Network markup. A teaser longer than 110 characters is cut to
                                // its first 110 plus "...", so a 150-character teaser shows 110.
                                // Headline and teaser are HTML-encoded; image URLs are not.
                                html += @"<div class='grid-item' {6}>
                                    <div class='lazy feat-img-sm video' data-src='{7}'
                                        style=""background-image: url('{0}');"" >
                                        <a href='{1}' class='article-link has-info video' title='{2}'>
                                            <h5>{2}</h5>
                                            <p>{3}</p>
                                        </a>
                                    </div><!-- .lazy -->
                                    <div class='content'>
                                        <a href='{1}' class='more-info'><span class='icon-info'></span></a>
                                        <h3><a href='{4}'>{5}</a></h3>
                                    </div><!-- .content -->
                                    </div><!-- .grid-item-->".Plug(v.thumbnail_image_url, url, HttpUtility.HtmlEncode(v.display_name_headline), v.teaser.Length > 110 ? HttpUtility.HtmlEncode(v.teaser.Substring(0, 110).StripCuteEditor()) + "..." : HttpUtility.HtmlEncode(v.teaser).StripCuteEditor(), url, HttpUtility.HtmlEncode(v.display_name_headline), cssClass, v.hero_image_url);
                                i++;
                                // The network ad tag follows the third item.
                                if (i == 3 && activePage.website.website_type.ToLowerInvariant() == "network")
                                {
                                    html += adpos_rightA_adtag;
                                    if (videoCount == totalvideos && videoCount < 3)
                                        html += adpos_rightA_adtag;
                                }
                                // Network listings stop after take items.
                                if (i == take)
                                {
                                    break;
                                }

                            }
                            // Magazine markup: each item is a grid cell with a hover overlay, and
                            // on page 1 the featured block is spliced into the grid.
                            if (activePage.website.website_type.ToLowerInvariant() == "magazine")
                            {

                                i++;

                                // When the tenth item is reached on page 1, the open grid is
                                // closed, the sidebar ad and featured video are written, and a new
                                // grid is opened, so the featured block sits between item nine and
                                // item ten. The id check skips this when no featured video was
                                // taken.
                                if (page == 1 && videoCount == 10 && _topVideo.id > 0)
                                {
                                    html += @"</div> <!-- .row video-grid -->
                                                    </div><!-- END col-xs-12 col-sm-8 col-md-9 top 9 -->";
                                    //adding the side for video
                                    html += "<!-- Sidebar second -->\r\n                                                                <div class='col-xs-12 col-sm-4 col-md-3 is-sidebar'>\r\n                                                                    <!--hardcoded AdTagDisplay   AdPosition = adpos_rightA-->\r\n                                                                    <div class='is-fixed has-ad'>\r\n                                                                        <div class='advertisement-label'>Advertisement</div>\r\n                                                                        <div id='adpos_rightA'>\r\n                                                                            <script>\r\n                                                                                googletag.cmd.push(function () { googletag.display('adpos_rightA'); });\r\n                                                                            </script>\r\n                                                                        </div>\r\n                                                                    </div>\r\n                                                                </div> <!-- .sidebar -->\r\n                                                    </div> <!-- .row flex-grid -->\r\n                                                </section> <!-- .wrapper has-grid lastest-articles no-padding-top clearfix -->\r\n                                                                    <!--   FEATURED VIDEO  -->";
                                    //featured articles next
                                    var _tertTag = "<a href='{1}' class='tag btn'>{0}</a>";
                                    // No tag when both title and link are empty. A comment-only
                                    // title with an empty link still produces a tag element.
                                    if (_landingPageTitle == "" && _landingPageLink == "")
                                    {
                                        _tertTag = "";
                                    }
                                    else
                                    {
                                        _tertTag = _tertTag.Plug(_landingPageTitle, _landingPageLink);
                                    }
                                    // The featured link follows the same three rules as grid
                                    // items.
                                    var _featuredVideoURL = "";
                                    if (show != null)
                                    {
                                        _featuredVideoURL = "{0}/{1}/{2}".Plug(videoFriendlyURLBase, helper.CleanUpFriendlyURL(_topVideo.friendly_url, _topVideo.display_name_headline), _topVideo.id);

                                    }
                                    else
                                    {
                                        if (useVideodetail)
                                        {
                                            _featuredVideoURL = @"/videodetail/{0}/{1}/{2}".Plug(helper.CleanUpFriendlyURL(_topVideo.friendly_url, _topVideo.display_name_headline), listingPage.id, _topVideo.id);
                                        }
                                        else
                                        {
                                            _featuredVideoURL = @"/video/{0}/{1}/{2}/{3}".Plug(helper.CleanUpFriendlyURL(_topVideo.friendly_url, _topVideo.display_name_headline), _topVideo.id, video_player.id, video_player.enable_autoplay);
                                        }

                                    }

                                    // The iframe source carries the video id, autoplay, the site's
                                    // vod_video_player id and the ad tag id; bypassads=false is
                                    // appended only for a positive ad tag id. The heading reads
                                    // Featured Scene or Featured Video.
                                    html += @"<!--   FEATURED VIDEO  -->
                                                <!-- FEATURED VIDEO IN CODEBHIND printed after the first 9 -->
                                                <section class='inline-video-feature'> 
                                                    <div class='wrapper'>
                                                        <h2 class='no-underline no-margin-bottom padding-top no-margin-top'>Featured {10}</h2>                                                       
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
                                                                    {5}
                                                                    <h3><a href='{2}' onclick=""_gaq.push(['_trackEvent', 'article-listing-click', '', this.href]); "">{3}</a></h3>
                                                                    <div class='trim' data-lines= '4'>
                                                                        <p>{4}</p>
                                                                    </div>
                                                                </div> <!-- .article-content -->
                                                            </div> <!-- .col-xs-12 col-sm-7 -->
                                                        </div> <!-- .row padding-bottom -->
                                                    </div> <!-- .wrapper -->
                                                </section>
                                        ".Plug(_topVideo.hero_image_url, _topVideo.id, _featuredVideoURL, HttpUtility.HtmlEncode(_topVideo.link_headline), HttpUtility.HtmlEncode(_topVideo.teaser.StripCuteEditor()), _tertTag, activePage.website.vod_video_player.id, videoAdTagID, (videoAdTagID > 0) ? "&bypassads=false" : "",cssClass, TertActiveItem == "Scenes"? "Scene" : "Video");

                                    //restarting grid block
                                    html += $@"<section class='wrapper has-grid lastest-articles clearfix'>
                                                                <div class='row flex-grid video-grid' id='grid-0001'>
                                                                    <div class='col-xs-12 col-sm-8 col-md-9'>
                                                                        <div class='row video-grid'>";
                                }

                                var _season = "";
                                var _episode = "";
                                // Season/episode label: an empty gray span unless the list is
                                // premium, where the S and E parts appear only for positive
                                // numbers. Season 2 and episode 0 give <span class='gray'>S2
                                // </span>.
                                var _sXeY = "<span class='gray'>";

                                if (isPremiumEpisodeList)
                                {
                                    string _seasonText = "";
                                    if (v.season_number > 0)
                                    {
                                        _seasonText = "S{0}".Plug(v.season_number);
                                    }
                                    string _episodeText = "";
                                    if (v.episode_number > 0)
                                    {
                                        _episodeText = "E{0}".Plug(v.episode_number);
                                    }
                                    _sXeY += _seasonText + " " + _episodeText;
                                }
                                _sXeY += "</span>";
                                // Premium classes: free episodes get is-premium is-free plus a
                                // Free label, paid episodes get is-premium, and non-premium lists
                                // get none. The link text prefers link_headline and falls back to
                                // the display headline.
                                html += @"<div class='grid-item col-xs-12 col-sm-6 col-md-4' {7}>
                                                <div class=""content"">
                                                    <a href=""{0}"" alt=""{3}"" title=""{3}""
                                                        class=""article-link video {9}""
                                                        >{11}<img class=""lazy feat-img-sm"" 
                                                            data-src=""{5}"" 
                                                            alt=""{3}"" /></a>
                                                    <div class=""article-content"">
                                                        {8}
                                                        <h3><a href=""{0}"" class=""{10}"" alt=""{3}"" title=""{3}"" onclick=""_gaq.push(['_trackEvent', 'video-listing-click', '', this.href]);"">
                                                        <p>{3}</p>
                                                        </a></h3>
                                                    </div>
                                                    
                                                ".Plug(
                                    url,
                                    url,
                                    HttpUtility.HtmlEncode(v.display_name_headline.StripCuteEditor()),
                                    v.link_headline != null && v.link_headline != "" ? HttpUtility.HtmlEncode(v.link_headline) : HttpUtility.HtmlEncode(v.display_name_headline),
                                    (v.teaser.Length > 110) ? HttpUtility.HtmlEncode(v.teaser.Substring(0, 110).StripCuteEditor()) + "..." : HttpUtility.HtmlEncode(v.teaser).StripCuteEditor(),
                                    v.thumbnail_image_url,
                                    (v.teaser.Length > 110) ? HttpUtility.HtmlEncode(v.teaser.Substring(0, 110).StripCuteEditor()) + "..." : HttpUtility.HtmlEncode(v.teaser).StripCuteEditor(),
                                    cssClass,
                                    _sXeY,
                                    (isPremiumEpisodeList && v.IsFree) ? "is-premium is-free" : ((isPremiumEpisodeList && !v.IsFree) ? "is-premium" : ""),
                                    (isPremiumEpisodeList && v.IsFree) ? "is-free" : "",
                                    (isPremiumEpisodeList && v.IsFree) ? "<span class=\"free-label\">Free</span><!-- Premium Update: this is added when we have a free episode -->" : ""
                                    );


                                // Hover overlay: free premium episodes show to both anonymous and
                                // signed-in users, paid ones add a subscribe prompt for anonymous
                                // users, and non-premium items get the plain hover class.
                                html += @"
                                                <div class=""article-hover"" aria-hidden=""true""><!--  Premium Update: For non-premium videos we will still pull in a hover state -->
                                                    <div class=""{5}"">
                                                        <div class=""hover-top"">
                                                            <a href=""{0}"" class=""video {6}""><span class=""sr-only"">Play</span><span class=""icon-play-video""></span></a>
                                                        </div>
                                                    </div>
                                                    {7}
                                                    {4} <!-- Episode Num Season Num -->
                                                    <h3><a href='{0}' class=""{6}"">{2}</a></h3>
                                                    <p>{3}</p>
                                                </div>".Plug(
                                                url,
                                                HttpUtility.HtmlEncode(v.display_name_headline.StripCuteEditor()),
                                                (v.link_headline != null && v.link_headline != "") ? HttpUtility.HtmlEncode(v.link_headline) : HttpUtility.HtmlEncode(v.display_name_headline),
                                                (v.teaser.Length > 110) ? HttpUtility.HtmlEncode(v.teaser.Substring(0, 110).StripCuteEditor()) + "..." : HttpUtility.HtmlEncode(v.teaser).StripCuteEditor(),
                                                _sXeY,
                                                (isPremiumEpisodeList) ? ((v.IsFree) ? "hover-anon hover-auth" : "hover-auth hide-anon")  : "hover -free",
                                                (isPremiumEpisodeList && v.IsFree) ? "is-free" : "",
                                                (isPremiumEpisodeList && v.IsFree) ? "" : ((isPremiumEpisodeList) ?
                                                "<div class=\"hover-anon hide-auth\"><!--  Premium Update: For anon users -->\r\n\t\t\t                                                                                                <div class=\"hover-top\">\r\n\t\t\t\t                                                                                                <div class=\"center\">To watch this episode and every other episode of Trailhead Channel</div>\r\n\t\t\t\t                                                                                                <a href=\"/website-top-right\" class=\"btn\">Subscribe to the Magazine</a>\r\n\t\t\t                                                                                                </div>\r\n\t\t                                                                                                </div>"
                                                : "")
                                            );

                                // Closes the content and grid-item elements opened above.
                                html += @"</div><!-- end .content -->
                                        </div><!--end.grid-item-->";

                                // Only grid items count toward take, so page 1 with a featured
                                // video shows take grid items plus the featured one.
                                if (i == take)
                                {
                                    break;
                                }

                            }
                            // Portal markup: links always go to /videodetail, take is reset for
                            // each item, and there is no stop at take.
                            if (activePage.website.website_type.ToLowerInvariant() == "portal")
                            {
                                i++;

                                //guessing on id field for link
                                var _videoDetailURLlink = "";
                                // Slug from link_headline when it is set, otherwise from the
                                // display headline.
                                if (v.link_headline.IsSet())
                                    _videoDetailURLlink = helper.CleanUpFriendlyURL(v.friendly_url, v.link_headline);
                                else
                                    _videoDetailURLlink = helper.CleanUpFriendlyURL(v.friendly_url, v.display_name_headline);

                                // With a genre and a listing page headed "all", links use the
                                // genre's listing page id; otherwise they use the current listing
                                // page id.
                                if (_genre != null && (listingPage.display_name_headline.ToLowerInvariant() == "all" || listingPage.display_name_headline.ToLowerInvariant() == "all"))
                                    url = @"/videodetail/{0}/{1}/{2}".Plug(_videoDetailURLlink, _genre.relatedListingPage.id, v.id);
                                else
                                    url = @"/videodetail/{0}/{1}/{2}".Plug(_videoDetailURLlink, listingPage.id, v.id);

                                // Looks up the video's website and keeps the first result's
                                // headline.
                                Website[] site = controller.Get(v.website);

                                _subGenreURL = site[0].display_name_headline;
                                // Take is derived again for each item by the same rule as the
                                // panel choice above, so the pager gets 12 or 15.
                                take = 12;
                                if (listingPage.listing_type.ToLowerInvariant() != "videos")
                                    take = 15;
                                var _subgenreLink = _genre != null ? _genre.link_url : "";
                                // Related genres are attached to the video only when the lookup
                                // returns any.
                                var _relatedGenre = DataTableExtensionsGenre.ToGenres(db.GetRelated(Elsavel.Data.Genre.Category, v.id));

                                if (Elsavel.IEnumerableExtension.Safe(_relatedGenre).Any())
                                {
                                    v.genre_list = _relatedGenre;
                                }

                                // Carousel markup is used when the listing page has no genres or
                                // the carousel flag is set. The genre tag links to the genre's
                                // watch listing, and the site-name slot shows the formatted video
                                // date.
                                if (listingPage.genre_list.Count == 0 || isCarousel)
                                {
                                    html += @"<div class='caro-item'>
                                        <a href='{0}' class='video'><img class='lazy feat-img-sm' alt='{3}' data-src='{5}'></a>
                                        <div class='article-content'>
                                        <a href='{1}' class='tag btn'>{2}</a>
                                        <h3><a href='{0}'
                                                    onclick=""_gaq.push(['_trackEvent', 'video-listing-click', '', this.href]);"">
                                            {3}
                                            </a></h3>
                                        <div class='site-name'><a href='{1}' alt='{4}'>{4}</a></div>
                                        </div>
                                    </div>".Plug(
                                            url,
                                            _genre != null ? "/watchlisting/{0}/{1}".Plug(helper.CleanUpFriendlyURL("", _genre.display_name_headline), _genre.relatedListingPage.id) : "",
                                            _genre != null ? _genre.display_name_headline : "",
                                            HttpUtility.HtmlEncode(v.display_name_headline),
                                            helper.FormatVideoDate(v),
                                            v.thumbnail_image_url
                                            );
                                }
                                else
                                {

                                    // Grid markup for listings with genres; the site-name link
                                    // repeats the video link and shows the formatted date.
                                    html += @"<div class=""grid-item"">       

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
                                             ".Plug(
                                            url,
                                            _genre != null ? "/watchlisting/{0}/{1}".Plug(helper.CleanUpFriendlyURL("", _genre.display_name_headline), _genre.relatedListingPage.id) : "",
                                            _genre != null ? _genre.display_name_headline : "",
                                            HttpUtility.HtmlEncode(v.display_name_headline),
                                            helper.FormatVideoDate(v),
                                            v.thumbnail_image_url,
                                            (v.teaser.Length > 110) ? HttpUtility.HtmlEncode(v.teaser.Substring(0, 110).StripCuteEditor()) + "..." : HttpUtility.HtmlEncode(v.teaser).StripCuteEditor()
                                                                        );
                                    // A hidden native ad slot follows the first portal grid item
                                    // only.
                                    if (i == 1)
                                    {
                                        //place native post placement after the first video
                                        html += @"<div id='native' style='display:none;'><!-- in codebehind hardcoded -->
                                                <script>
                                                googletag.cmd.push(function() {googletag.display('native');});
                                                </script>
                                                </div>";
                                    }
                                }

                            }


                        } //foreach

                        // Caches the full markup for 1200 seconds (20 minutes) under the key built
                        // above.
                        cache.Set(_videoCacheKey, html, DateTime.UtcNow.AddSeconds(1200));

                        // The pager is set up before page is incremented below, so it sees the
                        // page just rendered.
                        activePage.SetUpPager(this.PagerControl, totalvideos, page, take);

                        // With a genre, the base link read by the markup becomes
                        // /watchlisting/{genre slug}/{its listing page id}.
                        if (_genre != null)
                        videoFriendlyURLBase = "/watchlisting/{0}/{1}".Plug(helper.CleanUpFriendlyURL("", _genre.display_name_headline), _genre.relatedListingPage.id);

                        // Every literal gets the same markup; panel visibility decides which one
                        // appears.
                        videoHtml.Text = html;
                        videoHtmlMag.Text = html;
                        portalVideoHtml.Text = html;
                        portalAllGenreVidosHtml.Text = html;
                        if (activePage.website.website_type.ToLowerInvariant() == "magazine")
                        {
                            // page is incremented in place. With page 1 and take 18 this gives
                            // newPage 2 and newStart (2 - 1) * 18 + 1 = 19.
                            this.newPage = ++page;
                            this.newTake = 12;
                            if (page > 1) this.newStart = ((page - 1) * take) + 1;
                            networkVideoListingPanel.Visible = false;
                            portalVideoListingPanel.Visible = false;
                        }
                        else if (activePage.website.website_type.ToLowerInvariant() == "network")
                        {
                            // Network: next page number and a take of 11; newStart keeps its
                            // earlier value.
                            this.newPage = ++page;
                            this.newTake = 11;
                            networkVideoListingPanel.Visible = true;
                            portalVideoListingPanel.Visible = false;
                        }
                        else if (activePage.website.website_type.ToLowerInvariant() == "portal") {
                            // relatedgenre listings use the full panel. Without a usable genre
                            // (null or cms_name "FALIED"), the see-all and load-more controls
                            // appear only when showSeeAll is false. With a genre, showSeeAll
                            // chooses see-all; otherwise load-more is shown.
                            if (listingPage.listing_type.ToLowerInvariant() == "relatedgenre") {
                                networkVideoListingPanel.Visible = false;
                                portalVideoListingPanel.Visible = false;
                                portalFullVideoListingPanel.Visible = true;
                                portalSeeAllGenreVideos.Visible = false;
                               
                                
                                portalSeeAllTopGenreVideos.Visible = false;
                                if (_genre == null || _genre.cms_name == "FALIED")
                                {
                                    if (!showSeeAll)
                                    {
                                        portalSeeAll.Visible = true;
                                        
                                        portalLoadMoreVideos.Visible = false;
                                        PortalLoadMore.Visible = true;
                                    }
                                }
                                else
                                {
                                    if (showSeeAll)
                                    {
                                        portalLoadMoreVideos.Visible = false;
                                        PortalLoadMore.Visible = false;
                                        portalSeeAll.Visible = true;

                                        portalSeeAllVideos.Visible = false;
                                        portalSeeAllTopGenreVideos.Visible = false;
                                    }
                                    else
                                    {
                                        PortalLoadMore.Visible = true;
                                        portalLoadMoreVideos.Visible = false;
                                        portalSeeAllVideos.Visible = false;
                                        portalSeeAllTopGenreVideos.Visible = false;
                                    }
                                }
                            }
                            else {
                                // Other portal listings use the short panel. Without a usable
                                // genre, see-all-videos appears only when showSeeAll is false.
                                // With a genre and showSeeAll, 'videos' listings and carousels
                                // show the top-genre see-all, and other types switch to the full
                                // panel with load-more; without showSeeAll, the load-more control
                                // is shown.
                                networkVideoListingPanel.Visible = false;
                                portalVideoListingPanel.Visible = true;
                                portalFullVideoListingPanel.Visible = false;
                                portalSeeAllTopGenreVideos.Visible = false;
                                portalSeeAllVideos.Visible = false;
                                if (_genre == null || _genre.cms_name == "FALIED")
                                {
                                    
                                    if (!showSeeAll)
                                    {
                                        portalSeeAllVideos.Visible = true;
                                        //Load more hidden
                                        portalLoadMoreVideos.Visible = false;
                                    }
                                }
                                else
                                {
                                    if (showSeeAll)
                                    {
                                        portalLoadMoreVideos.Visible = false;
                                        if (listingPage.listing_type.ToLowerInvariant() == "videos" || isCarousel)
                                        {
                                            portalSeeAllTopGenreVideos.Visible = true;
                                            portalFullVideoListingPanel.Visible = false;
                                            portalSeeAllVideos.Visible = false;
                                        }
                                        else
                                        {
                                            portalFullVideoListingPanel.Visible = true;
                                            portalSeeAllTopGenreVideos.Visible = false;
                                            portalSeeAllVideos.Visible = false;
                                            portalSeeAllGenreVideos.Visible = false;
                                            PortalLoadMore.Visible = true;
                                        }
                                    }
                                    else
                                    {
                                        portalLoadMoreVideos.Visible = true;
                                        portalSeeAllVideos.Visible = false;
                                        portalSeeAllGenreVideos.Visible = false;
                                    }

                                }
                            }
                            

                        }
                    }
                    else
                    {
                        // No videos: the whole listing panel is hidden.
                        VideoListingPanel.Visible = false;
                    }

                }
                catch (Exception ex)
                {
                    // Logs the exception and message, then rethrows, so the request still fails.
                    log.Exception(ex, ex.Message);
                    throw ex;
                }
            }

        }
    }
}
