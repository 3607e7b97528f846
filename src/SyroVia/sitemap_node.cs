/*
 * One sitemap entry: its address, last-modified date text, and an optional image or video.
 */
using System.Web;

namespace SyroVia
{
    public class sitemap_node
    {
        public string loc { get; set; }
        public sitemap_image image { get; set; }
        public sitemap_video_obj video { get; set; }
        public string last_modified { get; set; }
    }
}
