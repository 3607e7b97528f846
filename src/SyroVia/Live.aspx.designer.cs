namespace SyroVia
{
    public partial class Live
    {
        protected global::SyroVia.Controls.AdControl headerscript;
        protected global::SyroVia.Controls.VideoPlayerTopV9 VideoPlayerTop;
        protected global::SyroVia.Controls.MainNavigation MainNavigationControl;
        protected global::SyroVia.Controls.AdControl adpos_top;
        protected global::SyroVia.Controls.AdControl adpos_righta;
        protected global::System.Web.UI.WebControls.Literal FacebookScript;
        protected global::SyroVia.Controls.SubMenuControl TertMenuControl;
        protected global::System.Web.UI.WebControls.Panel CamListRepeaterPanel;
        protected global::System.Web.UI.WebControls.Literal FacebookCommentingEmbed;
        protected global::System.Web.UI.WebControls.Panel videolistingPanel;
        protected global::SyroVia.Controls.VideoListingControl VideoListingControl;
        protected global::System.Web.UI.WebControls.Panel photogalleryPanel;
        protected global::SyroVia.Controls.PhotoGalleryListingControl PhotoGalleryListingControl;
        protected global::System.Web.UI.WebControls.Panel WatchBySubmenuPanel;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl micrositepromo_content;
        protected global::SyroVia.Controls.SubMenuControl TertMenuControlMicro;
        protected global::SyroVia.Controls.VideoPlayerControlV9 VideoPlayerControl1;
        protected global::System.Web.UI.WebControls.Panel CamListRepeaterPanel2;
        protected global::System.Web.UI.WebControls.Panel videolistingPanel1;
        protected global::SyroVia.Controls.VideoListingControl VideoListingControl1;
        protected global::System.Web.UI.WebControls.Literal FacebookCommentingEmbed2;
        protected global::System.Web.UI.WebControls.Panel photogalleryPanel2;
        protected global::SyroVia.Controls.PhotoGalleryListingControl PhotoGalleryListingControl1;
        protected global::SyroVia.Controls.LivePlayerJSControlV9 LivePlayerJS;
    }
}
