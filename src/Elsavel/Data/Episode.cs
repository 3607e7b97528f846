/*
 * Plain data holder for one episode: content-record fields plus air start and end times and a
 * channel name and URL; photos and show are related objects left null until a caller sets them.
 */
using System;
using System.Collections.Generic;

namespace Elsavel.Data
{
    /// <summary>
    /// A show's episode with its air times and channel; filled by DataTableExtensionsEpisode.
    /// </summary>
    public class Episode
    {
        /// <summary>
        /// Fixed at 308 and static, so it is read from the type; SubCategories below names a
        /// separate slot number.
        /// </summary>
        public static int Category { get { return 308; } }
        /// <summary>Episodes related to a listing page; 7 is the slot a show keeps its episodes in (ShowsController).</summary>
        public enum SubCategories { Items = 7 }
        public List<Photo> photos { get; set; }
        /// <summary>
        /// The show as an object, not an id.
        /// </summary>
        public Show show { get; set; }
        public int id { get; set; }
        public int website { get; set; }
        public string cms_name { get; set; }
        public string cms_description { get; set; }
        public string keywords { get; set; }
        public string display_name_headline { get; set; }
        public string template_filename { get; set; }
        public string sub_title { get; set; }
        public string meta_title { get; set; }
        public string meta_description { get; set; }
        public string friendly_url { get; set; }
        public string link_headline { get; set; }
        public string teaser { get; set; }
        public string website_content_source { get; set; }
        /// <summary>
        /// Non-nullable, so an episode with no air time set carries DateTime.MinValue rather than
        /// null.
        /// </summary>
        public DateTime airdatestarttime { get; set; }
        public DateTime airdateendtime { get; set; }
        public string channel_name { get; set; }
        public string channel_URL { get; set; }
        public int is_active { get; set; }
        public DateTime startpublishdate { get; set; }
        public DateTime endpublishdate { get; set; }
        public DateTime createdate { get; set; }
        public DateTime modifydate { get; set; }
    }
}
