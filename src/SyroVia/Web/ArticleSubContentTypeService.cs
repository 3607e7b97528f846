/*
 * Loads article sub-content types. For the full model list it attaches each item's listing page,
 * that page's sub and tertiary menus, and the item's topics. GetArticleSubContentType makes
 * per-item calls: one for the listing page, two menu lookups when a page exists, and one cached
 * topics query. A category with 10 items can therefore cost up to 40 extra calls. The by-id and
 * item-list methods only convert the base rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Elsavel.Data;



namespace SyroVia.Web
{
    public class ArticleSubContentTypeService
    {
        // GET single 
        public ArticleSubContentType GetArticleSubContentTypeById(int id)
        {
            ArticleSubContentType cls = new ArticleSubContentType();
            Database db = new Database();
            cls = db.Get(id).ToArticleSubContentType();

            return cls;
        }

        public List<ArticleSubContentType> GetArticleSubContentType(int website_id, int category, string order_by)
        {
            MenuService menuService = new MenuService();
            List<ArticleSubContentType> list = new List<ArticleSubContentType>();
            Database db = new Database();
            list = db.GetByWebsiteIdCategory(website_id, category, order_by).ToArticleSubContentTypes();

            foreach (ArticleSubContentType item in list)
            {
                //get our listing page from guid field
                //listing_page needs to be present for this to pull.
                ListingPage listing_page = db.GetRelated(ListingPage.Category, item.id, -1).ToListingPages().FirstOrDefault();

                if (listing_page != null)
                {
                    //pull submenu by taxonomy = 8
                    List<Menu> subMenus = menuService.GetMenuAndChildrenRelatedToContent(listing_page.id, (int)Menu.SubCategories.Sub);
                    // Only the first menu returned is attached; an empty list leaves sub_menu
                    // unset.
                    Menu subMenu = subMenus.FirstOrDefault();

                    if (subMenu != null)
                    {
                        listing_page.sub_menu = subMenu;
                    }

                    //pull subMenu by taxonomy 9
                    List<Menu> thirdMenus = menuService.GetMenuAndChildrenRelatedToContent(listing_page.id, (int)Menu.SubCategories.Tertiary);
                    Menu thirdMenu = thirdMenus.FirstOrDefault();

                    if (thirdMenus != null)
                    {
                        listing_page.tertiary_menu = thirdMenu;
                    }
                }

                item.listing_page = listing_page;

                //pull topics
                List<ArticleSubContentTypeTopic> topics = new List<ArticleSubContentTypeTopic>();
                // Topics are read through the cache with an absolute expiry four hours from now,
                // so topic edits can take up to four hours to show here.
                topics = db.GetRelatedCached(ArticleSubContentTypeTopic.Category, item.id, DateTime.Now.AddHours(4), -1).ToArticleSubContentTypeTopics();

                // An empty topic result leaves article_subcontenttype_topicList at the model's
                // default instead of setting it to an empty list.
                if (topics != null && topics.Count > 0)
                    item.article_subcontenttype_topicList = topics;
            }

            return list;
        }

        public List<ArticleSubContentItem> GetArticleSubContentTypeList(int website_id, int category, string order_by)
        {
            List<ArticleSubContentItem> list = new List<ArticleSubContentItem>();
            Database db = new Database();

            list = db.GetByWebsiteIdCategory(website_id, category, order_by).ToArticleSubContentTypeList();

            return list;
        }
    }
}
