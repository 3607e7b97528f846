/*
 * Maps rows of the generic content table to AdTagsDisplay records by copying generic columns such
 * as LinkLine, StringData10 and Story into named properties. The list method and the single-record
 * method on DataTable both hand each row to the DataRow mapper, so a column mapping needs changing
 * in one place only. Every column is read by name with no presence check. A result set that lacks
 * any mapped column makes the DataRow indexer throw rather than leave a default.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Data;
using System.Data.SqlClient;

namespace Elsavel.Data
{
    public class AdTagsDisplay
    {
        /// <summary>
        /// Fixed number that belongs to the type rather than to an instance. The row mapper neither
        /// reads it nor sets it.
        /// </summary>
        public static int Category { get { return 106; } }
        public int id { get; set; }
        public int website { get; set; }
        public string cms_name { get; set; }
        public string cms_description { get; set; }
        public string keywords { get; set; }
        public string display_name_headline { get; set; }
        public string ad_type { get; set; }
        public string page_title { get; set; }
        public string url { get; set; }
        public string adtag { get; set; }
        public string adtagDFP { get; set; }
        public int is_active { get; set; }
        public DateTime startpublishdate { get; set;}
        public DateTime endpublishdate { get; set; }
        public DateTime CreateDate { get; set; }
        public DateTime ModifyDate { get; set; }
    }
    public static class DataTableExtensionsAdTagsDisplay
    {
        public static List<AdTagsDisplay> ToAdTagsDisplays(this DataTable table)
        {
            List<AdTagsDisplay> items = new List<AdTagsDisplay>();
            // Rows are mapped in table order, one record per row. An empty table gives an empty
            // list, not null.
            foreach (DataRow row in table.Rows) items.Add(row.ToAdTagsDisplay());
            return items;
        }

        public static AdTagsDisplay ToAdTagsDisplay(this DataTable table)
        {
            // Null when the table has no rows. Only the first row is mapped, and any later rows
            // are ignored.
            if (table.Rows.Count == 0) return null; else return table.Rows[0].ToAdTagsDisplay();
        }

        public static AdTagsDisplay ToAdTagsDisplay(this DataRow row)
        {
            AdTagsDisplay item = new AdTagsDisplay();
            item.id = row["id"].ToInt();
            item.website = row["intData2"].ToInt();
            item.cms_name = row["LinkLine"].ToString();
            item.cms_description = row["StringData1"].ToString();
            item.keywords = row["Keywords"].ToString();
            item.display_name_headline = row["Headline"].ToString();
            item.ad_type = row["Byline"].ToString();
            item.page_title = row["Title"].ToString();
            item.url = row["URL"].ToString();
            // The plain tag comes from StringData10 and the DFP tag from the Story column.
            // AdTagsVideo reads its tag from StringData9 instead.
            item.adtag = row["StringData10"].ToString();
            item.adtagDFP = row["Story"].ToString();
            // The stored Archived value is copied into is_active through ToInt, with no inversion.
            item.is_active = row["Archived"].ToInt();
            item.startpublishdate = row["StartPublishDate"].ToDate();
            item.endpublishdate = row["EndPublishDate"].ToDate();
            item.CreateDate = row["CreateDate"].ToDate();
            item.ModifyDate = row["ModifyDate"].ToDate();

            return item;
        }
    }
}
