/*
 * Converts DataTable rows to Menu objects, with the list and first-row helpers reusing the DataRow
 * overload. Every column is read unconditionally, so a missing one throws ArgumentException, while
 * DBNull text becomes an empty string.
 */
using System.Collections.Generic;
using System.Data;

namespace Elsavel.Data
{
    /// <summary>
    /// Menu Conversions: 
    /// DataTable to Menu List<Menu>
    /// DataTable to Menu
    /// DataRow to Menu
    /// </summary>
    public static class DataTableExtensionsMenu
    {
        /// <summary>
        /// Returns one Menu per row, in row order. An empty table yields an empty list.
        /// </summary>
        public static List<Menu> ToMenus(this DataTable table)
        {
            List<Menu> list = new List<Menu>();
            foreach (DataRow row in table.Rows)
                list.Add(row.ToMenu());
            return list;
        }

        /// <summary>
        /// Returns null when the table has no rows; only the first row is used otherwise.
        /// </summary>
        public static Menu ToMenu(this DataTable table)
        {
            if(table.Rows.Count==0)
                return null;
            else
                return table.Rows[0].ToMenu();
        }

        public static Menu ToMenu(this DataRow row)
        {
            Menu obj = new Menu();

            obj.id = row["id"].ToInt();
            
            obj.website = row["intData2"].ToInt();
            obj.cms_name = row["LinkLine"].ToString();
            obj.cms_description = row["StringData1"].ToString();
            obj.keywords = row["Keywords"].ToString();
            obj.display_name_headline = row["Headline"].ToString();
            // Byline carries the CSS class and PhotoCaption the menu level, both as text; the
            // MenuItems mapper maps these two columns the same way.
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
