/*
 * Loads article media types from the Elsavel database, opening a new Database on each call and
 * converting the returned rows with the matching To... methods. GetArticleMediaType and
 * GetArticleMediaTypeList run the same website-and-category query and differ only in the shape
 * they convert to. Nothing here checks for null or empty results; the controller does that.
 */
using System.Collections.Generic;
using System.Web;
using Elsavel.Data;


namespace SyroVia.Web
{
    public class ArticleMediaTypeService
    {
        // GET single 
        public ArticleMediaType GetArticleMediaTypeById(int id)
        {
            ArticleMediaType cls = new ArticleMediaType();
            Database db = new Database();

            cls = db.Get(id).ToArticleMediaType();

            return cls;
        }

        public List<ArticleMediaType> GetArticleMediaType(int website_id, int category, string order_by)
        {
            List<ArticleMediaType> list = new List<ArticleMediaType>();
            Database db = new Database();

            list = db.GetByWebsiteIdCategory(website_id, category, order_by).ToArticleMediaTypes();

            return list;
        }

        public List<ArticleMediaItem> GetArticleMediaTypeList(int website_id, int category, string order_by)
        {
            List<ArticleMediaItem> list = new List<ArticleMediaItem>();
            Database db = new Database();

            list = db.GetByWebsiteIdCategory(website_id, category, order_by).ToArticleMediaTypeList();

            return list;
        }

    }
}
