namespace SyroVia.Controls
{
    public partial class SocialMenuControl
    {
        protected global::System.Web.UI.WebControls.Repeater RepeaterNav;
    }
}
