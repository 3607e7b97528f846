/*
 * Configures the embedded ArticleListingControl for a single category or subcategory listing,
 * using data the hosting page supplies through public properties. For magazine-type websites, it
 * also loads the cached magazine home page. From the first row's total_row_count and take, it
 * works out the pager page count and decides whether the "see more" element stays visible. The
 * caller must fill ArticleListingData, take and the listing fields before load.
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

    public partial class ArticleListingOneCatorSub : BaseUserControl
    {
        public BasePage thisPage;
        public List<ArticleListing> ArticleListingData { get; set; }
        public bool useOnSalesPage = false;
        public List<ArticleSubContentType> asctListWithArticles { get; set; }
        public List<ArticleContentType> actList { get; set; }
        public List<ArticleSubContentType> asctList { get; set; }
        public int listingPageId { get; set; }
        public int websiteId { get; set; }
        public int take { get; set; }
        public string newslettersignupurl { get; set; }
        public ListingPage listingPage { get; set; }
        public MagazineHomePage magazineHomePage;
        public PortalHomePage portalHomePage;
        public ListDetails thisListDetails { get; set; }
        public int ListPageNumber { get; set; }

        public int pagerPageCount { get; set; }
        public int pagerCurrentPage { get; set; }

        public string magzineSalesImageURL { get; set; }
        public string magzineSalesTargetURL { get; set; }

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);
                thisPage = BasePage;
                Response.Cache.SetExpires(DateTime.Now.AddSeconds(4800));
                Response.Cache.SetCacheability(HttpCacheability.Public);
                Response.Cache.SetValidUntilExpires(true);
                // The website type is compared case-insensitively, so both "Magazine" and
                // "MAGAZINEPREMIUM" count as magazine sites.
                if (thisPage.website.website_type.ToLowerInvariant() == "magazine" || thisPage.website.website_type.ToLowerInvariant() == "magazinepremium")
                    magazineHomePage = thisPage.GetMagazineHomePageFromCache(thisPage.cacheKeyHomePage, thisPage.website.magazine_homepage.id, thisPage.website.id);
                if (ArticleListingData.Safe().Any())
                {
                    // The listing always gets SubContentCount -1 and ShowPill 0 from this control,
                    // whatever the caller set. The page context and page number are passed through
                    // unchanged.
                    ArticleListingControl.SubContentCount = -1;
                    ArticleListingControl.ShowPill = 0;
                    ArticleListingControl.ArticleListingData = ArticleListingData;
                    ArticleListingControl.thisListingPage = listingPage;
                    ArticleListingControl.thisListDetails = thisListDetails;
                    ArticleListingControl.ListPageNumber = ListPageNumber;
                    // total_row_count on the first row is treated as the total across all pages.
                    // When that total fits within one take, "see more" is hidden.
                    if (ArticleListingData[0].total_row_count <= take)
                        al_see_more.Visible = false;
                    // The cast to double keeps the division from truncating. For example, 25 rows
                    // with take 10 gives Math.Ceiling(2.5), which is 3 pages.
                    pagerPageCount = (int)Math.Ceiling(ArticleListingData[0].total_row_count / (double)take);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
