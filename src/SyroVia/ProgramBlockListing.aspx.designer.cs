namespace SyroVia
{
    public partial class ProgramBlockListing
    {
        protected global::SyroVia.Controls.AdControl headerscript;
        protected global::SyroVia.Controls.MainNavigation MainNavigationControl;
        protected global::SyroVia.Controls.AdControl leaderboard;
        protected global::SyroVia.Controls.AdControl adpos_rightb;
        protected global::System.Web.UI.WebControls.Panel mondayPanel;
        protected global::System.Web.UI.WebControls.Repeater ProgramBlocksRepeaterMonday;
        protected global::System.Web.UI.WebControls.Panel tuesdayPanel;
        protected global::System.Web.UI.WebControls.Repeater ProgramBlocksRepeaterTuesday;
        protected global::System.Web.UI.WebControls.Panel wednesdayPanel;
        protected global::System.Web.UI.WebControls.Repeater ProgramBlocksRepeaterWednesday;
        protected global::System.Web.UI.WebControls.Panel thursdayPanel;
        protected global::System.Web.UI.WebControls.Repeater ProgramBlocksRepeaterThursday;
        protected global::System.Web.UI.WebControls.Panel fridayPanel;
        protected global::System.Web.UI.WebControls.Repeater ProgramBlocksRepeaterFriday;
        protected global::System.Web.UI.WebControls.Panel saturdayPanel;
        protected global::System.Web.UI.WebControls.Repeater ProgramBlocksRepeaterSaturday;
        protected global::System.Web.UI.WebControls.Panel sundayPanel;
        protected global::System.Web.UI.WebControls.Repeater ProgramBlocksRepeaterSunday;
        protected global::SyroVia.Controls.AdControl leaderboard2;
    }
}
