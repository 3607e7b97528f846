/*
 * Prepares the values a JavaScript video player needs and holds them in public fields: a media
 * source fragment, a caption track, analytics flags and extra analytics dimensions. On every
 * request OnLoad first obtains the current website record, from AspNetCache or by fetching and
 * caching it, and reads its group settings to set the Google Analytics flags. On first load only,
 * it builds MediaSource either from videoToPlay's HLS, MP4 and caption URLs or from straightURL,
 * appending a signed token query to URLs on one Akamai host. The token comes from the
 * tokenQueryString property, which generates it once through tokenGenerator and then reuses it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using SyroVia;
using Elsavel;
using Elsavel.Data;
using System.Web;
using System.Diagnostics;
using log4net;
using SyroVia.Web;
using Elsavel.Akamai.TokenAuth;

namespace SyroVia.Controls
{
    public partial class VideoPlayerJSControlV9 : BaseUserControl
    {
  
        public int videoId;
        public int websiteID;
        public Video videoToPlay { get; set; }
        public VideoPlayer videoPlayer { get; set; }
        public string videoTitle { get; set; }
        public string videoTeaser { get; set; }
        public AkamaiPlayerIdValueV9 mediaAnalyticsPlayerId { get; set; }
        public string message;
        public string MediaSource;
        public string straightURL { get; set; }
        public string title { get; set; }
        public string mediaAnalyticsBeacon;
        public string videoAds;
        public string GoogleUA;
        public string pageView;

        public bool Autoplay;
        public bool Bypassads;
        public bool BypassReccomended;
        public bool AddMoreAkamaiMetrics;
        public bool ShowGoogleAnalytics;

        public bool podcast { get; set; }
        public string additionalDimensions;
        public bool embedGoogleAnalytics { get; set; }
        public bool ShowAkamaiCustomGA { get; set; }
        public string playerIdString { get; set; }

        /// <summary>
        /// Created only when a video URL needs a token, and it must be assigned before
        /// tokenQueryString is read.
        /// </summary>
        protected ITokenGenerator tokenGenerator;

        /// <summary>
        /// Stays empty unless a token is generated, so appending it to URLs leaves them unchanged.
        /// </summary>
        private string URLTokenString = "";
        
        private string _tokenQueryString; // holds the query string if using tokenised URLs or null otherwise

        protected override void OnLoad(EventArgs e)
        {
            
            AspNetCache thisCache = new AspNetCache();
            GroupSettings objGroupSettingService = new GroupSettings();
            Website website = new Website();
            
            // Get website info to get google ua
            // Get Website info
            websiteID = System.Configuration.ConfigurationManager.AppSettings["WebsiteId"].ToInt(0);
            // One cache key per website id, so WebsiteId 12 gives api/website/full/12.
            string MyCacheKey = string.Format("api/website/full/{0}", websiteID);

            website = (Website)thisCache.Get(MyCacheKey);

            // A cache miss, or a cached record whose cms_name is FAILED, triggers a fresh fetch.
            // The first record from GetFull is used and cached for 3200 seconds, about 53 minutes.
            if (website == null || website.cms_name == "FAILED")
            {
                WebsiteController objWebsiteController = new WebsiteController();
                website = objWebsiteController.GetFull(websiteID)[0];

                thisCache.Set(MyCacheKey, website, DateTime.Now.AddSeconds(3200));
            }
            // Get Google Analytics settings:

            List<GroupSetting> thisGroupSettingsList = objGroupSettingService.GetByGroup(website.settings_key);

            // Google Analytics starts on and is turned off only when the setting's value is off or
            // no, in any letter case. Keys are matched case-insensitively by upper-casing both
            // sides.
            ShowGoogleAnalytics = true;

            GroupSetting thisShowGA = thisGroupSettingsList.FirstOrDefault(f => f.Key.ToUpper() == "show-google-analytics".ToUpper());

            if (thisShowGA.IsSet() && (thisShowGA.Value.ToLower() == "off" || thisShowGA.Value.ToLower()=="no"))
            {
                ShowGoogleAnalytics = false;
            }

            // Settings for custom GA
            ShowAkamaiCustomGA = true;

            // The Akamai custom GA flag follows the same rule under its own key.
            GroupSetting thisShowAkamaiCustomGA = thisGroupSettingsList.FirstOrDefault(f => f.Key.ToUpper() == "show-akamai-custom-ga".ToUpper());

            if (thisShowAkamaiCustomGA.IsSet() && (thisShowAkamaiCustomGA.Value.ToLower() == "off" || thisShowAkamaiCustomGA.Value.ToLower() == "no"))
            {
                ShowAkamaiCustomGA = false;
            }

            // Sets the page title on every load, including postbacks, so video 57 headlined Soup
            // gives 57 - Soup - iFrame v9.1.3.
            if (videoToPlay != null)
            {
                this.Page.Title = "{0} - {1} - iFrame v9.1.3".Plug(videoToPlay.id.ToString(), videoToPlay.display_name_headline);
            }

            // Reset before the branches, so playerIdString stays empty and extra metrics stay off
            // unless the settings below enable them.
            playerIdString = "";
            Autoplay = true;
            AddMoreAkamaiMetrics = false;

            if (!IsPostBack)
            {
                // Times the first-load work and writes the tick count to Debug output, which only
                // debug builds emit. A rethrown exception skips the timing lines.
                Stopwatch onLoadTimer = Stopwatch.StartNew();

                try
                {
                    if (videoToPlay != null)
                    {
                        // Add code here to generate token if needed
                        if ((videoToPlay.hls_url_apple != null && videoToPlay.hls_url_apple.Length > 0 && videoToPlay.hls_url_apple.Contains("osgpremium.akamaized.net"))
                        || (videoToPlay.mp4_url_no_flash != null && videoToPlay.mp4_url_no_flash.Length > 0 && videoToPlay.mp4_url_no_flash.Contains("osgpremium.akamaized.net")))
                        {
                            long tokenDurationVar = 59;
                            // The generator must exist before tokenQueryString is read on the next
                            // line, because its getter calls GenerateToken on it. What the 59
                            // means is decided by TokenGenerator.
                            tokenGenerator = new TokenGenerator(tokenDurationVar);
                            URLTokenString = tokenQueryString;
                        }
                        this.VideoPlayerJSPanel.Visible = true;
                        GoogleUA = website.google_ua;
                        pageView = this.Page.AppRelativeVirtualPath;

                        string HlsUrl_Apple;
                        string MP4Url_NoFlash;
                        string ClosedCaptioningUrl;

                        HlsUrl_Apple = "";
                        MP4Url_NoFlash = "";
                        ClosedCaptioningUrl = "";


                        // The HLS URL is used only if .m3u8 appears after its first character
                        // (IndexOf > 0). Otherwise it stays empty and no HLS entry is written.
                        if (videoToPlay.hls_url_apple != null && videoToPlay.hls_url_apple.IndexOf(".m3u8") > 0)
                        {
                            HlsUrl_Apple = (string.IsNullOrEmpty(videoToPlay.hls_url_apple)) ? "" : videoToPlay.hls_url_apple;
                        }

                        if (videoToPlay.mp4_url_no_flash != null && videoToPlay.mp4_url_no_flash.IndexOf(".mp4") > 0)
                        {
                            MP4Url_NoFlash = (string.IsNullOrEmpty(videoToPlay.mp4_url_no_flash)) ? "" : videoToPlay.mp4_url_no_flash;
                        }

                        // Captions need enable_closed_captioning_ equal to 1 and a URL containing
                        // .vtt after its first character.
                        if (videoToPlay.enable_closed_captioning_ == 1 && (videoToPlay.closed_captioning_url != null && videoToPlay.closed_captioning_url.IndexOf(".vtt") > 0))
                        {
                            ClosedCaptioningUrl = (string.IsNullOrEmpty(videoToPlay.closed_captioning_url)) ? "" : videoToPlay.closed_captioning_url;
                        }

                        // Writes a default duration of 12:00 back onto videoToPlay when none is
                        // stored.
                        if (videoToPlay.duration_ == "" || videoToPlay.duration_ == null)
                        {
                            videoToPlay.duration_ = "12:00";
                        }

                        // MediaSource is a JavaScript object fragment. With an HLS URL H, an MP4
                        // URL M and token T it reads source: [{ src: "H?hdnts=T", type:
                        // "application/x-mpegURL"},{ src: "M?hdnts=T", type: "video/mp4"}], apart
                        // from spacing and the inline comments.
                        MediaSource = "source: [";

                        if (!string.IsNullOrEmpty(HlsUrl_Apple))
                        {
                            MediaSource += "{";
                            MediaSource += string.Format("    src: \"{0}\", /*HlsUrl_Apple m3u8*/", HlsUrl_Apple + URLTokenString);
                            MediaSource += "    type: \"application/x-mpegURL\"";
                            MediaSource += "}";

                            // The comma between the two entries is written only when an MP4 URL
                            // was accepted above.
                            if (!(string.IsNullOrEmpty(MP4Url_NoFlash)))
                            {
                                MediaSource += ",";
                            }
                        }

                        // The MP4 entry also requires the URL to contain http.
                        if ( !string.IsNullOrEmpty(MP4Url_NoFlash) && MP4Url_NoFlash.Contains("http") )
                        {
                            MediaSource += "{";
                            MediaSource += string.Format("    src: \"{0}\", /*video/mp4*/ ", MP4Url_NoFlash+URLTokenString);
                            MediaSource += "    type: \"video/mp4\"";
                            MediaSource += "}";
                        }
                        
                        MediaSource += "]";

                        // captions
                        if (!string.IsNullOrEmpty(ClosedCaptioningUrl) && ClosedCaptioningUrl.Contains("http") )
                        {
                            MediaSource += ", track : [{";
                            MediaSource += "    kind : \"captions\",";
                            MediaSource += "    type : \"text/vtt\", ";
                            MediaSource += "    srclang : \"en\",";
                            MediaSource += string.Format("    src: \"{0}\" ", ClosedCaptioningUrl);
                            MediaSource += "}]";
                        }

                        // Add more Akamai Metrics:
                        GroupSetting thisShowMoreAkamaiMetrics = thisGroupSettingsList.FirstOrDefault(f => f.Key.ToUpper() == "akamai-additional-metrics".ToUpper());

                        // Extra dimensions need the value to be exactly on, compared
                        // case-sensitively, unlike the GA flags.
                        if (thisShowMoreAkamaiMetrics.IsSet() && thisShowMoreAkamaiMetrics.Value == "on")
                        {
                            AddMoreAkamaiMetrics = true;
                            // additionalDimensions restarts empty, and each dimension below is
                            // appended with a leading comma. A show Kitchen Live with category
                            // Food gives ,show:"Kitchen Live",category:"Food".
                            additionalDimensions = "";
                            
                            // Plugin name and value here
                            string SHOW_DIMENSION_FORMAT = @"show:""{0}""";
                            string CATEGORY_DIMENSION_FORMAT = @"category:""{0}""";
                            string SUBCATEGORY_DIMENSION_FORMAT = @"subCategory:""{0}""";

                            Database db = new Database(null, null);

                            int thisShowId = videoToPlay.show;

                            string thisShowName = "";
                            // The show is looked up by the id stored on the video. A missing show
                            // or an empty title adds no show dimension.
                            Show thisVideoShow = db.Get(thisShowId).ToShow();

                            if (thisVideoShow != null)
                            {
                                thisShowName = thisVideoShow.Title;
                            }

                            if (thisShowName.Length > 0)
                            {
                                additionalDimensions += "," + SHOW_DIMENSION_FORMAT.Plug(thisShowName);
                            }

                            // Genre and sub-genre are read through a cached related-item lookup
                            // with a 7200-second expiry. Each adds a dimension only when found and
                            // when its headline is non-empty.
                            Genre thisGenre = db.GetRelatedCached(Genre.Category, videoToPlay.id, DateTime.Now.AddSeconds(7200), -1).ToGenre();

                            if (thisGenre.IsSet())
                            {
                                if (thisGenre.display_name_headline.Length > 0)
                                {
                                    additionalDimensions += "," + CATEGORY_DIMENSION_FORMAT.Plug(thisGenre.display_name_headline); 
                                }
                            }

                            SubGenre thisSubGenre = db.GetRelatedCached(SubGenre.Category, videoToPlay.id, DateTime.Now.AddSeconds(7200), -1).ToSubGenre();

                            if (thisSubGenre.IsSet())
                            {
                                if (thisSubGenre.display_name_headline.Length > 0)
                                {
                                    additionalDimensions += "," + SUBCATEGORY_DIMENSION_FORMAT.Plug(thisSubGenre.display_name_headline);
                                }
                            }

                            // The player id is read only when extra metrics are on; otherwise
                            // playerIdString stays empty.
                            if (mediaAnalyticsPlayerId.IsSet())
                            {
                                playerIdString = mediaAnalyticsPlayerId.ToString();
                            }
                        }

                    }
                    else if (straightURL != null && straightURL.Length >0)
                    {
                        this.VideoPlayerJSPanel.Visible = true;
                        GoogleUA = website.google_ua;
                        pageView = this.Page.AppRelativeVirtualPath;
                        // add straight URL
                        string UrlStraight;
                        string ClosedCaptioningUrl;

                        UrlStraight = straightURL;
                        ClosedCaptioningUrl = "";

                        MediaSource = "source: [";

                        if (!string.IsNullOrEmpty(UrlStraight) && UrlStraight.Contains("http"))
                        {
                            MediaSource += "{";
                            // URLTokenString is filled only in the videoToPlay branch, so here it
                            // is empty and straightURL is used as given.
                            MediaSource += string.Format("    src: \"{0}\", /*video/mp4*/ ", UrlStraight + URLTokenString);
                            MediaSource += "    type: \"video/mp4\"";
                            MediaSource += "}";
                        }

                        MediaSource += "]";

                        // captions
                        if (!string.IsNullOrEmpty(ClosedCaptioningUrl) && ClosedCaptioningUrl.Contains("http"))
                        {
                            MediaSource += ", track : [{";
                            MediaSource += "    kind : \"captions\",";
                            MediaSource += "    type : \"text/vtt\", ";
                            MediaSource += "    srclang : \"en\",";
                            MediaSource += string.Format("    src: \"{0}\" ", ClosedCaptioningUrl);
                            MediaSource += "}]";
                        }

                        // Add more Akamai Metrics:
                        GroupSetting thisShowMoreAkamaiMetrics = thisGroupSettingsList.FirstOrDefault(f => f.Key.ToUpper() == "akamai-additional-metrics".ToUpper());

                        if (thisShowMoreAkamaiMetrics.IsSet() && thisShowMoreAkamaiMetrics.Value == "on")
                        {
                            AddMoreAkamaiMetrics = true;
                            additionalDimensions = "";
                            // Plugin name and value here
                            string SHOW_DIMENSION_FORMAT = @"show:""{0}""";
                            string CATEGORY_DIMENSION_FORMAT = @"category:""{0}""";
                            string SUBCATEGORY_DIMENSION_FORMAT = @"subCategory:""{0}""";

                            // In this branch title supplies the show dimension, and podcast adds
                            // the fixed category podcast and the sub-category video.
                            if (title != null && title.Length > 0)
                            {
                                additionalDimensions += "," + SHOW_DIMENSION_FORMAT.Plug(title);

                            }
                            if (podcast)
                            {
                                additionalDimensions += "," + CATEGORY_DIMENSION_FORMAT.Plug("podcast"); 
                                additionalDimensions += "," + SUBCATEGORY_DIMENSION_FORMAT.Plug("video");

                            }
                            if (mediaAnalyticsPlayerId.IsSet())
                            {
                                playerIdString = mediaAnalyticsPlayerId.ToString();
                            }
                        }

                    }
                    else
                    {
                        // With neither a video nor straightURL, VideoPlayerJSPanel is not made
                        // visible here and only message is set.
                        message = "No videos are currently found";
                    }
                }
                catch (Exception ex)
                {
                    log.Exception(ex, ex.Message);
                    // Rethrown after logging, so the timing lines below are skipped on failure.
                    throw ex;
                }

                onLoadTimer.Stop();
                long elapsedTicks = onLoadTimer.ElapsedTicks;
                Debug.WriteLine("videoplayerjscontrol_OnLoad=" + elapsedTicks.ToString());
            }
        }

        /// <summary>
        /// Generates the token query on first read and caches it in _tokenQueryString, so every URL
        /// built by this control instance shares a single token.
        /// </summary>
        private string tokenQueryString
        {
            get
            {
                //generate the query string 'hdnts=<TOKEN>' or null if no generator is being used
                if (_tokenQueryString == null)
                    _tokenQueryString = generateTokenQueryString();

                return _tokenQueryString;
            }
        }

        /// <summary>
        /// Prefixes the raw token with ?hdnts=, so the result forms the whole query string of the
        /// URL it is appended to.
        /// </summary>
        private string generateTokenQueryString()
        {
            String thisTokenRaw = tokenGenerator.GenerateToken();
            String thisTokenQueryString = "?hdnts=" + thisTokenRaw;
            return thisTokenQueryString;
        }
    }
}
