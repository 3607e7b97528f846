/*
 * Renders one further batch of show tiles for a listing page as an HTML fragment, for a request
 * that names the listing, website, page and batch size. OnLoad reads the route and query values,
 * loads the listing's settings and the website record through the cache, then fetches a show batch
 * and a total count from ShowsController, using related-show or plain queries depending on the
 * listing type. It walks the batch, picks a link for each show and appends one grid-item per show
 * to showlistingLiteral, marking the tile that completes the listing. The SetupAd overloads copy
 * an ad tag's settings onto an ad control.
 */
using SyroVia.Controls;
using SyroVia.Web;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Elsavel;
using Elsavel.Data;

namespace SyroVia
{
    public class ShowListingSeeMore : System.Web.UI.Page
    {
        /// <summary>
        /// Batch size. It starts at 11, but a first request replaces it with the take query value,
        /// and it becomes 999 when a filter is set.
        /// </summary>
        public int take;
        /// <summary>
        /// One-based page number taken from the query; it is advanced by one after the batch is
        /// rendered.
        /// </summary>
        public int page;
        public int websiteID;
        /// <summary>
        /// Values for the next request: the page after this one and the batch size actually used,
        /// which is 999 when a filter was active.
        /// </summary>
        public int newTake;
        public int newPage;

        public Elsavel.ICache cache;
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
        protected string filterLetter { get; set; }
        protected List<string> adLabels { get; set; }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            try
            {
                take = 11;
                page = 1;
                websiteID = System.Convert.ToInt32(Request.QueryString["websiteid"]);
                // The route value id comes first. The listing-id query value is used only when the
                // route gives 0, and a request with neither is sent to the home page.
                listingID = (this.Page.RouteData.Values["id"]).ToInt(0);
                if (listingID == 0) listingID = System.Convert.ToInt32(Request.QueryString["listing-id"]);
                if (listingID == 0) Response.Redirect("/default.aspx");
                // 0 means no sub-genre filter; any other value narrows the query and forces the
                // large batch size below.
                filterSubGenre = Request.QueryString["filterSubGenre"].ToInt(0) == 0 ? 0 : Request.QueryString["filterSubGenre"].ToInt(0);
                // A missing filterletter becomes an empty string, which the checks below treat as
                // no letter filter.
                filterLetter = Request.QueryString["filterletter"].ToStringOrNull() == null ? "" : Request.QueryString["filterletter"].ToString();


                SyroVia.Web.ListingPageController lpc = new SyroVia.Web.ListingPageController();
                // Loads the listing with page and size 1. Its listing_type, listing_order,
                // cms_name and headline fields steer the queries and links below.
                listingPage = lpc.GetFull(listingID, 1 , 1);


                cache = new AspNetCache();


                // Everything is built only on a first request; a postback renders no new tiles.
                if (!IsPostBack)
                {
                    string WebseiteRequestString = $"api/website/full/{websiteID}";
                    // The website record is cached for 14000 seconds under a key that holds only
                    // the website id. On a miss, the first record GetFull returns is used.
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
                    // The query values override the defaults. Convert.ToInt32 turns a missing
                    // value into 0 and throws on non-numeric text, which the outer catch logs.
                    take = System.Convert.ToInt32(Request.QueryString["take"]);
                    page = System.Convert.ToInt32(Request.QueryString["page"]);

                    // ShowPosCount starts as the number of shows on earlier pages, e.g. page 3
                    // with take 11 gives 22. Each rendered tile adds one, so the tile whose count
                    // reaches TotalEntries is the last of the listing. Pages 1 and 2 also take one
                    // off ShowPosition, e.g. page 2 gives 11 and then 10.
                    int ShowPosition = ((page - 1) * take);
                    int ShowPosCount = ShowPosition;
                    if (page <= 2) ShowPosition--;
                    
                    int TotalEntries = ShowPosition + take;
                    var counr = 0;

                    // This runs after the position math, so positions use the requested take while
                    // the query and cache key use 999, which returns every filtered show in one
                    // batch.
                    if (filterSubGenre != 0 || filterLetter != "") take = 999;

                    

                    // The keys include every input to the query, so each page, size and filter
                    // combination is cached separately. The second key holds the list used for
                    // watch-by-show listings.
                    var cacheString = Elsavel.StringExtensions.Plug("shows/{0}/{1}/{2}/{3}/{4}/{5}", websiteID, listingID, page, take, filterSubGenre, filterLetter);

                    var withVideoCacheString = Elsavel.StringExtensions.Plug("showswithvideo/{0}/{1}/{2}/{3}/{4}/{5}", websiteID, listingID, page, take, filterSubGenre, filterLetter);
                    var showList = (List<Elsavel.Data.Show>)cache.Get(cacheString);


                    var controller2 = new ShowsController();
                    // This first total covers the whole website; every branch below replaces it
                    // with a count for this listing and its filters.
                    TotalEntries = controller2.GetTotalShowCount(websiteID);
                    if (showList == null)
                    {
                        //Get Filtered or Generate Recommended Shows List                  
                        
                        if(listingPage.listing_type.ToLowerInvariant() == "relatedshows")
                        {
                            // Related listings pass their own listing_order. The count call uses
                            // page 1 and a very large size so it spans every matching show.
                            showList = controller2.GetShowsRelatedToListing(webSite.id, listingID, page, take, filterSubGenre, filterLetter, listingPage.listing_order);
                            TotalEntries = controller2.GetShowCountRelatedToListing(webSite.id, listingID, 1,99999999, filterSubGenre, filterLetter, listingPage.listing_order);

                            // A batch shorter than take is the final one, so the total becomes the
                            // batch size and counting restarts at 0. For example, 4 shows with
                            // take 11 gives TotalEntries 4, and the fourth tile is marked.
                            if(showList.Count < take)
                            {
                                TotalEntries = showList.Count;
                                ShowPosCount = 0;
                            }
                            
                        }
                        else
                        {
                            showList = controller2.GetShows(webSite.id, listingID, page, take, filterSubGenre, filterLetter);
                            // Counts by fetching every matching show in one call and taking the
                            // length of the list.
                            TotalEntries = controller2.GetShows(webSite.id, listingID, 1, 9999999, filterSubGenre, filterLetter).Count;
                            if (showList.Count < take)
                            {
                                TotalEntries = showList.Count;
                                ShowPosCount = 0;
                            }                           
                        }

                        
                        // Only the list is cached, for 7000 seconds. Totals are recomputed on
                        // every request, including cache hits.
                        cache.Set(cacheString, showList, DateTime.UtcNow.AddSeconds(7000));
                    }
                    else
                    {
                        // On a cache hit the total is still queried fresh, by the same
                        // listing-type rule as the miss path.
                        TotalEntries = listingPage.listing_type.ToLowerInvariant() == "relatedshows"
                            ? controller2.GetShowCountRelatedToListing(webSite.id, listingID, 1, 99999999, filterSubGenre, filterLetter, listingPage.listing_order)
                            : controller2.GetShows(webSite.id, listingID, 1, 9999999, filterSubGenre, filterLetter).Count;
                        if (showList.Count < take)
                        {
                            TotalEntries = showList.Count;
                            ShowPosCount = 0;
                        }
                    }

                    // For listings whose cms_name contains watch by show, the list is read again
                    // from the separate showswithvideo key. On a miss it is refilled with the same
                    // controller calls used above, and this replaces whatever the first lookup
                    // produced.
                    if (listingPage.cms_name.ToLowerInvariant().Contains("watch by show"))
                    {//if listing type is watch by show get only shows with videos

                        showList = (List<Elsavel.Data.Show>)cache.Get(withVideoCacheString);
                        if (showList == null)
                        {
                            if (listingPage.listing_type.ToLowerInvariant() == "relatedshows")
                            {
                                showList = controller2.GetShowsRelatedToListing(webSite.id, listingID, page, take, filterSubGenre, filterLetter, listingPage.listing_order);
                                TotalEntries = controller2.GetShowCountRelatedToListing(webSite.id, listingID, 1, 999999999, filterSubGenre, filterLetter, listingPage.listing_order);

                                if (showList.Count < take) TotalEntries = showList.Count;
                            }
                            else
                            {
                                showList = controller2.GetShows(webSite.id, listingID, page, take, filterSubGenre, filterLetter);
                                TotalEntries = controller2.GetShows(webSite.id, listingID, 1, 99999999, filterSubGenre, filterLetter).Count;
                                if (showList.Count < take) TotalEntries = showList.Count;
                            }

                            cache.Set(withVideoCacheString, showList, DateTime.UtcNow.AddSeconds(7000));
                        }
                        else
                        {
                            if(showList.Count < take)
                            {
                                TotalEntries = showList.Count;
                                ShowPosCount = 0;
                            }
                        }
                    }

                    // An empty or missing list renders nothing and leaves newPage and newTake at
                    // 0.
                    if (showList != null && showList.Count > 0)
                    {
                        int ipadd = 0;
                        var helper = new Helper();
                        string URLArg = "";
                        int vidtypeid = 0;
                        if (webSite.website_type.ToLowerInvariant() == "magazine") vidtypeid = 2;
                        else vidtypeid = 3;
                        foreach (var item in showList)
                        {
                            ipadd++;
                            ShowPosCount++;
                            // Once strpage is set it stays set, so the endrequest id goes on this
                            // tile and on any tile after it.
                            if (ShowPosCount == TotalEntries)
                            {
                                strpage = "id='endrequest'";
                            }



                            // A videos by show link headline, or a show with Is_Online_Exclusive
                            // 0, gets the show URL. Otherwise a digital originals headline or a
                            // value of 1 gets the online-exclusive URL, and any other case falls
                            // back to the show URL.
                            if (listingPage.link_headline.ToLowerInvariant().Contains("videos by show") || item.Is_Online_Exclusive == 0)
                            {
                                URLArg = helper.GenerateShowFriendlyURL(item);
                            }
                            else if (listingPage.display_name_headline.ToLowerInvariant().Contains("digital originals") || item.Is_Online_Exclusive == 1)
                            {
                                URLArg = helper.GenerateOnlineExclusiveNetworkFriendlyURL(item);
                            }
                            else
                            {
                                URLArg = helper.GenerateShowFriendlyURL(item);
                            }
                            // The placeholders are: 0 the lazily loaded image URL, 1 the link, 2
                            // the title used as both text and tooltip, and 3 the endrequest
                            // attribute or an empty string.
                            strHeadline += Elsavel.StringExtensions.Plug(@"<div class='grid-item' {3}>
                                <div class='lazy feat-img-sm' data-src='{0}'><a href='{1}' class='article-link' title='{2}' target='_self'></a></div>
                                <div class='content'>
                                    <h3><a href='{1}' title='{2}' target='_self'>{2}</a></h3>                                    
                                </div>
                            </div><!-- .grid-item -->", item.ListingImageUrl, URLArg, item.Title, strpage);

                        }

                        showlistingLiteral.Text = strHeadline;

                        // Increments page and stores the result, e.g. page 2 becomes newPage 3 for
                        // the next request.
                        newPage = page +=  1  ;
                        newTake = take;
                    }
                }
            }
            catch (Exception EX)
            {
                // Any failure, including bad query numbers, is logged and swallowed, so the
                // response still completes.
                LogFactory.Create().Exception(EX, EX.Message);
            }
        }
        /// <summary>
        /// Passes a newly created Panel so the three-argument overload can run; only the changes to
        /// the AdControl last beyond the call.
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
        /// A null tag only hides the panel and leaves the control as it was. Otherwise the tag's
        /// ad_type and adtagDFP become the control's AdPosition and Story, and the panel is shown.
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
        /// Receives the generated tiles; it is set only when the batch is not empty.
        /// </summary>
        protected System.Web.UI.WebControls.Literal showlistingLiteral;
    }
}
