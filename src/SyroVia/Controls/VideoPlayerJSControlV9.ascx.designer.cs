namespace SyroVia.Controls
{
    public partial class VideoPlayerJSControlV9
    {
        protected global::System.Web.UI.WebControls.Panel VideoPlayerJSPanel;
    }
}
