/*
 * Renders a content page from a ContentPage record. OnLoad takes the content id from the route
 * value id, falling back to the content-id query string, then loads the full record. From it the
 * page fills the meta tags, main menu item, ad slots, title and story used by the markup. When no
 * id is found or the record is missing, it redirects to the home page. The repeater handler gives
 * each listing row its article's story, a position number and an even/odd CSS class.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Elsavel.Data;
using Elsavel;
using SyroVia.Web;
using SyroVia.Controls;
using System.Web.Routing;
using System.Data.SqlClient;

namespace SyroVia
{
    public class AccordianListing : BasePage
    {
        public new dynamic Master => base.Master; // what <%@ MasterType %> gives the page: the master that the website names
        /// <summary>
        /// Overwritten for every bound row, so after binding it holds the class of the last row.
        /// </summary>
        public string extra_content_css;
        public string _Title;
        public string Story;
        public int contentID;
        protected AdControl headerscript;
        protected MainNavigation MainNavigationControl;
        protected AdControl leaderboard;
        protected AdControl rectangle1;

        protected override void OnLoad(EventArgs e)
        {
            try
            {

                base.OnLoad(e);

                // The response is marked cacheable until cacheSeconds from now.
                Response.Cache.SetExpires(DateTime.Now.AddSeconds(cacheSeconds));
                Response.Cache.SetValidUntilExpires(true);

                contentID = (Page.RouteData.Values["id"]).ToInt();
                // A route id of 0 counts as missing, so the query string is tried next; if that
                // also gives 0, the visitor is redirected.
                if (contentID == 0) contentID = Request.QueryString["content-id"].ToInt();
                if (contentID == 0) Response.Redirect("default.aspx");

                ContentPageController cpc = new ContentPageController();
                ContentPage cp = cpc.GetFull(contentID);

                if (cp != null) SetupMainmenuitem(cp.main_menu_item, MainNavigationControl);

                if (cp != null)
                {
                    if (cp.keywords.IsSet()) metaTags.Keywords = cp.keywords;

                    metaTags.Template = "/accordianlisting.aspx?content-id={0}".Plug(contentID);
                    metaTags.CanonicalURL = http_or_https + "://{0}{1}".Plug(website.url, Request.Url.PathAndQuery);
                    metaTags.URL = metaTags.CanonicalURL;
                    metaTags.Description = cp.meta_description;
                    metaTags.Title = cp.display_name_headline;
                    metaTags.StartPublishDate = cp.startpublishdate.ToString();
                    metaTags.ContentType = "Article";
                    // The teaser is left blank when it matches the meta title, ignoring case, so
                    // the same text is not repeated.
                    metaTags.Teaser = cp.teaser.ToLowerInvariant() == cp.meta_title.ToLowerInvariant() ? "" : cp.teaser;
                    metaTags.PhotoURL = http_or_https + "://{0}{1}".Plug(website.url, website.img_filepath + "/icons/og.png");
                    Master.SiteMetaTags = metaTags;

                    var adlist = cp.ad_tag_list;
                    // Pages with no ad tags of their own use the website's default ad tags.
                    if (adlist.Count == 0) adlist = website.ad_tag_display_defaults;

                    // Each ad is matched by its type, ignoring case, to the header script, top
                    // leaderboard or right rectangle control; ads of any other type are skipped.
                    foreach (var ad in adlist)
                    {
                        if (ad.ad_type.ToLowerInvariant().Equals("headerscript")) SetupAd(ad, headerscript);
                        if (ad.ad_type.ToLowerInvariant().Equals("adpos_top")) SetupAd(ad, leaderboard);
                        if (ad.ad_type.ToLowerInvariant().Equals("adpos_righta")) SetupAd(ad, rectangle1);
                    }

                    _Title = cp.display_name_headline;
                    Story = cp.story;

                    
                }
                else
                {
                    Response.Redirect("/default.aspx");
                }


            }
            catch (Exception ex)
            {
                // Any failure during loading is logged and then thrown again.
                log.Exception(ex, ex.Message);
                throw ex;
            }
        }

        protected void AccordianRepeater_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            Elsavel.Data.ArticleListing row = (Elsavel.Data.ArticleListing)e.Item.DataItem;

            ArticleController ac = new ArticleController();
            // Each row loads its full article by id to get the story; a row whose article is not
            // found is left as it is.
            Elsavel.Data.Articles AccordinItem = ac.GetById(row.id);

            if (AccordinItem != null)
            {
                row.story = AccordinItem.story;
                // total_row_count is set to the row's 1-based position, so the third row gets 3.
                row.total_row_count = e.Item.ItemIndex + 1;

                // Parity comes from the zero-based index, so the first row is "even".
                if ((e.Item.ItemIndex % 2) == 0)
                {
                    extra_content_css = "even";
                }
                else
                {
                    extra_content_css = "odd";
                }

                // An empty subheadline is replaced with "TAKE THE QUIZ".
                if (row.subheadline.Equals("")) row.subheadline = "TAKE THE QUIZ";
            }
        }
    }
}
