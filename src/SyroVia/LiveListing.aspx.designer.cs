namespace SyroVia
{
    public partial class LiveListing
    {
        protected SyroVia.Controls.AdControl headerscript;
        protected SyroVia.Controls.AdControl rectangle1;
        protected SyroVia.Controls.MainNavigation MainNavigationControl;
        protected SyroVia.Controls.AdControl leaderboard;
        protected System.Web.UI.WebControls.Panel WatchBySubmenuPanel;
        protected System.Web.UI.HtmlControls.HtmlGenericControl micrositepromo_content;
        protected SyroVia.Controls.SubMenuControl SubMenuControl;
        protected SyroVia.Controls.SubMenuControl TertMenuControl;
        protected System.Web.UI.HtmlControls.HtmlGenericControl network_content;
        protected System.Web.UI.WebControls.Panel livestreamlistingPanel;
        protected System.Web.UI.WebControls.Repeater LiveStreamRepeater;
        protected System.Web.UI.WebControls.Panel panel_not_found;
        protected SyroVia.Controls.AdControl leaderboard2;
    }
}
