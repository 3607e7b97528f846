namespace SyroVia.Admin.PhotoPack
{
    public partial class WebForm1
    {
        protected global::System.Web.UI.WebControls.Label Message;
    }
}
