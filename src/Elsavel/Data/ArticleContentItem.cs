namespace Elsavel.Data
{
    /// <summary>
    /// A lookup item pairing an id with an article content type name.
    /// </summary>
    public class ArticleContentItem
    {
        public int id { get; set; }
        public string article_content_name { get; set; }
    }
}
