/*
 * Renders article cards as one HTML string placed into a literal, and links each card to the
 * article on the website that owns it. On first load only, missing or empty
 * TickerArticleListingData hides the panel. Otherwise each article becomes a card when the current
 * website's type is portal, using database lookups for its genre name and its owning website. The
 * editorial path comes from FormatEditorialLink and is made absolute with that website's url plus
 * a fixed tracking query. Errors are logged and not rethrown, so the page keeps rendering.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Elsavel;
using Elsavel.Data;
using SyroVia.Web;

namespace SyroVia.Controls
{
    public partial class TickerArticles : BaseUserControl
    {
        public List<ArticleListing> TickerArticleListingData { get; set; }
        public string divclass { get; set; }
        public string playertoggle { get; set; }
        public bool showSeeMore { get; set; }
        /// <summary>
        /// Accumulates the generated card markup. It is reset to empty before each build and then
        /// copied into the literal.
        /// </summary>
        public string tickerHTML { get; set; }

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);

                BasePage BasePageInstance = BasePage;

                // Publicly cacheable for 80 minutes (60 * 80 = 4800 seconds), with the server
                // cache ignoring client revalidation requests until then.
                Response.Cache.SetExpires(DateTime.Now.AddSeconds(60 * 80));
                Response.Cache.SetCacheability(HttpCacheability.Public);
                Response.Cache.SetValidUntilExpires(true);

                // On postback nothing is rebuilt.
                if (!IsPostBack)
                {
                    if (TickerArticleListingData == null || TickerArticleListingData.Count == 0)
                    {
                        TickerArticlesPanel.Visible = false;
                    }

                    if (TickerArticleListingData != null && TickerArticleListingData.Count > 0)
                    {
                        tickerHTML = "";
                        foreach (ArticleListing result in TickerArticleListingData)
                        {
                            // Only portal websites produce cards. For any other type the loop adds
                            // nothing, so the literal is set to an empty string while the panel
                            // stays visible.
                            if (BasePageInstance.website.website_type.ToLowerInvariant() == "portal")
                            {
                                // A single Database instance per article serves both the genre
                                // lookup and the website lookup.
                                Database DatabaseObj = new Elsavel.Data.Database(null, null);
                                Genre thisParentGenre = DatabaseObj.Get(result.genre_id).ToGenre();

                                string EditorialURL = FormatEditorialLink(result);


                                Website thisRecipeWebsite = DatabaseObj.Get(result.website_id).ToWebsite();
                                
                                if (thisRecipeWebsite != null)
                                {
                                    EditorialURL = "https://" + thisRecipeWebsite.url + EditorialURL + "?utm_source=ticker-landing-page&utm_medium=referral&utm_campaign=qrcode";
                                }

                                string thisRecipeWebsiteName = thisRecipeWebsite != null ? thisRecipeWebsite.page_title : "";
                                // A missing genre leaves the tag paragraph empty.
                                string thisParentGenreName = thisParentGenre != null ? thisParentGenre.page_title : "";
                                // Plug a new html string into the HTML plugadiddle:
                                tickerHTML += @"
                                        <div class='qr-article-item row'>
                                                <div class='col-xs-12 col-sm-3'><a href='{5}' target='_blank' rel='noopener'>
                                                <img class='lazy feat-img-sm' alt='{1}' data-src-xs='{6}' data-src-lg='{7}' data-src='{6}' /></a></div>
                                            <div class='col-xs-12 col-sm-9'>
                                                <p class='tag'>{3}</p>
                                                <h3>{1}</h3>
                                                <p>{2}</p>
                                                <p><a href='{8}' class='highlight' target='_blank' rel='noopener'>Read this article on {9}</a></p>
                                            </div>
                                        </div>"
                                        .Plug(
                                            result.id.ToString(),                    // 0
                                            HttpUtility.HtmlEncode(result.link_headline),            // 1
                                            result.teaser,                           // 2
                                            thisParentGenreName,                        // 3
                                            result.friendly_url,                     // 4
                                            EditorialURL,                    // 5
                                            result.thumbnail_image_url,              // 6
                                            result.large_thumbnail_image_url,        // 7
                                            EditorialURL,                    // 8
                                            thisRecipeWebsiteName                        // 9
                                        );
                            }
                        }

                        TickerArticlesListLiteral.Text = tickerHTML;
                    }
                    else
                    {
                        TickerArticlesPanel.Visible = false;
                    }
                }
            }
            catch (Exception ex)
            {
                log.Exception(ex, ex.Message);
            }
        }

        /// <summary>
        /// Delegates to Helper.GenerateEditorialFriendlyURL, creating a new Helper on each call.
        /// Being static, it needs no control instance.
        /// </summary>
        public static string FormatEditorialLink(ArticleListing a)
        {
            Helper helper = new Helper();
            return helper.GenerateEditorialFriendlyURL(a);
        }


    }
}
