/*
 * Plain property bag for one genre, filled by the guarded Genre row mapper. Like Menu and
 * MenuItems, it exposes no static Category value.
 */
using System;
using Newtonsoft.Json;

namespace Elsavel.Data
{
    public class Genre
    {
        public int id { get; set; }

        public int website { get; set; }
        public string cms_name { get; set; }
        public string cms_description { get; set; }
        public string keywords { get; set; }
        public string display_name_headline { get; set; }
        public string page_title { get; set; }
        public string url { get; set; }
        public string meta_description { get; set; }
        /// <summary>
        /// The poster, thumbnail and hero image URLs come from photourl, photourl1 and photourl2.
        /// </summary>
        public string poster_image_url { get; set; }
        public string thumbnail_image_url { get; set; }
        public string hero_image_url { get; set; }
        public string link_url { get; set; }
        /// <summary>
        /// motv_module_id is text, copied from the owner column.
        /// </summary>
        public string motv_module_id { get; set; }
        public int is_active { get; set; }
        public DateTime startpublishdate { get; set; }
        public DateTime endpublishdate { get; set; }
        public DateTime createdate { get; set; }
        public DateTime modifydate { get; set; }
    }
}
