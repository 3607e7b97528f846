/*
 * Holds one event record as plain settable properties, filled by the Event row mapper from generic
 * content columns. Until a property is assigned it keeps its default: 0 for ints, null for strings
 * and DateTime.MinValue for dates.
 */
using System;
using Newtonsoft.Json;

namespace Elsavel.Data
{
    public class Event
    {
        /// <summary>
        /// This value is static, so it belongs to the type rather than to any record, and the row
        /// mapper never sets it.
        /// </summary>
        public static int Category { get { return 400; } }

        public int ID { get; set; }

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
        /// <summary>
        /// The event dates are non-nullable DateTime, so an absent value can only show up as
        /// whatever ToDate returns, never as null.
        /// </summary>
        public DateTime event_start_date { get; set; }
        public DateTime event_end_date { get; set; }
        public string javascript { get; set; }
        public string large_thumbnail_image_url { get; set; }
        public string small_thumbnail_image_url { get; set; }
        public string photo_caption { get; set; }
        public string event_logo { get; set; }
        public string schedule_title { get; set; }
        public string story { get; set; }
        /// <summary>
        /// is_active is an int copied from the Archived column, not a bool.
        /// </summary>
        public int is_active { get; set; }
        public DateTime startpublishdate { get; set; }
        public DateTime endpublishdate { get; set; }
        public DateTime createdate { get; set; }
        public DateTime modifydate { get; set; }

    }
}
