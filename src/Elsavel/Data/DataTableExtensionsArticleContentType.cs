/*
 * Maps rows of the generic content table to ArticleContentType records, or to ArticleContentItem
 * pairs of id and name for short lists. Both list methods iterate the rows in order and delegate
 * to the matching DataRow mapper. The DataTable overload of ToArticleContentType maps only the
 * first row. The full mapper needs twelve named columns to be present, and the light mapper needs
 * only id and Headline.
 */
using System.Collections.Generic;
using System.Web;
using System.Data;
using System.Data.SqlClient;

namespace Elsavel.Data
{
    public static class DataTableExtensionsArticleContentType
    {
        public static List<ArticleContentType> ToArticleContentTypes(this DataTable table)
        {
            List<ArticleContentType> items = new List<ArticleContentType>();
            foreach (DataRow row in table.Rows) items.Add(row.ToArticleContentType());
            return items;
        }

        public static ArticleContentType ToArticleContentType(this DataTable table)
        {
            // Null for an empty table. Later rows are ignored.
            if (table.Rows.Count == 0) return null; else return table.Rows[0].ToArticleContentType();
        }

        /// <summary>
        /// Light list: each row is reduced to its id and its Headline, and an empty table gives an
        /// empty list.
        /// </summary>
        public static List<ArticleContentItem> ToArticleContentTypeList(this DataTable table)
        {
            List<ArticleContentItem> items = new List<ArticleContentItem>();
            foreach (DataRow row in table.Rows)
            {
                items.Add(row.ToArticleContentItem());
            }
            return items;
        }
        public static ArticleContentType ToArticleContentType(this DataRow row)
        {
            ArticleContentType item = new ArticleContentType();
            item.id = row["id"].ToInt();
            item.website = row["intData2"].ToInt();
            item.cms_name = row["LinkLine"].ToString();
            item.cms_description = row["StringData1"].ToString();
            item.keywords = row["Keywords"].ToString();
            item.display_name_headline = row["Headline"].ToString();
            item.page_title = row["Title"].ToString();
            // Archived is copied into is_active as stored, through ToInt.
            item.is_active = row["Archived"].ToInt();
            item.startpublishdate = row["StartPublishDate"].ToDate();
            item.endpublishdate = row["EndPublishDate"].ToDate();
            item.createdate = row["CreateDate"].ToDate();
            item.modifydate = row["ModifyDate"].ToDate();

            return item;
        }

        public static ArticleContentItem ToArticleContentItem(this DataRow row)
        {
            ArticleContentItem item = new ArticleContentItem();
            item.id = row["id"].ToInt();
            // The name is taken from Headline, the column the full mapper stores as
            // display_name_headline.
            item.article_content_name = row["Headline"].ToString();

            return item;
        }
    }
}
