/*
 * Renders up to three of the host-supplied article listings through a repeater and builds per-item
 * HTML as each item is bound. OnLoad trims the list and binds it, or hides the repeater when there
 * is nothing to show. ArticlesRepeater_ItemDataBound then fills each item's byline or sponsor
 * block, a video class suffix and a content-type tag link drawn from the site's content-type
 * tables.
 */
using Newtonsoft.Json;
using SyroVia.Web;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Elsavel;
using Elsavel.Data;

namespace SyroVia.Controls
{
    public partial class LatestArticles : BaseUserControl
    {


        #region Public Properties

        public BasePage thisPage;
        public List<ArticleListing> ArticleListingData
        {
            get;
            set;
        }

        /// <summary>
        /// Holds the trimmed list that is actually bound, at most three items.
        /// </summary>
        public List<ArticleListing> ArticleListingData2
        {
            get;
            set;
        }

        public int StoryID_To_Use
        {
            get;
            set;
        }

        public string bylinetext
        {
            get;
            set;
        }
        #endregion Public Properties

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            thisPage = this.BasePage;

            // Public caching for 80 minutes, as in the other home page controls.
            Response.Cache.SetExpires(DateTime.Now.AddSeconds(4800.00));
            Response.Cache.SetCacheability(HttpCacheability.Public);
            Response.Cache.SetValidUntilExpires(true);

            if (ArticleListingData.Safe().Any())
            {
                ArticleListingData2 = ArticleListingData.Take(3).ToList();
                LatestArticleList.DataSource = ArticleListingData2;
                LatestArticleList.DataBind();
                LatestArticleList.Visible = true;
            }
            else
            {
                LatestArticleList.Visible = false;
            }

        }
        protected void ArticlesRepeater_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {

            // Sponsored items show a sponsor block instead of the byline; a hide_sponsor_text
            // value of 1 blanks the "Sponsored By" line but keeps the sponsor name in bold.
            ArticleListing ritem = (ArticleListing)e.Item.DataItem;
            //Sponsored by:
            if (ritem.sponsor_id > 0)
            {
                string sponsorprefix = "Sponsored By";
                ((Literal)e.Item.FindControl("SponsorBylineText")).Text = "<div class='is-sponsored'>{1}<br /><strong>{0}</strong></div>".Plug(ritem.sponsor_name, ritem.hide_sponsor_text == 1 ? "" : sponsorprefix);
            }
            else
            {
                ((Literal)e.Item.FindControl("SponsorBylineText")).Text = "<p class='by-line'>" + ritem.byline + "</p>";
            }

            // The leading space lets the text follow another class name in the item's markup.
            if (ritem.video_id > 0)
            {
                ((Literal)e.Item.FindControl("isVideo")).Text = " video";
            }

            //ContentType
            if (this.BasePage.website.article_content_types.Safe().Any())
            {
                Helper helper = new Helper();
                if (ritem.article_content_type > 0)
                {

                    // The tag link starts from the item's content type listing page; when the sub
                    // content type also has a listing page, its headline and URL replace those. If
                    // the content type or its listing page is missing, no link is written.
                    ArticleContentType act = this.BasePage.website.article_content_types.Find(r => r.id == ritem.article_content_type);
                    if (act != null)
                    {
                        if (act.listing_page != null)
                        {
                            string act_url = helper.GenerateListingFriendlyURL(act.listing_page);
                            string act_name = act.listing_page.link_headline;
                            if (ritem.article_sub_content_type > 0)
                            {
                                ArticleSubContentType subact = this.BasePage.website.article_sub_content_types.Find(r => r.id == ritem.article_sub_content_type);
                                if (subact != null)
                                {
                                    if (subact.listing_page != null)
                                    {
                                        act_name = subact.listing_page.link_headline;
                                        act_url = helper.GenerateListingFriendlyURL(subact.listing_page);
                                    }
                                }
                            }

                            ((Literal)e.Item.FindControl("ContentTypeLink")).Text = "<a href='{0}' class='tag btn'>{1}</a>".Plug(act_url, act_name);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Both formatters create a new Helper per call and return its editorial friendly URL or
        /// its byline-with-posted-date text.
        /// </summary>
        protected static string FormatEditorialLink(ArticleListing a)
        {
            Helper h = new Helper();
            return h.GenerateEditorialFriendlyURL(a);
        }

        protected static string FormatByline(ArticleListing a)
        {
            Helper h = new Helper();
            return h.SetUpBylineAndPostedDate(a);
        }
    }
}
