namespace SyroVia.Controls {
    
    
    /// <summary>
    /// HomePageTopCarousel class.
    /// </summary>
    /// <remarks>
    /// Auto-generated class.
    /// </remarks>
    public partial class HomePageTopCarousel {
        
        /// <summary>
        /// topcarousel control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl topcarousel;
        
        /// <summary>
        /// homepageTopCarouselRepeater control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.Repeater homepageTopCarouselRepeater;
        
        /// <summary>
        /// PortalPopularTVRepeater control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.Repeater PortalPopularTVRepeater;
    }
}
