/*
 * Holds one sub-genre record as plain properties; relatedListingPage stays null until other code
 * assigns a ListingPage.
 */
using System;

namespace Elsavel.Data
{
    /// <summary>
    /// Sub-genre under a genre, stored in the content table under category 114.
    /// </summary>
    public class SubGenre
    {
        /// <summary>
        /// Always 114. SubGenreTopic has the same shape and its getter returns 116, but the two
        /// classes share no base type, so code that handles both must be written for each.
        /// </summary>
        public static int Category { get { return 114; } }
        public ListingPage relatedListingPage { get; set; }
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
        public int is_active { get; set; }
        public DateTime startpublishdate { get; set; }
        public DateTime endpublishdate { get; set; }
        public DateTime createdate { get; set; }
        public DateTime modifydate { get; set; }
    }
}
