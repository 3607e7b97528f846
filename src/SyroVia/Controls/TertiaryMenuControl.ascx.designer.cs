namespace SyroVia.Controls
{
    public partial class TertiaryMenuControl
    {
        protected global::System.Web.UI.WebControls.Panel MagazinePanel;

        protected global::System.Web.UI.WebControls.Repeater RepeaterNav;

        protected global::System.Web.UI.WebControls.Panel MagazinePremiumPanel;

        protected global::System.Web.UI.WebControls.Repeater MagazinePremiumPanelRepeater1;

        protected global::System.Web.UI.WebControls.Panel NetworkPanel;

        protected global::System.Web.UI.WebControls.Repeater NetworkRepeaterNav;

        protected global::System.Web.UI.WebControls.Panel MicrositePanel;

        protected global::System.Web.UI.WebControls.Repeater MicrositeRepeaterNav;

        protected global::System.Web.UI.WebControls.Panel PortalPanel;

        protected global::System.Web.UI.WebControls.Literal portalMenuLiteral;

        protected global::System.Web.UI.WebControls.Panel WithFourthMenuPanel;

        protected global::System.Web.UI.WebControls.Literal menuLiteral;
    }
}
