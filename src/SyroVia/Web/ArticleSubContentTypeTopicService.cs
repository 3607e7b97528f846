/*
 * Loads article sub-content type topics through the Elsavel Database object, either one by id or
 * as a list filtered by website and category. For the list, each topic gets its first related
 * listing page, and that page gets its first sub and tertiary menus from MenuService. A separate
 * list method returns the same rows mapped to ArticleSubContentTopicItem, with no menu lookups.
 */
using System.Collections.Generic;
using Elsavel.Data;
using System.Linq;
using System.Web;

namespace SyroVia.Web
{
    public class ArticleSubContentTypeTopicService
    {

        public ArticleSubContentTypeTopic GetArticleSubContentTypeTopicById(int id)
        {
            // The new instance here is replaced, so the result is whatever
            // ToArticleSubContentTypeTopic maps from the row d.Get returns.
            ArticleSubContentTypeTopic item = new ArticleSubContentTypeTopic();
            Database d = new Database(null, null);

            item = d.Get(id).ToArticleSubContentTypeTopic();

            return item;
        }
        public List<ArticleSubContentTypeTopic> GetArticleSubContentTypeTopic(int website_id, int category, string order_by)
        {
            List<ArticleSubContentTypeTopic> items = new List<ArticleSubContentTypeTopic>();
            Database d = new Database(null, null);

            items = d.GetByWebsiteIdCategory(website_id, category, order_by).ToArticleSubContentTypeTopics();

            foreach (ArticleSubContentTypeTopic beautyPost in items)
            {
                MenuService service = new MenuService();

                // Related listing pages are fetched per topic, so N topics cost N related-page
                // queries plus up to 2N menu queries; only the first page is kept.
                var listingPage = d.GetRelated(ListingPage.Category, beautyPost.id, -1).ToListingPages().FirstOrDefault();

                if (listingPage != null)
                {

                    List<Menu> menuItems = service.GetMenuAndChildrenRelatedToContent(listingPage.id, (int)Menu.SubCategories.Sub); //sub menu
                    Menu item = menuItems.FirstOrDefault();

                    if (item != null)
                    {
                        listingPage.sub_menu = item;
                    }

                    List<Menu> menuItems2 = service.GetMenuAndChildrenRelatedToContent(listingPage.id, (int)Menu.SubCategories.Tertiary); //tertiary menu
                    Menu item2 = menuItems2.FirstOrDefault();

                    if (menuItems2 != null)
                    {
                        listingPage.tertiary_menu = item2;
                    }

                }

                // Assigned even when no listing page was found, so listing_page is null in that
                // case.
                beautyPost.listing_page = listingPage;
            }

            return items;
        }
        /// <summary>
        /// Same filter and ordering as GetArticleSubContentTypeTopic, without the listing page or
        /// menu steps.
        /// </summary>
        public List<ArticleSubContentTopicItem> GetArticleSubContentTypeTopicList(int website_id, int category, string order_by)
        {
            List<ArticleSubContentTopicItem> items = new List<ArticleSubContentTopicItem>();
            Database d = new Database(null, null);

            items = d.GetByWebsiteIdCategory(website_id, category, order_by).ToArticleSubContentTypeTopicList();



            return items;
        }
    }
}
