namespace SyroVia
{
    public partial class ShowHostListing
    {
        public new dynamic Master => base.Master; // MasterType: whichever master BasePage picked
        protected global::SyroVia.Controls.AdControl headerscript;
        protected global::SyroVia.Controls.MainNavigation MainNavigationControl;
        protected global::SyroVia.Controls.AdControl leaderboard;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl PageHeaderMicroSiteShow;
        protected global::SyroVia.Controls.SubMenuBreadcrumb SubMenuBreadcrumbControl;
        protected global::SyroVia.Controls.TertiaryMenuControl TertiaryMenuControl;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl PageHeader_Network;
        protected global::SyroVia.Controls.SubMenuControl SubMenuControl;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl PageHeader_Mag;
        protected global::SyroVia.Controls.SubMenuBreadcrumb SubMenuBreadcrumbControl1;
        protected global::SyroVia.Controls.TertiaryMenuControl TertiaryMenuControl1;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl HostList_Network;
        protected global::System.Web.UI.WebControls.Repeater PersonalityRepeater;
        protected global::SyroVia.Controls.AdControl rectangle1;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl HostList_Mag;
        protected global::System.Web.UI.WebControls.Repeater MagazineHostDetailRepeater;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl MicroShowMain;
        protected global::System.Web.UI.WebControls.Repeater MicroShowPersonRepeater;
        protected global::System.Web.UI.WebControls.Literal RightRailHostTitle;
        protected global::System.Web.UI.WebControls.Repeater MicroShowPersonRepeater2;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl getmagazineSection;
        protected global::SyroVia.Controls.PortalMagazineSubscribe SubscribeMagazineControl;
        protected global::System.Web.UI.WebControls.Panel NetworkAdPanel;
        protected global::SyroVia.Controls.AdControl leaderboard2;
    }
}
