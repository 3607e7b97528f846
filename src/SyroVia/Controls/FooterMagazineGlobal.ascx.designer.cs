namespace SyroVia.Controls
{
    public partial class FooterMagazineGlobal
    {
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl FromOurFamilySection;

        protected ArticleListingControl FromOurFamilyArticleListing;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl getmagazineSection;

        protected PortalMagazineSubscribe OtherMagazineControl;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl otherMagBtn;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl specialinterestSection;

        protected PortalMagazineSubscribe SpecialInterestMagazineControl;

        protected AdControl adpos_bottom;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl moreToWatch;

        protected LatestArticlesByContentType LatestArticlesByContentType;

        protected global::System.Web.UI.WebControls.Repeater RepeaterMoreYouMayBeInterested;
    }
}
