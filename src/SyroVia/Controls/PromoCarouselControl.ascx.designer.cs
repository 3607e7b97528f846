namespace SyroVia.Controls
{
    public partial class PromoCarouselControl
    {
        protected global::System.Web.UI.WebControls.Panel MagazinePanel;
        protected global::System.Web.UI.WebControls.Repeater MagazineOnlineExclusivePromoRepeater;
        protected global::System.Web.UI.WebControls.Panel MagazinePremiumPanel;
        protected global::System.Web.UI.WebControls.Repeater MagazinePremiumOnlineExclusivePromoRepeater;
    }
}
