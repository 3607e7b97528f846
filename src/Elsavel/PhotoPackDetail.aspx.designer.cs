namespace Elsavel {

    public partial class PhotoPackDetail {

        protected global::SyroVia.Admin.PhotoPack.controls.Header Header;

        protected global::System.Web.UI.HtmlControls.HtmlForm frmMain;

        protected global::SyroVia.Admin.PhotoPack.controls.MainNav MainNav;

        protected global::System.Web.UI.WebControls.HiddenField CompassUserId;

        protected global::System.Web.UI.WebControls.Literal MessageLiteral;

        protected global::System.Web.UI.HtmlControls.HtmlInputText input_photoPackName;

        protected global::System.Web.UI.HtmlControls.HtmlInputText keywords;

        protected global::System.Web.UI.WebControls.DropDownList websiteSelect;

        protected global::System.Web.UI.WebControls.DropDownList editorSelect;

        protected global::System.Web.UI.WebControls.Button EditPhotoPackSave;

        protected global::System.Web.UI.WebControls.Label Label1;

        protected global::System.Web.UI.WebControls.Literal iframeDropzone;

        protected global::System.Web.UI.WebControls.Literal PhotoUpdateAlert;

        protected global::System.Web.UI.WebControls.Repeater PhotoListing;

        protected global::SyroVia.Admin.PhotoPack.controls.Footer Footer;
    }
}
