/*
 * Property bag for a magazine home page, populated by the guarded MagazineHomePage row mapper;
 * columns the query leaves out keep their defaults. It shares the listing fields of ListingPage
 * and adds label and URL fields.
 */
using System;
using Newtonsoft.Json;

namespace Elsavel.Data
{
    public class MagazineHomePage
    {
        /// <summary>
        /// This value is a static literal for the type, independent of any row.
        /// </summary>
        public static int Category { get { return 423; } }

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
        public string listing_type { get; set; }
        public string listing_order { get; set; }
        public string listing_layout { get; set; }
        public string feed_url { get; set; }
        public string story { get; set; }
        public string genre_magazine_label { get; set; }
        /// <summary>
        /// The two labels come from the author and owner columns as text.
        /// </summary>
        public string specalized_magazine_label { get; set; }
        public string newsstand_url { get; set; }
        /// <summary>
        /// newsstand_url and video_listing_url are read from the url and address1 columns.
        /// </summary>
        public string video_listing_url { get; set; }
        public string javascript { get; set; }
        public int is_active { get; set; }
        public DateTime startpublishdate { get; set; }
        public DateTime endpublishdate { get; set; }
        public DateTime createdate { get; set; }
        public DateTime modifydate { get; set; }

    }
}
