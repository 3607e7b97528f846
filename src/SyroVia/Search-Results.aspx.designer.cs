namespace SyroVia
{
    public partial class Search_Results
    {
        public new dynamic Master => base.Master; // MasterType: whichever master BasePage picked
        protected SyroVia.Controls.AdControl headerscript;
        protected SyroVia.Controls.AdControl leaderboard;
        protected SyroVia.Controls.AdControl rectangle1;
        protected SyroVia.Controls.AdControl rectangle2;
        protected SyroVia.Controls.AdControl rectangle3;
        protected SyroVia.Controls.AdControl rectangle4;
        protected SyroVia.Controls.MainNavigation MainNavigationControl;
    }
}
