namespace SyroVia.Admin.PhotoPack
{
    public partial class PhotoPackDropZone
    {
        protected global::SyroVia.Admin.PhotoPack.controls.Header Header;

        protected global::System.Web.UI.HtmlControls.HtmlForm frmMain;

        protected global::SyroVia.Admin.PhotoPack.controls.MainNav MainNav;

        protected global::SyroVia.Admin.PhotoPack.controls.NewPhotoPack NewPhotoPack;

        protected global::System.Web.UI.WebControls.Label Message;

        protected global::System.Web.UI.WebControls.Button start_upload;

        protected global::SyroVia.Admin.PhotoPack.controls.Footer Footer;
    }
}
