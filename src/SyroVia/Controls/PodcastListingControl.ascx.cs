/*
 * Builds a podcast episode listing as one HTML string. Each episode in podcastList becomes a row
 * with a lazy-loaded thumbnail, its headline, a tag, and a link to /show/{show_name}/podcasts/{id}
 * whose icon and label depend on whether the media type is audio. OnLoad writes the whole string
 * into a literal. A null list shows the not-found panel instead. A repeater item handler sets the
 * shared actionButton and icon fields by the same audio-or-not rule.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Elsavel.Data;

namespace SyroVia.Controls
{  
    public class PodcastListingControl : BaseUserControl
    {
        protected Panel PodcastListingPanel;
        protected Literal PodcastListHtml;
        protected Panel panel_not_found;

        /// <summary>
        /// Stored for the markup and the parent; nothing in this class reads it.
        /// </summary>
        public AdControl leaderboard_mid_adControl { get; set; }
        public string personalityName;
        public string actionButton;

        public List<PodCast> podcastList { get; set; }
        /// <summary>
        /// Set by the parent; OnLoad does not read it.
        /// </summary>
        public ListingPage pocastListingPage { get; set; }
        public string icon;
        public string show_name { get; set; }
        public string podcastListingTitle;
        public string podcastAbout;

        /// <summary>
        /// Overwrites the shared fields for each item, so their values always belong to the item
        /// most recently bound. Any media type other than audio counts as video.
        /// </summary>
        protected void PodcastRepeater_ItemDataBound( object sender, RepeaterItemEventArgs e )
        {
            PodCast podcast = (PodCast)e.Item.DataItem;

            if (podcast.media_type.ToLowerInvariant().Equals("audio"))
            {
                actionButton = "Listen Now";
                icon = "icon-microphone";
            }
            else
            {
                actionButton = "Watch Now";
                icon = "icon-play";
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);
                BasePage basePage = this.BasePage;

                //Excute your code here
                Response.Cache.SetExpires(DateTime.Now.AddSeconds(4800));
                Response.Cache.SetCacheability(HttpCacheability.Public);
                Response.Cache.SetValidUntilExpires(true);

                // Only null counts as missing. An empty list keeps the listing panel visible with
                // empty HTML.
                if (podcastList == null)
                {
                    PodcastListingPanel.Visible = false;
                    this.panel_not_found.Visible = true;
                }
                else
                {
                    string html = "";
                    foreach(var podcast in podcastList)
                    {
                        // The comparison is done in lowercase, so "Audio" also counts as audio.
                        bool isAudio = podcast.media_type.ToLowerInvariant().Equals("audio");
                        // Placeholders used: {0} thumbnail, {1} headline, {3} media URL shown as
                        // the tag text, {4} show_name and {5} episode id in the link, and {6}/{7}
                        // icon class and label. For example, show "abc" and episode 10 link to
                        // /show/abc/podcasts/10.
                        html += Elsavel.StringExtensions.Plug(@"<div class='is-episode is-podcast row'>
                            <a href='#' class='overlay'></a>
                            <div class='col-xs-12 col-sm-4 col-md-4 col-lg-4 media lazy' src='' data-src='{0}' style='background-position: 50% 10%;'></div>
                            <div class='col-xs-12 col-sm-8 col-md-8 col-lg-8 content'>
                                <h4>{1}</h4>
                                <a class='tag'>{3}</a>
                                <p><a href='/show/{4}/podcasts/{5}' class='cta' title=''><span class='{6}'></span> {7}</a></p>
                            </div>
                        </div>", new object[] {
                        podcast.thumbnail_image_url,
                        podcast.link_headline,
                        podcast.media_type,
                        podcast.media_url,
                        show_name,
                        podcast.id,
                        isAudio ? "icon-microphone" : "icon-play",
                        isAudio ? "Listen Now" : "Watch Now" });
                    }
                    // The whole listing goes into the literal as raw HTML; values are inserted
                    // without HTML encoding.
                    PodcastListHtml.Text = html;
                }



            }
            catch (Exception ex)
            {
                // Logged and swallowed, so the listing simply stays empty on error.
                this.log.Exception(ex, ex.Message);
            }
        }
    }
}
