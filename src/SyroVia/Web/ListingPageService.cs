/*
 * Loads listing pages and article listings for the web layer. Each method opens its own Database,
 * Sproc or BaseController and converts the returned rows with the matching To… extension. Lookups
 * run by single id, by related category, through the get_reverse_related stored procedure, or
 * through BaseController's item-to-listing relation. The page and article variants of that last
 * lookup differ only in the "no-hero" or "hero" string they pass.
 */
using System.Collections.Generic;
using Elsavel.Data;

namespace SyroVia.Web
{
    public class ListingPageService
    {
        
        public Elsavel.Data.ListingPage GetById(int id)
        {
            Elsavel.Data.ListingPage content = new ListingPage();
            var database = new Database();
            // The new ListingPage made above is replaced by the converted row, so only the result
            // of Get(id) is returned.
            content = database.Get(id).ToListingPage();

            
                return content;
        }

    

        public List<ListingPage> GetRelatedContent(int category, int id)
        {
            List<ListingPage> contents = new List<ListingPage>();
            var database = new Database();
            // Subcontent type -1 is passed, the same value the other relation lookups in this
            // class use.
            contents = database.GetRelated(category, id, -1).ToListingPages();
            return contents;

        }

        public List<ListingPage> GetRelatedByCategoryId(int parent_category_id, int child_category_id, int category_id)
        {
            List<ListingPage> contents = new List<ListingPage>();
            var database = new Database();
            var sproc = new Sproc("get_reverse_related");

            // Arguments are mapped by name, so category_id goes to @id while the two category ids
            // go to @parent_category and @child_category; @subcontentType is fixed at -1.
            contents = sproc.Parameter("@parent_category",parent_category_id)
                .Parameter("@child_category", child_category_id)
                .Parameter("@id", category_id)
                .Parameter("@subcontentType", -1)
                .GetTable().ToListingPages();

            return contents;
        }

        public List<ListingPage> GetListingPagesByRelatedToItemRelatedToListing(int category_id_needed, int category_id_item, int listing_page_id, int take, int page)
        {
           
            List<ListingPage> list = new List<ListingPage>();
            BaseController _control = new BaseController();
            // Same call as the article variant below, except for the "no-hero" string and the
            // conversion to ListingPage.
            list = _control.GetByRelatedToItemRelatedToListing(category_id_needed, category_id_item, listing_page_id, take, page, "no-hero")
                .ToListingPages();

            return list;
        }
        public List<ArticleListing> GetArticlesByRelatedToItemRelatedToListing(int category_id_needed, int category_id_item, int listing_page_id, int take, int page)
        {
            List<ArticleListing> list = new List<ArticleListing>();
            BaseController _control = new BaseController();
            list = _control.GetByRelatedToItemRelatedToListing(category_id_needed, category_id_item, listing_page_id, take, page, "hero").ToArticleListings();

            return list;
        }
       
    }
}
