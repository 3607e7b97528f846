/*
 * Holds everything a magazine home page shows as plain settable properties: the CMS record fields,
 * SEO text, article listings, promo slots, menus, video playlists and ad tags. No method lives
 * here, so nothing checks or fills a value; whatever loads the page sets the properties and reads
 * them back. List and object properties stay null until assigned, and unset DateTime properties
 * hold DateTime.MinValue.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Collections.Generic;

namespace Elsavel.Data
{
    public class MagazineHomePage
    {
        /// <summary>
        /// Static and computed in the getter, so it is read through the type rather than an
        /// instance, and it returns 326 on every call.
        /// </summary>
        public static int Category { get { return 326; } }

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
        /// Display ad tags are kept apart from videoad_tag_list, which holds the video ad tags for
        /// the same page as AdTagsVideo entries.
        /// </summary>
        public System.Collections.Generic.List<AdTagsDisplay> ad_tag_list { get; set; }
        /// <summary>
        /// Each article block is its own list rather than one list with a type field, so another
        /// block on the page means another property here.
        /// </summary>
        public System.Collections.Generic.List<ArticleListing> Top_Articles_Carousel { get; set; }
        public System.Collections.Generic.List<ArticleListing> Latest_Articles { get; set; }
        public System.Collections.Generic.List<ArticleListing> From_Our_Family_Articles { get; set; }
        /// <summary>
        /// Promo slots are single objects that stay null until assigned; Online_Exclusive_Promos is
        /// the only promo property held as a list.
        /// </summary>
        public Promo Preview_Promo { get; set; }
        public Promo TV_Promo { get; set; }
        public Promo WarMode_Promo { get; set; }
        public Promo Podcast_Promo { get; set; }
        public Promo Mailing_List_Promo { get; set; }
        public Promo Subscribe_Promo { get; set; }
        public Menu Inside_Latest_Menu { get; set; }
        public Menu More_Menu { get; set; }
        public Video TV_Video { get; set; }
        public Show Show { get; set; }
        public System.Collections.Generic.List<Video> Article_Video_Playlist { get; set; }
        public System.Collections.Generic.List<Video> Watch_Next_Video_Playlist { get; set; }
        public System.Collections.Generic.List<AdTagsVideo> videoad_tag_list { get; set; }
        public System.Collections.Generic.List<ArticleListing> Recommended_Articles { get; set; }
        public System.Collections.Generic.List<ArticleListing> Trending_Articles { get; set; }
        public System.Collections.Generic.List<Video> Recommended_Videos { get; set; }
        public System.Collections.Generic.List<Video> Trending_Videos { get; set; }
        public System.Collections.Generic.List<Video> Editorial_Related_Videos { get; set; }
        public System.Collections.Generic.List<Promo> Online_Exclusive_Promos { get; set; }
        public string story { get; set; }
        public string listing_type { get; set; }
        public string listing_order { get; set; }
        public string listing_layout { get; set; }
        public Promo Mag_Single_Issue_Promo { get; set; }
        public string feed_url { get; set; }
        public ListingPage Genre_Magazine_ListingPage { get; set; }
        public string genre_magazine_label { get; set; }
        public string specalized_magazine_label { get; set; }
        public string newsstand_url { get; set; }
        public Promo Editorial_Magazine_Subscribe_Promo { get; set; }
        public Promo Go_Premium_Subscribe_Promo { get; set; }
        public string video_listing_url { get; set; }
        public string javascript { get; set; }
        /// <summary>
        /// An int flag rather than a bool, so a caller compares it with a number.
        /// </summary>
        public int is_active { get; set; }
        public DateTime startpublishdate { get; set; }
        public DateTime endpublishdate { get; set; }
        public DateTime createdate { get; set; }
        public DateTime modifydate { get; set; }
    }
}
