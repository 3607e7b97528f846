/*
 * Holds a content page: ad tags, its main menu item, sub, tertiary and fourth menus, a promo and a
 * video, then text, template, script and publishing fields. Nested references start null until
 * assigned, and the DateTime fields read as DateTime.MinValue when never set.
 */
using System.Collections.Generic;
using System.Web;
using Elsavel.Data;

namespace Elsavel.Data
{
    public class ContentPage
    {
        public List<Elsavel.Data.AdTagsDisplay> ad_tag_list { get; set; }
        public Elsavel.Data.MenuItems main_menu_item { get; set; }        
        public Menu sub_menu { get; set; }
        public Menu tertiary_menu { get; set; }
        public Promo promo { get; set; }
        public Menu forth_menu { get; set; }
        public Video video { get; set; }

        /// <summary>
        /// Constant 304, shared by all instances and distinct from the 302 of Articles.
        /// </summary>
        public static int Category { get { return 304; } }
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
        public System.DateTime posted_date_ { get; set; }
        public int display_posted_date { get; set; }
        public string byline { get; set; }
        public string website_content_source { get; set; }
        public string story { get; set; }
        /// <summary>
        /// css_body_tag, javascripttop and javascriptbottom are plain strings with no checks in
        /// this class.
        /// </summary>
        public string css_body_tag { get; set; }
        public string javascripttop { get; set; }
        public string javascriptbottom { get; set; }
        /// <summary>
        /// is_active is an int, so the type does not limit it to two states.
        /// </summary>
        public int is_active { get; set; }        
        public System.DateTime startpublishdate { get; set; }
        public System.DateTime endpublishdate { get; set; }
        public System.DateTime createdate { get; set; }
        public System.DateTime modifydate { get; set; }  
    }
}
