namespace SyroVia.Controls
{
    public partial class ValnoTixShowsControl
    {
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl motvrefWrapper;

        protected global::System.Web.UI.WebControls.Repeater WatchMoreSeriesRepeater;
    }
}
