/*
 * Holds a genre: an optional related ListingPage, text and image URL fields, a module id string,
 * an active value and publishing dates. relatedListingPage stays null until assigned.
 */
using System.Web;
using Elsavel.Data;

namespace Elsavel.Data
{
    public class Genre
    {
        public ListingPage relatedListingPage { get; set; }

        /// <summary>
        /// Constant 112, read from the class and not from an instance.
        /// </summary>
        public static int Category { get { return 112; } }
        public int id { get; set; }
        public int website { get; set; }        
        public string cms_name { get; set; }
        public string cms_description { get; set; }
        public string keywords { get; set; }        
        public string display_name_headline { get; set; }
        public string page_title { get; set; }

        public string url { get; set; }
        public string meta_description { get; set; }
        public string poster_image_url { get; set; }
        public string thumbnail_image_url { get; set; }
        public string hero_image_url { get; set; }
        public string link_url { get; set; }
        /// <summary>
        /// motv_module_id is a string, not an int, so any text fits.
        /// </summary>
        public string motv_module_id { get; set; }
        
        public int is_active { get; set; }        
        public System.DateTime startpublishdate { get; set; }
        public System.DateTime endpublishdate { get; set; }
        public System.DateTime createdate { get; set; }
        public System.DateTime modifydate { get; set; }
    }
}
