namespace SyroVia.Controls
{
    public partial class VideoListingControl
    {
        protected global::System.Web.UI.WebControls.Panel VideoListingPanel;
        protected global::System.Web.UI.WebControls.Panel networkVideoListingPanel;
        protected global::System.Web.UI.WebControls.Literal videoHtml;
        protected global::System.Web.UI.WebControls.Panel ShowVideoSeeMorePanel;
        protected global::System.Web.UI.WebControls.Panel LiveVideoSeeMorePanel;
        protected global::System.Web.UI.WebControls.Literal videoHtmlMag;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl seeMorediv;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl seeAlldiv;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl pagerSection;
        protected PagerControl PagerControl;
        protected global::System.Web.UI.WebControls.Panel portalVideoListingPanel;
        protected global::System.Web.UI.WebControls.Literal portalVideoHtml;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl portalSeeAllTopGenreVideos;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl portalSeeAllVideos;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl portalLoadMoreVideos;
        protected global::System.Web.UI.WebControls.Panel portalFullVideoListingPanel;
        protected global::System.Web.UI.WebControls.Literal portalAllGenreVidosHtml;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl portalSeeAllGenreVideos;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl PortalLoadMore;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl portalSeeAll;
    }
}
