/*
 * Holds the data for one gallery and is populated by the guarded Gallery row mapper. Any property
 * whose column the query left out keeps its default value.
 */
using System;
using Newtonsoft.Json;

namespace Elsavel.Data
{
    public class Gallery
    {
        /// <summary>
        /// This value is fixed per type, not loaded from a row, and the same for every Gallery.
        /// </summary>
        public static int Category { get { return 335; } }

        public int id { get; set; }
        
        public int website { get; set; }
        public string cms_name { get; set; }
        public string cms_description { get; set; }
        public string keywords { get; set; }
        public string display_name_headline { get; set; }
        public string sub_title { get; set; }
        public string meta_page_title { get; set; }
        public string meta_description { get; set; }
        public string friendly_url { get; set; }
        public string photo_pack_folder { get; set; }
        public string link_headline { get; set; }
        public string teaser { get; set; }
        public string story { get; set; }
        public int is_active { get; set; }
        public int is_photopack { get; set; }

        /// <summary>
        /// created_by and orig_id are ints; created_by comes from the Owner column converted with
        /// ToInt.
        /// </summary>
        public int created_by { get; set; }
        public int orig_id { get; set; }
        public DateTime startpublishdate { get; set; }
        public DateTime endpublishdate { get; set; }
        public DateTime createdate { get; set; }
        public DateTime modifydate { get; set; }
    }
}
