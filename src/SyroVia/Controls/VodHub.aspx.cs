/*
 * Builds the HTML for a paged video listing and fills in a featured video's related data for
 * display. The listing control reads rows, page settings and listing-page data that its host
 * assigns before load. It may take the first row out as a featured video, find a sub-channel id
 * and an ad tag for it, and pass that video to the page's player control. It then writes video
 * cards in groups of nine, each group with a sidebar ad slot, puts the featured block after the
 * ninth or last card, and sets up the pager. The second control, on first load only, fills in a
 * featured video's genre, subgenre and topic lists, its pill, its cleaned friendly URL and the id
 * of its most specific listing page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Elsavel;
using Elsavel.Data;
using SyroVia.Web;
using System.Web.UI;
using Newtonsoft.Json;

/// <summary>
/// for  Videso Category Listing
/// </summary>

namespace SyroVia.Controls
{
    /// <summary>
    /// Builds its markup in OnLoad from the properties and fields below, which the host must set
    /// first. The result goes to PopularVidosHtml, or to Message when there are no rows or an
    /// exception occurs.
    /// </summary>
    public class VideoListingOneSubGenreorSubTopic : BaseUserControl
    {
        #region Properties
        /// <summary>
        /// Rows for the current page. The first row's total_row_count holds the count across all
        /// pages. When that count is over three, the first row is removed and becomes the featured
        /// video.
        /// </summary>
        public List<Elsavel.Data.Video> VideoListingData { get; set; }
        public List<Elsavel.Data.Video> asctListWithArticles { get; set; }
        /// <summary>
        /// When both subgenretopic and subgenre are set, subgenretopic wins in choosing
        /// listingPageId, and its display_name_headline becomes subgenreTopicName.
        /// </summary>
        public Elsavel.Data.SubGenre subgenre { get; set; }
        public Elsavel.Data.SubGenreTopic subgenretopic { get; set; }
        /// <summary>
        /// Set in OnLoad to the id of the listing page related to the topic or subgenre, or to 0
        /// when that lookup returns null. It keeps any value the host gave it when neither is set.
        /// It ends up in the featured player's ad parameters.
        /// </summary>
        public int listingPageId { get; set; }
        public int websiteId { get; set; }
        public string newslettersignupurl { get; set; }
        /// <summary>
        /// Every rendered card reads listingPage.id and its friendly URL, so this must be non-null
        /// whenever VideoListingData has rows. Otherwise the exception handler shows the empty-list
        /// message.
        /// </summary>
        public Elsavel.Data.ListingPage listingPage { get; set; }

        public Elsavel.Data.ListDetails thisListDetails { get; set; }

        public string fourth_html { get; set; }
        public Elsavel.Data.Menu FourthMenu { get; set; }

        public Elsavel.Data.Pill pill { get; set; }
        #endregion

        #region Controls
        /// <summary>
        /// Receives the whole listing HTML in a single assignment near the end of OnLoad.
        /// </summary>
        protected Literal PopularVidosHtml;
        protected PagerControl PagerControl;
        /// <summary>
        /// Made visible, with the text in Message, when there are no rows or when any exception is
        /// raised during load.
        /// </summary>
        protected HtmlGenericControl messageSection;
        protected Literal Message;
        #endregion

        #region Local Variables

        public BasePage thisPage;
        public string subgenreTopicName = "";
        public string selected_fourth_menu_name = "";
        /// <summary>
        /// Page size and zero-based page index, passed on to SetUpPager and used by the repeater
        /// handler. take also decides whether the second grid gets closed after the loop.
        /// </summary>
        public int take;
        public int page;
        /// <summary>
        /// Total video count across pages. It is one less than total_row_count when a featured
        /// video is taken out, so the pager does not count that video twice.
        /// </summary>
        public int totalvideos;
        /// <summary>
        /// Letter suffixes for the sidebar ad slot ids (adpos_rightA, adpos_rightB). vlItems
        /// indexes into this array and rises by at most one per load, so only "A" and "B" are ever
        /// read.
        /// </summary>
        protected string[] alpha = { "A", "B", "C", "D", "E", "F", "G", "H" };
        private Elsavel.Helper h = new Elsavel.Helper();

        /// <summary>
        /// The magazine sales block shows only when this flag is true and both magzineSalesImageURL
        /// and magzineSalesTargetURL are non-empty.
        /// </summary>
        public bool useOnSalesPage = false;
        public string magzineSalesImageURL = "";
        public string magzineSalesTargetURL = "";

        #endregion

        #region Control Events

        /// <summary>
        /// Steps in order: cache headers, listing page id, featured video and its ad tag, then the
        /// card grid, the closing markup and the pager. Any failure ends with the "No videos Found"
        /// message.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);
                thisPage = this.BasePage;

                // Marks the response as publicly cacheable for 4800 seconds from now.
                // SetValidUntilExpires tells the ASP.NET output cache to ignore client
                // cache-control headers that would otherwise invalidate it before then.
                Response.Cache.SetExpires(DateTime.Now.AddSeconds(4800));
                Response.Cache.SetCacheability(HttpCacheability.Public);
                Response.Cache.SetValidUntilExpires(true);

                Elsavel.Data.MagazineHomePage magazineHomePage = thisPage.GetMagazineHomePageFromCache(thisPage.cacheKeyHomePage, thisPage.website.magazine_homepage.id, thisPage.website.id);

                subgenreTopicName = subgenretopic == null ? subgenreTopicName : subgenretopic.display_name_headline;

                // The listing page id is looked up from the topic first and the subgenre second.
                // With neither set, listingPageId is left untouched.
                Elsavel.Data.ListingPage listingpage = new Elsavel.Data.ListingPage();
                if (subgenretopic != null)
                {
                    listingpage = db.GetRelated(Elsavel.Data.ListingPage.Category, subgenretopic.id).ToListingPage();
                    listingPageId = listingpage != null ? listingpage.id : 0;
                   
                }
                else if (subgenre != null)
                {
                    listingpage = db.GetRelated(Elsavel.Data.ListingPage.Category, subgenre.id).ToListingPage();
                    listingPageId = listingpage != null ? listingpage.id : 0;
                   
                }

                string thisTopic = subgenretopic == null ? (subgenre == null ? "" : subgenre.display_name_headline) : subgenreTopicName;
                string output = "";

                // Rendering happens only when at least one row exists. output was just set to
                // empty, so only the row check decides this.
                if ((VideoListingData != null) && (VideoListingData.Count > 0) && ((output == null) || (output == "")))
                {
                    output = "";

                    string subgenrename = "";
                    string outter_url = "";
                    // hasTopOut records that a featured video was taken out of the rows.
                    // subHasTopOut records that its block has already been written into the
                    // output.
                    bool hasTopOut = false;
                    bool subHasTopOut = false;
                    Elsavel.Data.Video TopOutArticle = new Elsavel.Data.Video();
                    string TopOut_html = "";
                    VideoController VC = new VideoController();

                    //NWF # 1592 - Requirement:->Update to get the link back to sub-channel from articles on Video Landing Page
                    //Requested On Functionality done to get the link to show related for Video TopOut
                    if (VideoListingData[0].total_row_count > 3)
                    {
                        // Worked example: total_row_count 25 gives totalvideos 24. The first row
                        // is reloaded in full by its id through VideoController and dropped from
                        // the grid rows. With a count of 3 or fewer, no video is featured and
                        // every row stays in the grid.
                        totalvideos = VideoListingData[0].total_row_count - 1;
                        TopOutArticle = VC.Get(VideoListingData[0].id);

                        VideoListingData = VideoListingData.Skip(1).ToList();
                        hasTopOut = true;
                    }
                    else
                    {
                        totalvideos = VideoListingData[0].total_row_count;
                    }

                    // tpURL becomes the featured video's detail link. SubChanId collects the id of
                    // the most specific related listing page found by the three lookups below.
                    string tpURL = "";
                    int SubChanId = 0;
                    if (hasTopOut)
                    {
                        // Runs only when the listing page has a genre whose relatedListingPage is
                        // still empty and the featured video has a genre list. The result is
                        // stored on the featured video's first genre entry. SubChanId keeps its
                        // previous value when the lookup returns null.
                        if ((listingPage.genre_list != null) && (listingPage.genre_list.Count > 0) && (listingPage.genre_list[0].relatedListingPage == null) && (TopOutArticle.genre_list != null) && (TopOutArticle.genre_list.Count > 0))
                        {
                            TopOutArticle.genre_list[0].relatedListingPage = db.GetRelated(Elsavel.Data.ListingPage.Category, listingPage.genre_list[0].id).ToListingPage();
                            SubChanId = (TopOutArticle.genre_list[0].relatedListingPage != null) ? TopOutArticle.genre_list[0].relatedListingPage.id : SubChanId;
                            subgenrename = TopOutArticle.genre_list[0].display_name_headline;
                        }
                        // The subgenres related to listingPage, not to the video, are written onto
                        // the featured video. This step runs after the genre step, so a match here
                        // overrides SubChanId and subgenrename.
                        TopOutArticle.subgenre_list = db.GetRelatedItemsWithWebsite(Elsavel.Data.SubGenre.Category, listingPage.id, listingPage.website).ToSubGenres();
                        if ((TopOutArticle.subgenre_list != null) && (TopOutArticle.subgenre_list.Count > 0) && (TopOutArticle.subgenre_list[0].relatedListingPage == null))
                        {
                            TopOutArticle.subgenre_list[0].relatedListingPage = db.GetRelated(Elsavel.Data.ListingPage.Category, TopOutArticle.subgenre_list[0].id).ToListingPage();
                            SubChanId = (TopOutArticle.subgenre_list[0].relatedListingPage != null) ? TopOutArticle.subgenre_list[0].relatedListingPage.id : SubChanId;
                            subgenrename = TopOutArticle.subgenre_list[0].display_name_headline;
                        }
                        // The topic lookup runs last, so when it matches, its listing page id and
                        // headline take priority over both the subgenre and the genre results.
                        TopOutArticle.subgenretopic_list = db.GetRelatedItemsWithWebsite(Elsavel.Data.SubGenreTopic.Category, listingPage.id, listingPage.website).ToSubGenreTopics();
                        if ((TopOutArticle.subgenretopic_list != null) && (TopOutArticle.subgenretopic_list.Count > 0) && (TopOutArticle.subgenretopic_list[0].relatedListingPage == null))
                        {
                            TopOutArticle.subgenretopic_list[0].relatedListingPage = db.GetRelated(Elsavel.Data.ListingPage.Category, TopOutArticle.subgenretopic_list[0].id).ToListingPage();
                            SubChanId = (TopOutArticle.subgenretopic_list[0].relatedListingPage != null) ? TopOutArticle.subgenretopic_list[0].relatedListingPage.id : SubChanId;
                            subgenrename = TopOutArticle.subgenretopic_list[0].display_name_headline;
                        }

                        // Worked example: a cleaned slug "clip", SubChanId 12 and video id 345
                        // give /videodetail/clip/12/345. SubChanId stays 0 when no lookup matched.
                        String TopOutFriendlyURLCleanedup = h.CleanUpFriendlyURL(TopOutArticle.friendly_url, TopOutArticle.display_name_headline);
                        tpURL = "/videodetail/{0}/{1}/{2}".Plug(TopOutFriendlyURLCleanedup, SubChanId, TopOutArticle.id);


                        int TopOutArticleAdTagId = 0;
                        // Ad tag search order: the video itself, then the listing page, then a
                        // homepage chosen by website_type, and finally the website id. The URL and
                        // the numeric tag id are always fetched together from the same source, and
                        // each call passes now plus cacheSeconds.
                        string TopOutArticleAdUrl = h.getAdTagUrl(AdTagsVideo.Category, TopOutArticle.id, DateTime.Now.AddSeconds(thisPage.cacheSeconds));


                        TopOutArticleAdTagId = h.getVideoAdTagID(AdTagsVideo.Category, TopOutArticle.id, DateTime.Now.AddSeconds(thisPage.cacheSeconds));

                        if (!TopOutArticleAdUrl.IsSet())
                        {
                            TopOutArticleAdUrl = h.getAdTagUrl(AdTagsVideo.Category, listingPage.id, DateTime.Now.AddSeconds(thisPage.cacheSeconds));
                            TopOutArticleAdTagId = h.getVideoAdTagID(AdTagsVideo.Category, listingPage.id, DateTime.Now.AddSeconds(thisPage.cacheSeconds));
                        }
                        
                       
                        // For magazine sites this step checks the tag id rather than the URL. It
                        // can replace a URL found earlier whenever that source's tag id was 0.
                        if(thisPage.website.website_type.ToLowerInvariant() == "magazine")
                        {
                            if (TopOutArticleAdTagId == 0)
                            {
                                TopOutArticleAdUrl = h.getAdTagUrl(AdTagsVideo.Category, thisPage.website.magazine_homepage.id, DateTime.Now.AddSeconds(thisPage.cacheSeconds));
                                TopOutArticleAdTagId = h.getVideoAdTagID(AdTagsVideo.Category, thisPage.website.magazine_homepage.id, DateTime.Now.AddSeconds(thisPage.cacheSeconds));
                            }
                        }


                        if ((!TopOutArticleAdUrl.IsSet()) && (thisPage.website.website_type.ToLowerInvariant() == "magazinepremium"))
                        {
                            TopOutArticleAdUrl = h.getAdTagUrl(AdTagsVideo.Category, thisPage.website.magazine_homepage.id, DateTime.Now.AddSeconds(thisPage.cacheSeconds));
                            TopOutArticleAdTagId = h.getVideoAdTagID(AdTagsVideo.Category, thisPage.website.magazine_homepage.id, DateTime.Now.AddSeconds(thisPage.cacheSeconds));
                        }

                        if ((!TopOutArticleAdUrl.IsSet()) && (thisPage.website.website_type.ToLowerInvariant() == "network"))
                        {
                            TopOutArticleAdUrl = h.getAdTagUrl(AdTagsVideo.Category, thisPage.website.network_homepage.id, DateTime.Now.AddSeconds(thisPage.cacheSeconds));
                            TopOutArticleAdTagId = h.getVideoAdTagID(AdTagsVideo.Category, thisPage.website.network_homepage.id, DateTime.Now.AddSeconds(thisPage.cacheSeconds));
                        }

                        if ((!TopOutArticleAdUrl.IsSet()) && (thisPage.website.website_type.ToLowerInvariant() == "portal"))
                        {
                            TopOutArticleAdUrl = h.getAdTagUrl(AdTagsVideo.Category, thisPage.website.portal_homepage.id, DateTime.Now.AddSeconds(thisPage.cacheSeconds));
                            TopOutArticleAdTagId = h.getVideoAdTagID(AdTagsVideo.Category, thisPage.website.portal_homepage.id, DateTime.Now.AddSeconds(thisPage.cacheSeconds));
                        }

                        if (!TopOutArticleAdUrl.IsSet())
                        {
                            TopOutArticleAdUrl = h.getAdTagUrl(AdTagsVideo.Category, thisPage.website.id, DateTime.Now.AddSeconds(thisPage.cacheSeconds));
                            TopOutArticleAdTagId = h.getVideoAdTagID(AdTagsVideo.Category, thisPage.website.id, DateTime.Now.AddSeconds(thisPage.cacheSeconds));
                        }

                        //Plug Ad Information to Control
                        string currentLabel = this.Page.AppRelativeVirtualPath;

                        #region Plug Ad Information to Control

                        // The player is set up only when the page has a control with this id. The
                        // featured video, its beacon, player id, ad URL and page path all go to
                        // that control, and the master page is flagged as having a player.
                        if (((VideoPlayerJSControl)this.thisPage.FindControl("VideoPlayerJSControl")) != null)
                        {

                            VideoPlayerJSControl vpC = ((VideoPlayerJSControl)this.thisPage.FindControl("VideoPlayerJSControl"));

                            vpC.videoId = TopOutArticle.id;
                            vpC.videoToPlay = TopOutArticle;
                            // AKAMAI MEDIA ANALYTICS PLUG IN BEACON ID 
                            vpC.mediaAnalyticsBeacon = thisPage.website.akamai_media_anlaytics_beacon;
                            // AKAMAI MEDIA ANALYTICS PLUG IN PLAYER ID
                            vpC.mediaAnalyticsPlayerId = AkamaiPlayerIdValue.VideoListing;
                            ((dynamic)thisPage.Master).HasPlayer = true;
                            // The section parameter is added only when the URL does not already
                            // carry it. Worked example: listingPageId 57 appends
                            // &cust_params=sect%3Dwatchall%2C57, which URL-decodes to
                            // sect=watchall,57.
                            if (TopOutArticleAdUrl.Contains("&cust_params=sect%3D"))
                                vpC.videoAds = TopOutArticleAdUrl;
                            else vpC.videoAds = TopOutArticleAdUrl + "&cust_params=sect%3Dwatchall%2C{0}".Plug(listingPageId.ToString());
                            vpC.pageView = currentLabel;
                            vpC.Visible = true;
                            vpC.videoPlayer = thisPage.website.vod_video_player;
                        }
                        #endregion Plug Ad Information to Control

                        // The placeholders are, in order: hero image, video id, detail URL,
                        // headline, teaser, player id, ad tag id, a bypassads flag that is added
                        // only when the tag id is positive, and the sub-channel name shown as the
                        // tag label.
                        TopOut_html = @"<!--   FEATURED VIDEO  -->
                                                    <!-- FEATURED VIDEO IN CODEBHIND printed after the first 9 -->
                                                    <section class='inline-video-feature no-margin-top'> 
                                                        <div class='wrapper'>
                                                            <h2 class='no-underline no-margin-bottom padding-top no-margin-top'>Featured Video</h2>                                                       
                                                            <div class='row padding-bottom'>
                                                                <div class='col-xs-12 col-sm-5'>
                                                                    <div class=""full-video"">
                                                                        <div class='frame-video hero-video popout-video auto-play play-twice'>
                                                                            <span class='close' style='display:none;'>&times;</span>
                                                                            <iframe class='lazy-frame video-check lazy' data-src='{0}'
                                                                                data-media-src='/video_iframev9.aspx?vid={1}&autoplay=true&video-player-id={5}&ad-tag-video-id={6}{7}'></iframe>
                                                                        </div>
                                                                    </div>
                                                                </div>
                                                                <div class='col-xs-12 col-sm-7'>
                                                                    <div class='article-content'>
                                                                        <a herf='#' class='tag btn'>{8}</a>
                                                                        <h3><a href='{2}' onclick=""_gaq.push(['_trackEvent', 'article-listing-click', '', this.href]); "">{3}</a></h3>
                                                                        <div class='trim' data-lines= '4'>
                                                                            <p>{4}</p>
                                                                        </div>
                                                                    </div> <!-- .article-content -->
                                                                </div> <!-- .col-xs-12 col-sm-7 -->
                                                           </div> <!-- .row padding-bottom -->
                                                        </div> <!-- .wrapper -->
                                                    </section>
                                            ".Plug(
                                TopOutArticle.hero_image_url,
                                TopOutArticle.id,
                                tpURL,
                                TopOutArticle.link_headline,
                                TopOutArticle.teaser,
                                thisPage.website.vod_video_player.id,
                                TopOutArticleAdTagId,
                                (TopOutArticleAdTagId > 0) ? "&bypassads=false" : "",
                                subgenrename
                                );
                    }

                    WebsiteController w = new WebsiteController();
                    // i counts the cards written so far. It decides where the first grid closes
                    // and where the featured block goes.
                    int i = 0;
                    string line_url = "";

                    // ads_number is taken from alpha[vlItems] at the start of each card. After the
                    // featured block raises vlItems to 1, later cards and the closing sidebar use
                    // "B".
                    string ads_number = "";
                    int vlItems = 0;
                    ShowsController SC = new ShowsController();

                    #region Creating HTML or Video Listing
                    // Opens the first grid and its left column. These stay open until the ninth
                    // card, or the last card when there are fewer than nine.
                    output = output + 
                        @"<section class='wrapper has-grid lastest-articles clearfix no-padding-bottom'>
                                                    <div class='row flex-grid'>
                                                        <div class='col-xs-12 col-sm-8 col-md-9'>
                                                            <div class='row video-grid'>";


                    foreach (Elsavel.Data.Video article in VideoListingData)
                    {

                        i++;
                        ads_number = alpha[vlItems];
                        string categoryFriendlyUrl = h.CleanUpFriendlyURL(article.friendly_url, article.display_name_headline);


                        // Each card uses listingPage.id as its sub-channel id. The featured video
                        // instead uses the SubChanId found by the related-page lookups above.
                        SubChanId = listingPage.id;
                        Elsavel.Data.ListingPage tlp = new Elsavel.Data.ListingPage();

                        if (SubChanId == 0)
                        {
                            SubChanId = listingPage.id;
                        }

                        line_url = "/videodetail/{0}/{1}/{2}".Plug(categoryFriendlyUrl, SubChanId, article.id);

                        // Only the link, the HTML-encoded headline and the thumbnail appear in
                        // this template. The thumbnail sits in data-src with the lazy class, so it
                        // loads on the client rather than through src.
                        output = output + @"
                                            <div class='grid-item col-xs-12 col-sm-6 col-md-4' >
                                                <div class=""content"">
                                                    <a href=""{0}"" alt=""{3}"" title=""{3}""
                                                        class=""article-link video""
                                                        ><img class=""lazy feat-img-sm"" 
                                                            data-src=""{5}"" 
                                                            alt=""{3}"" /></a>
                                                    <div class=""article-content"">
                                                        <h3><a href=""{0}"" alt=""{3}"" title=""{3}"" onclick=""_gaq.push(['_trackEvent', 'video-listing-click', '', this.href]);"">
                                                        {3}
                                                        </a></h3>
                                                    </div>
                                                </div><!-- end .content -->
                                            </div><!-- end .grid-item -->
                                                ".Plug(
                            line_url,
                            "/listing/video/{0}/{1}".Plug(h.CleanUpFriendlyURL(listingPage.friendly_url, listingPage.display_name_headline), SubChanId),
                            listingPage.display_name_headline,
                            HttpUtility.HtmlEncode(article.link_headline),
                            article.teaser,
                            article.thumbnail_image_url,
                            article.teaser);

                        // Closes the first grid and adds sidebar slot A. Worked example: with 5
                        // cards this fires at i = 5; with 12 cards it fires at i = 9 and cards 10
                        // to 12 go into the second section.
                        if ((i == 9) || ((i == VideoListingData.Count) && (i < 9)))
                        {
                            output = output + @"
                                                    </div> <!-- .row video-grid -->
                                                </div> <!-- .col-xs-12 col-sm-8 col-md-9 -->";



                            output = output + @"
            <!-- Sidebar first -->
            <div class='col-xs-12 col-sm-4 col-md-3 is-sidebar'>
                <!--hardcoded AdTagDisplay   AdPosition = adpos_right"
                    + ads_number + @"-->
                <div class='is-fixed has-ad'>
                    <div class='advertisement-label'>Advertisement</div>
                    <div id='adpos_right" + ads_number + @"'>
                        <script>
                            googletag.cmd.push(function () { googletag.display('adpos_right" + ads_number + @"'); });
                        </script>
                    </div>";


                            // The sales block goes inside the same fixed sidebar, just under the
                            // first ad slot.
                            if (useOnSalesPage == true && magzineSalesImageURL != null && magzineSalesImageURL.Length > 0 && magzineSalesTargetURL != null && magzineSalesTargetURL.Length > 0)
                            {
                                output = output + @"<!-- Sidebar second Magazine Sales Ad -->
                                <div class='padding-top margin-top'>
                                <div class='padding-bottom'><a href='{1}' target='_blank'><img src='{0}' alt='Magazine Cover' /></a></div>

                            <a href='{1}' class='btn full-gray' target='_blank'>Buy the Magazine</a>
                        </div>".Plug(magzineSalesImageURL, magzineSalesTargetURL);

                            }

                            // Closes the sidebar, the flex row and the first section, so later
                            // markup starts at the top level.
                            output = output + @"
                </div>
            </div> <!-- .sidebar -->
        </div> <!-- .row flex-grid -->
    </section> <!-- .wrapper has-grid lastest-articles clearfix -->";
                        }

                        // The featured block goes after the ninth card. With fewer cards, it goes
                        // after the last card, provided totalvideos is at least 3 and the block
                        // has not been written yet. When nothing was featured, TopOut_html is
                        // empty, yet vlItems still rises.
                        if (((i == 9) || ((totalvideos >= 3) && ((i == VideoListingData.Count) && (!subHasTopOut)))))
                        {
                            //Put Top Out Video Here 
                            output = output + TopOut_html;

                            vlItems++;
                            subHasTopOut = true;

                            // The second section opens only when totalvideos is over 9. Worked
                            // example: 24 in total opens it after the ninth card, and the
                            // remaining cards fill it.
                            if (totalvideos > 9)
                                output = output + @"
                                        <!-- second set of 9 or remaining videos -->
                                        <section class='wrapper has-grid lastest-articles clearfix'>
                                                <div class='row flex-grid video-grid' id='grid-0001'>
                                                    <div class='col-xs-12 col-sm-8 col-md-9'>
                                                        <div class='row'>";
                        }

                    }//***End of Foreach
                    #endregion

                    #region output

                    // After more than nine cards, the second grid is closed with sidebar slot B
                    // only when i is below take. Worked example: with take 18, i = 17 closes it,
                    // while i = 18 adds nothing here.
                    if (i > 9)
                    {
                        if (!(i > take - 1))
                        {
                            output = output + @"
                                            </div> <!-- .row video-grid -->
                                        </div> <!-- .col-xs-12 col-sm-8 col-md-9 -->
                                        <!-- Sidebar second -->
                                        <div class='col-xs-12 col-sm-4 col-md-3 is-sidebar'>
                                            <!--hardcoded AdTagDisplay   AdPosition = adpos_right" + ads_number + @"-->
                                            <div class='is-fixed has-ad'>
                                                <div class='advertisement-label'>Advertisement</div>
                                                <div id='adpos_right" + ads_number + @"'>
                                                    <script>
                                                        googletag.cmd.push(function () { googletag.display('adpos_right" + ads_number + @"'); });
                                                    </script>
                                                </div>
                                            </div>
                                        </div> <!-- .sidebar -->";

                            output = output + @"
                                    </div> <!-- .row flex-grid-->
                                </section> <!-- .wrapper has-grid lastest-articles clearfix -->";    
                        }
                    }
                    else if (subHasTopOut && (totalvideos > 9))
                    {


                        // Lists of nine or fewer items close the second grid here when it was opened.
                        output = output + @"
                                            </div> <!-- .row video-grid -->
                                        </div> <!-- .col-xs-12 col-sm-8 col-md-9 -->
                                    </div> <!-- .row flex-grid-->
                                </section> <!-- .wrapper has-grid lastest-articles clearfix -->";
                    }
                    #endregion
                    // The whole listing is written in this single assignment. An exception raised
                    // before this point leaves the literal unset.
                    PopularVidosHtml.Text = output;

                    // The pager gets the total count without the featured video, along with the
                    // page index and page size taken from the host.
                    thisPage.SetUpPager(PagerControl, totalvideos, page, take);



                }
                else
                {
                    messageSection.Visible = true;
                    Message.Text = "No videos Found";
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged and shown to the visitor the same way as an empty list,
                // and it is not rethrown.
                log.Exception(ex, ex.Message);

                messageSection.Visible = true;
                Message.Text = "No videos Found";
            }
        }



        #endregion

        #region Functions
        /// <summary>
        /// Handles repeater items. It writes the cleaned friendly URL into two literals, each only
        /// when it exists. It also marks the item at index page * take with id="endrequest"; for
        /// example, page 2 with take 18 marks index 36. That item must contain an "endrequest"
        /// literal, because its lookup is cast without a null check.
        /// </summary>
        protected void VideoListingSubcategoryRepeater_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            Elsavel.Data.Video listingArticle = (Elsavel.Data.Video)e.Item.DataItem;
            Elsavel.Helper h = new Elsavel.Helper();

            string categoryFriendlyUrl = h.CleanUpFriendlyURL(listingArticle.friendly_url, listingArticle.display_name_headline);

            if (((Literal)e.Item.FindControl("VideoFriendlyURL")) != null)
                ((Literal)e.Item.FindControl("VideoFriendlyURL")).Text = categoryFriendlyUrl;

            if (((Literal)e.Item.FindControl("VideoFriendlyURL2")) != null)
                ((Literal)e.Item.FindControl("VideoFriendlyURL2")).Text = categoryFriendlyUrl;

            int startid = page * take;
            int counter = e.Item.ItemIndex + 1;

            Boolean bLastItem = false;

            if (counter == totalvideos)
            {
                bLastItem = true;
            }

            if (e.Item.ItemIndex == startid)
            {
                ((Literal)e.Item.FindControl("endrequest")).Text = " id=\"endrequest\"";
            }
        }
        #endregion
    }


    /// <summary>
    /// On first load it fills in a featured video's category lists, pill, cleaned friendly URL,
    /// listingID and photo alt text, ready for use in rendering.
    /// </summary>
    public class FeatauredVideo : BaseUserControl
    {
        /// <summary>
        /// The host assigns this before load. All work below is skipped unless its id is positive
        /// and cms_name is not "FAILED".
        /// </summary>
        public Elsavel.Data.Video FeaturedVideo = new Elsavel.Data.Video();
        public string photoAltText;

        #region Properties
        public string SectionHeadline { get; set; }
        public string VideoSectionHeadline { get; set; }
        public string featArticleVideoCSS { get; set; }
        public Elsavel.Data.Pill pill { get; set; }
        public int listingID { get; set; }
        /// <summary>
        /// listingType is not read or written anywhere in this class.
        /// </summary>
        public string listingType { get; set; }
        #endregion Properties 

        #region Control Events
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                // base.OnLoad is called only inside this branch, so on a postback neither it nor
                // any of the setup below runs.
                if (!IsPostBack)
                {
                    base.OnLoad(e);
                    BasePage thisPage = this.BasePage;

                    Response.Cache.SetExpires(System.DateTime.Now.AddSeconds(4800));
                    Response.Cache.SetCacheability(HttpCacheability.Public);
                    Response.Cache.SetValidUntilExpires(true);

                    if ((FeaturedVideo != null) && (FeaturedVideo.id > 0) && (FeaturedVideo.cms_name != "FAILED"))
                    {

                        // VideoSectionHeadline is built only when SectionHeadline is non-empty.
                        // Otherwise it keeps whatever value the host gave it.
                        if ((SectionHeadline != null) && (SectionHeadline != ""))
                            VideoSectionHeadline = "<div class=\"col-xs-12\"><h2><span>{0}</span></h2></div>".Plug(SectionHeadline);

                        // Each category list is loaded from the database only when it is null or
                        // empty, so lists the host already filled are kept as they are.
                        if ((FeaturedVideo.genre_list == null) || (FeaturedVideo.genre_list.Count == 0))
                        {
                            FeaturedVideo.genre_list = db.GetRelated(Elsavel.Data.Genre.Category, FeaturedVideo.id).ToGenres();
                        }

                        if ((FeaturedVideo.subgenre_list == null) || (FeaturedVideo.subgenre_list.Count == 0))
                        {
                            FeaturedVideo.subgenre_list = db.GetRelated(Elsavel.Data.SubGenre.Category, FeaturedVideo.id).ToSubGenres();
                        }

                        if ((FeaturedVideo.subgenretopic_list == null) || (FeaturedVideo.subgenretopic_list.Count == 0))
                        {
                            FeaturedVideo.subgenretopic_list = db.GetRelated(Elsavel.Data.SubGenreTopic.Category, FeaturedVideo.id).ToSubGenreTopics();
                        }

                        Elsavel.Helper h = new Elsavel.Helper();

                        // If the pill lookup throws, the pill falls back to empty display text and
                        // an empty link, so the rest of the setup still runs.
                        try
                        {
                            pill = new Elsavel.Data.Pill();
                            pill = h.GetVideoPillTextAndLink(FeaturedVideo);
                        }
                        catch
                        {
                            pill = new Elsavel.Data.Pill();
                            pill.DisplayText = "";
                            pill.LinkUrl = "";
                        }

                        // The friendly URL is replaced with its cleaned form, built from
                        // link_headline. The listing control above builds its slugs from
                        // display_name_headline instead.
                        string categoryFriendlyUrl = h.CleanUpFriendlyURL(FeaturedVideo.friendly_url, FeaturedVideo.link_headline);
                        FeaturedVideo.friendly_url = categoryFriendlyUrl;

                        //setting listingpage vars
                        Elsavel.Data.ListingPage listingpage = new Elsavel.Data.ListingPage();
                        int PillId = 0;
                        // listingID comes from the first entry of the most specific non-empty
                        // list: topic, then subgenre, then genre. It is 0 when all three lists are
                        // empty or the lookup returns null.
                        if (FeaturedVideo.subgenretopic_list != null && FeaturedVideo.subgenretopic_list.Count > 0)
                        {
                            listingpage = db.GetRelated(Elsavel.Data.ListingPage.Category, FeaturedVideo.subgenretopic_list[0].id).ToListingPage();
                            listingID = listingpage != null ? listingpage.id : 0;
                        }
                        else if (FeaturedVideo.subgenre_list != null && FeaturedVideo.subgenre_list.Count > 0)
                        {
                            listingpage = db.GetRelated(Elsavel.Data.ListingPage.Category, FeaturedVideo.subgenre_list[0].id).ToListingPage();
                            listingID = listingpage != null ? listingpage.id : 0;
                        }
                        else if (FeaturedVideo.genre_list != null && FeaturedVideo.genre_list.Count > 0)
                        {
                            listingpage = db.GetRelated(Elsavel.Data.ListingPage.Category, FeaturedVideo.genre_list[0].id).ToListingPage();
                            listingID = listingpage != null ? listingpage.id : 0;
                        }
                        else
                            listingID = 0;
                        // The teaser becomes the image alt text, so it may be empty whenever the
                        // video has no teaser.
                        photoAltText = FeaturedVideo.teaser;
                    }
                }
            }
            catch (Exception ex)
            {
                // Unlike the listing control, this one logs the exception and then rethrows it to
                // the page, instead of showing a message.
                log.Exception(ex, ex.Message);
                throw ex;
            }

        }
        protected void HideFeature()
        {
           
        }
        protected void ShowFeature()
        {
        }

        #endregion Control Eventsplug


    }
}
