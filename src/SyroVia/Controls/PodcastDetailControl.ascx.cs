/*
 * Renders the episode list of one podcast listing page. Episodes come from the listing's RSS feed
 * when it has a feed_url, or otherwise from podcastList as set by the parent. OnLoad first takes
 * the website's single VOD video player, then binds the episodes. The repeater's ItemCreated
 * handler turns each episode into a block of player HTML and stores it in playerdata. Audio
 * episodes use one of two templates, depending on whether the site is a portal. Video episodes
 * link to an iframe page that carries the player id. More than eight episodes adds a static See
 * More button.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Elsavel.Data;

namespace SyroVia.Controls
{  
    public class PodcastDetailControl : BaseUserControl
    {
        /// <summary>
        /// Inserted into the generated HTML as given, with no HTML encoding.
        /// </summary>
        public string podcastTitle;
        public string podcastImage;

        protected Panel PodcastPanel;
        protected Repeater PodcastEpisodeRepeater;
        protected Literal SeeMoreHtml;

        public ListingPage listingPage { get; set; }
        public List<PodCast> podcastList { get; set; }
        /// <summary>
        /// Overwritten for every repeater item, so at any moment it holds the markup of the most
        /// recently created episode.
        /// </summary>
        public string playerdata { get; set; }
        /// <summary>
        /// Assigned in OnLoad before DataBind. The video branch of the item handler reads its id.
        /// </summary>
        public VideoPlayer videoPlayer { get; set; }

        public Video podcastVideo { get; set; }
        public string divclass { get; set; }
        public string playertoggle { get; set; }
        /// <summary>
        /// Called for each item while DataBind runs in OnLoad, which is when e.Item.DataItem holds
        /// the episode. media_type is compared in lowercase, so "Audio" and "AUDIO" both count as
        /// audio. Any type other than audio or video leaves playerdata unchanged from the previous
        /// item.
        /// </summary>
        protected void PodcastEpisodeRepeater_ItemCreated(object sender, RepeaterItemEventArgs e)
        {
            PodCast podcast = (PodCast)e.Item.DataItem;

            if (podcast.media_type.ToLowerInvariant() == "audio")
            {
                // Audio episodes without a media_url produce no markup, and playerdata keeps its
                // previous value.
                if (podcast.media_url != null)
                {
                    // The website is found through the repeater's page and not through
                    // this.BasePage; both lead to the same page.
                    Website website = ((BasePage)((Control)sender).Page).website;
                    // Portal template. Placeholders: {0} episode id, {1} podcast title, {3}
                    // numbered headline, {4} media URL for the in-page audio player, {5} teaser
                    // (used twice).
                    string divFormat =
                                    @"
                                    <div class=""podcast-item audio no-padding-top"" id=""audio-{0}"">
                                        <p>{1}</p>
                                        <h3>{3}</h3>
                                        <p>{5}</p>
                                        <div class=""meta-data"">{5}</div>

                                        <div class=""audio-player-container"">
                                            <a href=""#"" onclick=""clickHandler(event)"" class=""cta1 listen-now1  listen-now-cta"" data-audio-src=""{4}"" data-audio-title=""{1}"" 
                                                data-audio-target=""audio-{0}""><span class=""icon-microphone""></span>Listen Now</a>
                                            <div class=""player-container"" style=""display: inline;"">
                                                <div class=""player""></div>                           
                                            </div>
                                        </div>

                                    </div>";

                    // Default template for non-portal sites. It plays audio through an iframe
                    // page, with {9} being the media URL after URL-encoding and then
                    // HTML-encoding. {2} headline, {6} page URL and {7} hero image appear only
                    // inside the HTML comment.
                    string divFormatToday = @"<div class='podcast-item video row' id='video-{0}'>
                                    <div class='col-xs-12 col-sm-10 player-control'>
                                        <p>{1}</p>
                                        <h3>{3}</h3>
                                        <p>{5}</p>
                                        <a href='#' class='cta watch-now' data-video-src='/audio_iframeV9.aspx?audioSrc={9}' data-video-target='video-{0}'><span class='icon-play'></span>Listen Now</a>
                                    </div>
                                    <div class='col-xs-12 col-sm-2 right'>
                                        <!-- <a href='#' data-tooltip='{5}'><span class='icon-info'></span></a>
                                        <a href='#' title='Share' class='addthis_button' data-url='{6}' data-title='{2}' data-description='{5}' data-media='{7}'><span class='icon-export'></span></a> -->
                                    </div>
                                    <div class='col-xs-12 player-container' style='display: none;'>
                                        <div class='player audio'></div>
                                    </div>
                                </div><!-- .podcast-item -->";

                    // Only portal sites switch to the inline audio-player template; all other
                    // website types keep the iframe template.
                    if (website.website_type.ToLowerInvariant() == "portal")
                    {
                        divFormatToday = divFormat;
                    }

                    // Decoding first and then encoding stops double-escaping. For example, "Tom
                    // &amp; Jerry" decodes to "Tom & Jerry" and encodes back to "Tom &amp; Jerry",
                    // not "Tom &amp;amp; Jerry".
                    string audioHeadline = HttpUtility.HtmlEncode(HttpUtility.HtmlDecode(podcast.display_name_headline));

                    // Argument order must match the template placeholders {0}–{9}. The numbered
                    // headline becomes "#12 <span class='divider'>|</span> Pilot" for episode 12,
                    // or just "Pilot" when episode_number is 0.
                    playerdata = Elsavel.StringExtensions.Plug(divFormatToday, new object[] { HttpUtility.HtmlEncode(podcast.id), podcastTitle, audioHeadline,
                        podcast.episode_number == 0 ? audioHeadline : Elsavel.StringExtensions.Plug("#{0} <span class='divider'>|</span> {1}", new object[] { podcast.episode_number, audioHeadline }),
                        HttpUtility.HtmlEncode(podcast.media_url), HttpUtility.HtmlEncode(podcast.teaser), HttpUtility.HtmlEncode(Request.Url.AbsoluteUri), HttpUtility.HtmlEncode(podcast.hero_image_url), podcast.cms_description,
                        HttpUtility.HtmlEncode(HttpUtility.UrlEncode(podcast.media_url)) });
                }
            }

            // Checked separately from the audio branch, so each item matches at most one of the
            // two.
            if (podcast.media_type.ToLowerInvariant() == "video")
            {

                // video iframe url
                string podcastVideoURLTemp = Elsavel.StringExtensions.Plug("/Video_iframeV9.aspx?url={1}&title={2}&podcast=true&video-player-id={0}",
                    new object[] { videoPlayer.id, HttpUtility.UrlEncode(podcast.media_url), HttpUtility.UrlEncode(podcast.cms_name) });

                // The same decode-then-encode step as for audio, so an already-escaped headline is
                // not escaped again.
                string videoHeadline = HttpUtility.HtmlEncode(HttpUtility.HtmlDecode(podcast.display_name_headline));


                // Placeholders used: {1} episode id, {2} podcast title, {3} numbered headline, {5}
                // page URL, {6} teaser, {7} headline, {8} hero image, {9} iframe URL.
                playerdata =

                Elsavel.StringExtensions.Plug(@"
                                <div class='podcast-item video row' id='video-{1}'>
                                    <div class='col-xs-12 col-sm-10 player-control'>
                                        <p>{2}</p>
                                        <h3>{3}</h3>
                                        <p>{6}</p>
                                        <a href='#' class='cta watch-now' data-video-src='{9}' data-video-target='video-{1}'><span class='icon-play'></span>Watch Now</a>
                                    </div>
                                    <div class='col-xs-12 col-sm-2 right'>
                                        <a href='#' data-tooltip='{6}'><span class='icon-info'></span></a>
                                        <a href='#' title='Share' class='addthis_button' data-url='{5}' data-title='{7}' data-description='{6}' data-media='{8}'><span class='icon-export'></span></a>
                                    </div>
                                    <div class='col-xs-12 player-container' style='display: none;'>
                                        <div class='player'></div>
                                    </div>
                                </div><!-- .podcast-item -->
                                ", new object[] {
                HttpUtility.HtmlEncode(podcast.media_url),
                HttpUtility.HtmlEncode(podcast.id),
                podcastTitle,
                podcast.episode_number == 0 ? videoHeadline : Elsavel.StringExtensions.Plug("#{0} <span class='divider'>|</span> {1}", new object[] { podcast.episode_number, videoHeadline }),
                HttpUtility.HtmlEncode(podcast.friendly_url),
                HttpUtility.HtmlEncode(Request.Url.AbsoluteUri),
                HttpUtility.HtmlEncode(podcast.teaser),
                videoHeadline,
                HttpUtility.HtmlEncode(podcast.hero_image_url),
                HttpUtility.HtmlEncode(podcastVideoURLTemp) });


            }
        }

        protected override void OnLoad(EventArgs e)
        {
            // Setup and binding happen only on the first request; a postback runs none of this,
            // not even base.OnLoad.
            if (!this.Page.IsPostBack)
            {
                try
                {
                    base.OnLoad(e);
                    BasePage basePage = this.BasePage;

                    //Excute your code here
                    Response.Cache.SetExpires(DateTime.Now.AddSeconds(4800));
                    Response.Cache.SetCacheability(HttpCacheability.Public);
                    Response.Cache.SetValidUntilExpires(true);

                    // VIDEO PLAYER SETUP
                    // Get the VOD video player by website
                    // each website has 1 player
                    videoPlayer = basePage.website.vod_video_player;

                    // first we need to check if this listing page has a feed
                    if (listingPage.feed_url != null && listingPage.feed_url != "")
                    {
                        // A non-empty feed_url replaces whatever podcastList the parent passed in.
                        // A null or empty feed_url keeps the parent's list.
                        SyroVia.Web.PodCastController pc = new SyroVia.Web.PodCastController();
                        podcastList = pc.GetFromRssFeed(listingPage.feed_url);
                    }
                    // A null or empty list, whether from the feed or the parent, hides the whole
                    // panel.
                    if (podcastList != null && podcastList.Count > 0)
                    {
                        PodcastEpisodeRepeater.DataSource = podcastList;
                        PodcastEpisodeRepeater.DataBind();

                        // the pods can't paginate the blogs seem to be able to...
                        if (podcastList.Count > 8)
                        {
                            string html = "<div class='load-more center padding-top margin-top'><a href='#' class='btn' data-load-to='audio-podcasts' data-request-from='net-see-more-podcast-audio.html'>See More <span class='icon-refresh'></span></a></div>";
                            SeeMoreHtml.Text = html;
                        }
                    }
                    else
                    {
                        PodcastPanel.Visible = false;
                    }

                }
                catch (Exception ex)
                {
                    // Errors are logged and swallowed, leaving the panel at its markup default.
                    this.log.Exception(ex, ex.Message);
                }
            }
        }

    }
}
