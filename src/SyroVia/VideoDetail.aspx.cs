/*
 * Renders a single video page. It reads the video id from the route or the "video-id" query
 * string, loads the video through VideoController, and fills the master page's meta tags, with
 * optional video structured data. It then places display ads from the video's related ad tags or
 * the site's defaults, resolves a VOD ad tag through a chain of fallbacks, and hands the video,
 * player settings and ad tag to VideoPlayerJSControl. All of this runs only on the first request,
 * not on postbacks. A "FAILED" cms_name shows the not-found panel, and any exception is logged and
 * the request transferred to the error page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using Elsavel;
using Elsavel.Data;
using SyroVia.Web;
using System.Configuration;
using System.Web.UI.HtmlControls;
using SyroVia.Controls;

namespace SyroVia
{
    public partial class VideoDetail : BasePage
    {
        protected string season_episode_html;

        protected int videoID
        {
            get; set;
        }
        public Video videoItem { get; set; }
        public Show showItem { get; set; }
        public string SubMenuName { get; set; }
        public string extra_content_css { get; set; }
        /// <summary>
        /// Builds the whole page in one pass, and later steps read state set by earlier ones:
        /// metaTags is filled before it is handed to the master page, and site, videoItem and the
        /// ad list feed the ad and player setup.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            // Postbacks skip everything below, including the base class OnLoad call.
            if (!IsPostBack)
            {
                base.OnLoad(e);
                // The master page is used through dynamic, so webSite, SiteMetaTags and HasPlayer
                // are bound at run time, and a master page without them fails only when the line
                // runs.
                dynamic master = this.Master;
                master.webSite = website;
                this.videoID = this.Page.RouteData.Values["id"].ToInt(0);
                // The route value wins, and the query string is read only when the route gives 0.
                // Convert.ToInt32 turns a missing (null) value into 0, so a request with neither
                // leaves videoID at 0.
                if (this.videoID == 0) this.videoID = Convert.ToInt32(Request.QueryString["video-id"]);
                
                // The response is cached publicly for cacheSeconds from now.
                // SetValidUntilExpires(true) makes the output cache ignore client cache-control
                // headers that would otherwise invalidate it before then.
                Response.Cache.SetExpires(DateTime.Now.AddSeconds(cacheSeconds));
                Response.Cache.SetCacheability(HttpCacheability.Public);
                Response.Cache.SetValidUntilExpires(true);
                
                // On magazine sites the global magazine footer, if it is on the page, is told to
                // show its other-magazine, special-interest and issue-promo sections.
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
                // Hides the three sticky-footer literals inside the footer navigation. Each lookup
                // is null-checked, so a footer that lacks any of them is left as it is.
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
                    SyroVia.Web.VideoController vc = new Web.VideoController();
                    this.videoItem = vc.Get(this.videoID);
                    // Videos in this category are refused: the exception is caught below, logged,
                    // and the request transferred to the error page.
                    if (videoItem.video_category == 392217)
                        throw new Exception("Can not play premium video here.");

                    // A cms_name of "FAILED" is the marker this page treats as a missing video. In
                    // that case only the not-found panel is shown, and no meta tags, ads or player
                    // are set up.
                    if (this.videoItem.cms_name != "FAILED")
                    {
                        //Metas
                        if (this.videoItem.keywords.IsSet()) this.metaTags.Keywords = this.videoItem.keywords;


                        metaTags.Template = "/videodetail.aspx?video-id={0}".Plug(videoID);
                        // The canonical URL joins the scheme, the configured site host and the
                        // request's path and query, so query-string parameters such as video-id
                        // stay in it. URL then copies it.
                        this.metaTags.CanonicalURL = this.http_or_https + "://{0}{1}".Plug(this.website.url, this.Request.Url.PathAndQuery);
                        this.metaTags.URL = this.metaTags.CanonicalURL;
                        this.metaTags.Description = videoItem.meta_description;
                        // The SEO title falls back to the headline when meta_page_title is not
                        // set, and the teaser on the next line is compared to that final title.
                        metaTags.Title = ((videoItem.meta_page_title.IsSet()) ? videoItem.meta_page_title : videoItem.display_name_headline);
                        // A teaser that only repeats the title is dropped: teaser "Big Game" with
                        // title "big game" gives an empty Teaser.
                        this.metaTags.Teaser = videoItem.teaser.ToLowerInvariant() == metaTags.Title.ToLowerInvariant() ? "" : videoItem.teaser;
                        this.metaTags.StartPublishDate = this.videoItem.startpublishdate.ToString();
                        this.metaTags.ModifyDate = this.videoItem.modifydate.ToStringOrNull();
                        this.metaTags.ContentType = "Video";
                        this.metaTags.PhotoURL = videoItem.thumbnail_image_url;
                        // Only the first genre and the first subgenre are used. A null or empty
                        // list leaves the Category or SubCategory tag untouched.
                        string category = (videoItem.genre_list != null && videoItem.genre_list.Count > 0) ? videoItem.genre_list[0].display_name_headline : "";
                        if (category.IsSet()) this.metaTags.Category = category;
                        string SubCategory = (videoItem.subgenre_list != null && videoItem.subgenre_list.Count > 0) ? videoItem.subgenre_list[0].display_name_headline : "";
                        if (SubCategory.IsSet()) this.metaTags.SubCategory = SubCategory;

                        //Video SEO
                        GroupSetting VideoSEODisplay = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "video-structured-data".ToUpper());
                        // Structured data is emitted only when the group setting whose key matches
                        // "video-structured-data" (ignoring case) has the value "on" in any case.
                        if (VideoSEODisplay.IsSet() && VideoSEODisplay.Value.ToLower() == "on")
                        {
                            metaTags.DisplayVideoStrucuredData = true;
                            if (this.videoItem.duration_ != null && this.videoItem.duration_ != "")
                            {
                                TimeSpan differenceTime = TimeSpan.FromSeconds(1);
                                TimeSpan compareTime = TimeSpan.FromSeconds(this.videoItem.duration_.ToDouble(0));
                                if (compareTime >= differenceTime)
                                {
                                    string videoDuration = "PT{0}H{1}M{2}S".Plug(compareTime.Hours, compareTime.Minutes, compareTime.Seconds);
                                    metaTags.VideoDuration = videoDuration;
                                }
                            }
                            // Captions are linked only when captioning is enabled (flag 1) and the
                            // URL contains ".vtt" after its first character. IndexOf returns -1
                            // when the text is absent and 0 only when the URL starts with it.
                            if (this.videoItem.enable_closed_captioning_ == 1 && this.videoItem.closed_captioning_url != null
                                 && this.videoItem.closed_captioning_url.Length > 0 && this.videoItem.closed_captioning_url.IndexOf(".vtt") > 0)
                            {

                                metaTags.ClosedCaptionURL = this.videoItem.closed_captioning_url;

                            }

                            // The video description prefers the CMS description and falls back to
                            // the meta description when the CMS one is empty.
                            metaTags.VideoDescription = videoItem.cms_description.Length > 0 ? videoItem.cms_description : videoItem.meta_description;
                            metaTags.VideoName = videoItem.cms_name;
                            metaTags.VideoThumbnailURL = videoItem.thumbnail_image_url;
                            metaTags.VideoCreateDate = this.videoItem.createdate.ToString();
                        }
                        // Assigned after all fields, structured data included, so the master page
                        // receives the finished tag set.
                        master.SiteMetaTags = metaTags;


                        // Network sites show the ad panel and magazine sites hide it. Any other
                        // site type keeps the panel's markup default.
                        if (website.website_type.ToLowerInvariant() == "magazine")
                        {
                            NetworkAdPanel.Visible = false;
                        }
                        else if (website.website_type.ToLowerInvariant() == "network")
                        {
                            NetworkAdPanel.Visible = true;
                        }



                        // websiteID is reread from the WebsiteId app setting (0 if absent). It is
                        // used to load the cached site record and as the last VOD ad-tag fallback
                        // below.
                        this.websiteID = ConfigurationManager.AppSettings["WebsiteId"].ToInt(0);
                        var _db = new Database();
                        var site = _db.GetCached(this.websiteID, DateTime.Now.AddSeconds(cacheSeconds)).ToWebsite();
                        int contentID = 0;
                        AdTagsDisplay header = new AdTagsDisplay();
                        string entAdUnit = "";
                        // The video's javascript field is passed to the header ad as its ad unit,
                        // and an empty value stays empty.
                        if (this.videoItem.javascript != "")
                        {
                            entAdUnit = this.videoItem.javascript;
                        }
                        else
                        {
                            entAdUnit = "";
                        }
                        List<AdTagsDisplay> lAds = vc.GetRelatedAdTagsDisplay(this.videoID);

                        // Ad tags related to the video win. When IsSet reports none, the site's
                        // default ad tags are used instead.
                        if (!lAds.IsSet())
                        {
                            lAds = site.ad_tag_display_defaults;
                        }
                        // Each tag is routed by its ad_type, ignoring case. When several
                        // headerscript entries exist, the last one is kept.
                        foreach (AdTagsDisplay adTagDisplay in lAds)
                        {
                            if (adTagDisplay.ad_type.ToLowerInvariant().Equals("headerscript")) header = adTagDisplay;
                            if (adTagDisplay.ad_type.ToLowerInvariant().Equals("adpos_top"))
                                this.SetupAd(adTagDisplay, this.adpos_top);
                            if (adTagDisplay.ad_type.ToLowerInvariant().Equals("adpos_bottom"))
                                this.SetupAd(adTagDisplay, this.adpos_bottom);
                        }
                        // If no headerscript tag was found, header is still the empty
                        // AdTagsDisplay created above, so SetupHeaderAd receives its default
                        // fields.
                        SetupHeaderAd(header.adtagDFP, this.headerscript, header.id, entAdUnit, header.ad_type);
                        ShowService ss = new ShowService();
                        // This local variable, not the showItem property, holds the show. It may
                        // be null, which the check below allows for.
                        Show showItem = ss.GetShowByRelatedVideoId(this.videoID);



                        Helper helper = new Helper();
                        // The VOD ad tag is tried in order: from the video, then the related show,
                        // then the site's network or magazine home page, then the website id. Each
                        // step runs only when the one before gave nothing. AdTagsVideo.Category is used at
                        // every level.
                        string VodAdTag = helper.getAdTagUrl(AdTagsVideo.Category, videoItem.id, DateTime.Now.AddSeconds(cacheSeconds));


                        // The show step is skipped when no show is related or the show's ID is not
                        // positive.
                        if (!VodAdTag.IsSet() && (showItem != null && showItem.ID > 0))
                            VodAdTag = helper.getAdTagUrl(AdTagsVideo.Category, showItem.ID, DateTime.Now.AddSeconds(cacheSeconds));

                        if (!VodAdTag.IsSet())
                        {
                            // The match is case-sensitive: only a website_type of exactly
                            // "Network" uses the network home page, and any other value uses the
                            // magazine home page.
                            if (site.website_type == "Network")
                            {
                                // The home page's id comes from the site's related rows through db
                                // and is then used as the content id for the ad-tag lookup.
                                contentID = db.GetRelated(NetworkHomePage.Category, site.id, -1).ToNetworkHomePage().id;
                                VodAdTag = helper.getAdTagUrl(AdTagsVideo.Category, contentID, DateTime.Now.AddSeconds(cacheSeconds));

                            }
                            else
                            {
                                contentID = db.GetRelated(MagazineHomePage.Category, site.id, -1).ToMagazineHomePage().id;
                                VodAdTag = helper.getAdTagUrl(AdTagsVideo.Category, contentID, DateTime.Now.AddSeconds(cacheSeconds));

                            }
                        }


                        if (!VodAdTag.IsSet())
                            VodAdTag = helper.getAdTagUrl(AdTagsVideo.Category, websiteID, DateTime.Now.AddSeconds(cacheSeconds));

                        // The app-relative path of this page, for example "~/VideoDetail.aspx", is
                        // passed to the player as its page view.
                        var currentPath = this.Page.AppRelativeVirtualPath;

                        // Akamai Player
                        VideoPlayerJSControl.videoPlayer = site.vod_video_player;
                        VideoPlayerJSControl.videoId = this.videoID;
                        VideoPlayerJSControl.videoToPlay = this.videoItem;
                        VideoPlayerJSControl.mediaAnalyticsBeacon = site.akamai_media_anlaytics_beacon;
                        VideoPlayerJSControl.mediaAnalyticsPlayerId = AkamaiPlayerIdValue.VideoDetail;
                        VideoPlayerJSControl.videoAds = VodAdTag;
                        VideoPlayerJSControl.pageView = currentPath;
                        // Before it is made visible, the player gets the site's VOD player, the
                        // loaded video, the media analytics beacon, the player id for this page
                        // and the resolved VOD ad tag.
                        this.VideoPlayerJSControl.Visible = true;

                        // Tells the master page that a player is on the page.
                        master.HasPlayer = true;
                    }
                    else
                    {
                        this.panel_not_found.Visible = true;
                    }
                }
                catch (Exception ex)
                {
                    // Any failure in loading or setup, including the refused category above, is
                    // logged and answered by transferring to the error page. Server.Transfer ends
                    // the current response.
                    base.log.Exception(ex, ex.Message);
                    Server.Transfer("/errorpage.aspx?content-id=247055");
                }
            }
        }
        /// <summary>
        /// Returns the URL column of the last row related to id in the given category, or an empty
        /// string when there are no rows. Each row overwrites the value from the one before.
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
