namespace SyroVia.Controls
{
    public partial class VideoListingAllSubGenre
    {
        protected global::System.Web.UI.WebControls.Literal SubGenreListHtml;
    }
}
