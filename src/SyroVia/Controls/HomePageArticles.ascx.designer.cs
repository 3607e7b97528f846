namespace SyroVia.Controls
{
    public partial class HomePageArticles
    {
        protected global::System.Web.UI.WebControls.Repeater MagazineSalesPromosRepeater;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl homepage_right_rail;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl sales_page_right_rail;

        protected AdControlMagSales adpos_rightSales;

        protected ArticleListingControl ArticleListingControlLatest;

        protected global::System.Web.UI.WebControls.Panel ArticleListingControlPanelNoneFound;

        protected AdControl adpos_bottomA;

        protected global::System.Web.UI.WebControls.Repeater OnlineExclusivePromoRepeater;

        protected TrendingVideos RecentVideosControl;
    }
}
