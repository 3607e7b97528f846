/*
 * Renders a list of recommended articles. On first load only, OnLoad sets public output caching,
 * fills in defaults for CSSNote and GAEventLocation, and binds ArticleListingData to the repeater,
 * but only when the site type is "magazine". ArticlesRepeater_ItemDataBound then fills each row:
 * headline, sponsor block, grid width, thumbnail, an optional ad unit at one chosen row, video
 * flag, photo alt text, a content-type pill link and an end-of-list marker. OnLoad adds one to
 * SubContentCount before binding, and that raised value picks the ad slot inside the item handler.
 * The static Format methods each wrap a call on a new Helper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Elsavel.Data;
using Elsavel;
using System.Data.SqlClient;
using SyroVia.Web;

namespace SyroVia.Controls
{
    public partial class ArticleListingRecommendedControl : BaseUserControl
    {

        /// <summary>
        /// Shared by every item bind of this control instance, and used only for the
        /// missing-thumbnail check.
        /// </summary>
        protected Helper helper = new Helper();


        public int ShowTeaser { get; set; }
        public int ShowPolar { get; set; }
        public int PolarPosition { get; set; }
        public int ShowPill { get; set; }
        public int SubContentCount { get; set; }
        /// <summary>
        /// Inserted as an attribute on the standard ad div (the {0} slot), so by default that ad
        /// container starts hidden.
        /// </summary>
        public string PolarStyle = "style='display:none;'";
        public string teaser;

        public List<ArticleListing> ArticleListingData { get; set; }
        public int StoryID_To_Use { get; set; }
        public string CSSNote { get; set; }
        public string GAEventLocation;
        public ListingPage thisListingPage { get; set; }
        public ListDetails thisListDetails { get; set; }
        public int ListingPageCurrentPageNumber { get; set; }
        public int ListingPageTake { get; set; }

        public int ListPageNumber { get; set; }
        public int length { get; set; }
        public string ListingSectionName { get; set; }
        private ListingPageService lps = new ListingPageService();
        public bool ShowAdPlacementst;
        protected override void OnLoad(EventArgs e)
        {
            //do not do this on postback
            if (!IsPostBack)
            {

                base.OnLoad(e);


                BasePage thisPage = this.BasePage;
                // Output is cacheable publicly for 4800 seconds (80 minutes);
                // SetValidUntilExpires(true) makes the ASP.NET output cache ignore client
                // Cache-Control headers that would otherwise invalidate it early.
                Response.Cache.SetExpires(DateTime.Now.AddSeconds(4800));
                Response.Cache.SetCacheability(HttpCacheability.Public);
                Response.Cache.SetValidUntilExpires(true);

                //basic defaults
                if (string.IsNullOrEmpty(CSSNote)) { CSSNote = "feat-img-sm"; }

				if (string.IsNullOrEmpty(GAEventLocation)) { GAEventLocation = "not-set"; }

				// With no listing data the repeater is hidden. With data but a site type other
				// than "magazine", nothing is bound and visibility is left as it was.
				if (ArticleListingData.Safe().Any())
				{

					if (thisPage.website.website_type.ToLowerInvariant() == "magazine")
					{
						// The increment must come before DataBind, because the ad-slot switch in
						// ArticlesRepeater_ItemDataBound reads SubContentCount. For example, an
						// unset value of 0 becomes 1 and selects adpos_rightB, while a value of -1
						// becomes 0 and selects the native unit.
						SubContentCount += 1; // add prior to databinding
						ArticleListingRepeater.DataSource = ArticleListingData;
                        ArticleListingRepeater.DataBind();
                        ArticleListingRepeater.Visible = true;
					}
				}
				else
				{
                    ArticleListingRepeater.Visible = false;
                }
            }
        }


        protected void ArticlesRepeater_ItemDataBound(object sender, System.Web.UI.WebControls.RepeaterItemEventArgs e)
        {

            //get the article and bind to controls
            var ritem = (ArticleListing)e.Item.DataItem;

			((Literal)e.Item.FindControl("LinkHeadline")).Text = ritem.link_headline.ToNonSpecialCharacters();


			// A positive sponsor_id shows the sponsor name. When hide_sponsor_text is 1, the
			// "Sponsored By" label is blanked but the name is still shown.
			if (ritem.sponsor_id > 0)
			{
				string sponsoredByText = "Sponsored By";
				((Literal)e.Item.FindControl("SponsorTeaserText")).Text = string.Format("<div class='is-sponsored'>{1}<br /><strong>{0}</strong></div>", ritem.sponsor_name, (ritem.hide_sponsor_text==1? "" : sponsoredByText));
			}
			else
			{
				((Literal)e.Item.FindControl("SponsorTeaserText")).Text = "";
			}

            // The first three rows (ItemIndex 0 to 2) get col-md-4, which is three per row at
            // medium width. Later rows get col-md-3, four per row. The thumbnail call is the same
            // in both branches.
            if (e.Item.ItemIndex < 3)
            {
                ((Literal)e.Item.FindControl("gridClass")).Text = "grid-item col-xs-12 col-sm-6 col-md-4";
                ((Literal)e.Item.FindControl("ThumbnailLiteral")).Text = helper.MissingThumbnailCheck(ritem);
            }
            else
            {
                ((Literal)e.Item.FindControl("gridClass")).Text = "grid-item col-xs-12 col-sm-6 col-md-3";
                ((Literal)e.Item.FindControl("ThumbnailLiteral")).Text = helper.MissingThumbnailCheck(ritem);
            }

            //get the polar ad unit if we selected to show ads
            if (ShowPolar == 1 && PolarPosition > 0 )
            {
                //adjust by minus 1 - zero base on index
                if (e.Item.ItemIndex + 1 == PolarPosition)
                {
                    //set the initial sub content pos
                    string initialPos = "";
                    // SubContentCount values 0 to 13 map to "native" and then adpos_rightB to
                    // adpos_rightN. Any other value, including negatives or 14 and above, falls to
                    // adpos_rightA. The chosen name becomes the div id passed to
                    // googletag.display.
                    switch (SubContentCount)
                    {
                        case 0: initialPos = "native"; break;
                        case 1: initialPos = "adpos_rightB"; break;
                        case 2: initialPos = "adpos_rightC"; break;
                        case 3: initialPos = "adpos_rightD"; break;
                        case 4: initialPos = "adpos_rightE"; break;
                        case 5: initialPos = "adpos_rightF"; break;
                        case 6: initialPos = "adpos_rightG"; break;
                        case 7: initialPos = "adpos_rightH"; break;
                        case 8: initialPos = "adpos_rightI"; break;
                        case 9: initialPos = "adpos_rightJ"; break;
                        case 10: initialPos = "adpos_rightK"; break;
                        case 11: initialPos = "adpos_rightL"; break;
                        case 12: initialPos = "adpos_rightM"; break;
                        case 13: initialPos = "adpos_rightN"; break;
                        default: initialPos = "adpos_rightA"; break;
                    }

                    ((Literal)e.Item.FindControl("PolarAdUnit")).Visible = true;
                    string plugit = "";

                    // native rendering differences
                    if (initialPos == "native")
                    {
                        // The native unit uses the fixed div id 'native' and stays hidden. It
                        // carries none of the sidebar wrapper or the "Advertisement" label.
                        plugit = @"<div id='native' style='display:none;'>
                        <script>
                        googletag.cmd.push(function() {googletag.display('native');});
                        </script>
                        </div>";
                    }
                    else
                    {
                        // standard display ad
                        plugit = string.Format(@"<div class='grid-item is-sidebar last-xs first-sm'>
            <div class='is-fixed'>
            <div class='ad-label'>Advertisement</div>
            <div id='{1}' {0}>
                        <script>
                        googletag.cmd.push(function() ", PolarStyle, initialPos);
                        // This is appended outside string.Format because the JavaScript function
                        // body's braces would otherwise need escaping as {{ and }} in the format
                        // string.
                        plugit += "{ googletag.display('" + initialPos + "'); });";
                        plugit += @"
                        </script>
                        </div></div></div>";
                    }

                    //finally, render
                    ((Literal)e.Item.FindControl("PolarAdUnit")).Text = plugit;
                }
            }

            // Rows without a video leave the isVideo literal at its template value.
            if (ritem.video_id > 0)
            {
                ((Literal)e.Item.FindControl("isVideo")).Text = " video";
            }
            ((Literal)e.Item.FindControl("CssNote")).Text = CSSNote;

            PhotoController gpc = new PhotoController();
            Photo relatedPhoto = new Photo();
            string AltText = "";

            //get the photo for alt text
            var result = gpc.GetRelated(Photo.Category, ritem.id, 0, 1, Photo.ObjectSubType.Article);
            if (result != null && result.Count > 0)
            {
                relatedPhoto = result[0];
                AltText = gpc.GetPhotoAltText(relatedPhoto.id);
            }
            ((Literal)e.Item.FindControl("AltTextLiteral")).Text = AltText;



            bool IsChannelListing = false;
            bool CreateListingURL = false;
            ListingPage thisListingPageData = new ListingPage();
            Helper thisHelper = new Helper();

            // The sub content type is tried first, and only when both the sub type and the content
            // type ids are positive. Its listing page is fetched from db.GetRelated and stored on
            // the matched type object before it is used.
            if (ritem.article_sub_content_type > 0)
            {
                if ((BasePage.website.article_sub_content_types.Safe()).Any())
                {
                    if (ritem.article_content_type > 0)
                    {
                        ArticleSubContentType thisArticleContentType = BasePage.website.article_sub_content_types.Find(r => r.id == ritem.article_sub_content_type);
                        if (thisArticleContentType != null)
                        {
                            thisArticleContentType.listing_page = db.GetRelated(ListingPage.Category, thisArticleContentType.id, -1).ToListingPage();

                            if (thisArticleContentType.listing_page != null)
                            {
                                thisListingPageData = thisArticleContentType.listing_page;
                                IsChannelListing = true;
                            }
                        }

                    }
                }
            }


            // This fallback runs only when the sub-type path left the listing page with id 0. It
            // repeats the same fetch using the article's main content type.
            if (thisListingPageData.id == 0)
            {



                if ((BasePage.website.article_content_types.Safe()).Any())
                {
                    if (ritem.article_content_type > 0)
                    {
                        ArticleContentType thisArticleContentType = BasePage.website.article_content_types.Find(r => r.id == ritem.article_content_type);
                        if (thisArticleContentType != null)
                        {
                            thisArticleContentType.listing_page = db.GetRelated(ListingPage.Category, thisArticleContentType.id, -1).ToListingPage();

                            if (thisArticleContentType.listing_page != null)
                            {
                                thisListingPageData = thisArticleContentType.listing_page;
                                IsChannelListing = true;
                            }
                        }
                    }
                }
            }

            // The pill is shown only when ShowPill is 1 and the host-supplied thisListingPage has
            // at least one sub content type. A null thisListingPage or list counts as 0. The link
            // is built from the per-article listing page resolved above.
            int subContentCount = thisListingPage == null ? 0 : thisListingPage.subcontenttypes_list == null ? 0 : thisListingPage.subcontenttypes_list.Count;
            if (subContentCount > 0 && ShowPill == 1 )
            {
                string channelListingURL = thisHelper.GenerateListingFriendlyURL(thisListingPageData);
                ((Literal)e.Item.FindControl("ContentTypeLink")).Text = string.Format("<a href='{0}' class='tag btn'>{1}</a>", channelListingURL, thisListingPageData.link_headline);
            }

            // The page number is treated as zero-based. With page 2, take 10 and ItemIndex 4,
            // rowNumber is 2*10+4+1 = 25. If total_row_count is 25, this row is the last one
            // overall.
            int thisOffset = ListingPageCurrentPageNumber * ListingPageTake;
            int rowNumber = thisOffset + e.Item.ItemIndex + 1;
            bool isLastItem = false;

            if (rowNumber == ritem.total_row_count)
            {
                isLastItem = true;
            }


            if (isLastItem)
            {
                // The null check lets templates without an endrequest literal skip the marker.
                // Otherwise the literal injects an id attribute into that row's markup.
                if ((Literal)e.Item.FindControl("endrequest") != null) ((Literal)e.Item.FindControl("endrequest")).Text = " id=\"endrequest\"";
            }



        }

        protected static string FormatEditorialLink(ArticleListing a)
        {
            Helper helper = new Helper();
            return helper.GenerateEditorialFriendlyURL(a);
        }

        protected static string FormatByline(ArticleListing a)
        {
            Helper helper = new Helper();
            return helper.SetUpBylineAndPostedDate(a);
        }

        public static string TruncateTeaser(ArticleListing a)
        {
            Helper helper = new Helper();
            return helper.TruncateTeaser(a);
        }


    }
}
