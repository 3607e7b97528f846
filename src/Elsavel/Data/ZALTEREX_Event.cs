/*
 * Holds one tournament event as plain settable properties: the CMS and page text, menus and
 * listing settings, its anglers, start and end dates, numeric type, status and round, cut-line
 * text for days 5 and 6, linked coverage, lake and community pages, its lakes and ad tags. It has
 * no methods.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Collections.Generic;

namespace Elsavel.Data
{
    public class ZALTEREX_Event
    {
        /// <summary>
        /// Fixed number 400 returned from a static getter.
        /// </summary>
        public static int Category { get { return 400; } }

        public int id { get; set; }
        /// <summary>
        /// C# is case-sensitive, so this instance string category sits beside the static int
        /// Category without a clash; the two hold unrelated values.
        /// </summary>
        public string category { get; set; }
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
        public Menu sub_menu { get; set; }
        public Menu tertiary_menu { get; set; }
        public string listing_type { get; set; }
        public string listing_order { get; set; }
        public string feed_url { get; set; }
        /// <summary>
        /// Anglers are held as Personality_Host objects, the same type a podcast uses for its
        /// hosts.
        /// </summary>
        public List<Personality_Host> angler_list { get; set; }
        public DateTime event_start_date { get; set; }
        public DateTime event_end_date { get; set; }
        /// <summary>
        /// Type, status, round and scoring id are plain ints with no enum here, so their meanings
        /// are kept by the code that sets them.
        /// </summary>
        public int event_type { get; set; }
        public int tournament_status { get; set; }
        public int current_round { get; set; }
        public int scoring_event_id { get; set; }
        public string cup_cutline_suddendeath_day_5 { get; set; }
        public string cup_cutline_suddendeath_day_6 { get; set; }
        public string javascript { get; set; }
        public ListingPage coverage_page { get; set; }
        public ListingPage lake_page { get; set; }
        public ListingPage community_page { get; set; }
        public List<ZALTEREX_Lake> lake_list { get; set; }
        public string large_thumbnail_image_url { get; set; }
        public string small_thumbnail_image_url { get; set; }
        public List<AdTagsDisplay> ad_tag_list { get; set; }
        public int is_active { get; set; }
        public DateTime startpublishdate { get; set; }
        public DateTime endpublishdate { get; set; }
        public DateTime createdate { get; set; }
        public DateTime modifydate { get; set; }
    }
}
