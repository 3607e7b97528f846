namespace Elsavel.Data
{
    /// <summary>
    /// A lookup item pairing an id with an article sub content topic name.
    /// </summary>
    public class ArticleSubContentTopicItem
    {
        public int id { get; set; }
        public string article_subcontent_topic_name { get; set; }
    }
}
