/*
 * On a page's first request, it renders a list of articles supplied through ArticleListingData.
 * When ShowHeroArticleStyle is set, the first article is pulled out into hero fields. The
 * remaining articles have their parent_website domain replaced by a display name taken from a
 * stored-procedure table of parent websites, then are bound to a repeater. Flags and the
 * sub-headline toggle the ad and intro panels, and the static helpers format links and bylines for
 * each repeater item.
 */
namespace SyroVia.Controls
{
    using System;
    using System.Collections.Generic;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Data;
    using Elsavel;
    using Elsavel.Data;
    using System.Linq;

    public partial class HostTop10Control : BaseUserControl
    {
        #region Properties
        public int StoryID_To_Use { get; set; }
        public string MainActive { get; set; }
        public string TemplateName { get; set; }
        public string id_type { get; set; }
        public string section_css = "wood";
        public string grid_css = "";
        public string ListingLayout { get; set; }
        public string ListingHeadline { get; set; }
        public string ListingSubHeadline { get; set; }
        public string extra_css;
        public string extra_style;

        /// <summary>
        /// Must be set before OnLoad. When it is null nothing is bound and the panels keep their
        /// markup defaults. The list is changed in place: the hero article is removed, and every
        /// other article's parent_website is overwritten.
        /// </summary>
        public List<ArticleListing> ArticleListingData { get; set; }
        public List<AdTagsDisplay> AdTagDisplayList { get; set; }
        public AdTagsDisplay RightA { get; set; }
        public AdTagsDisplay RightB { get; set; }
        public AdTagsDisplay leaderboard { get; set; }
        public bool ShowHeroArticleStyle { get; set; }
        public bool ShowAd { get; set; }
        #endregion

        #region MemberVariables
        public string articleFriendlyURL;
        public string articleHeroImageURL;
        public string articleLinkHeadline;
        public string articleParentWebsiteURL;
        public string articleParentWebsite;
        public int articleID;
        #endregion

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                // base.OnLoad and all of the work below run only when the request is not a
                // postback.
                if (!Page.IsPostBack)
                {
                    base.OnLoad(e);
                    BasePage thisPage = this.BasePage;
                    // set up caching
                    Response.Cache.SetExpires(DateTime.Now.AddSeconds(60 * 80));
                    Response.Cache.SetCacheability(HttpCacheability.Public);
                    Response.Cache.SetValidUntilExpires(true);

                    // Default to current Story ID if Story ID to use is not set.
                    if (StoryID_To_Use == 0) StoryID_To_Use = thisPage.storyID;
                    // Each row provides a domain and a name column; both the hero lookup and the
                    // per-article loop scan this table linearly.
                    DataTable websDt = db.Sproc("CompassDropdown_GetlistOfParentWebsites").GetTable();
                    string webName = "";
                    List<ArticleListing> articleList = new List<ArticleListing>();
                    var help = new Helper();

                    if (ArticleListingData != null)
                    {
                        if(ShowHeroArticleStyle)
                        {
                            // Hero mode requires at least one article; an empty list throws at
                            // index 0, and the exception is logged and rethrown.
                            this.articleID = ArticleListingData[0].id;
                            this.articleFriendlyURL = help.GenerateEditorialFriendlyURL(ArticleListingData[0]);
                            this.articleHeroImageURL = ArticleListingData[0].hero_image_url;
                            this.articleLinkHeadline = ArticleListingData[0].link_headline;

                            foreach (DataRow webDr in websDt.Rows )
                            {
                                if (webDr["domain"].ToString() == ArticleListingData[0].parent_website)
                                {
                                    // HTML-encoded apostrophes in the stored name are turned back
                                    // into plain ones. A domain with no matching row leaves
                                    // webName empty.
                                    webName = webDr["name"].ToString().Replace("&#39;","'");
                                    break;
                                }
                            }

                            this.articleParentWebsite = webName;
                            this.articleParentWebsiteURL = ArticleListingData[0].parent_website_url;
                            // Removing the hero stops it from repeating in the repeater. For
                            // example, ten articles give one hero plus nine items. The hero is
                            // removed before the rename loop, so its own parent_website still
                            // holds the domain.
                            ArticleListingData.Remove(ArticleListingData[0]);
                            HeroArticleListingPanel.Visible = true;
                        }
                        else
                        {
                            HeroArticleListingPanel.Visible = false;
                        }
                            
                        // This copies the reference, not the list, so the loop below overwrites
                        // parent_website on the caller's article objects.
                        articleList = ArticleListingData;
     
                        foreach (ArticleListing index in articleList)
                        {
                            webName = "";
                            foreach (DataRow webDr in websDt.Rows)
                            {
                                // webName is reset per article, so an unmatched domain
                                // is left with a blank name.
                                if (webDr["domain"].ToString() == index.parent_website)
                                {
                                    webName = webDr["name"].ToString().Replace("&#39;", "'");
                                    break;
                                }
                            }
                            // From here on, parent_website holds a display name rather than a
                            // domain.
                            index.parent_website = webName;
                        }

                        articleRepeater.DataSource = articleList;
                        articleRepeater.DataBind();
                        if(ShowAd)
                        {
                            AdPanel.Visible = true;
                        }
                        else
                        {
                            AdPanel.Visible = false;
                        }
                        // The check is case-insensitive, so any sub-headline containing "Moments"
                        // swaps in the moments intro. A null ListingSubHeadline throws.
                        if (ListingSubHeadline.ToLowerInvariant().Contains("moments"))
                        {
                            IntroPanel.Visible = false;
                            MomentsIntroPanel.Visible = true;
                        }
                        else
                        {
                            IntroPanel.Visible = true;
                            MomentsIntroPanel.Visible = false;
                        }
                    }
                    
                }
            }
            catch (Exception ex)
            {
                this.log.Exception(ex, ex.Message);
                throw ex;
            }
            finally
            {
            }
        }

        protected void articleRepeater_ItemCreated(object sender, RepeaterItemEventArgs e)
        {
            var item = (ArticleListing)e.Item.DataItem;
        }
        
        /// <summary>
        /// Creates a new Helper on each call; the same helper method also builds the hero link in
        /// OnLoad.
        /// </summary>
        protected static string FormatEditorialLink(ArticleListing a)
        {
            var help = new Helper();
            return help.GenerateEditorialFriendlyURL(a);
        }

        protected static string FormatByline(ArticleListing a)
        {
            var help = new Helper();
            return help.SetUpBylineAndPostedDate(a);
        }

    }
}
