namespace SyroVia
{
    public partial class Site_iFrame
    {
        protected global::System.Web.UI.WebControls.ContentPlaceHolder HeadPlaceholder;

        protected global::System.Web.UI.WebControls.ContentPlaceHolder Stylesheets;

        protected global::System.Web.UI.HtmlControls.HtmlForm form;

        protected global::System.Web.UI.WebControls.ContentPlaceHolder MainContent;

        protected global::System.Web.UI.WebControls.ContentPlaceHolder JSPlaceHolder;
    }
}
