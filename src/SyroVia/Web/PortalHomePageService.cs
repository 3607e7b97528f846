/*
 * Loads portal home page data. Each method creates a new Database, runs one lookup and converts
 * the resulting rows into PortalHomePage or ArticleListing objects. The last two methods both
 * delegate to BaseController.GetByRelatedToItemRelatedToListing and differ only in the string they
 * pass and the converter they apply.
 */
using System.Collections.Generic;
using System.Data;
using Elsavel.Data;


namespace SyroVia.Web
{
    public class PortalHomePageService
    {

        /// <summary>
        /// Return PortalHomePage by Id
        /// </summary>
        /// <param name="id">PortalHomePage Id</param>
        /// <returns>Returns result in a PortalHomePage.</returns>
        public PortalHomePage GetById(int id)
        {
            // The empty object is replaced by the conversion result. Whatever ToPortalHomePage
            // yields, including null, reaches the caller, which is why the controller checks for
            // null.
            PortalHomePage portalHomePage = new PortalHomePage();
            Database db = new Database();
            portalHomePage = db.Get(id).ToPortalHomePage();

            return portalHomePage;

        }
        /// <summary>
        /// Return PortalHomePage by Category and Id
        /// </summary>
        /// <param name="category">Category Id</param>
        /// <param name="id">Content ID</param>
        public List<PortalHomePage> GetRelatedContent(int category, int id)
        {
            List<PortalHomePage> portalHomePages = new List<PortalHomePage>();

            Database db = new Database();
            // Related rows for the given category and id are converted in one step. No paging or
            // ordering is applied here.
            portalHomePages = db.GetRelated(category, id).ToPortalHomePages();

            return portalHomePages;
        }
        public List<PortalHomePage> GetRelatedByCategoryId(int parent_category_id, int child_category_id, int category_id)
        {

            List<PortalHomePage> portalHomePages = new List<PortalHomePage>();

            Database db = new Database();
            // Calls the get_reverse_related stored procedure with the parent and child categories
            // and -1 as the subcontent type. The category_id argument is sent as @id.
            DataTable table = new Sproc("get_reverse_related")
                .Parameter("@parent_category", parent_category_id)
                .Parameter("@child_category", child_category_id)
                .Parameter("@id", category_id)
                .Parameter("@subcontentType", -1)
                .GetTable();

            portalHomePages = table.ToPortalHomePages();

            return portalHomePages;
        }

        public List<PortalHomePage> GetPortalHomePagesByRelatedToItemRelatedToListing(int category_id_needed, int category_id_item, int listing_page_id, int take, int page)
        {

            List<PortalHomePage> portalHomePages = new List<PortalHomePage>();

            var baseController = new BaseController();

            // Creates a BaseController only to reach its lookup helper, passing "no-hero" and
            // converting the rows to portal pages. The article variant below passes "hero"
            // instead.
            portalHomePages = baseController.GetByRelatedToItemRelatedToListing(category_id_needed, category_id_item, listing_page_id, take, page, "no-hero").ToPortalHomePages();

            return portalHomePages;
        }
        public List<ArticleListing> GetArticlesByRelatedToItemRelatedToListing(int category_id_needed, int category_id_item, int listing_page_id, int take, int page)
        {

            List<ArticleListing> articleListings = new List<ArticleListing>();

            var baseController = new BaseController();

            articleListings = baseController.GetByRelatedToItemRelatedToListing(category_id_needed, category_id_item, listing_page_id, take, page, "hero").ToArticleListings();

            return articleListings;
        }
    }
}
