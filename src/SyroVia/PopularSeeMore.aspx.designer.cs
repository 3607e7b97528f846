namespace SyroVia
{
    public partial class PopularSeeMore
    {
        protected global::System.Web.UI.WebControls.Literal PopularArticlesHTML;
    }
}
