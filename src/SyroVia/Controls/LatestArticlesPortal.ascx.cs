/*
 * Sets up a latest-articles block and formats each article row it lists. OnLoad hands
 * ArticleListingData to the child ArticleListingLatestControl, or hides that control when there
 * are no articles, and turns off ShowSeeMore when no genre is set. ArticlesRepeater_ItemDataBound
 * fills per-row literals with a sponsor box or byline, a media icon and a content-type tag link,
 * querying related podcasts and listing pages through db for every row. FormatByline and
 * FormatEditorialLink wrap Helper calls that produce byline and article URL text.
 */
namespace SyroVia.Controls
{
	using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Web;
    using System.Web.Caching;
    using System.Web.UI;
    using System.Web.UI.WebControls;

    using Elsavel;
    using Elsavel.Data;

    using SyroVia.Web;

    using log4net;

    public class LatestArticlesPortal : BaseUserControl
	{
		public BasePage thisPage;

        protected ArticleListingControl ArticleListingLatestControl;

        /// <summary>
        /// The articles list.
        /// </summary>
        public List<ArticleListing> ArticleListingData { get; set; }
        public int StoryID_To_Use { get; set; }

        public string genreName { get; set; }
        /// <summary>
        /// These public fields default to true; OnLoad can turn ShowSeeMore off but never turns it
        /// back on.
        /// </summary>
        public bool ShowSeeMore = true;
        public bool ShowHeader = true;

        public int genreID { get; set; }

        public ListingPage listingPage { get; set; }

        protected override void OnLoad(EventArgs e)
		{
			try
			{
				base.OnLoad(e);

                thisPage = this.BasePage;

                // Uses the same 4800-second public output caching as the audio listing control.
                Response.Cache.SetExpires(DateTime.Now.AddSeconds(4800));
                Response.Cache.SetCacheability(HttpCacheability.Public);
                Response.Cache.SetValidUntilExpires(true);
                // With genreID 0 the see-more option is turned off, whatever value the caller set.
                if (genreID == 0)
                {
                    ShowSeeMore = false;
                }
                if (ArticleListingData.Safe().Any())
                {
                    ArticleListingLatestControl.ArticleListingData = ArticleListingData;
                    ArticleListingLatestControl.Visible = true;
                }
                else
                {
                    ArticleListingLatestControl.Visible = false;
                }
            }
			catch (Exception ex)
			{
				log.Exception(ex, ex.Message);
				// Unlike the audio listing, errors here are logged and then rethrown, so they
				// reach the page.
				throw ex;
			}
		}

        public string bylinetext { get; set; }

        protected void ArticlesRepeater_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {

            // Each row's DataItem must be an ArticleListing, or the cast throws. The row template
            // must also contain Literals with the IDs used below, because FindControl results are
            // cast and used without null checks.
            var ritem = (ArticleListing)e.Item.DataItem;

            if (ritem.sponsor_id > 0)
            {

                // When hide_sponsor_text is 1, the label is dropped and only the sponsor name
                // shows; sponsored rows get no byline.
                var sponsorText = "Sponsored By";
                ((Literal)e.Item.FindControl("SponsorTeaserText")).Text =
                  "<div class='is-sponsored'>{1}<br /><strong>{0}</strong></div>".Plug(@ritem.sponsor_name, ritem.hide_sponsor_text == 1 ? "" : sponsorText);

            }
            else
            {
                ((Literal)e.Item.FindControl("SponsorBylineText")).Text = "<p class='by-line'>" + FormatByline(ritem) + "</p>";
            }

            if (ritem.video_id > 0)
            {
                ((Literal)e.Item.FindControl("isVideo")).Text = "<span class=\"icon-play\"></span>";
            }
            // Runs one query per row for up to 20 related podcasts; if any exist, the volume icon
            // replaces the play icon, so audio takes precedence over video.
            var podcasts = db.GetRelated(PodCast.Category, ritem.id, 20).ToPodCasts();
            if (podcasts != null && podcasts.Count > 0)
            {
                ((Literal)e.Item.FindControl("isVideo")).Text = "<span class=\"icon-volume\"></span>";
            }

            //set up the tag
            if (this.BasePage.website.article_content_types.Safe().Any())
            {
                var myhelper = new Helper();
                if (ritem.article_content_type > 0)
                {
                    // The tag is built only when the article's content type id matches one of the
                    // site's configured content types and that type has a related listing page.
                    var articlecontenttype = this.BasePage.website.article_content_types
                        .Find(r => r.id == ritem.article_content_type);

                    if (articlecontenttype != null)
                    {
                        articlecontenttype.listing_page = db.GetRelated(ListingPage.Category, articlecontenttype.id, -1).ToListingPage();

                        if (articlecontenttype.listing_page != null)
                        {

                            var friendlyLink = myhelper.GenerateListingFriendlyURL(articlecontenttype.listing_page);
                            var linkheadline = articlecontenttype.listing_page.link_headline;

                            // A matching sub content type that has its own listing page overrides
                            // both the link and its text; otherwise the parent type's values stay.
                            if (ritem.article_sub_content_type > 0)
                            {
                                var subcontenttype = this.BasePage.website.article_sub_content_types.Find(
                                    r => r.id == ritem.article_sub_content_type);

                                if (subcontenttype != null)
                                {
                                    subcontenttype.listing_page = db.GetRelated(ListingPage.Category, subcontenttype.id, -1).ToListingPage();
                                    if(subcontenttype.listing_page !=null){
                                        linkheadline = subcontenttype.listing_page.link_headline;
                                        friendlyLink = myhelper.GenerateListingFriendlyURL(subcontenttype.listing_page);
                                    }
                                }
                            }
                            ((Literal)e.Item.FindControl("ContentTypeLink")).Text = "<a href='{0}' class='tag btn'>{1}</a>".Plug(friendlyLink, linkheadline);

                        }
                    }
                }
            }
        }

        /// <summary>
        /// The format editorial link.
        /// </summary>
        /// <param name="a">
        /// The article listing.
        /// </param>
        /// <returns>
        /// The <see cref="string"/>.
        /// </returns>
        protected static string FormatEditorialLink(ArticleListing a)
		{
			// Creates a fresh Helper on each call; the URL comes entirely from
			// GenerateEditorialFriendlyURL.
			var myhelper = new Helper();
			return myhelper.GenerateEditorialFriendlyURL(a);
		}

        /// <summary>
        /// The format byline.
        /// </summary>
        /// <param name="a">
        /// The article listing.
        /// </param>
        /// <returns>
        /// The <see cref="string"/>.
        /// </returns>
        protected static string FormatByline(ArticleListing a)
        {
            // The byline and posted-date text come from Helper.SetUpBylineAndPostedDate; the
            // data-bound handler wraps the result in a by-line paragraph.
            var myhelper = new Helper();
            return myhelper.SetUpBylineAndPostedDate(a);
        }

    }
}
