namespace SyroVia.Controls
{
    public partial class MicroSiteScheduleListingControl
    {
        protected global::System.Web.UI.WebControls.Repeater ScheduleRepeater;
    }
}
