/*
 * Property bag for one menu, filled by the Menu row mapper; it has no static Category value.
 */
using System;
using Newtonsoft.Json;

namespace Elsavel.Data
{
    public class Menu
    {
        public int id { get; set; }

        public int website { get; set; }        
        public string cms_name { get; set; }
        public string cms_description { get; set; }
        public string keywords { get; set; }
        public string display_name_headline { get; set; }
        public string css_class { get; set; }
        /// <summary>
        /// menu_level is a string taken from PhotoCaption, so levels are not parsed to numbers
        /// here.
        /// </summary>
        public string menu_level { get; set; }
        public int is_active { get; set; }
        public DateTime startpublishdate { get; set; }
        public DateTime endpublishdate { get; set; }
        public DateTime createdate { get; set; }
        public DateTime modifydate { get; set; }

    }
}
