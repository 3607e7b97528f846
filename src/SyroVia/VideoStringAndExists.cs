using Elsavel.Data;

namespace SyroVia
{
    /// <summary>What a shortcode replacer returns: the story with its video shortcodes replaced and the video it found.</summary>
    public class VideoStringAndExists
    {
        public string VideoHTMLString { get; set; }
        public bool AkamaiVideoExists { get; set; }
        public bool iFrameVideoExists { get; set; }
        public Video VideoToPlay { get; set; }
    }

    /// <summary>What CleanUpShortCodes returns: the cleaned article HTML, the video to play and how to play it.</summary>
    public class ArticleStringAndVideoExists
    {
        public string ArticleHTMLString { get; set; }
        public bool AkamaiVideoExists { get; set; }
        public bool iFrameVideoExists { get; set; }
        public Video VideoToPlay { get; set; }
        public bool Autoplay { get; set; }
        public bool ByPassAds { get; set; }
    }
}
