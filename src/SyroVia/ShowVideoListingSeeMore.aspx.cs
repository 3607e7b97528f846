/*
 * Renders one page of a show's videos as an HTML fragment for a "see more" request. It reads the
 * website id, show id, take and page from the query string. It loads the website and the show's
 * related videos through a cache, then resolves the Show record. Network sites look the show up
 * directly; other sites look it up through their network website's schedule feed. A slice of the
 * video list becomes grid markup in ScenesLiteral, and the last video in the whole list carries
 * id='endrequest'. Any exception is swallowed, leaving the literal unset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Elsavel;
using Elsavel.Data;
using SyroVia.Web;
using Newtonsoft.Json;

namespace SyroVia
{
    public class ShowVideoListingSeeMore : global::System.Web.UI.Page
    {
        protected Literal ScenesLiteral;

        public Helper helper = new Helper();
        public int take;
        public int page;
        public int websiteID;
        public int newTake;
        public int newPage;
        public string friendlyurl = "";
        public string title = "";
        public string videoFriendlyURLBase = "";
        public string adpos_rightA_html { get; set; }
        public List<Video> ShowVideoList { get; set; }
        public int showID { get; set; }
        public string openTag { get; set; }
        public string closedTag { get; set; }
        public string WebsiteType { get; set; }
        public VideoPlayer video_player { get; set; }
        protected List<string> adLabels { get; set; }

        public ICache cache;

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            try
            {
                // These defaults are overwritten from the query string further down.
                take = 12;
                page = 1;
                // Convert.ToInt32 gives 0 for a missing value and throws for non-numeric text,
                // which the empty catch absorbs.
                websiteID = Convert.ToInt32(Request.QueryString["websiteid"]);
                showID = Convert.ToInt32(Request.QueryString["showid"]);
                cache = new AspNetCache();
                string websitekey = string.Format("api/website/full/{0}", websiteID);
                // The website is cached per id for 14000 seconds; on a miss, the first record from
                // GetFull is used.
                Website website = (Website)cache.Get(websitekey);
                if (website == null)
                {
                    WebsiteController ws = new WebsiteController();
                    website = ws.GetFull(websiteID)[0];
                    cache.Set(websitekey, website, DateTime.UtcNow.AddSeconds(14000));
                }

                // The key joins show and website ids, and an empty cached list is treated as a
                // miss, so empty results are fetched again on every call.
                string showvideoListkey = "showVideoList_" + showID + "_" + websiteID;
                ShowVideoList = (List<Video>)cache.Get(showvideoListkey);
                if (ShowVideoList == null || ShowVideoList.Count == 0)
                {
                    VideoController v = new VideoController();

                    ShowVideoList = v.GetRelated(Elsavel.Data.Video.Category, showID);
                    // The related videos are cached for one day (86400 seconds).
                    cache.Set(showvideoListkey, ShowVideoList, DateTime.UtcNow.AddSeconds(86400));
                }

                ShowsController ss = new ShowsController();


                Show s = new Show();
                // This check needs an exact "Network" match, while the rendering checks below
                // ignore case.
                if (website.website_type == "Network")
                {
                    s = ss.GetByID(showID, websiteID);
                }
                else
                {
                    //get magazine
                    string webFeedURL = "";
                    int websiteId = 0;
                    GroupSettings gs = new GroupSettings();
                    List<GroupSetting> settings = gs.GetByGroup(website.settings_key);
                    if (settings.Count > 0)
                    {
                        // FirstOrDefault yields null when the key is absent, and the id then
                        // stays 0.
                        websiteId = settings.FirstOrDefault(f => f.Key.ToUpper() == "network_website_id".ToUpper())?.Value.ToInt(0) ?? 0;

                    }
                    WebsiteService wss = new WebsiteService();
                    Website[] networkWebsites = wss.GetWebsiteById(websiteId);
                    // With no network website found, the feed URL stays empty and id 0 may be
                    // passed on.
                    if (networkWebsites != null && networkWebsites.Length > 0)
                        webFeedURL = networkWebsites[0].schedule_rssfeed_url;

                    s = ss.GetByIDAndNetworkWebsite(showID, websiteId, webFeedURL, websiteID);


                }

                // The player id and autoplay flag are used only in links built when no show was
                // found.
                video_player = website.vod_video_player;
                if (s != null)
                {
                    friendlyurl = s.FriendlyUrl;
                    title =s.Title;
                    Helper h = new Helper();
                    // For example, show id 5 gives "/show/{cleaned slug}/videos/5", and each video
                    // link then appends its own slug and id.
                    videoFriendlyURLBase = "/show/{0}/videos/{1}".Plug(h.CleanUpFriendlyURL(s.FriendlyUrl, s.Title), s.ID);
                }
                string linkHtml = "";
                string html = "";
                string endRequest = "";
                take = Convert.ToInt32(Request.QueryString["take"]);
                // A missing page reads as 0, so start becomes -take, and the first indexing throws
                // into the empty catch.
                page = Convert.ToInt32(Request.QueryString["page"]);
                int start = Convert.ToInt32(Request.QueryString["start"]);
                // A start beyond one page is not shifted. Example: take 12, page 3 gives
                // start 24 either way.
                if (start > take)
                {
                    start = (page - 1) * take;
                }
                else
                {
                    start = (page - 1) * take;
                }
                // nextStart ends one past the last index rendered, so reaching Count marks the
                // list's final video.
                int nextStart = start;
                int stop = 0;
                int countInDiv = 0;
                int divStyle = 0;
                // Magazine sites render take items, while other sites render 11 whatever take
                // says. For example, with take 12 and page 2, magazine shows indices 12 to 23 and
                // network shows 12 to 22.
                if (website.website_type.ToLowerInvariant() == "magazine")
                {
                    stop = start + take;
                    divStyle = 2;
                }
                else
                {
                    stop = start + 11;
                    divStyle = 3;
                }

                for (int i = start; i < stop; i++)
                {
                    // Indices past the end are skipped, so the last page can be short or empty.
                    if (i < ShowVideoList.Count)
                    {
                        countInDiv++;
                        nextStart++;
                        if (nextStart == ShowVideoList.Count)
                        {
                            // The marker goes only on the video that ends the whole list, letting
                            // the caller tell that nothing more remains.
                            endRequest = "id='endrequest'";
                        }
                        if (s != null)
                        {
                            // When the show is known, links sit under the show's video path;
                            // otherwise they use the generic /video/ path.
                            linkHtml = "{0}/{1}/{2}".Plug(videoFriendlyURLBase, helper.CleanUpFriendlyURL(ShowVideoList[i].friendly_url, ShowVideoList[i].display_name_headline), ShowVideoList[i].id);
                        }
                        else
                        {
                            linkHtml = "/video/{0}/{1}/{2}/{3}".Plug(helper.CleanUpFriendlyURL(ShowVideoList[i].friendly_url, ShowVideoList[i].display_name_headline), ShowVideoList[i].id, video_player.id, video_player.enable_autoplay);
                        }

                        if (website.website_type.ToLowerInvariant() == "network")
                        {
                            // The thumbnail is the inline background, and the hero image is the
                            // lazy-load data-src; {6} injects the end marker attribute.
                            html += @"<div class='grid-item' {6}>
                                <div class='lazy feat-img-sm' data-src='{7}'
                                    style=""background-image: url('{0}');"" >
                                    <a href='{1}' class='article-link has-info' title='{2}'>
                                        <h5>{2}</h5>
                                        <p>{3}</p>
                                    </a>
                                </div><!-- .lazy -->
                                <div class='content'>
                                    <a href='{1}' class='more-info'><span class='icon-info'></span></a>
                                    <h3><a href='{4}'>{5}</a></h3>
                                </div><!-- .content -->
                                </div><!-- .grid-item-->".Plug(ShowVideoList[i].thumbnail_image_url, linkHtml, ShowVideoList[i].display_name_headline,
                                    ShowVideoList[i].teaser, linkHtml, ShowVideoList[i].display_name_headline, endRequest, ShowVideoList[i].hero_image_url);
                            // countInDiv counts only this response's items, so network sites get
                            // one ad wrapper after the third item of each batch.
                            if (countInDiv == 3) //third position
                            {


                                html += @"<!-- Sidebar first -->
                            <div class='ad-wrapper'>
                                <!-- <div class='grid-item has-ad last'> -->
                                    <div class='adpos_rightA advertisement' data-ad-position='adpos_rightA' data-ad-size-mapping='adpos_rightA'></div>
                                <!-- </div> -->
                            </div>";
                            }
                        }
                        // Sites typed as neither network nor magazine produce no markup; this
                        // template uses only the {0}, {1}, {2} and {6} arguments.
                        if (website.website_type.ToLowerInvariant() == "magazine")
                        {
                            html += @"
                                        <div class='grid-item col-xs-12 col-sm-6 col-md-4' {6}> 
                                            <div class='content'>                
                                                <a href='{1}' 
                                                    class='article-link video'
                                                    ><img class='lazy feat-img-sm feat-img-sm'
                                                        data-src='{0}'
                                                        alt='{2}' /></a>
                                                    <div class=""article-content"">                
                                                        <h3><a href='{1}'
                                                                onclick=""_gaq.push(['_trackEvent', 'video-listing-click', 'video-show-page', this.href]);"" >
                                                   {2}
                                                    </a></h3>
                                                </div>
                                            </div>
                                        </div><!-- .grid-item -->".Plug(ShowVideoList[i].thumbnail_image_url, linkHtml, ShowVideoList[i].display_name_headline,
                                    ShowVideoList[i].teaser, linkHtml, ShowVideoList[i].display_name_headline, endRequest, ShowVideoList[i].hero_image_url);
                        }

                    }
                }

                // The fragment is assigned in one step, so a failure partway leaves no partial
                // output.
                ScenesLiteral.Text = html;
            }
            catch (Exception ex)
            {

            }
        }


        /// <summary>
        /// A null tag leaves the control unchanged; otherwise the control takes the tag's type, DFP
        /// tag and id.
        /// </summary>
        protected void SetupAd(AdTagsDisplay adtag, Controls.AdControl _adcontrol, int id)
        {
            if (adtag != null)
            {
                _adcontrol.AdPosition = adtag.ad_type;
                _adcontrol.Story = adtag.adtagDFP;
                _adcontrol.AdId = adtag.id;
            }
        }


    }
}
