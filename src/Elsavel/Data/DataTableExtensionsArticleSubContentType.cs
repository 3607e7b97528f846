/*
 * Maps rows of the generic content table to ArticleSubContentType records, or to
 * ArticleSubContentItem pairs of id and name. The full-list and light-list methods walk the rows
 * in order and call their own DataRow mapper, and the single-record method on DataTable maps only
 * the first row. The column mapping is the same as for ArticleContentType. Every column a mapper
 * reads must be in the result set, since the indexer is used without a presence check.
 */
using System.Collections.Generic;
using System.Web;
using System.Data;
using System.Data.SqlClient;

namespace Elsavel.Data
{
    public static class DataTableExtensionsArticleSubContentType
    {
        public static List<ArticleSubContentType> ToArticleSubContentTypes(this DataTable table)
        {
            List<ArticleSubContentType> items = new List<ArticleSubContentType>();
            // One record per row, in row order. An empty table gives an empty list.
            foreach (DataRow row in table.Rows) items.Add(row.ToArticleSubContentType());
            return items;
        }


        /// <summary>
        /// Light list that needs only the id and Headline columns, so a narrow query is enough.
        /// </summary>
        public static List<ArticleSubContentItem> ToArticleSubContentTypeList(this DataTable table)
        {
            List<ArticleSubContentItem> items = new List<ArticleSubContentItem>();
            foreach (DataRow row in table.Rows)
            {
                items.Add(row.ToArticleSubContentItem());
            }
            return items;
        }
        public static ArticleSubContentType ToArticleSubContentType(this DataTable table)
        {
            // Null when the table is empty. Only row zero is mapped.
            if (table.Rows.Count == 0) return null; else return table.Rows[0].ToArticleSubContentType();
        }

        public static ArticleSubContentType ToArticleSubContentType(this DataRow row)
        {
            ArticleSubContentType item = new ArticleSubContentType();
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

        public static ArticleSubContentItem ToArticleSubContentItem(this DataRow row)
        {
            ArticleSubContentItem item = new ArticleSubContentItem();
            item.id = row["id"].ToInt();
            // The sub content name comes from Headline.
            item.article_subcontent_name = row["Headline"].ToString();

            return item;
        }
    }
}
