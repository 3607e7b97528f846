/*
 * Serves article sub-content type lookups as Web API actions, each handing the request to a new
 * ArticleSubContentTypeService. A null or empty result is raised as an exception, logged under
 * "SubContent Type Error" and turned into a sentinel response whose name field starts with
 * "FAILED" and carries the message. The HTTP call therefore still succeeds, and clients must test
 * that field to detect failure.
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
    public class ArticleSubContentTypeController : BaseController
    {
        /// <summary>
        /// A missing row comes back from the service as null and is turned into an exception, so it
        /// ends in the same sentinel as a database failure.
        /// </summary>
        public ArticleSubContentType GetById(int content_id)
        {
            try
            {
                ArticleSubContentType item = new ArticleSubContentType();
                ArticleSubContentTypeService service = new ArticleSubContentTypeService();
                item = service.GetArticleSubContentTypeById(content_id);

                //Check for errors.
                if (item == null)
                {
                    throw new Exception("No Article SubContent Type was returned.");
                }

                return item;

            }
            catch (Exception exception)
            {
                log.Exception(exception, "SubContent Type Error");

                //show exception message on failed api
                ArticleSubContentType failed = new ArticleSubContentType();
                failed.cms_name = "FAILED";
                failed.cms_description = "Exception: " + exception.Message;
                return failed;
            }
        }

        /// <summary>
        /// Returns the fully enriched models: listing page, menus and topics, all loaded by the
        /// service. An empty result is reported as a one-element list holding the "FAILED"
        /// sentinel, never as an empty array.
        /// </summary>
        public List<ArticleSubContentType> GetRelated(int website_id, int category, string order_by = null, int start = 0, int take = 0)
        {
            try
            {
                List<ArticleSubContentType> list = new List<ArticleSubContentType>();
                ArticleSubContentTypeService service = new ArticleSubContentTypeService();
                list = service.GetArticleSubContentType(website_id, category, order_by);

                //Check for errors.
                if (list == null || list.Count == 0)
                {
                    throw new Exception("No Media Content Type was returned.");
                }

                return list;
            }
            catch (Exception exception)
            {
                log.Exception(exception, "SubContent Type Error");

                //show exception message on failed api
                ArticleSubContentType item = new ArticleSubContentType();
                List<ArticleSubContentType> failed = new List<ArticleSubContentType>();
                item.cms_name = "FAILED";
                item.cms_description = "Exception: " + exception.Message;
                failed.Add(item);
                return failed;
            }
        }
        /// <summary>
        /// Returns the lighter item shape without enrichment. The failure text goes into
        /// article_subcontent_name, because this type has no description field.
        /// </summary>
        public List<ArticleSubContentItem> GetRelatedList(int website_id, int category, string order_by = null, int start = 0, int take = 0)
        {
            try
            {
                List<ArticleSubContentItem> list = new List<ArticleSubContentItem>();
                ArticleSubContentTypeService service = new ArticleSubContentTypeService();
                list = service.GetArticleSubContentTypeList(website_id, category, order_by);

                //Check for errors.
                if (list == null || list.Count == 0)
                {
                    throw new Exception("No Media Content Type was returned.");
                }

                return list;
            }
            catch (Exception exception)
            {
                log.Exception(exception, "SubContent Type Error");

                //show exception message on failed api
                ArticleSubContentItem item = new ArticleSubContentItem();
                List<ArticleSubContentItem> failed = new List<ArticleSubContentItem>();
                item.article_subcontent_name = "FAILED - Exception: " + exception.Message;
                failed.Add(item);
                return failed;
            }
        }

    }
}
