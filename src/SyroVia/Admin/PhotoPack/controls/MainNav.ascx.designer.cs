namespace SyroVia.Admin.PhotoPack.controls
{
    public partial class MainNav
    {
        protected global::System.Web.UI.HtmlControls.HtmlButton createPack;
    }
}
