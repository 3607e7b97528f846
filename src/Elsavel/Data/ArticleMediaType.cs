/*
 * Maps rows of the generic content table either to full ArticleMediaType records or to light
 * ArticleMediaItem pairs of id and headline. The full-list and light-list methods each walk the
 * rows in order and call their own DataRow mapper. The single-record method maps only the first
 * row. Columns are read by name with no presence check, so each query must select every column its
 * mapper reads. The light mapper needs only id and Headline.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Data;
using System.Data.SqlClient;

namespace Elsavel.Data
{
    public class ArticleMediaType
    {
        /// <summary>
        /// Fixed number that belongs to the type. It is not read from or written to any row.
        /// </summary>
        public static int Category { get { return 136; } }
        public int id { get; set; }
        public string category { get; set; }
        public int website { get; set; }
        public string cms_name { get; set; }
        public string cms_description { get; set; }
        public string keywords { get; set; }
        public string display_name_headline { get; set; }
        public string page_title { get; set; }
        public string icon { get; set; }
        public int is_active { get; set; }
        public DateTime startpublishdate { get; set; }
        public DateTime endpublishdate { get; set; }
        public DateTime createdate { get; set; }
        public DateTime modifydate { get; set; }
    }
    public static class DataTableExtensionsArticleMediaType
    {
        public static List<ArticleMediaType> ToArticleMediaTypes(this DataTable table)
        {
            List<ArticleMediaType> items = new List<ArticleMediaType>();
            foreach (DataRow row in table.Rows) items.Add(row.ToArticleMediaType());
            return items;
        }

        public static ArticleMediaType ToArticleMediaType(this DataTable table)
        {
            // Null for an empty table. Rows after the first are ignored.
            if (table.Rows.Count == 0) return null; else return table.Rows[0].ToArticleMediaType();
        }

        /// <summary>
        /// Builds the short list of id and name pairs. Because only id and Headline are read, a
        /// query that selects just those two columns is enough here.
        /// </summary>
        public static List<ArticleMediaItem> ToArticleMediaTypeList(this DataTable table)
        {
            List<ArticleMediaItem> items = new List<ArticleMediaItem>();
            foreach (DataRow row in table.Rows)
            {
                items.Add(row.ToArticleMediaItem());
            }
            return items;
        }

        public static ArticleMediaType ToArticleMediaType(this DataRow row)
        {
            ArticleMediaType item = new ArticleMediaType();
            item.id = row["id"].ToInt();
            item.website = row["intData2"].ToInt();
            item.cms_name = row["LinkLine"].ToString();
            item.cms_description = row["StringData1"].ToString();
            item.keywords = row["Keywords"].ToString();
            item.display_name_headline = row["Headline"].ToString();
            item.page_title = row["Title"].ToString();
            // The icon value is stored in the PhotoUrl column.
            item.icon = row["PhotoUrl"].ToString();
            // Archived is copied into is_active as stored.
            item.is_active = row["Archived"].ToInt();
            item.startpublishdate = row["StartPublishDate"].ToDate();
            item.endpublishdate = row["EndPublishDate"].ToDate();
            item.createdate = row["CreateDate"].ToDate();
            item.modifydate = row["ModifyDate"].ToDate();

            return item;
        }

        public static ArticleMediaItem ToArticleMediaItem(this DataRow row)
        {
            ArticleMediaItem item = new ArticleMediaItem();
            item.id = row["id"].ToInt();
            // The media name comes from Headline, the same column the full mapper puts into
            // display_name_headline.
            item.article_media_name = row["Headline"].ToString();

            return item;
        }
    }
}
