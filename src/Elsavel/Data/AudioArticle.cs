using System.Web;

namespace Elsavel.Data
{
    /// <summary>
    /// Audio article model combining a listing with its genre, podcast and website, plus guid,
    /// title and link fields.
    /// </summary>
    public class AudioArticle
    {
        public Genre genre { get; set; }
        public AudioArticleListing audio_article { get; set; }
        public PodCast podcast { get; set; }
        public Website website { get; set; }
        
        public string guid { get; set; }
        public string title { get; set; }
        public string link { get; set; }
        public string article_link { get; set; }  
    }
}
