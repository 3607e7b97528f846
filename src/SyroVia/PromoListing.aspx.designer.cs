namespace SyroVia
{
    public partial class _PromoListing
    {
        protected global::SyroVia.Controls.AdControl AdControl1;
        protected global::SyroVia.Controls.MainNavigation MainNavigationControl;
        protected global::SyroVia.Controls.SubMenuBreadcrumb SubMenuBreadcrumbControl;
        protected global::SyroVia.Controls.TertiaryMenuControl TertiaryMenuControl;
        protected global::System.Web.UI.WebControls.Repeater PromoRepeater;
    }
}
