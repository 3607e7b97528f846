/*
 * Holds the address, caption, geo location, title and modified date of an image attached to a
 * sitemap entry.
 */
using System.Web;

namespace SyroVia
{
    public class sitemap_image
    {
        public string loc { get; set; }
        public string caption { get; set; }
        public string geo_location { get; set; }
        public string title { get; set; }
        public string last_modified { get; set; }

    }
}
