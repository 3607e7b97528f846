namespace SyroVia.Controls
{
    public partial class HomePageWhatsOn
    {
        protected global::System.Web.UI.WebControls.Literal whatsOnLiteral;
    }
}
