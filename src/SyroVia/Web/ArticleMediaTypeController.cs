/*
 * Serves article media type lookups as Web API actions, each handing the request to a new
 * ArticleMediaTypeService. Every action wraps the service call in try/catch. A null or empty
 * result is raised as an exception, logged through the inherited log field and replaced by a
 * sentinel whose name field reads "FAILED" and carries the message. Callers therefore get a normal
 * payload rather than an error status and must test that field.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Web;
using System.Web.Http;
using Elsavel;
using Elsavel.Data;
namespace SyroVia.Web
{
    public class ArticleMediaTypeController : BaseController
    {
        /// <summary>
        /// content_id is passed to the service as the row id. A missing row comes back as null and
        /// is rejected below, so it takes the same failure path as a database exception.
        /// </summary>
        public ArticleMediaType GetById(int content_id)
        {
            try
            {
                ArticleMediaType item = new ArticleMediaType();
                ArticleMediaTypeService service = new ArticleMediaTypeService();
                item = service.GetArticleMediaTypeById(content_id);

                //Check for errors.
                if (item == null)
                {
                    throw new Exception("No Article Media Type was returned.");
                }

                return item;

            }
            catch (Exception exception)
            {
                // The full exception, with its stack trace, goes to the log before the sentinel is
                // built; the response itself carries only Message.
                log.Exception(exception, "Media Type Error");

                //show exception message on failed api
                ArticleMediaType failed = new ArticleMediaType();
                failed.cms_name = "FAILED";
                failed.cms_description = "Exception: " + exception.Message;
                return failed;
            }
        }

        /// <summary>
        /// An empty list counts as a failure. A caller therefore never sees an empty array, only
        /// the matches or a one-element list holding the "FAILED" sentinel.
        /// </summary>
        public List<ArticleMediaType> GetRelated(int website_id, int category, string order_by = null, int start = 0, int take = 0)
        {
            try
            {
                List<ArticleMediaType> list = new List<ArticleMediaType>();
                ArticleMediaTypeService service = new ArticleMediaTypeService();
                list = service.GetArticleMediaType(website_id, category, order_by);

                //Check for errors.
                if (list == null || list.Count == 0)
                {
                    throw new Exception("No Media Content Type was returned.");
                }

                return list;
            }
            catch (Exception exception)
            {
                log.Exception(exception, "Media Type Error");

                //show exception message on failed api
                ArticleMediaType item = new ArticleMediaType();
                List<ArticleMediaType> failed = new List<ArticleMediaType>();
                item.cms_name = "FAILED";
                item.cms_description = "Exception: " + exception.Message;
                failed.Add(item);
                return failed;
            }
        }

        /// <summary>
        /// Runs the same query as GetRelated but returns ArticleMediaItem, which has no description
        /// field. The failure text is packed into article_media_name, e.g. "FAILED - Exception: No
        /// Media Content Type was returned."
        /// </summary>
        public List<ArticleMediaItem> GetRelatedList(int website_id, int category, string order_by = null, int start = 0, int take = 0)
        {
            try
            {
                List<ArticleMediaItem> list = new List<ArticleMediaItem>();
                ArticleMediaTypeService service = new ArticleMediaTypeService();
                list = service.GetArticleMediaTypeList(website_id, category, order_by);

                //Check for errors.
                if (list == null || list.Count == 0)
                {
                    throw new Exception("No Media Content Type was returned.");
                }

                return list;
            }
            catch (Exception exception)
            {
                log.Exception(exception, "Media Type Error");

                //show exception message on failed api
                ArticleMediaItem item = new ArticleMediaItem();
                List<ArticleMediaItem> failed = new List<ArticleMediaItem>();
                item.article_media_name = "FAILED - Exception: " + exception.Message;
                failed.Add(item);
                return failed;
            }
        }

    }
}
