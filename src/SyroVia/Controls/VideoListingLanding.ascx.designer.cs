namespace SyroVia.Controls
{
    public partial class VideoListingLanding
    {
        protected global::System.Web.UI.WebControls.Panel MagazinePremiumLayout;
        protected global::System.Web.UI.WebControls.Panel FeatureTrendingPanel;
        protected global::System.Web.UI.WebControls.Literal FeaturedVideoLiteral;
        protected global::System.Web.UI.WebControls.Literal PopularVidosHtml;
        protected global::System.Web.UI.WebControls.Literal LoadMorePopular;
        protected global::System.Web.UI.WebControls.Literal CategoryVideosHTML;
        protected global::System.Web.UI.WebControls.Panel MagazineLayout;
        protected global::System.Web.UI.WebControls.Literal RecentVideoHTML;
    }
}
