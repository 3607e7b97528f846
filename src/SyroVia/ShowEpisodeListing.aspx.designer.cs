namespace SyroVia
{
    public partial class ShowEpisodeListing
    {
        public new dynamic Master => base.Master; // MasterType: whichever master BasePage picked
        protected global::SyroVia.Controls.AdControl headerscript;

        protected global::SyroVia.Controls.MainNavigation MainNavigationControl;

        protected global::SyroVia.Controls.AdControl adpos_top;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl PageHeader_Mag;

        protected global::SyroVia.Controls.SubMenuBreadcrumb SubMenuBreadcrumbControl;

        protected global::SyroVia.Controls.TertiaryMenuControl TertiaryMenuControl;

        protected global::System.Web.UI.WebControls.Literal EpisodeDDL;

        protected global::System.Web.UI.WebControls.Literal FilterSelectHTML;

        protected global::System.Web.UI.WebControls.Repeater videoRepeater;

        protected global::System.Web.UI.WebControls.Panel panel_not_found;
    }
}
