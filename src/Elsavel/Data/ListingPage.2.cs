/*
 * Property bag for one listing page, filled by the guarded ListingPage row mapper. Its properties
 * mirror the leading part of MagazineHomePage, which adds label and URL fields where this type has
 * footer_javascript.
 */
using System;

namespace Elsavel.Data
{
    public class ListingPage
    {
        /// <summary>
        /// This value is static, so it is fixed for the type and is never read from or written to a
        /// row.
        /// </summary>
        public static int Category { get { return 265; } }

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
        /// <summary>
        /// Listing type, order and layout are strings; listing_order is not parsed to a number
        /// during mapping.
        /// </summary>
        public string listing_type { get; set; }
        public string listing_order { get; set; }
        public string listing_layout { get; set; }
        public string feed_url { get; set; }
        public string story { get; set; }
        public string javascript { get; set; }
        public string footer_javascript { get; set; }
        public int is_active { get; set; }
        public DateTime startpublishdate { get; set; }
        public DateTime endpublishdate { get; set; }
        public DateTime createdate { get; set; }
        public DateTime modifydate { get; set; }
    }
}
