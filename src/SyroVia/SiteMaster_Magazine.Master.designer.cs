namespace SyroVia
{
    public partial class SiteMaster_Magazine
    {
        protected global::SyroVia.Controls.CssJsReferences CssJsReferences;
        protected global::System.Web.UI.WebControls.Literal GoogleTagMag;
        protected global::System.Web.UI.WebControls.Literal GoogleOptimize;
        protected global::System.Web.UI.WebControls.Literal TopJavascript;
        protected global::System.Web.UI.WebControls.Literal GTM_body_Tag;
        protected global::SyroVia.Controls.FooterMagazineGlobal FooterMagazineGlobal;
        protected global::System.Web.UI.WebControls.Literal FooterJavascript;
    }
}
