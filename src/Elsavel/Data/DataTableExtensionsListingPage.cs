/*
 * Builds ListingPage objects from DataTable rows, sending list and single-row conversions through
 * the DataRow overload. Each property is assigned only when its source column exists in the row's
 * table, so a query may return any subset of columns and the others stay at their defaults. On the
 * properties the two types share, this mapping matches the MagazineHomePage mapper column for
 * column. The two differ in name casing and in the extra columns each reads: StringData4 here, and
 * author, owner, url and address1 there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

namespace Elsavel.Data
{
    /// <summary>
    /// ListingPage Conversions: 
    /// DataTable to ListingPage List<ListingPage>
    /// DataTable to ListingPage
    /// DataRow to ListingPage
    /// </summary>
    public static class DataTableExtensionsListingPage
    {
        /// <summary>
        /// Returns one ListingPage per row, in row order. An empty table yields an empty list.
        /// </summary>
        public static List<ListingPage> ToListingPages(this DataTable table)
        {
            List<ListingPage> list = new List<ListingPage>();
            foreach (DataRow row in table.Rows)
                list.Add(row.ToListingPage());
            return list;
        }

        /// <summary>
        /// Returns null when the table is empty; extra rows beyond the first are ignored.
        /// </summary>
        public static ListingPage ToListingPage(this DataTable table)
        {
            if(table.Rows.Count==0)
                return null;
            else
                return table.Rows[0].ToListingPage();
        }

        public static ListingPage ToListingPage(this DataRow row)
        {
            ListingPage obj = new ListingPage();

            // Every guard checks the table's column schema, so the lookups repeat for every row
            // converted.
            if (row.Table.Columns.Contains("id"))
                obj.id = row["id"].ToInt();
            if (row.Table.Columns.Contains("intData2"))
                obj.website = row["intData2"].ToInt();
            if (row.Table.Columns.Contains("LinkLine"))
                obj.cms_name = row["LinkLine"].ToString();
            if (row.Table.Columns.Contains("StringData1"))
                obj.cms_description = row["StringData1"].ToString();
            if (row.Table.Columns.Contains("Keywords"))
                obj.keywords = row["Keywords"].ToString();
            if (row.Table.Columns.Contains("Headline"))
                obj.display_name_headline = row["Headline"].ToString();
            if (row.Table.Columns.Contains("StringData9"))
                obj.template_filename = row["StringData9"].ToString();
            if (row.Table.Columns.Contains("SubTitle"))
                obj.sub_title = row["SubTitle"].ToString();
            if (row.Table.Columns.Contains("Title"))
                obj.meta_title = row["Title"].ToString();
            if (row.Table.Columns.Contains("StringData2"))
                obj.meta_description = row["StringData2"].ToString();
            if (row.Table.Columns.Contains("Filename"))
                obj.friendly_url = row["Filename"].ToString();
            if (row.Table.Columns.Contains("LargeSubhead"))
                obj.link_headline = row["LargeSubhead"].ToString();
            if (row.Table.Columns.Contains("Largesubhead1"))
                obj.teaser = row["Largesubhead1"].ToString();
            // The listing settings come from unrelated columns: PhotoCaption holds listing_type,
            // StringData10 holds listing_order and City holds listing_layout.
            if (row.Table.Columns.Contains("PhotoCaption"))
                obj.listing_type = row["PhotoCaption"].ToString();
            if (row.Table.Columns.Contains("StringData10"))
                obj.listing_order = row["StringData10"].ToString();
            if (row.Table.Columns.Contains("City"))
                obj.listing_layout = row["City"].ToString();
            // StringData3 becomes feed_url here, while the Episode mapper reads the same column as
            // channel_URL.
            if (row.Table.Columns.Contains("StringData3"))
                obj.feed_url = row["StringData3"].ToString();
            if (row.Table.Columns.Contains("Story"))
                obj.story = row["Story"].ToString();
            // StringData11 carries the page javascript and StringData4 a separate footer script.
            // Both are copied as text, with DBNull becoming an empty string.
            if (row.Table.Columns.Contains("StringData11"))
                obj.javascript = row["StringData11"].ToString();
            if (row.Table.Columns.Contains("StringData4"))
                obj.footer_javascript = row["StringData4"].ToString();
            // Archived is stored in is_active exactly as ToInt returns it, with no further
            // translation.
            if (row.Table.Columns.Contains("Archived"))
                obj.is_active = row["Archived"].ToInt();
            if (row.Table.Columns.Contains("StartPublishDate"))
                obj.startpublishdate = row["StartPublishDate"].ToDate();
            if (row.Table.Columns.Contains("EndPublishDate"))
                obj.endpublishdate = row["EndPublishDate"].ToDate();
            if (row.Table.Columns.Contains("CreateDate"))
                obj.createdate = row["CreateDate"].ToDate();
            if (row.Table.Columns.Contains("ModifyDate"))
                obj.modifydate = row["ModifyDate"].ToDate();

            return obj;
        }
    }
}
