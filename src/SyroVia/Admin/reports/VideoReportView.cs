/*
 * Holds one row of a video report and turns a query result into a list of such rows.
 * ToVideoReportViews reads each DataRow by column name into a VideoReportView. It converts integer
 * columns with ToInt, text columns with ToStringOr("") and the two publish dates with ToDate. Row
 * order is kept, and an empty table gives an empty list.
 */
namespace SyroVia.Admin.reports
{
    using System.Collections.Generic;
    using System.Data;
    using Elsavel;

    /// <summary>
    /// Each property matches a column name that ToVideoReportViews reads, keeping the column's
    /// spelling and casing.
    /// </summary>
    public class VideoReportView
    {
        public string website { get; set; }
        public int video_id { get; set; }
        public string cms_name { get; set; }
        public string cms_description { get; set; }
        public string Keywords { get; set; }
        public string Headline { get; set; }
        public string subtitle { get; set; }
        public string meta_page_title { get; set; }
        public string meta_description { get; set; }
        public string friendly_url { get; set; }
        public string Link_Headline { get; set; }
        public string teaser { get; set; }
        public string show { get; set; }
        public string video_type { get; set; }
        public string source_filename { get; set; }
        public string HLS_URL { get; set; }
        public string MP4_URL { get; set; }
        public int season_number { get; set; }
        public int episode_number { get; set; }
        public string Closed_Captioning_URL { get; set; }
        public int Enable_Closed_Captioning { get; set; }
        public string genres { get; set; }
        public string categorys { get; set; }
        public string sub_categorys { get; set; }
        public int old_id { get; set; }
        public int is_active { get; set; }
        public System.DateTime EndPublishDate { get; set; }
        public System.DateTime StartPublishDate { get; set; }
    }

    public static class VideoReportViewDbExtensions
    {
        /// <summary>
        /// Every column named here must be present in the table, because the DataRow indexer throws
        /// ArgumentException for an unknown name. A new property therefore needs both its column in
        /// the source table and a matching line here.
        /// </summary>
        public static List<VideoReportView> ToVideoReportViews(this DataTable table)
        {
            var list = new List<VideoReportView>();
            foreach (DataRow row in table.Rows)
            {
                // Six integer columns, every text column and the two dates each go through their
                // own conversion; the order of assignments has no effect.
                var view = new VideoReportView
                {
                    video_id = row["video_id"].ToInt(),
                    Enable_Closed_Captioning = row["Enable_Closed_Captioning"].ToInt(),
                    is_active = row["is_active"].ToInt(),
                    old_id = row["old_id"].ToInt(),
                    season_number = row["season_number"].ToInt(),
                    episode_number = row["episode_number"].ToInt(),
                    website = row["website"].ToStringOr(""),
                    cms_name = row["cms_name"].ToStringOr(""),
                    cms_description = row["cms_description"].ToStringOr(""),
                    Keywords = row["Keywords"].ToStringOr(""),
                    Headline = row["Headline"].ToStringOr(""),
                    meta_page_title = row["meta_page_title"].ToStringOr(""),
                    meta_description = row["meta_description"].ToStringOr(""),
                    friendly_url = row["friendly_url"].ToStringOr(""),
                    Link_Headline = row["Link_Headline"].ToStringOr(""),
                    teaser = row["teaser"].ToStringOr(""),
                    show = row["show"].ToStringOr(""),
                    HLS_URL = row["HLS_URL"].ToStringOr(""),
                    Closed_Captioning_URL = row["Closed_Captioning_URL"].ToStringOr(""),
                    genres = row["genres"].ToStringOr(""),
                    categorys = row["categorys"].ToStringOr(""),
                    sub_categorys = row["sub_categorys"].ToStringOr(""),
                    video_type = row["video_type"].ToStringOr(""),
                    source_filename = row["source_filename"].ToStringOr(""),
                    MP4_URL = row["MP4_URL"].ToStringOr(""),
                    subtitle = row["subtitle"].ToStringOr(""),
                    EndPublishDate = row["EndPublishDate"].ToDate(),
                    StartPublishDate = row["StartPublishDate"].ToDate()

                };

                // Rows are appended in table order, so the list follows whatever sort the source
                // query applied.
                list.Add(view);
            }
            return list;
        }
    }
}
