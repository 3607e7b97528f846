namespace SyroVia.Admin.PhotoPack
{
    public partial class WebForm2
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm frmMain;

        protected global::System.Web.UI.HtmlControls.HtmlInputText Message;
    }
}
