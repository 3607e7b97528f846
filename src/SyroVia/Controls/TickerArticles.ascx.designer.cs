namespace SyroVia.Controls
{
    public partial class TickerArticles
    {
        protected global::System.Web.UI.WebControls.Panel TickerArticlesPanel;

        protected global::System.Web.UI.WebControls.Literal TickerArticlesListLiteral;
    }
}
