namespace SyroVia
{
    public partial class Event
    {
        protected global::SyroVia.Controls.AdControl headerscript;
        protected global::SyroVia.Controls.AdControl leaderboard;
        protected global::SyroVia.Controls.AdControl rectangle1;
        protected global::SyroVia.Controls.AdControl rectangle2;
        protected global::SyroVia.Controls.AdControl rectangle4;
        protected global::SyroVia.Controls.VideoPlayerTop VideoPlayerTop;
        protected global::SyroVia.Controls.MainNavigation MainNavigationControl;
        protected global::System.Web.UI.WebControls.Panel BestPlacesEditoral;
        protected global::SyroVia.Controls.SubMenuBreadcrumb SubMenuBreadcrumb;
        protected global::SyroVia.Controls.TertiaryMenuControl TertiaryMenuControl;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl best_ad_aside;
        protected global::SyroVia.Controls.AdControl Rectangle_1;
        protected global::System.Web.UI.WebControls.Panel BestPlacesArticlePanel;
        protected global::System.Web.UI.WebControls.Panel BestHeroPhotoPanel;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl BestFigCaption;
        protected global::SyroVia.Controls.VideoPlayerControl VideoPlayerControl1;
        protected global::System.Web.UI.WebControls.Panel MainPanel;
        protected global::System.Web.UI.WebControls.Panel SubMenuControlPanel;
        protected global::SyroVia.Controls.SubMenuControl SubMenuControl;
        protected global::SyroVia.Controls.SubMenuBreadcrumb SubMenuBreadcrumbControl;
        protected global::System.Web.UI.WebControls.Panel EditorialPanel;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl ad_aside;
        protected global::SyroVia.Controls.AdControl rectangle3;
        protected global::System.Web.UI.WebControls.Panel Panel_Article;
        protected global::System.Web.UI.WebControls.Panel heroPhotoPanel;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl FigCaption;
        protected global::SyroVia.Controls.VideoPlayerControl VideoPlayerControlArticle;
        protected global::System.Web.UI.WebControls.Panel Panel_FeaturedPhoto;
        protected global::System.Web.UI.WebControls.Panel Panel1;
        protected global::System.Web.UI.WebControls.Panel Panel_FeaturedVideo;
        protected global::SyroVia.Controls.VideoPlayerControl VideoPlayerControl;
        protected global::SyroVia.Controls.AdControl Leaderboard2;
        protected global::System.Web.UI.WebControls.Literal MoreHeadline;
        protected global::SyroVia.Controls.ArticleListingControl Article_ArticleListingControl;
        protected global::SyroVia.Controls.PagerControl PagerControl;
        protected global::System.Web.UI.WebControls.Panel HostEditorialPanel;
        protected global::System.Web.UI.WebControls.Panel SubMenuControlPanel1;
        protected global::SyroVia.Controls.SubMenuControl SubMenuControl1;
        protected global::SyroVia.Controls.SubMenuBreadcrumb SubMenuBreadcrumbControl1;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl host_ad_aside;
        protected global::SyroVia.Controls.AdControl Rectangle_1B;
        protected global::System.Web.UI.WebControls.Panel HostArticlePanel;
        protected global::System.Web.UI.WebControls.Panel HostHeroPhotoPanel;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl HostFigCaption;
        protected global::SyroVia.Controls.VideoPlayerControl HostVideoPlayerControl;
        protected global::System.Web.UI.WebControls.Panel HostVideoPanel;
        protected global::SyroVia.Controls.VideoPlayerControl HostVideoPlayerControl_Featured;
        protected global::SyroVia.Controls.AdControl Leaderboard3;
        protected global::SyroVia.Controls.VideoPlayerJSControl VideoPlayerJSControl1;
    }
}
