namespace SyroVia.Admin
{
    public partial class GenerateSitemap
    {
        protected global::System.Web.UI.WebControls.Literal outputmessage;

        protected global::System.Web.UI.WebControls.DropDownList websiteSelect;

        protected global::System.Web.UI.WebControls.Button submit;

        protected global::System.Web.UI.WebControls.DropDownList websiteURLSelect;

        protected global::System.Web.UI.WebControls.Button PingGoogle;
    }
}
