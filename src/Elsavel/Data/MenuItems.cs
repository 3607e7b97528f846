/*
 * Holds one menu entry, filled by the MenuItems row mapper. It has the Menu fields plus alt text,
 * URL and URL target.
 */
using System;
using Newtonsoft.Json;

namespace Elsavel.Data
{
    public class MenuItems
    {
        public int id { get; set; }

        public int website { get; set; }
        public string cms_name { get; set; }
        public string cms_description { get; set; }
        public string keywords { get; set; }
        public string display_name_headline { get; set; }
        public string alt_text { get; set; }
        public string url { get; set; }
        /// <summary>
        /// url_target is a string copied from the ColumnistPhoto column; css_class and menu_level
        /// use the same columns as in Menu.
        /// </summary>
        public string url_target { get; set; }
        public string css_class { get; set; }
        public string menu_level { get; set; }
        public int is_active { get; set; }
        public DateTime startpublishdate { get; set; }
        public DateTime endpublishdate { get; set; }
        public DateTime createdate { get; set; }
        public DateTime modifydate { get; set; }

    }
}
