/*
 * Looks up display ad tag records through Database. One service method fetches a single row by id
 * and converts it to Articles. The other two fetch rows related to a content id under the
 * AdTagsDisplay category with a sub-content value of -1, either directly or through a cached
 * variant that also takes a cache time. The controller class has no members, and the service
 * builds a new Database on every call, so no state is shared between calls.
 */
using System;
using System.Collections.Generic;
using System.Web.Services;
using Elsavel;
using Elsavel.Data;
using static Elsavel.DateTimeExtensions;
using static Elsavel.ObjectExtensions;
using static Elsavel.StringExtensions;
using static Elsavel.DataTableExtensions;

namespace SyroVia.Web
{
    public class AdTagDisplayController : BaseController
    {
        
    }

    public class AdTagDisplayService{

        public Articles GetArticleById(int id)
        {
            // The empty instance made here is replaced by the converted query result two lines
            // down.
            var returnItem = new Articles();
            var db = new Database();

            returnItem = db.Get(id).ToArticles();
            
            return returnItem;
        }

        public List<AdTagsDisplay> GetAdTagsRelatedToContent(int id)
        {
            var articles = new List<AdTagsDisplay>();
            var db = new Database();
            int type = AdTagsDisplay.Category;
            int subContent = -1;
            articles = db.GetRelated(type, id, subContent).ToAdTagsDisplays();
            return articles;
        }
        /// <summary>
        /// Same lookup as the uncached method, except that GetRelatedCached also receives
        /// cachetime.
        /// </summary>
        public List<AdTagsDisplay> GetAdTagsRelatedToContentCached(int id, DateTime cachetime)
        {
            var articles = new List<AdTagsDisplay>();
            var db = new Database();
            int type = AdTagsDisplay.Category;
            int subContent = -1;
            articles = db.GetRelatedCached(type, id, cachetime, subContent).ToAdTagsDisplays();
            return articles;
        }
    }
}
