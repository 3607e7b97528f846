namespace SyroVia.Controls
{
	public partial class ScheduleBannerControl
	{
		protected global::System.Web.UI.WebControls.Literal scheduletabs;

		protected global::System.Web.UI.WebControls.Literal scheduleHTML;

		protected global::System.Web.UI.WebControls.Literal portalscheduletabs;

		protected global::System.Web.UI.WebControls.Literal portalscheduleHTML;

		protected global::System.Web.UI.WebControls.Literal scheduleDayHTML;
	}
}
