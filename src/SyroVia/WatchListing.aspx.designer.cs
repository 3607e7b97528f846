namespace SyroVia
{
    public partial class WatchListing
    {
        public new dynamic Master => base.Master; // MasterType: whichever master BasePage picked
        protected global::SyroVia.Controls.AdControl headerscript;

        protected global::SyroVia.Controls.VideoPlayerTop VideoPlayerTop;

        protected global::SyroVia.Controls.MainNavigation MainNavigationControl;

        protected global::SyroVia.Controls.AdControl adpos_top;

        protected global::SyroVia.Controls.SubMenuBreadcrumb SubMenuBreadcrumbControl;

        protected global::SyroVia.Controls.TertiaryMenuControl TertiaryMenuControl;

        protected global::SyroVia.Controls.WarMode WarMode;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl video_of_day;

        protected global::SyroVia.Controls.PromoControl LiveEventPromo;

        protected global::System.Web.UI.WebControls.Repeater trendingVideosByGenreRepeater;

        protected global::System.Web.UI.WebControls.Literal FilterSelectHTML;

        protected global::System.Web.UI.WebControls.Literal portalAllGenreVidosHtml;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl PortalLoadMore;

        protected global::SyroVia.Controls.AdControl adpos_mid;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl popularTVNetwork;

        protected global::System.Web.UI.WebControls.Repeater networkPromosSchedule;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl getmagazineSection;

        protected global::SyroVia.Controls.PortalMagazineSubscribe SubscribeMagazineControl;

        protected global::SyroVia.Controls.VideoPlayerJSControl VideoPlayerJSControl;
    }
}
