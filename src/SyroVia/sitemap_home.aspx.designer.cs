namespace SyroVia
{
    public partial class sitemap_home
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
