/*
 * Renders the next batch of video cards for a genre-filtered listing as an HTML fragment and
 * writes it into a literal control. On first load it reads the website, listing and genre IDs from
 * the route and query string and loads the website record through a shared cache. It then fetches
 * videos for the genre's related listing page, shuffles them and keeps one page of them. Each
 * video gets genre and subgenre lookups to build its detail link, and the cards are joined into
 * one string. Any exception during the load is caught and logged, and the literal is left as it
 * was.
 */
using System;
using System.Collections.Generic;
using Elsavel;
using Elsavel.Data;
using SyroVia.Web;
using System.Linq;

namespace SyroVia
{
    public class RelatedVideosSeeMore : System.Web.UI.Page
    {
        /// <summary>
        /// take and page give the size and number of the requested batch; newPage and newTake
        /// receive the values for the following batch after rendering.
        /// </summary>
        public int take, page, websiteID,newTake,newPage;
        public ICache cache;
        protected System.Web.UI.WebControls.Literal videolistingLiteral;
        public string adpos_rightA_html { get; set; }
        public List<Show> ShowListingShows { get; set; }
        public string openTag { get; set; }
        public string closedTag { get; set; }
        public string WebsiteType { get; set; }

        protected int listingID { get; set; }
        public ListingPage listingPage { get; set; }
        public string ListingTitle { get; set; }
        public string extra_content_css { get; set; }
        protected int filterGenre { get; set; }
        protected List<string> adLabels { get; set; }

        public ILog log;
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            log = LogFactory.Create();
            try
            {
            websiteID = Convert.ToInt32(Request.QueryString["websiteid"]);
            // The response may be stored by any cache for 1200 seconds. SetValidUntilExpires(true)
            // stops client cache-control headers from invalidating the server copy before then.
            Response.Cache.SetExpires(DateTime.Now.AddSeconds(1200));
            Response.Cache.SetCacheability(System.Web.HttpCacheability.Public);
            Response.Cache.SetValidUntilExpires(true);

            // The listing ID comes from the route first, then from the listing-id query value.
            // When both give 0, the request is redirected to the home page.
            listingID = this.Page.RouteData.Values["id"].ToInt();
            if (listingID == 0) //listing-id 
                listingID = Convert.ToInt32(Request.QueryString["listing-id"]);
            if (listingID == 0) Response.Redirect("/default.aspx");

            // Both branches of the conditional yield 0 or the same parsed value, so filterGenre
            // equals the parsed genreid.
            filterGenre = Request.QueryString["genreid"].ToInt() == 0 ? 0 : Request.QueryString["genreid"].ToInt();

                // Defaults of 15 and 1 are set here, but both fields are read again from the raw
                // query string before the videos are paged.
                take = Convert.ToInt32(Request.QueryString["take"]).ToInt(15);
                page = Convert.ToInt32(Request.QueryString["page"]).ToInt(1);
                ListingPageController listingPageCon = new ListingPageController();
                listingPage = listingPageCon.GetFull(listingID, page, take, "",0);
                Database db = new Database();
                // The genre looked up from filterGenre supplies the ID for the related listing
                // page and the stored procedure, and the tag link and name on every card.
                var genre = db.Get(filterGenre.ToInt(0)).ToGenre();

                cache = new AspNetCache();

                if (!IsPostBack)
                {
                    // The website record is stored under the same api/website/full key the other
                    // pages use and kept for 14000 seconds; on a miss the first element of
                    // GetFull's result is used.
                    string website_cachekey = String.Format("api/website/full/{0}", websiteID);
                    Website website = (Website)cache.Get(website_cachekey);
                    if (website == null)
                    {                       
                        WebsiteController websiteCon = new WebsiteController();
                        website = websiteCon.GetFull(websiteID)[0];
                        cache.Set(website_cachekey, website, DateTime.UtcNow.AddSeconds(14000));
                    }
                    string videos_content = "";
                    string enddiv = "";
                    take = Convert.ToInt32(Request.QueryString["take"]);
                    page = Convert.ToInt32(Request.QueryString["page"]);
                    // Worked example with page=2 and take=15: start_num becomes 15, record_count
                    // 16, start_num 16 and last_num 31. record_count is the running position
                    // compared with total_count below.
                    int start_num = (page - 1) * take;
                    int record_count = start_num + 1;
                    start_num++;
                    int last_num = start_num + take;
                    int total_count = 0;

                    // The key holds every input that shapes the list, so different websites,
                    // listings, pages, sizes or genres never share an entry.
                    string videos_cachekey = "videos/{0}/{1}/{2}/{3}/{4}".Plug(websiteID,listingID, page, take, filterGenre);
                    List<Video> VideoList = (List<Video>)cache.Get(videos_cachekey);
                    if (VideoList == null)
                    {
                        // Videos are fetched only when the genre has a related listing page, whose
                        // listing_order sets the sort. Otherwise VideoList stays null and nothing
                        // is rendered.
                        var lp = db.GetRelated(ListingPage.Category, genre.id, -1).ToListingPage();
                        if (lp.IsSet())
                        {
                            // A fixed 30 rows are requested for the page, then shuffled and cut to
                            // take, so a cached batch is a random subset of those rows. Only a
                            // non-empty result is cached, for 300 seconds.
                            VideoList = db.Sproc("get_videos_by_genre_orderby")
                                                       .Parameter("@genreid", genre.id)
                                                       .Parameter("@take", 30)
                                                       .Parameter("@page", page)
                                                       .Parameter("@orderby", lp.listing_order)
                                                       .GetTable().ToVideosPremiumFilter();//items

                            if (VideoList.Safe().Any())
                            {
                                VideoList.Shuffle();
                                VideoList = VideoList.Take(take).ToList();
                                cache.Set(videos_cachekey, VideoList, DateTime.UtcNow.AddSeconds(300));
                            }
                        }
                    }  
                    
                    if (VideoList != null && VideoList.Count > 0 )
                    {
                        VideoController vc = new VideoController();
                        int i = 0;
                        Helper h = new Helper();
                        string detail_url = "";
                        // total_count is taken from the first video's total_row_count.
                        total_count = VideoList[0].total_row_count;
                        foreach (Video v in VideoList)
                        {
                            int listingPageId = 0;

                            // Each detail link needs a listing page ID. The first related genre's
                            // listing page supplies it, and on non-portal websites the first
                            // subgenre's listing page replaces it. If neither is found, the ID
                            // stays 0.
                            v.genre_list = db.GetRelated(Genre.Category, v.id, 2).ToGenres();
                            if (v.genre_list != null && v.genre_list.Count > 0)
                            {
                                var related_lp = db.GetRelated(ListingPage.Category, v.genre_list[0].id, -1).ToListingPage();
                                if (related_lp != null)
                                {
                                    listingPageId = related_lp.id;
                                }
                            }
                            

                            if (website.website_type.ToLowerInvariant() != "portal") //only on belvitro network sites
                            {
                                int subGenreId = 0;
                                List<SubGenre> theSubGenres = db.GetRelated(SubGenre.Category, v.id, -1).ToSubGenres();
                                v.subgenre_list = theSubGenres;

                                string subgenreLog = "";
                                if (theSubGenres != null && theSubGenres.Count > 0)
                                {
                                    var related_lp = db.GetRelated(ListingPage.Category, theSubGenres[0].id, -1).ToListingPage();
                                    if (related_lp != null)
                                    {
                                        listingPageId = related_lp.id;
                                    }
                                }
                            }

                            // The slug is built from link_headline when set, otherwise from
                            // display_name_headline. It is written back to the video before
                            // /videodetail/{slug}/{listingPageId}/{id} is formed.
                            string thisFriendly = h.CleanUpFriendlyURL(v.friendly_url, v.IsSet(v.link_headline) ? v.link_headline : v.display_name_headline);
                            v.friendly_url = thisFriendly;
                            detail_url = "/videodetail/{0}/{1}/{2}".Plug(v.friendly_url, listingPageId, v.id);

                            // Once record_count reaches total_count the endrequest marker is set.
                            // enddiv is never cleared, so the marker also goes on any later card
                            // in this loop.
                            record_count++;
                            if(record_count == total_count)
                            {
                                enddiv = "id='endrequest'";
                            }

                            // Thumbnail fallback order: small thumbnail, then thumbnail, then hero
                            // image.
                            if (!v.IsSet(v.small_thumbnail_image_url))
                            {
                                if (!v.IsSet(v.thumbnail_image_url))
                                { v.small_thumbnail_image_url = v.hero_image_url; }
                                else
                                    v.small_thumbnail_image_url = v.thumbnail_image_url;
                            }
                            
                            // Placeholders: {0} detail URL; {1} the genre's watchlisting URL built
                            // from its lower-cased name and ID; {2} genre name; {3} video
                            // headline; {4} formatted video date; {5} thumbnail, loaded lazily via
                            // data-src; {6} the end marker.
                            videos_content += @"<div class=""grid-item {6}"">       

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
                                                  detail_url
                                                , "/watchlisting/watch-{0}/{1}".Plug(genre.display_name_headline.ToLowerInvariant(), genre.id)
                                                , genre.display_name_headline
                                                , v.display_name_headline
                                                , h.FormatVideoDate(v)
                                                , v.small_thumbnail_image_url
                                                , enddiv
                                                );
                            i++;
                        }
                        videolistingLiteral.Text = videos_content;
                        // page is incremented in place and copied to newPage, and newTake keeps
                        // the take read from the query string. Neither is set when no videos were
                        // found.
                        newPage = page += 1;
                        newTake = take;
                    }
                }
            }catch(Exception ex){
                // Any exception from parsing, data access or rendering is logged with its message
                // and not rethrown.
                log.Exception(ex, ex.Message);
            }
        }
    }
}
