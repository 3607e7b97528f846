namespace SyroVia
{

    public partial class ShowContent
    {
        protected global::SyroVia.Controls.AdControl headerscript;

        protected global::SyroVia.Controls.MainNavigation MainNavigationControl;

        protected global::SyroVia.Controls.AdControl leaderboard;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl PageHeader_Network;

        protected global::SyroVia.Controls.SubMenuControl SubMenuControl;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl PageHeader_Mag;

        protected global::SyroVia.Controls.SubMenuBreadcrumb SubMenuBreadcrumbControl;

        protected global::SyroVia.Controls.TertiaryMenuControl TertiaryMenuControl;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl ContentArea_Network;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl ContentArea_Mag;

        protected global::SyroVia.Controls.AdControl adpos_bottomA;
    }
}
