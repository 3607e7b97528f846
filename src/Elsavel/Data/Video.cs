/*
 * Holds one video's CMS record, page text, thumbnails, stream URLs, genre and menu links, episode
 * data and transcode status, and adds an extension that turns query rows into Video objects. The
 * extension reads the site's full Website record from the ASP.NET cache under a per-site key. When
 * that record is missing or marked FAILED, it reloads it through WebsiteController. It then
 * converts each row and leaves out videos of one category when the site type is not
 * magazinepremium. Videos that pass keep their row order.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Collections.Generic;
using System.Data;
using System.Configuration;

namespace Elsavel.Data
{
    public class Video
    {
        /// <summary>
        /// Fixed number 202 returned from a static getter.
        /// </summary>
        public static int Category { get { return 202; } }
        /// <summary>A listing page's videos are in slot 10 (Live.aspx counts them there).</summary>
        public enum SubCategories { Items = 10 }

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
        public string link_headline { get; set; }
        public string promo_headline { get; set; }
        public string teaser { get; set; }
        public string story { get; set; }
        public string hero_image_url { get; set; }
        public string thumbnail_image_url { get; set; }
        public string large_thumbnail_image_url { get; set; }
        public string small_thumbnail_image_url { get; set; }
        public string alt1_thumbnail_image_url { get; set; }
        public string alt2_thumbnail_image_url { get; set; }
        public string source_file_name { get; set; }
        public string hls_url_apple { get; set; }
        public string hds_url_flash { get; set; }
        public string mp4_url_no_flash { get; set; }
        public List<Genre> genre_list { get; set; }
        public List<SubGenre> subgenre_list { get; set; }
        public List<SubGenreTopic> subgenretopic_list { get; set; }
        public List<AdTagsDisplay> ad_tag_list { get; set; }
        public List<AdTagsVideo> videoad_tag_list { get; set; }
        public List<Menu> submenu_list { get; set; }
        public List<Menu> tertiarymenu_list { get; set; }
        public int show { get; set; }
        public int video_category { get; set; }
        public MenuItems main_menu_item { get; set; }
        public int season_number { get; set; }
        public int episode_number { get; set; }
        public string episode_year { get; set; }
        public string akamai_callback_id_ { get; set; }
        public string rating { get; set; }
        public string duration_ { get; set; }
        /// <summary>
        /// The total row count is carried on each video rather than on the list, so every element
        /// of one result page can hold the same total.
        /// </summary>
        public int total_row_count { get; set; }
        public int enable_closed_captioning_ { get; set; }
        public string closed_captioning_url { get; set; }
        public int genreid { get; set; }
        public int showid { get; set; }
        public DateTime first_air_date { get; set; }
        public DateTime last_air_date { get; set; }
        public DateTime last_run_1st_season { get; set; }
        public string definition { get; set; }
        public string javascript { get; set; }
        public Articles related_article { get; set; }

        public bool IsFree { get; set; }


        public string transcode_status { get; set; }
        public string transcode_message { get; set; }
        public string transcode_guid { get; set; }
        public DateTime identified_time { get; set; }
        public DateTime transcoded_time { get; set; }
        public DateTime errored_time { get; set; }
        public string source_filename { get; set; }
        public string source_file_size { get; set; }
        



        public int is_active { get; set; }
        public DateTime startpublishdate { get; set; }
        public DateTime endpublishdate { get; set; }
        public DateTime createdate { get; set; }
        public DateTime modifydate { get; set; }
        /// <summary>
        /// An instance method that ignores its instance and passes the value to
        /// ObjectExtensions.IsSet.
        /// </summary>
        public bool IsSet(object value) => Elsavel.ObjectExtensions.IsSet(value);
    }

    public static class VideoPremiumDataExtensions
    {
        /// <summary>
        /// Converts every row through ToVideo first and filters afterwards, so each row is built
        /// even when it is then dropped.
        /// </summary>
        public static List<Video> ToVideosPremiumFilter(this System.Data.DataTable table)
        {
            Website w = new Website();
            var cache = new AspNetCache();
            int websiteID = ConfigurationManager.AppSettings["WebsiteId"].ToInt();
            // Site id 7 gives the key api/website/full/7, so each site has its own cache entry.
            string key = string.Format("api/website/full/{0}", websiteID);
            w = (Website)cache.Get(key);

            // A missing entry and a record whose cms_name is FAILED are both treated as a miss and
            // reloaded.
            if (w == null || w.cms_name == "FAILED")
            {
                var wc = new SyroVia.Web.WebsiteController();
                // Takes the first result (the pages read this key as the full website); an unknown site gives the FAILED record.
                w = wc.GetFull(websiteID)[0];
                // Whatever GetFull returned is stored for 3200 seconds, about 53 minutes, counted
                // from now.
                cache.Set(key, w, DateTime.Now.AddSeconds(3200));
            }
            List<Video> li = new List<Video>();
            foreach (System.Data.DataRow dr in table.Rows)
            {
                Video p = dr.ToVideo();
                // A row is dropped only when the site record exists, its type lowercased is not
                // magazinepremium, and video_category is 392217. A site typed MagazinePremium
                // keeps every row, and with no site record every row is kept.
                if (w != null && w.website_type.ToLowerInvariant() != "magazinepremium" && p.video_category == 392217) //don't include the premium videos unless its a premium site.
                {
                }
                else
                    li.Add(p);
            }

            return li;
        }
    }
}
