namespace SyroVia
{
    public partial class ProgramBlockDetail
    {
        public new dynamic Master => base.Master; // MasterType: whichever master BasePage picked
        protected global::SyroVia.Controls.AdControl headerscript;

        protected global::SyroVia.Controls.VideoPlayerTop VideoPlayerTop;

        protected global::SyroVia.Controls.MainNavigation MainNavigationControl;

        protected global::SyroVia.Controls.AdControl leaderboard;

        protected global::SyroVia.Controls.AdControl rectangle1;

        protected global::System.Web.UI.WebControls.Literal AllProgramBlocks;

        protected global::SyroVia.Controls.VideoPlayerControl VideoPlayerControl;

        protected global::System.Web.UI.WebControls.Panel theshowspanel;

        protected global::System.Web.UI.WebControls.Literal ScheduledShows;

        protected global::SyroVia.Controls.VideoPlayerJSControl VideoPlayerJSControl;
    }
}
