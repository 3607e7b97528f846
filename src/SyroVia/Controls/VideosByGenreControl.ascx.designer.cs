namespace SyroVia.Controls
{
    public partial class VideosByGenreControl
    {
        protected global::System.Web.UI.WebControls.Panel VideoListingPanel;
        protected global::System.Web.UI.WebControls.Panel networkVideoListingPanel;
        protected global::System.Web.UI.WebControls.Literal SubGenreSelectHTML;
        protected global::System.Web.UI.WebControls.Literal videoHtml;
        protected global::System.Web.UI.WebControls.Panel LoadMorePanel;
        protected global::System.Web.UI.WebControls.Panel magazineVideoPanel;
        protected global::System.Web.UI.WebControls.Repeater VideoListingRepeater;
        protected global::System.Web.UI.WebControls.Button LoadMoreButton;
    }
}
