namespace SyroVia.Admin.PhotoPack
{
    public partial class GetImageInfo
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.TextBox ImageUrl;

        protected global::System.Web.UI.WebControls.Button Submit;

        protected global::System.Web.UI.WebControls.Literal FileInfo;
    }
}
