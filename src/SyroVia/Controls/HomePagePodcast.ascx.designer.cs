namespace SyroVia.Controls
{
    public partial class HomePagePodcast
    {
        protected global::System.Web.UI.WebControls.Repeater podcastRepeater;
    }
}
