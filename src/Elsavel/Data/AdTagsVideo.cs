/*
 * Maps rows of the generic content table to AdTagsVideo records. The DataTable methods delegate to
 * the DataRow mapper. The list form maps every row, and the single form maps the first row or
 * returns null. All thirteen mapped columns are read by name without checking that they exist, so
 * a query feeding these methods must select each of them. This type has no page_title or DFP tag
 * fields, unlike AdTagsDisplay.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Data;
using System.Data.SqlClient;

namespace Elsavel.Data
{
    public class AdTagsVideo
    {
        /// <summary>
        /// Fixed number that belongs to the type. The mapper does not use it.
        /// </summary>
        public static int Category { get { return 108; } }
        public int id { get; set; }
        public int website { get; set; }
        public string cms_name { get; set; }
        public string cms_description { get; set; }
        public string keywords { get; set; }
        public string display_name_headline { get; set; }
        public string url { get; set; }
        public string adtag { get; set; }
        public int is_active { get; set; }
        public DateTime startpublishdate { get; set; }
        public DateTime endpublishdate { get; set; }
        public DateTime createdate { get; set; }
        public DateTime modifydate { get; set; }
    }

    public static class DataTableExtensionsAdTagsVideo
    {
        public static List<AdTagsVideo> ToAdTagsVideos(this DataTable table)
        {
            List<AdTagsVideo> items = new List<AdTagsVideo>();
            // One record per row, in table order. An empty table yields an empty list.
            foreach (DataRow row in table.Rows) items.Add(row.ToAdTagsVideo());
            return items;
        }

        public static AdTagsVideo ToAdTagsVideo(this DataTable table)
        {
            // Returns null for an empty table and ignores every row after the first.
            if (table.Rows.Count == 0) return null; else return table.Rows[0].ToAdTagsVideo();
        }

        public static AdTagsVideo ToAdTagsVideo(this DataRow row)
        {
            AdTagsVideo item = new AdTagsVideo();
            item.id = row["id"].ToInt();
            item.website = row["intData2"].ToInt();
            item.cms_name = row["LinkLine"].ToString();
            item.cms_description = row["StringData1"].ToString();
            item.keywords = row["Keywords"].ToString();
            item.display_name_headline = row["Headline"].ToString();
            item.url = row["URL"].ToString();
            // The video tag is read from StringData9, not StringData10 as in AdTagsDisplay, so the
            // two ad tag types cannot share one column mapping.
            item.adtag = row["StringData9"].ToString();                           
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
