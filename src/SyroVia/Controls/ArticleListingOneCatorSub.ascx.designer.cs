namespace SyroVia.Controls
{
    public partial class ArticleListingOneCatorSub
    {
        protected ArticleListingControl ArticleListingControl;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl al_see_more;
    }
}
