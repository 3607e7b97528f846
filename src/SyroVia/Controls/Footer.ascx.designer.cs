namespace SyroVia.Controls
{
    public partial class Footer
    {
        protected global::System.Web.UI.WebControls.Panel magazineFooterPanel;
        protected global::System.Web.UI.WebControls.Literal SocialLinks;
        protected global::System.Web.UI.WebControls.Literal FooterNavLiteral;
        protected global::System.Web.UI.WebControls.Literal CorporateLinks;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl magmenu;
        protected global::System.Web.UI.WebControls.Literal TheMagazineLinks;
        protected global::System.Web.UI.WebControls.Literal PrivacyMenuLiteral;
        protected global::System.Web.UI.WebControls.Literal copyrightLiteral;
        protected global::System.Web.UI.WebControls.Literal stickyfootermag;
        protected global::System.Web.UI.WebControls.Panel magazinePremiumFooterPanel;
        protected global::System.Web.UI.WebControls.Literal SocailLinksPremium;
        protected global::System.Web.UI.WebControls.Literal FooterNavLiteralPremium;
        protected global::System.Web.UI.WebControls.Literal CorporateLinksPremium;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl magpremiummenu;
        protected global::System.Web.UI.WebControls.Literal TheMagazineLinksPremiuim;
        protected global::System.Web.UI.WebControls.Literal PrivacyLinksPremium;
        protected global::System.Web.UI.WebControls.Literal CopyrightLiteralPremium;
        protected global::System.Web.UI.WebControls.Panel networkFooterPanel;
        protected global::System.Web.UI.WebControls.Literal networkMainMenuLiteral;
        protected SocialMenuControl SocialMenuControl;
        protected global::System.Web.UI.WebControls.Literal MenuHeadline;
        protected global::System.Web.UI.WebControls.Literal MenuHeadline2;
        protected global::System.Web.UI.WebControls.Literal networkMenuLiteral;
        protected global::System.Web.UI.WebControls.Literal CorporateMenuHeadline;
        protected global::System.Web.UI.WebControls.Literal CorporateMenuHeadline2;
        protected global::System.Web.UI.WebControls.Literal networkCorpLiteral;
        protected global::System.Web.UI.WebControls.Literal networkPrivacyMenuLiteral;
        protected global::System.Web.UI.WebControls.Literal networkCopyrightLiteral;
        protected global::System.Web.UI.WebControls.Literal stickyfooternet;
        protected global::System.Web.UI.WebControls.Panel FooterMicrositePromoGlobal;
        protected global::System.Web.UI.WebControls.Literal MicrositePrivacyMenuLiteral;
        protected global::System.Web.UI.WebControls.Literal copyrightMicrositeLiteral;
        protected global::System.Web.UI.WebControls.Literal stickyfootermicro;
        protected global::System.Web.UI.WebControls.Panel portalFooterPanel;
        protected global::System.Web.UI.WebControls.Literal portalSocialLinks;
        protected global::System.Web.UI.WebControls.Literal PortalFooterNavLiteral;
        protected global::System.Web.UI.WebControls.Literal PortalCorporateLinks;
        protected global::System.Web.UI.WebControls.Literal PortalPrivacyMenuLiteral;
        protected global::System.Web.UI.WebControls.Literal PortalcopyrightLiteral;
        protected global::System.Web.UI.WebControls.Literal fixedadfooter;
    }
}
