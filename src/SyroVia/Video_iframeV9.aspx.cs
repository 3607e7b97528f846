/*
 * Sets up an embeddable video player page during Page_Init: it reads the video to play from the
 * query string, either as a numeric "vid" or as a "bid" looked up through the video service. It
 * then takes one of two paths. A non-null "url" plays that address directly with no video record;
 * otherwise the resolved video id is played. Both paths load the website record, read two group
 * settings that switch analytics options on VideoPlayerJSControl, and resolve an ad tag through a
 * chain of fallbacks. They then pick a player and hand everything to VideoPlayerJSControl, marking
 * the master page as having a player. Failures inside either path are logged and swallowed, and
 * the control is made visible whatever happens.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Configuration;
using Microsoft.SqlServer.Server;
using SyroVia;
using Elsavel;
using Elsavel.Data;
using ImageProcessor.Imaging.Formats;

namespace SyroVia
{
    public class Video_iframeV9 : System.Web.UI.Page
    {
        /// <summary>
        /// Created at the start of Page_Init so that both branch catch blocks can log through it.
        /// </summary>
        public Elsavel.ILog log;
        public string message;
        public Int32 websiteID;
        public Elsavel.Data.VideoPlayer VideoPlayer;
        public string GA4script;

        #region PROPERTY

        public Int32 video_id
        {
            get;
            set;
        }
        /// <summary>
        /// Assigned only in the video-id branch; it stays null when a url is given.
        /// </summary>
        public Elsavel.Data.Video videoItem
        {
            get;
            set;
        }
        public Int32 VideoPlayerID
        {
            get;
            set;
        }
        public Int32 VideoAdTagID
        {
            get;
            set;
        }
        /// <summary>
        /// Left at its default of false unless the query string says "true"; "0", "false", a
        /// missing value or anything else all give false.
        /// </summary>
        public bool AutoPlay
        {
            get;
            set;
        }
        public String url
        {
            get;
            set;
        }
        public String title
        {
            get;
            set;
        }
        public bool podcast
        {
            get;
            set;
        }
        public bool ShowAkamaiCustomGA
        {
            get;
            set;
        }
        #endregion
        protected SyroVia.Controls.VideoPlayerTopV9 VideoPlayerTop;
        protected SyroVia.Controls.VideoPlayerControlV9 VideoPlayerControl;
        protected SyroVia.Controls.VideoPlayerJSControlV9 VideoPlayerJSControl;
        /// <summary>
        /// Shared instance used for the group-setting queries and home-page lookups; other lookups
        /// create their own local Database.
        /// </summary>
        public Database db = new Database();
        /// <summary>
        /// Every cached lookup passes DateTime.Now.AddSeconds(cacheSeconds) as its expiry, so
        /// entries expire 300 seconds, five minutes, after the request.
        /// </summary>
        public int cacheSeconds = 300;
        protected void Page_Init(object sender, EventArgs e)
        {
            // Stays 0 when neither "vid" nor "bid" resolves, and that 0 is then passed to
            // controller.Get in the video branch.
            int videoId = 0;

            log = Elsavel.LogFactory.Create();
            bool useBID = false;
            string bid = "";
            try
            {

                // A missing or non-numeric value yields 0; for example "vid=abc" gives 0, which
                // falls through to the "bid" lookup.
                videoId = Elsavel.ObjectExtensions.ToInt(Request.QueryString["vid"], 0);
                if (videoId == 0)
                {
                    // "bid" is consulted only when "vid" gave 0; if the lookup throws, the empty
                    // catch leaves videoId at 0.
                    if (Request.QueryString["bid"] != null)
                    {
                        useBID = true;
                        bid = Request.QueryString["bid"].ToString();
                        var vs = new SyroVia.Web.VideoService();
                        var v = vs.GetVideoByBrightcoveID(bid);
                        videoId = Elsavel.ObjectExtensions.ToInt(v.id, 0);
                    }
                }
            }
            catch
            {
            }

            #region Legacy params from iframe script and other sources
                // site legacy params
                try { url = Request.QueryString["url"]; } catch { }
                try { title = Request.QueryString["title"]; } catch { }

                // Compared case-insensitively, so "TRUE" gives true while "yes" or "1" give false;
                // a missing or empty value leaves podcast false.
                try { if (Request.QueryString["podcast"] != null && Request.QueryString["podcast"] != "") podcast = Request.QueryString["podcast"].ToLower() == "true"; } catch { }
                
                try
                {
                    // 0 means no explicit player, so the website's default player from
                    // GetVideoPlayer is used.
                    VideoPlayerID = Elsavel.ObjectExtensions.ToInt(Request.QueryString["video-player-id"], 0);
                }
                catch { }
                try
                {
                    // A non-zero value replaces the whole ad-tag fallback chain in either branch.
                    VideoAdTagID = Elsavel.ObjectExtensions.ToInt(Request.QueryString["ad-tag-video-id"], 0);
                }
                catch { }

                try
                {
                    var a = Request.QueryString["autoplay"];
                    if (a == "0" || a == "false")
                    {
                        AutoPlay = false;
                    }
                    else if (a == "true")
                    {
                        AutoPlay = true;
                    }

                }
                catch
                {
                    AutoPlay = true;
                }

                try
                {
                    var a = Request.QueryString["bypassads"];
                }
                catch
                {

                }
            #endregion
                
                // Made visible before branching so the control still renders if a branch throws
                // partway through.
                VideoPlayerJSControl.Visible = true;

            // Only null is checked, so a present but empty "url=" still selects the straight-URL
            // branch.
            if (url != null)
            {

                try
                {
                // Resolved in order: the "wid" query value, then the WebsiteId app setting, then
                // 0.
                websiteID = Elsavel.ObjectExtensions.ToInt(Request.QueryString["wid"], 0);

                if (websiteID == 0)
                    websiteID = Elsavel.ObjectExtensions.ToInt(System.Configuration.ConfigurationManager.AppSettings["WebsiteId"], 0);

                Elsavel.Data.Database localDB = new Elsavel.Data.Database();
                var w2 = Elsavel.Data.DataTableExtensionsWebsite.ToWebsite(localDB.GetCached(websiteID, DateTime.Now.AddSeconds(cacheSeconds)));
                GA4script = w2.google_ga4_account;
                SyroVia.Web.ShowService service = new SyroVia.Web.ShowService();
                Elsavel.Helper help = new Elsavel.Helper();

                // default to UA script embedded in this viewer window for straightURLs.
                VideoPlayerJSControl.embedGoogleAnalytics = true;

                // check website embed ga script in Group Setting
                List<Elsavel.GroupSetting> list = new List<Elsavel.GroupSetting>();
                // A null settings_key becomes empty, and single quotes are doubled so that the
                // value stays inside the quoted literal substituted for {0}.
                string settingGroup = (w2.settings_key ?? "").Replace("'", "''");
                list = db.Query("select * from groupsettings where [group]='{0}' and [key]='embedGoogleAnalytics'".Plug(settingGroup)).GetTable().ToGroupSettings();
                // With no matching row the default of true set above stays. With a row, only the
                // exact lowercase "yes" or "on" enables it, so "Yes" turns it off.
                if (list != null && list.Count > 0)
                {
                    var item = list.FirstOrDefault(f => f.Key.ToUpper() == "embedGoogleAnalytics".ToUpper());
                    var value = item.Value.ToString();
                    VideoPlayerJSControl.embedGoogleAnalytics = (value == "yes" || value == "on");
                }
                // Follows the same default-true, "yes"/"on" rule as the embedGoogleAnalytics
                // setting above.
                VideoPlayerJSControl.ShowAkamaiCustomGA = true;
                list = db.Query("select * from groupsettings where [group]='{0}' and [key]='show-akamai-custom-ga'".Plug(settingGroup)).GetTable().ToGroupSettings();
                if (list != null && list.Count > 0)
                {
                    var item = list.FirstOrDefault(f => f.Key.ToUpper() == "show-akamai-custom-ga".ToUpper());
                    var value = item.Value.ToString();
                    VideoPlayerJSControl.ShowAkamaiCustomGA = (value == "yes" || value == "on");
                }

                // The magazine home page related to the website is the first owner whose ad tag is
                // tried in this branch.
                var magID = db.GetRelated(MagazineHomePage.Category, w2.id).ToMagazineHomePage().id;
                var advTag = help.getAdTagUrl(AdTagsVideo.Category, magID, DateTime.Now.AddSeconds(cacheSeconds));

                // Fallback order here: explicit ad tag, then the magazine home page, then the
                // network home page for "Network" sites, then the website id itself. Each later
                // step runs only while advTag is still unset.
                if (VideoAdTagID != 0)
                {
                    var adTag = localDB.GetCached(VideoAdTagID, DateTime.Now.AddSeconds(cacheSeconds)).ToAdTagsVideo();
                    advTag = adTag.url;
                }
                else
                {
                    if (!advTag.IsSet())
                    {
                        // Case-sensitive comparison, so "network" would skip the network home page
                        // step.
                        if (w2.website_type == "Network")
                        {
                            magID = db.GetRelated(NetworkHomePage.Category, w2.id).ToNetworkHomePage().id;
                            advTag = help.getAdTagUrl(AdTagsVideo.Category, magID, DateTime.Now.AddSeconds(cacheSeconds));
                        }
                    }
                    if (!advTag.IsSet())
                        advTag = help.getAdTagUrl(AdTagsVideo.Category, websiteID, DateTime.Now.AddSeconds(cacheSeconds));
                }


                var player = GetVideoPlayer(websiteID, DateTime.Now.AddSeconds(cacheSeconds));
                string plpath = Page.AppRelativeVirtualPath;

                // An explicit player id replaces the website default and is fetched with Get
                // rather than a cached lookup.
                if (VideoPlayerID > 0)
                {
                    Elsavel.Data.Database localDB_1 = new Elsavel.Data.Database();
                    player = localDB_1.Get(VideoPlayerID).ToVideoPlayer();
                }

                // When no player resolves, nothing is handed to the control and HasPlayer is not
                // set. HasPlayer is set through dynamic, so a master page without it throws at
                // runtime, and the catch below logs that.
                if (player != null)
                {
                    VideoPlayerJSControl.videoPlayer = player;
                    VideoPlayerJSControl.videoId = videoId;
                    // No video record exists in this branch; the control gets the straight URL,
                    // title and podcast flag instead.
                    VideoPlayerJSControl.videoToPlay = null;
                    VideoPlayerJSControl.mediaAnalyticsBeacon = w2.akamai_media_anlaytics_beacon;
                    VideoPlayerJSControl.videoAds = advTag;
                    VideoPlayerJSControl.Autoplay = AutoPlay;
                    VideoPlayerJSControl.Visible = true;
                    VideoPlayerJSControl.straightURL = url;
                    VideoPlayerJSControl.title = title;
                    VideoPlayerJSControl.podcast = podcast;

                    ((dynamic)this.Master).HasPlayer = true;
                }
                }
                catch (Exception ex)
                {
                    // Logged and swallowed; any control properties set before the failure stay in
                    // place.
                    log.Exception(ex, ex.Message);

                }

            }
            else
            {

                try
                {

                    Elsavel.Data.Database localDB = new Elsavel.Data.Database();
                    SyroVia.Web.VideoController controller = new SyroVia.Web.VideoController();
                    // Called even when videoId is 0.
                    videoItem = controller.Get(videoId);
                    websiteID = Elsavel.ObjectExtensions.ToInt(Request.QueryString["wid"], 0);


                    if (websiteID == 0)
                        websiteID = Elsavel.ObjectExtensions.ToInt(System.Configuration.ConfigurationManager.AppSettings["WebsiteId"], 0);


                    var w2 = Elsavel.Data.DataTableExtensionsWebsite.ToWebsite(localDB.GetCached(websiteID, DateTime.Now.AddSeconds(cacheSeconds)));
                    int ctr = 0;
                    GA4script = w2.google_ga4_account;
                    // This comparison lowercases website_type, unlike the "Network" checks. The
                    // exception is caught at the end of this branch, so no player or ad settings
                    // are passed for that video.
                    if (w2.website_type.ToLower() != "magazinepremium" && videoItem.video_category == 392217)
                    {
                        throw new Exception("Can not play premium video here.");
                    }

                    SyroVia.Web.ShowService service = new SyroVia.Web.ShowService();
                    // The show tied to the video is a later ad-tag owner in the fallback chain.
                    var show = service.GetShowByRelatedVideoId(videoId);
                    Elsavel.Helper help = new Elsavel.Helper();

                    // default to UA script embedded in this viewer window for straightURLs.
                    VideoPlayerJSControl.embedGoogleAnalytics = true;

                    // check website embed ga script in Group Setting
                    List<Elsavel.GroupSetting> list = new List<Elsavel.GroupSetting>();
                    string settingGroup = (w2.settings_key ?? "").Replace("'", "''");
                    list = db.Query("select * from groupsettings where [group]='{0}' and [key]='embedGoogleAnalytics'".Plug(settingGroup)).GetTable().ToGroupSettings();
                    if (list != null && list.Count > 0)
                    {
                        var item = list.FirstOrDefault(f => f.Key.ToUpper() == "embedGoogleAnalytics".ToUpper());
                        var value = item.Value.ToString();
                        VideoPlayerJSControl.embedGoogleAnalytics = (value == "yes" || value == "on");
                    }
                    VideoPlayerJSControl.ShowAkamaiCustomGA = true;
                    list = db.Query("select * from groupsettings where [group]='{0}' and [key]='show-akamai-custom-ga'".Plug(settingGroup)).GetTable().ToGroupSettings();
                    if (list != null && list.Count > 0)
                    {
                        var item = list.FirstOrDefault(f => f.Key.ToUpper() == "show-akamai-custom-ga".ToUpper());
                        var value = item.Value.ToString();
                        VideoPlayerJSControl.ShowAkamaiCustomGA = (value == "yes" || value == "on");
                    }

                    // Fallback order here: explicit ad tag, then the video's own tag, then its
                    // show, then the network or magazine home page depending on website type, then
                    // the website id.
                    var advTag = help.getAdTagUrl(AdTagsVideo.Category, videoItem.id, DateTime.Now.AddSeconds(cacheSeconds));
                    if (VideoAdTagID != 0)
                    {
                        var adTag = localDB.GetCached(VideoAdTagID, DateTime.Now.AddSeconds(cacheSeconds)).ToAdTagsVideo();
                        advTag = adTag.url;
                    }
                    else
                    {
                        if (!advTag.IsSet())
                            if (show != null && show.ID > 0)
                                advTag = help.getAdTagUrl(AdTagsVideo.Category, show.ID, DateTime.Now.AddSeconds(cacheSeconds));

                        if (!advTag.IsSet())
                        {
                            if (w2.website_type == "Network")
                            {
                                ctr = db.GetRelated(NetworkHomePage.Category, w2.id).ToNetworkHomePage().id;
                                advTag = help.getAdTagUrl(AdTagsVideo.Category, ctr, DateTime.Now.AddSeconds(cacheSeconds));
                            }
                            else
                            {
                                ctr = db.GetRelated(MagazineHomePage.Category, w2.id).ToMagazineHomePage().id;
                                advTag = help.getAdTagUrl(AdTagsVideo.Category, ctr, DateTime.Now.AddSeconds(cacheSeconds));
                            }
                        }
                        if (!advTag.IsSet())
                            advTag = help.getAdTagUrl(AdTagsVideo.Category, websiteID, DateTime.Now.AddSeconds(cacheSeconds));
                    }
                    

                    var player = GetVideoPlayer(websiteID, DateTime.Now.AddSeconds(cacheSeconds));
                    string plpath = Page.AppRelativeVirtualPath;

                    if (VideoPlayerID > 0)
                    {
                        Elsavel.Data.Database localDB_1 = new Elsavel.Data.Database();
                        player = localDB_1.Get(VideoPlayerID).ToVideoPlayer();
                    }

                    if (player != null)
                    {
                        VideoPlayerJSControl.videoPlayer = player;
                        VideoPlayerJSControl.videoId = videoId;
                        // This branch passes the video record but not url, title or podcast.
                        VideoPlayerJSControl.videoToPlay = videoItem;
                        VideoPlayerJSControl.mediaAnalyticsBeacon = w2.akamai_media_anlaytics_beacon;
                        VideoPlayerJSControl.videoAds = advTag;
                        VideoPlayerJSControl.Autoplay = AutoPlay;
                        VideoPlayerJSControl.Visible = true;

                        ((dynamic)this.Master).HasPlayer = true;

                    }
                }
                catch (Exception ex)
                {
                    log.Exception(ex, ex.Message);

                }
            }
            // Set again after both branches so the control is visible even when a branch threw
            // before reaching its own assignment.
            VideoPlayerJSControl.Visible = true;
        }
        

        /// <summary>
        /// Looks up the VideoPlayer related to the given id, here the website id, through the
        /// cached related lookup with the caller's expiry. The caller checks the result for null
        /// before using it.
        /// </summary>
        private Elsavel.Data.VideoPlayer GetVideoPlayer(int id, DateTime expiration)
        {
            var db = new Elsavel.Data.Database();
            var vp = db.GetRelatedCached(Elsavel.Data.VideoPlayer.Category, id, expiration, 12).ToVideoPlayer();
            return vp;

        }
              
    }
}
