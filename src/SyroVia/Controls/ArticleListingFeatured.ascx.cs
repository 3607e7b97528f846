/*
 * Renders a featured-articles strip from ArticleList through FeaturedRepeater and hides the
 * repeater when the list is null or empty. During binding, each item's full-width promo image URL
 * is written into its thumbnail literal. Two static helpers turn an article into an editorial link
 * or a byline string.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Elsavel;
using Elsavel.Data;

namespace SyroVia.Controls
{
    public partial class ArticleListingFeatured : BaseUserControl
    {
        public List<ArticleListing> ArticleList { get; set; }
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            BasePage thisPage = BasePage;
            Response.Cache.SetExpires(DateTime.Now.AddSeconds(4800));
            Response.Cache.SetCacheability(HttpCacheability.Public);
            Response.Cache.SetValidUntilExpires(true);
            if (ArticleList != null && ArticleList.Count > 0)
            {
                FeaturedRepeater.DataSource = ArticleList;
                FeaturedRepeater.DataBind();
            }
            else
                FeaturedRepeater.Visible = false;
        }
        protected void FeaturedRepeater_ItemDataBound
            (object sender, RepeaterItemEventArgs e)
        {
            ArticleListing item = (ArticleListing)e.Item.DataItem;

            // The literal is written only when the URL is non-empty. A null or empty URL leaves
            // whatever the item template already put in the literal.
            if (item.fullWidth_promo_image_url == null || item.fullWidth_promo_image_url == "")
            {
            }
            else
            ((Literal)e.Item.FindControl("thumbnailImage")).Text = item.fullWidth_promo_image_url
        ;
        }
        /// <summary>
        /// The friendly URL for the article comes from Helper.GenerateEditorialFriendlyURL.
        /// </summary>
        protected static string FormatEditorialLink(ArticleListing item)
        {
            Helper helper = new Helper();
            string link = helper.GenerateEditorialFriendlyURL(item);

            return link;
        }
        /// <summary>
        /// Returns the article's byline, or an empty string when the byline is null or empty, so
        /// the caller never receives null.
        /// </summary>
        protected static string FormatByline(ArticleListing item)
        {
            string link = "";
            if (item.byline != null && item.byline != "")
            {
                link = item.byline;
            }
            return link;
        }
    }

}
