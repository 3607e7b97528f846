/*
 * Renders a latest-articles block for a list of article content types. OnLoad binds
 * ContentType_List to the repeater, and the item handler turns each type's first five listings
 * into HTML that it stores in that type's cms_description. The first listing becomes a large
 * featured card and the rest become smaller mini-story links. A See All link to the type's listing
 * page is added when one can be found. thisPage is set in OnLoad before DataBind because the
 * handler runs during binding and reads the page's long cache lifetime.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Elsavel;
using Elsavel.Data;

namespace SyroVia.Controls
{
    public partial class LatestArticlesByContentType : BaseUserControl
    {
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);

                thisPage = BasePage;

                // 4800 seconds is 80 minutes. SetValidUntilExpires(true) makes the output cache
                // ignore client cache-invalidation headers until then.
                Response.Cache.SetExpires(DateTime.Now.AddSeconds(4800));
                Response.Cache.SetCacheability(HttpCacheability.Public);
                Response.Cache.SetValidUntilExpires(true);

                // Binds only when the list has items, so an empty list leaves the repeater
                // unbound.
                if (ContentType_List.Safe().Any())
                {
                    LatestByGenreRepeater.DataSource = ContentType_List;
                    LatestByGenreRepeater.DataBind();
                }
            }
            catch (Exception ex)
            {
                log.Exception(ex, ex.Message);
                throw ex;
            }
        }

        public Helper helper = new Helper();
        public BasePage thisPage;
        public List<ArticleContentType> ContentType_List { get; set; }
        public string bylinetext { get; set; }

        protected void LatestByContentTypeRepeater_ItemCreated(object sender, System.Web.UI.WebControls.RepeaterItemEventArgs e)
        {
            ArticleContentType ELRENORArticleContentType = (ArticleContentType)e.Item.DataItem;
            // DataItem is null when ItemCreated fires while items are rebuilt from view state
            // rather than during DataBind, so there is nothing to build then.
            if (ELRENORArticleContentType == null)
                return;

            List<ArticleListing> ELRENORArticleContentTypeListings = new List<ArticleListing>();
            // Indexes 0, 1 and 2 each take the first five listings. An item at index 3 or later
            // keeps the empty list and gets only the See All link.
            if (e.Item.ItemIndex == 0)
                ELRENORArticleContentTypeListings = ELRENORArticleContentType.article_listing.Take(5).ToList();

            if (e.Item.ItemIndex == 1)
                ELRENORArticleContentTypeListings = ELRENORArticleContentType.article_listing.Take(5).ToList();

            if (e.Item.ItemIndex == 2)
                ELRENORArticleContentTypeListings = ELRENORArticleContentType.article_listing.Take(5).ToList();

            int count = 0;
            int listingsCount = ELRENORArticleContentTypeListings.Count;
            string Bottom = "";
            foreach (var articleListing in ELRENORArticleContentTypeListings)
            {
                count++;
                // Falls back to the hero image when the large thumbnail URL is null or empty.
                string listingImage = articleListing.large_thumbnail_image_url;
                if (listingImage != null)
                {
                    if (listingImage.Length == 0)
                    {
                        listingImage = articleListing.hero_image_url;
                    }
                }
                else
                {
                    listingImage = articleListing.hero_image_url;
                }

                string premiumClass = "";
                if (articleListing.add_image_overlay == 1)
                {
                    premiumClass = "image-overlay";
                }
                // A premium flag of 1 gives the PREMIUM label. On the first card a flag of 0 swaps
                // in a blank label span, and any other value gives no label.
                string free = "";
                if (articleListing.is_premium_article == 1)
                    free = "<span class='free-label'>PREMIUM</span>";

                // Will be a full size image, so size accordingly.

                string width = "409";
                string height = "272";

                // The first listing becomes a 409 by 272 card with the label above the headline.
                // Later ones become 120 by 80 mini stories with the label inside the h3. Five
                // listings give one card and four mini stories.
                if (count == 1)
                {
                    //include premium here
                    if (articleListing.is_premium_article == 0)
                        free = "<span class='free-label'>&nbsp;</span>";

                    Bottom += StringExtensions.Plug(@"<a href='{0}' aria-label='article'>"
                        , helper.FormatEditorialLink(articleListing));

                    // Only the image URL and headline are HTML-encoded; the link, byline and label
                    // go in as built. Here {0} is the image, {2} the headline (also the alt text)
                    // and {7} the overlay class.
                    Bottom += StringExtensions.Plug(
                        @"<figure>
                            <span class='img-container'><img class='lazy {7}' data-src='{0}' alt='{2}' width='{4}' height='{5}' /></span>
                            <figcaption>
                                {6}
                                <h3>{2}</h3>
                                <h4 class='by-line'>{3}</h4>
                            </figcaption>
                        </figure>
                </a>"
                        , HttpUtility.HtmlEncode(listingImage)
                        , helper.FormatEditorialLink(articleListing)
                        , HttpUtility.HtmlEncode(articleListing.link_headline)
                        , helper.SetUpBylineOnly(articleListing)
                        , width
                        , height
                        , free
                        , premiumClass
                        );
                }
                else
                {
                    width = "120";
                    height = "80";
                    Bottom += StringExtensions.Plug(@"<a href='{0}' class=mini-story>"
                        , helper.FormatEditorialLink(articleListing));

                    Bottom += StringExtensions.Plug(
                        @"<figure>
                            <span class='img-container'><img class='lazy {7}' data-src='{0}' alt='{2}' width='{4}' height='{5}' /></span>
                            <figcaption>
                                <h3>{6}{2}</h3>
                                <h4 class='by-line'>{3}</h4>
                            </figcaption>
                        </figure>
                </a>"
                        , HttpUtility.HtmlEncode(listingImage)
                        , helper.FormatEditorialLink(articleListing)
                        , HttpUtility.HtmlEncode(articleListing.link_headline)
                        , helper.SetUpBylineOnly(articleListing)
                        , width
                        , height
                        , free
                        , premiumClass
                        );
                }
            }
            var lp = new ListingPage();

            //If in ListingPage, use the article listing's listing URL or if
            // List pages aren't in the main menu for list. add an "See all" button-
            if (ELRENORArticleContentType.listing_page == null || ELRENORArticleContentType.listing_page.cms_name == "FAILED")
            {
                // When the type has no listing page, or its cms_name is "FAILED", a related
                // listing page is fetched through the cached call instead. That result expires
                // after the page's long cache seconds.
                lp = (db.GetRelatedCached(ListingPage.Category, ELRENORArticleContentType.id, DateTime.Now.AddSeconds(thisPage.cacheSecondsLong))).ToListingPage();
            }
            else
                lp = ELRENORArticleContentType.listing_page;

            // The See All paragraph is added only for a found page not marked "FAILED". Its link
            // is /listing/, then the cleaned friendly URL, then the page id.
            if (lp != null && lp.cms_name != "FAILED")
            {
                Bottom += StringExtensions.Plug(@"<p class='center padding-bottom' aria-label='See All From {2}'><a href='/listing/{0}/{1}' class='btn full-gray'>See All From {2}</a></p>"
                    , helper.CleanUpFriendlyURL(lp.friendly_url, lp.link_headline)
                    , lp.id
                    , lp.link_headline
                    );
            }
            ELRENORArticleContentType.cms_description = Bottom;
        }
    }
}
