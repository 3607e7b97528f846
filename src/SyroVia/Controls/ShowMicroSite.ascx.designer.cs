using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace SyroVia.Controls {
    public partial class ShowMicroSite {
        protected WarMode WarMode;
        protected Repeater ArticleListingRepeater;
        protected HtmlGenericControl seemore;
        protected HtmlGenericControl video_of_day;
        protected Repeater TrendingVideoRepeater;
        protected HtmlGenericControl personalitiesSection;
        protected Repeater HostsTeaserRepeater;
        protected HtmlGenericControl getmagazineSection;
        protected PortalMagazineSubscribe SubscribeMagazineControl;
    }
}
