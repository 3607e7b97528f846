namespace SyroVia.Controls
{
    public partial class HomePageNewsletterSignup
    {
        protected global::System.Web.UI.WebControls.Panel newsletterPanel;

        protected global::System.Web.UI.WebControls.Panel PoralNewsletterPanel;
    }
}
