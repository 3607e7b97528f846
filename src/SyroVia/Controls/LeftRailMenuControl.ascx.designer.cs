namespace SyroVia.Controls
{
    public partial class LeftRailMenuControl
    {
        protected global::System.Web.UI.WebControls.Repeater LeftRailMenuRepeater;
    }
}
