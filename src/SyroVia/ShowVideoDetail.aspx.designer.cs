namespace SyroVia
{
    public partial class ShowVideoDetail
    {
        protected global::SyroVia.Controls.AdControl AdControl1;

        protected global::SyroVia.Controls.AdControl rectangle1;

        protected global::SyroVia.Controls.MainNavigation MainNavigationControl;

        protected global::SyroVia.Controls.AdControl adpos_top;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl PageHeader_Network;

        protected global::SyroVia.Controls.SubMenuControl SubMenuControl;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl VideoPlayerControl2;

        protected global::System.Web.UI.WebControls.Literal relatedvideos;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl PageHeader_Mag;

        protected global::SyroVia.Controls.SubMenuBreadcrumb SubMenuBreadcrumbControl;

        protected global::SyroVia.Controls.TertiaryMenuControl TertiaryMenuControl;

        protected global::System.Web.UI.WebControls.Literal FilterSelectHTML;

        protected global::SyroVia.Controls.VideoListingControl VideoListingControl1;

        protected global::SyroVia.Controls.AdControl adpos_bottomB;

        protected global::SyroVia.Controls.VideoListingControl VideoListingControl;

        protected global::System.Web.UI.WebControls.Panel panel_not_found;

        protected global::SyroVia.Controls.AdControl adpos_bottomA;
    }
}
