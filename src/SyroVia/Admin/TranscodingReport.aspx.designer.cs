namespace SyroVia.Admin
{
    public partial class TranscodingReport
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
