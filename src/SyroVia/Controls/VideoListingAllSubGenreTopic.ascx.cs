/*
 * Builds the HTML for a subgenre's video listing. Each related subgenre topic that has videos gets
 * one section: a grid of videos, an optional "See All" link, a sidebar ad slot and an optional
 * magazine sales ad. When a featured video is set, its block is built first and inserted right
 * after the first rendered topic section. OnLoad does all the work: it reads caller-set
 * properties, appends markup to subgenretopic_video_html and finally hands it to the
 * SubGenreListHtml literal. Listing-page links come from a two-step lookup: the website-scoped
 * relation first, then the unscoped one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using SyroVia.Web;
using Elsavel;
using Elsavel.Data;

namespace SyroVia.Controls
{
    /// <summary>
    /// User control that renders topic sections for the subgenre held in its properties. Callers
    /// set those properties before OnLoad runs, because OnLoad reads them directly.
    /// </summary>
    public class VideoListingAllSubGenreTopic : BaseUserControl
    {
        /// <summary>
        /// Set from BasePage at the start of OnLoad. Supplies the website, its id and the cache
        /// durations used by every lookup below.
        /// </summary>
        public BasePage thisPage;

        /// <summary>
        /// Accumulates all generated markup across topic sections. It starts empty and is only
        /// appended to, so its content ends up in SubGenreListHtml in the order the topics are
        /// visited.
        /// </summary>
        public String subgenretopic_video_html = "";
        public String selected_fourth_menu_name = "";
        public Elsavel.Helper helper = new Elsavel.Helper();
        /// <summary>
        /// Letters used as ad slot suffixes for the first eight rendered sections. Past that, the
        /// section number is used instead.
        /// </summary>
        protected string[] alpha = { "A", "B", "C", "D", "E", "F", "G", "H" };
        /// <summary>
        /// The sales ad is added to a sidebar only when this flag is true and both URLs below are
        /// non-null and non-empty.
        /// </summary>
        public Boolean useOnSalesPage = false;
        public String magzineSalesImageURL = "";
        public String magzineSalesTargetURL = "";
        /// <summary>
        /// Page size requested from the video controller. It is also the threshold for the "See
        /// All" link.
        /// </summary>
        public int take;
        /// <summary>
        /// Page number requested for every topic's video query.
        /// </summary>
        public int page;
        public int totalvideos;

        /// <summary>
        /// Receives the finished markup, but only when subgenre is set.
        /// </summary>
        protected global::System.Web.UI.WebControls.Literal SubGenreListHtml;

        /// <summary>
        /// Replaced in OnLoad by the cached topics related to subgenre, so any value set beforehand
        /// is discarded.
        /// </summary>
        public List<SubGenreTopic> subgenretopicList { get; set; }
        /// <summary>
        /// Must be set for any topic sections, and so any featured video block, to appear. OnLoad
        /// writes nothing to the literal when it is null.
        /// </summary>
        public SubGenre subgenre { get; set; }
        public Genre genre { get; set; }
        public int listingPageId { get; set; }
        /// <summary>
        /// Must be set by the caller. Its genre_list decides whether videos are fetched at all. On
        /// magazine sites its id is the second fallback in the featured video ad tag search.
        /// </summary>
        public ListingPage listingPage { get; set; }

        /// <summary>
        /// Optional. When null, no featured block is built and pill is never assigned here.
        /// </summary>
        public Video FeaturedVideo { get; set; }

        /// <summary>
        /// Created only in the featured-video branch, but its DisplayText is overwritten for every
        /// video in the grids. So without a featured video, a caller must have set it already.
        /// </summary>
        public Pill pill { get; set; }
        public string fourth_html { get; set; }
        public Menu FourthMenu { get; set; }



        /// <summary>
        /// Runs the whole build on page load. It does the featured block first, then the topic
        /// sections, then assigns the literal. Any exception is logged and rethrown, so it still
        /// reaches the page.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            try {
                base.OnLoad(e);
                thisPage = BasePage;
                // Marks the response publicly cacheable for 4800 seconds (80 minutes).
                // SetValidUntilExpires(true) makes the output cache ignore client
                // cache-invalidation headers until then.
                Response.Cache.SetExpires(DateTime.Now.AddSeconds(4800));
                Response.Cache.SetCacheability(HttpCacheability.Public);
                Response.Cache.SetValidUntilExpires(true);
                take = 9;
                // The page number comes from the query string, with 1 passed to ToInt for when it
                // is missing or unusable.
                page = Request.QueryString["page"].ToInt(1);
                List<Video> videoList = new List<Video>();

                // get featured video stuff going...
                string featuredVideoHtml = "";
                // s starts as a blank topic and stays that way if the featured video has no
                // related topics. The listing-page lookup below then runs with that blank topic's
                // id.
                SubGenreTopic s = new SubGenreTopic();
                // Holds the featured video's listing page. The topic loop later reuses the
                // variable for each topic's listing page.
                ListingPage l = new ListingPage();
                if (FeaturedVideo != null)
                {
                    int vAds = 0;
                    // Ad tag search for magazine sites. The first non-zero id wins, trying in
                    // order: the video, the current listing page, the magazine homepage, the
                    // website. On other sites vAds stays 0, so no bypassads flag is added to the
                    // player URL.
                    if (thisPage.website.website_type.ToLowerInvariant() == "magazine")
                    {
                        // video                            
                        vAds = helper.getVideoAdTagID(AdTagsVideo.Category, FeaturedVideo.id, DateTime.Now.AddSeconds(thisPage.cacheSeconds));
                        // listing
                        if (vAds == 0) vAds = helper.getVideoAdTagID(AdTagsVideo.Category, listingPage.id, DateTime.Now.AddSeconds(thisPage.cacheSeconds));
                        // home
                        if (vAds == 0) vAds = helper.getVideoAdTagID(AdTagsVideo.Category, thisPage.website.magazine_homepage.id, DateTime.Now.AddSeconds(thisPage.cacheSeconds));
                        // website
                        if (vAds == 0) vAds = helper.getVideoAdTagID(AdTagsVideo.Category, thisPage.website.id, DateTime.Now.AddSeconds(thisPage.cacheSeconds));
                    }

                    pill = new Pill();
                    // If the pill lookup throws, the fresh Pill keeps empty text and link instead
                    // of failing the page.
                    try
                    {
                        pill = helper.GetVideoPillTextAndLink(FeaturedVideo);
                    }
                    catch
                    {
                        pill.DisplayText = "";
                        pill.LinkUrl = "";
                    }

                    // Loads the featured video's topics for this website and stores them on the
                    // video object itself.
                    FeaturedVideo.subgenretopic_list = db.GetRelatedItemsWithWebsite(SubGenreTopic.Category, FeaturedVideo.id, thisPage.websiteID).ToSubGenreTopics();
                    string PillUrl = "";

                    // With no topics, only an HTML comment is appended to the pill text. The pill
                    // link is left empty unless the listing-page lookup below succeeds with the
                    // blank topic.
                    if (FeaturedVideo.subgenretopic_list.Count < 1)
                    {
                        pill.DisplayText += "<!-- NO SUBGENRE RELATED TO VIDEO ID: {0} NAME: {1} -->".Plug(FeaturedVideo.id, FeaturedVideo.display_name_headline);
                    }
                    else
                    {
                        // Only the first related topic drives the pill. The pill URL has the form
                        // /listing/video/{cleaned topic name}/{listing page id or 0}.
                        s = FeaturedVideo.subgenretopic_list[0];
                        s.relatedListingPage = db.GetRelatedItemsWithWebsiteCache(ListingPage.Category, s.id, thisPage.websiteID, DateTime.Now.AddSeconds(thisPage.cacheSecondsLong)).ToListingPage();
                        string PillFriendlyURL = "/listing/video/{0}/{1}".Plug(helper.CleanUpFriendlyURL("", s != null ? s.display_name_headline : "-"), s != null && s.relatedListingPage != null ? s.relatedListingPage.id : 0);
                        pill.DisplayText = s.display_name_headline;
                        PillUrl = "<a href='{1}' class='tag btn' style='margin-top:50px;' >{0}</a>".Plug(pill.DisplayText, PillFriendlyURL);
                    }
                    
                    // Second lookup of the topic's listing page, which overrides the cached one. A
                    // website-scoped relation is tried first, then the unscoped one. When either
                    // succeeds, PillUrl is rebuilt with that page's id.
                    l = db.GetRelatedItemsWithWebsite(ListingPage.Category, s != null ? s.id : 0, thisPage.websiteID).ToListingPage(); 
                    // When both lookups fail, l stays null and PillUrl keeps whatever the cached
                    // lookup above produced.
                    if (l == null)
                    {
                        l = db.GetRelated(ListingPage.Category, s != null ? s.id : 0).ToListingPage();
                        if (l == null && s != null)
                        {
                            pill.DisplayText += "<!-- NO SUBGENRE LISTING PAGE RELATED TO SUBGENRE ID: {0} NAME: {1} -->".Plug(s.id, s.display_name_headline);
                        }
                        else if (l == null && s == null)
                        {
                            pill.DisplayText += "<!-- NO SUBGENRE RELATED TO VIDEO ID: {0} NAME: {1} -->".Plug(FeaturedVideo.id, FeaturedVideo.display_name_headline);
                        }
                        else
                        {
                            s.relatedListingPage = l;
                            string PillFriendlyURL = "/listing/video/{0}/{1}".Plug(helper.CleanUpFriendlyURL("", s != null ? s.display_name_headline : "-"), s != null && s.relatedListingPage != null ? s.relatedListingPage.id : 0);
                            pill.DisplayText = s.display_name_headline;
                            PillUrl = "<a href='{1}' class='tag btn' style='margin-top:50px;' >{0}</a>".Plug(pill.DisplayText, PillFriendlyURL);
                        }
                    }
                    else
                    {
                        s.relatedListingPage = l;
                        string PillFriendlyURL = "/listing/video/{0}/{1}".Plug(helper.CleanUpFriendlyURL("", s != null ? s.display_name_headline : "-"), s != null && s.relatedListingPage != null ? s.relatedListingPage.id : 0);
                        pill.DisplayText = s.display_name_headline;
                        PillUrl = "<a href='{1}' class='tag btn' style='margin-top:50px;' >{0}</a>".Plug(pill.DisplayText, PillFriendlyURL);
                    }
                    // featured video html
                    string vID = helper.CleanUpFriendlyURL(FeaturedVideo.friendly_url, FeaturedVideo.display_name_headline);
                    // Overwrites the featured video's friendly_url in place, as
                    // /videodetail/{slug}/{listing id}/{video id}. For example, listing page 42
                    // and video 7 give /videodetail/{slug}/42/7, and a missing listing page gives
                    // 0 in the middle.
                    FeaturedVideo.friendly_url = "/videodetail/{0}/{1}/{2}".Plug(vID, l != null ? l.id : 0, FeaturedVideo.id);
                    // Placeholder mapping: {0} is the hero image (used as the iframe's lazy
                    // data-src), {1} is the video id and {2} its new URL. {5} is the pill anchor,
                    // {6} the website's VOD player id and {7} the ad tag. {8} adds
                    // &bypassads=false only when an ad tag was found.
                    featuredVideoHtml = @"<!--   FEATURED VIDEO  -->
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
                                                                        {5}
                                                                        <h3><a href='{2}' onclick=""_gaq.push(['_trackEvent', 'article-listing-click', '', this.href]); "">{3}</a></h3>
                                                                        <div class='trim' data-lines= '4'>
                                                                            <p>{4}</p>
                                                                        </div>
                                                                    </div> <!-- .article-content -->
                                                           </div> <!-- .row padding-bottom -->
                                                        </div> <!-- .wrapper -->
                                                    </section>
                                            ".Plug(FeaturedVideo.hero_image_url, FeaturedVideo.id, FeaturedVideo.friendly_url, FeaturedVideo.link_headline, FeaturedVideo.teaser, PillUrl, thisPage.website.vod_video_player.id, vAds, (vAds > 0) ? "&bypassads=false" : "");

                }



                // Without a subgenre, nothing below runs and the literal is left untouched. That
                // also drops any featured block built above.
                if (subgenre != null)
                {
                    // Topics come from a relation cache that lasts thisPage.cacheSeconds. They are
                    // visited in the order this list returns them.
                    subgenretopicList = db.GetRelatedCached(SubGenreTopic.Category, subgenre.id, DateTime.Now.AddSeconds(thisPage.cacheSeconds)).ToSubGenreTopics();
                    if (subgenretopicList.Safe().Any() && subgenretopicList.Count > 0)
                    {
                        string FriendlyURL = "";
                        // Starts at -1 so the first rendered section gets index 0. Topics without
                        // videos do not advance it.
                        int alphaIndex = -1;
                        foreach (SubGenreTopic subgenretopic in subgenretopicList)
                        {
                            int total_row_count = 0;
                            int listingPageId = 0;
                            // A listing page is attached to the topic only when it lacks one. The
                            // per-video loop below looks it up again anyway.
                            if (subgenretopic.relatedListingPage == null)
                            {
                                subgenretopic.relatedListingPage = db.GetRelated(ListingPage.Category, subgenretopic.id).ToListingPage();
                                listingPageId = subgenretopic.relatedListingPage != null ? subgenretopic.relatedListingPage.id : 0;
                            }


                            List<Genre> genreList = new List<Genre>();
                            List<SubGenre> subGenreList = new List<SubGenre>();
                            string SubGenreTopics = "";
                            // Comma-joined ids of the subgenres that point to this topic. For
                            // example, subgenres 3 and 8 give "3,8", and none gives an empty
                            // string.
                            subGenreList = db.GetReverseRelated(SubGenre.Category, SubGenreTopic.Category, subgenretopic.id, 0).ToSubGenres();   //get the related list for each subgenretopic
                            foreach (SubGenre subGenre in subGenreList)
                            {
                                SubGenreTopics += SubGenreTopics.Length > 0 ? "," + subGenre.id.ToString() : subGenre.id.ToString();
                            }

                            // get genre for subgenre list
                            string genreTopics = "";
                            // Genres are gathered for the control's subgenre, not for the topic.
                            // So genreTopics is the same string on every pass of the topic loop.
                            genreList = db.GetReverseRelated(Genre.Category, SubGenre.Category, subgenre.id, 0).ToGenres();
                            foreach (Genre genre in genreList)
                            {
                                genreTopics += genreTopics.Length > 0 ? "," + genre.id.ToString() : genre.id.ToString();
                            }

                            videoList = new List<Video>();  // clear the list
                            VideoController vc = new VideoController();
                            // load videos here...
                            if (listingPage.genre_list != null && listingPage.genre_list.Count > 0)
                            {
                                videoList = vc.GetRecentVideos(thisPage.website, take, page, genreTopics, SubGenreTopics, subgenretopic.id.ToString(), FriendlyURL);
                                if (videoList.Count > 0)
                                {
                                    // The total count is read from the first returned video. It
                                    // stays 0 when the list is empty or no query ran.
                                    total_row_count = videoList[0].total_row_count;
                                }
                            }
                            if (videoList.Count > 0)
                            {
                                // alphaIndex counts only rendered sections and picks the ad slot
                                // suffix (adpos_rightA, adpos_rightB, ...). The alpha array holds
                                // eight letters; a ninth section on takes its number (adpos_right9).
                                alphaIndex += 1;
                                string ali = alphaIndex < alpha.Length ? alpha[alphaIndex] : (alphaIndex + 1).ToString();
                                // Only the first rendered section keeps its bottom padding; later
                                // ones get no-padding-bottom.
                                string pb = "no-padding-bottom";
                                if(alphaIndex == 0)
                                pb = "";
                                // Opens the section, its heading and the video grid. The section
                                // stays open until the sidebar markup further down closes it.
                                subgenretopic_video_html +=
                                     @"<section class='wrapper has-grid lastest-articles clearfix {1}'>   
                                    <div class='row flex-grid'>
                                        <div class='col-xs-12'>
                                            <h2>{0}</h2>
                                        </div>
                                        <div class='col-xs-12 col-sm-8 col-md-9'>
                                                <div class='row video-grid'>"
                                        .Plug(subgenretopic.display_name_headline, pb);

                                string watchthe = "";
                                int listerID = 0;
                                int z = 0;
                                foreach (Video v in videoList)
                                {
                                    z++; // count of row
                                    var targetVideo = vc.Get(v.id);
                                    if (subgenretopic != null)
                                    {
                                        // The listing page is looked up again for every video,
                                        // website-scoped first and then unscoped. Since the topic
                                        // does not change within this loop, every pass gets the
                                        // same result.
                                        l = db.GetRelatedItemsWithWebsite(ListingPage.Category, subgenretopic.id, thisPage.websiteID).ToListingPage();
                                        if (l == null)
                                        {
                                            l = db.GetRelated(ListingPage.Category, subgenretopic.id).ToListingPage();
                                            if (l == null)
                                            {
                                                // With no listing page, one HTML comment is written
                                                // for each video and that video is skipped. So a
                                                // topic without a listing page renders an empty
                                                // grid.
                                                subgenretopic_video_html += "<!-- NO SUBGENRE LISTING PAGE RELATED TO SUBGENRE ID: {0} NAME: {1} -->".Plug(subgenretopic.id, subgenretopic.display_name_headline);
                                                continue;
                                            }
                                            else
                                            {
                                                subgenretopic.relatedListingPage = l;
                                                // listerID carries the listing page id into each
                                                // video URL and into the "See All" link.
                                                listerID = l.id;
                                            }
                                        }
                                        else
                                        {
                                            subgenretopic.relatedListingPage = l;
                                            listerID = l.id;
                                        }
                                    }
                                    string pillFriendlyURL = "/listing/video/{0}/{1}".Plug(helper.CleanUpFriendlyURL("", subgenretopic != null ? subgenretopic.display_name_headline : "-"), subgenretopic != null && subgenretopic.relatedListingPage != null ? subgenretopic.relatedListingPage.id : 0);
                                    pill.DisplayText = subgenretopic.display_name_headline;
                                    // The pill anchor goes only inside an HTML comment in the grid
                                    // item ({3}), so it is not shown on the page.
                                    String pillTag = "<a href='{1}' class='tag btn'>{0}</a>".Plug(pill.DisplayText, pillFriendlyURL);
                                    // Video links have the form
                                    // /videodetail/{slug}/{listerID}/{video id}, the same form
                                    // used for the featured video.
                                    string vfriendlyURL = "/videodetail/{0}/{1}/{2}".Plug(helper.CleanUpFriendlyURL(v.friendly_url, v.display_name_headline), listerID, v.id);
                                    subgenretopic_video_html += @"
                                                        <div class='grid-item col-xs-12 col-sm-6 col-md-4'>       
                                                            <div class=""content"">
                                                                <a href=""{0}"" alt=""{1}"" title=""{1}""
                                                                    class=""article-link video""
                                                                    ><img class=""lazy feat-img-sm feat-img-sm"" 
                                                                        data-src=""{2}"" 
                                                                        alt=""{1}"" /></a>
                                                                <div class=""article-content"">
                                                                    <!-- {3} -->
                                                                    <h3><a href=""{0}"" alt=""{1}"" title=""{1}"" onclick=""_gaq.push(['_trackEvent', 'video-listing-click', '', this.href]);"">
                                                                    {1}
                                                                    </a></h3>
                                                                </div><!-- end .article-content -->
                                                            </div><!-- end .content -->
                                                         </div> <!-- end .grid-item col-xs-12 col-sm-6 col-md-4 -->
                                                         "
                                                        .Plug(vfriendlyURL, v.link_headline, v.thumbnail_image_url, pillTag);
                                }


                                // The "See All" link appears only when the stored total for the
                                // topic exceeds one page; with take = 9, a total of 10 or more
                                // shows it if the topic has a listing page, and exactly 9 does not.
                                if (Convert.ToInt32(total_row_count) > take && l != null)
                                {
                                    // l here is what the last loop pass assigned: the topic's
                                    // listing page.
                                    string pFriendlyURL = helper.CleanUpFriendlyURL(l.friendly_url, l.display_name_headline);
                                    // The "See All" link reuses listerID with the listing page's
                                    // own cleaned URL. Its label is the topic headline.
                                    subgenretopic_video_html +=
                                    @"
                                                    <div class='col-xs-12'>
                                                        <a href = '/listing/video/{0}/{1}' class='btn full-gray'>See All {2}</a>
                                                    </div>".Plug(pFriendlyURL, listerID, subgenretopic.display_name_headline);
                                }

                                // Closes the grid and opens the sidebar with the ad slot named
                                // adpos_right plus ali. For example, the third rendered section
                                // gets adpos_rightC. The display call is queued on googletag.cmd,
                                // so it runs once the tag library is ready.
                                subgenretopic_video_html += @"</div> <!-- .row  video-grid-->
                                            </div><!-- END col-xs-12 col-sm-8 col-md-9 -->
                                            <!-- Sidebar second -->
                                            <div class='col-xs-12 col-sm-4 col-md-3 is-sidebar'>
                                                <!--hardcoded AdTagDisplay   AdPosition = adpos_right" + ali + @"-->
                                                <div class='is-fixed'>
                                                    <div class='advertisement-label'>Advertisement</div>
                                                    <div id='adpos_right" + ali + @"'>
                                                        <script>
                                                            googletag.cmd.push(function () { googletag.display('adpos_right" + ali + @"'); });
                                                        </script>
                                                    </div>";

                                // The sales block is repeated in every rendered section's sidebar
                                // when its settings are present.
                                if (useOnSalesPage && magzineSalesImageURL != null && magzineSalesImageURL.Length > 0
                                    && magzineSalesTargetURL != null && magzineSalesTargetURL.Length > 0)
                                {
                                    subgenretopic_video_html += @"<!-- Sidebar second Magazine Sales Ad -->
                                                    <div class='padding-top margin-top'>
                                                    <div class='padding-bottom'><a href='{1}' target='_blank'><img src='{0}' alt='Magazine Cover' /></a></div>

                                                <a href='{1}' class='btn full-gray' target='_blank'>Buy the Magazine</a>
                                            </div>".Plug(magzineSalesImageURL, magzineSalesTargetURL);
                                }

                                // Closes the sidebar, the row and the section opened for this
                                // topic.
                                subgenretopic_video_html += @"</div>
                                            </div> <!--.sidebar -->
                                        </div> <!-- .row flex-grid -->
                                    </section> <!-- .wrapper has-grid lastest-articles clearfix no-padding-bottom -->";
                                // The featured block is appended only after the first rendered
                                // section, so it appears at most once. It is never shown if no
                                // topic yields videos.
                                if (alphaIndex == 0)
                                    subgenretopic_video_html += featuredVideoHtml;
                            }

                        } // each subgenretopic

                    }

                    // The literal is assigned even when no topic rendered, in which case it gets
                    // an empty string.
                    SubGenreListHtml.Text = subgenretopic_video_html;
                }

            }
            catch (Exception ex)
            {
                // Logs the exception with its message, then rethrows it so the page's own error
                // handling still runs.
                log.Exception(ex, ex.Message);
                throw ex;
            }
        }
    }
}
