/*
 * Builds a page section that groups a listing page's articles under headings and feeds each group
 * to a nested ArticleListingControl through a repeater. OnLoad first attaches each content type in
 * actList to its related subcontent types. It then chooses one of two modes. When asctList has
 * entries, each subcontent type becomes a group holding its own articles. Otherwise each content
 * type in actList becomes a group, wrapped in a new ArticleSubContentType object. Only groups that
 * return articles are bound, and ItemDataBound passes each group's articles and the shared
 * listingPage down to the nested control.
 */
using SyroVia.Web;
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

    public partial class ArticleListingAllSubcategories : BaseUserControl
    {
        public BasePage thisPage;
        public int sectionCount = 0;
        public List<ArticleSubContentType> asctList { get; set; }
        public List<ArticleSubContentType> asctListWithArticles { get; set; }
        public List<ArticleContentType> actList { get; set; }
        public ArticleContentType act { get; set; }
        public int listingPageId { get; set; }
        public ListingPage listingPage { get; set; }
        /// <summary>
        /// The caller must set actList, listingPage and, optionally, asctList before load, because
        /// every lookup below reads them. When actList is null or empty, nothing is bound and the
        /// repeater renders no items.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);
                thisPage = BasePage;
                // The response is marked publicly cacheable for 4800 seconds, so one rendered copy
                // of the section can be served for 80 minutes.
                Response.Cache.SetExpires(DateTime.Now.AddSeconds(4800));
                Response.Cache.SetCacheability(HttpCacheability.Public);
                Response.Cache.SetValidUntilExpires(true);
                ArticleListingService service = new ArticleListingService();
                asctListWithArticles = new List<ArticleSubContentType>();
                if (actList.Safe().Any())
                {
                    foreach (ArticleContentType act in actList)
                    {
                        // The related subcontent types are read from a cache entry that lasts 1200
                        // seconds and are stored on each content type object. This mutates the
                        // caller's actList items in place.
                        List<ArticleSubContentType> subcontent_type_list = db.GetRelatedCached(ArticleSubContentType.Category, act.id, DateTime.Now.AddSeconds(1200)).ToArticleSubContentTypes();
                        act.subcontent_type_list = subcontent_type_list;
                    }
                    // A non-empty asctList selects the per-subcategory mode. The else branch
                    // groups by top-level content type instead.
                    if (asctList.Safe().Any())
                    {
                        foreach (ArticleSubContentType asct in asctList)
                        {
                            ArticleContentType act = new ArticleContentType();
                            // The parent content type is found through the reverse relation.
                            // Subcategories without one are skipped entirely, with no group and no
                            // link.
                            act = db.GetReverseRelated(ArticleContentType.Category, ArticleSubContentType.Category, asct.id, 0).ToArticleContentType();
                            if (act == null)
                                continue;
                            List<ArticleListing> arti = new List<ArticleListing>();

                            arti = service.GetByContentypeAndRelatedContentTypes(listingPage.id, act.id, asct.id, 6, 1, 0);

                            string link = "";
                            // A subcategory that has a listing page links to "/listing/{cleaned
                            // friendly url}/{page id}", so page id 42 gives
                            // "/listing/<cleaned>/42". Without a listing page, the URL falls back
                            // to a "#" fragment built from the headline.
                            if (asct.listing_page != null)
                            {
                                Helper helper = new Helper();
                                string thisFU = helper.CleanUpFriendlyURL(
                                    asct.listing_page.friendly_url,
                                    asct.listing_page.display_name_headline
                                    );

                                link = "/listing/" + thisFU + "/" + asct.listing_page.id.ToString();
                            }
                            else
                            {
                                link = "#" + asct.display_name_headline + " lp NOTSET";
                            }
                            // Only subcategories that returned at least one article are added. The
                            // repeater therefore never receives an empty group.
                            if (arti.Safe().Any())
                            {
                                if (arti.Count > 0)
                                {
                                    asct.article_listing = new List<ArticleListing>();
                                    asct.article_listing = arti;
                                    asct.URL = link;
                                    asctListWithArticles.Add(asct);
                                }
                            }
                        }
                    }
                    else
                    {
                        int i = 0;
                        List<ArticleListing> arti2 = new List<ArticleListing>();
                        // The counter i advances in step with the foreach, so actList[i] is always
                        // the current act. actlist2 ends up as a one-element list holding it.
                        foreach (ArticleContentType act in actList)
                        {
                            List<ArticleContentType> actlist2 = new List<ArticleContentType>();
                            actlist2.Add(actList[i]);
                            // When the listing page has regions, only the first region's id
                            // narrows the query. Otherwise the query runs by content type alone.
                            if (listingPage.region_list != null && listingPage.region_list.Count > 0)
                            {

                                arti2 = service.GetByListingPageRelatedContentTypeAndRegion(listingPage.id, actlist2, listingPage.region_list[0].id, 6, 1, 0);
                            }
                            else
                                arti2 = service.GetBySingleCTAndRelatedCT(listingPage.id, act.id, 0, 6, 1, 0);

                            string link = "";
                            string name = act.display_name_headline;
                            if (act.listing_page != null)
                            {
                                Helper helper = new Helper();
                                string thisFU = helper.CleanUpFriendlyURL(
                                    act.listing_page.friendly_url,
                                    act.listing_page.display_name_headline
                                    );

                                link = "/listing/" + thisFU + "/" + act.listing_page.id.ToString();
                            }
                            else
                            {
                                link = "#" + act.display_name_headline + " lp NOTSET";
                            }
                            if (arti2.Safe().Any())
                            {
                                if (arti2.Count > 0)
                                {
                                    List<ArticleSubContentType> asctUnique = new List<ArticleSubContentType>();
                                    asctUnique = asctListWithArticles.Distinct(x => x.id).ToList();
                                    if (asctUnique != null)
                                    {
                                        // A new subcontent object is created as a group for this
                                        // content type. It carries the content type's headline,
                                        // its link and the current listing page, so the repeater
                                        // can treat both modes the same way.
                                        ArticleSubContentType a = new ArticleSubContentType();
                                        a.article_listing = arti2;
                                        a.URL = link;
                                        a.listing_page = listingPage;
                                        a.display_name_headline = name;
                                        asctListWithArticles.Add(a);
                                    }
                                }
                            }
                            i++;
                        }
                    }
                    // Binding here raises ItemDataBound once per group, in the order the groups
                    // were added.
                    ArticleListingAllSubcategoriesRepeater.DataSource = asctListWithArticles;
                    ArticleListingAllSubcategoriesRepeater.DataBind();
                }
            }
            catch (Exception X)
            {
                // The exception is logged and then thrown again, so the page still sees the
                // failure.
                log.Exception(X, X.Message);
                throw X;
            }
        }

        /// <summary>
        /// For each repeater item, this copies the group's articles into the ArticleListing2
        /// control declared in the item template. Groups without articles leave that control
        /// unconfigured.
        /// </summary>
        protected void ArticleListingAllSubcategoriesRepeater_ItemDataBound
            (object sender, RepeaterItemEventArgs e)
        {
            ArticleSubContentType item = (ArticleSubContentType)e.Item.DataItem;

            if (item.article_listing.Safe().Any() && item.article_listing.Count > 0)
            {

                ArticleListingControl l2 = (ArticleListingControl)e.Item.FindControl("ArticleListing2");
                l2.ArticleListingData = item.article_listing;
                l2.thisListingPage = listingPage;
                l2.PolarStyle = "";
                // The zero-based item index is passed on as SubContentCount. The first group gets
                // 0 and the second gets 1.
                l2.SubContentCount = e.Item.ItemIndex;
            }
        }
    }
}
