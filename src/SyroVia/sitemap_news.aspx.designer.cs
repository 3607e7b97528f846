namespace SyroVia
{
    public partial class sitemap_news
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
