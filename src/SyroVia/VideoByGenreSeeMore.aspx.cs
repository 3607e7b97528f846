/*
 * Renders one further batch of video tiles for a listing as HTML, and lets the response be cached
 * publicly for 1200 seconds. OnLoad reads the website, listing, sub-genre filter, page, size and
 * data-listing-type values, and loads the listing page and website record. It then takes the batch
 * from a trending or recommended related-content query, or from the listing's own video_list, and
 * caches it for 300 seconds. Each video gets a link to its genre listing or its show, its tile
 * goes into videolistingLiteral, and the tile that reaches the total row count is marked. The
 * SetupAd overloads map an ad tag onto an ad control.
 */
using Newtonsoft.Json;
using SyroVia.Controls;
using SyroVia.Web;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Elsavel;
using Elsavel.Data;

namespace SyroVia
{
    public class VideoByGenreSeeMore : System.Web.UI.Page
    {
        /// <summary>
        /// Batch size, which defaults to 7 from the take query value and becomes 999 when a
        /// sub-genre filter is set.
        /// </summary>
        public int take;
        public int page;
        public int websiteID;
        public int newTake;
        public int newPage;

        public Elsavel.ICache cache;
        public Elsavel.Data.MagazineHomePage magazinehomepage;
        public Elsavel.Data.NetworkHomePage networkhomepage;
        public Elsavel.Data.PortalHomePage portalhomepage;
        public ILog log;
        public string adpos_rightA_html { get; set; }
        public List<Show> ShowListingShows { get; set; }
        public string openTag { get; set; }
        public string closedTag { get; set; }
        public string WebsiteType { get; set; }
        protected int listingID { get; set; }
        public Elsavel.Data.ListingPage listingPage { get; set; }
        public string ListingTitle { get; set; }
        public string extra_content_css { get; set; }
        protected int filterSubGenre { get; set; }
        protected List<string> adLabels { get; set; }
        /// <summary>
        /// The data-listing-type value: trending and recommend select the related-content sources,
        /// and anything else selects the listing's own videos.
        /// </summary>
        public string trendRecommend { get; set; }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            log = LogFactory.Create();
            try
            {
                websiteID = Convert.ToInt32(Request.QueryString["websiteid"]);
                // Any cache may keep the response for 1200 seconds. SetValidUntilExpires keeps the
                // server copy until then, even if a client asks for a fresh one.
                Response.Cache.SetExpires(DateTime.Now.AddSeconds(1200));
                Response.Cache.SetCacheability(HttpCacheability.Public);
                Response.Cache.SetValidUntilExpires(true);
                // The route id comes first, then the listing-id query value; a request with
                // neither is redirected home.
                listingID = this.Page.RouteData.Values["id"].ToInt(0);

                if (listingID == 0) listingID = Convert.ToInt32(Request.QueryString["listing-id"]);
                if (listingID == 0) Response.Redirect("/default.aspx");

                filterSubGenre = Request.QueryString["filterSubGenre"].ToInt(0) == 0 ? 0 : Request.QueryString["filterSubGenre"].ToInt(0);
                take = Request.QueryString["take"].ToInt(7);
                page = Request.QueryString["page"].ToInt(1);


                trendRecommend = Request.QueryString["data-listing-type"];
                SyroVia.Web.ListingPageController lpc = new SyroVia.Web.ListingPageController();
                // Loaded with the requested page and size. Its video_list is the batch used when
                // no trend type is given, and its website field feeds the related-content queries.
                listingPage = lpc.GetFull(listingID, page, take);

                cache = new AspNetCache();


                if (!IsPostBack)
                {
                    string WebseiteRequestString = $"api/website/full/{websiteID}";
                    var webSite = (Elsavel.Data.Website)cache.Get(WebseiteRequestString);
                    if (webSite == null)
                    {
                        var controller = new WebsiteController();
                        webSite = controller.GetFull(websiteID)[0];
                        cache.Set(WebseiteRequestString, webSite, DateTime.UtcNow.AddSeconds(14000));
                    }

                    var strHeadline = "";
                    var strpage = "";

                    //setup page position
                    var respose = "";
                    // ShowPosCount starts one past the videos on earlier pages and is raised
                    // before each comparison, e.g. page 2 with take 7 starts at 8 and checks its
                    // first tile as 9. TotalEntries set here is later replaced by the batch's
                    // total_row_count.
                    int ShowPosition = ((page - 1) * take);
                    int ShowPosCount = ShowPosition + 1;
                    ShowPosition++;
                    int TotalEntries = ShowPosition + take;
                    var counr = 0;

                    // This is applied after the position math, so only the cache key and the slice
                    // taken from the related sources see 999.
                    if (filterSubGenre != 0) take = 999;

                    var cacheString = Elsavel.StringExtensions.Plug("videos/{0}/{1}/{2}/{3}/{4}", websiteID, listingID, page, take, filterSubGenre);

                    // Each trend type gets its own key suffix, so its list does not collide with
                    // the listing's own list.
                    if (trendRecommend == "trending")
                    {
                        cacheString = Elsavel.StringExtensions.Plug("videos/{0}/{1}/{2}/{3}/{4}/{5}", websiteID, listingID, page, take, filterSubGenre, "trending");
                    }
                    if (trendRecommend == "recommend")
                    {
                        cacheString = Elsavel.StringExtensions.Plug("videos/{0}/{1}/{2}/{3}/{4}/{5}", websiteID, listingID, page, take, filterSubGenre, "recommended");
                    }
                    var videoList = (List<Elsavel.Data.Video>)cache.Get(cacheString);
                    var vs = new VideoService();
                    if (videoList == null)
                    {
                        if (trendRecommend == "trending")
                        {
                            // The trending source skips its first 7 results and takes one batch,
                            // e.g. take 7 returns items 8 to 14. This window does not move with
                            // page, which changes only the cache key.
                            var trendingVideos = vs.GetRelatedContent(Elsavel.Data.Video.Category, listingPage.website, 19, 0, 0);
                            if (trendingVideos != null && trendingVideos.Count > 0) videoList = trendingVideos.Skip(7).Take(take).ToList();
                            cache.Set(cacheString, videoList, DateTime.UtcNow.AddSeconds(300));
                        }
                        else if (trendRecommend == "recommend")
                        {
                            // The recommended source works the same way but skips its first 6
                            // results.
                            var recommendedVideos = vs.GetRelatedContent(Elsavel.Data.Video.Category, listingPage.website, 18, 0, 0);
                            if (recommendedVideos != null && recommendedVideos.Count > 0) videoList = recommendedVideos.Skip(6).Take(take).ToList();
                            cache.Set(cacheString, videoList, DateTime.UtcNow.AddSeconds(300));
                        }
                        else
                        {
                            // The default source is the listing's own page of videos, cached under
                            // the base key.
                            videoList = listingPage.video_list;
                            cache.Set(cacheString, videoList, DateTime.UtcNow.AddSeconds(300));
                        }
                    }

                    if (videoList != null && videoList.Count > 0)
                    {
                        int Counter = 0;
                        var ipadd = new VideoController();
                        var countindx = 0;
                        var helper = new Helper();
                        string URLArg = "";
                        var vidClassTmp = "";
                        var database = new Elsavel.Data.Database();
                        // The first video's total_row_count is taken as the total. A null gives 0,
                        // which the counter never matches because it starts at 1 or more.
                        TotalEntries = (videoList[0].total_row_count == null) ? 0 : (int)videoList[0].total_row_count;

                        var showLink = "";
                        var show = new Elsavel.Data.Show();

                        // Only requests whose path contains videobygenreseemore link videos to
                        // genre listings; all other paths link each video to its show.
                        if (Request.Url.AbsolutePath.ToLowerInvariant().Contains("videobygenreseemore")) showLink = "videobygenre";


                        int vidtypeid = 0;
                        if (webSite.website_type.ToLowerInvariant() == "magazine") vidtypeid = 2;
                        else vidtypeid = 3;

                        foreach (var item in videoList)
                        {
                            if (showLink == "videobygenre")
                            {
                                // A video with related sub-genres links to the listing page tied
                                // to it for this website, a lookup cached with a 14000-second
                                // expiry. Otherwise, or when no such listing exists, it links to
                                // the current listing with its id in vid.
                                item.subgenre_list = Elsavel.Data.DataTableExtensionsSubGenre.ToSubGenres(database.GetRelated(Elsavel.Data.SubGenre.Category, item.id, 3));
                                if (item.subgenre_list != null && item.subgenre_list.Count > 0)
                                {

                                    var l = Elsavel.Data.DataTableExtensionsListingPage.ToListingPage(database.GetRelatedItemsWithWebsiteCache(ListingPage.Category, item.id, webSite.id, DateTime.UtcNow.AddSeconds(14000), -1));
                                    if (l != null) URLArg = Elsavel.StringExtensions.Plug("/videosbygenre/{0}?vid={1}", l.id, item.id);
                                    else URLArg = Elsavel.StringExtensions.Plug("/videosbygenre/{0}?vid={1}", listingID, item.id);
                                }
                                else URLArg = Elsavel.StringExtensions.Plug("/videosbygenre/{0}?vid={1}", listingID, item.id);
                            }
                            else
                            {
                                // Looks up the show the video belongs to. When there is none, a
                                // new Show is used and the link falls back to the current listing.
                                show = Elsavel.Data.DataTableExtensionsShow.ToShow(database.GetReverseRelated(Elsavel.Data.Show.Category, Elsavel.Data.Video.Category, item.id, -1));
                                if (show == null)
                                {
                                    show = new Elsavel.Data.Show();
                                    URLArg = Elsavel.StringExtensions.Plug("/videosbygenre/{0}?vid={1}", listingID, item.id);
                                }
                                else URLArg = helper.GenerateShowFriendlyURL(show);
                            }
                            ShowPosCount++;
                            if (ShowPosCount == TotalEntries)
                            {
                                strpage = "id='endrequest'";
                            }
                            // The placeholders are: 0 the thumbnail, 1 and 4 the link, 2 the
                            // headline, 3 the teaser, 5 the heading text (the video headline when
                            // show.ID is 0, otherwise the show title) and 6 the endrequest
                            // attribute.
                            strHeadline += Elsavel.StringExtensions.Plug(@"<div class='grid-item' {6}>
                        <div class='lazy feat-img-sm' data-src='{0}' >
                            <a href='{1}' class='article-link has-info' title='{2}'>
                                <h5>{2}</h5>
                                <p>{3}</p>
                            </a>
                        </div><!-- .lazy -->
                        <div class='content'>
                            <a href='{1}' class='more-info'><span class='icon-info'></span></a>
                            <h3><a href='{4}'>{5}</a></h3>
                        </div><!-- .content -->
                        </div><!-- .grid-item-->", item.thumbnail_image_url, URLArg, item.display_name_headline, (item.teaser), URLArg, show.ID == 0 ? item.display_name_headline : show.Title, strpage);
                            Counter++;
                        }
                        videolistingLiteral.Text = strHeadline;
                        // Advances page for the next request and exposes the size used, which is
                        // 999 when a filter was set.
                        newPage = page +=  1  ;
                        newTake = take;

                    }
                }
            }
            catch (System.Exception ex)
            {
                // Failures are logged through the logger created before the try and are otherwise
                // swallowed.
                log.Exception(ex, ex.Message);
            }
        }
        /// <summary>
        /// Passes a newly created Panel, so only the changes to the AdControl last beyond the call.
        /// </summary>
        internal void SetupAd(AdTagsDisplay _AdTag, AdControl _AdControl, int id)
        {
            var divpanel = new System.Web.UI.WebControls.Panel();
            SetupAd(_AdTag, _AdControl, divpanel);
        }

        protected void SetupAd(AdTagsDisplay _AdTag, AdControl _AdControl)
        {
            var divpanel = new System.Web.UI.WebControls.Panel();
            SetupAd(_AdTag, _AdControl, divpanel);
        }
        /// <summary>
        /// A null tag only hides the panel. Otherwise ad_type and adtagDFP go to the control's
        /// AdPosition and Story, and the panel is shown.
        /// </summary>
        protected void SetupAd(AdTagsDisplay _AdTag, AdControl _AdControl, System.Web.UI.WebControls.Panel AdControlPanel)
        {
            if (_AdTag != null)
            {
                _AdControl.AdPosition = _AdTag.ad_type;
                _AdControl.Story = _AdTag.adtagDFP;
                AdControlPanel.Visible = true;
            }
            else
            {
                AdControlPanel.Visible = false;
            }
        }
        /// <summary>
        /// Receives the tiles; it is left unset when the batch is empty.
        /// </summary>
        protected System.Web.UI.WebControls.Literal videolistingLiteral;
    }
}
