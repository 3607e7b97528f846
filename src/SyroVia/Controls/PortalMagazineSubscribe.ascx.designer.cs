namespace SyroVia.Controls
{
    public partial class PortalMagazineSubscribe
    {
        protected global::System.Web.UI.WebControls.Repeater SubscribeRepeater;
        protected global::System.Web.UI.WebControls.Repeater SubscribeRepeater2;
    }
}
