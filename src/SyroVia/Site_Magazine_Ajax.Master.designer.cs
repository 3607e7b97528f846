namespace SyroVia
{
    public partial class Site_Magazine_Ajax
    {
        protected global::System.Web.UI.WebControls.ContentPlaceHolder AJAXArea;
    }
}
