namespace SyroVia.Controls
{
    public partial class TrendingArticlesByGenre
    {
        protected global::System.Web.UI.WebControls.Repeater TrendingByGenreRepeater;
    }
}
