/*
 * Turns ADO.NET query results into PortalHomePage objects. ToPortalHomePages maps every row of a
 * table. The table overload of ToPortalHomePage maps only the first row, or returns null. Both
 * hand each row to the DataRow overload, which does all the column-to-property work. That overload
 * copies a field only when the row's table has the matching column, so a query may select any
 * subset of columns and the missing properties keep their defaults. Values pass through ToInt,
 * ToDate or ToString, and most fields live in generic columns such as intdata2, stringdata1 or
 * photocaption.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Data;

namespace Elsavel.Data
{
    public static class DataTableExtensionsPortalHomePage
    {
        /// <summary>
        /// Maps rows in table order, one PortalHomePage per row; an empty table gives an empty
        /// list, and the table itself must not be null because Rows is read without a check.
        /// </summary>
        public static List<PortalHomePage> ToPortalHomePages(this DataTable table)
        {
            var list = new List<PortalHomePage>();
            foreach (DataRow row in table.Rows)
            {
                list.Add(row.ToPortalHomePage());
            }
            return list;
        }

        /// <summary>
        /// Reads only Rows[0] and ignores any further rows; a table with no rows yields null, so
        /// callers must check the result before using it.
        /// </summary>
        public static PortalHomePage ToPortalHomePage(this DataTable table)
        {
            if (table.Rows.Count == 0)
                return null;

            return table.Rows[0].ToPortalHomePage();
        }

        /// <summary>
        /// Builds a fresh object on each call and sets only those properties whose columns exist,
        /// so a query selecting just id and headline returns an item with those two set and all
        /// others at their defaults.
        /// </summary>
        public static PortalHomePage ToPortalHomePage(this DataRow row)
        {
            var item = new PortalHomePage();

            // ADO.NET resolves column names case-insensitively when no two columns differ only by
            // case, so these lowercase names also match columns selected as intData2 or
            // StringData1.
            if (row.Table.Columns.Contains("id"))
                item.id = row["id"].ToInt();

            if (row.Table.Columns.Contains("intdata2"))
                item.website = row["intdata2"].ToInt();

            if (row.Table.Columns.Contains("linkline"))
                item.cms_name = row["linkline"].ToString();

            if (row.Table.Columns.Contains("stringdata1"))
                item.cms_description = row["stringdata1"].ToString();

            if (row.Table.Columns.Contains("keywords"))
                item.keywords = row["keywords"].ToString();

            if (row.Table.Columns.Contains("headline"))
                item.display_name_headline = row["headline"].ToString();

            if (row.Table.Columns.Contains("stringdata9"))
                item.template_filename = row["stringdata9"].ToString();

            if (row.Table.Columns.Contains("subtitle"))
                item.sub_title = row["subtitle"].ToString();

            if (row.Table.Columns.Contains("title"))
                item.meta_title = row["title"].ToString();

            if (row.Table.Columns.Contains("stringdata2"))
                item.meta_description = row["stringdata2"].ToString();

            if (row.Table.Columns.Contains("filename"))
                item.friendly_url = row["filename"].ToString();

            if (row.Table.Columns.Contains("largesubhead"))
                item.link_headline = row["largesubhead"].ToString();

            if (row.Table.Columns.Contains("largesubhead1"))
                item.teaser = row["largesubhead1"].ToString();

            if (row.Table.Columns.Contains("photocaption"))
                item.listing_type = row["photocaption"].ToString();

            if (row.Table.Columns.Contains("stringdata10"))
                item.listing_order = row["stringdata10"].ToString();

            if (row.Table.Columns.Contains("city"))
                item.listing_layout = row["city"].ToString();

            if (row.Table.Columns.Contains("stringdata3"))
                item.feed_url = row["stringdata3"].ToString();

            if (row.Table.Columns.Contains("association"))
                item.ticker_brand_text = row["association"].ToString();

            if (row.Table.Columns.Contains("story"))
                item.story = row["story"].ToString();

            if (row.Table.Columns.Contains("stringdata11"))
                item.javascript = row["stringdata11"].ToString();

            // is_active takes the archived column's integer unchanged, with no inversion or
            // remapping.
            if (row.Table.Columns.Contains("archived"))
                item.is_active = row["archived"].ToInt();

            // The four date columns go through ToDate; a table without one of them leaves that
            // property at its default DateTime value.
            if (row.Table.Columns.Contains("startpublishdate"))
                item.startpublishdate = row["startpublishdate"].ToDate();

            if (row.Table.Columns.Contains("endpublishdate"))
                item.endpublishdate = row["endpublishdate"].ToDate();

            if (row.Table.Columns.Contains("createdate"))
                item.createdate = row["createdate"].ToDate();

            if (row.Table.Columns.Contains("modifydate"))
                item.modifydate = row["modifydate"].ToDate();

            return item;
        }
    }
}
