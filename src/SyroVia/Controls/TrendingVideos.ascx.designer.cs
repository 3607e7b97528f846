namespace SyroVia.Controls
{
    public partial class TrendingVideos
    {
        protected global::System.Web.UI.WebControls.Repeater TrendingVideoRepeater;

        protected global::System.Web.UI.WebControls.Repeater TrendingVideoRepeater2;

        protected global::System.Web.UI.WebControls.Repeater PopularVideoRepeater;

        protected global::System.Web.UI.WebControls.Repeater OnlineExclusiveEpisodeRepeater;

        protected global::System.Web.UI.WebControls.Repeater PopularVideosPremium;

        protected global::System.Web.UI.WebControls.Repeater CantMissVideoRepeater;
    }
}
