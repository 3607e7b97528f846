/*
 * Builds a short list of recommended videos for one website's homepage and outputs it either
 * through a repeater as HTML or as JSON text written into a literal. OnLoad reads the query
 * string, loads the website from the application cache or from WebsiteController, then branches on
 * the website type to refresh that homepage and fill VideoListingData. The list comes from the
 * cache first, then from the homepage's own playlist, and for magazines from a related-items
 * lookup last. The rendering step then either data-binds the repeater, whose ItemDataBound
 * handlers fill each row, or walks the list itself to resolve a listing-page id and link for every
 * video and concatenate the JSON.
 */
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
    public class HomepageVideoRecommendation : System.Web.UI.Page
    {
        /// <summary>
        /// Bound only when format is "html"; hidden when the output is JSON or there is nothing to
        /// show.
        /// </summary>
        protected System.Web.UI.WebControls.Repeater VideoListingRepeater;
        /// <summary>
        /// Receives the whole hand-built JSON document as its Text when format is "json".
        /// </summary>
        protected System.Web.UI.WebControls.Literal SeeMoreJSON;

        public Elsavel.Data.Promo promo { get; set; }
        public Elsavel.Data.Menu subNav { get; set; }

        protected string PageTitle;
        protected string subnavStr;
        protected string tertnavStr;
        protected string subnavLink;
        protected string ternavLink;
        protected string subnavText;
        protected string tertnav;
        protected string tertnav_mobile;
        protected string strSearchText;
        protected int listingID;
        protected int start;
        protected int take;
        protected int page;
        public string extra_content_css;
        /// <summary>
        /// Static, so these values are shared by every request handled in the same application
        /// domain rather than held per page instance.
        /// </summary>
        protected static string strSavedSearch = "";
        protected static string ads = "";
        protected static int intSavedPage = 0;
        public int websiteID = 0;
        public int newTake;
        public int newPage = 0;
        /// <summary>
        /// Created in OnLoad as an AspNetCache and used for both the website object and the
        /// per-site video lists.
        /// </summary>
        public ICache cache = null; 

        /// <summary>
        /// Set before the repeater binds, because VideoRepeater_ItemDataBoundJSON compares each
        /// row's position against it to decide where commas go.
        /// </summary>
        public int recordCount = 0;

        /// <summary>
        /// Stays null on postback and for keys or website types that no branch handles, which sends
        /// OnLoad to the branch that hides the repeater.
        /// </summary>
        public List<Elsavel.Data.Video> VideoListingData { get; set; }
        public String WebsiteType { get; set; }

        public ListingPage listingPage = new ListingPage();

        public Elsavel.Data.Website website { get; set; }

        public ILog log;

        public string key;
        public string format { get; set; }


        /// <summary>
        /// Held as a field, so inside the JSON loop it keeps the value found for an earlier video
        /// whenever the current video yields no matching subgenre.
        /// </summary>
        public Elsavel.Data.SubGenre subGenreItem = null;

        /// <summary>
        /// Everything runs inside one try block, so any failure while loading or rendering ends in
        /// the catch, which logs it and writes an HTML comment instead of the list.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                #region Set Page State Controls

                // specifies the logging object
                //  the log object will stay the same through-out the http request lifetime
                log = LogFactory.Create();
                // raises the Load event for Base.Page class
                base.OnLoad(e);
                // Page specific code...

                var helper = new Helper();
                // Convert.ToInt32 returns 0 for a missing value, while a non-numeric value throws
                // and lands in the catch below.
                websiteID = Convert.ToInt32(Request.QueryString["websiteid"]);
                this.listingID = Request.QueryString["listing-id"].ToInt(0);
                this.take = Request.QueryString["take"].ToInt(20);
                this.page = Request.QueryString["page"].ToInt(1);
                this.format = Request.QueryString["format"].ToStringOrNull();
                this.key = Request.QueryString["key"].ToStringOrNull();



                // Any format other than exactly "json" becomes "html", so "JSON" in capitals still
                // renders HTML.
                if (format == null)
                {
                    format = "html";
                }
                else
                {
                    if (format != "json")
                        format = "html";
                }
                // _key is the cache key for the video list and starts as the default; a non-empty
                // key from the query string replaces it, otherwise key itself is set to the
                // default so the type branches can compare against it.
                string _key = "HomepageWatchNext";
                if (key != "" && key != null)
                {
                    _key = key;
                }
                else
                {
                    key = "HomepageWatchNext";
                }

                cache = new AspNetCache();

                if (!IsPostBack)
                {

                    // With websiteID 12 the key is "api/website/full/12"; on a miss the first
                    // result of GetFull is cached for 14000 seconds.
                    string websitecachekey = string.Format("api/website/full/{0}", websiteID);
                    //get website
                    this.website = (Elsavel.Data.Website)cache.Get(websitecachekey);
                    if (this.website == null)
                    {
                        SyroVia.Web.WebsiteController websiteController = new SyroVia.Web.WebsiteController();
                        this.website = websiteController.GetFull(websiteID)[0];

                        //add to cache
                        cache.Set(websitecachekey, this.website, DateTime.UtcNow.AddSeconds(14000));
                    }
                    if (website.website_type.ToLowerInvariant() == "magazine")
                    {
                        Elsavel.Data.MagazineHomePage mhp = website.magazine_homepage;
                        // Compared case-insensitively here, whereas the Article_Video_Playlist
                        // branch below needs an exact match; any other key leaves VideoListingData
                        // unset.
                        if (key.ToLowerInvariant() == "homepagewatchnext")
                        {
                            SyroVia.Web.MagazineHomePageController myHomePageController = new SyroVia.Web.MagazineHomePageController();
                            // The homepage is reloaded on every request in this branch and written
                            // back into the cached website, so the cached copy always carries the
                            // latest magazine homepage.
                            mhp = myHomePageController.GetFull(this.website.magazine_homepage.id,
                                this.websiteID, 1, 1);
                            this.website.magazine_homepage = mhp;

                            cache.Set(websitecachekey, this.website, DateTime.UtcNow.AddSeconds(14000));
                            // With the default key and websiteID 12 this gives
                            // "HomepageWatchNext_HomepageWatchNext_12", because both _key and key
                            // hold the default here.
                            _key = _key + "_" + key + "_" + websiteID.ToString();
                            this.VideoListingData = (List<Video>)cache.Get(_key);
                            // Falls back only when the cache has no list or an empty one; the
                            // playlist is cut to take items and cached for 7000 seconds.
                            if ((this.VideoListingData == null || this.VideoListingData.Count == 0) && this.website.magazine_homepage.Watch_Next_Video_Playlist != null)
                            {
                                VideoListingData = this.website.magazine_homepage.Watch_Next_Video_Playlist.Take(take).ToList();
                                if (VideoListingData != null) cache.Set(_key, VideoListingData, DateTime.UtcNow.AddSeconds(7000));
                            }
                            // Last resort for magazines when neither the cache nor the Watch Next
                            // playlist yielded any videos.
                            if (this.VideoListingData == null || this.VideoListingData.Count == 0)
                            {
                                VideoListingData = new Database(null).GetRelated(Video.Category, this.website.magazine_homepage.id, (int)RelatedTypes.Article_Video_Playlist).ToVideosPremiumFilter();
                                if (VideoListingData != null) cache.Set(_key, VideoListingData, DateTime.UtcNow.AddSeconds(7000));
                            }
                        }
                        else if (key == "Article_Video_Playlist")
                        {
                            Elsavel.Data.Database db1 = new Elsavel.Data.Database(null);
                            // This branch always queries the database and stores the result; it
                            // never reads the cached list first.
                            _key = _key + "_" + key + "_"  + websiteID.ToString();
                            this.VideoListingData = db1.GetRelated(Video.Category, this.website.magazine_homepage.id, (int)RelatedTypes.Magazine_HomePage_Article_Video_Playlist).ToVideosPremiumFilter();
                            if(VideoListingData!=null) cache.Set(_key, VideoListingData, DateTime.UtcNow.AddSeconds(7000));
                        }
                    }
                    if (website.website_type.ToLowerInvariant() == "network")
                    {
                        Elsavel.Data.NetworkHomePage mhp = website.network_homepage;

                        SyroVia.Web.NetworkHomePageController myHomePageController = new SyroVia.Web.NetworkHomePageController();
                        mhp = myHomePageController.GetFull(this.website.network_homepage.id,
                            this.websiteID, 1, 1);
                        this.website.network_homepage = mhp;

                        cache.Set(websitecachekey, this.website, DateTime.UtcNow.AddSeconds(14000));
                        // Unlike the magazine branch the key is only suffixed with the site id,
                        // e.g. "HomepageWatchNext_12" for the default key.
                        _key = _key + "_" + websiteID.ToString();
                        this.VideoListingData = (List<Video>)cache.Get(_key);
                        if ((this.VideoListingData == null || this.VideoListingData.Count == 0) && this.website.network_homepage.Watch_Next_Video_Playlist != null)
                        {
                            VideoListingData = this.website.network_homepage.Watch_Next_Video_Playlist.Take(take).ToList();
                            if (VideoListingData != null) cache.Set(_key, VideoListingData, DateTime.UtcNow.AddSeconds(7000));
                        }

                    }
                    if (website.website_type.ToLowerInvariant() == "portal")
                    {
                        Elsavel.Data.PortalHomePage php = website.portal_homepage;

                        SyroVia.Web.PortalHomePageController myHomePageController = new SyroVia.Web.PortalHomePageController();
                        php = myHomePageController.GetFull(this.website.portal_homepage.id,
                            this.websiteID, 1, 1);
                        this.website.portal_homepage = php;

                        cache.Set(websitecachekey, this.website, DateTime.UtcNow.AddSeconds(14000));
                        _key = _key + "_" + websiteID.ToString();
                        this.VideoListingData = (List<Video>)cache.Get(_key);
                        // Portals draw from Recommended_Videos rather than a Watch Next playlist
                        // and have no further fallback.
                        if ((this.VideoListingData == null || this.VideoListingData.Count == 0) && this.website.portal_homepage.Recommended_Videos != null)
                        {
                            VideoListingData = this.website.portal_homepage.Recommended_Videos.Take(take).ToList();
                            if (VideoListingData != null) cache.Set(_key, VideoListingData, DateTime.UtcNow.AddSeconds(7000));
                        }
                    }
                }
                // list view has data to display
                if (VideoListingData.Safe().Any())
                {
                    VideoPlayer PlayerData = new VideoPlayer();
                    PlayerData= website.vod_video_player;

                    // sets the pages record count
                    recordCount = VideoListingData.Count();

                    if (format == "html")
                    {
                        VideoListingRepeater.DataSource = VideoListingData;
                        VideoListingRepeater.DataBind();
                        VideoListingRepeater.Visible = true;
                                                
                    }
                    else if (format == "json")
                    {
                        VideoListingRepeater.Visible = false;
                        string content = "";
                        // The items are joined by string concatenation; only the title is passed
                        // through JavaScriptStringEncode.
                        string contentJson = @"
                                   {
                                    ""items"":[";
                        string contentSingleItem = "{";
                        // Positional slots match the Format call below: {0} link, {2} thumbnail,
                        // {3} title, {4} video id.
                        string singleItem = @"  ""video-id"":""{4}"",
                                            ""url"":""{0}"",                                           
                                            ""thumbnail"":""{2}"",
                                            ""title"":""{3}""
                                            ";
                        string contentSingleItem1 = "}";
                        string lastJsonItem = @"
                                    ] }";




                        content += contentJson;
                        int item_count = VideoListingData.Count();
                        int item_index = 1;
                        Database db = new Database(null);
                        ListingPage lp = new ListingPage();

                        // Each video is given a listing-page id before its link is built;
                        // _ListingPageID stays 0 when no listing page is found.
                        foreach (Elsavel.Data.Video it in VideoListingData)
                        {
                            
                            int _ListingPageID = 0;
                            it.subgenre_list = (db.GetRelatedCached(SubGenre.Category, it.id, DateTime.UtcNow.AddSeconds(14000), -1)).ToSubGenres();

                            // A video with no subgenre is skipped on non-portal sites; portals
                            // instead try a listing page reached through the video's genres and
                            // then carry on.
                            if (it.subgenre_list.Count < 1)
                            {
                                System.Diagnostics.Trace.WriteLine("NO SUBGENRE RELATED TO VIDEO ID: " + it.id + " NAME: " + it.display_name_headline);

                                
                                

                                //pull genres for portals                                
                                if (website.website_type.ToLowerInvariant() == "portal")
                                {
                                    it.genre_list = (db.GetRelatedCached(Genre.Category, it.id, DateTime.UtcNow.AddSeconds(14000), -1)).ToGenres();
                                    if (it.genre_list != null && it.genre_list.Count > 0)
                                    {
                                        lp = (db.GetRelatedCached(Genre.Category, it.id, DateTime.UtcNow.AddSeconds(14000), -1)).ToListingPage();
                                        // A listing page whose cms_name is "FAILED" is treated
                                        // like no page, leaving the id at 0.
                                        if (lp != null && lp.cms_name != "FAILED")
                                        {
                                            _ListingPageID = lp.id;
                                        }                                        
                                    }
                                }
                                else continue;
                            }
                            // Non-portal sites keep only subgenres whose website equals websiteID;
                            // portals use every subgenre, and the first one in the list is chosen.
                            List<SubGenre> v1List = (website.website_type.ToLowerInvariant() != "portal") ? (it.subgenre_list.Where(w => w.website == websiteID).ToList()) : it.subgenre_list;
                            if (v1List != null && v1List.Count > 0) this.subGenreItem = v1List[0];
                            if (subGenreItem != null)
                            {
                                // The listing page is looked up from the subgenre for this
                                // website; when found it is also stored on the subgenre and
                                // supplies the link id.
                                lp = db.GetRelatedItemsWithWebsite(ListingPage.Category, subGenreItem.id,websiteID, -1).ToListingPage();
                                if (lp == null)
                                {
                                    System.Diagnostics.Trace.WriteLine("NO SUBGENRE LISTING PAGE RELATED TO SUBGENRE ID: " + subGenreItem.id + " NAME: " + subGenreItem.display_name_headline);

                                    
                                    //pull genres for portals                                
                                    if (website.website_type.ToLowerInvariant() == "portal")
                                    {
                                        it.genre_list = (db.GetRelatedCached(Genre.Category, it.id, DateTime.UtcNow.AddSeconds(14000), -1)).ToGenres();
                                        if (it.genre_list != null && it.genre_list.Count > 0)
                                        {
                                            lp = (db.GetRelatedCached(Genre.Category, it.id, DateTime.UtcNow.AddSeconds(14000), -1)).ToListingPage();
                                            if (lp != null && lp.cms_name != "FAILED")
                                            {
                                                _ListingPageID = lp.id;
                                            }
                                        }
                                    }
                                    else continue;
                                    
                                }
                                else
                                {
                                    subGenreItem.relatedListingPage = lp;
                                    _ListingPageID = lp.id;
                                }
                                
                            }
                            else
                            {
                                //pull genres for portals                                
                                if (website.website_type.ToLowerInvariant() == "portal")
                                {
                                    it.genre_list = (db.GetRelatedCached(Genre.Category, it.id, DateTime.UtcNow.AddSeconds(14000), -1)).ToGenres();
                                    if (it.genre_list != null && it.genre_list.Count > 0)
                                    {
                                        lp = (db.GetRelatedCached(Genre.Category, it.id, DateTime.UtcNow.AddSeconds(14000), -1)).ToListingPage();
                                        if (lp != null && lp.cms_name != "FAILED")
                                        {
                                            _ListingPageID = lp.id;
                                        }
                                    }
                                }
                            }
                            
                            string jsontxt = "";
                            string videolink = "";

                            // With listing page 45 and video 901, network sites get
                            // "/videosbygenre/45?vid=901" and other sites "/videodetail/{cleaned
                            // friendly url}/45/901".
                            if (website.website_type.ToLower() == "network")
                                videolink = "/videosbygenre/" + _ListingPageID + "?vid=" + it.id;                            
                            else videolink = "/videodetail/" + helper.CleanUpFriendlyURL(it.friendly_url, it.display_name_headline) + "/" + _ListingPageID + "/" + it.id;
                            // item_index counts only emitted items, so videos skipped by continue
                            // never leave a stray comma.
                            if (item_index > 1)
                            {
                                content += ",";
                            }

                            // A null or empty thumbnail is replaced by the hero image, the same
                            // rule the HTML row handler applies.
                            if (it.thumbnail_image_url != null)
                            {
                                if (it.thumbnail_image_url.Length == 0)
                                {
                                    it.thumbnail_image_url = it.hero_image_url;
                                }
                            }
                            else
                            {
                                it.thumbnail_image_url = it.hero_image_url;
                            }
                            content += contentSingleItem;                            
                            content += string.Format(singleItem, 
                                videolink, 
                                item_index.ToString(), 
                                it.thumbnail_image_url, 
                                HttpUtility.JavaScriptStringEncode(it.link_headline),
                                it.id.ToString()
                                );
                            content += contentSingleItem1;
                            content += jsontxt;
                            item_index++;
                        }

                        content += lastJsonItem;
                        SeeMoreJSON.Text = content;

                    }
                }
                else
                {
                    recordCount = 0;
                    VideoListingRepeater.Visible = false;
                }
                #endregion Set Page State Controls
            }

            catch (System.Exception ex)
            {
                // Logs the raw query string with the message, then writes only an HTML comment to
                // the response so the caller receives no partial list.
                log.Exception(ex, Request.QueryString + " " + ex.Message);
                Response.Write("<!-- See more caused an error -->");
            }

        }




        /// <summary>
        /// Fills one HTML row: the headline goes through ToNonSpecialCharacters and the thumbnail
        /// falls back to the hero image when it is null or empty.
        /// </summary>
        protected void VideoRepeater_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            var video = (Elsavel.Data.Video)e.Item.DataItem;

            ((Literal)e.Item.FindControl("LinkHeadline")).Text = video.link_headline.ToNonSpecialCharacters();
            if (video.thumbnail_image_url != null)
            {
                if (video.thumbnail_image_url.Length == 0)
                {
                    video.thumbnail_image_url = video.hero_image_url;
                }
            }
            else
            {
                video.thumbnail_image_url = video.hero_image_url;
            }
            ((Literal)e.Item.FindControl("ThumbnailLiteral")).Text = video.thumbnail_image_url;

        }
        /// <summary>
        /// Adds a comma after every row except the last; with recordCount 3, rows at index 0 and 1
        /// get one and the row at index 2 does not.
        /// </summary>
        protected void VideoRepeater_ItemDataBoundJSON(object sender, RepeaterItemEventArgs e)
        {
            var count = e.Item.ItemIndex + 1;
            if (!(count == this.recordCount))
            {
                ((Literal)e.Item.FindControl("LiteralComma")).Text = ",";
            }
        }
    }
}
