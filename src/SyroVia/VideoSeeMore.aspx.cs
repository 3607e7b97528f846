/*
 * Renders the next batch of video cards for a magazine-style listing as an HTML fragment in a
 * literal control. The list-type query value picks a plain, trending or recommended variant. The
 * listing page, website record and magazine home page are each loaded through a shared cache. A
 * video list and its total count are then read from, or stored into, the cache under a key that
 * includes the variant. For each video a subgenre and its listing page are resolved to build the
 * tag and detail links; videos lacking them are replaced by an HTML comment. The LoadMorePopular
 * control is hidden when the last record is reached or nothing is found. The SetupAd overloads
 * copy an ad tag into an ad control and toggle a panel.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using Elsavel;
using Elsavel.Data;
using SyroVia.Web;
using System.Security.Cryptography;
using System.Linq;
using SyroVia.Controls;


namespace SyroVia
{
    public class VideoSeeMore : System.Web.UI.Page
    {
        public Helper h = new Helper();
        public int take, page, websiteID,newTake,newPage,start;
        public ICache cache;
        public Elsavel.Data.MagazineHomePage magazinehomepage;
        public Elsavel.Data.NetworkHomePage networkhomepage;
        public Elsavel.Data.PortalHomePage portalhomepage;
        protected Literal videolistingLiteral;
        public string adpos_rightA_html { get; set; }
        public List<Show> ShowListingShows { get; set; }
        public string openTag { get; set; }
        public string closedTag { get; set; }
        public string WebsiteType { get; set; }

        protected int listingID { get; set; }
        public ListingPage listingPage { get; set; }
        public string ListingTitle { get; set; }
        public string extra_content_css { get; set; }
        protected int filterSubGenre { get; set; }
        protected List<string> adLabels { get; set; }
        /// <summary>
        /// Raw list-type query value. Only "trending" and "recommend" change the behaviour; any
        /// other value gives the plain listing.
        /// </summary>
        public string trendRecommend { get; set; }
        public MagazineHomePage magazineHomePage { get; set; }

        public ILog log;
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            log = LogFactory.Create();
            try
            {
            websiteID = Convert.ToInt32(Request.QueryString["websiteid"]);
            Response.Cache.SetExpires(DateTime.Now.AddSeconds(1200));
            Response.Cache.SetCacheability(System.Web.HttpCacheability.Public);
            Response.Cache.SetValidUntilExpires(true);
            cache = new AspNetCache();

            listingID = this.Page.RouteData.Values["id"].ToInt();
            if (listingID == 0) //listing-id 
                listingID = Convert.ToInt32(Request.QueryString["listing-id"]);
            if (listingID == 0) Response.Redirect("/default.aspx");

            filterSubGenre = Request.QueryString["filterSubGenre"].ToInt() == 0 ? 0 : Request.QueryString["filterSubGenre"].ToInt();

            // take defaults to 7 and page to 1, and the listing page below is loaded and cached
            // for exactly this page and size.
            take = Convert.ToInt32(Request.QueryString["take"]).ToInt(7);
            page = Convert.ToInt32(Request.QueryString["page"]).ToInt(1);
            trendRecommend = Request.QueryString["list-type"];
            ListingPageController listingPageCon = new ListingPageController();
            // Cached per website, listing, page and size for 14000 seconds. The new ListingPage
            // assigned first is replaced by the cache read, so a miss goes straight to GetFull.
            string listingCacheKey = "api/listingPage/" + websiteID + "/" + listingID + "/" + page + "/" + take;
            listingPage = new ListingPage();
            listingPage = (ListingPage)cache.Get(listingCacheKey);
            if (listingPage == null)
            {
                listingPage = listingPageCon.GetFull(listingID, page, take, "", 0);
                cache.Set(listingCacheKey, listingPage, DateTime.UtcNow.AddSeconds(14000));
            }
            
            if (!IsPostBack)
            {
                string website_cachekey = String.Format("api/website/full/{0}", websiteID);
                Website website = (Website)cache.Get(website_cachekey);
                if (website == null)
                {
                    WebsiteController websiteCon = new WebsiteController();
                    website = websiteCon.GetFull(websiteID)[0];
                    cache.Set(website_cachekey, website, DateTime.UtcNow.AddSeconds(14000));
                }
                // The magazine home page is cached per website and loaded from the website's
                // magazine_homepage ID. Its ID later selects the trending and recommended content.
                MagazineHomePageController ssc = new MagazineHomePageController();
                string magazine_cachekey = String.Format("api/homepage/full/{0}", websiteID);
                this.magazineHomePage = (MagazineHomePage)cache.Get(magazine_cachekey);
                if (this.magazineHomePage == null)
                {
                    magazineHomePage = ssc.GetFull(website.magazine_homepage.id, websiteID, 1, 5);
                    cache.Set(magazine_cachekey, magazineHomePage, DateTime.UtcNow.AddSeconds(14000));
                }


                string videos_content = "";
                string enddiv = "";
                // Worked example for trending with page=2 and take=7: start_num is (2-1)*7 = 7,
                // then 8 because page <= 2, so record_count starts at 8 and the batch skips the
                // first 8 trending videos. On page 3, start_num is 14 with no extra step.
                int start_num = (page - 1) * take;
                if (page <= 2 && trendRecommend == "trending") start_num++;
                int record_count = start_num;
                int last_num = start_num + take;
                int total_count = 0;

                // A subgenre filter raises take to 999 after start_num was computed. The offset
                // therefore uses the requested size, while the cache key and the slice use 999.
                if (filterSubGenre != 0)
                    take = 999;

                // Keys differ by website, magazine home page, page, take and subgenre filter, plus
                // a trending or recommended suffix, so the three variants never share an entry.
                string videos_cachekey = "videos/{0}/{1}/{2}/{3}/{4}".Plug(websiteID,website.magazine_homepage.id, page, take, filterSubGenre);
                if (trendRecommend == "trending")
                {
                    videos_cachekey = "videos/{0}/{1}/{2}/{3}/{4}/{5}".Plug(websiteID, website.magazine_homepage.id, page, take, filterSubGenre, "trending");
                }
                if (trendRecommend == "recommend")
                {
                    videos_cachekey = "videos/{0}/{1}/{2}/{3}/{4}/{5}".Plug(websiteID, website.magazine_homepage.id, page, take, filterSubGenre, "recommended");
                }

                // The list and its count are cached under sibling keys. An empty cached list
                // counts as a miss and is rebuilt.
                List<Video> VideoList = (List<Video>)cache.Get(videos_cachekey);
                object cachedTotalCount = cache.Get(videos_cachekey + "/count");
                if (cachedTotalCount != null) total_count = (int)cachedTotalCount;
                VideoService vs = new VideoService();
                if (VideoList == null || VideoList.Count == 0)
                {
                    if (trendRecommend == "trending")
                    {
                        // Trending content is related content of the magazine home page. The whole
                        // result is sliced with Skip(start_num).Take(take), and total_count is the
                        // full result's size. With no trending results, the listing page's own
                        // videos are used and their first row's total_row_count becomes the total.
                        var trendingVideos = vs.GetRelatedContent(Video.Category, magazineHomePage.id, 19, 99, 1);
                        if (trendingVideos != null && trendingVideos.Count>0)
                        {
                            VideoList = trendingVideos.Skip(start_num).Take(take).ToList();
                            total_count = trendingVideos.Count;
                        }
                        else
                        {
                            VideoList = listingPage.video_list;
                            total_count = listingPage.video_list[0].total_row_count;
                        }
                        cache.Set(videos_cachekey, VideoList, DateTime.UtcNow.AddSeconds(300));
                    }
                    else if (trendRecommend == "recommend")
                    {
                        // Recommended content is sliced the same way but has no fallback. With no
                        // results, VideoList stays as it was read from the cache, and that value
                        // is what gets cached.
                        var recommended = vs.GetRelatedContent(Video.Category, magazineHomePage.id, 18, 99, 1);
                        if (recommended != null && recommended.Count > 0)
                        {
                            VideoList = recommended.Skip(start_num).Take(take).ToList();
                            total_count = recommended.Count;
                        }
                        cache.Set(videos_cachekey, VideoList, DateTime.UtcNow.AddSeconds(300));
                    }
                    else
                    {
                        // The plain variant uses the listing page's videos as loaded; an empty
                        // list gives a total of 0.
                        VideoList = listingPage.video_list;
                        // total_count is cached alongside the video list so cache hits keep it.
                        total_count = listingPage.video_list.Count > 0 ? listingPage.video_list[0].total_row_count : listingPage.video_list.Count;
                        cache.Set(videos_cachekey, VideoList, DateTime.UtcNow.AddSeconds(300));
                    }
                    // The count is cached for the same 300 seconds as the list.
                    cache.Set(videos_cachekey + "/count", total_count, DateTime.UtcNow.AddSeconds(300));
                }
                
                if (VideoList != null && VideoList.Count > 0)
                {
                    VideoController vc = new VideoController();
                    int i = 0;
                    Helper h = new Helper();
                    string detail_url = "";
                    Database db = new Database();
                    
                    foreach (Video v in VideoList)
                    {
                        // record_count advances before any skip below, so skipped videos still
                        // count towards reaching total_count. Once enddiv is set, it stays set for
                        // later cards.
                        record_count++;
                        if (record_count == total_count)
                        {
                            enddiv = "id='endrequest'";
                        }

                        // On portal websites a video's subgenres are looked up within the video's
                        // own website; elsewhere they are looked up within this website.
                        if (website.website_type.ToLowerInvariant() == "portal") //only on Network 
                        {
                            v.subgenre_list = db.GetRelatedItemsWithWebsite(SubGenre.Category, v.id, v.website, -1).ToSubGenres();
                        }
                        else
                        {
                            v.subgenre_list = db.GetRelatedItemsWithWebsite(SubGenre.Category, v.id, websiteID, -1).ToSubGenres();
                        }
                        
                        if(v.subgenre_list.Count < 1)
                        {
                            videos_content += "<!-- NO SUBGENRE RELATED TO VIDEO ID: {0} NAME: {1} -->".Plug(v.id,v.display_name_headline);
                        }
                        else
                        {
                            // The first subgenre belonging to the listing page's website is used.
                            // If none matches, sg stays a new empty SubGenre.
                            List<SubGenre> theSubGenre = v.subgenre_list.Where(w => w.website == listingPage.website).ToList();
                            SubGenre sg = new SubGenre();
                            if (theSubGenre != null && theSubGenre.Count > 0)
                                sg = theSubGenre[0];

                            ListingPage subgenrelp = new ListingPage();
                            if (sg != null)
                            {
                                // The subgenre's listing page is looked up within the listing
                                // page's website first, then without a website. When both return
                                // null, a comment is emitted and the video is skipped.
                                subgenrelp = db.GetRelatedItemsWithWebsite(ListingPage.Category, sg.id, listingPage.website, -1).ToListingPage();
                                if (subgenrelp == null)
                                {
                                    subgenrelp = db.GetRelated(ListingPage.Category, sg.id, -1).ToListingPage();
                                    if (subgenrelp == null)
                                    {
                                        videos_content += "<!-- NO SUBGENRE LISTING PAGE RELATED TO SUBGENRE ID: {0} NAME: {1} FOR VIDEO: {2} - {3}-->".Plug(sg.id, sg.display_name_headline,v.id,v.display_name_headline);
                                        continue;
                                    }
                                    else
                                    {
                                        sg.relatedListingPage = subgenrelp;
                                    }
                                }
                                else
                                {
                                    sg.relatedListingPage = subgenrelp;
                                }
                            }
                            else
                            {
                               continue;
                            }

                            // CleanUpFriendlyURL produces the detail slug from friendly_url and
                            // display_name_headline. The tag link is built from the subgenre's
                            // name and its related listing page ID.
                            string thisFriendly = h.CleanUpFriendlyURL(v.friendly_url, v.display_name_headline);

                            string video_friendlyurl = "/listing/video/{0}/{1}".Plug(h.CleanUpFriendlyURL("", sg.display_name_headline), sg.relatedListingPage.id);
                            detail_url = "/videodetail/{0}/{1}/{2}".Plug(thisFriendly, subgenrelp.id, v.id);

                            // Placeholders used: {0} detail URL, {1} subgenre listing URL, {2}
                            // subgenre name, {3} link headline, {5} thumbnail URL, and {7} the end
                            // marker inside the opening div.
                            videos_content += @"<div class=""grid-item col-xs-12 col-sm-6 col-md-4"" {7}>       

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
                                                     </div><!-- end .article-content -->       
                                                </div><!-- end .content -->
                                            </div><!-- end .grid-item -->
                                             ".Plug(detail_url, video_friendlyurl, sg.display_name_headline, v.link_headline, v.teaser, v.thumbnail_image_url, v.teaser
                                                        , enddiv
                                                        );
                        }
                    }
                    // Checked after the loop: when the last counted record equals total_count, the
                    // LoadMorePopular literal is looked up on the page and hidden if found.
                    if (record_count == total_count) //turn off displaying load more button
                    {
                        Literal lm = (Literal)Extensions.FindControlInControl("LoadMorePopular", this.Page);
                        if (lm != null) lm.Visible = false;
                    }

                    videolistingLiteral.Text = videos_content;
                    // page is incremented in place and copied to newPage. newTake is 999 when a
                    // subgenre filter was set.
                    newPage = page += 1;
                    newTake = take;
                }
                else
                {
                    // With no videos at all, the load-more literal is hidden as well.
                    Literal loadmore = (Literal)Extensions.FindControlInControl("LoadMorePopular", this.Page);
                    if (loadmore != null) loadmore.Visible = false;
                }
            }
            }catch(Exception ex){
                // Exceptions are logged with their message and not rethrown.
                log.Exception(ex, ex.Message);
            }
        }

        /// <summary>
        /// Delegates to the three-argument overload with a newly created Panel.
        /// </summary>
        internal void SetupAd(AdTagsDisplay _AdTag, AdControl _AdControl, int id)
        {
            Panel pan = new Panel();
            SetupAd(_AdTag, _AdControl, pan);
        }
        /// <summary>
        /// Delegates to the three-argument overload with a newly created Panel.
        /// </summary>
        protected void SetupAd(AdTagsDisplay _AdTag, AdControl _AdControl)
        {
            Panel pan = new Panel();
            SetupAd(_AdTag, _AdControl, pan);
        }
        /// <summary>
        /// A present tag copies its ad_type into AdPosition and its adtagDFP into Story, then shows
        /// the panel. A null tag hides the panel and leaves the control unchanged.
        /// </summary>
        protected void SetupAd(AdTagsDisplay _AdTag, AdControl _AdControl, Panel AdControlPanel)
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
    }
}
