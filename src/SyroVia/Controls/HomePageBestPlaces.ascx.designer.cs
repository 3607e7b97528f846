namespace SyroVia.Controls
{
    public partial class HomePageBestPlaces
    {
        protected global::System.Web.UI.WebControls.Panel MagazineBestPlacesPromo_Panel;
    }
}
