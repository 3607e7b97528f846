namespace SyroVia.Controls
{
    public partial class ArticleListingFeatured
    {
        protected global::System.Web.UI.WebControls.Repeater FeaturedRepeater;
    }
}
