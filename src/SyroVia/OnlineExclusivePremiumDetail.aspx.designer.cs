namespace SyroVia
{
    public partial class OnlineExclusivePremiumDetail
    {
        protected global::SyroVia.Controls.AdControl headerscript;

        protected global::SyroVia.Controls.VideoPlayerTop VideoPlayerTop;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl VideoPlayerSection;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl ShowPromoSection;

        protected global::System.Web.UI.WebControls.Repeater videoRepeater;

        protected global::System.Web.UI.WebControls.Repeater OtherYouMayLikeRepeater;

        protected global::SyroVia.Controls.VideoPlayerJSControl VideoPlayerJSControl;
    }
}
