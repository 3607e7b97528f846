/*
 * Maps rows of the generic content table to ArticleSubContentTypeTopic records, or to
 * ArticleSubContentTopicItem pairs of id and name. Each list method walks the rows in order and
 * hands each one to its DataRow mapper. The single-record DataTable overload returns null for no
 * rows and otherwise maps the first row. The full mapper reads the same twelve columns as the
 * content and sub content type mappers, and all of them must be present in the result set.
 */
using System.Collections.Generic;
using System.Web;
using System.Data;
using System.Data.SqlClient;

namespace Elsavel.Data
{
    public static class DataTableExtensionsArticleSubContentTypeTopic
    {
        public static List<ArticleSubContentTypeTopic> ToArticleSubContentTypeTopics(this DataTable table)
        {
            List<ArticleSubContentTypeTopic> items = new List<ArticleSubContentTypeTopic>();
            // Keeps row order. An empty table yields an empty list.
            foreach (DataRow row in table.Rows) items.Add(row.ToArticleSubContentTypeTopic());
            return items;
        }

        /// <summary>
        /// Light list built from only the id and Headline of each row.
        /// </summary>
        public static List<ArticleSubContentTopicItem> ToArticleSubContentTypeTopicList(this DataTable table)
        {
            List<ArticleSubContentTopicItem> items = new List<ArticleSubContentTopicItem>();
            foreach (DataRow row in table.Rows)
            {
                items.Add(row.ToArticleSubContentTopicItem());
            }
            return items;
        }

        public static ArticleSubContentTypeTopic ToArticleSubContentTypeTopic(this DataTable table)
        {
            // Null for an empty table. Rows after the first are ignored.
            if (table.Rows.Count == 0) return null; else return table.Rows[0].ToArticleSubContentTypeTopic();
        }

        public static ArticleSubContentTypeTopic ToArticleSubContentTypeTopic(this DataRow row)
        {
            ArticleSubContentTypeTopic item = new ArticleSubContentTypeTopic();
            item.id = row["id"].ToInt();
            item.website = row["intData2"].ToInt();
            item.cms_name = row["LinkLine"].ToString();
            item.cms_description = row["StringData1"].ToString();
            item.keywords = row["Keywords"].ToString();
            item.display_name_headline = row["Headline"].ToString();
            item.page_title = row["Title"].ToString();
            // Archived is copied into is_active as stored.
            item.is_active = row["Archived"].ToInt();
            item.startpublishdate = row["StartPublishDate"].ToDate();
            item.endpublishdate = row["EndPublishDate"].ToDate();
            item.createdate = row["CreateDate"].ToDate();
            item.modifydate = row["ModifyDate"].ToDate();

            return item;
        }

        public static ArticleSubContentTopicItem ToArticleSubContentTopicItem(this DataRow row)
        {
            ArticleSubContentTopicItem item = new ArticleSubContentTopicItem();
            item.id = row["id"].ToInt();
            // The topic name is read from Headline, the same column as display_name_headline in
            // the full mapper.
            item.article_subcontent_topic_name = row["Headline"].ToString();

            return item;
        }
    }
}
