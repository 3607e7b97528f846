namespace SyroVia.ContentPages
{
    public partial class ContentPage
    {
        protected global::SyroVia.Controls.AdControl headerscript;
        protected global::SyroVia.Controls.VideoPlayerTop VideoPlayerTop;
        protected global::SyroVia.Controls.MainNavigation MainNavigationControl;
        protected global::SyroVia.Controls.AdControl adpos_top;
        protected global::System.Web.UI.WebControls.Panel NetworkSubmenuPanel;
        protected global::SyroVia.Controls.SubMenuControl SubMenuControl;
        protected global::System.Web.UI.WebControls.Panel MagazineMenuPanel;
        protected global::SyroVia.Controls.SubMenuBreadcrumb SubMenuBreadcrumbControl;
        protected global::System.Web.UI.WebControls.Literal fourthMenu;
        protected global::SyroVia.Controls.TertiaryMenuControl TertiaryMenuControl;
        protected global::System.Web.UI.WebControls.Panel MagazinePremiumPanel;
        protected global::SyroVia.Controls.SubMenuBreadcrumb SubMenuBreadcrumbPremium;
        protected global::SyroVia.Controls.TertiaryMenuControl TertiaryMenuControlPremium;
        protected global::System.Web.UI.WebControls.Panel PortalMenuPanel;
        protected global::SyroVia.Controls.SubMenuBreadcrumb PortalSubMenuBreadcrumb;
        protected global::SyroVia.Controls.TertiaryMenuControl PortalTertiaryMenuControl;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl VideoPlayerDiv;
        protected global::System.Web.UI.WebControls.Panel NetworkPanel;
        protected global::SyroVia.Controls.AdControl adpos_bottom;
        protected global::System.Web.UI.WebControls.Panel panel_not_found;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl videowrapper;
        protected global::SyroVia.Controls.VideoPlayerJSControl VideoPlayerJSControl1;
    }
}
