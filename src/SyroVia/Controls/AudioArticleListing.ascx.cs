/*
 * Renders a list of audio articles as one HTML string and fills the see-more area below it, on
 * first load only. OnLoad walks AudioArticleList and skips entries that have no podcast URL. It
 * picks one of two markup templates by the host website's type, "magazine" or "portal"; any other
 * type adds no items. The assembled markup goes into AudioArticlesListLiteral, and SeeMoreHtml
 * gets either a load-more button or a link to the full audio listing, depending on list size, site
 * type and showSeeMore. Exceptions are logged and not rethrown, so a failure here does not stop
 * the page.
 */
namespace SyroVia.Controls
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Web;
    using System.Web.UI.WebControls;

    using Elsavel;
    using Elsavel.Data;

    using SyroVia.Web;

    using log4net;

    public class AudioArticleListing : BaseUserControl
	{
		protected Panel AudioArticlePanel;

		protected Literal AudioArticlesListLiteral;

		protected Literal SeeMoreHtml;

		#region Properties

		
		public ListingPage listingPage { get; set; }

		public List<AudioArticle> AudioArticleList { get; set; }

		#endregion

        public string divclass { get; set; }

        public string playertoggle { get; set; }
        /// <summary>
        /// Only consulted when the magazine load-more case does not apply: true gives an in-place
        /// "See More Audio Articles" button, false a link to the fixed audio listing page.
        /// </summary>
        public bool showSeeMore { get; set; }

		#region events

		protected override void OnLoad(EventArgs e)
		{
			try
			{
				base.OnLoad(e);
				var page = this.BasePage;

				// Marks the response as publicly cacheable for 4800 seconds (80 minutes);
				// SetValidUntilExpires(true) makes the output cache ignore client requests to
				// revalidate before that time.
				Response.Cache.SetExpires(DateTime.Now.AddSeconds(4800));
				Response.Cache.SetCacheability(HttpCacheability.Public);
				Response.Cache.SetValidUntilExpires(true);

				if (!IsPostBack)
				{
					// A null or empty list hides the whole panel; the else branch further down
					// does the same, so either path leaves nothing visible.
					if (AudioArticleList == null || AudioArticleList.Count == 0)
					{
						AudioArticlePanel.Visible = false;

					}
					var i = 0;
					if (AudioArticleList != null && AudioArticleList.Count > 0)
					{
						var podcast = "";

						foreach (var aitem in AudioArticleList)
						{
							// Entries with a null podcast URL produce no markup, but they still
							// count toward AudioArticleList.Count in the see-more test below.
							if (aitem.audio_article.podcast_url != null)
							{
                                var padding = "";
                                if (i == 0)
                                {
                                    padding = " no-padding-top";

                                }

								// The site type is lowercased before comparing, so "Magazine" and
								// "MAGAZINE" both select this template.
								if (page.website.website_type.ToLowerInvariant() == "magazine")
								{
									// The placeholders map in order to: the article id (used in
									// the element id and as the player target), the HTML-encoded
									// headline, the subheadline, a genre paragraph or empty text
									// when the genre id is 0, the podcast URL, the HTML-encoded
									// teaser, the article link, and the source site's headline or
									// "here" when that site's id is 0.
									podcast += @"<div class='podcast-item audio row' id='audio-{0}'>
                        <div class='col-xs-12 col-sm-10 player-control'>
                            <div class='toggle-play' style='display: none;'><a href='#'><span class='icon-pause'></span></a></div>
                            {3}
                            <h3>{1}</h3>
                            <p>{2}</p>
                            <div class='meta-data'>{5}</div>
                            <a href='#' onclick='clickHandler(event)' class='cta1 listen-now1' data-audio-src='{4}' data-audio-title='{1}' data-audio-target='audio-{0}'><span class='icon-microphone'></span>Listen Now</a>
                        </div>
                        <div class='col-xs-12 col-sm-2 right'>
                            <!--<a href='#'><span class='icon-download'></span></a> -->
                            <a href='#' data-tooltip=''><span class='icon-info'></span></a>
                            <a href='#' title='Share' class='addthis_button' data-url='{6}' 
                                data-title='{1}' data-media=''><span class='icon-export'></span></a>
                        </div>
                        <div class='col-xs-12 player-container' style='display: inline;'>
                            <div class='player'></div>                           
                        </div>
                        <h5>Read this article on <a href='{6}' target='_blank'>{7}</a></h5>
                    </div><!-- .podcast-item --><!-- .AudioArticle-item -->"
										.Plug(aitem.audio_article.id.ToString(),
										HttpUtility.HtmlEncode(aitem.audio_article.link_headline),
										aitem.audio_article.subheadline,
										aitem.genre.id == 0 ? "" : "<p>{0}</p>".Plug(aitem.genre.page_title),
									   aitem.audio_article.podcast_url,
									   System.Web.HttpUtility.HtmlEncode(aitem.audio_article.podcast_teaser), aitem.article_link, aitem.website.id == 0 ? "here" : aitem.website.display_name_headline, padding);



								}
								// Portal items use a flatter template that adds the genre display
								// name as {8} at the top and always carries the no-padding-top
								// class.
								if (page.website.website_type.ToLowerInvariant() == "portal")
								{


									podcast +=
									 @"
                                    <div class='podcast-item audio no-padding-top' id='audio-{0}'>
                                        <p>{8}</p>
                                        <h3>{1}</h3>
                                        <p>{2}</p>
                                        <div class='meta-data'>{5}</div>

                                        <div class='audio-player-container'>
                                            <a href='#' onclick='clickHandler(event)' class='cta1 listen-now1  listen-now-cta' data-audio-src='{4}' data-audio-title='{1}' data-audio-target='audio-{0}'><span class='icon-microphone'></span>Listen Now</a>
                                            <div class='player-container' style='display: inline;'>
                                                <div class='player'></div>                           
                                            </div>
                                        </div>

                                        <h5>Read this article on <a href='{6}' target='_blank' >{7}</a></h5>
                                    </div>"
									.Plug(aitem.audio_article.id.ToString(),
										HttpUtility.HtmlEncode(aitem.audio_article.link_headline),
										aitem.audio_article.subheadline,
										aitem.genre.id == 0 ? "" : "<p>{0}</p>".Plug(aitem.genre.page_title),
									   aitem.audio_article.podcast_url,
									   System.Web.HttpUtility.HtmlEncode(aitem.audio_article.podcast_teaser), aitem.article_link, aitem.website.id == 0 ? "here" : aitem.website.display_name_headline,
									   aitem.genre != null ? aitem.genre.display_name_headline : "");




								}

							}

						}
						AudioArticlesListLiteral.Text = podcast;

						// Example: 9 items on a magazine site give the load-more button; 8 items,
						// or any count on a portal site, fall through to the showSeeMore choice.
						if (AudioArticleList.Count > 8 && page.website.website_type.ToLowerInvariant() == "magazine")
						{
							SeeMoreHtml.Text = "<div class='load-more center padding-top margin-top'><a href='#' class='btn' data-load-to='audio-AudioArticles' data-request-from='net-see-more-AudioArticle-audio.html'>See More <span class='icon-refresh'></span></a></div>";
						}
						else 
						{

							var seeMoreMarkup = "";
                            if (showSeeMore)
							    seeMoreMarkup = "<div class='load-more center padding-top margin-top'><a href='#' class='btn full-gray' data-load-to='audio-AudioArticles' data-request-from='net-see-more-AudioArticle-audio.html'>See More Audio Articles</a></div>";
                            else
                                seeMoreMarkup = "<div class='center padding-top margin-top'><a href='/listing/audio-articles/369726' class='btn full-gray'>See All Audio Articles</a></div>";

							SeeMoreHtml.Text = seeMoreMarkup;



						}
						// This is set true whenever the list is non-empty, even if no item had a
						// podcast URL and the list literal is empty.
						SeeMoreHtml.Visible = true;
					}
					else
					{
						AudioArticlePanel.Visible = false;
					}
				}
			}
			catch (Exception ex)
			{
				// The exception is logged and not rethrown, so the rest of the page continues to
				// render.
				log.Exception(ex, ex.Message);
			}
		}


		#endregion

	}
}
