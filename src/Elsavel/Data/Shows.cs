/*
 * Plain data models for shows, host personalities, premium subscribers and websites, plus one
 * mapper that turns database rows into Personality_Host objects. Show, Personality_Host and
 * Website are flat objects whose list and menu properties hold related content, and Show and
 * Website can also nest other instances of their own type. Only Personality_Host is filled here,
 * by the DataTable extensions, which read a fixed set of columns from each row. Every other
 * property stays at its default until other code sets it.
 */
namespace Elsavel.Data
{
    using System;
    using System.Collections.Generic;
    using System.Data;

    /// <summary>
    /// A show page's data: its own columns in the scalar properties further down, and its related
    /// content in the list and menu properties. None of these are set in this file, so a new Show
    /// has null lists until a loader fills them.
    /// </summary>
    public class Show
    {
        public List<Genre> genre_list { get; set; }
        public List<SubGenre> subgenre_list { get; set; }
        public List<AdTagsDisplay> ad_tag_list { get; set; }
        public List<Personality_Host> personality_list { get; set; }
        public List<Photo> photo_list { get; set; }
        public List<Gallery> gallery_list { get; set; }
        public List<Video> video_list { get; set; }
        public List<Episode> episode_list { get; set; }
        public List<PodCast> podcast_list { get; set; }
        public List<ContentPage> sponsor_list { get; set; }
        public List<ContentPage> social_list { get; set; }
        /// <summary>
        /// Holds Show objects inside a Show, so related shows can nest, and each nested show
        /// carries its own lists.
        /// </summary>
        public List<Show> show_list { get; set; }
        public List<ContentPage> content_list { get; set; }
        public List<Promo> promo_list { get; set; }
        public List<ScheduleWeekdays> schedule_week_days { get; set; }
        public List<LiveStream> live_stream_list { get; set; }
        /// <summary>
        /// The only string among the relation properties; it holds an address for a schedule feed,
        /// not loaded items.
        /// </summary>
        public String schedule_rss_feed_url { get; set; }
        public List<AdTagsVideo> videoad_tag_list { get; set; }
        public Promo warmode_promo { get; set; }
        public MenuItems main_menu_item { get; set; }
        public Menu sub_menu { get; set; }
        public Menu tertiary_menu { get; set; }
        public Menu fourth_menu { get; set; }
        public List<ListingPage> listing_page_list { get; set; }
        public Promo Go_Premium_Subscribe_Promo { get; set; }
        public Video First_Episode_Video { get; set; }
        /// <summary>
        /// Is a static getter returning a literal, so the value is shared by every Show, cannot be
        /// assigned, and is read as Show.Category rather than from an instance.
        /// </summary>
        public static Int32 Category { get { return 306; } }
        /// <summary>Shows related to a listing page; 10 is the slot a show keeps its related shows in (ShowsController).</summary>
        public enum SubCategories { ShowItem = 10 }
        public Int32 ID { get; set; }
        public Int32 website { get; set; }
        public String Filename { get; set; }
        public String Keywords { get; set; }
        public String LinkLine { get; set; }
        public String CmsDescription { get; set; }
        public String MetaDescription { get; set; }
        public String Title { get; set; }
        public String Teaser { get; set; }
        public String Description { get; set; }
        public String DetailHeroImageUrl { get; set; }
        public String ListingHeroImageUrl { get; set; }
        public String ListingImageUrl { get; set; }
        public String ListingImageHoverUrl { get; set; }
        public String dvd_thumbnail_image_url { get; set; }
        public String FriendlyUrl { get; set; }
        public String LinkUrl { get; set; }
        public String FacebookUrl { get; set; }
        public String TwitterUrl { get; set; }
        public String Year { get; set; }
        public String Show_Event { get; set; } // Event as a Show
        public String Javascript { get; set; }

        public String ScheduleTitle { get; set; }
        public String Sort_by_Title { get; set; }

        public String Story { get; set; }

        /// <summary>
        /// These flags are Int32, not bool, so any integer can be stored; this file gives no
        /// meaning to particular values.
        /// </summary>
        public Int32 Is_Online_Exclusive { get; set; }
        public Int32 IS_Active { get; set; }
        public Int32 PremiumSeriesId { get; set; } // 1 = Editorial, 2 = Angler's Notebook
        /// <summary>
        /// These dates are non-nullable DateTime, so an unset date holds DateTime.MinValue rather
        /// than null.
        /// </summary>
        public DateTime StartPublishDate { get; set; }
        public DateTime EndPublishDate { get; set; }
        public DateTime CreateDate { get; set; }
        public DateTime ModifyDate { get; set; }
    }

    /// <summary>
    /// Pairs one personality's data with its statistics object; neither part is built here.
    /// </summary>
    public class Personality_Full // for host detail
    {   // gets compiled into json structure for mobile-application
        public Personality_Host description { get; set; }
        public ZALTEREX_Angler_Statistics statistics { get; set; }
    }

    /// <summary>
    /// The same class serves both a personality listing and a single personality's detail view, so
    /// which properties are filled depends on the view that loads it.
    /// </summary>
    public class Personality_Host  
    {   // returns listing
        public Photo Herophoto { get; set; }    // detail
        public List<Photo> photos { get; set; } // detail
        /// <summary>
        /// Set by the row mapper from the TotalRowCount column of each row, independently for each
        /// item.
        /// </summary>
        public Int32 total_row_count { get; set; }
        // listing
        public MenuItems main_menu_item { get; set; }
        // detail
        public MenuItems sub_menu_item { get; set; }
        public MenuItems tertiary_menu_item { get; set; }
        public Menu social_media_menu { get; set; }
        public Menu sub_menu { get; set; }
        public Menu tertiary_menu { get; set; }
        public List<ArticleListing> article_listing { get; set; }
        public List<ArticleListing> blog_listing { get; set; }
        public List<PodCast> podcast_listing { get; set; }
        public List<ListingPage> listings { get; set; }
        public ListingPage blog_listing_page { get; set; }
        public List<AdTagsDisplay> ad_tag_list { get; set; }
        public List<Promo> promo_list { get; set; }
        public List<Show> show_list { get; set; }
        public List<Video> video_list { get; set; }

        /// <summary>
        /// A static constant like Show.Category, but a different literal, so code can tell the two
        /// types apart by Category.
        /// </summary>
        public static Int32 Category { get { return 312; } }
        /// <summary>Personalities related to a listing page; 3 is the slot a show keeps its personalities in (ShowsController).</summary>
        public enum SubCategories { Items = 3 }
        public Int32 id { get; set; }
        public Int32 website { get; set; }
        public String cms_name { get; set; }
        public String cms_description { get; set; }
        public String keywords { get; set; }
        public String display_name_headline { get; set; }// full name title for mag persons (Key Personalities)
        public String first_name { get; set; } // only for shows
        public String last_name { get; set; } // only for shows
        public String sub_title { get; set; }
        public String meta_title { get; set; }
        public String meta_description { get; set; }
        public String friendly_url { get; set; }
        public String link_headline { get; set; } // main nav title
        public String teaser { get; set; }
        public String hero_image_url { get; set; } // 845 x 507 background for home view
        public String thumbnail_image_url { get; set; }
        public String cutout_image_url { get; set; }  // 850 x 584 //  with no background for yours truly view
        public String photo_caption { get; set; }

        public String personality_type { get; set; } // contributors, Show Hosts = 1, Vault
        public String story { get; set; }   // Blog Name for Contributors, Episode Count for Show Hosts (1(s),0(no calculation),"x"(s)).
        /// <summary>
        /// Filled from the Archived column by the row mapper below, with the value copied
        /// unchanged.
        /// </summary>
        public Int32 is_active { get; set; }
        public DateTime startpublishdate { get; set; }
        public DateTime endpublishdate { get; set; }
        public DateTime createdate { get; set; }
        public DateTime modifydate { get; set; }
    }


    /// <summary>
    /// Row-to-object mapping for Personality_Host, with overloads for a whole table, its first row,
    /// or one row.
    /// </summary>
    public static class DataTableExtensionsPersonality_HostsWithHero
    {
        /// <summary>
        /// Maps every row in order, so an empty table gives an empty list rather than null. A null
        /// table throws when its Rows property is read.
        /// </summary>
        public static List<Personality_Host> ToPersonality_HostsWithHeros(this DataTable table)
        {
            List<Personality_Host> items = new List<Personality_Host>();
            foreach (DataRow row in table.Rows) items.Add(ToPersonality_HostsWithHero(row));
            return items;
        }
        /// <summary>
        /// Returns null when the table has no rows; otherwise it maps only the first row and
        /// ignores the rest. Because the argument is a DataRow, this call goes to the single-row
        /// overload, not back into this method.
        /// </summary>
        public static Personality_Host ToPersonality_HostsWithHero(this DataTable table)
        {
            if (table.Rows.Count == 0) return null;
            else return ToPersonality_HostsWithHero(table.Rows[0]);
        }
        /// <summary>
        /// Reads columns by name, and the DataRow indexer throws ArgumentException when a name is
        /// not in the table. So every column named here must be present, even when a caller needs
        /// only some fields. first_name, last_name, meta_title, the image URLs, photo_caption,
        /// personality_type and all list and menu properties are left at their defaults.
        /// </summary>
        public static Personality_Host ToPersonality_HostsWithHero(this DataRow row)
        {
            Personality_Host item = new Personality_Host();
            // The 0 is passed to ToInt for each integer column read here.
            item.id = row["id"].ToInt(0);
            item.website = row["intData2"].ToInt(0);
            // A database null in a string column becomes an empty string through DBNull.ToString,
            // not a null reference.
            item.cms_name = row["LinkLine"].ToString();
            item.cms_description = row["StringData1"].ToString();
            item.keywords = row["Keywords"].ToString();
            item.display_name_headline = row["Headline"].ToString();
            item.sub_title = row["SubTitle"].ToString();
            item.meta_description = row["StringData2"].ToString();
            item.friendly_url = row["Filename"].ToString();
            item.link_headline = row["LargeSubhead"].ToString();
            item.teaser = row["Largesubhead1"].ToString();
            item.story = row["Story"].ToString();
            item.is_active = row["Archived"].ToInt(0);
            // The four dates go through ToDate without a fallback argument, unlike the integer
            // columns.
            item.startpublishdate = row["StartPublishDate"].ToDate();
            item.endpublishdate = row["EndPublishDate"].ToDate();
            item.createdate = row["CreateDate"].ToDate();
            item.modifydate = row["ModifyDate"].ToDate();
            item.total_row_count = row["TotalRowCount"].ToInt(0);
            return item;
        }
    }

    /// <summary>
    /// Premium login state kept as strings only, including dates and the authenticated flag, so any
    /// parsing or comparison is up to the code that reads it.
    /// </summary>
    public class PremiumUserCookieorSessionInfo
    {
        public String login { get; set; }
        public String name { get; set; }
        public String email { get; set; }
        public String token { get; set; }
        public String expireIssue { get; set; }
        public String cookieExpireDate { get; set; }
        public String authenticated { get; set; }
        public String subAcct { get; set; }
    }

    /// <summary>
    /// Wraps a single token string, matching a response that carries only a token.
    /// </summary>
    public class PremiumUserTokenResponse
    {
        public String token { get; set; }
    }

    /// <summary>
    /// A premium subscriber account with one Publication entry per subscribed magazine in pubs.
    /// </summary>
    public class PremiumUser // Premium User
    {
        public String login { get; set; }
        public String name { get; set; }
        public String email { get; set; }
        public String password { get; set; }
        public String cdsAccount { get; set; }
        /// <summary>
        /// Null until set, so code that walks the subscriptions must allow for a null list as well
        /// as an empty one.
        /// </summary>
        public List<Publication> pubs { get; set; }
    }

    /// <summary>
    /// One magazine subscription; its status, expiry and token are strings, held per publication
    /// rather than on the user.
    /// </summary>
    public class Publication // Premium Publications
    {
        public String mag { get; set; }
        public String expireIssue { get; set; }
        public String token { get; set; }
        public String status { get; set; }
        public String expireDate { get; set; }
    }
    
    /// <summary>
    /// A site's settings and shared page parts: default ad tags, the menus, the homepages, the
    /// video players and tracking identifiers. None of it is loaded in this file.
    /// </summary>
    public class Website
    {
        public List<AdTagsDisplay> ad_tag_display_defaults { get; set; }
        public List<AdTagsVideo> ad_tag_video_defaults { get; set; }
        public Menu main_menu { get; set; }
        public Menu footer_menu { get; set; }
        public Menu social_menu { get; set; }
        public Menu footer_only_menu { get; set; }
        public List<ArticleMediaType> article_media_types { get; set; }
        public List<ArticleContentType> article_content_types { get; set; }
        public List<ArticleSubContentType> article_sub_content_types { get; set; }
        public List<Genre> genres { get; set; }
        public ListingPage homepage { get; set; }
        public MagazineHomePage magazine_homepage { get; set; }
        public NetworkHomePage network_homepage { get; set; }
        public VideoPlayer vod_video_player { get; set; }
        public VideoPlayer live_video_player { get; set; }
        public Menu search_dropdown_menu { get; set; }
        public Menu corporate_menu { get; set; }
        public Menu privacy_menu { get; set; }
        public Menu footer_main_menu { get; set; }

        public List<SubGenre> subgenres { get; set; }
        public List<SubGenreTopic> subgenretopics { get; set; }

        public PortalHomePage portal_homepage { get; set; }
        /// <summary>
        /// Holds Website objects inside a Website, so one site can list others, and each carries
        /// its own menus and settings.
        /// </summary>
        public List<Website> related_websites { get; set; }
        public Menu the_magazine_menu { get; set; }
        public List<PremiumSeries> premium_series { get; set; }
        /// <summary>
        /// A static constant read as Website.Category, with the same getter-only pattern as Show
        /// and Personality_Host.
        /// </summary>
        public static Int32 Category { get { return 100; } }
        public Int32 id { get; set; }
        public String cms_name { get; set; }
        public String cms_description { get; set; }
        public String keywords { get; set; }
        public String display_name_headline { get; set; }
        public String page_title { get; set; }
        public String website_type { get; set; }
        public String google_ua { get; set; }
        public String google_tag_manager_ { get; set; }
        public String google_ga4_account { get; set; }
        public String google_optimize { get; set; }
        public String google_stream { get; set; }
        public String akamai_media_anlaytics_beacon { get; set; }
        public String meta_description { get; set; }
        public String meta_copyright { get; set; }
        public String meta_keywords { get; set; }
        public String meta_author { get; set; }
        public String meta_charset { get; set; }
        public String k2_key { get; set; }
        public String settings_key { get; set; }
        public String api_token { get; set; }
        public String url { get; set; } 
        
        public String FacebookAppID { get; set; }
        public String FacebookJavascript { get; set; }
        public String FooterJavascript { get; set; }
        public String css_filepath { get; set; }
        public String js_filepath { get; set; }
        public String img_filepath { get; set; }
        public String photo_base_url { get; set; }
        public String photopack_cdn_base_url { get; set; }
        public String photopack_fully_qualified_base_url { get; set; }
        public String wordpress_reference { get; set; }
        public String master_file { get; set; }

        public String schedule_rssfeed_url { get; set; }

        /// <summary>
        /// The subscription amount is a string, so it is never checked as a number here.
        /// </summary>
        public String yearly_subscription_amount { get; set; }
        /// <summary>
        /// is_active is an Int32 like Show.IS_Active, and the dates below default to
        /// DateTime.MinValue when unset.
        /// </summary>
        public Int32 is_active { get; set; }
        public DateTime startpublishdate { get; set; }
        public DateTime endpublishdate { get; set; }
        public DateTime createdate { get; set; }
        public DateTime modifydate { get; set; }
    }
}
