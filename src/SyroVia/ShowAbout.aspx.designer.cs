namespace SyroVia
{
    public partial class ShowAbout
    {
        public new dynamic Master => base.Master; // MasterType: whichever master BasePage picked
        protected global::SyroVia.Controls.AdControl headerscript;
        protected global::SyroVia.Controls.MainNavigation MainNavigationControl;
        protected global::SyroVia.Controls.AdControl leaderboard;
        protected global::SyroVia.Controls.SubMenuControl SubMenuControl;
        protected global::SyroVia.Controls.AdControl adpos_righta;
        protected global::SyroVia.Controls.AdControl leaderboard2;
        protected global::SyroVia.Controls.SubMenuBreadcrumb SubMenuBreadcrumbControl;
        protected global::SyroVia.Controls.TertiaryMenuControl TertiaryMenuControl;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl HostList_Mag;
        protected global::System.Web.UI.WebControls.Panel panel_not_found;
    }
}
