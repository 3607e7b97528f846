namespace SyroVia.Controls
{
    public partial class PopularShows
    {
        protected global::System.Web.UI.WebControls.Repeater PopularShowsMOTVRepeater;
    }
}
