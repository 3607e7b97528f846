namespace Elsavel
{


    public partial class CompassTableBuilder
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
