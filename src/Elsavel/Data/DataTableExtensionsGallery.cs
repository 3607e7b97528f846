/*
 * Converts DataTable rows to Gallery objects, routing the list and first-row helpers through the
 * DataRow overload. Every column is tested with Columns.Contains before it is read, so a query
 * that returns only some of the columns is still accepted. An absent column leaves its property at
 * the type default: 0 for ints, null for strings, DateTime.MinValue for dates. A column that is
 * present but holds DBNull becomes an empty string for text properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

namespace Elsavel.Data
{
    /// <summary>
    /// Gallery Conversions: 
    /// DataTable to Gallery List<Gallery>
    /// DataTable to Gallery
    /// DataRow to Gallery
    /// </summary>
    public static class DataTableExtensionsGallery
    {
        /// <summary>
        /// Returns one Gallery per row, in row order. An empty table gives an empty list, never
        /// null.
        /// </summary>
        public static List<Gallery> ToGallerys(this DataTable table)
        {
            List<Gallery> list = new List<Gallery>();
            foreach (DataRow row in table.Rows)
                list.Add(row.ToGallery());
            return list;
        }

        /// <summary>
        /// Returns null when there are no rows; otherwise only the first row is converted.
        /// </summary>
        public static Gallery ToGallery(this DataTable table)
        {
            if(table.Rows.Count==0)
                return null;
            else
                return table.Rows[0].ToGallery();
        }

        public static Gallery ToGallery(this DataRow row)
        {
            Gallery obj = new Gallery();

            // Each guard checks the schema of the row's own table, so a list conversion repeats
            // the same checks for every row.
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
            
            if (row.Table.Columns.Contains("SubTitle"))
                obj.sub_title = row["SubTitle"].ToString();
            // Title goes into meta_page_title here, while the ListingPage and Episode mappers put
            // the same column into meta_title.
            if (row.Table.Columns.Contains("Title"))
                obj.meta_page_title = row["Title"].ToString();
            if (row.Table.Columns.Contains("StringData2"))
                obj.meta_description = row["StringData2"].ToString();
            if (row.Table.Columns.Contains("Filename"))
                obj.friendly_url = row["Filename"].ToString();
            // Byline supplies photo_pack_folder, and further down intData4 supplies the
            // is_photopack flag as an int.
            if (row.Table.Columns.Contains("Byline"))
                obj.photo_pack_folder = row["Byline"].ToString();
            if (row.Table.Columns.Contains("LargeSubhead"))
                obj.link_headline = row["LargeSubhead"].ToString();
            if (row.Table.Columns.Contains("Largesubhead1"))
                obj.teaser = row["Largesubhead1"].ToString();
            if (row.Table.Columns.Contains("Story"))
                obj.story = row["Story"].ToString();
            if (row.Table.Columns.Contains("Archived"))
                obj.is_active = row["Archived"].ToInt();
            if (row.Table.Columns.Contains("intData4"))
                obj.is_photopack = row["intData4"].ToInt();
            // Owner is converted with ToInt here, while Episode and MagazineIssue read the same
            // column as text.
            if (row.Table.Columns.Contains("Owner"))
                obj.created_by = row["Owner"].ToInt();
            // Only this mapper reads an orig_id column, and it is filled only when the query
            // selects it.
            if (row.Table.Columns.Contains("orig_id"))
                obj.orig_id = row["orig_id"].ToInt();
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
