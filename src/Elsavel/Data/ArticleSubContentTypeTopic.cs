/*
 * Holds one topic record plus two links set by other code; listing_page and article_listing stay
 * null until they are assigned.
 */
using System;
using System.Collections.Generic;

namespace Elsavel.Data
{
    /// <summary>
    /// Topic under an article sub content type; listing_page is the listing page related to it.
    /// </summary>
    public class ArticleSubContentTypeTopic
    {
        /// <summary>
        /// A static getter that always returns 146. It is shared by every instance and can be read
        /// without one.
        /// </summary>
        public static int Category { get { return 146; } }
        public ListingPage listing_page { get; set; }
        public List<ArticleListing> article_listing { get; set; }
        public string URL { get; set; }
        public int id { get; set; }
        public int website { get; set; }
        public string cms_name { get; set; }
        public string cms_description { get; set; }
        public string keywords { get; set; }
        public string display_name_headline { get; set; }
        public string page_title { get; set; }
        public int is_active { get; set; }
        public DateTime startpublishdate { get; set; }
        public DateTime endpublishdate { get; set; }
        public DateTime createdate { get; set; }
        public DateTime modifydate { get; set; }
    }
}
