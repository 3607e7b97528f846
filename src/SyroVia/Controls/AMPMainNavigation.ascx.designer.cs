namespace SyroVia.Controls
{
    public partial class AMPMainNavigation
    {
        protected global::System.Web.UI.WebControls.Panel magazineMainNavPanel;

        protected global::System.Web.UI.WebControls.Literal MenuLinks;

        protected global::System.Web.UI.WebControls.Panel magazinePremiumMainNavPanel;

        protected global::System.Web.UI.WebControls.Panel networkMainNavPanel;

        protected global::System.Web.UI.WebControls.Panel PortalMainNavPanel;
    }
}
