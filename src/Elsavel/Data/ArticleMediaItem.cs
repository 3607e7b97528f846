/*
 * Holds one article media entry as an integer id and a name.
 */
using System.Web;
using Elsavel.Data;

namespace Elsavel.Data
{
    public class ArticleMediaItem
    {        
        public int id { get; set; }
        public string article_media_name { get; set; }
    }
}
