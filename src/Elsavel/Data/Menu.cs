using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Collections.Generic;

namespace Elsavel.Data
{
    /// <summary>
    /// A navigation menu. Its items may arrive as an array, as a list, or as both.
    /// </summary>
    public class Menu
    {
        /// <summary>
        /// Fixed category number for menus. It is distinct from the 104 used by MenuItems.
        /// </summary>
        public static int Category { get { return 102; } }
        /// <summary>Slots of a page's menus: a listing page's sub, tertiary and fourth menus are 8, 9 and 19 (watch_listing_creation, videodetailmagazine);
        /// no code names the listing page's social media slot, 10 is the one a personality page uses for it.</summary>
        public enum SubCategories { Sub = 8, Tertiary = 9, SocialMedia = 10, Forth = 19 }
        public enum Type { Personality = 6 } // the personality sub menu, as PersonalityController reads it
        public MenuItems[] ArrayOfMenuItems { get; set; }
        public List<MenuItems> child_menu_items { get; set; }

        public int id { get; set; }
        public int website { get; set; }
        public string cms_name { get; set; }
        public string cms_description { get; set; }
        public string keywords { get; set; }
        public string display_name_headline { get; set; }
        public string css_class { get; set; }
        public string menu_level { get; set; }
        public int is_active { get; set; }
        public DateTime startpublishdate { get; set; }
        public DateTime endpublishdate { get; set; }
        public DateTime createdate { get; set; }
        public DateTime modifydate { get; set; }
    }

    /// <summary>
    /// A single menu entry. The parent link and child list allow menus to nest beyond one level.
    /// </summary>
    public class MenuItems
    {
        public static int Category { get { return 104; } }
        public Menu menu { get; set; } //if you are a menuitem, who is your parent?
        /// <summary>
        /// This may be null for leaf entries, so check it before iterating.
        /// </summary>
        public List<MenuItems> secondary_menus { get; set; } //if you are not a menuitem, who is your children?

        public int id { get; set; }
        public int website { get; set; }
        public string cms_name { get; set; }
        public string cms_description { get; set; }
        public string keywords { get; set; }
        public string display_name_headline { get; set; }
        public string alt_text { get; set; }
        public string url { get; set; }
        public string url_target { get; set; }
        public string css_class { get; set; }
        /// <summary>
        /// Kept as a string, not a number, so any comparison against it is textual.
        /// </summary>
        public string menu_level { get; set; }
        public int is_active { get; set; }
        public DateTime startpublishdate { get; set; }
        public DateTime endpublishdate { get; set; }
        public DateTime createdate { get; set; }
        public DateTime modifydate { get; set; }
    }

}
