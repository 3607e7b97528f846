/*
 * Web API controller that passes article listing queries to ArticleListingService. Listings can be
 * requested by content type and sub type, by listing page, by a record and category, or by items
 * related to a listing page. On any exception, each action logs under "Article Listing" and
 * returns a one-item list whose link_headline is "FAILED" and whose teaser holds the exception
 * message. Callers must check for that item to tell a failure from a real listing.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Web.Http;

namespace SyroVia.Web
{
    public class ArticleListingController : BaseController
    {
        /// <summary>
        /// The fourth service argument receives page here, while ArticleController passes a start
        /// offset in the same position; the last argument is 0.
        /// </summary>
        public List<Elsavel.Data.ArticleListing> Get(int article_content_type, int article_content_sub_type, int take, int page)
        {
            try
            {
                ArticleListingService service = new ArticleListingService();
                return service.GetByArticleContentType(article_content_type, article_content_sub_type, take, page, 0);
            }
            catch (Exception r)
            {
                log.Exception(r, "Article Listing");
                List<Elsavel.Data.ArticleListing> serrors = new List<Elsavel.Data.ArticleListing>();
                Elsavel.Data.ArticleListing serror = new Elsavel.Data.ArticleListing();
                serror.link_headline = "FAILED";
                serror.teaser = "Exception: " + r.Message;
                serrors.Add(serror);
                return serrors;

            }
        }
        /// <summary>
        /// Single-argument overload of Get; Web API chooses between the two overloads by the
        /// parameters present in the request.
        /// </summary>
        public List<Elsavel.Data.ArticleListing> Get(int listing_page_id)
        {
            try
            {
                ArticleListingService service = new ArticleListingService();
                // Fixed arguments for the listing page lookup: the article category, an empty string,
                // take 13, page 1.
                return service.GetByListingPageRelated(listing_page_id, Elsavel.Data.Articles.Category, "", 13, 1, 0);
            }
            catch (Exception r)
            {
                log.Exception(r, "Article Listing");
                List<Elsavel.Data.ArticleListing> serrors = new List<Elsavel.Data.ArticleListing>();
                Elsavel.Data.ArticleListing serror = new Elsavel.Data.ArticleListing();
                serror.link_headline = "FAILED";
                serror.teaser = "Exception: " + r.Message;
                serrors.Add(serror);
                return serrors;

            }
        }
        public List<Elsavel.Data.ArticleListing> GetByRelated(int id, int category, int page, int take)
        {
            try
            {
                ArticleListingService service = new ArticleListingService();
                // Same service call as the listing page overload, but with caller-chosen id,
                // category, take and page. The service takes take before page, the reverse of this
                // method's parameter order.
                return service.GetByListingPageRelated(id, category, "", take, page, 0);
            }
            catch (Exception r)
            {
                log.Exception(r, "Article Listing");
                List<Elsavel.Data.ArticleListing> serrors = new List<Elsavel.Data.ArticleListing>();
                Elsavel.Data.ArticleListing serror = new Elsavel.Data.ArticleListing();
                serror.link_headline = "FAILED";
                serror.teaser = "Exception: " + r.Message;
                serrors.Add(serror);
                return serrors;

            }
        }

        public List<Elsavel.Data.ArticleListing> GetArticlesRelatedToItemRelatedToListing(int category_id_needed, int category_id_item, int listing_page_id, int start = 0, int take = 0)
        {
            try
            {
                List<Elsavel.Data.ArticleListing> gallery = new List<Elsavel.Data.ArticleListing>();

                ArticleListingService service = new ArticleListingService();
                // The service takes take before start, the reverse of this method's parameters;
                // when both are omitted, each defaults to 0.
                gallery = service.GetArticlesByRelatedToItemRelatedToListing(category_id_needed, category_id_item, listing_page_id, take, start);

                // An empty result is treated as a failure, so the caller receives the FAILED item
                // instead of an empty list.
                if ((gallery == null) || (gallery.Count == 0))
                {
                    throw new Exception("No related gallerys were returned.");
                }

                return gallery;
            }
            catch (Exception r)
            {
                log.Exception(r, "Article Listing");
                List<Elsavel.Data.ArticleListing> serrors = new List<Elsavel.Data.ArticleListing>();
                Elsavel.Data.ArticleListing serror = new Elsavel.Data.ArticleListing();
                serror.link_headline = "FAILED";
                serror.teaser = "Exception: " + r.Message;
                serrors.Add(serror);
                return serrors;

            }
        }
    }
}
