/*
 * Reads article content types through a new Elsavel.Data.Database created in each call, so no
 * state is kept between calls. A type can be fetched by id, or a website's types can be fetched
 * filtered by category and sorted by the given order_by. That filtered set comes back either as
 * full content types, each with a listing page attached, or as plain ArticleContentItem entries.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Net.Mail;
using System.Web.Script.Serialization;
using MySqlConnector;
using Elsavel.Data;

namespace SyroVia.Web
{
    public class ArticleContentTypeService
    {
        public Elsavel.Data.ArticleContentType GetArticleContentTypeById(int id)
        {
            Elsavel.Data.ArticleContentType contentType = new Elsavel.Data.ArticleContentType();
            Elsavel.Data.Database db = new Elsavel.Data.Database();

            // Looks up the row by id alone and maps it to a content type; the returned object is
            // the one produced by that mapping, not the instance created above.
            contentType = db.Get(id).ToArticleContentType();

            return contentType;
        }
        public List<Elsavel.Data.ArticleContentType> GetArticleContentType(int website_id, int category, string order_by)
        {
            List<Elsavel.Data.ArticleContentType> contents = new List<Elsavel.Data.ArticleContentType>();
            Elsavel.Data.Database db = new Elsavel.Data.Database();

            contents = db.GetByWebsiteIdCategory(website_id, category, order_by).ToArticleContentTypes();

            ListingPageController lpController = new ListingPageController();

            foreach (Elsavel.Data.ArticleContentType content in contents)
            {
                Elsavel.Data.ListingPage listingPage = new Elsavel.Data.ListingPage();
                Elsavel.Data.ListingPage listingPageMP = new Elsavel.Data.ListingPage();
                Elsavel.Data.ListingPage listingPagePC = new Elsavel.Data.ListingPage();
                Elsavel.Data.ListingPage listingPagedefault = new Elsavel.Data.ListingPage();

                // Takes the first ListingPage related to this content type, passing -1 as the last
                // argument. When nothing is related, FirstOrDefault yields null and the next line
                // substitutes an empty ListingPage, so listing_page is never left null on a
                // returned item.
                listingPage = db.GetRelated(Elsavel.Data.ListingPage.Category, content.id, -1).ToListingPages().FirstOrDefault();

                content.listing_page = listingPage ?? listingPagedefault;
            }

            return contents;
        }
        public List<Elsavel.Data.ArticleContentItem> GetArticleContentTypeList(int website_id, int category, string order_by)
        {
            List<Elsavel.Data.ArticleContentItem> contents = new List<Elsavel.Data.ArticleContentItem>();
            Elsavel.Data.Database db = new Elsavel.Data.Database();

            // Runs the same website and category query as GetArticleContentType but maps it to
            // ArticleContentItem, with no per-item listing page lookup, so it makes one database
            // call.
            contents = db.GetByWebsiteIdCategory(website_id, category, order_by).ToArticleContentTypeList();

            return contents;
        }

    }
}
