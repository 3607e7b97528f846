namespace SyroVia
{
    public partial class OnlineExclusiveHosts
    {
        protected global::SyroVia.Controls.AdControl headerscript;

        protected global::SyroVia.Controls.MainNavigation MainNavigationControl;

        protected global::SyroVia.Controls.AdControl adpos_top;

        protected global::SyroVia.Controls.SubMenuBreadcrumb SubMenuBreadcrumbControl;

        protected global::SyroVia.Controls.TertiaryMenuControl TertiaryMenuControl;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl HostList_Mag;

        protected global::System.Web.UI.WebControls.Repeater MagazineHostDetailRepeater;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl mp_article01;

        protected global::System.Web.UI.WebControls.Repeater PremiumHostRepeater;

        protected global::SyroVia.Controls.AdControl adpos_mid;
    }
}
