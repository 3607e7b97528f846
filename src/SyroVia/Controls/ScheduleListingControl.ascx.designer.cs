namespace SyroVia.Controls
{
    public partial class ScheduleListingControl
    {
        protected global::System.Web.UI.WebControls.Literal scheduletabs;

        protected global::System.Web.UI.WebControls.Literal scheduleHTML;
    }
}
