/*
 * Holds a network home page: ad tags, promo lists for popular shows, online exclusives,
 * personalities and podcasts, and one popular-show promo list per weekday suffix. It also holds a
 * watch-next video playlist, video ad tags and a mid-page promo, then the page's text, listing,
 * script and publishing fields. Lists and references stay null until assigned.
 */
using System.Collections.Generic;
using System.Web;
using Elsavel.Data;

namespace Elsavel.Data
{
    public class NetworkHomePage
    {
        public List<Elsavel.Data.AdTagsDisplay> ad_tag_list { get; set; }
        public List<Elsavel.Data.Promo> popular_show_promo_list { get; set; }
        public List<Elsavel.Data.Promo> online_exclusive_show_promo_list { get; set; }
        public List<Elsavel.Data.Promo> personality_promo_list { get; set; }
        public List<Elsavel.Data.Promo> podcast_promo_list { get; set; }
        /// <summary>
        /// The seven lists suffixed mon to sun are separate properties, so picking one by a day
        /// value needs code outside this class.
        /// </summary>
        public List<Elsavel.Data.Promo> popular_show_promo_mon_list { get; set; }
        public List<Elsavel.Data.Promo> popular_show_promo_tue_list { get; set; }
        public List<Elsavel.Data.Promo> popular_show_promo_wed_list { get; set; }
        public List<Elsavel.Data.Promo> popular_show_promo_thu_list { get; set; }
        public List<Elsavel.Data.Promo> popular_show_promo_fri_list { get; set; }
        public List<Elsavel.Data.Promo> popular_show_promo_sat_list { get; set; }
        public List<Elsavel.Data.Promo> popular_show_promo_sun_list { get; set; }
        public List<Elsavel.Data.Video> Watch_Next_Video_Playlist { get; set; }
        public List<Elsavel.Data.AdTagsVideo> videoad_tag_list { get; set; }
        public Promo midpage_promo { get; set; }
        /// <summary>
        /// Constant 328, distinct from the 300 of ListingPage and the 330 of PortalHomePage.
        /// </summary>
        public static int Category { get { return 328; } }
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
        /// These listing and feed fields share ListingPage's names and types, but the two classes
        /// have no common base type, so one cannot be passed where the other is expected.
        /// </summary>
        public string listing_type { get; set; }
        public string listing_order { get; set; }
        public string listing_layout { get; set; }
        public string feed_url { get; set; }
        public string story { get; set; }
        public string javascript { get; set; }
        public int is_active { get; set; }
        public System.DateTime startpublishdate { get; set; }
        public System.DateTime endpublishdate { get; set; }
        public System.DateTime createdate { get; set; }
        public System.DateTime modifydate { get; set; }
    }
}
