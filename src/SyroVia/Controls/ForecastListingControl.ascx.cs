/*
 * Lists forecast articles. OnLoad runs on postbacks too: it sets 80-minute public caching, keeps
 * the host BasePage in thisPage, and binds ArticleListingData to LatestArticleList, hiding the
 * list when there is no data. For each row, the ItemDataBound handler writes the trimmed teaser,
 * flags videos, and looks up the article's related Region through a cached db call. Both region
 * literals get the region's headline, or the article's link headline when no region is found.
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


namespace SyroVia.Controls
{
    public partial class ForecastListingControl : BaseUserControl
    {

        public List<ArticleListing> ArticleListingData { get; set; }
        public int StoryID_To_Use { get; set; }


        public BasePage thisPage;
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            thisPage = this.BasePage;
            Response.Cache.SetExpires(DateTime.Now.AddSeconds(4800));
            Response.Cache.SetCacheability(HttpCacheability.Public);
            Response.Cache.SetValidUntilExpires(true);

            if (ArticleListingData.Safe().Any())
            {

                LatestArticleList.DataSource = ArticleListingData;
                LatestArticleList.DataBind();
                LatestArticleList.Visible = true;
            }
            else
            {
                LatestArticleList.Visible = false;
            }

        }



        public string bylinetext { get; set; }

        protected void ArticlesRepeater_ItemDataBound(object sender, System.Web.UI.WebControls.RepeaterItemEventArgs e)
        {

            //get the article and bind to controls
            var ritem = (ArticleListing)e.Item.DataItem;


            ((Literal)e.Item.FindControl("Teaser")).Text = ritem.teaser.Trim();


            if (ritem.video_id > 0)
            {
                ((Literal)e.Item.FindControl("isVideo")).Text = " video";
            }

            // This is one cached lookup per row, kept for BasePage.cacheSecondsLong seconds from
            // now.
            Region thisRegion = db.GetRelatedCached(Region.Category, ritem.id, DateTime.Now.AddSeconds(BasePage.cacheSecondsLong), -1).ToRegion();

            // Both literals always receive the same text, taken from the same source.
            if (thisRegion != null)
            {
                ((Literal)e.Item.FindControl("ForecastRegionName")).Text = thisRegion.display_name_headline;
                ((Literal)e.Item.FindControl("ForecastRegionName2")).Text = thisRegion.display_name_headline;

            }
            else
            {
                ((Literal)e.Item.FindControl("ForecastRegionName")).Text = ritem.link_headline;
                ((Literal)e.Item.FindControl("ForecastRegionName2")).Text = ritem.link_headline;

            }

        }

        /// <summary>
        /// FormatEditorialLink and FormatByline each build a new Helper per call and return its
        /// result unchanged.
        /// </summary>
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
    }
}
