/*
 * Maps rows from GetCompassItem's query into CompassItem objects, whose public fields
 * JavaScriptSerializer writes out as JSON. The column names read here must match that query's
 * aliases.
 */
using System.Data;
using System.Collections.Generic;
using System.Web;
using Elsavel;

namespace SyroVia.Admin
{
    public static class DataTableExtensions
    {
        public static CompassItem ToCompassItem(this DataRow row)
        {
            return new CompassItem()
            {
                compass_id = row["compass_id"].ToInt(),
                website_id = row["website_id"].ToInt(),
                linkline = row["linkline"].ToStringOrNull(),
                friendly_url = row["friendly_url"].ToStringOrNull(),
                compass_item_url = row["compass_item_url"].ToStringOrNull(),
                website_url = row["website_url"].ToStringOrNull()
            };
        }

        /// <summary>
        /// Returns null for an empty table; otherwise it returns only the first row and ignores any
        /// others.
        /// </summary>
        public static CompassItem ToCompassItem(this DataTable table)
        {
            if (table.Rows.Count == 0)
                return null;

            return ToCompassItem(table.Rows[0]);
        }

        /// <summary>
        /// An empty table gives an empty list, not null, so it serializes as "[]".
        /// </summary>
        public static List<CompassItem> ToCompassItems(this DataTable table)
        {
            List<CompassItem> _items = new List<CompassItem>();
            foreach (DataRow row in table.Rows)
            {
                CompassItem item = row.ToCompassItem();
                _items.Add(item);
            }
            return _items;
        }

    }

    /// <summary>
    /// The fields keep the query's lower-case column names, so the JSON keys match them.
    /// </summary>
    public class CompassItem
    {
        public int compass_id;

        public int website_id;

        public string linkline;

        public string compass_item_url;

        public string friendly_url;

        public string website_url;
    }

}
