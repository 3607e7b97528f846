namespace SyroVia.Controls
{
    public partial class ArticleListingControl
    {
        protected global::System.Web.UI.WebControls.Repeater ArticleListingRepeater;

        protected global::System.Web.UI.WebControls.Repeater ArticleListingRepeater_MicrositePromo;

        protected global::System.Web.UI.WebControls.Repeater ArticleListingLatestRepeater_Premium;

        protected global::System.Web.UI.WebControls.Repeater ArticleListingAllPremium;

        protected global::System.Web.UI.WebControls.Repeater ArticleListingRepeater_PortalLatest;

        protected global::System.Web.UI.WebControls.Repeater ArticleListingRepeater_PortalRecommended;
    }
}
