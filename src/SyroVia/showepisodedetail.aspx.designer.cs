namespace SyroVia
{
    public partial class ShowEpisodeDetail
    {
        protected global::SyroVia.Controls.AdControl AdControl1;

        protected global::SyroVia.Controls.AdControl rectangle1;

        protected global::SyroVia.Controls.MainNavigation MainNavigationControl;

        protected global::SyroVia.Controls.AdControl adpos_top;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl PageHeader_Mag;

        protected global::SyroVia.Controls.SubMenuBreadcrumb SubMenuBreadcrumbControl;

        protected global::SyroVia.Controls.TertiaryMenuControl TertiaryMenuControl;

        protected global::System.Web.UI.WebControls.Literal videoTeaser;

        protected global::System.Web.UI.WebControls.Literal FilterSelectPremiumHTML;

        protected global::System.Web.UI.WebControls.Repeater MagPremiumEpisodeCarouselRepeater;

        protected global::SyroVia.Controls.ValnoTixShowsControl ValnoTixShows;

        protected global::System.Web.UI.WebControls.Panel NotFoundPanel;

        protected global::SyroVia.Controls.AdControl adpos_bottomA;
    }
}
