/*
 * Prepares the values a live video player script needs for one live stream. When LiveStreamToPlay
 * is set, load shows the player panel, reads the website id from the WebsiteId app setting and
 * loads that website to get its Google UA id. It also builds MediaSource, a JavaScript source
 * array listing the HDS, HLS and MP4 urls that pass their checks, in that order. Without a stream
 * it sets a not-found message instead.
 */
using Newtonsoft.Json.Linq;
using SyroVia.Web;
using System;
using System.Configuration;
using System.Web.UI.WebControls;
using Elsavel.Data;

namespace SyroVia.Controls
{
    public partial class LivePlayerJSControlV9 : BaseUserControl
    {
        public LiveStream LiveStreamToPlay { get; set; }
        public VideoPlayer VideoPlayer { get; set; }
        public int LiveStreamId;
        public int websiteID;
        public string offlineSlate;
        public string mediaAnalyticsBeacon;
        public string videoAds;
        public string message;
        public string MediaSource;
        public string GoogleUA;
        public string pageView;

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);
                BasePage thisPage = BasePage;
                if (LiveStreamToPlay != null)
                {                   
                    LivePlayerJSPanel.Visible = true;

                    // ToInt is given 0 as its fallback, and only the first website returned by
                    // GetFull is used.
                    websiteID = Elsavel.ObjectExtensions.ToInt(ConfigurationManager.AppSettings["WebsiteId"], 0);
                    SyroVia.Web.WebsiteController websiteController = new WebsiteController();
                    Website website = websiteController.GetFull(websiteID)[0];

                    GoogleUA = website.google_ua;

                    string m3u8 = "";
                    string f4m = "";
                    string mp4 = "";

                    // IndexOf needs the extension after position 0, so a URL that begins with
                    // ".f4m" is not accepted, and a null URL is skipped.
                    if (LiveStreamToPlay.HdsUrl != null && LiveStreamToPlay.HdsUrl.IndexOf(".f4m") > 0)
                    {
                        f4m = String.IsNullOrEmpty(LiveStreamToPlay.HdsUrl) ? "" : LiveStreamToPlay.HdsUrl;
                    }

                    if (LiveStreamToPlay.HlsUrl != null && LiveStreamToPlay.HlsUrl.IndexOf(".m3u8") > 0)
                    {
                        m3u8 = String.IsNullOrEmpty(LiveStreamToPlay.HlsUrl) ? "" : LiveStreamToPlay.HlsUrl;
                    }

                    if (LiveStreamToPlay.Mp4UrlUrl != null && LiveStreamToPlay.Mp4UrlUrl.IndexOf(".mp4") > 0)
                    {
                        mp4 = String.IsNullOrEmpty(LiveStreamToPlay.Mp4UrlUrl) ? "" : LiveStreamToPlay.Mp4UrlUrl;
                    }

                    // Each entry is an object with src and type, and an inline block comment
                    // labels the format in the emitted script.
                    MediaSource = "source: [";
                    if (!String.IsNullOrEmpty(f4m))
                    {
                        MediaSource += "{";
                        MediaSource += String.Format("    src: \"{0}\", /*HdsUrl_Flash f4m*/", f4m);
                        MediaSource += "    type: \"video/f4m\"";
                        MediaSource += "}";
                        // A comma is added only when a later format has a url.
                        if (!String.IsNullOrEmpty(m3u8) || !String.IsNullOrEmpty(mp4))
                        {
                            MediaSource += ",";
                        }
                    }

                    if (!String.IsNullOrEmpty(m3u8))
                    {
                        MediaSource += "{";
                        MediaSource += String.Format("    src: \"{0}\", /*HlsUrl_Apple m3u8*/", m3u8);
                        MediaSource += "    type: \"application/x-mpegURL\"";
                        MediaSource += "}";
                        if (!String.IsNullOrEmpty(mp4))
                        {
                            MediaSource += ",";
                        }
                    }

                    // The mp4 entry also needs https somewhere in its url. With only HLS and an
                    // https MP4 present, the result is source: [{...m3u8...},{...mp4...}].
                    if (!String.IsNullOrEmpty(mp4) && mp4.Contains("https"))
                    {
                        MediaSource += "{";
                        MediaSource += String.Format("    src: \"{0}\", /*video/mp4*/ ", mp4);
                        MediaSource += "    type: \"video/mp4\"";
                        MediaSource += "}";
                    }
                    MediaSource += "]";
                }
                else
                {
                    // message is set only on this path, and MediaSource stays null.
                    message = "No videos are currently found";
                }

            }
            catch (Exception ex)
            {
                log.Exception(ex, ex.Message);
                throw ex;
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
