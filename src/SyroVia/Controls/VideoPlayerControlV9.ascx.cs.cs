/*
 * Holds data for a version-nine video player control: on each load it copies an optional
 * websiteType query-string value into websiteType and sets a fallback message when no video was
 * assigned.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using SyroVia;
using Elsavel;
using Elsavel.Data;
using System.Web;
using log4net;
using SyroVia.Web;

namespace SyroVia.Controls
{
    public partial class VideoPlayerControlV9 : BaseUserControl
    {
        public int videoId { get; set; }
        public Video videoToPlay { get; set; }
        public VideoPlayer videoPlayer { get; set; }
        public string videoTitle { get; set; }
        public string videoTeaser { get; set; }
        public string message;
        public string websiteType { get; set; }
        public string MediaSource;

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                if (Request.QueryString["websiteType"] != null)
                {
                    websiteType = Request.QueryString["websiteType"].ToString();
                }

                // videoToPlay must be assigned by the host before load; otherwise message carries
                // the no-videos text.
                if (this.videoToPlay == null)
                {
                    message = "No videos are currently found";
                }
                
            }
            catch (Exception ex)
            {
                log.Exception(ex, ex.Message);
                throw ex;
            }
        }
    }

}
