namespace SyroVia.Controls
{
    public partial class ArticleListingAllSubCategoryTopics
    {
        protected global::System.Web.UI.WebControls.Repeater ArticleListingAllSubcategoriesTopicsRepeater;
    }
}
