namespace SyroVia.Controls
{
    public partial class HomePageOnlineExclusive
    {
        protected global::System.Web.UI.WebControls.Panel OnlineExlusivesPanel;

        protected global::System.Web.UI.WebControls.Repeater onlineExclusiveRepeater;
    }
}
