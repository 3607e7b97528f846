/*
 * Signs a premium user out on load by clearing the PremiumUser-plus-site-ID cookie, then sends the
 * browser home with auth=0.
 */
using System;

using System.Web;

namespace SyroVia
{
    public partial class LogoutPremium : BasePage
    {
        protected string cookieName;

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            cookieName = String.Concat("PremiumUser", websiteID);

            Logout(cookieName);
            Response.Redirect("/?auth=0");
        }
    } //close LogoutPremium Class
}
