namespace SyroVia.Controls
{


    public partial class ForecastListingControl
    {

        /// <summary>
        /// LatestArticleList control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.Repeater LatestArticleList;
    }
}
