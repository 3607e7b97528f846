/*
 * Holds a portal home page: ad and video ad tags, a WarMode_Promo, and article lists for top,
 * latest, recommended and five trending subjects. It also holds video lists and promo lists for
 * shows, podcasts, subscriptions, live and deals, plus a More_Menu. There are per-weekday
 * video-of-the-day and related ticker lists, with a default ticker list, and the page's text,
 * listing, ticker brand, script and publishing fields. Every list and reference is null until
 * assigned, and unset DateTime fields read as DateTime.MinValue.
 */
using System.Collections.Generic;
using System.Web;
using Elsavel.Data;

namespace Elsavel.Data
{
    public class PortalHomePage
    {
        public List<Elsavel.Data.AdTagsDisplay> ad_tag_list { get; set; }
        public List<Elsavel.Data.AdTagsVideo> videoad_tag_list { get; set; }
        public Elsavel.Data.Promo WarMode_Promo { get; set; }
        /// <summary>
        /// Article lists use ArticleListing, the type the DataTable mappers build, so their items
        /// carry per-row fields such as total_row_count.
        /// </summary>
        public List<Elsavel.Data.ArticleListing> Top_Articles { get; set; }
        public List<Elsavel.Data.ArticleListing> Latest_Articles { get; set; }
        public List<Elsavel.Data.Promo> Popular_Shows_Promos { get; set; }
        /// <summary>
        /// Each trending subject has its own property, with no keyed collection holding them, so
        /// adding a subject means adding a property here.
        /// </summary>
        public List<Elsavel.Data.ArticleListing> Trending_Hunting_Articles { get; set; }
        public List<Elsavel.Data.ArticleListing> Trending_Fishing_Articles { get; set; }
        public List<Elsavel.Data.ArticleListing> Trending_Shooting_Articles { get; set; }
        public List<Elsavel.Data.ArticleListing> Trending_Adventure_Articles { get; set; }
        public List<Elsavel.Data.ArticleListing> Trending_Conservation_Articles { get; set; }
        public List<Elsavel.Data.Video> Trending_Videos { get; set; }
        public List<Elsavel.Data.ArticleListing> Recommended_Articles { get; set; }
        public List<Elsavel.Data.Video> Recommended_Videos { get; set; }
        public List<Elsavel.Data.Promo> Podcast_Promos { get; set; }
        public List<Elsavel.Data.Promo> Subscribe_Promos { get; set; }
        public List<Elsavel.Data.Promo> Live_Promos { get; set; }
        public List<Elsavel.Data.Promo> Latest_Deals_Promos { get; set; }
        public Elsavel.Data.Menu More_Menu { get; set; }
        /// <summary>
        /// The seven video-of-the-day lists, suffixed Mon to Sun, are separate properties;
        /// selecting one by day needs code outside this class.
        /// </summary>
        public List<Elsavel.Data.Video> Video_Of_The_Day_Mon_list { get; set; }
        public List<Elsavel.Data.Video> Video_Of_The_Day_Tue_list { get; set; }
        public List<Elsavel.Data.Video> Video_Of_The_Day_Wed_list { get; set; }
        public List<Elsavel.Data.Video> Video_Of_The_Day_Thu_list { get; set; }
        public List<Elsavel.Data.Video> Video_Of_The_Day_Fri_list { get; set; }
        public List<Elsavel.Data.Video> Video_Of_The_Day_Sat_list { get; set; }
        public List<Elsavel.Data.Video> Video_Of_The_Day_Sun_list { get; set; }
        /// <summary>
        /// The Default list sits beside the seven day lists as an eighth, separate list; this class
        /// does not choose between them.
        /// </summary>
        public List<Elsavel.Data.ArticleListing> Related_Ticker_Articles_Default_list { get; set; }
        public List<Elsavel.Data.ArticleListing> Related_Ticker_Articles_Mon_list { get; set; }
        public List<Elsavel.Data.ArticleListing> Related_Ticker_Articles_Tue_list { get; set; }
        public List<Elsavel.Data.ArticleListing> Related_Ticker_Articles_Wed_list { get; set; }
        public List<Elsavel.Data.ArticleListing> Related_Ticker_Articles_Thu_list { get; set; }
        public List<Elsavel.Data.ArticleListing> Related_Ticker_Articles_Fri_list { get; set; }
        public List<Elsavel.Data.ArticleListing> Related_Ticker_Articles_Sat_list { get; set; }
        public List<Elsavel.Data.ArticleListing> Related_Ticker_Articles_Sun_list { get; set; }
        /// <summary>
        /// Constant 330, read from the class and not stored per object.
        /// </summary>
        public static int Category { get { return 330; } }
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
        /// <summary>
        /// ticker_brand_text is the one scalar field here that NetworkHomePage lacks.
        /// </summary>
        public string ticker_brand_text { get; set; }
        public string story { get; set; }
        public string javascript { get; set; }
        public int is_active { get; set; }
        public System.DateTime startpublishdate { get; set; }
        public System.DateTime endpublishdate { get; set; }
        public System.DateTime createdate { get; set; }
        public System.DateTime modifydate { get; set; }
    }
}
