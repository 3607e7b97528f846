namespace SyroVia
{
    public partial class HomepageWhatsOnSeeMore
    {
        protected global::System.Web.UI.WebControls.Literal whatsOnLiteral;
    }
}
