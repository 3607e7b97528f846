/*
 * Builds the HTML for one page of a genre video listing and writes it into a Literal, so the
 * listing can be paged through with the take and page query values. OnLoad resolves the listing
 * id, website and genre. On a first load it picks a stored procedure from the listing's type,
 * caches the video list, and renders an ad sidebar followed by one grid item per video. The
 * website, listing page and video list are each read from the cache before the database, under
 * keys that include every value that changes the result. After rendering, newPage and newTake
 * carry the next page number and the page size.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Elsavel;
using Elsavel.Data;
using SyroVia.Web;
using System.Linq;

namespace SyroVia
{
    public class PortalVideoGenreSeeMore : System.Web.UI.Page
    {
        /// <summary>
        /// take and page start from the query string; inside the first-load branch they are reread
        /// without defaults, and page is advanced by one after rendering. newPage and newTake are
        /// set only when at least one video was rendered, so otherwise they stay 0.
        /// </summary>
        public int take, page, websiteID, newTake, newPage;
        public ICache cache;
        public ILog log;
        /// <summary>
        /// Receives the whole rendered listing, sidebar included, as raw HTML; every video value
        /// placed in it is HTML-encoded first.
        /// </summary>
        protected Literal videolistingLiteral;
        
        #region Properties
        public string adpos_rightA_html { get; set; }
        public List<Show> ShowListingShows { get; set; }
        public string openTag { get; set; }
        public string closedTag { get; set; }
        public string WebsiteType { get; set; }
        protected int listingID { get; set; }
        public ListingPage listingPage { get; set; }
        public string ListingTitle { get; set; }
        public string extra_content_css { get; set; }
        /// <summary>
        /// Genre id from the genreid query value, or 0 when it is absent; it selects the genre
        /// record and is passed to the RelatedGenre procedure and into the video cache key.
        /// </summary>
        protected int filterGenre { get; set; }
        protected List<string> adLabels { get; set; }
        /// <summary>
        /// Listing type that decides which stored procedure supplies the videos; it defaults to
        /// RelatedGenre and is part of the video cache key, so different types never share an
        /// entry.
        /// </summary>
        protected string listingPageType { get; set; }
        #endregion

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            try
            {
                log = LogFactory.Create();
                // Convert.ToInt32 returns 0 for a missing query value and throws FormatException
                // for non-numeric text, which the catch logs and rethrows.
                websiteID = Convert.ToInt32(Request.QueryString["websiteid"]);

                // The route value id takes precedence; listing-id in the query string is read only
                // when the route gives 0.
                listingID = (this.Page.RouteData.Values["id"]).ToInt(0);
                if (listingID == 0)
                    listingID = Convert.ToInt32(Request.QueryString["listing-id"]);
                // With no id from either source the request goes to the home page;
                // Response.Redirect ends the response by throwing ThreadAbortException, which the
                // catch below also sees.
                if (listingID == 0)
                    Response.Redirect("/default.aspx");
                // Both branches of the conditional yield the same parsed value, so filterGenre is
                // simply the genreid query value or 0.
                filterGenre = Request.QueryString["genreid"].ToInt(0) == 0 ? 0 : Request.QueryString["genreid"].ToInt(0);

                take = Convert.ToInt32(Request.QueryString["take"]).ToInt(15);
                page = Convert.ToInt32(Request.QueryString["page"]).ToInt(1);

                var temp = new ListingPageController();
                // Inside the first-load branch this uncached listing page is replaced by a cached
                // one fetched with the computed start row; on a postback it is the only one
                // loaded.
                listingPage = temp.GetFull(listingID, page, take,"",0);
                Database db = new Database();
                // The genre is looked up by filterGenre before any branch; its id, link url and
                // headline feed the RelatedGenre lookup, the related listing search and every
                // item's tag link.
                Genre genre = db.Get(filterGenre.ToInt(0)).ToGenre();
                cache = new AspNetCache();
                if (!IsPostBack)
                {
                    // Uses the same key format as Site_Portal's website cache, so both read and
                    // write one entry when the ids match; here the entry is kept for 14000
                    // seconds.
                    string cacheKeyWebsite = string.Format("api/website/full/{0}", websiteID);
                    Website website = (Website)cache.Get(cacheKeyWebsite);
                    if (website == null)
                    {
                        WebsiteController temp2 = new WebsiteController();
                        website = temp2.GetFull(websiteID)[0];
                        cache.Set(cacheKeyWebsite, website, DateTime.UtcNow.AddSeconds(14000));
                    }

                    string addVar = "";
                    string addID = "";
                    // Reread without the defaults used above, so a missing take or page becomes 0
                    // here.
                    take = Convert.ToInt32(Request.QueryString["take"]);
                    page = Convert.ToInt32(Request.QueryString["page"]);
                    // Example with page 3 and take 15: realstart is 30, startfrom is 31 (the
                    // 1-based overall position of this page's first video), realstart becomes 31
                    // and endto 46.
                    int realstart = (((page - 1) * take));
                    int startfrom = realstart + 1;
                    realstart++;
                    int endto = realstart + take;
                    
                    int totalVideos = 0;

                    #region get data from listingpage
                    if (listingID > 0)
                    {

                        // The key covers website, listing, page and take, so each page of each
                        // listing is cached separately for 1400 seconds.
                        string cacheKeylistingPage = "api/website/full/" + websiteID + "/ magvideolisting/" + listingID + "/" + page + "/" + take;
                        listingPage = (ListingPage)cache.Get(cacheKeylistingPage);
                        if (listingPage == null)
                        {
                            var temp2 = new ListingPageController();
                            listingPage = temp2.GetFull(listingID, page, take, "", realstart);
                            cache.Set(cacheKeylistingPage, listingPage, DateTime.UtcNow.AddSeconds(1400));
                        }
                    }
                    #endregion

                    listingPageType = "RelatedGenre";
                    // A missing listing page, or one whose cms_name is FAILED, keeps the
                    // RelatedGenre default.
                    if (listingPage != null && listingPage.cms_name != "FAILED")
                    {
                        listingPageType = listingPage.listing_type;
                    }


                    // The key holds every input of the queries below, including genre and listing
                    // type.
                    string cacheKeyVLue = "videos/" + websiteID + "/" + listingID + "/" + page + "/" + take + "/" + filterGenre + "/" + listingPageType;
                    List<Video> videos = (List<Video>)cache.Get(cacheKeyVLue);
                    if (videos == null)
                    {
                        // At most one of the three checks can match; for any other listing type
                        // videos stays null, nothing is cached and no HTML is rendered.
                        if (listingPageType == "RelatedGenre")
                        {
                            // The ordering for this branch comes from the listing page related to
                            // the query genre, not from the current listing page.
                            ListingPage genreListing = db.GetRelated(ListingPage.Category, genre.id, -1).ToListingPage();
                            videos = db.Sproc("get_videos_by_genre_orderby")
                                .Parameter("@genreid", filterGenre)
                                .Parameter("@take", take)
                                .Parameter("@page", page)
                                .Parameter("@orderby", genreListing.listing_order)
                                .Parameter("@filterOutVideo", 361646)
                                .GetTable()
                                .ToVideosPremiumFilter();
                        }
                        // This branch and the next read the first entry of the listing's genre,
                        // subgenre and subgenre-topic lists, so those lists must be non-empty for
                        // these types.
                        if (listingPageType == "RelatedGenreAndSubGenre")
                        {
                            ListingPage subgenreListing = db.GetRelated(ListingPage.Category, listingPage.subgenre_list[0].id, -1).ToListingPage();
                            ListingPage genreListing = db.GetRelated(ListingPage.Category, listingPage.genre_list[0].id, -1).ToListingPage();

                            videos = db.Sproc("[get_videos_by_genre_subgenre_orderby]")
                                .Parameter("@genreid", listingPage.genre_list[0].id)
                                .Parameter("@subgenreid", listingPage.subgenre_list[0].id)
                                .Parameter("@take", take)
                                .Parameter("@page", page)
                                .Parameter("@orderby", listingPage.listing_order)
                                .Parameter("@filterOutVideo", 361646)
                                .GetTable()
                                .ToVideosPremiumFilter();
                        }
                        if (listingPageType == "RelatedGenreAndSubGenreAndSubGenreTopic")
                        {
                            ListingPage genreListing = db.GetRelated(ListingPage.Category, listingPage.genre_list[0].id, -1).ToListingPage();
                            ListingPage subgenreListing = db.GetRelated(ListingPage.Category, listingPage.subgenre_list[0].id, -1).ToListingPage();
                            ListingPage subgenretopicListing = db.GetRelated(ListingPage.Category, listingPage.subgenretopic_list[0].id, -1).ToListingPage();

                            videos = db.Sproc("get_videos_by_genre_subgenre_subgenretopic_orderby")
                                .Parameter("@genreid", listingPage.genre_list[0].id)
                                .Parameter("@subgenreid", listingPage.subgenre_list[0].id)
                                .Parameter("@subgenretopicid", listingPage.subgenretopic_list[0].id)
                                .Parameter("@take", take)
                                .Parameter("@page", page)
                                .Parameter("@orderby", listingPage.listing_order)
                                .Parameter("@filterOutVideo", 361646)
                                .GetTable()
                                .ToVideosPremiumFilter();
                        }
                        // Only non-null results are cached, so an unmatched listing type is looked
                        // up again on every request.
                        if (videos != null)
                            cache.Set(cacheKeyVLue, videos, DateTime.UtcNow.AddSeconds(1400));


                    }
                    if (videos != null && videos.Count > 0)
                    {


                        SyroVia.Web.VideoController vc = new SyroVia.Web.VideoController();
                        int counter = 0;
                        Helper helper = new Helper();
                        string vv = "";
                        // Only the first row's total_row_count is read as the size of the whole
                        // list.
                        totalVideos = videos[0].total_row_count;
                        string videoview_link = genre.link_url;
                        SyroVia.Web.ListingPageService lps = new Web.ListingPageService();
                        var lps_related = lps.GetRelatedByCategoryId(ListingPage.Category, Genre.Category, genre.id);
                        // Keeps only related listing pages of this website whose cms_name contains
                        // watch in any letter case. The first match's id goes into every video and
                        // genre link, and 0 is used when none match.
                        lps_related = lps_related.FindAll(x =>
                            x.website == website.id && x.cms_name.ToLowerInvariant().Contains("watch"));
                        var related_listing = lps_related != null && lps_related.Count > 0 ? lps_related[0] : null;
                        int related_listing_id = related_listing == null ? 0 : related_listing.id;
                        // The sidebar ad block is emitted once, before the video items.
                        addVar +=
                            @"<!-- Sidebar first -->
                                <div class='grid-item is-sidebar last-xs first-sm'>
                                    <!-- AdTagDisplay ID = hardcoded   AdPosition = adpos_rightB-->
                                    <div class='ad-wrapper is-fixed'>
                                    <div class='ad-label'>Advertisement</div>
                                        <div id='adpos_rightB'>
                                            <script>
                                                googletag.cmd.push(function() {googletag.display('adpos_rightB');});
                                            </script>
                                        </div>
                                    </div>
                                </div>";
                        string genreNameHtml = HttpUtility.HtmlEncode(genre.display_name_headline);
                        string genreLinkHtml = HttpUtility.HtmlEncode("/watchlisting/" + helper.CleanUpFriendlyURL("", genre.display_name_headline) + "/" + related_listing_id);
                        foreach (var video in videos)
                        {
                            vv = "/videodetail/{0}/{1}/{2}".Plug(video.friendly_url, related_listing_id, video.id);
                            // Marks the item whose overall position equals the total count, which
                            // is the last video of the whole list. Example with page 3, take 15
                            // and 40 videos: startfrom runs from 31 to 40, so the tenth item on
                            // this page gets id='endrequest'. addID keeps that value for any items
                            // after it.
                            if (startfrom == totalVideos)
                            {
                                addID = "id='endrequest'";
                            }
                            // Each value is encoded before being concatenated into the attribute
                            // and text positions of the markup below.
                            string vvHtml = HttpUtility.HtmlEncode(vv);
                            string titleHtml = HttpUtility.HtmlEncode(video.display_name_headline);
                            string thumbHtml = HttpUtility.HtmlEncode(video.thumbnail_image_url);
                            addVar +=
                                @"<div class=""grid-item"" " + addID + @">     
                                <div class=""content"">
                    
                                    <a href=""" + vvHtml + @""" alt=""" + titleHtml + @""" title=""" + titleHtml + @"""
                                        class=""article-link video""
                                        ><img class=""lazy feat-img-sm feat-img-sm"" 
                                            data-src=""" + thumbHtml + @""" 
                                            alt=""" + titleHtml + @""" /></a>
                                    <div class=""article-content"">
                                        <a href=""" + genreLinkHtml + @""" class=""tag btn"" alt=""" + titleHtml + @""" title=""" + titleHtml + @""">" + genreNameHtml + @"</a>
                                        <h3><a href=""" + vvHtml + @""" alt=""" + titleHtml + @""" title=""" + titleHtml + @""" onclick=""_gaq.push(['_trackEvent', 'video-listing-click', '', this.href]);"">
                                        " + titleHtml + @"
                                        </a></h3>
                                        <p></p>
                                        <div class=""site-name""><a href=""" + vvHtml + @""" alt=""" + titleHtml + @""" title=""" + titleHtml + @""">" + helper.FormatVideoDate(video) + @"<span class=""icon-play""></span></a></div>
                                    </div>
                                </div><!-- end .content -->
                            </div><!-- end .grid-item -->
                                ";
                            counter++;
                            startfrom++;
                        }
                        this.videolistingLiteral.Text = addVar;
                        // After rendering, page is advanced so that newPage names the next page to
                        // request (page 3 gives newPage 4), and newTake repeats the page size.
                        page = page + 1;
                        newPage = page;
                        newTake = take;
                    }
                }
            }
            catch (Exception ex)
            {
                // Logs the exception with its message, then rethrows so that the error still
                // reaches ASP.NET's error handling.
                log.Exception(ex, ex.Message);
                throw ex;
            }

        }
    }
}
