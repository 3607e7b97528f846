namespace SyroVia.Admin.reports
{
    public partial class RedirectsReport
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.DropDownList websiteid;

        protected global::System.Web.UI.WebControls.Button Run;
    }
}
