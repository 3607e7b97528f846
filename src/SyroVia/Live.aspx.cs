/*
 * Builds the live-cam page for one listing on the first request only; postbacks skip all setup.
 * Listing and stream ids come from route values, then from the query string, and a request with no
 * listing id is sent to the home page. The listing is then loaded, and from it the code fills the
 * master page's meta tags, ad slots, player, thumbnail grid, menus, related videos and first
 * related gallery. Panels with nothing to show are hidden. Any exception after the listing id is
 * known is logged, and the page renders with whatever was set before it.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Web;
using System.Web.Routing;
using System.Web.UI;
using System.Web.UI.WebControls;
using SyroVia.Controls;
using SyroVia.Web;
using Elsavel;
using Elsavel.Data;

namespace SyroVia
{
    public partial class Live : BasePage
    {
        /// <summary>
        /// Read from the "take" and "page" query values, with 11 and 1 passed as the ToInt
        /// fallbacks, and handed to GetFull for paging the listing.
        /// </summary>
        protected int take;
        protected int page;

        /// <summary>
        /// Stays 0 when neither the route "vid" nor the query "live-stream-id" gives an id; the
        /// first stream of the listing is then chosen and its ID written back here, so the
        /// thumbnail grid can mark it active.
        /// </summary>
        protected int liveStreamID { get; set; }
        protected int listingID { get; set; }
        /// <summary>
        /// Public fields read by the markup; cssActive and friendlyURL are overwritten for every
        /// thumbnail, so after the loop they hold the last stream's values, while camHTML holds the
        /// whole grid.
        /// </summary>
        public string cssActive;
        public string camHTML;
        public ListingPage listingPage { get; set; }
        public LiveStream livestreamItem { get; set; }
        public string friendlyURL { get; set; }
        /// <summary>
        /// Starts as "WATCH LIVE CAMS" and is replaced by the listing's sub_title whenever that is
        /// not an empty string.
        /// </summary>
        public string menu_title;
        /// <summary>
        /// Field used by the thumbnail loop; the gallery block declares its own local helper of the
        /// same name, which shadows this field only inside that block.
        /// </summary>
        protected Helper helper = new Helper();

        protected void Page_Init(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                base.OnLoad(e);

                // Route values take precedence; the query string is read only for an id still 0.
                // Convert.ToInt32 gives 0 for a missing value but throws on non-numeric text, and
                // this happens outside the try block.
                liveStreamID = Page.RouteData.Values["vid"].ToInt();
                listingID = Page.RouteData.Values["listingid"].ToInt();
                menu_title = "WATCH LIVE CAMS";

                if (liveStreamID == 0)
                    liveStreamID = Convert.ToInt32(Request.QueryString["live-stream-id"]);

                if (listingID == 0)
                    listingID = Convert.ToInt32(Request.QueryString["listing-id"]);

                // Response.Redirect with a single argument ends the response, so nothing below
                // runs for a request without a listing id.
                if(listingID == 0)
                    Response.Redirect("/default.aspx");

                take = Request.QueryString["take"].ToInt(11);
                page = Request.QueryString["page"].ToInt(1);

                if (website.website_type.ToLowerInvariant() == "magazine")
                {
                    var FooterMagazineGlobal = (FooterMagazineGlobal)Extensions.FindControlInControl("FooterMagazineGlobal", this.Page);

                    if (FooterMagazineGlobal != null)
                    {
                        FooterMagazineGlobal.ShowOtherMagazines = true;
                        FooterMagazineGlobal.ShowSpecialInterestMagazines = true;
                        FooterMagazineGlobal.ShowMagIssuePromo = true;
                    }
                }
                // All three sticky footer literals are hidden whatever the site type; each lookup
                // is null-checked, so a footer lacking one of them still works.
                var FooterNavigation = (Footer)Extensions.FindControlInControl("FooterNavigation", this.Page);
                if (FooterNavigation != null)
                {
                    Literal stickyFooter = (Literal)Extensions.FindControlInControl("stickyfooternet", FooterNavigation);
                    if (stickyFooter != null)
                    {
                        stickyFooter.Visible = false;
                    }

                    stickyFooter = (Literal)Extensions.FindControlInControl("stickyfootermag", FooterNavigation);
                    if (stickyFooter != null)
                    {
                        stickyFooter.Visible = false;
                    }

                    stickyFooter = (Literal)Extensions.FindControlInControl("stickyfootermicro", FooterNavigation);
                    if (stickyFooter != null)
                    {
                        stickyFooter.Visible = false;
                    }
                }

                try
                {
                    ListingPageController ListingPageController = new ListingPageController();
                    // Loads the listing with the requested page and take; the empty string and 0
                    // are passed as the remaining arguments.
                    listingPage = ListingPageController.GetFull(listingID, page, take, "", 0);

                    if (listingPage.sub_title != "")
                    {
                        menu_title = listingPage.sub_title;
                    }

                    if (listingPage.cms_name == "FAILED" || listingPage == null)
                        Response.Redirect("/default.aspx");

                    if (listingPage.keywords.IsSet()) 
                        metaTags.Keywords = listingPage.keywords;

                    metaTags.Template = "/live.aspx?listing-id={0}&live-stream-id={1}".Plug(listingID, liveStreamID);
                    // The canonical URL is the site host plus the current path and query, so
                    // paging values in the query become part of it.
                    metaTags.CanonicalURL = http_or_https + "://{0}{1}".Plug(website.url, Request.Url.PathAndQuery);
                    metaTags.URL = metaTags.CanonicalURL;
                    metaTags.Description = listingPage.meta_description;
                    // The teaser is blanked when it matches the title ignoring case; for example,
                    // teaser "Live Cams" with title "LIVE CAMS" gives "".
                    metaTags.Teaser = listingPage.teaser.ToLowerInvariant() == listingPage.meta_title.ToLowerInvariant() ? "" : listingPage.teaser;
                    metaTags.Title = listingPage.meta_title;
                    metaTags.StartPublishDate = listingPage.startpublishdate.ToString();
                    metaTags.ContentType = "Video";
                    // Only the first genre and first subgenre are used; a null or empty list
                    // leaves the corresponding meta tag unset.
                    var Category = listingPage.genre_list != null && listingPage.genre_list.Count > 0 ? listingPage.genre_list[0].display_name_headline : "";
                    if (Category.IsSet()) metaTags.Category = Category;

                    var SubCategory = listingPage.subgenre_list != null && listingPage.subgenre_list.Count > 0 ? listingPage.subgenre_list[0].display_name_headline : "";
                    if (SubCategory.IsSet()) metaTags.SubCategory = SubCategory;

                    ((dynamic)Master).SiteMetaTags = metaTags;

                    // The top ad is hidden on microsites before the ad loop, which may still hand
                    // a tag to the hidden control.
                    if (website.website_type.ToLowerInvariant() == "microsite")
                    {
                        adpos_top.Visible = false;                        
                    }
                    var ad_tag_list = listingPage.ad_tag_list;
                    // The listing's own ad tags win, and site defaults are used only when it has
                    // none. Types are matched case-insensitively to three slots; other types are
                    // ignored.
                    if (ad_tag_list.Count == 0) ad_tag_list = website.ad_tag_display_defaults;
                    foreach (var atag in ad_tag_list)
                    {
                        if (atag.ad_type.ToLowerInvariant().Equals("headerscript")) SetupAd(atag, headerscript);
                        if (atag.ad_type.ToLowerInvariant().Equals("adpos_righta")) SetupAd(atag, adpos_righta);
                        if (atag.ad_type.ToLowerInvariant().Equals("adpos_top")) SetupAd(atag, adpos_top);
                    }
                    var livestreamlist = listingPage.live_stream_list;

                    if (livestreamlist != null && livestreamlist.Count > 0)
                    {

                        // An explicit id is loaded on its own through LiveStreamController, even
                        // if it is not in the listing's list; without one, the first stream in the
                        // list is shown.
                        if (liveStreamID != 0)
                        {
                             SyroVia.Web.LiveStreamController LiveStreamController = new SyroVia.Web.LiveStreamController();
                             livestreamItem = LiveStreamController.Get(liveStreamID);
                        }
                        else
                        {
                            livestreamItem = livestreamlist[0];
                            liveStreamID = livestreamlist[0].ID;
                        }

                        // The listing's feed_url becomes the player ad tag when it is not empty;
                        // otherwise SetupLiveStream falls back to the site ad tag URL.
                        var LivePlayerAdTag = new AdTagsVideo();
                        if (listingPage.feed_url != string.Empty)
                        {
                            LivePlayerAdTag.adtag = listingPage.feed_url;
                        }
                        SetupLiveStream(livestreamItem, LivePlayerAdTag);
                        metaTags.PhotoURL = livestreamItem.ThumbnailPhotoURL;

                        if (livestreamItem.FacebookCommentingScript != null && livestreamItem.FacebookCommentingScript != "")
                            FacebookScript.Text = livestreamItem.FacebookCommentingScript;

                        // The same embed, with a heading, goes into two literals, which are placed
                        // at two positions in the markup.
                        if (livestreamItem.FacebookCommentingEmbed != null && livestreamItem.FacebookCommentingEmbed != "")
                        {
                            FacebookCommentingEmbed.Text = "<h3>Join the Discussion</h3>" + livestreamItem.FacebookCommentingEmbed;
                            FacebookCommentingEmbed2.Text = "<h3>Join the Discussion</h3>" + livestreamItem.FacebookCommentingEmbed;
                        }

                        var s = "";

                        // One grid cell per stream, linking to /live/{cleaned url}/{listing
                        // id}/{stream id}. For example, with streams 5 and 7 and liveStreamID 7,
                        // only the second cell gets the class "active".
                        foreach (var ls1 in livestreamlist)
                        {
                            var friendlyUrl = helper.CleanUpFriendlyURL(listingPage.friendly_url, listingPage.display_name_headline);
                            friendlyURL = "/live/{0}/{1}/{2}".Plug(friendlyUrl, listingPage.id, ls1.ID);

                            cssActive = ls1.ID == liveStreamID ? "active" : "";
                            var camTemplate = @"<div class='col-xs-6 col-sm-3 cam-item {0}'>
                                <a href='{1}'><img class='lazy' data-src='{2}' alt='{3}' title='{3}' />{3}</a>
                                </div>";
                            s += camTemplate.Plug(cssActive, friendlyURL, ls1.ThumbnailPhotoURL, ls1.Title);
                        }

                        camHTML = s;

                    }
                    else
                    {
                        // With no streams, both cam panels are hidden and the player setup is
                        // skipped.
                        CamListRepeaterPanel.Visible = false;
                        CamListRepeaterPanel2.Visible = false;
                    }
                    MainNavigationControl.StoryID_To_Use = listingID;
                    Elsavel.Data.MenuItems menu_item = listingPage.main_menu_item;
                    Elsavel.Data.Menu tertiary_menu = listingPage.tertiary_menu;
        			// When a tertiary menu exists, it is set up in both the desktop and micro
        			// submenu controls with the listing headline active; otherwise the watch-by
        			// submenu panel is hidden. The main navigation is set up either way.
        			if (tertiary_menu != null)
                    {
						SetupMainmenuitem(listingPage.main_menu_item, MainNavigationControl);
						MainNavigationControl.MainActive = listingPage.main_menu_item.display_name_headline;

                        SetupSubmenu(tertiary_menu, TertMenuControl);

						TertMenuControl.MainActive = listingPage.display_name_headline;
                        TertMenuControl.StoryID_To_Use = listingID;
                        TertMenuControlMicro.MainActive = listingPage.display_name_headline;
                        TertMenuControlMicro.StoryID_To_Use = listingID;
                    }
                    else
                    {
                        WatchBySubmenuPanel.Visible = false;
                        SetupMainmenuitem(listingPage.main_menu_item, MainNavigationControl);
                        MainNavigationControl.MainActive = listingPage.main_menu_item.display_name_headline;
                    }

                    var videolist = listingPage.video_list;
                    // The total comes from the first cell of the database count query, with 0
                    // passed as the ToInt fallback. The list itself comes from the loaded listing,
                    // and each control gets its first 11 videos plus the total for load-more.
                    var totalVideos = db.GetRelatedCount(Elsavel.Data.Video.Category, listingID, 10).Rows[0][0].ToInt(0);
                    if (totalVideos > 0)
                    {
                        VideoListingControl.videoListing = listingPage.video_list.Take(11).ToList();
                        // Reads adpos_righta.Story after the ad loop, so it reflects any tag set
                        // there.
                        VideoListingControl.adpos_rightA_adtag = adpos_righta.Story;
                        VideoListingControl.showLoadMore = true;
                        VideoListingControl.showSeeAll = false;
                        VideoListingControl.VideoHeadline = "";
                        VideoListingControl.totalvideos = totalVideos;
                        VideoListingControl.video_player = website.vod_video_player;

                        VideoListingControl1.videoListing = listingPage.video_list.Take(11).ToList();
                        VideoListingControl1.adpos_rightA_adtag = adpos_righta.Story;
                        VideoListingControl1.showLoadMore = true;
                        VideoListingControl1.showSeeAll = false;
                        VideoListingControl1.VideoHeadline = "";
                        VideoListingControl1.totalvideos = totalVideos;
                        VideoListingControl1.video_player = website.vod_video_player;
                    }
                    else
                    {
                        videolistingPanel.Visible = false;
                        videolistingPanel1.Visible = false;
                    }
                    var GalleryController = new GalleryController();
                    // Only the first related gallery is shown; a first result whose cms_name is
                    // "FAILED" counts as no gallery, and both gallery panels are hidden.
                    var PhotoGalleryList = GalleryController.GetRelated(Gallery.Category, listingID, 0, 0);

                    if (PhotoGalleryList.Count > 0 && PhotoGalleryList[0].cms_name != "FAILED")
                    {
                        PhotoGalleryListingControl.photoGalleryList = PhotoGalleryList[0];
                        var helper = new Elsavel.Helper();
                        PhotoGalleryListingControl.GalleryUrl = helper.CleanUpFriendlyURL(PhotoGalleryList[0].friendly_url, PhotoGalleryList[0].link_headline);

                        PhotoGalleryListingControl1.photoGalleryList = PhotoGalleryList[0];
                        PhotoGalleryListingControl1.GalleryUrl = helper.CleanUpFriendlyURL(PhotoGalleryList[0].friendly_url, PhotoGalleryList[0].link_headline);
                    }
                    else
                    {
                        photogalleryPanel.Visible = false;
                        photogalleryPanel2.Visible = false;
                    }

                }
                catch (Exception ex)
                {
                    // The exception is logged but not rethrown, so the page renders with the
                    // controls set so far.
                    log.Exception(ex, ex.Message);
                }

            }
        }

        /// <summary>
        /// Leaves the player untouched for a null stream. Otherwise it computes the site's video ad
        /// tag URL with an expiry of now plus cacheSeconds, replaces it with the given tag when
        /// that is non-empty, and configures the player. It then tells the master page a player is
        /// present.
        /// </summary>
        protected void SetupLiveStream(LiveStream ls, AdTagsVideo lpAdTagVideo)
        {
            if (ls == null)
                return;

            Helper adTagHelper = new Helper();
            String videoAdTagUrl = adTagHelper.getAdTagUrl(AdTagsVideo.Category, website.id, DateTime.Now.AddSeconds(cacheSeconds));
            if (lpAdTagVideo != null)
            {
                if (lpAdTagVideo.adtag != string.Empty)
                {
                    videoAdTagUrl = lpAdTagVideo.adtag;
                }
            }

            var pageName = this.Page.AppRelativeVirtualPath;
            // The live player setting is used when it is not null, and the site's on-demand player
            // otherwise.
            LivePlayerJS.VideoPlayer = website.live_video_player == null ? website.vod_video_player : website.live_video_player;
            LivePlayerJS.mediaAnalyticsBeacon = website.akamai_media_anlaytics_beacon;
            LivePlayerJS.videoAds = videoAdTagUrl;
            LivePlayerJS.LiveStreamToPlay = ls;
            LivePlayerJS.Visible = true;
            // Reads the offline slate from livestreamItem rather than ls; the only call in this
            // file passes livestreamItem, so both refer to the same stream.
            LivePlayerJS.offlineSlate = livestreamItem.OffSlate;
            ((dynamic)Master).HasPlayer = true;
        }

    }
}
