/*
 * Converts DataTable rows into MenuItems objects; the list and first-row helpers pass each row to
 * the DataRow overload. All columns are read with no presence check, so each one must exist in the
 * result set. The mapping is the Menu mapping plus three link fields.
 */
using System.Collections.Generic;
using System.Data;

namespace Elsavel.Data
{
    /// <summary>
    /// MenuItems Conversions: 
    /// DataTable to MenuItems List<MenuItems>
    /// DataTable to MenuItems
    /// DataRow to MenuItems
    /// </summary>
    public static class DataTableExtensionsMenuItems
    {
        /// <summary>
        /// Returns one MenuItems per row, in row order. An empty table gives an empty list.
        /// </summary>
        public static List<MenuItems> ToMenuItemss(this DataTable table)
        {
            List<MenuItems> list = new List<MenuItems>();
            foreach (DataRow row in table.Rows)
                list.Add(row.ToMenuItems());
            return list;
        }

        /// <summary>
        /// Returns null for an empty table; extra rows beyond the first are ignored.
        /// </summary>
        public static MenuItems ToMenuItems(this DataTable table)
        {
            if(table.Rows.Count==0)
                return null;
            else
                return table.Rows[0].ToMenuItems();
        }

        public static MenuItems ToMenuItems(this DataRow row)
        {
            MenuItems obj = new MenuItems();

            obj.id = row["id"].ToInt();
            
            obj.website = row["intData2"].ToInt();
            obj.cms_name = row["LinkLine"].ToString();
            obj.cms_description = row["StringData1"].ToString();
            obj.keywords = row["Keywords"].ToString();
            obj.display_name_headline = row["Headline"].ToString();
            // Title supplies alt_text, URL supplies the link, and ColumnistPhoto supplies its
            // target, all as text.
            obj.alt_text = row["Title"].ToString();
            obj.url = row["URL"].ToString();
            obj.url_target = row["ColumnistPhoto"].ToString();
            obj.css_class = row["Byline"].ToString();
            obj.menu_level = row["PhotoCaption"].ToString();
            obj.is_active = row["Archived"].ToInt();
            obj.startpublishdate = row["StartPublishDate"].ToDate();
            obj.endpublishdate = row["EndPublishDate"].ToDate();
            obj.createdate = row["CreateDate"].ToDate();
            obj.modifydate = row["ModifyDate"].ToDate();

            return obj;
        }
    }
}
