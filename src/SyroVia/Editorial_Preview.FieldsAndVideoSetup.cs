/*
 * Handles video playback, video ad tags and video structured data for an editorial article, along
 * with a substring search helper and the latest-listing link. Both video setup methods choose an
 * ad tag by going from the most specific owner to the least: the article, its sub content type
 * listing, its content type listing, the magazine or portal homepage depending on the website
 * type, and finally the website. SetupVideoArticle also chooses between an iframe player and the
 * script player and fills the meta tags. SetupVideoArticleShortcode only configures the script
 * player. Both read articleItem, the content type listing IDs, website and cacheSeconds, so these
 * must be set before either is called.
 */
using System;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using Newtonsoft.Json;
using Elsavel;
using Elsavel.Data;
using Newtonsoft.Json.Linq;

namespace SyroVia
{
    public partial class Editorial_Preview : BasePage
    {
        public string buyNowClass = "";
        protected Elsavel.Helper h = new Helper();
        private Elsavel.Helper helper = new Elsavel.Helper();
        public string heroPhotoOverlayClass = "";
        public string maxImagePreviewMatchValue = "1200x800";
        public bool showGoogleDiscoverRSS = false;
        public bool showVideoIframe = false;
        public string googleDiscoverRssURL = "";
        public Elsavel.Data.ListingPage salesListingPage = new Elsavel.Data.ListingPage();
        protected string[] alpha = new string[] { "E", "F", "G", "H", "I", "J", "K", "L", "M", "N" };

        /// <summary>
        /// A null video, or one with ID 0, only sets extraContentCSS to video-not-found; nothing
        /// else on the page is changed.
        /// </summary>
        protected void SetupVideoArticle(Elsavel.Data.Video v)
        {
            if (v == null || v.id == 0)
            {
                // See if 404 layout have option to show the video or not, 
                // hide the video tag , for cleaner layout, to avoid mic style issue in responsive mode
                this.extraContentCSS = " video-not-found";
            }
            else
            {
                this.extraContentCSS = "";
                Helper hh = new Helper();
                // Editorial Page Override Site Payout
                // If on SitePayout and Article Override Site payout, need to be sure the article loads up the
                // same payout as the Site has
                // Takes Precedent over following Site Payouts
                string adUrl = hh.getAdTagUrl(AdTagsVideo.Category, this.articleItem.id, DateTime.Now.AddSeconds(cacheSeconds));
                // adID is looked up with the same key as adUrl and reassigned together with it at
                // each fallback step. The ID passed to the iframe therefore belongs to the level
                // whose URL was found, or to the website level when no level has one.
                int adID = hh.getVideoAdTagID(AdTagsVideo.Category, this.articleItem.id, DateTime.Now.AddSeconds(cacheSeconds));
                if (!adUrl.IsSet())
                {
                    // ArticleSubContentTypeID
                    adUrl = hh.getAdTagUrl(AdTagsVideo.Category, this.articleSubContentTypeListingID, DateTime.Now.AddSeconds(cacheSeconds));
                    adID = hh.getVideoAdTagID(AdTagsVideo.Category, this.articleSubContentTypeListingID, DateTime.Now.AddSeconds(cacheSeconds));
                }
                if (!adUrl.IsSet())
                {
                    // ArticleContentTypeID
                    adUrl = hh.getAdTagUrl(AdTagsVideo.Category, this.articleContentTypeListingID, DateTime.Now.AddSeconds(cacheSeconds));
                    adID = hh.getVideoAdTagID(AdTagsVideo.Category, this.articleContentTypeListingID, DateTime.Now.AddSeconds(cacheSeconds));
                }
                // At most one homepage lookup runs: magazine sites use the magazine homepage ID,
                // portal sites use the portal homepage ID, and any other type goes straight to the
                // website ID.
                if (!adUrl.IsSet() && this.website.website_type.ToLowerInvariant() == "magazine")
                {
                    adUrl = hh.getAdTagUrl(AdTagsVideo.Category, this.website.magazine_homepage.id, DateTime.Now.AddSeconds(cacheSeconds));
                    adID = hh.getVideoAdTagID(AdTagsVideo.Category, this.website.magazine_homepage.id, DateTime.Now.AddSeconds(cacheSeconds));
                }
                else if (!adUrl.IsSet() && this.website.website_type.ToLowerInvariant() == "portal")
                {
                    adUrl = hh.getAdTagUrl(AdTagsVideo.Category, this.website.portal_homepage.id, DateTime.Now.AddSeconds(cacheSeconds));
                    adID = hh.getVideoAdTagID(AdTagsVideo.Category, this.website.portal_homepage.id, DateTime.Now.AddSeconds(cacheSeconds));
                }
                if (!adUrl.IsSet())
                {
                    adUrl = hh.getAdTagUrl(AdTagsVideo.Category, this.websiteID, DateTime.Now.AddSeconds(cacheSeconds));
                    adID = hh.getVideoAdTagID(AdTagsVideo.Category, this.websiteID, DateTime.Now.AddSeconds(cacheSeconds));
                }

                // Hide the image if the iframe is on
                this.hero_photo.Visible = false;

                if (showVideoIframe == true)
                {
                    this.VideoPlayerDivIframe.Visible = true;
                    // The iframe page receives only the video ID and the ad tag ID in its query;
                    // adUrl is not used on this path.
                    videoIframeImageURL = (v != null && v.hero_image_url != null) ? v.hero_image_url : "/img/BackgroundGradLoad.jpg";
                    videoIframeURL = "/Video_iframeV9.aspx?vid={0}&autoplay=true&ad-tag-video-id={1}".Plug(v.id.ToString(), adID);
                }
                else
                {
                    this.VideoPlayerDiv.Visible = true;
                    this.VideoPlayerJSControl1.videoPlayer = this.website.vod_video_player;
                    this.VideoPlayerJSControl1.videoToPlay = v;
                    this.VideoPlayerJSControl1.mediaAnalyticsBeacon = this.website.akamai_media_anlaytics_beacon;
                    this.VideoPlayerJSControl1.mediaAnalyticsPlayerId = SyroVia.Controls.AkamaiPlayerIdValue.StoryRelated;
                    this.VideoPlayerJSControl1.videoAds = adUrl;
                    this.VideoPlayerJSControl1.Visible = true;
                }

                Master.HasPlayer = true;

                // The setting key is compared without regard to case by upper-casing both sides,
                // and structured data is emitted only when the value is exactly on.
                GroupSetting g = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "video-structured-data".ToUpper());
                if (g.IsSet() && g.Value == "on")
                {
                    metaTags.DisplayVideoStrucuredData = true;
                    if ((v.duration_ != null) && (v.duration_ != ""))
                    {
                        TimeSpan timeMIN = TimeSpan.FromSeconds(1);
                        TimeSpan timeSpent = TimeSpan.FromSeconds(v.duration_.ToDouble());
                        // Durations under one second are skipped. Example: a duration of 3725
                        // becomes 1 hour, 2 minutes and 5 seconds, written as PT1H2M5S.
                        if (timeSpent >= timeMIN)
                        {
                            metaTags.VideoDuration = "PT{0}H{1}M{2}S".Plug(timeSpent.Hours, timeSpent.Minutes, timeSpent.Seconds);
                        }
                    }

                    // A caption URL is used only when captioning is flagged as 1 and .vtt appears
                    // somewhere after the URL's first character.
                    if (v.enable_closed_captioning_ == 1 && v.closed_captioning_url != null && v.closed_captioning_url.Length > 0 && v.closed_captioning_url.IndexOf(".vtt") > 0)
                    {
                        metaTags.ClosedCaptionURL = v.closed_captioning_url;
                    }
                    // The CMS description is preferred, with the meta description used when it is
                    // null or empty.
                    metaTags.VideoDescription = !string.IsNullOrEmpty(v.cms_description) ? v.cms_description : v.meta_description;
                    metaTags.VideoName = v.cms_name;
                    metaTags.VideoThumbnailURL = v.thumbnail_image_url;
                    metaTags.VideoCreateDate = v.createdate.ToString();
                    metaTags.VideoContentUrl = v.mp4_url_no_flash;
                }

            }
        }

        // Shoat code doesnt need the hide player
        public void SetupVideoArticleShortcode(Elsavel.Data.Video v)
        {
            if (v == null || v.id == 0)
            {
                // See if 404 layout have option to show the video or not, 
                // hide the video tag , for cleaner layout, to avoid mic style issue in responsive mode
                this.extraContentCSS = " video-not-found";
            }
            else
            {
                // Unlike SetupVideoArticle, this method looks up no ad tag ID, leaves the hero
                // photo and the player divs as they are, sets no meta tags and always configures
                // the script player.
                this.extraContentCSS = "";
                Helper hh = new Helper();
                // Editorial Page Override Site Payout
                // If on SitePayout and Article Override Site payout, need to be sure the article loads up the
                // same payout as the Site has
                // Takes Precedent over following Site Payouts
                string adUrl = hh.getAdTagUrl(AdTagsVideo.Category, this.articleItem.id, DateTime.Now.AddSeconds(cacheSeconds));

                if (!adUrl.IsSet())
                    // ArticleSubContentTypeID
                    adUrl = hh.getAdTagUrl(AdTagsVideo.Category, this.articleSubContentTypeListingID, DateTime.Now.AddSeconds(cacheSeconds));
                if (!adUrl.IsSet())
                    // ArticleContentTypeID
                    adUrl = hh.getAdTagUrl(AdTagsVideo.Category, this.articleContentTypeListingID, DateTime.Now.AddSeconds(cacheSeconds));
                if (!adUrl.IsSet() && this.website.website_type.ToLowerInvariant() == "magazine")
                    adUrl = hh.getAdTagUrl(AdTagsVideo.Category, this.website.magazine_homepage.id, DateTime.Now.AddSeconds(cacheSeconds));
                else if (!adUrl.IsSet() && this.website.website_type.ToLowerInvariant() == "portal")
                    adUrl = hh.getAdTagUrl(AdTagsVideo.Category, this.website.portal_homepage.id, DateTime.Now.AddSeconds(cacheSeconds));
                if (!adUrl.IsSet())
                    adUrl = hh.getAdTagUrl(AdTagsVideo.Category, this.websiteID, DateTime.Now.AddSeconds(cacheSeconds));

                this.VideoPlayerJSControl1.videoPlayer = this.website.vod_video_player;
                this.VideoPlayerJSControl1.videoToPlay = v;
                this.VideoPlayerJSControl1.mediaAnalyticsBeacon = this.website.akamai_media_anlaytics_beacon;
                this.VideoPlayerJSControl1.mediaAnalyticsPlayerId = SyroVia.Controls.AkamaiPlayerIdValue.StoryRelated;
                this.VideoPlayerJSControl1.videoAds = adUrl;
                this.VideoPlayerJSControl1.Visible = true;

                Master.HasPlayer = true;
            }
        }

        /// <summary>
        /// Returns the position of the given occurrence of match in s, counting from 1, or -1 when
        /// there are fewer matches or occurence is below 1. The search starts at position 1, so a
        /// match at position 0 is not counted. Example: s "a,b,c", match ",", occurence 2 finds 1,
        /// then 3, and returns 3.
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

        protected void SetLatestFromItems(Elsavel.Data.ArticleContentType _LatestACT)
        {
            // Runs only when the content type has no listing page of its own; the related listing
            // page is then fetched through the long cache and becomes the latest listing.
            if (_LatestACT != null && _LatestACT.listing_page.NotSet())
            {
                Elsavel.Data.ListingPage LatestListing = db.GetRelatedCached(Elsavel.Data.ListingPage.Category, _LatestACT.id, DateTime.Now.AddSeconds(cacheSecondsLong)).ToListingPage();
                if (LatestListing != null)
                {
                    LatestListingID = LatestListing.id;
                    LatestListingName = LatestListing.display_name_headline;
                    // Example: a cleaned slug of news-today and ID 42 give /listing/news-today/42;
                    // the slug comes from CleanUpFriendlyURL applied to the friendly URL and the
                    // headline.
                    LatestListingURL = "/listing/{0}/{1}".Plug(helper.CleanUpFriendlyURL(LatestListing.friendly_url, LatestListing.link_headline), LatestListing.id);
                }
            }
        }
    }
}
