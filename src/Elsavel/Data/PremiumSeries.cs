using System;
using System.Collections.Generic;
using System.Data;

namespace Elsavel.Data
{
    /// <summary>
    /// A premium series, a row of dbo.PremiumSeries; its episodes are PremiumEpisode rows.
    /// </summary>
    public class PremiumSeries
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public DateTime LastUpdate { get; set; }
        public DateTime DateInserted { get; set; }
        public DateTime DateUpdated { get; set; }
    }

    public static class DataTableExtensionsPremiumSeries
    {
        public static List<PremiumSeries> ToPremiumSeriess(this DataTable table)
        {
            List<PremiumSeries> items = new List<PremiumSeries>();
            foreach (DataRow row in table.Rows) items.Add(row.ToPremiumSeries());
            return items;
        }

        /// <summary>
        /// Null for an empty table; otherwise the first row.
        /// </summary>
        public static PremiumSeries ToPremiumSeries(this DataTable table)
        {
            if (table.Rows.Count == 0) return null; else return table.Rows[0].ToPremiumSeries();
        }

        /// <summary>
        /// Reads dbo.PremiumSeries rows and also show rows of the content table (id, Title), so each
        /// field is set only when its column is there.
        /// </summary>
        public static PremiumSeries ToPremiumSeries(this DataRow row)
        {
            PremiumSeries item = new PremiumSeries();
            DataColumnCollection c = row.Table.Columns;
            if (c.Contains("Id")) item.Id = row["Id"].ToInt();
            if (c.Contains("Title")) item.Title = row["Title"].ToString();
            if (c.Contains("Description")) item.Description = row["Description"].ToString();
            if (c.Contains("LastUpdate")) item.LastUpdate = row["LastUpdate"].ToDate();
            if (c.Contains("DateInserted")) item.DateInserted = row["DateInserted"].ToDate();
            if (c.Contains("DateUpdated")) item.DateUpdated = row["DateUpdated"].ToDate();
            return item;
        }
    }
}
