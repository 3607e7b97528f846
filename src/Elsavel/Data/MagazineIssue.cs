/*
 * Holds one magazine issue as plain settable properties: the CMS record fields, its menus and ad
 * tags, the page text and SEO fields, the issue's own codes, cover and sale date, and fixed slots
 * for buttons, links and highlighted articles. It has no methods, so every rule about which fields
 * are filled is kept by the code that loads and renders it.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Collections.Generic;

namespace Elsavel.Data
{
    public class MagazineIssue
    {
        /// <summary>
        /// Fixed number 412 returned from a static getter and read without an instance.
        /// </summary>
        public static int Category { get { return 412; } }

        public int id { get; set; }
        public int website { get; set; }
        public string cms_name { get; set; }
        public string cms_description { get; set; }
        public string keywords { get; set; }
        public string display_name_headline { get; set; }
        public string sub_title { get; set; }
        public string teaser { get; set; }

        public MenuItems main_menu_item { get; set; }
        public Menu sub_menu { get; set; }
        public Menu tertiary_menu { get; set; }
        public Menu fourth_menu { get; set; }
        public List<AdTagsDisplay> ad_tag_list { get; set; }
        public string hero_image_url { get; set; }
        public string photo_caption { get; set; }
        public string byline { get; set; }
        /// <summary>
        /// posted_date_ is a non-nullable DateTime that reads as DateTime.MinValue when never set;
        /// display_posted_date is a separate int flag and is not derived from it.
        /// </summary>
        public DateTime posted_date_ { get; set; }
        public int display_posted_date { get; set; }
        public string story { get; set; }
        public string friendly_url { get; set; }
        public string link_headline { get; set; }
        public string page_title { get; set; }
        public string meta_description { get; set; }
        public string meta_keywords { get; set; }

        public string publication_code { get; set; }
        public string issue_code { get; set; }
        public string issue_title { get; set; }
        /// <summary>
        /// issue_year is its own int beside on_sale_date and is not computed from it, so the two
        /// can differ.
        /// </summary>
        public int issue_year { get; set; }
        public DateTime on_sale_date { get; set; }
        public string issue_cover_image { get; set; }
        /// <summary>
        /// Four numbered button slots, each a label and URL pair; an empty slot is a pair left
        /// null, and a fifth button would need two more properties.
        /// </summary>
        public string button_1_label { get; set; }
        public string button_1_url { get; set; }
        public string button_2_label { get; set; }
        public string button_2_url { get; set; }
        public string button_3_label { get; set; }
        public string button_3_url { get; set; }
        public string button_4_label { get; set; }
        public string button_4_url { get; set; }
        public string link_1_label { get; set; } //used for the closed system magazines
        public string link_1_url { get; set; }  //used for the closed system magazines
        public string link_2_label { get; set; }  //used for the closed system magazines
        public string link_2_url { get; set; }  //used for the closed system magazines
        public int damid { get; set; }

        /// <summary>
        /// Four highlighted article slots, numbered 1 to 4, each a headline, teaser and image
        /// string that belong together only by their shared number.
        /// </summary>
        public string issue_article_headline1 { get; set; }
        public string issue_article_teaser1 { get; set; }
        public string issue_article_image1 { get; set; }
        public string issue_article_headline2 { get; set; }
        public string issue_article_teaser2 { get; set; }
        public string issue_article_image2 { get; set; }
        public string issue_article_headline3 { get; set; }
        public string issue_article_teaser3 { get; set; }
        public string issue_article_image3 { get; set; }
        public string issue_article_headline4 { get; set; }
        public string issue_article_teaser4 { get; set; }
        public string issue_article_image4 { get; set; }

        public string javascript { get; set; }
        public int is_active { get; set; }
        public DateTime startpublishdate { get; set; }
        public DateTime endpublishdate { get; set; }
        public DateTime createdate { get; set; }
        public DateTime modifydate { get; set; }
        /// <summary>
        /// A single related Articles object, null until assigned.
        /// </summary>
        public Articles related_article { get; set; }
    }
}
