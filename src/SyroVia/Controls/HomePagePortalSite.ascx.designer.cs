using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace SyroVia.Controls {
    public partial class HomePagePortalSite {
        protected WarMode WarMode;
        protected Repeater TopTenHeadlinesRepeater;
        protected ArticleListingControl ArticleListingControlLatest;
        protected HtmlGenericControl video_of_day;
        protected TrendingVideos TrendingVideosControl;
        protected TrendingArticlesByGenre TrendingArticlesByGenre;
        protected Repeater PodcastPromoRepeater;
        protected Repeater LiveEventRepeater;
        protected LatestDealsControl LatestDealsControl;
        protected HtmlGenericControl getmagazineSection;
        protected PortalMagazineSubscribe SubscribeMagazineControl;
    }
}
