/*
 * Builds the markup for a video listing landing area when the page loads and writes it into
 * literal controls and panels declared in the companion designer part. The host must set
 * TrendingVideoListing, listingPage, subGenreItem, SubGenreCnt and FeaturedVideo before load. When
 * the trending list is null or empty, only the trending panel is hidden. For a site type of
 * "magazine", it renders one grid of trending cards for the current subgenre, then a "See All"
 * button, a sidebar ad slot with an optional magazine sales ad, and, on the first grid only, a
 * featured video block. A further branch, keyed on the type "magazinepremium", builds a featured
 * player, up to six popular cards, a load-more button and per-subgenre rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using log4net;
using Elsavel;
using Elsavel.Data;
using System.Configuration;

namespace SyroVia.Controls
{
    public partial class VideoListingLanding : BaseUserControl
    {
        /// <summary>
        /// Set from BasePage at the start of OnLoad; every later step reads the site type, site id
        /// and cache lengths through it.
        /// </summary>
        public BasePage thisPage;
        public int listingPageId { get; set; }
        /// <summary>
        /// Supplied by the host. Its subgenre_list sets how grids close and when the bottom spacer
        /// is added, its id feeds the ad fallback and the load-more button, and its listing_order
        /// sorts the category rows. Inside the trending loop, a local of the same name hides this
        /// property.
        /// </summary>
        public ListingPage listingPage { get; set; }
        /// <summary>
        /// Drives the whole control: null or empty hides the trending panel. The premium branch
        /// replaces it with its first six items, so the host sees at most six after load.
        /// </summary>
        public List<global::Elsavel.Data.Video> TrendingVideoListing { get; set; }
        public List<global::Elsavel.Data.Video> RecommendedVideoListing { get; set; }
        /// <summary>
        /// Its friendly_url is overwritten during load with the full "/videodetail/..." path, and
        /// its subgenre lists are filled, so the host's object changes.
        /// </summary>
        public global::Elsavel.Data.Video FeaturedVideo { get; set; }
        public Elsavel.Data.VideoPlayer videoPlayer { get; set; }        
        /// <summary>
        /// Shared helper for URL slugs, ad tag ids and pill text; one instance is used for the
        /// whole load.
        /// </summary>
        public Helper h = new Helper();
        /// <summary>
        /// The subgenre this grid renders. The featured-video steps may replace it with the
        /// featured video's first subgenre, and the premium cards may replace it again, so its
        /// value after load is not always the one the host set.
        /// </summary>
        public SubGenre subGenreItem;
        /// <summary>
        /// Filled by the featured-video steps; a failed lookup leaves an empty pill so later
        /// appends to DisplayText still work.
        /// </summary>
        public global::Elsavel.Data.Pill pill { get; set; }
        public bool showTrendingLink { get; set; }
        public bool showRecommendLink { get; set; }
        public string trendRecommend { get; set; }
        /// <summary>
        /// Zero means "unknown": the premium branch then uses the list count plus one as the
        /// end-marker position; any other value is used as given.
        /// </summary>
        public int total_trending_videos { get; set; }
        public int total_recommended_videos { get; set; }
        /// <summary>
        /// Suffix table for the sidebar ad slot id, indexed by grid position minus one.
        /// </summary>
        protected string[] alpha = new string[] { "A", "B", "C","D","E","F","G","H"};
        /// <summary>
        /// One-based position of this grid on the page; 1 is the first, default subgenre grid. It
        /// picks the padding class, which closing markup is emitted, the ad slot suffix, and
        /// whether the featured block appears.
        /// </summary>
        public int SubGenreCnt { get; set; }
        /// <summary>
        /// The magazine sales ad is added to a sidebar only when this is true and both URL fields
        /// are non-null and non-empty.
        /// </summary>
        public bool useOnSalesPage = false;
        public string magzineSalesImageURL = "";
        public string magzineSalesTargetURL = "";
        /// <summary>
        /// Set to the subgenre headline as plain text in the magazine fallback path, but to
        /// ready-made h2 markup in the premium branch.
        /// </summary>
        public string VideoSectionHeader;

        /// <summary>
        /// All rendering happens here in one pass; the method reads the host-set properties and
        /// writes the result into the literals and panel visibility.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {

            // Any exception below is caught at the end, logged and thrown again.
            try
            {


                // Runs the base load first; the rest of the method reads BasePage, db and log
                // afterwards.
                base.OnLoad(e);

                thisPage = BasePage;

                // Marks the response publicly cacheable for 4800 seconds (80 minutes) from now.
                Response.Cache.SetExpires(DateTime.Now.AddSeconds(4800));
                Response.Cache.SetCacheability(System.Web.HttpCacheability.Public);
                // With this set, the output cache keeps serving the cached copy until it expires,
                // even when a client sends cache-invalidating headers.
                Response.Cache.SetValidUntilExpires(true);

                Web.WebsiteController siteController = new Web.WebsiteController();
                // Holds the detail link of the card being built; reassigned for every card in each
                // loop.
                string link = "";
                // Holds the featured video's subgenre tag button markup; stays empty when no
                // listing page is found.
                string subgenreCondition = "";
                // Markup attribute placed into each card's opening div. It stays empty on the
                // magazine path, and the premium loop sets it to the end-request id.
                string _ImageStyle = "";
                // Incremented once for every trending item, including items that are skipped, so
                // after the magazine loop it equals the list count.
                int videoCount = 0;
                int vidCount = 0;

                // Null and empty are treated the same: the trending panel is hidden, and none of
                // the literals are written on this request.
                if (TrendingVideoListing == null || TrendingVideoListing.Count() == 0)
                {
                    FeatureTrendingPanel.Visible = false;
                }
                else
                {
                    #region "Magazine website type" //  PREMIUM EXCLUDED CODE
                    // SubGenreCnt 1 to 8 takes its letter from the eight-entry alpha table; a
                    // later grid takes its number. Any value below 1 throws before the website
                    // type is even checked. This lookup runs for every site type whenever trending
                    // videos exist. For example, SubGenreCnt 3 gives "C", and the sidebar ad slot
                    // becomes adpos_rightC.
                    string sSubGenreCnt = SubGenreCnt <= alpha.Length ? alpha[(SubGenreCnt - 1)].ToString() : SubGenreCnt.ToString();
                    // The site type is compared after ToLowerInvariant, so "Magazine" and
                    // "MAGAZINE" also match.
                    if (thisPage.website.website_type.ToLowerInvariant() == "magazine")
                    {

                        // Collects the featured video markup before it is appended to Div_Open.
                        string strOutput = "";

                        // Reused scratch holder for the most recent listing page lookup. Later
                        // steps read whatever the last lookup left in it, for example the featured
                        // detail link id.
                        Elsavel.Data.ListingPage listingPageObjectlat = new Elsavel.Data.ListingPage();
                        string subgenre_headline = "";
                        // When total_trending_videos is zero, the count plus one is used; for
                        // example, 7 items give 8.
                        if (total_trending_videos == 0) vidCount = TrendingVideoListing.Count + 1; else vidCount = total_trending_videos;
                        // Accumulates the entire grid: the section opening, every card, the
                        // closing tags, the sidebar and the featured block, in that order. It is
                        // written to RecentVideoHTML once at the end.
                        string Div_Open = "";
                        // list_pageId 0 means no listing page has been found yet for the current
                        // card; the trending loop relies on this to decide when to fall back to
                        // the subgenre lookup.
                        string powerLinkSrc = ""; int list_pageId = 0;
                        string noPadCssClass = "no-padding-bottom";

                        // Example: grid 1 gets an empty class in slot {1}, while grid 3 gets
                        // "no-padding-bottom" so grids stack without a bottom gap.
                        if (SubGenreCnt == 1) //IF SUBGENRE DEFAULT SET TO "ALL"
                            noPadCssClass = "";

                        // The section opening is emitted only when a subgenre is set. The
                        // subgenre's listing page is fetched here, with a website-scoped cache
                        // lifetime, because the "See All" link and the sidebar steps read it
                        // later.
                        if (subGenreItem != null)
                        {
                            //get relatedListingPage for the Subgenre   
                            subGenreItem.relatedListingPage = db.GetRelatedItemsWithWebsiteCache(ListingPage.Category, subGenreItem.id, thisPage.websiteID, System.DateTime.Now.AddSeconds(BasePage.cacheSecondsLong), -1).ToListingPage();


                            // Slot {0} takes the subgenre headline and slot {1} takes the padding
                            // class. The section, row and inner column opened here stay open until
                            // one of the closing blocks after the loop.
                            Div_Open = Div_Open + @"<section class='wrapper has-grid lastest-articles clearfix {1}'>   
                            <div class='row flex-grid video-grid'>
                                <div class='col-xs-12'>
                                    <h2>{0}</h2>
                                </div>
                                <div class='col-xs-12 col-sm-8 col-md-9'>
                                        <div class='row video-grid'>"
                                                            .Plug(
                                                                subGenreItem.display_name_headline, noPadCssClass
                                                            );
                        }

                        // Each card needs a listing page id for its detail link. The first
                        // subgenre topic's page is tried first, then the first subgenre's page;
                        // items with neither are skipped and leave only an HTML comment.
                        foreach (Elsavel.Data.Video item in TrendingVideoListing)
                        {
                            videoCount++;
                            // Topic lookups use the website-scoped cache with the long cache
                            // lifetime from BasePage.
                            List<SubGenreTopic> subgenre_topic_list = db.GetRelatedItemsWithWebsiteCache(SubGenreTopic.Category, item.id, thisPage.websiteID, System.DateTime.Now.AddSeconds(BasePage.cacheSecondsLong), -1).ToSubGenreTopics();
                            if (subgenre_topic_list != null && subgenre_topic_list.Count > 0)
                            {
                                ListingPage listingPage = new ListingPage();
                                // This topic lookup is not scoped to the website or cached. When
                                // it finds a page, that page's id and headline are used and the
                                // subgenre fallback below is skipped.
                                listingPage = db.GetRelated(ListingPage.Category, subgenre_topic_list[0].id, -1).ToListingPage();
                                if (listingPage != null)
                                {
                                    list_pageId = listingPage.id;
                                    subgenre_headline = listingPage.display_name_headline;
                                }

                            }
                            // Reached when the topic path found no page, for example when the
                            // video has no topics or its first topic has no listing page.
                            if (list_pageId == 0)
                            {
                                //get subgenres
                                item.subgenre_list = db.GetRelatedItemsWithWebsiteCache(SubGenre.Category, item.id, thisPage.websiteID, System.DateTime.Now.AddSeconds(BasePage.cacheSecondsLong), -1).ToSubGenres();
                                // A video with no subgenres adds a diagnostic HTML comment with
                                // its id and name and produces no card.
                                if (item.subgenre_list == null ||  item.subgenre_list.Count < 1)
                                {
                                    Div_Open = Div_Open + " < !-- NO SUBGENRE RELATED TO VIDEO ID: {0} NAME: {1} -->".Plug(item.id, item.display_name_headline);
                                    continue;
                                }
                                if (item.subgenre_list != null)
                                {
                                    // Only the first subgenre is consulted; a page linked to a
                                    // later subgenre is never tried.
                                    listingPageObjectlat = db.GetRelatedItemsWithWebsiteCache(ListingPage.Category, item.subgenre_list[0].id, thisPage.websiteID, System.DateTime.Now.AddSeconds(BasePage.cacheSecondsLong), -1).ToListingPage();
                                    if (listingPageObjectlat == null)
                                    {
                                        Div_Open = Div_Open + "<!-- NO SUBGENRE LISTING PAGE RELATED TO SUBGENRE ID: {0} NAME: {1} FOR VIDEO: {2} ({3})-->".Plug(subGenreItem.id, subGenreItem.display_name_headline, item.display_name_headline, item.id);
                                        continue;
                                    }
                                    else
                                    {
                                        // On success, the page id goes into the detail link, and
                                        // the section header takes the grid subgenre's headline,
                                        // not the item's.
                                        list_pageId = listingPageObjectlat.id;
                                        subgenre_headline = listingPageObjectlat.display_name_headline;
                                        // Each time this runs it sets the header again, so the
                                        // last item that reaches this point decides its value.
                                        VideoSectionHeader = subGenreItem.display_name_headline;

                                    }
                                }
                                else
                                {
                                    continue; //skip to next item
                                }
                            }
                            //title and link the image AND title to the Video.friendly_url 
                            string friendlyUrl = h.CleanUpFriendlyURL(item.friendly_url, item.display_name_headline);
                            // Example: slug "my-clip", listing page 42 and video 7 give
                            // "/videodetail/my-clip/42/7".
                            link = "/videodetail/{0}/{1}/{2}".Plug(friendlyUrl, list_pageId, item.id);
                            // Every rendered item reads subGenreItem, so it must be set before
                            // the loop. A missing related listing page gives "-" and id 0.
                            powerLinkSrc = "/listing/video/" + h.CleanUpFriendlyURL("", subGenreItem.relatedListingPage != null ? subGenreItem.relatedListingPage.display_name_headline : "-") + "/" + (subGenreItem.relatedListingPage != null ? subGenreItem.relatedListingPage.id : 0);

                            // Card markup: {0} is the detail link on the image, title and play
                            // overlay; {3} is the encoded headline used as text, alt and title;
                            // {4} is the teaser; {5} is the lazy-loaded thumbnail; {6} is the
                            // extra div attribute. The title link also fires an analytics click
                            // event.
                            Div_Open = Div_Open + @"
                                            <div class='grid-item col-xs-12 col-sm-6 col-md-4' {6}>       
                                                <div class=""content"">
                                                    <a href=""{0}"" alt=""{3}"" title=""{3}""
                                                        class=""article-link video"">
                                                        <img class=""lazy feat-img-sm"" 
                                                            data-src=""{5}"" 
                                                            alt=""{3}"" /></a>
                                                    <div class=""article-content"">
                                                        <h3><a href=""{0}"" alt=""{3}"" title=""{3}"" onclick=""_gaq.push(['_trackEvent', 'video-listing-click', '', this.href]);"">
                                                        {3}
                                                        </a></h3>
                                                    </div><!-- end .article-content -->
                                                    <div class=""article-hover"" aria-hidden=""true""><!--  Premium Update: For non-premium videos we will still pull in a hover state -->
                                                        <div class=""hover-free"">
                                                            <div class=""hover-top"">
                                                                <a href=""{0}"" class=""video""><span class=""sr-only"">Play</span><span class=""icon-play-video""></span></a>
                                                            </div>
                                                        </div>
                                                            
                                                        <h3><a href='{0}'>{3}</a></h3>
                                                        <p>{4}</p>
                                                    </div>
                                                </div><!-- end .content -->
                                             </div> <!-- end .grid-item col-xs-12 col-sm-6 col-md-4 -->
                                             "
                           .Plug(
                               link, //0
                               "", //1
                               subgenre_headline, //2
                               HttpUtility.HtmlEncode(item.link_headline), //3
                                item.teaser.Length > 110 ? HttpUtility.HtmlEncode(item.teaser.Substring(0, 110).StripCuteEditor()) + "..." : HttpUtility.HtmlEncode(item.teaser).StripCuteEditor(),//4
                               item.thumbnail_image_url, //5
                               _ImageStyle //6
                           );

                            //reset the sub-genre
                            list_pageId = 0;
                            // Both values are cleared after each card. Without this, the next
                            // item's topic lookup failing would keep the previous page id, the
                            // check for zero above would not fire, and the card would link to the
                            // wrong listing page.
                            subgenre_headline = "";
                        }

                        // Always true inside this branch, because the empty-list case was handled
                        // at the top.
                        if (TrendingVideoListing != null && TrendingVideoListing.Count > 0)
                        {
                            int _genreCnt = 0;

                            // Reads listingPage.subgenre_list, so the host must supply a listing
                            // page with its subgenre list filled before load.
                            for (int i = 0; i <= listingPage.subgenre_list.Count - 1; i++)//ITERATE THROUGH SUBGENRES
                            {
                                if (subGenreItem.id == listingPage.subgenre_list[i].id)
                                {
                                    _genreCnt = i;
                                    break;
                                }
                            }
                            
                            // videoCount equals the list count after the loop, so this test holds
                            // whenever this block is reached.
                            if (videoCount == 9 || videoCount == TrendingVideoListing.Count)
                            {

                                // powerLinkSrc keeps the value set for the last card that reached
                                // the link step; if every item was skipped, the button gets an
                                // empty href.
                                Div_Open = Div_Open + @"
                                                    <div class='col-xs-12'>
                                                        <a href = '{0}' class='btn full-gray'>See All {1}</a>
                                                    </div>".Plug(powerLinkSrc, subGenreItem.relatedListingPage != null ? subGenreItem.relatedListingPage.display_name_headline : "");
                                // The first grid closes its inner row and nine-column area here,
                                // then adds the sidebar and closes the whole section.
                                if (SubGenreCnt == 1)//First row
                                {
                                    //DefaultSubGenres AdTagDisplay   AdPosition = adpos_center/left/right
                                    Div_Open = Div_Open + "</div> <!-- .row -->\r\n                                            </div><!-- END col-xs-12 col-sm-8 col-md-9 top 9 -->";

                                    // The ad slot id joins "adpos_right" with the letter or number
                                    // from sSubGenreCnt, and the inline script asks the ad library
                                    // to display that slot. Each grid on a page therefore needs a
                                    // distinct SubGenreCnt to keep the slot ids unique.
                                    Div_Open = Div_Open + "<!-- Sidebar second -->\r\n                <div class='col-xs-12 col-sm-4 col-md-3 is-sidebar'>\r\n                    <!--hardcoded AdTagDisplay   AdPosition = adpos_right" + sSubGenreCnt + "-->\r\n                    <div class='is-fixed'>\r\n                        <div class='advertisement-label'>Advertisement</div>\r\n                        <div id='adpos_right" + sSubGenreCnt + "'>\r\n                            <script>\r\n                                googletag.cmd.push(function () { googletag.display('adpos_right" + sSubGenreCnt + "'); });\r\n                            </script>\r\n                        </div>\r\n                    ";

                                    #region "magazinesales"
                                    // All three conditions must hold: the flag is set and both the
                                    // image and target URLs are non-empty; otherwise the sidebar
                                    // shows only the ad slot.
                                    if (useOnSalesPage && magzineSalesImageURL != null && magzineSalesImageURL.Length > 0 && magzineSalesTargetURL != null && magzineSalesTargetURL.Length > 0)
                                    {
                                        Div_Open += @"<!-- Sidebar second Magazine Sales Ad -->
                                    <div class='padding-top margin-top'>
                                    <div class='padding-bottom'><a href='{1}' target='_blank'><img src='{0}' alt='Magazine Cover' /></a></div>

                                <a href='{1}' class='btn full-gray' target='_blank'>Buy the Magazine</a>
                            </div>".Plug(
                                                   magzineSalesImageURL, //0
                                                   magzineSalesTargetURL//1

                                               );
                                    }
                                    #endregion magazinesales
                                    // Closes the sidebar wrappers, the flex-grid row and the
                                    // section opened before the loop.
                                    Div_Open = Div_Open + "</div></div>\r\n            </div><!-- .row flex-grid -->\r\n        </section> <!--1  .wrapper has-grid lastest-articles clearfix no-padding-bottom -->";
                                }


                            }
                                


                            //If user selects a grid  2nd or more
                            if ((listingPage.subgenre_list.Count >= 2 && SubGenreCnt >= 2) && (videoCount == 9 || videoCount == TrendingVideoListing.Count))
                            {
                                // Applies to grids after the first when the listing page has at
                                // least two subgenres. Example: SubGenreCnt 2 with three subgenres
                                // closes here; SubGenreCnt 1 never does, because it closed above.
                                Div_Open = Div_Open + "</div> <!-- .row video-grid -->\r\n                                    </div> <!-- END col-xs-12 col-sm-8 col-md-9 -->";

                                // Same sidebar as the first grid, so the slot id again depends on
                                // sSubGenreCnt.
                                Div_Open = Div_Open + "<!-- Sidebar second -->\r\n                <div class='col-xs-12 col-sm-4 col-md-3 is-sidebar'>\r\n                    <!--hardcoded AdTagDisplay   AdPosition = adpos_right" + sSubGenreCnt + " -->\r\n                    <div class='is-fixed'>\r\n                        <div class='advertisement-label'>Advertisement</div>\r\n                        <div id='adpos_right" + sSubGenreCnt + "'>\r\n                            <script>\r\n                                googletag.cmd.push(function () { googletag.display('adpos_right" + sSubGenreCnt + "'); });\r\n                            </script>\r\n                        </div>";
                                #region "magazinesales"
                                if (useOnSalesPage && magzineSalesImageURL != null && magzineSalesImageURL.Length > 0 && magzineSalesTargetURL != null && magzineSalesTargetURL.Length > 0)
                                {
                                    Div_Open += @"<!-- Sidebar second Magazine Sales Ad -->
                                    <div class='padding-top margin-top'>
                                    <div class='padding-bottom'><a href='{1}' target='_blank'><img src='{0}' alt='Magazine Cover' /></a></div>

                                <a href='{1}' class='btn full-gray' target='_blank'>Buy the Magazine</a>
                            </div>".Plug(
                                                   magzineSalesImageURL, //0
                                                   magzineSalesTargetURL//1

                                               );
                                }
                                #endregion magazinesales
                                // Completes the closing for grids 2 and later, matching the
                                // wrappers opened at the section start.
                                Div_Open = Div_Open + "</div></div>\r\n            </div> <!-- row flex-grid video-grid -->\r\n         </section> <!-- 2  .wrapper has-grid lastest-articles clearfix no-padding-bottom -->";
                            }

                            //6TH ROW Hardcoded to only show on the first default subgenre (All)


                            if (FeaturedVideo != null && SubGenreCnt == 1)
                            {
                                //Floating ad

                                int _AdPositionID = 0;
                                // The ad tag id is resolved by fallback: featured video, then
                                // listing page, then magazine homepage, then website. The first
                                // non-zero result wins; for example, a video with 0 and a listing
                                // page with 15 gives 15.
                                if (thisPage.website.website_type.ToLowerInvariant() == "magazine")
                                {

                                    // These lookups use thisPage.cacheSeconds, not the long cache
                                    // lifetime used for the listing page lookups.
                                    _AdPositionID = h.getVideoAdTagID(AdTagsVideo.Category, FeaturedVideo.id, System.DateTime.Now.AddSeconds(thisPage.cacheSeconds));
                                    if (_AdPositionID == 0)
                                        _AdPositionID = h.getVideoAdTagID(AdTagsVideo.Category, listingPage.id, System.DateTime.Now.AddSeconds(thisPage.cacheSeconds));
                                    if (_AdPositionID == 0)
                                        _AdPositionID = h.getVideoAdTagID(AdTagsVideo.Category, thisPage.website.magazine_homepage.id, System.DateTime.Now.AddSeconds(thisPage.cacheSeconds));
                                    if (_AdPositionID == 0)
                                        _AdPositionID = h.getVideoAdTagID(AdTagsVideo.Category, thisPage.website.id, System.DateTime.Now.AddSeconds(thisPage.cacheSeconds));
                                }
                                // Any exception from the pill lookup is swallowed and replaced
                                // with an empty pill, so the featured block still renders.
                                try
                                {
                                    pill = h.GetVideoPillTextAndLink(FeaturedVideo);
                                }
                                catch
                                {
                                    pill = new Pill();
                                    pill.DisplayText = "";
                                    pill.LinkUrl = "";
                                }
                                // Topics are looked up uncached and scoped to the featured video's
                                // own website field, not thisPage.websiteID.
                                FeaturedVideo.subgenretopic_list = db.GetRelatedItemsWithWebsite(SubGenreTopic.Category, FeaturedVideo.id, FeaturedVideo.website, -1).ToSubGenreTopics();
                                subgenreCondition = "";
                                string _ListingHref = "";
                                // With no topics, a diagnostic comment is appended to the pill
                                // text instead of a tag.
                                if (FeaturedVideo.subgenretopic_list.Count < 1)
                                {
                                    pill.DisplayText += "<!-- NO SUBGENRE RELATED TO VIDEO ID: {0} NAME: {1} -->".Plug(FeaturedVideo.id, FeaturedVideo.display_name_headline);
                                }
                                else
                                {

                                    // Only the first topic is tried. Its listing page is stored on
                                    // the topic and also kept in listingPageObjectlat for the
                                    // detail link below.
                                    FeaturedVideo.subgenretopic_list[0].relatedListingPage = db.GetRelatedItemsWithWebsiteCache(ListingPage.Category, FeaturedVideo.subgenretopic_list[0].id, thisPage.websiteID, System.DateTime.Now.AddSeconds(BasePage.cacheSecondsLong), -1).ToListingPage();
                                    listingPageObjectlat = FeaturedVideo.subgenretopic_list[0].relatedListingPage;
                                    if (listingPageObjectlat != null)
                                    {
                                        // Builds "/listing/video/{slug}/{id}". For example, topic
                                        // "Live Sets" with page 12 might give
                                        // "/listing/video/live-sets/12", depending on how
                                        // CleanUpFriendlyURL forms slugs.
                                        _ListingHref = "/listing/video/{0}/{1}".Plug(h.CleanUpFriendlyURL("", FeaturedVideo.subgenretopic_list[0] != null ? FeaturedVideo.subgenretopic_list[0].display_name_headline : "-"), FeaturedVideo.subgenretopic_list[0] != null && FeaturedVideo.subgenretopic_list[0].relatedListingPage != null ? FeaturedVideo.subgenretopic_list[0].relatedListingPage.id : 0);
                                        pill.DisplayText = FeaturedVideo.subgenretopic_list[0].display_name_headline;
                                        // The tag button shows the topic headline, and the pill
                                        // text is replaced with it.
                                        subgenreCondition = "<a href='{1}' class='tag btn' style='margin-top:50px;' >{0}</a>".Plug(pill.DisplayText, _ListingHref);
                                    }
                                }

                                // An empty href means the topic path found no listing page, so the
                                // featured video's first subgenre is tried the same way.
                                if (_ListingHref == "")
                                {
                                    FeaturedVideo.subgenre_list = db.GetRelatedItemsWithWebsite(SubGenre.Category, FeaturedVideo.id, FeaturedVideo.website, -1).ToSubGenres();
                                    subgenreCondition = "";
                                    if (FeaturedVideo.subgenre_list.Count < 1)
                                    {
                                        pill.DisplayText += "<!-- NO SUBGENRE RELATED TO VIDEO ID: {0} NAME: {1} -->".Plug(FeaturedVideo.id, FeaturedVideo.display_name_headline);
                                    }
                                    else
                                    {

                                        // Reassigns the shared subGenreItem field to the featured
                                        // video's subgenre; later steps and any reader of the
                                        // field after load see this value.
                                        subGenreItem = FeaturedVideo.subgenre_list[0];
                                        subGenreItem.relatedListingPage = db.GetRelatedItemsWithWebsiteCache(ListingPage.Category, subGenreItem.id, thisPage.websiteID, System.DateTime.Now.AddSeconds(BasePage.cacheSecondsLong), -1).ToListingPage();
                                        listingPageObjectlat = subGenreItem.relatedListingPage;
                                        if (listingPageObjectlat != null)
                                        {

                                            _ListingHref = "/listing/video/{0}/{1}".Plug(h.CleanUpFriendlyURL("", subGenreItem != null ? subGenreItem.display_name_headline : "-"), subGenreItem != null && subGenreItem.relatedListingPage != null ? subGenreItem.relatedListingPage.id : 0);
                                            pill.DisplayText = subGenreItem.display_name_headline;
                                            subgenreCondition = "<a href='{1}' class='tag btn' style='margin-top:50px;' >{0}</a>".Plug(pill.DisplayText, _ListingHref);
                                        }
                                    }

                                }

                                // The slug comes from the stored friendly URL, or from the
                                // headline when needed, and the result replaces friendly_url on
                                // the object.
                                string friendlyUrl = h.CleanUpFriendlyURL(FeaturedVideo.friendly_url, FeaturedVideo.display_name_headline);
                                // Uses whichever listing page the topic or subgenre lookups left
                                // behind, or 0 when none was found.
                                FeaturedVideo.friendly_url = "/videodetail/{0}/{1}/{2}".Plug(friendlyUrl, listingPageObjectlat != null ? listingPageObjectlat.id : 0, FeaturedVideo.id);

                                // Featured block: {0} is the hero image as lazy data-src, {1} is
                                // the video id for the player page, {6} is the site's
                                // video-on-demand player id, {7} is the ad tag id, and {8} adds
                                // "&bypassads=false" only when an ad tag was found. {5} is the
                                // subgenre tag button.
                                strOutput += @"<!--   FEATURED VIDEO  -->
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
                                                                                data-media-src='/video_iframev9.aspx?vid={1}&autoplay=true&video-player-id={6}&ad-tag-video-id='{7}'{8}'></iframe>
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
                                            "
                                   .Plug(
                                       FeaturedVideo.hero_image_url,//0
                                       FeaturedVideo.id,//1
                                       FeaturedVideo.friendly_url,//2 POWER VIDEO DETAIL LINK
                                       FeaturedVideo.link_headline,//3
                                       FeaturedVideo.teaser,//4
                                       subgenreCondition,//5
                                       thisPage.website.vod_video_player.id, //6
                                       _AdPositionID,//7
                                       _AdPositionID > 0 ? "&bypassads=false" : ""//8
                                   );
                                // Appended after the grid has closed, so on the first grid the
                                // featured section renders just below the first grid's section.
                                Div_Open = Div_Open + strOutput;
                            }

                            // For grids after the second, the grid closing tags are emitted here
                            // only when the block above did not close the grid.
                            if ((videoCount == 9 || videoCount == TrendingVideoListing.Count) && SubGenreCnt > 2 && listingPage.subgenre_list.Count < 2)//PAGE LOAD
                            {
                                // These append only the row and column closings; the section
                                // itself closes in the next append.
                                Div_Open = Div_Open + "</div> <!-- .row video-grid -->\r\n            </div> <!-- END col-xs-12 col-sm-8 col-md-9 -->";
                                Div_Open = Div_Open + @"
                                    </div> <!-- .row flex-grid -->
                                </section> <!--last  .wrapper has-grid lastest-articles clearfix no-padding-bottom -->";
                            }

                            // The last grid adds a spacer. Example: a listing page with four
                            // subgenres adds it only when SubGenreCnt is 4.
                            if (SubGenreCnt == listingPage.subgenre_list.Count)
                            {
                                Div_Open = Div_Open + @"<div class='padding-top'>&nbsp;</div>";
                            }

                            //close the latest validated main section
                            RecentVideoHTML.Text = Div_Open;

                            //hide old news version displays
                            MagazineLayout.Visible = true;
                            // Hides the controls that the premium branch fills, so only the
                            // magazine layout shows.
                            FeaturedVideoLiteral.Visible = false;
                            LoadMorePopular.Visible = false;
                            CategoryVideosHTML.Visible = false;

                        }

                        #region "Magazine premium  ONLY ..EXCLUDE CODE"
                        // Builds the premium layout into separate literals, not into Div_Open.
                        if (thisPage.website.website_type.ToLowerInvariant() == "magazinepremium")
                        {
                            // Unlike the magazine path, this header value is ready-made markup.
                            VideoSectionHeader = @"<h2>Trending Videos</h2>";

                            // On failure, an empty pill stands in so the appends and assignments
                            // below still work.
                            try
                            {
                                pill = h.GetVideoPillTextAndLink(FeaturedVideo);
                            }
                            catch
                            {
                                pill = new Pill();
                                pill.DisplayText = "";
                                pill.LinkUrl = "";
                            }
                            // Uncached subgenre lookup scoped to the featured video's website
                            // field; only the first subgenre is used.
                            FeaturedVideo.subgenre_list = db.GetRelatedItemsWithWebsite(SubGenre.Category, FeaturedVideo.id, FeaturedVideo.website, -1).ToSubGenres();
                            if (FeaturedVideo.subgenre_list.Count < 1)
                            {
                                pill.DisplayText += "<!-- NO SUBGENRE RELATED TO VIDEO ID: {0} NAME: {1} -->".Plug(FeaturedVideo.id, FeaturedVideo.display_name_headline);
                            }
                            else
                            {

                                // Overwrites the shared subGenreItem field, which the premium
                                // cards below also read.
                                subGenreItem = FeaturedVideo.subgenre_list[0];
                                pill.DisplayText = subGenreItem.display_name_headline;
                            }
                            // A website-scoped lookup comes first, then an unscoped one. Id 0 is
                            // passed when no subgenre is set.
                            listingPageObjectlat = db.GetRelatedItemsWithWebsite(ListingPage.Category, subGenreItem != null ? subGenreItem.id : 0, thisPage.websiteID, -1).ToListingPage();
                            if (listingPageObjectlat == null)
                            {
                                listingPageObjectlat = db.GetRelated(ListingPage.Category, subGenreItem != null ? subGenreItem.id : 0, -1).ToListingPage();
                                // Each failure case leaves a diagnostic HTML comment in the pill
                                // text; the success case stores the page on the subgenre.
                                if (listingPageObjectlat == null && subGenreItem != null)
                                {
                                    pill.DisplayText += "<!-- NO SUBGENRE LISTING PAGE RELATED TO SUBGENRE ID: {0} NAME: {1} -->".Plug(subGenreItem.id, subGenreItem.display_name_headline);
                                }
                                else if (listingPageObjectlat == null && subGenreItem == null)
                                {
                                    pill.DisplayText += "<!-- NO SUBGENRE RELATED TO VIDEO ID: {0} NAME: {1} -->".Plug(FeaturedVideo.id, FeaturedVideo.display_name_headline);
                                }
                                else
                                {
                                    subGenreItem.relatedListingPage = listingPageObjectlat;
                                }
                            }
                            else
                            {

                                subGenreItem.relatedListingPage = listingPageObjectlat;
                            }


                            // Same slug-and-rewrite step as the magazine featured block; a missing
                            // listing page gives id 0 in the path.
                            string featuredFriendlyUrl = h.CleanUpFriendlyURL(FeaturedVideo.friendly_url, FeaturedVideo.display_name_headline);
                            FeaturedVideo.friendly_url = "/videodetail/{0}/{1}/{2}".Plug(featuredFriendlyUrl, listingPageObjectlat != null ? listingPageObjectlat.id : 0, FeaturedVideo.id);

                            // The app setting UseIframePlayer selects the lazy iframe player;
                            // false is passed as the fallback when the setting is absent.
                            if (Elsavel.ObjectExtensions.ToBoolean(ConfigurationManager.AppSettings["UseIframePlayer"], false))
                            {
                                // Iframe variant: {5} is the video id in the player URL and {0} is
                                // the hero image. {4} is a tag link to the subgenre listing page,
                                // rendered only when both the subgenre and its listing page are
                                // known.
                                strOutput = @"<div class=""col-xs-12 video-feature padding-bottom"">
    <div class=""full-video video-detail-player"">
	    <div class=""frame-video hero-video popout-video auto-play"">
	        <span class=""close"" style=""display:none;"">&times;</span>
	        <iframe class=""lazy-frame video-check lazy"" data-src=""/Video_iframeV9.aspx?vid={5}&autoplay=true"" data-media-src=""{0}""></iframe>
	    </div>
    </div>
    {4}
    <h3 data-lines-to-clamp='1'><a href='{1}'>{2}</a></h3>
                                                    <p>{3}</p>
                                                </div>
                                                "
                               .Plug(
                                   FeaturedVideo.hero_image_url,//0
                                   FeaturedVideo.friendly_url,//1
                                   FeaturedVideo.display_name_headline,//2
                                   FeaturedVideo.teaser,//3
                                   (subGenreItem != null && listingPageObjectlat != null) ?
                                   "<a href='"+ "/listing/video/{0}/{1}".Plug(h.CleanUpFriendlyURL("", subGenreItem != null ? subGenreItem.display_name_headline : "-"), listingPageObjectlat.id) + "' class='tag'>{2}</a>"
                                       .Plug(
                                           h.CleanUpFriendlyURL("", subGenreItem != null ? subGenreItem.display_name_headline : "-"),//0
                                           listingPageObjectlat.id,//1
                                           subGenreItem != null && subGenreItem.relatedListingPage != null ? subGenreItem.relatedListingPage.link_headline : ""//2
                                       ) : "",//4
                                       FeaturedVideo.id//5
                               );
                            }
                            else
                            {
                                // Player-container variant: the video id is not placed in this
                                // markup, and only the tag, link, headline and teaser slots are
                                // filled.
                                strOutput = @"<div class=""col-xs-12 video-feature padding-bottom"">
    <div class=""video-container col-xs-12"">
        <div class=""full-video"">
            <span onclick=""closeModal('.full-video')"" aria-label=""Close Video"" class=""close"" style=""display:none;"">&times;</span>
            <div id=""akamai-media-player""></div>
        </div>
    </div>
    {4}
    <h3 data-lines-to-clamp='1'><a href='{1}'>{2}</a></h3>
                                                    <p>{3}</p>
                                                </div>
                                                "
                               .Plug(
                                   FeaturedVideo.hero_image_url,//0
                                   FeaturedVideo.friendly_url,//1
                                   FeaturedVideo.display_name_headline,//2
                                   FeaturedVideo.teaser,//3
                                   (subGenreItem != null && listingPageObjectlat != null) ?
                                   "<a href='" + "/listing/video/{0}/{1}".Plug(h.CleanUpFriendlyURL("", subGenreItem != null ? subGenreItem.display_name_headline : "-"), listingPageObjectlat.id) + "' class='tag'>{2}</a>"
                                       .Plug(
                                           h.CleanUpFriendlyURL("", subGenreItem != null ? subGenreItem.display_name_headline : "-"),//0
                                           listingPageObjectlat.id,//1
                                           subGenreItem != null && subGenreItem.relatedListingPage != null ? subGenreItem.relatedListingPage.link_headline : ""//2
                                       ) : ""//4
                               );
                            }
                            // Holds only the featured block; strOutput is then cleared and reused
                            // for the cards.
                            FeaturedVideoLiteral.Text = strOutput;

                            // Same rule as the magazine path, computed from the full list before
                            // it is cut to six.
                            if (total_trending_videos == 0) vidCount = TrendingVideoListing.Count + 1; else vidCount = total_trending_videos;
                            // Keeps only the first six items. This matches the page size the
                            // load-more button requests below.
                            TrendingVideoListing = TrendingVideoListing.Take(6).ToList();
                            strOutput = "";
                            var cnt = 0;
                            foreach (var item in TrendingVideoListing)
                            {
                                cnt++;
                                // Once set, _ImageStyle is never cleared, so the card at position
                                // vidCount and every card after it carry the end-request id. With
                                // the count-plus-one default, no card within the first six reaches
                                // it when the list had six or more items.
                                if (cnt == vidCount) //Last item on the list
                                {
                                    _ImageStyle = @"id='endrequest'";
                                }
                                videoCount++;
                                // Uncached and not scoped to the website; the next step keeps only
                                // subgenres of the current site.
                                item.subgenre_list = db.GetRelated(SubGenre.Category, item.id, -1).ToSubGenres();
                                if (item.subgenre_list.Count < 1)
                                {
                                    strOutput = strOutput + "<!-- NO SUBGENRE RELATED TO VIDEO ID: {0} NAME: {1} -->".Plug(item.id, item.display_name_headline);
                                }
                                else
                                {

                                    // If no subgenre matches the site, subGenreItem keeps its
                                    // earlier value, from the featured video or a previous card.
                                    var subGenreList = item.subgenre_list.Where(w => w.website == thisPage.websiteID).ToList();
                                    if (subGenreList != null && subGenreList.Count > 0)
                                        subGenreItem = subGenreList[0];

                                    var listingPageId = 0;
                                    if (subGenreItem != null)
                                    {
                                        // A card whose subgenre has no website-scoped listing page
                                        // adds a diagnostic comment and is skipped.
                                        listingPageObjectlat = db.GetRelatedItemsWithWebsite(ListingPage.Category, subGenreItem.id, thisPage.websiteID, -1).ToListingPage();
                                        if (listingPageObjectlat == null)
                                        {
                                            strOutput = strOutput + "<!-- NO SUBGENRE LISTING PAGE RELATED TO SUBGENRE ID: {0} NAME: {1} -->".Plug(subGenreItem.id, subGenreItem.display_name_headline);
                                            continue; // continue the loop
                                        }
                                        else
                                        {
                                            subGenreItem.relatedListingPage = listingPageObjectlat;
                                            listingPageId = listingPageObjectlat.id;
                                        }

                                    }
                                    else
                                    {
                                        // Without a subgenre, no listing page can be found, so the
                                        // card is skipped with no comment.
                                        continue; //continue the loop
                                    }
                                    //title and link the image AND title to the Video.friendly_url 
                                    string friendlyUrl = h.CleanUpFriendlyURL(item.friendly_url, item.display_name_headline);
                                    // The detail path uses the listing page found for this card,
                                    // for example "/videodetail/clip/9/31".
                                    link = "/videodetail/{0}/{1}/{2}".Plug(friendlyUrl, listingPageId, item.id);
                                    // Premium card: {0} is the detail link, {1} is the subgenre
                                    // tag button, {3} is the encoded headline, {5} is the
                                    // thumbnail, and {6} carries the end-request id.
                                    strOutput = strOutput + "<div class='grid-item col-xs-12 col-sm-6 col-md-4' {6}>       \r\n                                                <div class=\"content\">\r\n                                                    <a href=\"{0}\" alt=\"{3}\" title=\"{3}\"\r\n                                                        class=\"article-link video\"\r\n                                                        ><img class=\"lazy feat-img-sm feat-img-sm\" \r\n                                                            data-src=\"{5}\" \r\n                                                            alt=\"{3}\" /></a>\r\n                                                    <div class=\"article-content\">\r\n                                                        {1}\r\n                                                        <h3><a href=\"{0}\" alt=\"{3}\" title=\"{3}\" onclick=\"_gaq.push(['_trackEvent', 'video-listing-click', '', this.href]);\">\r\n                                                        {3}\r\n                                                        </a></h3>\r\n                                                    </div><!-- end .article-content -->\r\n                                                </div><!-- end .content -->\r\n                                             </div> <!-- end .grid-item -->\r\n                                             "
                                       .Plug(
                                       link, //0
                                       subGenreItem != null && listingPageObjectlat != null ?
                        "<a href='" + "/listing/video/" + h.CleanUpFriendlyURL("", subGenreItem != null ? subGenreItem.display_name_headline : "-") + "/" + listingPageObjectlat.id + "' " + "class='tag btn' alt='" + listingPageObjectlat.link_headline + "' title='" + listingPageObjectlat.link_headline + "' >{0}</a>".Plug(subGenreItem != null && subGenreItem.relatedListingPage != null ? subGenreItem.relatedListingPage.link_headline : "") : "", //1
                                       subGenreItem != null ? subGenreItem.display_name_headline : "", //2
                                       HttpUtility.HtmlEncode(item.link_headline), //3
                                       item.teaser.Length > 110 ? HttpUtility.HtmlEncode(item.teaser.Substring(0, 110).StripCuteEditor()) + "..." : HttpUtility.HtmlEncode(item.teaser).StripCuteEditor(),//4
                                       item.thumbnail_image_url, //5
                                       _ImageStyle //6
                                   );
                                }
                            }

                            // The button asks the see-more page for page 2 with six items,
                            // continuing after the six cards shown. It carries the website id and
                            // the listing page id.
                            if (TrendingVideoListing != null && TrendingVideoListing.Count > 0)
                            {
                                LoadMorePopular.Text = @"<div class=""col-xs-12 padding-bottom load-more center load-before"">
                    <a href=""#""
                        class=""btn full-gray"" data-load-to=""grid-0001"" data-request-from=""/VideoSeeMore.aspx""
                        data-request-id=""{0}""
                        data-request-type=""trending""
                        data-request-showid=""0""
                        data-request-page=""2""
                        data-request-listingid=""{1}""
                        data-request-take=""6"">See More Popular Videos <span class=""icon-refresh""></span></a>
            </div>".Plug(BasePage.websiteID, listingPage.id);
                            }
                            else LoadMorePopular.Text = "";

                            // Written even when empty, for example when every card was skipped.
                            PopularVidosHtml.Text = strOutput;

                            //new code to get record from the listing the Show IDs from reverse relationship



                            //CategoryVideosHTML
                            if (listingPage != null && listingPage.subgenre_list != null)
                            {
                                // One row per subgenre of the listing page. Each row gathers up to
                                // six videos per linked genre and removes any video already
                                // gathered for that row.
                                strOutput = "";
                                foreach (var sg in listingPage.subgenre_list)
                                {


                                    List<Genre> lstGenre = new List<Genre>();
                                    List<Elsavel.Data.Video> videoList = new List<Elsavel.Data.Video>();
                                    List<Elsavel.Data.Video> videoFinalList = new List<Elsavel.Data.Video>();
                                    int rowcount = 0;
                                    int totalrow = 0;


                                    // Genres are found by reverse relation from the subgenre.
                                    lstGenre = db.GetReverseRelated(Genre.Category, SubGenre.Category, sg.id, 0).ToGenres();
                                    foreach (var g in lstGenre)
                                    {
                                        // Each call asks for page 1 with six videos for one genre
                                        // and subgenre pair, ordered by the listing page's
                                        // listing_order. No video is filtered out.
                                        var gDT = db.Sproc("[get_videos_by_genre_subgenre_orderby]")
                                            .Parameter("@genreid", g.id)
                                            .Parameter("@subgenreid", sg.id)
                                            .Parameter("@take", 6)
                                            .Parameter("@page", 1)
                                            .Parameter("@orderby", listingPage.listing_order)
                                            .Parameter("@filterOutVideo", "")
                                            .GetTable();

                                        if (gDT.Rows.Count > 0)
                                        {
                                            // TotalRowCount is read from the first row of each
                                            // result and summed over the genres. For example, 10
                                            // and 4 give 14.
                                            totalrow += gDT.Rows[0]["TotalRowCount"].ToInt();
                                            // Rows are converted through the premium filter, so
                                            // the number of cards can be lower than the number of
                                            // rows returned.
                                            videoList = gDT.ToVideosPremiumFilter();

                                            List<Elsavel.Data.Video> VideoList2 = new List<Elsavel.Data.Video>();
                                            Web.VideoController videoController = new Web.VideoController();
                                            foreach (var v in videoList)
                                            {
                                                // A video already collected for this subgenre from
                                                // an earlier genre is not added again.
                                                if (videoFinalList.Any(c => c.id == v.id))
                                                {
                                                    continue;
                                                }
                                                rowcount++;
                                                // Each kept video is loaded again through the video
                                                // controller, one call per video, and that full
                                                // object is what gets rendered.
                                                Elsavel.Data.Video vdo = videoController.Get(v.id);
                                                VideoList2.Add(vdo);
                                            }
                                            videoFinalList.AddRange(VideoList2);
                                        }
                                    }
                                    if (videoFinalList != null && videoFinalList.Count > 0)
                                    {
                                        // The row heading is emitted only when at least one video
                                        // was collected; subgenres with none produce no markup.
                                        strOutput = strOutput + "<div class=\"row\">\r\n                        <div class=\"col-xs-12\"><h2>{0}</h2></div>".Plug(sg.display_name_headline);
                                        var listPageId = 0;
                                        foreach (var v in videoFinalList)
                                        {
                                            if (sg != null)
                                            {
                                                // The listing page depends only on the subgenre. It
                                                // tries a website-scoped lookup, then an unscoped
                                                // one; when both fail, a diagnostic comment replaces
                                                // the card.
                                                listingPageObjectlat = db.GetRelatedItemsWithWebsite(ListingPage.Category, sg.id, thisPage.websiteID, -1).ToListingPage();
                                                if (listingPageObjectlat == null)
                                                {
                                                    listingPageObjectlat = db.GetRelated(ListingPage.Category, sg.id, -1).ToListingPage();
                                                    if (listingPageObjectlat == null)
                                                    {
                                                        strOutput = strOutput + "<!-- NO SUBGENRE LISTING PAGE RELATED TO SUBGENRE ID: {0} NAME: {1} -->".Plug(sg.id, sg.display_name_headline);
                                                        continue;
                                                    }
                                                    else
                                                    {
                                                        sg.relatedListingPage = listingPageObjectlat;
                                                        listPageId = listingPageObjectlat.id;
                                                    }
                                                }
                                                else
                                                {
                                                    sg.relatedListingPage = listingPageObjectlat;
                                                    listPageId = listingPageObjectlat.id;
                                                }

                                            }
                                            else
                                            {
                                                continue;
                                            }
                                            //title and link the image AND title to the Video.friendly_url 
                                            string friendlyUrl = h.CleanUpFriendlyURL(v.friendly_url, v.display_name_headline);
                                            link = "/videodetail/{0}/{1}/{2}".Plug(friendlyUrl, listPageId, v.id);
                                            // The summed total is stored on the first collected
                                            // video.
                                            videoFinalList[0].total_row_count = totalrow;
                                            // Subgenre card: {0} is the detail link, {3} is the
                                            // encoded headline, {4} is the teaser used as image
                                            // alt, and {5} is the thumbnail.
                                            strOutput = strOutput + "<div class='grid-item col-xs-12 col-sm-6 col-md-4' >       \r\n                    <div class=\"content\">\r\n                        <a href = \"{0}\"\r\n                            class=\"article-link video\"\r\n                            ><img class=\"lazy feat-img-sm feat-img-sm\" \r\n                                data-src=\"{5}\" <!-- uses the video's large thumgnail image url -->\r\n                                alt=\"{4}\" /></a>\r\n                        <div class=\"article-content\">\r\n                            <h3><a href = \"{0}\" onclick=\"_gaq.push(['_trackEvent', 'article-listing-click', '', this.href]);\">\r\n                            {3}\r\n                            </a></h3>\r\n                        </div>\r\n                    </div> <!-- end .content -->\r\n                </div> <!-- end .grid-item -->"
                                           .Plug(
                                               link,//0
                                               "/listing/video/" + h.CleanUpFriendlyURL("", sg != null ? sg.display_name_headline : "-") + "/" + listPageId,//1
                                               sg != null ? sg.display_name_headline : "",//2
                                               HttpUtility.HtmlEncode(v.link_headline),//3
                                               v.teaser.Length > 110 ? HttpUtility.HtmlEncode(v.teaser.Substring(0, 110).StripCuteEditor()) + "..." : HttpUtility.HtmlEncode(v.teaser).StripCuteEditor(),//4
                                               v.thumbnail_image_url//5

                                           );
                                        }
                                        // listPageId keeps the last successful lookup for this
                                        // subgenre, or 0 if every lookup failed, so the "See All"
                                        // link can end in "/0".
                                        strOutput = strOutput + "<div class=\"col-xs-12 padding-bottom center\">\r\n                            <a href=\"{0}\" class=\"btn full-gray\">See All From {1} </a>\r\n                            </div>".Plug(//0
                                                                                                                                                                                                                          "/listing/video/" + h.CleanUpFriendlyURL("", sg != null ? sg.display_name_headline : "-") + "/" + listPageId,//0
                                                                                                                                                                                                                          sg.display_name_headline//1
                                                                                                                                                                                                                      );



                                        // Closes the row opened with the subgenre heading.
                                        strOutput = strOutput + "</div> <!-- end .row-->";
                                    }


                                }

                                // Written only when the listing page and its subgenre list exist;
                                // otherwise the literal keeps its markup default.
                                CategoryVideosHTML.Text = strOutput;
                            }


                            // Shows the premium layout panel.
                            MagazinePremiumLayout.Visible = true;
                        }

                        #endregion
                    }
                    #endregion "Magazine website type" //  PREMIUM EXCLUDED CODE
                }


            }
            catch (Exception ex)
            {

                // The exception is logged with its message, then thrown again so the page's own
                // error handling still receives the failure.
                log.Exception(ex, ex.Message);
                throw ex;
            }

        }
    }
}
