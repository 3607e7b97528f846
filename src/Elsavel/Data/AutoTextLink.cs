/*
 * Maps rows of the generic content table to AutoTextLink records. Each record pairs a keyword or
 * phrase with a URL and a URL target. The DataTable overloads delegate to the DataRow mapper: one
 * maps every row into a list, and the other maps only the first row or returns null. Every mapped
 * column must be present in the result set, because the indexer is used without a presence check.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Data;
using System.Data.SqlClient;

namespace Elsavel.Data
{
    public class AutoTextLink
    {
        /// <summary>
        /// Fixed number for the type. The mapper does not touch it.
        /// </summary>
        public static int Category { get { return 144; } }
        public int id { get; set; }
        public int website { get; set; }
        public string cms_name { get; set; }
        public string cms_description { get; set; }
        public string keywords { get; set; }
        public string keyword_or_phrase { get; set; }
        public string url { get; set; }
        public string url_target { get; set; }
        public int is_active { get; set; }
        public DateTime startpublishdate { get; set; }
        public DateTime endpublishdate { get; set; }
        public DateTime createdate { get; set; }
        public DateTime modifydate { get; set; }
    }

    public static class DataTableExtensionsAutoTextLink
    {
        public static List<AutoTextLink> ToAutoTextLinks(this DataTable table)
        {
            List<AutoTextLink> items = new List<AutoTextLink>();
            // Row order is kept. No rows give an empty list.
            foreach (DataRow row in table.Rows) items.Add(row.ToAutoTextLink());
            return items;
        }

        public static AutoTextLink ToAutoTextLink(this DataTable table)
        {
            if (table.Rows.Count == 0) return null; else return table.Rows[0].ToAutoTextLink();
        }

        public static AutoTextLink ToAutoTextLink(this DataRow row)
        {
            AutoTextLink item = new AutoTextLink();
            item.id = row["id"].ToInt();
            item.website = row["intData2"].ToInt();
            item.cms_name = row["LinkLine"].ToString();
            item.cms_description = row["StringData1"].ToString();
            item.keywords = row["Keywords"].ToString();
            // keyword_or_phrase is read from Headline, while keywords comes from the separate
            // Keywords column, so the two must not be confused when editing.
            item.keyword_or_phrase = row["Headline"].ToString();
            item.url = row["URL"].ToString();
            // url_target is held in the ColumnistPhoto column.
            item.url_target = row["ColumnistPhoto"].ToString();
            // Archived is copied into is_active as stored.
            item.is_active = row["Archived"].ToInt();
            item.startpublishdate = row["StartPublishDate"].ToDate();
            item.endpublishdate = row["EndPublishDate"].ToDate();
            item.createdate = row["CreateDate"].ToDate();
            item.modifydate = row["ModifyDate"].ToDate();

            return item;
        }
    }
}
