namespace SyroVia.Controls
{
    public partial class ArticleListingAllSubcategories
    {
        protected global::System.Web.UI.WebControls.Repeater ArticleListingAllSubcategoriesRepeater;
    }
}
