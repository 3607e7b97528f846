namespace SyroVia.Controls
{
    public partial class ShowListingControlPremium
    {
        protected global::System.Web.UI.WebControls.Literal ShowListingHtml;
        protected global::System.Web.UI.WebControls.Literal PremiumShowListingHtmlPart1;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl MidPagePromoPanel;
        protected global::System.Web.UI.WebControls.Literal PremiumShowListingHtmlPart2;
    }
}
