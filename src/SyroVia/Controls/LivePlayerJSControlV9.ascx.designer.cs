namespace SyroVia.Controls
{
    public partial class LivePlayerJSControlV9
    {
        protected global::System.Web.UI.WebControls.Panel LivePlayerJSPanel;
    }
}
