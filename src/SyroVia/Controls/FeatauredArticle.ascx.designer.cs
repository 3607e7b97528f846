namespace SyroVia.Controls
{
    public partial class FeatauredArticle
    {
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl FeaturedArticle;

        protected global::System.Web.UI.WebControls.Literal FeaturedArticleNotSet;
    }
}
