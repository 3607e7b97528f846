namespace SyroVia
{
    public partial class RegionReportListing
    {
        protected global::SyroVia.Controls.AdControl headerscript;

        protected global::SyroVia.Controls.MainNavigation MainNavigationControl;

        protected global::SyroVia.Controls.AdControl adpos_top;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl magazine_listing_layout;

        protected global::SyroVia.Controls.SubMenuBreadcrumb SubMenuBreadcrumbControl;

        protected global::SyroVia.Controls.TertiaryMenuControl TertiaryMenuControl;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl forecast;

        protected global::System.Web.UI.WebControls.Repeater reportsRepeater;

        protected global::System.Web.UI.WebControls.Repeater newsrepeater;

        protected global::System.Web.UI.WebControls.Literal listingpageURL;
    }
}
