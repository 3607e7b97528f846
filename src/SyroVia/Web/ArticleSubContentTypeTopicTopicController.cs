/*
 * Three CMS lookups, each creating an ArticleSubContentTypeTopicService and making one query. None
 * lets an exception reach the caller. A null or empty result is turned into an exception so that
 * it takes the same catch path as a real failure. That path logs through the inherited log and
 * returns a placeholder whose name field starts with "FAILED" and carries the exception message.
 * Callers must therefore look for that marker instead of catching errors.
 */
using System;
using System.Collections.Generic;
using Elsavel.Data;

namespace SyroVia.Web
{
	public class ArticleSubContentTypeTopicTopicController : BaseController
	{
		/// <summary>
		/// Returns the topic for content_id. On failure it returns a new object with cms_name
		/// "FAILED" and cms_description set to "Exception: " plus the message.
		/// </summary>
		public ArticleSubContentTypeTopic GetById(int content_id) //by cms
		{
			try
			{
				ArticleSubContentTypeTopic topic = new ArticleSubContentTypeTopic();
				ArticleSubContentTypeTopicService s = new ArticleSubContentTypeTopicService();
				topic = s.GetArticleSubContentTypeTopicById(content_id);

				// Throwing here sends the not-found case through the catch below, so it is logged
				// and answered like any other failure.
				if (topic == null)
				{
					throw new Exception("No Article SubContent Type was returned.");
				}

				return topic;
			}
			catch (Exception ex)
			{
				log.Exception(ex, "SubContent Type Error");
				ArticleSubContentTypeTopic err_subcontent = new ArticleSubContentTypeTopic();
				err_subcontent.cms_name = "FAILED";
				err_subcontent.cms_description = "Exception: " + ex.Message;
				return err_subcontent;
			}
		}

        /// <summary>
        /// Passes website_id, category and order_by to the service. The result is never empty: a
        /// null or empty list becomes a one-element list holding the FAILED placeholder.
        /// </summary>
        public List<ArticleSubContentTypeTopic> GetRelated(int website_id, int category, string order_by = null, int start = 0, int take = 0) //by cms
		{
            try
            {
                List<ArticleSubContentTypeTopic> ArticleSubContentTypeTopics = new List<ArticleSubContentTypeTopic>();
                ArticleSubContentTypeTopicService s = new ArticleSubContentTypeTopicService();
                ArticleSubContentTypeTopics = s.GetArticleSubContentTypeTopic(website_id, category, order_by);

                if (ArticleSubContentTypeTopics == null || ArticleSubContentTypeTopics.Count == 0)
                {
                    throw new Exception("No Media Content Type was returned.");
                }

                return ArticleSubContentTypeTopics;
            }
            catch (Exception ex)
            {
                log.Exception(ex, "SubContent Type Error");
                ArticleSubContentTypeTopic err_subcontent = new ArticleSubContentTypeTopic();
                List<ArticleSubContentTypeTopic> ArticleSubContentTypeTopics = new List<ArticleSubContentTypeTopic>();
                err_subcontent.cms_name = "FAILED";
                err_subcontent.cms_description = "Exception: " + ex.Message;
                ArticleSubContentTypeTopics.Add(err_subcontent);
                return ArticleSubContentTypeTopics;
            }
		}

        /// <summary>
        /// Same flow as GetRelated, but over ArticleSubContentTopicItem. That type's only error
        /// field is article_subcontent_topic_name, so the marker there reads "FAILED - Exception: "
        /// followed by the message.
        /// </summary>
        public List<ArticleSubContentTopicItem> GetRelatedList(int website_id, int category, string order_by = null, int start = 0, int take = 0) //by cms
        {
            try
            {
                List<ArticleSubContentTopicItem> ArticleSubContentTopicItems = new List<ArticleSubContentTopicItem>();
                ArticleSubContentTypeTopicService s = new ArticleSubContentTypeTopicService();
                ArticleSubContentTopicItems = s.GetArticleSubContentTypeTopicList(website_id, category, order_by);

                if (ArticleSubContentTopicItems == null || ArticleSubContentTopicItems.Count == 0)
                {
                    throw new Exception("No Media Content Type was returned.");
                }

                return ArticleSubContentTopicItems;
            }
            catch (Exception ex)
            {
                log.Exception(ex, "SubContent Type Error");
                ArticleSubContentTopicItem err_subcontent = new ArticleSubContentTopicItem();
                List<ArticleSubContentTopicItem>  ArticleSubContentTopicItems = new List<ArticleSubContentTopicItem>();
                err_subcontent.article_subcontent_topic_name = "FAILED - Exception: " + ex.Message;
                ArticleSubContentTopicItems.Add(err_subcontent);
                return ArticleSubContentTopicItems;
            }
        }

		
	}
}
