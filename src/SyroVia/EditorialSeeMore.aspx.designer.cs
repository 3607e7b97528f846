namespace SyroVia
{
    public partial class EditorialSeeMore
    {
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl addiv0;
        protected global::System.Web.UI.WebControls.Repeater ArticleListingRepeater;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl addiv;
        protected global::System.Web.UI.WebControls.Literal SeeMoreJSON;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl addivPortal;
        protected global::System.Web.UI.WebControls.Repeater ArticleListingRepeater_Portal;
        protected global::System.Web.UI.WebControls.Literal SeeMoreJSONPortal;
        protected global::System.Web.UI.WebControls.Repeater ArticleListingRepeater_Premium;
        protected global::System.Web.UI.WebControls.Literal SeeMoreJSONPremium;
    }
}
