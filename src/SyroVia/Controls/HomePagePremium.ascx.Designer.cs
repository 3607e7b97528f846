namespace SyroVia.Controls
{


    public partial class HomePagePremium
    {

        /// <summary>
        /// TopCarousel control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::SyroVia.Controls.ArticleListingFeatured TopCarousel;

        /// <summary>
        /// ArticleListingControlLatest control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::SyroVia.Controls.ArticleListingControl ArticleListingControlLatest;

        /// <summary>
        /// OnlineExclusivePromoRepeater control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.Repeater OnlineExclusivePromoRepeater;

        /// <summary>
        /// TrendingVideosControl control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::SyroVia.Controls.TrendingVideos TrendingVideosControl;
    }
}
