/*
 * Maps rows of a DataTable to PremiumEpisode objects by column name. The list method converts
 * every row, the table method takes only the first, and both go through the per-row converter.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace Elsavel.Data
{
    /// <summary>
    /// One episode of a premium series, a row of dbo.PremiumEpisode.
    /// </summary>
    public class PremiumEpisode
    {
        public int Id { get; set; }
        public int SeriesId { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public int SeasonNumber { get; set; }
        public int EpisodeNumber { get; set; }
        /// <summary>
        /// Kept as a string, not a Guid, so no format check happens when it is read.
        /// </summary>
        public string ViewLiftGuid { get; set; }
        public string ThumbnailUrl { get; set; }
        public bool IsFree { get; set; }
        public DateTime LastUpdate { get; set; }
        public DateTime DateInserted { get; set; }
        public DateTime DateUpdated { get; set; }
    }

    public static class DataTableExtensionsPremiumEpisode
    {
        /// <summary>
        /// Keeps row order. An empty table gives an empty list, never null.
        /// </summary>
        public static List<PremiumEpisode> ToPremiumEpisodes(this DataTable table)
        {
            List<PremiumEpisode> items = new List<PremiumEpisode>();
            foreach (DataRow row in table.Rows) items.Add(row.ToPremiumEpisode());
            return items;
        }

        /// <summary>
        /// Null for an empty table; otherwise the first row.
        /// </summary>
        public static PremiumEpisode ToPremiumEpisode(this DataTable table)
        {
            if (table.Rows.Count == 0) return null; else return table.Rows[0].ToPremiumEpisode();
        }

        /// <summary>
        /// Reads each column by name, so the table must contain all twelve columns or the DataRow
        /// indexer throws ArgumentException. Extra columns are ignored.
        /// </summary>
        public static PremiumEpisode ToPremiumEpisode(this DataRow row)
        {
            PremiumEpisode item = new PremiumEpisode();
            item.Id = row["Id"].ToInt();
            item.SeriesId = row["SeriesId"].ToInt();
            // Text fields use object.ToString, so a DBNull value becomes an empty string rather
            // than null.
            item.Title = row["Title"].ToString();
            item.Description = row["Description"].ToString();
            item.SeasonNumber = row["SeasonNumber"].ToInt();
            item.EpisodeNumber = row["EpisodeNumber"].ToInt();
            item.ViewLiftGuid = row["ViewLiftGuid"].ToString();
            item.ThumbnailUrl = row["ThumbnailUrl"].ToString();
            item.IsFree = row["IsFree"].ToBoolean();
            item.LastUpdate = row["LastUpdate"].ToDate();
            item.DateInserted = row["DateInserted"].ToDate();
            item.DateUpdated = row["DateUpdated"].ToDate();
            return item;
        }
    }
}
