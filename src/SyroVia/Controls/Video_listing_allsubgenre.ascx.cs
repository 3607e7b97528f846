/*
 * Builds the HTML for a video listing page that shows one section per subgenre, and caches the
 * response publicly. When FeaturedVideo is set, OnLoad first builds a featured video block with a
 * subgenre tag link and an ad tag id for the player. It then walks listingPage.subgenre_list and
 * fetches up to nine videos per subgenre through a stored procedure filtered by the genres linked
 * to that subgenre. It renders each non-empty group as a grid section with tag pills, an optional
 * See All link and a lettered sidebar ad slot. The featured block is placed right after the first
 * rendered section. Everything is concatenated into one string and assigned to the
 * SubGenreListHtml literal.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Web.Configuration;
using Elsavel;
using Elsavel.Data;
using Menu = Elsavel.Data.Menu;
using System.Web.UI.WebControls;
namespace SyroVia.Controls
{
    public partial class VideoListingAllSubGenre : BaseUserControl
    {

        /// <summary>
        /// Shared helper for ad tag lookups, pill text and links, and URL slug clean-up in both the
        /// featured block and the per-subgenre loop.
        /// </summary>
        protected Helper h = new Helper();
        /// <summary>
        /// Each subgenre group that has videos takes the next letter in order, so its sidebar ad
        /// slot gets its own id, from adpos_rightA to adpos_rightH. Groups with no videos do not
        /// use up a letter. Groups after the last letter render without a sidebar ad slot.
        /// </summary>
        protected string[] alpha = new string[] { "A", "B", "C", "D", "E", "F", "G", "H" };
        /// <summary>
        /// Set from BasePage at the start of OnLoad, then read for the website record, websiteID
        /// and cache lifetimes.
        /// </summary>
        public BasePage thisPage;
        /// <summary>
        /// Replaced in OnLoad with listingPage.subgenre_list, so any value assigned earlier is
        /// discarded once that list has entries.
        /// </summary>
        public List<Elsavel.Data.SubGenre> subgenreList { get; set; }
        public Elsavel.Data.Genre genre { get; set; }
        /// <summary>
        /// Must be assigned before load for anything to render: it supplies the subgenre list, the
        /// listing_order passed to the stored procedure, and an id in the ad tag fallback chain.
        /// </summary>
        public ListingPage listingPage { get; set; }
        /// <summary>
        /// Optional; when null no featured block is built. When set, its subgenre_list and
        /// friendly_url are overwritten in place during load.
        /// </summary>
        public Video FeaturedVideo { get; set; }
        /// <summary>
        /// Holds the featured video's pill after load; the per-video loop uses its own local Pill
        /// of the same name instead.
        /// </summary>
        public Pill pill { get; set; }
        public Pill FeaturePill { get; set; }
        public string fourth_html { get; set; }
        public Menu FourthMenu { get; set; }

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);
                thisPage = BasePage;
                // 4800 seconds is 80 minutes of public caching; SetValidUntilExpires(true) makes
                // the ASP.NET output cache ignore client Cache-Control headers that would
                // otherwise invalidate the cached copy early.
                Response.Cache.SetExpires(DateTime.Now.AddSeconds(4800));
                Response.Cache.SetCacheability(HttpCacheability.Public);
                Response.Cache.SetValidUntilExpires(true);
                // Accumulates every subgenre section in render order, and becomes the literal's
                // text at the end.
                string html = "";
                string html2 = "";
                //number of videos to show. 9
                int video_take_count = 9;
                // Starts as an empty SubGenre rather than null and is replaced by the featured
                // video's first related subgenre when one exists; its id drives the later listing
                // page lookups.
                SubGenre sg2 = new SubGenre();
                //to show at the top of the page
                ListingPage lp2 = new ListingPage();
                string video_featured = "";
                //add the featured video to the top of the page
                if (FeaturedVideo != null)
                {
                    // Zero means no ad tag. Only magazine websites look one up, trying the video,
                    // then the listing page, then the magazine homepage, then the website, and
                    // stopping at the first non-zero result; e.g. if the video yields 0 and the
                    // listing page yields 12, then 12 is used and the last two lookups are
                    // skipped.
                    int videoAdTagID = 0;
                    if (thisPage.website.website_type.ToLowerInvariant() == "magazine")
                    {
                        videoAdTagID = h.getVideoAdTagID(AdTagsVideo.Category, FeaturedVideo.id, DateTime.Now.AddSeconds(thisPage.cacheSeconds));
                        if (videoAdTagID == 0) videoAdTagID = h.getVideoAdTagID(AdTagsVideo.Category, listingPage.id, DateTime.Now.AddSeconds(thisPage.cacheSeconds));
                        if(videoAdTagID == 0)videoAdTagID = h.getVideoAdTagID(AdTagsVideo.Category, thisPage.website.magazine_homepage.id, DateTime.Now.AddSeconds(thisPage.cacheSeconds));
                        if (videoAdTagID == 0) videoAdTagID = h.getVideoAdTagID(AdTagsVideo.Category, thisPage.website.id, DateTime.Now.AddSeconds(thisPage.cacheSeconds));
                    }
                    pill = new Pill();
                    // If the helper throws, the pill falls back to empty text and link instead of
                    // failing the whole control.
                    try
                    {
                        pill = h.GetVideoPillTextAndLink(FeaturedVideo);
                    }
                    catch
                    {
                        pill.DisplayText = "";
                        pill.LinkUrl = "";
                    }
                    // Reloads the video's subgenres limited to this website, which decides whether
                    // a tag link can be built.
                    FeaturedVideo.subgenre_list = db.GetRelatedItemsWithWebsite(SubGenre.Category, FeaturedVideo.id, thisPage.websiteID).ToSubGenres();
                    string video_pilltag = "";
                    // With no related subgenre, no tag link is built, so video_pilltag stays empty
                    // unless a listing page is found below.
                    if (FeaturedVideo.subgenre_list.Count < 1)
                    {
                        pill.DisplayText += $"<!-- NO SUBGENRE RELATED TO VIDEO ID: {FeaturedVideo.id} NAME: {FeaturedVideo.display_name_headline} -->";
                    }
                    else
                    {
                        sg2 = FeaturedVideo.subgenre_list[0];
                        // Fetches the subgenre's listing page through the long cache lifetime so
                        // the album URL can carry its id, or 0 when none is found.
                        sg2.relatedListingPage = db.GetRelatedItemsWithWebsiteCache(ListingPage.Category, sg2.id, thisPage.websiteID, DateTime.Now.AddSeconds(thisPage.cacheSecondsLong)).ToListingPage();
                        // Album URL takes the form /listing/video/{cleaned subgenre name}/{listing
                        // page id}.
                        var albumURL = $"/listing/video/{h.CleanUpFriendlyURL("", sg2 != null ? sg2.display_name_headline : "-")}/{ sg2?.relatedListingPage?.id ?? 0}";
                        pill.DisplayText = sg2.display_name_headline;
                        video_pilltag = $"<a href='{albumURL}' class='tag btn' style='margin-top:50px;' >{pill.DisplayText}</a>";
                    }
                    // Looks the listing page up again by subgenre id for this website; when found,
                    // the tag link and URL are rebuilt from this result, replacing the ones built
                    // above.
                    lp2 = db.GetRelatedItemsWithWebsite(ListingPage.Category, sg2?.id ?? 0, thisPage.websiteID).ToListingPage();

                    if (lp2 == null)
                    {
                        // Falls back to a lookup not limited to the website; if that also fails,
                        // only an HTML comment is appended to the pill text and no new tag link is
                        // made.
                        lp2 = db.GetRelated(ListingPage.Category, sg2?.id ?? 0).ToListingPage();
                        if (lp2 == null && sg2 != null)
                        {
                            pill.DisplayText += $"<!-- NO SUBGENRE LISTING PAGE RELATED TO SUBGENRE ID: {sg2.id} NAME: {sg2.display_name_headline} -->";
                        }
                        else if (lp2 == null && sg2 == null)
                        {
                            pill.DisplayText += $"<!-- NO SUBGENRE RELATED TO VIDEO ID: {FeaturedVideo.id} NAME: {FeaturedVideo.display_name_headline} -->";
                        }
                        else
                        {
                            sg2.relatedListingPage = lp2;
                            var albumURL = $"/listing/video/{h.CleanUpFriendlyURL("", sg2 != null ? sg2.display_name_headline : "-")}/{ sg2?.relatedListingPage?.id ?? 0}";
                            pill.DisplayText = sg2.display_name_headline;
                            video_pilltag = $"<a href='{albumURL}' class='tag btn' style='margin-top:50px;' >{pill.DisplayText}</a>";
                        }
                    }
                    else
                    {
                        sg2.relatedListingPage = lp2;
                        var albumURL = $"/listing/video/{h.CleanUpFriendlyURL("", sg2 != null ? sg2.display_name_headline : "-")}/{ sg2?.relatedListingPage?.id ?? 0}";
                        pill.DisplayText = sg2.display_name_headline;
                        video_pilltag = $"<a href='{albumURL}' class='tag btn' style='margin-top:50px;' >{pill.DisplayText}</a>";
                    }
                    string cleanFriendLink = h.CleanUpFriendlyURL(FeaturedVideo.friendly_url, FeaturedVideo.display_name_headline);
                    // Rewrites the video's own URL as /videodetail/{slug}/{listing page id}/{video
                    // id}; e.g. listing page 40 and video 7 give /videodetail/slug/40/7. The block
                    // below lazy-loads the player through data-media-src and adds bypassads=false
                    // only when an ad tag id was found.
                    FeaturedVideo.friendly_url = $"/videodetail/{cleanFriendLink}/{lp2?.id ?? 0}/{FeaturedVideo.id}";
                    //featured video - shows when not filtering only once
                    video_featured = $@"<!--   FEATURED VIDEO  -->
                                                    <!-- FEATURED VIDEO IN CODEBHIND printed after the first 9 -->
                                                    <section class='inline-video-feature'> 
                                                        <div class='wrapper'>
                                                            <h2 class='no-underline no-margin-bottom padding-top no-margin-top'>Featured Video</h2>                                                       
                                                            <div class='row padding-bottom'>
                                                                <div class='col-xs-12 col-sm-5'>
                                                                    <div class=""full-video"">
                                                                        <div class='frame-video hero-video popout-video auto-play play-twice'>
                                                                            <span class='close' style='display:none;'>&times;</span>
                                                                            <iframe class='lazy-frame video-check lazy' data-src='{FeaturedVideo.hero_image_url}'
                                                                                data-media-src='/video_iframev9.aspx?vid={FeaturedVideo.id}&autoplay=true&video-player-id={thisPage.website.vod_video_player.id}&ad-tag-video-id={videoAdTagID}{(videoAdTagID > 0 ? "&bypassads=false" : "")}'></iframe>
                                                                        </div>
                                                                    </div>
                                                                </div>
                                                                <div class='col-xs-12 col-sm-7'>
                                                                    <div class='article-content'>
                                                                        {video_pilltag}
                                                                        <h3><a href='{FeaturedVideo.friendly_url}' onclick=""_gaq.push(['_trackEvent', 'article-listing-click', '', this.href]); "">{FeaturedVideo.link_headline}</a></h3>
                                                                        <div class='trim' data-lines= '4'>
                                                                            <p>{FeaturedVideo.teaser}</p>
                                                                        </div>
                                                                    </div> <!-- .article-content -->
                                                           </div> <!-- .row padding-bottom -->
                                                        </div> <!-- .wrapper -->
                                                    </section>
                                            ";
                }

                //subgenres select list drives listing pages for each genre. Then the videos of that genre are used to create teh code
                //subgenre | and videos for that subgenre - both are filtered by the genre it is related to
                if (listingPage != null && listingPage.subgenre_list != null && listingPage.subgenre_list.Count > 0)
                {
                    // The outer check guarantees this list is non-null and non-empty before the
                    // loop runs.
                    subgenreList = listingPage.subgenre_list;
                    if (subgenreList.Safe().Any() && subgenreList.Count > 0)
                    {
                        // Counts only subgenres that returned videos; it picks the first section's
                        // padding, the point where the featured block is placed, and the ad slot
                        // letter.
                        int a_count = 0;
                        foreach (SubGenre item in subgenreList)
                        {
                            List<Video> thisSubVids = new List<Video>();
                            List<Video> thisSubVidsFiltered = new List<Video>();
                            List<Genre> genres = new List<Genre>();
                            //genres
                            genres = db.GetReverseRelated(Genre.Category, SubGenre.Category, item.id).ToGenres();

                            // Comma-joined genre ids for the stored procedure; e.g. genres 3 and 8
                            // give "3,8", and no genres give an empty string.
                            string genreIdList = "";
                            //convert it to string so we can use it in the stored proc
                            foreach (Genre genre in genres)
                            {
                                genreIdList = genreIdList + (genreIdList.Length > 0 ? "," + genre.id.ToString() : genre.id.ToString());
                            }

                            //we process a list of genres and a single videos list to prevent duplicates and run back to back. genres have few videos
                            thisSubVids = db.Sproc("[get_videos_by_genre_subgenre_orderby_pagination_fix]")
                                                                   .Parameter("@genreList", genreIdList)
                                                                   .Parameter("@subgenreList", item.id.ToString())
                                                                   .Parameter("@take", video_take_count)
                                                                   .Parameter("@page", 1)
                                                                   .Parameter("@orderby", listingPage.listing_order)
                                                                   .Parameter("@filterOutVideo", "")
                                                                   .GetTable()
                                                                   .ToVideosPremiumFilter();

                            // Subgenres with no videos render nothing and do not advance a_count.
                            if (thisSubVids.Count > 0)
                            {
                                // Null once every letter is used, which suppresses the sidebar ad
                                // markup for that section.
                                string alp = a_count < alpha.Length ? alpha[a_count] : null;

                                //skip duplicate videos
                                foreach (Video v in thisSubVids)
                                {
                                    // Keeps the first occurrence of each video id in the original
                                    // order; e.g. ids 5, 7, 5 become 5, 7.
                                    List<Video> videoCheck = thisSubVidsFiltered.Where(x => x.id == v.id).ToList();
                                    if (videoCheck.Count == 0)
                                    {
                                        thisSubVidsFiltered.Add(v);
                                    }
                                }

                                //latest articles section 1
                                string addtn_css = "no-padding-bottom";
                                // Only the first rendered section keeps its bottom padding; later
                                // ones get no-padding-bottom.
                                if (a_count == 0)
                                    addtn_css = "";

                                // Opens the section, heading, content column and video grid; these
                                // tags stay open until the closing block after the ad slot.
                                html = html + $@"<section class='wrapper has-grid lastest-articles clearfix {addtn_css}'>   
                                    <div class='row flex-grid'>
                                        <div class='col-xs-12'>
                                            <h2>{item.display_name_headline}</h2>
                                        </div>
                                        <div class='col-xs-12 col-sm-8 col-md-9'>
                                                <div class='row video-grid'>";//text right video grid open

                                // Ends up holding the last video's pill link, which the See All
                                // button uses.
                                string subgenrelink = "";
                                foreach (Video tv in thisSubVidsFiltered)
                                {
                                    // Local pill shadows the field so the featured video's pill is
                                    // left untouched.
                                    Pill pill = new Pill();
                                    try
                                    {
                                        pill = h.GetVideoPillTextAndLink(tv);
                                    }
                                    catch
                                    {
                                        pill = new Pill();
                                        pill.DisplayText = "";
                                        pill.LinkUrl = "";
                                    }

                                    int listingpageid = 0;
                                    // Depends only on the subgenre id, so every video in the group
                                    // gets the same listing page; a page whose cms_name is
                                    // "FAILED" is treated as missing and gives id 0.
                                    ListingPage lp = db.GetRelated(ListingPage.Category, item.id).ToListingPage();
                                    if (lp != null && lp.cms_name != "FAILED")
                                    {
                                        listingpageid = lp.id;
                                    }
                                    // Overwritten on each pass, so the subgenre's url ends as the
                                    // last video's pill link.
                                    item.url = pill.LinkUrl;
                                    subgenrelink = pill.LinkUrl;
                                    string cleanFriendLink = h.CleanUpFriendlyURL(tv.friendly_url, tv.display_name_headline);
                                    // Detail link format is /videodetail/{slug}/{listing page
                                    // id}/{video id}.
                                    var thisLink = $"/videodetail/{cleanFriendLink}/{listingpageid}/{tv.id}";

                                    // The tag button appears whenever the pill link is not null,
                                    // empty string included, and always shows the subgenre name
                                    // rather than the pill's own text.
                                    html = html + $@"
                                                        <div class='grid-item col-xs-12 col-sm-6 col-md-4'>       
                                                            <div class=""content"">
                                                                <a href=""{thisLink}"" alt=""{tv.link_headline}"" title=""{tv.link_headline}""
                                                                    class=""article-link video""
                                                                    ><img class=""lazy feat-img-sm feat-img-sm"" 
                                                                        data-src=""{tv.thumbnail_image_url}"" 
                                                                        alt=""{tv.link_headline}"" /></a>
                                                                <div class=""article-content"">
                                                                    {(pill.LinkUrl != null ? string.Format("<a href='{0}' class='tag btn'>{1}</a>", pill.LinkUrl, item.display_name_headline) : "")}
                                                                    <h3><a href=""{thisLink}"" alt=""{tv.link_headline}"" title=""{tv.link_headline}"" onclick=""_gaq.push(['_trackEvent', 'video-listing-click', '', this.href]);"">
                                                                    {tv.link_headline}
                                                                    </a></h3>
                                                                </div><!-- end .article-content -->
                                                            </div><!-- end .content -->
                                                         </div> <!-- end .grid-item col-xs-12 col-sm-6 col-md-4 -->
                                                         ";
                                }

                                // Reads the total from the first row, which exists because a
                                // non-empty result leaves at least one video after de-duplication;
                                // e.g. a total of 14 against 9 taken shows See All, and a total of
                                // 9 does not.
                                if (thisSubVidsFiltered[0].total_row_count > video_take_count)
                                {//we only make the see all link when there are more results than shown
                                    string tagcleanFriendLink = h.CleanUpFriendlyURL("", item.display_name_headline);
                                    html = html + $@"
                                                    <div class='col-xs-12'>
                                                        <a href = '{subgenrelink}' class='btn full-gray'>See All {item.display_name_headline}</a>
                                                    </div>";
                                }

                                // Doubled braces emit literal braces in the interpolated string,
                                // so the script calls googletag.display for the div id adpos_right
                                // plus the letter.
                                string adSlotHtml = alp == null ? "" : $@"<!--hardcoded AdTagDisplay   AdPosition = adpos_right{alp}-->
                                                <div class='is-fixed'>
                                                    <div class='advertisement-label'>Advertisement</div>
                                                    <div id='adpos_right{alp}'>
                                                        <script>
                                                            googletag.cmd.push(function () {{ googletag.display('adpos_right{alp}'); }});
                                                        </script>
                                                    </div>
                                                </div>";

                                //text right video grid close - close open tags
                                html = html + $@"</div> <!-- .row  video-grid-->
                                            </div><!-- END col-xs-12 col-sm-8 col-md-9 -->
                                            <!-- Sidebar second -->
                                            <div class='col-xs-12 col-sm-4 col-md-3 is-sidebar'>
                                                {adSlotHtml}
                                            </div> <!--.sidebar -->
                                        </div> <!-- .row flex-grid -->
                                    </section> <!-- .wrapper has-grid lastest-articles clearfix no-padding-bottom -->";

                                // Places the featured block after the first rendered section; if
                                // no subgenre returns videos, the featured block is never output.
                                if (a_count == 0)//first one goes after so it looks pretty
                                {
                                    html = html + video_featured;
                                }
                                a_count++;
                            }
                        }
                    }
                    // Assigned only when the listing page has subgenres; otherwise the literal is
                    // left as it was.
                    SubGenreListHtml.Text = html;
                }
            }
            catch (Exception ex)
            {
                // The exception is logged with its message and then thrown again, so the page
                // request still fails.
                log.Exception(ex, ex.Message);
                throw ex;
            }
        }
    }

}
