namespace Elsavel
{

    public partial class compass_photopack
    {
        protected global::System.Web.UI.WebControls.ContentPlaceHolder HeadPlaceHolder;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.ContentPlaceHolder ContentPlaceHolder;

        protected global::System.Web.UI.WebControls.ContentPlaceHolder JavascriptPlaceholder;
    }
}
