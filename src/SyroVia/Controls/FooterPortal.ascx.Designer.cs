namespace SyroVia.Controls
{


    public partial class FooterPortal
    {

        /// <summary>
        /// PopularShowsOnMOTV control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::SyroVia.Controls.PopularShows PopularShowsOnMOTV;

        /// <summary>
        /// NewsletterSignupControl control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::SyroVia.Controls.HomePageNewsletterSignup NewsletterSignupControl;

        /// <summary>
        /// RepeaterMoreYouMayBeInterested control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.Repeater RepeaterMoreYouMayBeInterested;
    }
}
