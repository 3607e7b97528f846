namespace SyroVia.Controls
{
    public partial class LatestArticlesByContentType
    {
        protected global::System.Web.UI.WebControls.Repeater LatestByGenreRepeater;
    }
}
