/*
 * Plain data holder for one article sub content type, shaped like ArticleContentType but with a
 * URL string and a topic list in place of a list of sub types; its related-object properties stay
 * null until set.
 */
using System;
using System.Collections.Generic;

namespace Elsavel.Data
{
    /// <summary>
    /// Article sub content type, stored in the content table under category 140; listing_page is the listing page related to it.
    /// </summary>
    public class ArticleSubContentType
    {
        /// <summary>
        /// Fixed at 140, next to ArticleContentType's 138; being static, it belongs to the type,
        /// not a record.
        /// </summary>
        public static int Category { get { return 140; } }
        public ListingPage listing_page { get; set; }
        public List<ArticleListing> article_listing { get; set; }
        public List<ArticleSubContentTypeTopic> article_subcontenttype_topicList { get; set; }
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
