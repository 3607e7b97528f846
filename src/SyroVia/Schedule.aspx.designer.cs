namespace SyroVia
{
    public partial class SchedulePage
    {
        public new dynamic Master => base.Master; // MasterType: whichever master BasePage picked
        protected global::SyroVia.Controls.AdControl headerscript;
        protected global::SyroVia.Controls.VideoPlayerTop VideoPlayerTop;
        protected global::SyroVia.Controls.MainNavigation MainNavigationControl;
        protected global::SyroVia.Controls.AdControl adpos_top;
        protected global::System.Web.UI.WebControls.Literal scheduletabs;
        protected global::System.Web.UI.WebControls.Literal scheduleHTML;
        protected global::SyroVia.Controls.AdControl adpos_bottomA;
        protected global::SyroVia.Controls.VideoPlayerJSControl VideoPlayerJSControl;
    }
}
