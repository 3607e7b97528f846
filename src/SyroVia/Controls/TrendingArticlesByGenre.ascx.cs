/*
 * Renders a trending-articles block for each genre in genre_List. OnLoad binds the list, and the
 * item handler picks up to five trending listings for each genre, builds their HTML and stores it
 * in the genre's cms_description. The first listing becomes a featured block with image, genre
 * tag, headline, site name, date and media icon. The rest become links in a related-articles list.
 * The five per-genre lists must be assigned before binding, since the handler reads whichever list
 * matches its genre.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Elsavel;
using Elsavel.Data;

namespace SyroVia.Controls
{
    public partial class TrendingArticlesByGenre : BaseUserControl
    {
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);

                thisPage = BasePage;

                Response.Cache.SetExpires(DateTime.Now.AddSeconds(4800));
                Response.Cache.SetCacheability(HttpCacheability.Public);
                Response.Cache.SetValidUntilExpires(true);

                if (genre_List.Safe().Any())
                {
                    TrendingByGenreRepeater.DataSource = genre_List;
                    TrendingByGenreRepeater.DataBind();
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
        public List<ArticleListing> TrendingHuntingArticles { get; set; }
        public List<ArticleListing> TrendingFishingArticles { get; set; }
        public List<ArticleListing> TrendingShootingArticles { get; set; }
        public List<ArticleListing> TrendingAdventureArticles { get; set; }
        public List<ArticleListing> TrendingConservationArticles { get; set; }
        public List<Genre> genre_List { get; set; }
        public string bylinetext { get; set; }

        protected void TrendingByGenreRepeater_ItemCreated(object sender, System.Web.UI.WebControls.RepeaterItemEventArgs e)
        {
            List<ArticleListing> ELRENORTrendingArticles = new List<ArticleListing>();
            Genre ELRENORGenre = (Genre)e.Item.DataItem;

            // The genre headline is lowercased and matched against five fixed names, and a match
            // takes the first five entries of that list. Any other genre keeps the empty list.
            if (ELRENORGenre.display_name_headline.ToLowerInvariant() == "hunting")
                ELRENORTrendingArticles = TrendingHuntingArticles.Take(5).ToList();

            if (ELRENORGenre.display_name_headline.ToLowerInvariant() == "fishing")
                ELRENORTrendingArticles = TrendingFishingArticles.Take(5).ToList();

            if (ELRENORGenre.display_name_headline.ToLowerInvariant() == "shooting")
                ELRENORTrendingArticles = TrendingShootingArticles.Take(5).ToList();

            if (ELRENORGenre.display_name_headline.ToLowerInvariant() == "adventure")
                ELRENORTrendingArticles = TrendingAdventureArticles.Take(5).ToList();

            if (ELRENORGenre.display_name_headline.ToLowerInvariant() == "conservation")
                ELRENORTrendingArticles = TrendingConservationArticles.Take(5).ToList();

            int count = 0;
            int listingsCount = ELRENORTrendingArticles.Count;
            string Bottom = "";
            string mediaType = "";
            foreach (var articleListing in ELRENORTrendingArticles)
            {
                count++;

                // Reset for each listing so one article's icon doesn't carry over to the next.
                mediaType = "";
                var amt = DataTableExtensionsArticleMediaType.ToArticleMediaType(db.Get(articleListing.article_media_type));
                if (amt != null)
                {
                    // Gallery, Video and Audio map to camera, play and volume icons. Any other
                    // media type, or a missing one, adds no icon.
                    switch (amt.display_name_headline)
                    {
                        case "Gallery":
                            mediaType = "<span class=\"icon-camera\"></span>";
                            break;
                        case "Video":
                            mediaType = "<span class=\"icon-play\"></span>";
                            break;
                        case "Audio":
                            mediaType = "<span class=\"icon-volume\"></span>";
                            break;
                        default:
                            break;
                    }
                }
                //Website
                Website website = DataTableExtensionsWebsite.ToWebsite(db.Get(articleListing.website_id));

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

                if (count == 1)
                {

                    // Bottom is still empty for the first listing, so this template is the whole
                    // string that Plug fills. The leading "" argument takes {0}, so the genre link
                    // is {1}, the image {3}, the headline {5} and the site name {7}. The date is
                    // {8}, the icon {9} and the teaser, used as image alt text, {10}.
                    Bottom += "<a href='{4}' class='article-link '><img class='lazy feat-img-sm feat-img-sm'  data-src='{3}' alt='{10}' /></a>" +
                        "<div class='article-content'><a href='{1}' class='tag btn'>{2}</a>" +
                        "<h3><a href='{4}'  onclick=\"_gaq.push(['_trackEvent', 'article-listing-click', '', this.href]);\">{5}</a></h3>" +
                        "<div class='site-name'><a href='{6}'>{7} {8} {9}</a></div></div>";

                    // With display_posted_date set to 1, the date part is a dash plus the posted
                    // date in "MMM d" form, the abbreviated month and day. Otherwise it is empty.
                    Bottom = Bottom.Plug(""
                        , ELRENORGenre.link_url
                        , HttpUtility.HtmlEncode(ELRENORGenre.display_name_headline)
                        , HttpUtility.HtmlEncode(listingImage)
                        , helper.FormatEditorialLink(articleListing)
                        , HttpUtility.HtmlEncode(articleListing.link_headline)
                        , helper.FormatEditorialLink(articleListing)
                        , HttpUtility.HtmlEncode(website.display_name_headline)
                        , articleListing.display_posted_date == 1 ? "- " + articleListing.posted_date_.ToString("MMM d") : ""
                        , mediaType
                        , HttpUtility.HtmlEncode(articleListing.teaser.ToNonSpecialCharacters())
                        );

                }
                else
                {
                    // The second listing opens the nav and ul, and every later listing adds an li
                    // link. Five listings give one featured block and four links.
                    if (count == 2)
                    {
                        Bottom += "<nav class='related-articles'>\r\n" +
                            "                                <ul>";
                    }

                    Bottom += "<li><a href='{0}'>{1}</a></li>".Plug(
                        helper.FormatEditorialLink(articleListing)
                        , HttpUtility.HtmlEncode(articleListing.link_headline)
                        );

                }
            }
            // The related list is closed after the loop.
            Bottom += "</ul></nav>";

            // Stores the built HTML on the genre data item, so it travels with the repeater item.
            ELRENORGenre.cms_description = Bottom;
        }
    }
}
