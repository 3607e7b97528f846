namespace Elsavel
{
    public partial class video_detail
    {
        protected global::SyroVia.Controls.VideoPlayerTop VideoPlayerTop;

        protected global::System.Web.UI.WebControls.Repeater ShowsRepeater;

        protected global::System.Web.UI.WebControls.Literal ShowsNoneFound;

        protected global::System.Web.UI.WebControls.Repeater ArticlesRepeater;

        protected global::System.Web.UI.WebControls.Literal ArticleNoneFound;

        protected global::System.Web.UI.WebControls.Repeater GenreRepeater;

        protected global::System.Web.UI.WebControls.Literal GenreNoneFound;

        protected global::System.Web.UI.WebControls.Repeater SubGenreRepeater;

        protected global::System.Web.UI.WebControls.Literal SubGenreRepeaterNoneFound;

        protected global::System.Web.UI.WebControls.Repeater SubGenreTopicRepeater;

        protected global::System.Web.UI.WebControls.Literal SubGenreTopicNoneFound;

        protected global::System.Web.UI.WebControls.Panel panel_not_found;

        protected global::SyroVia.Controls.VideoPlayerJSControl VideoPlayerJSControl;
    }
}
