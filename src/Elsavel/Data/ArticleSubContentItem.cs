/*
 * Holds an integer id and an article_subcontent_name string for one entry.
 */
using System.Web;
using Elsavel.Data;

namespace Elsavel.Data
{
    public class ArticleSubContentItem
    {
        public int id { get; set; }
        public string article_subcontent_name { get; set; }
    }
}
