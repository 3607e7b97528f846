/*
 * Holds everything an article page carries: menus, the listing set, hero photo, video, live
 * stream, gallery, sponsor, podcast audio and genre. It also holds lists of ad tags, video
 * listings, video ad tags, products, topics and regions, and the article's own text, switch and
 * date fields. Nested references and lists stay null until something assigns them. Category
 * belongs to the class, not to any instance.
 */
using System.Collections.Generic;
using System.Web;
using Elsavel.Data;

namespace Elsavel.Data
{
    public class Articles
    {
        public List<Elsavel.Data.AdTagsDisplay> ad_tag_list { get; set; }        
        public Menu sub_menu { get; set; }
        public Menu tertiary_menu { get; set; }
        public ListingSet listing_set { get; set; }
        public Photo hero_photo { get; set; }
        public Video video { get; set; }
        public LiveStream live_stream { get; set; }
        public Gallery gallery { get; set; }
        public Sponsor sponsor { get; set; }        
        public List<Elsavel.Data.ArticleListing> videoArticleListing_list { get; set; }
        public List<Elsavel.Data.AdTagsVideo> videoad_tag_list { get; set; }
        public PodCast podcast_audio { get; set; }
        public List<Elsavel.Data.Product> product_list { get; set; }
        public Genre genre { get; set; }
        public List<Elsavel.Data.ArticleSubContentTypeTopic> article_contenttype_topic_list { get; set; }
        public List<Elsavel.Data.Region> region_list { get; set; }

        /// <summary>
        /// Returns 302 on every call and is shared by all instances; ContentPage, Gallery, Genre
        /// and the page classes each return their own number from the same property name.
        /// </summary>
        public static int Category { get { return 302; } }
        public int id { get; set; }        
        public int website { get; set; }
        public string cms_name { get; set; }
        public string cms_description { get; set; }
        public string keywords { get; set; }        
        public string display_name_headline { get; set; }
        public string parent_website { get; set; }
        public string parent_website_url { get; set; }

        public string template_filename { get; set; }
        public string sub_title { get; set; }
        public string meta_title { get; set; }
        public string meta_description { get; set; }        
        public string friendly_url { get; set; }
        public string link_headline { get; set; }
        public string teaser { get; set; }
        /// <summary>
        /// posted_date_ is a non-nullable DateTime, so an unset value reads as DateTime.MinValue;
        /// display_posted_date is a separate int beside it.
        /// </summary>
        public System.DateTime posted_date_ { get; set; }
        public int display_posted_date { get; set; }
        public string byline { get; set; }
        public string website_content_source { get; set; }
        /// <summary>
        /// ToArticleListing fills the first three of these same-named ArticleListing fields from
        /// the intData7, intData8 and intData9 columns; article_sub_content_type_topic has no such
        /// counterpart there.
        /// </summary>
        public int article_media_type { get; set; }
        public int article_content_type { get; set; }
        public int article_sub_content_type { get; set; }
        public int article_sub_content_type_topic { get; set; }
        public string story { get; set; }
        public string qr_code_image_url { get; set; }
        public string camp_value { get; set; }
        /// <summary>
        /// These switches are stored as int, not bool, so the type itself puts no limit on their
        /// values.
        /// </summary>
        public int hide_sponsor_text { get; set; }
        public int no_popup_player { get; set; }
        public int is_hero { get; set; }
        public int is_premium { get; set; }
        public int exclude_from_rss_feed { get; set; }        
        public int is_active { get; set; }
        public int orig_id { get; set; }        
        public System.DateTime startpublishdate { get; set; }
        public System.DateTime endpublishdate { get; set; }
        public System.DateTime createdate { get; set; }
        public System.DateTime modifydate { get; set; }  
    }
}
