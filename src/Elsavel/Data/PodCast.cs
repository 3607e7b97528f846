/*
 * Holds one podcast episode as plain settable properties: the CMS fields, page text, images, media
 * type and URL, episode number, ad tags, hosts, and links to its show and an accompanying video.
 * It has no methods.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Collections.Generic;

namespace Elsavel.Data
{
    public class PodCast
    {
        /// <summary>
        /// Fixed number 204 returned from a static getter.
        /// </summary>
        public static int Category { get { return 204; } }
        /// <summary>Podcasts related to a listing page; 8 is the slot a show keeps its podcasts in (ShowsController).</summary>
        public enum SubCategories { Items = 8 }

        public int id { get; set; }
        public int website { get; set; }
        public string cms_name { get; set; }
        public string cms_description { get; set; }
        public string keywords { get; set; }
        public string display_name_headline { get; set; }
        public string meta_page_title { get; set; }
        public string meta_description { get; set; }
        public string friendly_url { get; set; }
        public string link_headline { get; set; }
        public string teaser { get; set; }
        public string hero_image_url { get; set; }
        public string thumbnail_image_url { get; set; }
        /// <summary>
        /// media_type and media_url are free strings read as a pair, and nothing here checks that
        /// they match.
        /// </summary>
        public string media_type { get; set; }
        public string media_url { get; set; }
        public int episode_number { get; set; }
        /// <summary>
        /// show holds a number while podcast_show holds a Show object; nothing in this class keeps
        /// the two in step.
        /// </summary>
        public int show { get; set; }
        public List<AdTagsDisplay> ad_tag_list { get; set; }
        public List<Personality_Host> personality_list { get; set; }
        public Show podcast_show { get; set; }
        public Video podcast_video { get; set; }
        public int is_active { get; set; }
        public DateTime startpublishdate { get; set; }
        public DateTime endpublishdate { get; set; }
        public DateTime createdate { get; set; }
        public DateTime modifydate { get; set; }
    }

}
