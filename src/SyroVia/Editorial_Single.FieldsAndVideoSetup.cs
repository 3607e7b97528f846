/*
 * Prepares the video part of an editorial article page, plus two small helpers, for this partial
 * page class. SetupVideoArticle and SetupVideoArticleShortcode both look for a video ad tag,
 * starting with the article and widening step by step to the website, and then hand the video and
 * the tag to a player. SetupVideoArticle also chooses between an iframe player and the script
 * player. When a group setting allows it, it also fills video structured data on metaTags. Both
 * methods read page state held elsewhere in the class, such as articleItem, website, groupSettings
 * and cacheSeconds, so they must run after that state is loaded.
 */
using System;
using System.Linq;
using Elsavel;
using Elsavel.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using SyroVia.Controls;

namespace SyroVia
{
    public partial class Editorial_Single : BasePage
    {

        public string buyNowClass = "";
        protected Helper h = new Helper();
        private Helper helper = new Helper();
        public string maxImagePreviewMatchValue = "1200x800";
        public bool showGoogleDiscoverRSS = false;
        public string googleDiscoverRssURL = "";
        /// <summary>
        /// Starts as a new ListingPage instance rather than null.
        /// </summary>
        public ListingPage salesListingPage = new ListingPage();


        protected string[] alpha = new string[] { "E", "F", "G", "H", "I", "J", "K", "L", "M", "N" };

        public string heroPhotoOverlayClass = "";
        public bool showVideoIframe = false;

        /// <summary>
        /// A null video, or one with id 0, only sets extraContentCSS to " video-not-found" (with a
        /// leading space) and shows no player. Any other video gets an ad tag, a player, a media
        /// file path and, when enabled, structured data.
        /// </summary>
        protected void SetupVideoArticle(Elsavel.Data.Video v)
        {
            if (v == null || v.id == 0)
            {
                extraContentCSS = " video-not-found";
            }
            else
            {
                extraContentCSS = "";

                var helper = new Helper();

                // Ad tag lookup falls back in this order: article, sub content type listing,
                // content type listing, then the magazine or portal homepage, then the website.
                // Each step runs only while no tag has been found. Each step replaces adVideoID
                // together with the URL, so both always come from the same owner. Every lookup
                // passes an expiry of now plus cacheSeconds.
                var adTag = helper.getAdTagUrl(AdTagsVideo.Category, articleItem.id, DateTime.Now.AddSeconds(cacheSeconds));
                int adVideoID = helper.getVideoAdTagID(AdTagsVideo.Category, articleItem.id, DateTime.Now.AddSeconds(cacheSeconds));

                if (!adTag.IsSet())
                {
                    adTag = helper.getAdTagUrl(AdTagsVideo.Category, articleSubContentTypeListingID, DateTime.Now.AddSeconds(cacheSeconds));
                    adVideoID = helper.getVideoAdTagID(AdTagsVideo.Category, articleSubContentTypeListingID, DateTime.Now.AddSeconds(cacheSeconds));
                }

                if (!adTag.IsSet())
                {
                    adTag = helper.getAdTagUrl(AdTagsVideo.Category, articleContentTypeListingID, DateTime.Now.AddSeconds(cacheSeconds));
                    adVideoID = helper.getVideoAdTagID(AdTagsVideo.Category, articleContentTypeListingID, DateTime.Now.AddSeconds(cacheSeconds));
                }

                // website_type is lower-cased before the compare, so "Magazine" matches too.
                // Websites of any other type skip the homepage step and go straight to the website
                // lookup.
                if (!adTag.IsSet() && website.website_type.ToLowerInvariant() == "magazine")
                {
                    adTag = helper.getAdTagUrl(AdTagsVideo.Category, website.magazine_homepage.id, DateTime.Now.AddSeconds(cacheSeconds));
                    adVideoID = helper.getVideoAdTagID(AdTagsVideo.Category, website.magazine_homepage.id, DateTime.Now.AddSeconds(cacheSeconds));
                }
                else if (!adTag.IsSet() && website.website_type.ToLowerInvariant() == "portal")
                {
                    adTag = helper.getAdTagUrl(AdTagsVideo.Category, website.portal_homepage.id, DateTime.Now.AddSeconds(cacheSeconds));
                    adVideoID = helper.getVideoAdTagID(AdTagsVideo.Category, website.portal_homepage.id, DateTime.Now.AddSeconds(cacheSeconds));
                }

                if (!adTag.IsSet())
                {
                    adTag = helper.getAdTagUrl(AdTagsVideo.Category, websiteID, DateTime.Now.AddSeconds(cacheSeconds));
                    adVideoID = helper.getVideoAdTagID(AdTagsVideo.Category, websiteID, DateTime.Now.AddSeconds(cacheSeconds));
                }

                // The hero photo is hidden whichever player is shown.
                hero_photo.Visible = false;

                if (showVideoIframe)
                {

                    VideoPlayerDivIframe.Visible = true;
                    // Uses a local loading image when the video has no hero image.
                    videoIframeImageURL = (v != null && v.hero_image_url != null) ? v.hero_image_url : "/img/BackgroundGradLoad.jpg";
                    // The iframe page gets the video id and the ad video id, not the ad tag URL.
                    // For example, id 42 and ad video id 7 give
                    // "/Video_iframeV9.aspx?vid=42&autoplay=true&ad-tag-video-id=7".
                    videoIframeURL = "/Video_iframeV9.aspx?vid={0}&autoplay=true&ad-tag-video-id={1}".Plug(v.id.ToString(),adVideoID);
                    
                }
                else
                {
                    // The script player gets the ad tag URL itself, along with the website's
                    // player and analytics settings.
                    VideoPlayerDiv.Visible = true;

                    VideoPlayerJSControl1.videoPlayer = website.vod_video_player;
                    VideoPlayerJSControl1.videoToPlay = v;
                    VideoPlayerJSControl1.mediaAnalyticsBeacon = website.akamai_media_anlaytics_beacon;
                    VideoPlayerJSControl1.mediaAnalyticsPlayerId = AkamaiPlayerIdValue.StoryRelated;
                    VideoPlayerJSControl1.videoAds = adTag;
                    VideoPlayerJSControl1.Visible = true;
                }

                string prefix = (v.mp4_url_no_flash ?? "").Replace("https://", "");
                string newmp4filepath = prefix.IndexOf("/") >= 0 ? prefix.Substring(prefix.IndexOf("/")) : "";
                videoMPfilepath = newmp4filepath;


                ((dynamic)Master).HasPlayer = true;

                // The setting key is matched case-insensitively by upper-casing both sides.
                // Structured data is filled only when the setting's value is exactly "on".
                var groupSetting = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "video-structured-data".ToUpper());

                if (groupSetting.IsSet() && groupSetting.Value == "on")
                {
                    metaTags.DisplayVideoStrucuredData = true;

                    if (v.duration_ != null && v.duration_ != "")
                    {
                        // The duration is written as an ISO 8601 period built from hours, minutes
                        // and seconds. For example, "3725" gives "PT1H2M5S". Values that parse to
                        // under one second, or fail to parse and fall back to 0, leave
                        // VideoDuration unset.
                        TimeSpan ThresholdDuration = TimeSpan.FromSeconds(1);
                        TimeSpan duration = TimeSpan.FromSeconds(Elsavel.ObjectExtensions.ToDouble(v.duration_, 0));

                        string _duration;
                        if (duration >= ThresholdDuration)
                        {
                            _duration = "PT{0}H{1}M{2}S".Plug(duration.Hours, duration.Minutes, duration.Seconds);

                            metaTags.VideoDuration = _duration;
                        }
                    }

                    // A caption URL is published only when captioning is enabled with flag 1, the
                    // URL is non-empty, and it contains ".vtt" after its first character.
                    if (v.enable_closed_captioning_ == 1 && v.closed_captioning_url != null && v.closed_captioning_url.Length > 0
                        && v.closed_captioning_url.IndexOf(".vtt") > 0)
                    {
                        metaTags.ClosedCaptionURL = v.closed_captioning_url;
                    }

                    // Falls back to the meta description when the CMS description is null or empty.
                    metaTags.VideoDescription = !string.IsNullOrEmpty(v.cms_description) ? v.cms_description : v.meta_description;
                    metaTags.VideoName = v.cms_name;
                    metaTags.VideoThumbnailURL = v.thumbnail_image_url;
                    metaTags.VideoCreateDate = v.createdate.ToString();
                    metaTags.VideoContentUrl = v.mp4_url_no_flash;
                }
            }
        }

        /// <summary>
        /// Uses the same ad tag fallback as SetupVideoArticle but without an ad video id, and
        /// always uses the script player. It leaves hero_photo, videoMPfilepath and metaTags
        /// untouched.
        /// </summary>
        public void SetupVideoArticleShortcode(Elsavel.Data.Video v)
        {
            if (v == null || v.id == 0)
            {
                extraContentCSS = " video-not-found";
            }
            else
            {
                extraContentCSS = "";

                var helper = new Elsavel.Helper();

                var adTag = helper.getAdTagUrl(AdTagsVideo.Category, articleItem.id, DateTime.Now.AddSeconds(cacheSeconds));

                if (!adTag.IsSet())
                    adTag = helper.getAdTagUrl(AdTagsVideo.Category, articleSubContentTypeListingID, DateTime.Now.AddSeconds(cacheSeconds));

                if (!adTag.IsSet())
                    adTag = helper.getAdTagUrl(AdTagsVideo.Category, articleContentTypeListingID, DateTime.Now.AddSeconds(cacheSeconds));

                if (!adTag.IsSet() && website.website_type.ToLowerInvariant() == "magazine")
                    adTag = helper.getAdTagUrl(AdTagsVideo.Category, website.magazine_homepage.id, DateTime.Now.AddSeconds(cacheSeconds));
                else if (!adTag.IsSet() && website.website_type.ToLowerInvariant() == "portal")
                    adTag = helper.getAdTagUrl(AdTagsVideo.Category, website.portal_homepage.id, DateTime.Now.AddSeconds(cacheSeconds));

                if (!adTag.IsSet())
                    adTag = helper.getAdTagUrl(AdTagsVideo.Category, websiteID, DateTime.Now.AddSeconds(cacheSeconds));

                VideoPlayerJSControl1.videoPlayer = website.vod_video_player;
                VideoPlayerJSControl1.videoToPlay = v;
                VideoPlayerJSControl1.mediaAnalyticsBeacon = website.akamai_media_anlaytics_beacon;
                VideoPlayerJSControl1.mediaAnalyticsPlayerId = AkamaiPlayerIdValue.StoryRelated;
                VideoPlayerJSControl1.videoAds = adTag;
                VideoPlayerJSControl1.Visible = true;

                ((dynamic)Master).HasPlayer = true;
            }
        }

        /// <summary>
        /// Returns the position of the given 1-based occurrence of match in s, or -1 when there are
        /// fewer occurrences or occurence is below 1. Each search starts one past the previous hit.
        /// For example, s "a/b/c" with "/" finds 1 and then 3, so occurence 2 returns 3.
        /// </summary>
        protected static int IndexOfOccurence(string s, string match, int occurence)
        {
            int i = 1;
            int index = 0;

            while (i <= occurence && (index = s.IndexOf(match, index + 1)) != -1)
            {
                if (i == occurence)
                    return index;

                i++;
            }
            return -1;
        }

        /// <summary>
        /// Runs only when the content type is present and has no listing_page of its own. It then
        /// looks up the related ListingPage, with the long cache expiry, and copies that page's id,
        /// headline and URL into the Latest fields.
        /// </summary>
        protected void SetLatestFromItems(ArticleContentType _LatestACT)
        {
            if (_LatestACT != null && _LatestACT.listing_page.NotSet())
            {
                var _homepage = db.GetRelatedCached(ListingPage.Category, _LatestACT.id, DateTime.Now.AddSeconds(cacheSecondsLong), -1).ToListingPage();

                if (_homepage != null)
                {
                    LatestListingID = _homepage.id;
                    LatestListingName = _homepage.display_name_headline;
                    // Produces "/listing/{cleaned friendly url}/{id}", so listing id 15 ends in
                    // "/15".
                    LatestListingURL = "/listing/{0}/{1}".Plug(helper.CleanUpFriendlyURL(_homepage.friendly_url, _homepage.link_headline), _homepage.id);
                }
            }

        }
  
    }
}
