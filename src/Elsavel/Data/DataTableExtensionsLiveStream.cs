/*
 * Turns DataTable rows into LiveStream objects; the list and first-row helpers both call the
 * DataRow overload. All columns are read without presence checks, so a result set that lacks any
 * of them throws ArgumentException from the row indexer. The property names are PascalCase, unlike
 * the snake_case used by most sibling types, though the source columns follow the same generic
 * scheme.
 */
using System.Collections.Generic;
using System.Data;

namespace Elsavel.Data
{
    /// <summary>
    /// LiveStream Conversions: 
    /// DataTable to LiveStream List<LiveStream>
    /// DataTable to LiveStream
    /// DataRow to LiveStream
    /// </summary>
    public static class DataTableExtensionsLiveStream
    {
        /// <summary>
        /// Returns one LiveStream per row, in row order. An empty table gives an empty list.
        /// </summary>
        public static List<LiveStream> ToLiveStreams(this DataTable table)
        {
            List<LiveStream> list = new List<LiveStream>();
            foreach (DataRow row in table.Rows)
                list.Add(row.ToLiveStream());
            return list;
        }

        /// <summary>
        /// Returns null for an empty table; otherwise only row 0 is converted.
        /// </summary>
        public static LiveStream ToLiveStream(this DataTable table)
        {
            if(table.Rows.Count==0)
                return null;
            else
                return table.Rows[0].ToLiveStream();
        }

        public static LiveStream ToLiveStream(this DataRow row)
        {
            LiveStream obj = new LiveStream();

            obj.ID = row["id"].ToInt();
            
            obj.Filename = row["Filename"].ToString();
            obj.Keywords = row["Keywords"].ToString();
            obj.LinkLine = row["LinkLine"].ToString();
            obj.Title = row["Title"].ToString();
            // StringData2 supplies Episode_Synopsis, while the three images come from PhotoUrl,
            // PhotoUrl1 and PhotoUrl2 as poster, thumbnail and hero.
            obj.Episode_Synopsis = row["StringData2"].ToString();
            obj.PosterPhotoURL = row["PhotoUrl"].ToString();
            obj.ThumbnailPhotoURL = row["PhotoUrl1"].ToString();
            obj.HeroPhotoURL = row["PhotoUrl2"].ToString();
            // The four slate texts come from StringData1, 8, 10 and 11, which do not form a
            // contiguous range.
            obj.PreSlate = row["StringData1"].ToString();
            obj.PostSlate = row["StringData8"].ToString();
            obj.ErrorSlate = row["StringData10"].ToString();
            obj.OffSlate = row["StringData11"].ToString();
            // The stream URLs come from StringData9 for HLS and StringData14 for HDS, and the MP4
            // URL comes from the Headline column.
            obj.HlsUrl = row["StringData9"].ToString();
            obj.HdsUrl = row["StringData14"].ToString();
            obj.Mp4UrlUrl = row["Headline"].ToString();
            obj.Rating = row["StringData4"].ToString();
            obj.Duration = row["StringData5"].ToString();
            obj.Broadcast_Status = row["StringData6"].ToString();
            obj.FacebookCommentingScript = row["StringData16"].ToString();
            obj.FacebookCommentingEmbed = row["StringData17"].ToString();
            obj.IS_Active = row["Archived"].ToInt();
            // intData1 becomes ShowCountdownClock. Date1 to Date4 give the broadcast and watch-now
            // windows as start/end pairs.
            obj.ShowCountdownClock = row["intData1"].ToInt();
            obj.BroadcastStartDatetime = row["Date1"].ToDate();
            obj.BroadcastEndDatetime = row["Date2"].ToDate();
            obj.WatchNowLinkStartDatetime = row["Date3"].ToDate();
            obj.WatchNowLinkEndDatetime = row["Date4"].ToDate();
            obj.StartPublishDate = row["StartPublishDate"].ToDate();
            obj.EndPublishDate = row["EndPublishDate"].ToDate();
            obj.CreateDate = row["CreateDate"].ToDate();
            obj.ModifyDate = row["ModifyDate"].ToDate();

            return obj;
        }
    }
}
