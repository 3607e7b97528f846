/*
 * Carries much of ArticleListing's field list plus podcast fields. It is a separate class with no
 * base, so code that maps or reads both types must handle each one on its own.
 */
using System;

namespace Elsavel.Data
{
    /// <summary>
    /// One article as it appears in a listing; filled by DataTableExtensionsAudioArticleListings.
    /// </summary>
    public class AudioArticleListing
    {
        public int id { get; set; }
        public string friendly_url { get; set; }
        public string link_headline { get; set; }
        public string subheadline { get; set; }
        public string teaser { get; set; }
        public DateTime posted_date_ { get; set; }
        public int display_posted_date { get; set; }
        public int article_media_type { get; set; }
        public int article_content_type { get; set; }
        public int article_sub_content_type { get; set; }
        public string hero_image_url { get; set; }
        public string thumbnail_image_url { get; set; }
        public string large_thumbnail_image_url { get; set; }
        public string small_thumbnail_image_url { get; set; }
        public string alt1_thumbnail_image_url { get; set; }
        public string alt2_thumbnail_image_url { get; set; }
        /// <summary>
        /// As in ArticleListing, total_row_count is kept on each item rather than on the list.
        /// </summary>
        public int total_row_count { get; set; }
        public string byline { get; set; }
        public int photo_id { get; set; }
        public int person_id { get; set; }
        public string parent_website { get; set; }
        public string parent_website_url { get; set; }
        public string sponsor_name { get; set; }
        public int sponsor_id { get; set; }
        public int video_id { get; set; }
        public DateTime modifydate { get; set; }
        /// <summary>
        /// podcast_id through podcast_teaser are the fields ArticleListing lacks. ArticleListing in
        /// turn has story, add_image_overlay, hide_sponsor_text and others that this class leaves
        /// out.
        /// </summary>
        public int podcast_id { get; set; }
        public string podcast_url { get; set; }
        public string podcast_title { get; set; }
        public string podcast_teaser { get; set; }
        public int genre_id { get; set; }
        public int website_id { get; set; }
        public string qr_code_image_url { get; set; }
    }
}
