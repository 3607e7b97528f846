namespace SyroVia.Controls
{
    public partial class LatestArticles
    {
        protected global::System.Web.UI.WebControls.Repeater LatestArticleList;
    }
}
