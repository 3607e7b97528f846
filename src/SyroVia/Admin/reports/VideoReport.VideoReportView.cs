/*
 * Declares the row type inside the VideoReport partial class, so other code refers to it as
 * VideoReport.VideoReportView.
 */
namespace SyroVia.Admin.reports
{
    public partial class VideoReport
    {
        /// <summary>One row of the video report as text, in the order of the report's columns (VideoReportViewDbExtensions fills it).</summary>
        public class VideoReportView
        {
            public string website { get; set; }
            public string video_id { get; set; }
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
            public string HLS_URL { get; set; }
            public string MP4_URL { get; set; }
            public string video_type { get; set; }
            public string source_filename { get; set; }
            /// <summary>
            /// Numbers and dates are strings here, so sorting on them compares text: season_number
            /// "10" sorts before "9", and date order depends on how the text was formatted.
            /// </summary>
            public string season_number { get; set; }
            public string episode_number { get; set; }
            public string Closed_Captioning_URL { get; set; }
            /// <summary>
            /// Enable_Closed_Captioning and is_active are text too, so a check must compare with
            /// the exact string the filler wrote.
            /// </summary>
            public string Enable_Closed_Captioning { get; set; }
            public string genres { get; set; }
            public string categorys { get; set; }
            public string sub_categorys { get; set; }
            public string StartPublishDate { get; set; }
            public string EndPublishDate { get; set; }
            public string is_active { get; set; }
        }
    }
}
