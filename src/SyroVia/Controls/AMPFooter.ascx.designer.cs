namespace SyroVia.Controls
{
    public partial class AMPFooter
    {
        protected global::System.Web.UI.WebControls.Panel magazineFooterPanel;

        protected global::System.Web.UI.WebControls.Literal FooterNavLiteral;

        protected global::System.Web.UI.WebControls.Literal TheMagazineLinks;

        protected global::System.Web.UI.WebControls.Literal CorporateLinks;

        protected global::System.Web.UI.WebControls.Literal SocialLinks;

        protected global::System.Web.UI.WebControls.Literal PrivacyMenuLiteral;

        protected global::System.Web.UI.WebControls.Literal copyrightLiteral;

        protected global::System.Web.UI.WebControls.Panel magazinePremiumFooterPanel;

        protected global::System.Web.UI.WebControls.Panel networkFooterPanel;

        protected global::System.Web.UI.WebControls.Panel FooterMicrositePromoGlobal;

        protected global::System.Web.UI.WebControls.Panel portalFooterPanel;
    }
}
