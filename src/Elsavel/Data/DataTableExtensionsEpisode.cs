/*
 * Turns DataTable rows into Episode objects. The list and single-object helpers both send each row
 * through the DataRow overload, so the column mapping lives in one place. Each Episode property is
 * filled from a fixed, generically named column and converted with ToString, ToInt or ToDate. No
 * column is checked for presence first, so the table must carry every column read below, or the
 * DataRow indexer throws an ArgumentException.
 */
using System.Collections.Generic;
using System.Data;

namespace Elsavel.Data
{
    /// <summary>
    /// Episode Conversions: 
    /// DataTable to Episode List<Episode>
    /// DataTable to Episode
    /// DataRow to Episode
    /// </summary>
    public static class DataTableExtensionsEpisode
    {
        /// <summary>
        /// Builds one Episode per row, in the table's row order. An empty table yields an empty
        /// list, not null.
        /// </summary>
        public static List<Episode> ToEpisodes(this DataTable table)
        {
            List<Episode> list = new List<Episode>();
            foreach (DataRow row in table.Rows)
                list.Add(row.ToEpisode());
            return list;
        }

        /// <summary>
        /// Returns null when the table has no rows. With several rows, only the first is converted
        /// and the rest are ignored.
        /// </summary>
        public static Episode ToEpisode(this DataTable table)
        {
            if(table.Rows.Count==0)
                return null;
            else
                return table.Rows[0].ToEpisode();
        }

        public static Episode ToEpisode(this DataRow row)
        {
            Episode obj = new Episode();

            obj.id = row["id"].ToInt();
           
            obj.website = row["intData2"].ToInt();
            // A DBNull cell becomes an empty string through ToString, so absent text arrives as ""
            // rather than null.
            obj.cms_name = row["LinkLine"].ToString();
            obj.cms_description = row["StringData1"].ToString();
            obj.keywords = row["Keywords"].ToString();
            obj.display_name_headline = row["Headline"].ToString();
            obj.template_filename = row["StringData9"].ToString();
            obj.sub_title = row["SubTitle"].ToString();
            obj.meta_title = row["Title"].ToString();
            obj.meta_description = row["StringData2"].ToString();
            obj.friendly_url = row["Filename"].ToString();
            obj.link_headline = row["LargeSubhead"].ToString();
            obj.teaser = row["Largesubhead1"].ToString();
            obj.website_content_source = row["Owner"].ToString();
            obj.airdatestarttime = row["Date1"].ToDate();
            obj.airdateendtime = row["Date2"].ToDate();
            // StringData10 means channel_name here, but the same generic column is listing_order
            // in the Event and ListingPage mappers.
            obj.channel_name = row["StringData10"].ToString();
            obj.channel_URL = row["StringData3"].ToString();
            obj.is_active = row["Archived"].ToInt();
            obj.startpublishdate = row["StartPublishDate"].ToDate();
            obj.endpublishdate = row["EndPublishDate"].ToDate();
            obj.createdate = row["CreateDate"].ToDate();
            obj.modifydate = row["ModifyDate"].ToDate();

            return obj;
        }
    }
}
