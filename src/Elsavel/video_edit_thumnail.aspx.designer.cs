namespace Elsavel
{
    public partial class video_edit_thumnail
    {
        protected global::SyroVia.Controls.VideoPlayerTop VideoPlayerTop;

        protected global::System.Web.UI.WebControls.Panel panel_not_found;

        protected global::SyroVia.Controls.VideoPlayerJSControl VideoPlayerJSControl;
    }
}
