namespace SyroVia
{
    public partial class Personalities
    {
        protected global::SyroVia.Controls.AdControl headerscript;
        protected global::SyroVia.Controls.MainNavigation MainNavigationControl;
        protected global::SyroVia.Controls.AdControl adpos_top;
        protected global::SyroVia.Controls.AdControl adpos_rightb;
        protected global::System.Web.UI.WebControls.Panel ProsPanel;
        protected global::System.Web.UI.WebControls.Repeater ProsRepeater;
        protected global::System.Web.UI.WebControls.Panel PersonalitiesPanel;
        protected global::System.Web.UI.WebControls.Repeater OtherRepeater;
        protected global::SyroVia.Controls.AdControl adpos_bottom;
    }
}
