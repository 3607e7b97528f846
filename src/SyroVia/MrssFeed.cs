using System;
using System.Web;
using System.Collections.Generic;
using System.Configuration;
using Elsavel.Data;
using Elsavel.Akamai.TokenAuth;
using Elsavel;

namespace SyroVia
{
    /// <summary>
    /// Represents an MRSS media element.
    /// </summary>
    public class MrssFeed
    {
        protected string httpDownloadFolder;
        protected ITokenGenerator tokenGenerator;

        /// <summary>
        /// Information needed for the video player plugins.
        /// </summary>
        public AdTagsVideo VideoAd;
        public string Title;
        public string Description;
        public string Producers;
        public string ShowName;
        public string Category;
        public string HdsUrl;
        public string HlsUrl;
        public string Mp4Url;
        public string PreSlateUrl;
        public string PostSlateUrl;
        public string ErrorSlateUrl;
        public string OffSlateUrl;
        public string ClosedCaptioningUrl;
        public string PosterImageUrl;
        public DateTime PublishDate;
        public DateTime FirstAirDate;
        public int ID;
        public int Width;
        public int Height;
        public int Duration;
        public int ProducerID;
        public int ShowID;
        public int GenreID;
        public int ViewerUserId;
        public int ViewerSubscriptionTypeId;
        public bool EnableTokenAuth;
        public bool EnableClosedCaptioning;
        public bool isLive;

        /// <summary>
        /// Prepares an instance of the MRSS feed.
        /// </summary>
        /// <param name="player">A video player.</param>
        /// <param name="video">A video.</param>
        public MrssFeed(VideoPlayer player, Elsavel.Data.Video video)
        {
            httpDownloadFolder = "http://videoimages.media.example";
            // The window passed to the token generator is 59. Its unit is defined by
            // TokenGenerator.
            var window = 59L;
            tokenGenerator = new TokenGenerator(window);
            var akamaiVideoPlaybackDomain = ConfigurationManager.AppSettings["AkamaiVideoPlaybackDomain"];
            var akamaiCaptionDomain = ConfigurationManager.AppSettings["AkamaiCaptionDomain"];
            var akamaiMP4Domain = ConfigurationManager.AppSettings["AkamaiMp4Domain"];
            Title = HttpUtility.HtmlEncode(video.display_name_headline);
            // The text is HTML-encoded first and line breaks are replaced afterwards, so the
            // inserted <br /> tags are not escaped.
            Description = HttpUtility.HtmlEncode(video.teaser).Replace("\r\n", "<br />");
            PosterImageUrl = video.hero_image_url;
            PublishDate = video.startpublishdate;
            FirstAirDate = video.first_air_date;
            if (!string.IsNullOrEmpty(video.hds_url_flash) && video.hds_url_flash.Contains("http://"))
            {
                HdsUrl = video.hds_url_flash;
            }
            else
            {
                HdsUrl = string.IsNullOrEmpty(video.hds_url_flash) ? "" : akamaiVideoPlaybackDomain + video.hds_url_flash;
            }
            if (!string.IsNullOrEmpty(video.hls_url_apple) && video.hls_url_apple.Contains("http://"))
            {
                HlsUrl = video.hls_url_apple;
            }
            else
            {
                HlsUrl = string.IsNullOrEmpty(video.hls_url_apple) ? "" : akamaiVideoPlaybackDomain + video.hls_url_apple;
            }
            if (!string.IsNullOrEmpty(video.mp4_url_no_flash) && video.mp4_url_no_flash.Contains("http://"))
            {
                Mp4Url = video.mp4_url_no_flash;
            }
            else
            {
                // MP4 paths use their own domain setting rather than the playback domain.
                Mp4Url = string.IsNullOrEmpty(video.mp4_url_no_flash) ? "" : akamaiMP4Domain + video.mp4_url_no_flash;
            }
            Duration = video.duration_.ToInt(0);
            Width = player.width;
            Height = player.height;
            EnableTokenAuth = player.enable_token_auth.ToBoolean(false);
            EnableClosedCaptioning = player.enable_closed_captioning.ToBoolean(false);
            isLive = false;
            // This database instance is never read.
            var db = new Database(null, null);
            Category = "Video_Category_Not_Set";
            ID = video.id;
            if (EnableClosedCaptioning)
            {
                // The caption domain is prefixed whenever captioning is on, even if the caption
                // path is empty or null.
                ClosedCaptioningUrl = akamaiCaptionDomain + video.closed_captioning_url;
            }
            VideoAd = setVideoAd(player, video);
        }

        /// <summary>
        /// Sets the information needed for the video player plugins.
        /// </summary>
        /// <param name="player">A video player.</param>
        /// <param name="video">A video</param>
        /// <returns>An AdTagsVideo object containing values needed for the video player plugins.</returns>
        private AdTagsVideo setVideoAd(VideoPlayer player, Elsavel.Data.Video video = null)
        {
            return new AdTagsVideo();
        }

        /// <summary>
        /// Determines whether the video player type is live or not.
        /// </summary>
        /// <param name="playerType"></param>
        /// <returns></returns>
        private bool isPlayerLive(string playerType)
        {
            bool retval = false;
            // Compares against "LIVE" without regard to case. A null playerType throws.
            if (playerType.ToUpper() == "LIVE") retval = true;

            return retval;
        }

        /// <summary>
        /// Gets the date the video was published in a specific format.
        /// </summary>
        public string PublishDateFormatted
        {
            get
            {
                // Dates in year 1900 or earlier, including DateTime.MinValue, are replaced by 1
                // January 2015.
                if (PublishDate.Year > 1900)
                    return formatPublishDate(PublishDate);
                else
                    return formatPublishDate(new DateTime(2015, 1, 1));
            }
        }

        /// <summary>
        /// Formats a date with a 24-hour time and the UTC offset that applies to it.
        /// </summary>
        private static string formatPublishDate(DateTime date)
        {
            TimeSpan offset = date.Kind == DateTimeKind.Utc ? TimeSpan.Zero : TimeZoneInfo.Local.GetUtcOffset(date);
            string sign = offset < TimeSpan.Zero ? "-" : "+";
            return date.ToString("ddd, dd MMM yyyy HH:mm ") + sign + offset.Duration().ToString("hhmm");
        }

        #region Video
        /// <summary>
        /// Gets the HDS video plackback URL including the token.
        /// </summary>
        public string HdsUrlWithToken
        { 
            get
            {
                // An empty URL still gets the query appended, producing just "?hdnts=..." on its
                // own.
                return HdsUrl + tokenQueryString;
            }
        }

        /// <summary>
        /// Gets the HLS video plackback URL including the token.
        /// </summary>
        public string HlsUrlWithToken
        { 
            get
            {
                return HlsUrl + tokenQueryString;
            }
        }

        /// <summary>
        /// Gets the MP4 video plackback URL including the token.
        /// </summary>
        public string Mp4UrlWithToken
        { 
            get
            {
                return Mp4Url + tokenQueryString;
            }
        }
        #endregion

        #region tokenQueryString
        string _tokenQueryString;

        /// <summary>
        /// Gets token parameters for the video URLs.
        /// </summary>
        private string tokenQueryString
        {

            get
            {
                // The token is generated once per instance, so the HDS, HLS and MP4 URLs all share
                // the same token.
                if ( _tokenQueryString == null) _tokenQueryString = generateTokenQueryString();
                return _tokenQueryString;
            }
            
        }

        /// <summary>
        /// Generates the token for the video URLs.
        /// </summary>
        /// <returns>The video URLs with token.</returns>
        private string generateTokenQueryString()
        {
            string token = tokenGenerator.GenerateToken();
            return "?hdnts=" + token;
        }
        #endregion

        #region  Url parsing method

        /// <summary>
        /// Removes any characters after "?" from a string.
        /// </summary>
        /// <param name="videoUrl">The string to parse.</param>
        /// <returns>A string with the substring after "?" removed, if "?" was found.</returns>
        protected string parseFileNameFromVideoUrl(string videoUrl)
        {
            
            int queryStart = videoUrl.IndexOf('?');
            if( queryStart > -1 ) 
                //throw away query part
                videoUrl = videoUrl.Remove(queryStart);
            
                    //get file name from full url
            List<int> startIndexes = videoUrl.IndexesOf('/');
            // Takes the second-to-last slash, so the file name is the next-to-last path segment.
            // Fewer than two slashes throws.
            int    beginFileNameIndex = startIndexes[startIndexes.Count - 2];

            string rawFileName = videoUrl.Substring(beginFileNameIndex + 1);
            
            //trim off formatting
            int endFileNameIndex;
            string formattedFileName;
            // A segment with no comma gives -1 here, and the Substring call that follows throws.
            endFileNameIndex = rawFileName.IndexOf(',');
            formattedFileName = rawFileName.Substring(0, endFileNameIndex);
            // A single trailing underscore left before the comma is dropped.
            if (formattedFileName.EndsWith("_")) formattedFileName = formattedFileName.Substring(0, formattedFileName.Length - 1);
            return formattedFileName;
        }
        #endregion
    }
}
