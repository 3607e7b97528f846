/*
 * Handles premium-subscriber sign-in. OnLoad checks the return address from the query string,
 * shows any error passed back in it, and fills page metadata and the settings-driven links. The
 * login click posts the entered email and password to the subscriptions service and reads back a
 * JSON account. When that account has a current subscription and a publication matching this
 * website's API token, SetCookie is called and the browser returns to the checked address with
 * auth=1. Every failure redirects to this same page with an encoded message in err, which the next
 * OnLoad displays.
 */
using System;
using SyroVia.Web;
using SyroVia.Controls;


using System.Collections.Specialized;

using System.Globalization;

using System.IO;
using System.Linq;
using System.Net;
using System.Text;

using System.Web;

using System.Web.UI.WebControls;
using Elsavel.Data;
using Elsavel;
using static System.Collections.Specialized.BitVector32;

namespace SyroVia
{
    public partial class LoginPremium : BasePage
    {
        public new dynamic Master => base.Master; // what <%@ MasterType %> gives the page: the master that the website names
        protected string cookieName;
        public string referralUrl;
        public string errormsg;
        public string forgotpasswordURL;
        public string createAccountURL;

        protected AdControl AdControl1;
        protected MainNavigation MainNavigationControl;
        protected SubMenuBreadcrumb SubMenuBreadcrumbControl;
        protected TertiaryMenuControl TertiaryMenuControl;
        protected System.Web.UI.WebControls.Literal Message;
        protected System.Web.UI.HtmlControls.HtmlInputText email;
        protected System.Web.UI.HtmlControls.HtmlInputPassword pass;
        protected System.Web.UI.WebControls.LinkButton LogInButton;

        public string subscribeLink { get; set; }

        /// <summary>
        /// On a postback OnLoad runs before the button's click event, so referralUrl has already
        /// been checked when loginButton_Click redirects to it.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // this is a hack because sometimes when you initiate a session it doesn't stick
            Session["DummySession"] = "DummySession";

            referralUrl = Request.QueryString["ref"];

            // A return address that is missing or fails IsLocalReferral falls back to the site
            // root, so the later redirect goes either to a relative path or to this host.
            if (referralUrl == null || !IsLocalReferral(referralUrl)) { referralUrl = "/"; }

            errormsg = Request.QueryString["err"];

            if (errormsg != null && errormsg != "")
            {
                // The err value is URL-decoded and then HTML-encoded, so the message sent back by
                // a failed login shows as plain text inside the highlight span.
                Message.Text = string.Format("<span class='highlight' id='errorMsgContainer'>{0}</span>", HttpUtility.HtmlEncode(HttpUtility.UrlDecode(errormsg)));
                Message.Visible = true;
            }

            // For websiteID 12 this gives "PremiumUser12"; LogoutPremium builds the name the same
            // way.
            cookieName = String.Concat("PremiumUser", websiteID);

            MagazineHomePage mhp = GetMagazineHomePageFromCache(cacheKeyHomePage, website.magazine_homepage.id, website.id);
            subscribeLink = mhp.feed_url;

            // Keys are compared upper-cased, so a key such as "Forgot_Password_URL" also matches;
            // a missing setting yields a "#NeedGroupSetting_..." anchor instead of a null link.
            GroupSetting getforgotpasswordurl  = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "forgot_password_url".ToUpper());
            forgotpasswordURL = getforgotpasswordurl == null ? "#NeedGroupSetting_forgot_password_url" : getforgotpasswordurl.Value.ToString();

            metaTags.Keywords = "{0} Magazine Login".Plug(website.display_name_headline);
            metaTags.Template = "/loginpremium.aspx";
            metaTags.CanonicalURL = http_or_https + "://{0}{1}".Plug(website.url, Request.Url.PathAndQuery);
            metaTags.URL = metaTags.CanonicalURL;
            metaTags.PhotoURL = "";
            metaTags.Description = "{0} Magazine Login".Plug(website.display_name_headline);
            metaTags.Title = "{0} Magazine Login".Plug(website.display_name_headline);
            metaTags.Teaser = "{0} Magazine Login".Plug(website.display_name_headline);

            Master.SiteMetaTags = metaTags;

            GroupSetting getcreateaccounturl = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "PremiumCreateAccountURL".ToUpper());
            createAccountURL = getcreateaccounturl == null ? "#NeedGroupSetting_PremiumCreateAccountURL" : getcreateaccounturl.Value.ToString();

            // Both footer lookups are null-checked, so a master page without these controls leaves
            // the layout unchanged; when they are present, the latest-articles block and the
            // bottom footer are hidden.
            FooterMagazineGlobal footer = (FooterMagazineGlobal)Extensions.FindControlInControl("FooterMagazineGlobal", Page);
            if (footer != null)
            {
                LatestArticlesByContentType latestarticles = (LatestArticlesByContentType)Extensions.FindControlInControl("LatestArticlesByContentType", footer);
                if (latestarticles != null) latestarticles.Visible = false;
            }

            SyroVia.Controls.Footer footerbottom = (SyroVia.Controls.Footer)Extensions.FindControlInControl("Footer", Page);
            if (footerbottom != null)
            {
                footerbottom.Visible = false;
            }
        }

        /// <summary>
        /// Calls the subscriptions service, then either sets the premium cookie and returns the
        /// user to referralUrl, or redirects back to this page with an error.
        /// </summary>
        protected void loginButton_Click(object sender, EventArgs e)
        {
            bool authenticated;

            string email = this.email.Value;
            string password = this.pass.Value;

            authenticated = false;

            // pub starts as an empty Publication. Only on a "success" login is it replaced by the
            // entry whose mag equals this website's api_token, or by null when no entry matches.
            premiumUser = new PremiumUser();
            PremiumUserCookieorSessionInfo userCookieOrSessionInfo = new PremiumUserCookieorSessionInfo();
            Publication pub = new Publication();

            try
            {
                // Email and password are escaped into the path, and a null value becomes an empty
                // segment; for example, SubscriptionsAddress + "/api/acct/verify/a%40b.com/pw".
                string url = System.Configuration.ConfigurationManager.AppSettings["SubscriptionsAddress"] + "/api/acct/verify/{0}/{1}".Plug(Uri.EscapeDataString(email ?? ""), Uri.EscapeDataString(password ?? ""));
                WebRequest request = WebRequest.Create(url);

                request.Method = "POST";

                request.ContentType = "text/json";

                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    using (Stream stream = response.GetResponseStream())
                    {
                        using (StreamReader streamReader = new StreamReader(stream, Encoding.UTF8))
                        {
                            string content = streamReader.ReadToEnd();
                            premiumUser = Newtonsoft.Json.JsonConvert.DeserializeObject<PremiumUser>(content);

                            // The returned account's email is replaced by the address the user
                            // typed.
                            premiumUser.email = email;

                            if (premiumUser.login == "success")
                            {
                                pub = premiumUser.pubs.Find(p => p.mag == website.api_token);
                            }
                        }
                    }
                }
            }
            catch
            {
                // Any failure in the request, the read or the JSON parsing lands here.
                // Response.Redirect with its default overload ends the request, so the checks
                // below do not run.
                string myError = "";

                myError = HttpUtility.UrlEncode("Unable to Login.  Please try again later.");

                Response.Redirect("/LoginPremium.aspx?err=" + myError);
            }

            // Access needs at least one publication, and the first publication's expireIssue,
            // after ToDate, must be on or after the current UTC time; the token and expiry saved
            // to the cookie come from the publication matched to this site.
            if (premiumUser != null && premiumUser.pubs != null && premiumUser.pubs.Count > 0 && (premiumUser.pubs[0].expireIssue != null || premiumUser.pubs[0].expireIssue != "") && premiumUser.pubs[0].expireIssue.ToDate() >= DateTime.UtcNow)
            {
                if (pub != null)
                {
                    authenticated = true;

                    // en-US title casing turns an all-lowercase name into one with each word
                    // capitalized.
                    TextInfo textInfo = new CultureInfo("en-US", false).TextInfo;

                    string formattedname = textInfo.ToTitleCase(premiumUser.name);

                    userCookieOrSessionInfo.name = formattedname;
                    userCookieOrSessionInfo.email = premiumUser.email;
                    userCookieOrSessionInfo.token = pub.token;
                    userCookieOrSessionInfo.expireIssue = pub.expireIssue;

                    // The flag is stored in its string form, "True".
                    userCookieOrSessionInfo.authenticated = authenticated.ToString();
                    userCookieOrSessionInfo.subAcct = premiumUser.cdsAccount;

                    SetCookie(userCookieOrSessionInfo);

                    // A return address that already has a query gets "&auth=1", otherwise
                    // "?auth=1": "/news?id=3" becomes "/news?id=3&auth=1", and "/" becomes
                    // "/?auth=1".
                    if (referralUrl.Contains("?")) Response.Redirect(referralUrl + "&auth=1");
                    else Response.Redirect(referralUrl + "?auth=1");
                }
            }

            //the following handles your user not found or some other issue
            if (!authenticated)
            {
                // Reached when the account has no current subscription or no matching publication,
                // because the successful path has already redirected.
                string myError = "";

                myError = HttpUtility.UrlEncode("Email or Password is Invalid.  Please try again.");

                Response.Redirect("/LoginPremium.aspx?err=" + myError);
            }
        }

        protected void cancelButton_Click(object sender, EventArgs e)
        {
            Response.Redirect("/");
        }

        private bool IsLocalReferral(string url)
        {
            if (string.IsNullOrEmpty(url) || url.Any(char.IsControl)) return false;
            if (url.StartsWith("//") || url.StartsWith("/\\") || url.StartsWith("\\")) return false;

            Uri parsed;
            if (Uri.TryCreate(url, UriKind.Relative, out parsed)) return true;

            return Uri.TryCreate(url, UriKind.Absolute, out parsed)
                && (parsed.Scheme == Uri.UriSchemeHttp || parsed.Scheme == Uri.UriSchemeHttps)
                && string.Equals(parsed.Host, Request.Url.Host, StringComparison.OrdinalIgnoreCase);
        }

    }//close LoginPremium Class
}
