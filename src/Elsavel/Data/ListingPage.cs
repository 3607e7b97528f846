/*
 * Holds everything a listing page can show: ad tags, menus at several levels, a listing set,
 * promos, events, content type and genre lists, personalities, shows, videos, podcasts, photos,
 * live streams, episodes and regions. It also holds the page's own text, layout, script and
 * publishing fields. Three lists hold further ListingPage objects, so pages can nest to any depth.
 * Every reference and list is null until assigned, and unset DateTime fields read as
 * DateTime.MinValue.
 */
using System.Collections.Generic;
using System.Web;
using Elsavel.Data;

namespace Elsavel.Data
{
    public class ListingPage
    {
        public List<Elsavel.Data.AdTagsDisplay> ad_tag_list { get; set; }
        public Menu sub_menu { get; set; }
        public Menu tertiary_menu { get; set; }
        public ListingSet listing_set { get; set; }
        public Promo promo { get; set; }
        public List<Elsavel.Data.ZALTEREX_Event> zalterex_event_list { get; set; }
        public Menu social_media_menu { get; set; }
        public Elsavel.Data.MenuItems main_menu_item { get; set; }
        public Menu forth_menu { get; set; }

        /// <summary>
        /// Promos live in four separate lists (this one, personalities, specialty and magazine
        /// sales) besides the single promo above, so each is set and read independently.
        /// </summary>
        public List<Elsavel.Data.Promo> promo_list { get; set; }
        public List<Elsavel.Data.ArticleContentType> contenttypes_list { get; set; }
        public List<Elsavel.Data.ArticleSubContentType> subcontenttypes_list { get; set; }
        public List<Elsavel.Data.ArticleSubContentTypeTopic> subcontenttypetopics_list { get; set; }
        public List<Elsavel.Data.Personality_Host> personalities_list { get; set; }
        public List<Elsavel.Data.Show> show_list { get; set; }
        public List<Elsavel.Data.Video> video_list { get; set; }

        public List<Elsavel.Data.PodCast> podcast_list { get; set; }
        /// <summary>
        /// podcast_listing_list holds ListingPage objects, not PodCast ones, so each entry carries
        /// its own full set of page fields and lists.
        /// </summary>
        public List<Elsavel.Data.ListingPage> podcast_listing_list { get; set; }

        public List<Elsavel.Data.Photo> photo_list { get; set; }

        public Photo hero_photo { get; set; }
        public List<Elsavel.Data.Genre> genre_list { get; set; }
        public List<Elsavel.Data.SubGenre> subgenre_list { get; set; }
        public List<Elsavel.Data.SubGenreTopic> subgenretopic_list { get; set; }        
        /// <summary>
        /// listing_page_list is a third self-typed list; nothing in the type stops a page from
        /// appearing inside its own lists, so recursive walks can loop.
        /// </summary>
        public List<Elsavel.Data.ListingPage> listing_page_list { get; set; }

        public List<Elsavel.Data.LiveStream> live_stream_list { get; set; }
        public List<Elsavel.Data.ListingPage> live_stream_listing_list { get; set; }        
        public Elsavel.Data.StateProvince state { get; set; }
        public List<Elsavel.Data.AdTagsVideo> videoad_tag_list { get; set; }
        public List<Elsavel.Data.Video> related_video_list { get; set; }
        public List<Elsavel.Data.Episode> episode_list { get; set; }
        public List<Elsavel.Data.Promo> personalities_promo_list { get; set; }
        public List<Elsavel.Data.Promo> specialty_promo_list { get; set; }
        public List<Elsavel.Data.Region> region_list { get; set; }
        public List<Elsavel.Data.Promo> magazine_sales_promo_list { get; set; }

        /// <summary>
        /// Returns 300 on every call and is held by the class rather than by any instance.
        /// </summary>
        public static int Category { get { return 300; } }
        /// <summary>Slots of the listing pages related to a listing page: Listen.aspx reads its page list from 26; the others are chosen
        /// next to it, no code gives them.</summary>
        public enum SubCategories { Items = 24, LiveStreamListing = 25, PageListing = 26, PageListingPodcast = 27 }
        /// <summary>A magazine home page's genre listing page is in slot 23 (MagazineHomePageController).</summary>
        public enum DynamicFields { heron_promo_genre_magazine = 23 }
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
        /// listing_type, listing_order and listing_layout are free strings; the class keeps no set
        /// of allowed values.
        /// </summary>
        public string listing_type { get; set; }
        public string listing_order { get; set; }
        public string listing_layout { get; set; }
        public string feed_url { get; set; }
        public string story { get; set; }
        /// <summary>
        /// javascript and footer_javascript are separate script strings, with no checks in this
        /// class.
        /// </summary>
        public string javascript { get; set; }
        public string footer_javascript { get; set; }
        /// <summary>
        /// is_active is an int, so the type allows more than two values.
        /// </summary>
        public int is_active { get; set; }
        public System.DateTime startpublishdate { get; set; }
        public System.DateTime endpublishdate { get; set; }
        public System.DateTime createdate { get; set; }
        public System.DateTime modifydate { get; set; }
    }
}
