/*
 * Renders a video listing page. It resolves a listing id from the route or query string, loads the
 * listing through ListingPageController for the requested page and size, and fills the master
 * page's meta tags and navigation. It places display ads from the listing's ad tags or the site's
 * defaults, features one video (the one named by "vid", or the first in the list), builds its
 * season and episode line, and resolves a VOD ad tag through fallbacks. The video list is cached
 * under a key built from site, listing, page, size and subgenre filter, then passed with paging
 * values to VideosByGenreControl. A missing listing or any exception sends the visitor to the home
 * page.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using Elsavel;
using Elsavel.Data;
using SyroVia.Web;
using System.Web.UI.HtmlControls;
using SyroVia.Controls;


namespace SyroVia
{
    public partial class VideosByGenre : BasePage
    {
        protected int listingID
        {
            get; set;
        }
        protected int take;
        protected int page;
        /// <summary>
        /// Subgenre filter id from the query string, 0 when absent. It is part of the video-list
        /// cache key.
        /// </summary>
        public int filterSubGenreID;
        public ListingPage listingPage { get; set; }
        public Video videoItem { get; set; }
        public string ShowTitle { get; set; }
        public string SubMenuName { get; set; }
        public string extra_content_css { get; set; }
        public string videoTitle { get; set; }
        public string videoTeaser { get; set; }
        protected override void OnLoad(EventArgs e)
        {
            // Unlike the single-video page, this runs on every request, postbacks included.
            base.OnLoad(e);
            dynamic master = this.Master;
            master.webSite = website;
            this.listingID = this.Page.RouteData.Values["id"].ToInt(0);
            if (this.listingID == 0) this.listingID = Convert.ToInt32(Request.QueryString["listing-id"]);
            // With no id from either the route or the query string, the visitor is redirected
            // home. Response.Redirect ends the response, so nothing below runs.
            if (this.listingID == 0) Response.Redirect("/default.aspx");
            // Page size and 1-based page number default to 11 and 1. Both go to the controller and
            // into the cache key.
            take = Request.QueryString["take"].ToInt(11);
            page = Request.QueryString["page"].ToInt(1);
            filterSubGenreID = (Request.QueryString["filterSubGenre"].ToInt(0) == 0) ? 0 : Request.QueryString["filterSubGenre"].ToInt(0);
            // Optional id of a video to feature instead of the list's first entry; 0 means none.
            int selectedVideoID = Request.QueryString["vid"].ToInt(0) == 0 ? 0 : Request.QueryString["vid"].ToInt(0);

            // Public caching for cacheSeconds, as on the video page, with client cache-control
            // headers ignored until the cache expires.
            Response.Cache.SetExpires(DateTime.Now.AddSeconds(cacheSeconds));
            Response.Cache.SetCacheability(HttpCacheability.Public);
            Response.Cache.SetValidUntilExpires(true);
            // Hides the three sticky-footer literals in the footer navigation. Each one is
            // null-checked.
            Footer ctrlFooter = (Footer)(Extensions.FindControlInControl("FooterNavigation", this.Page));
            if (ctrlFooter != null)
            {
                Literal stickyFoot = (Literal)(Extensions.FindControlInControl("stickyfooternet", ctrlFooter));
                if (stickyFoot != null) stickyFoot.Visible = false;
                stickyFoot = (Literal)(Extensions.FindControlInControl("stickyfootermag", ctrlFooter));
                if (stickyFoot != null) stickyFoot.Visible = false;
                stickyFoot = (Literal)(Extensions.FindControlInControl("stickyfootermicro", ctrlFooter));
                if (stickyFoot != null) stickyFoot.Visible = false;
            }
            try
            {
                SyroVia.Web.ListingPageController lc = new SyroVia.Web.ListingPageController();

                this.listingPage = lc.GetFull(this.listingID, page, take);
                // A listing whose cms_name is "FAILED" is treated as not found and sends the
                // visitor home.
                if (this.listingPage.cms_name == "FAILED" || this.listingPage == null) Response.Redirect("/default.aspx");


                //Metas
                if (this.listingPage.keywords.IsSet()) this.metaTags.Keywords = this.listingPage.keywords;
                 this.metaTags.Template = "/videosbygenre.aspx?listing-id={0}&filterSubGenre=".Plug(this.listingID, this.filterSubGenreID);
                this.metaTags.CanonicalURL = this.http_or_https + "://{0}{1}".Plug(this.website.url, this.Request.Url.PathAndQuery);
                this.metaTags.URL = this.metaTags.CanonicalURL;
                this.metaTags.Description = this.listingPage.meta_description;
                // The teaser is cleared when it equals the meta title, ignoring case.
                this.metaTags.Teaser = this.listingPage.teaser.ToLowerInvariant() == this.listingPage.meta_title.ToLowerInvariant() ? "" : this.listingPage.teaser;
                this.metaTags.Title = this.listingPage.meta_title;
                this.metaTags.StartPublishDate = this.listingPage.startpublishdate.ToString();
                this.metaTags.ContentType = "Video";
                string category = ((this.listingPage.genre_list != null && this.listingPage.genre_list.Count > 0) ? this.listingPage.genre_list[0].display_name_headline : "");
                if (category.IsSet()) this.metaTags.Category = category;
                // The first subcontent type's headline, when set, overwrites the genre-based
                // Category. The genre shows only when no subcontent type is present.
                category = ((this.listingPage.subcontenttypes_list != null && this.listingPage.subcontenttypes_list.Count > 0) ? this.listingPage.subcontenttypes_list[0].display_name_headline : "");
                if (category.IsSet()) this.metaTags.Category = category;
                 
                // Listings use a fixed share image: the scheme, the site host and the site's image
                // path plus "/icons/og.png".
                this.metaTags.PhotoURL = this.http_or_https + "://{0}{1}".Plug(website.url, this.website.img_filepath + "/icons/og.png");

                master.SiteMetaTags = this.metaTags;

                this.ShowTitle = this.listingPage.link_headline;
                this.MainNavigationControl.StoryID_To_Use = this.listingID;
                Elsavel.Data.Menu submenu = this.listingPage.sub_menu;
                MenuItems mainmenuitem = this.listingPage.main_menu_item;

                // With a submenu, both the main navigation and the submenu are set up, and the
                // submenu marks "Watch By Genre" active. Without one, the submenu panel is hidden
                // and only the main navigation is set.
                if (submenu != null)
                {
                    SetupMainmenuitem(this.listingPage.main_menu_item, this.MainNavigationControl);
                    MainNavigationControl.MainActive = this.listingPage.main_menu_item.display_name_headline;
                    SetupSubmenu(submenu, this.SubMenuControl);
                    SubMenuControl.MainActive = "Watch By Genre";
                    this.SubMenuControl.StoryID_To_Use = this.listingID;
                }
                else
                {
                    this.WatchBySubmenuPanel.Visible = false;
                    SetupMainmenuitem(this.listingPage.main_menu_item, this.MainNavigationControl);
                    MainNavigationControl.MainActive = this.listingPage.main_menu_item.display_name_headline;
                }
                
                
                AdTagsDisplay header = new AdTagsDisplay();
                string entAdUnit = "";
                if (this.listingPage.javascript != "")
                {
                    entAdUnit = this.listingPage.javascript;
                }
                else
                {
                    entAdUnit = "";
                }

                List<AdTagsDisplay> lAds = this.listingPage.ad_tag_list;
                // An empty listing ad list falls back to the website's default ad tags.
                if (lAds.Count == 0) lAds = this.website.ad_tag_display_defaults;

                // Four ad types are mapped: headerscript (the last one is kept), adpos_righta to
                // the rectangle, and adpos_top and adpos_bottom to the two leaderboards.
                foreach (AdTagsDisplay adTagDisplay in lAds)
                {
                    if (adTagDisplay.ad_type.ToLowerInvariant().Equals("headerscript")) header = adTagDisplay;
                    if (adTagDisplay.ad_type.ToLowerInvariant().Equals("adpos_righta")) this.SetupAd(adTagDisplay, this.rectangle1);
                    if (adTagDisplay.ad_type.ToLowerInvariant().Equals("adpos_top")) this.SetupAd(adTagDisplay, this.leaderboard);
                    if (adTagDisplay.ad_type.ToLowerInvariant().Equals("adpos_bottom")) this.SetupAd(adTagDisplay, this.leaderboard2);
                }

                SetupHeaderAd(header.adtagDFP, this.headerscript, header.id, entAdUnit, header.ad_type);
                // Example key for site 5, listing 12, page 2, size 11 and no filter:
                // "videos/5/12/2/11/0". On a miss, the list already loaded with the listing is
                // stored for cacheSecondsQuery. On a hit, the cached list is used in its place.
                var key = "videos/{0}/{1}/{2}/{3}/{4}".Plug(this.websiteID, listingID, page, take, filterSubGenreID);
                List<Video> videoList = (List<Video>)this.cache.Get(key);
                if (videoList == null)
                {
                    videoList = listingPage.video_list;
                    this.cache.Set(key, videoList, DateTime.UtcNow.AddSeconds(this.cacheSecondsQuery));
                }
                if (videoList != null && videoList.Count > 0)
                {
                    // A "vid" value loads that video through VideoController. Otherwise the first
                    // video of this page is featured.
                    if (selectedVideoID != 0)
                    {
                        SyroVia.Web.VideoController vc = new Web.VideoController();
                        this.videoItem = vc.Get(selectedVideoID);

                    }
                    else
                    {
                        this.videoItem = videoList[0];
                    }
                    // A null or "FAILED" featured video hides the player and shows
                    // PanelVideoNotFound, but the listing below is still filled.
                    if (this.videoItem != null && this.videoItem.cms_name != "FAILED")
                    {
                        this.videoTitle = this.videoItem.display_name_headline;
                        this.videoTeaser = this.videoItem.teaser;
                        string seasonDetails = "";
                        // Builds the season line: season 2 and episode 5 give "<p>Season 2 |
                        // Episode 5</p>". A zero value leaves its part out.
                        if (this.videoItem.season_number > 0)
                            seasonDetails = "<p>Season {0}".Plug(this.videoItem.season_number);

                        if (this.videoItem.episode_number > 0)
                            seasonDetails = seasonDetails + " | Episode {0}</p>".Plug(this.videoItem.episode_number);

                        seasonLiteral.Text = seasonDetails;
                        Helper helper = new Helper();
                        // The VOD ad tag is tried in order: the featured video, the listing page,
                        // the site's network home page (network sites) or portal home page (other
                        // sites), then the website id. Each step runs only when the one before
                        // gave nothing.
                        string VodAdTag =  helper.getAdTagUrl(AdTagsVideo.Category, videoItem.id, DateTime.Now.AddSeconds(cacheSeconds));
                        if (!VodAdTag.IsSet())
                        {
                            VodAdTag = helper.getAdTagUrl(AdTagsVideo.Category, listingPage.id, DateTime.Now.AddSeconds(cacheSeconds));
                        }
                        if (!VodAdTag.IsSet())
                        {
                            VodAdTag = helper.getAdTagUrl(AdTagsVideo.Category, (website.website_type.ToLowerInvariant() == "network") ? website.network_homepage.id : website.portal_homepage.id, DateTime.Now.AddSeconds(cacheSeconds));
                        }
                        if (!VodAdTag.IsSet())
                            VodAdTag = helper.getAdTagUrl(AdTagsVideo.Category,websiteID, DateTime.Now.AddSeconds(cacheSeconds));
                        master.HasPlayer = true;
                        PanelVideoNotFound.Visible = false;
                    }
                    else
                    {
                        this.PanelVideoNotFound.Visible = true;
                        this.VideoPlayerControl.Visible = false;
                    }

                    var currentPath = this.Page.AppRelativeVirtualPath;
                    // The listing control gets the rectangle ad's Story after SetupAd has run, the
                    // next page number (page + 1), and the size of this page's list as
                    // totalvideos.
                    this.VideosByGenreControl.adpos_rightA_adtag = this.rectangle1.Story;
                    this.VideosByGenreControl.VideoHeadline = "LATEST VIDEOS";
                    this.VideosByGenreControl.take = take;
                    this.VideosByGenreControl.nextPage = page + 1;
                    this.VideosByGenreControl.videoListing = videoList;
                    this.VideosByGenreControl.totalvideos = videoList.Count;
                    this.VideosByGenreControl.listingPage = this.listingPage;
                    this.VideosByGenreControl.comingfrom = "videobygenre";
                    // Subgenres are passed only when the website has any; otherwise the control
                    // keeps its own value.
                    if (website.subgenres.Count > 0)
                        this.VideosByGenreControl.subgenreListing = website.subgenres;
                }

                else
                {
                    // An empty or missing video list shows the not-found panel instead of the
                    // listing.
                    this.panel_not_found.Visible = true;
                }
                // The magazine footer flags are set after the content, so empty listings get them
                // too.
                if (website.website_type.ToLowerInvariant() == "magazine")
                {
                    FooterMagazineGlobal ctrlFooterMag = (FooterMagazineGlobal)(Extensions.FindControlInControl("FooterMagazineGlobal", this.Page));
                    if (ctrlFooterMag != null)
                    {
                        ctrlFooterMag.ShowOtherMagazines = true;
                        ctrlFooterMag.ShowSpecialInterestMagazines = true;
                        ctrlFooterMag.ShowMagIssuePromo = true;
                    }

                }

            }
            catch (Exception ex)
            {
                // Any failure is logged and the visitor is redirected home.
                base.log.Exception(ex, ex.Message);
                this.Response.Redirect("/default.aspx");
            }
        }
        /// <summary>
        /// Same lookup as on the video page: the URL of the last related row in the category, or an
        /// empty string when there is none.
        /// </summary>
        public string getAdTagUrl(int category, int id)
        {
            DataTable adTagList = db.GetRelated(category, id, -1);
            string adTag = "";
            foreach (DataRow row in adTagList.Rows)
            {
                if (row["URL"].ToString() != null)
                {
                    adTag = row["URL"].ToString();
                }
            }
            return adTag;
        }
    }
}
