namespace SyroVia
{
    public partial class VideosByGenre
    {
        protected global::SyroVia.Controls.AdControl headerscript;

        protected global::SyroVia.Controls.AdControl rectangle1;

        protected global::SyroVia.Controls.MainNavigation MainNavigationControl;

        protected global::SyroVia.Controls.AdControl leaderboard;

        protected global::System.Web.UI.WebControls.Panel WatchBySubmenuPanel;

        protected global::SyroVia.Controls.SubMenuControl SubMenuControl;

        protected global::System.Web.UI.WebControls.Panel PanelVideoNotFound;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl VideoPlayerControl;

        protected global::System.Web.UI.WebControls.Literal seasonLiteral;

        protected global::SyroVia.Controls.VideosByGenreControl VideosByGenreControl;

        protected global::System.Web.UI.WebControls.Panel panel_not_found;

        protected global::SyroVia.Controls.AdControl leaderboard2;
    }
}
