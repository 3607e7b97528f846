/*
 * Maps DataTable rows to Genre objects, with the table helpers passing each row to the DataRow
 * overload. Every read is guarded by Columns.Contains, so a missing column leaves the property at
 * its default instead of throwing. Column names are written in lower case here.
 * DataColumnCollection lookups ignore case, so they still match columns such as intData2 or
 * LinkLine that other mappers spell in mixed case.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

namespace Elsavel.Data
{
    /// <summary>
    /// Genre Conversions: 
    /// DataTable to Genre List<Genre>
    /// DataTable to Genre
    /// DataRow to Genre
    /// </summary>
    public static class DataTableExtensionsGenre
    {
        /// <summary>
        /// Returns one Genre per row, in order. An empty table gives an empty list.
        /// </summary>
        public static List<Genre> ToGenres(this DataTable table)
        {
            List<Genre> list = new List<Genre>();
            foreach (DataRow row in table.Rows)
                list.Add(row.ToGenre());
            return list;
        }

        /// <summary>
        /// Returns null on an empty table; otherwise only the first row is mapped.
        /// </summary>
        public static Genre ToGenre(this DataTable table)
        {
            if(table.Rows.Count==0)
                return null;
            else
                return table.Rows[0].ToGenre();
        }

        public static Genre ToGenre(this DataRow row)
        {
            Genre obj = new Genre();

            if (row.Table.Columns.Contains("id"))
                obj.id = row["id"].ToInt();
            // intdata2 fills website, the same column every sibling mapper uses for that property.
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
            // title fills page_title, while url and photourl3 feed two separate link properties,
            // url and link_url.
            if (row.Table.Columns.Contains("title"))
                obj.page_title = row["title"].ToString();
            if (row.Table.Columns.Contains("url"))
                obj.url = row["url"].ToString();
            if (row.Table.Columns.Contains("stringdata2"))
                obj.meta_description = row["stringdata2"].ToString();
            // The photourl, photourl1 and photourl2 columns become the poster, thumbnail and hero
            // image URLs, in that order.
            if (row.Table.Columns.Contains("photourl"))
                obj.poster_image_url = row["photourl"].ToString();
            if (row.Table.Columns.Contains("photourl1"))
                obj.thumbnail_image_url = row["photourl1"].ToString();
            if (row.Table.Columns.Contains("photourl2"))
                obj.hero_image_url = row["photourl2"].ToString();
            if (row.Table.Columns.Contains("photourl3"))
                obj.link_url = row["photourl3"].ToString();
            // owner is kept as text in motv_module_id, whereas the Gallery mapper converts the
            // same column with ToInt.
            if (row.Table.Columns.Contains("owner"))
                obj.motv_module_id = row["owner"].ToString();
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
