namespace SyroVia
{
    public partial class VideoDetail
    {
        protected global::SyroVia.Controls.AdControl headerscript;

        protected global::SyroVia.Controls.VideoPlayerTop VideoPlayerTop;

        protected global::SyroVia.Controls.MainNavigation MainNavigationControl;

        protected global::SyroVia.Controls.AdControl adpos_top;

        protected global::SyroVia.Controls.VideoPlayerControl VideoPlayerControl;

        protected global::System.Web.UI.WebControls.Panel NetworkAdPanel;

        protected global::SyroVia.Controls.AdControl adpos_bottom;

        protected global::System.Web.UI.WebControls.Panel panel_not_found;

        protected global::SyroVia.Controls.VideoPlayerJSControl VideoPlayerJSControl;
    }
}
