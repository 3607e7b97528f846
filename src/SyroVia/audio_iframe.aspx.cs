/*
 * Prepares the audio iframe page during Page_Init by choosing a website and reading its media
 * analytics beacon into mediaAnalyticsBeacon.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Configuration;

using Elsavel.Data;
using Elsavel;

namespace SyroVia
{
    public class audio_iframe : System.Web.UI.Page
    {
        public int video_id { get; set; }
        public Video videoItem { get; set; }
        public int VideoPlayerID { get; set; }
        public int VideoAdTagID { get; set; }
        public bool AutoPlay { get; set; }
        public ILog log;
        public Database db = new Database();
        public string message;
        public int cacheSeconds = 300;
        public string mediaAnalyticsBeacon;
        public int websiteID;
        public VideoPlayer VideoPlayer;
        #region Page Load

        protected void Page_Init(object sender, EventArgs e)
        {
            // A wid that converts to 0 falls back to the configured WebsiteId.
            websiteID = (Request.QueryString["wid"]).ToInt(0);
            if (websiteID == 0) websiteID = System.Configuration.ConfigurationManager.AppSettings["WebsiteId"].ToInt(0);
            Database db = new Database();
            // The website record is read through the cache with an expiry cacheSeconds (300) from
            // now.
            Website _website = db.GetCached(websiteID, DateTime.Now.AddSeconds(cacheSeconds)).ToWebsite();
            mediaAnalyticsBeacon = _website.akamai_media_anlaytics_beacon;
        }
        #endregion
    }
}
