/*
 * Holds a vendor's CMS record, name, website and the list of its products, with no logic.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Collections.Generic;

namespace Elsavel.Data
{
    public class Vendor
    {
        /// <summary>
        /// Fixed number 414 returned from a static getter.
        /// </summary>
        public static int Category { get { return 414; } }

        public int id { get; set; }
        public int website { get; set; }
        public string cms_name { get; set; }
        public string cms_description { get; set; }
        public string keywords { get; set; }
        public string vendor_name { get; set; }
        public string vendor_website { get; set; }
        /// <summary>
        /// product_list stays null until assigned, so code that reads it has to test for null.
        /// </summary>
        public List<Product> product_list { get; set; }
        public int is_active { get; set; }
        public DateTime startpublishdate { get; set; }
        public DateTime endpublishdate { get; set; }
        public DateTime createdate { get; set; }
        public DateTime modifydate { get; set; }
    }
}
