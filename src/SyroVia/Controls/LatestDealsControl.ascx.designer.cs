using System.Web.UI.WebControls;

namespace SyroVia.Controls {
    public partial class LatestDealsControl {
        protected Repeater LatestDealsRepeater;
    }
}
