namespace SyroVia.Controls
{
    public partial class HostTop10Control
    {
        protected global::System.Web.UI.WebControls.Panel IntroPanel;
        protected global::System.Web.UI.WebControls.Panel AdPanel;
        protected global::System.Web.UI.WebControls.Literal AdControlRectangle;
        protected global::System.Web.UI.WebControls.Panel MomentsIntroPanel;
        protected global::System.Web.UI.WebControls.Panel HeroArticleListingPanel;
        protected global::System.Web.UI.WebControls.Repeater articleRepeater;
    }
}
