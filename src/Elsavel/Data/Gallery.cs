/*
 * Holds a photo gallery: hero and thumbnail image URLs, a total_row_count, a list of Photo
 * objects, and text, switch and publishing fields. The DataTable mapper fills every scalar except
 * orig_id and fills no photos, so those stay 0 and null until assigned.
 */
using System.Collections.Generic;
using System.Web;
using Elsavel.Data;

namespace Elsavel.Data
{
    public class Gallery
    {        
        public string hero_image_url { get; set; }
        public string thumbnail_image_url { get; set; }
        public string large_thumbnail_image_url { get; set; }
        public string small_thumbnail_image_url { get; set; }
        public string alt1_thumbnail_image_url { get; set; }
        public string alt2_thumbnail_image_url { get; set; }
        /// <summary>
        /// Comes from TotalRowCount on the gallery's own row, not from counting photos.
        /// </summary>
        public int total_row_count { get; set; }
        public List<Elsavel.Data.Photo> photos { get; set; }
        
        /// <summary>
        /// Constant 134, held by the class rather than by each object.
        /// </summary>
        public static int Category { get { return 134; } }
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
        /// <summary>
        /// Both are ints, read from the Archived and intData4 columns by the mapper.
        /// </summary>
        public int is_photopack { get; set; }
        public int created_by { get; set; }
        public int orig_id { get; set; }
        public System.DateTime startpublishdate { get; set; }
        public System.DateTime endpublishdate { get; set; }
        public System.DateTime createdate { get; set; }
        public System.DateTime modifydate { get; set; }        
    }
}
