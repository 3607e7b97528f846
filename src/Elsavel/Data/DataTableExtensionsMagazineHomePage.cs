/*
 * Converts DataTable rows into MagazineHomePage objects through a single DataRow mapper, which the
 * list and first-row helpers reuse. Every read is guarded by Columns.Contains, so a query may
 * leave out columns and their properties stay at their default values. Column names are lower
 * case; DataColumnCollection lookups ignore case, so they still match mixed-case names such as
 * LinkLine. The shared properties use the same columns as the ListingPage mapper, and four more
 * text columns feed the magazine labels and links.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

namespace Elsavel.Data
{
    /// <summary>
    /// MagazineHomePage Conversions: 
    /// DataTable to MagazineHomePage List<MagazineHomePage>
    /// DataTable to MagazineHomePage
    /// DataRow to MagazineHomePage
    /// </summary>
    public static class DataTableExtensionsMagazineHomePage
    {
        /// <summary>
        /// Returns one MagazineHomePage per row, in row order. An empty table gives an empty list.
        /// </summary>
        public static List<MagazineHomePage> ToMagazineHomePages(this DataTable table)
        {
            List<MagazineHomePage> list = new List<MagazineHomePage>();
            foreach (DataRow row in table.Rows)
                list.Add(row.ToMagazineHomePage());
            return list;
        }

        /// <summary>
        /// Returns null for an empty table; only the first row is converted.
        /// </summary>
        public static MagazineHomePage ToMagazineHomePage(this DataTable table)
        {
            if(table.Rows.Count==0)
                return null;
            else
                return table.Rows[0].ToMagazineHomePage();
        }

        public static MagazineHomePage ToMagazineHomePage(this DataRow row)
        {
            MagazineHomePage obj = new MagazineHomePage();

            // The guards run again for every row, so a list conversion repeats each schema lookup
            // once per row.
            if (row.Table.Columns.Contains("id"))
                obj.id = row["id"].ToInt();
            if (row.Table.Columns.Contains("intdata2"))
                obj.website = row["intdata2"].ToInt();
            if (row.Table.Columns.Contains("linkline"))
                obj.cms_name = row["linkline"].ToString();
            if (row.Table.Columns.Contains("stringdata1"))
                obj.cms_description = row["stringdata1"].ToString();
            if (row.Table.Columns.Contains("keywords"))
                obj.keywords = row["keywords"].ToString();
            if (row.Table.Columns.Contains("headline"))
                obj.display_name_headline = row["headline"].ToString();
            if (row.Table.Columns.Contains("stringdata9"))
                obj.template_filename = row["stringdata9"].ToString();
            if (row.Table.Columns.Contains("subtitle"))
                obj.sub_title = row["subtitle"].ToString();
            if (row.Table.Columns.Contains("title"))
                obj.meta_title = row["title"].ToString();
            if (row.Table.Columns.Contains("stringdata2"))
                obj.meta_description = row["stringdata2"].ToString();
            if (row.Table.Columns.Contains("filename"))
                obj.friendly_url = row["filename"].ToString();
            if (row.Table.Columns.Contains("largesubhead"))
                obj.link_headline = row["largesubhead"].ToString();
            if (row.Table.Columns.Contains("largesubhead1"))
                obj.teaser = row["largesubhead1"].ToString();
            // photocaption, stringdata10 and city fill listing type, order and layout, the same
            // columns ListingPage uses.
            if (row.Table.Columns.Contains("photocaption"))
                obj.listing_type = row["photocaption"].ToString();
            if (row.Table.Columns.Contains("stringdata10"))
                obj.listing_order = row["stringdata10"].ToString();
            if (row.Table.Columns.Contains("city"))
                obj.listing_layout = row["city"].ToString();
            if (row.Table.Columns.Contains("stringdata3"))
                obj.feed_url = row["stringdata3"].ToString();
            if (row.Table.Columns.Contains("story"))
                obj.story = row["story"].ToString();
            // author and owner hold the two magazine labels. The MagazineIssue mapper reads these
            // same columns as button_1_url and button_1_label.
            if (row.Table.Columns.Contains("author"))
                obj.genre_magazine_label = row["author"].ToString();
            if (row.Table.Columns.Contains("owner"))
                obj.specalized_magazine_label = row["owner"].ToString();
            // url becomes newsstand_url and address1 becomes video_listing_url, both as text.
            if (row.Table.Columns.Contains("url"))
                obj.newsstand_url = row["url"].ToString();
            if (row.Table.Columns.Contains("address1"))
                obj.video_listing_url = row["address1"].ToString();
            // The page javascript comes from stringdata11 here, as in ListingPage and Event, while
            // MagazineIssue takes it from SmallSubhead.
            if (row.Table.Columns.Contains("stringdata11"))
                obj.javascript = row["stringdata11"].ToString();
            // archived is stored in is_active as ToInt returns it.
            if (row.Table.Columns.Contains("archived"))
                obj.is_active = row["archived"].ToInt();
            if (row.Table.Columns.Contains("startpublishdate"))
                obj.startpublishdate = row["startpublishdate"].ToDate();
            if (row.Table.Columns.Contains("endpublishdate"))
                obj.endpublishdate = row["endpublishdate"].ToDate();
            if (row.Table.Columns.Contains("createdate"))
                obj.createdate = row["createdate"].ToDate();
            if (row.Table.Columns.Contains("modifydate"))
                obj.modifydate = row["modifydate"].ToDate();

            return obj;
        }
    }
}
