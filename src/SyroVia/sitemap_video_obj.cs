/*
 * Video details for one sitemap entry; sitemap_video_page attaches one only when the content,
 * thumbnail, title and description are all set.
 */
using System.Web;
/* https://developers.google.com/search/docs/advanced/sitemaps/video-sitemaps */

namespace SyroVia
{
    public class sitemap_video_obj
    {
        public string thumbnail_loc { get; set; }
        public string title { get; set; }
        public string description { get; set; }
        public string content_loc { get; set; }
        public string last_modified { get; set; }
    }
}
