namespace SyroVia.Admin.PhotoPack
{
    public partial class _default
    {
        protected global::SyroVia.Admin.PhotoPack.controls.Header Header;

        protected global::System.Web.UI.HtmlControls.HtmlForm frmMain;

        protected global::SyroVia.Admin.PhotoPack.controls.MainNav MainNav;

        protected global::System.Web.UI.WebControls.TextBox username;

        protected global::System.Web.UI.WebControls.TextBox TextBox1;

        protected global::System.Web.UI.WebControls.Button submit;

        protected global::SyroVia.Admin.PhotoPack.controls.Footer Footer;
    }
}
