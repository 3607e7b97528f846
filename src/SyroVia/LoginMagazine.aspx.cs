/*
 * Shows the magazine premium login page and handles its form, using the website, group settings,
 * meta tags and helpers inherited from SyroVia.BasePage. OnLoad runs on every request. It
 * validates the ref return address, shows any err message, fills the subscribe, support,
 * forgot-password and create-account links, sets the meta tags, places the header and top ads, and
 * adjusts the footers. On post back, loginButton_Click verifies the credentials with the
 * subscription service and, when they pass, calls SetCookie and redirects to the validated address
 * with auth=1. Failures return to /LoginMagazine.aspx with a message in err.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Elsavel;
using Elsavel.Data;
using System.Net;
using System.IO;
using System.Text;
using Newtonsoft.Json;
using System.Globalization;


using SyroVia.Controls;

namespace SyroVia
{
    public class LoginMagazine : SyroVia.BasePage
    {
        #region Controls
        protected global::SyroVia.Controls.AdControl headerscript;
        protected global::SyroVia.Controls.MainNavigation MainNavigationControl;
        protected global::SyroVia.Controls.AdControl adpos_top;
        protected global::System.Web.UI.WebControls.Literal Message;
        protected global::System.Web.UI.HtmlControls.HtmlInputText email;
        protected global::System.Web.UI.HtmlControls.HtmlInputPassword pass;
        protected global::System.Web.UI.WebControls.LinkButton LogInButton;
        #endregion

        protected string cookieName;

        public string subscribeLink { get; set; }
        /// <summary>
        /// After OnLoad this always holds "/" or an address that passed IsLocalUrl, so
        /// loginButton_Click can use it without a null check.
        /// </summary>
        public string referralUrl;
        public string errormsg;
        public string forgotpasswordURL;
        public string supportID;
        protected List<AdTagsDisplay> adtaglist;
        public string GetMagazineHeadline;
        public string createAccountURL;

        //Page Override
        protected override void OnLoad(EventArgs e)
        {
            // The base load runs first, before this method reads website, groupSettings and
            // metaTags.
            base.OnLoad(e);
            // Storing any value in session makes ASP.NET keep the session for this visitor, so its
            // ID stays the same until SetCookie adds the login info on post back.
            Session["DummySession"] = "DummySession";

            this.referralUrl = Request.QueryString["ref"];
            // A missing or non-local ref becomes "/", so the redirect after login never leaves
            // this site's host.
            if (this.referralUrl == null || !IsLocalUrl(this.referralUrl))
                this.referralUrl = "/";
            this.errormsg = Request.QueryString["err"];
            if (this.errormsg != null && this.errormsg != "")
            {
                // The message is URL-decoded and then HTML-encoded, so characters such as <
                // arriving in the query string appear as text inside the span.
                Message.Text = "<span class='highlight' id='errorMsgContainer'>" + HttpUtility.HtmlEncode(HttpUtility.UrlDecode(errormsg)) + "</span>";
                Message.Visible = true;
            }
            else
            {
                Message.Text = "";
                Message.Visible = false;
            }
            //This is the cookie the Premium app will place on the user's browser 
            cookieName = "PremiumUser" + websiteID;

            //get the latest issue from the website - it is cached (through the API)

            Elsavel.Data.MagazineHomePage hp = GetMagazineHomePageFromCache(this.cacheKeyHomePage, this.website.magazine_homepage.id, this.website.id);

            // subscribeLink takes the feed_url of the cached magazine home page for this website.
            subscribeLink = hp.feed_url;

            GroupSetting prefsupportID = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "premium_login_support_id".ToUpper());
            // A missing group setting produces a visible "#NeedGroupSetting_" placeholder instead
            // of a link. Keys match case-insensitively through ToUpper on both sides.
            supportID = prefsupportID == null ? "#NeedGroupSetting_premium_login_support_id" : prefsupportID.Value.ToString();

            GroupSetting prefforgotpasswordURL = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "forgot_password_url".ToUpper());
            // The setting value is appended to a fixed path, so "reset" gives
            // "/content/login-support/reset".
            forgotpasswordURL = "/content/login-support/" + (prefforgotpasswordURL == null ? "#NeedGroupSetting_forgot_password_url" : prefforgotpasswordURL.Value.ToString());

            GroupSetting prefcreateAccountURL = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "PremiumCreateAccountURL".ToUpper());
            createAccountURL = prefcreateAccountURL == null ? "#NeedGroupSetting_PremiumCreateAccountURL" : prefcreateAccountURL.Value.ToString();

            metaTags.Keywords = "{0} Magazine Login".Plug(website.display_name_headline);

            metaTags.Template = "/loginpremium.aspx";
            // The canonical address joins the scheme from http_or_https, the site's url and the
            // current path and query.
            metaTags.CanonicalURL = http_or_https + "://{0}{1}".Plug(website.url, Request.Url.PathAndQuery);
            metaTags.URL = metaTags.CanonicalURL;
            metaTags.PhotoURL = "";
            metaTags.Description = "{0} Magazine Login".Plug(website.display_name_headline);
            metaTags.Title = "{0} Magazine Login".Plug(website.display_name_headline);
            metaTags.Teaser = "{0} Magazine Login".Plug(website.display_name_headline);
            ((dynamic)this.Master).SiteMetaTags = metaTags;

            #region GridAds
            // adtaglist is assigned only when the site has default ad tags. The loop below runs
            // only when adtaglist has entries.
            if (website.ad_tag_display_defaults.Safe().Any())
                adtaglist = website.ad_tag_display_defaults;
            if (adtaglist.Safe().Any())
            {
                foreach (var ad in adtaglist)
                {

                    // ad_type is compared in lower case, so "HeaderScript" matches. The header
                    // script control also receives the ad id directly.
                    if (ad.ad_type.ToLowerInvariant().Equals("headerscript"))
                    {
                        this.SetupAd(ad, this.headerscript, ad.id);
                        headerscript.AdId = ad.id;
                    }
                    if (ad.ad_type.ToLowerInvariant().Equals("adpos_top"))
                        this.SetupAd(ad, this.adpos_top, ad.id);
                }
            }
            #endregion

            // This second block overrides the template, keywords, canonical address, description,
            // teaser and title set above. PhotoURL keeps its empty value, and the Master's
            // SiteMetaTags is assigned again with the result.
            metaTags.Template = "/LoginMagazine.aspx";
            metaTags.Keywords = "login";
            metaTags.CanonicalURL = http_or_https + "://{0}{1}".Plug(website.url, "/LoginMagazine.aspx");
            metaTags.URL = metaTags.CanonicalURL;
            metaTags.Description = "Login Page for Magazine Premium";
            metaTags.Teaser = "Login Page for Magazine Premium";
            metaTags.Title = "Login";
            metaTags.ContentType = "Content";
            metaTags.DisplayNoIndex = false;
            metaTags.DisplayStrucuredData = false;

            ((dynamic)this.Master).SiteMetaTags = metaTags;

            // The footer flags are set only on "magazine" sites and only when a control with that
            // id is found on the page.
            FooterMagazineGlobal footerMagazineGlobal = (FooterMagazineGlobal)Extensions.FindControlInControl("FooterMagazineGlobal", this.Page);
            if (website.website_type.ToLowerInvariant() == "magazine")
            {
                if (footerMagazineGlobal != null)
                {
                    footerMagazineGlobal.ShowOtherMagazines = true;
                    footerMagazineGlobal.ShowSpecialInterestMagazines = true;
                    footerMagazineGlobal.ShowMagIssuePromo = true;
                }
            }


            Footer singleFooter = (Footer)Extensions.FindControlInControl("FooterNavigation", this.Page);
            // on the login page, hide the sticky and fixed footers
            if (singleFooter != null)
            {
                // Each of the three footer literals is looked up by id and hidden only if present.
                // A missing one is skipped.
                Literal stickyFooterNet = (Literal)Extensions.FindControlInControl("stickyfooternet", singleFooter);
                if (stickyFooterNet != null)
                    stickyFooterNet.Visible = false;

                stickyFooterNet = (Literal)Extensions.FindControlInControl("stickyfootermicro", singleFooter);
                if (stickyFooterNet != null)
                    stickyFooterNet.Visible = false;

                stickyFooterNet = (Literal)Extensions.FindControlInControl("fixedadfooter", singleFooter);
                if (stickyFooterNet != null)
                    stickyFooterNet.Visible = false;
            }

        }

        /// <summary>
        /// Uses the same verification flow as the premium login page. Every failure returns to this
        /// page, and success uses the referralUrl that OnLoad has already validated.
        /// </summary>
        protected void loginButton_Click(object sender, EventArgs e)
        {
            bool passwordMatches;
            string email = this.email.Value;
            string password = this.pass.Value;

            passwordMatches = false;
            premiumUser = new PremiumUser();

            PremiumUserCookieorSessionInfo premiumUserCookieorSessionInfo = new PremiumUserCookieorSessionInfo();
            Publication storedPublication = new Publication();


            try
            {
                string verify_url = System.Configuration.ConfigurationManager.AppSettings["SubscriptionsAddress"] + "/api/acct/verify/{0}/{1}".Plug(email, password);
                WebRequest request = WebRequest.Create(verify_url);
                request.Method = "POST";
                request.ContentType = "text/json";
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    using (Stream dataStream = response.GetResponseStream())
                    {
                        using (System.IO.StreamReader reader = new System.IO.StreamReader(dataStream, System.Text.Encoding.UTF8))
                        {
                            string json = reader.ReadToEnd();
                            premiumUser = Newtonsoft.Json.JsonConvert.DeserializeObject<PremiumUser>(json);
                            // The typed email is kept for the cookie. Only an exact "success"
                            // leads to a search for the publication whose mag equals this site's
                            // api_token.
                            premiumUser.email = email;

                            if (premiumUser.login == "success")
                            {
                                //check to see if the user signed up for the selected website
                                storedPublication = premiumUser.pubs.Find(p => p.mag == website.api_token);
                            }
                        }
                    }
                }
            }
            catch
            {
                string nextparams = "";
                nextparams = HttpUtility.UrlEncode("Unable to Login.  Please try again later.");
                Response.Redirect("/LoginMagazine.aspx?err=" + nextparams);
            }

            // The expiry checked belongs to the first publication, compared by ToDate with the
            // current UTC time. The matched publication supplies the stored token and expiry.
            if (premiumUser != null && premiumUser.pubs != null && premiumUser.pubs.Count > 0 && (premiumUser.pubs[0].expireIssue != null || premiumUser.pubs[0].expireIssue != "") && premiumUser.pubs[0].expireIssue.ToDate() >= DateTime.UtcNow)
            {
                if (storedPublication != null)
                {
                    passwordMatches = true;
                    TextInfo textInfo = new CultureInfo("en-US", false).TextInfo;
                    string capName = textInfo.ToTitleCase(premiumUser.name);

                    premiumUserCookieorSessionInfo.name = capName;
                    premiumUserCookieorSessionInfo.email = premiumUser.email;
                    premiumUserCookieorSessionInfo.token = storedPublication.token;
                    premiumUserCookieorSessionInfo.expireIssue = storedPublication.expireIssue;
                    premiumUserCookieorSessionInfo.authenticated = passwordMatches.ToString();
                    premiumUserCookieorSessionInfo.subAcct = premiumUser.cdsAccount;

                    this.SetCookie(premiumUserCookieorSessionInfo);

                    // The join character depends on whether the address already has a query, so
                    // "/" becomes "/?auth=1".
                    if (referralUrl.Contains("?"))
                        Response.Redirect(referralUrl + "&auth=1");
                    else
                        Response.Redirect(referralUrl + "?auth=1");
                }
            }


            if (!passwordMatches)
            {
                string nextparams = "";
                nextparams = HttpUtility.UrlEncode("Email or Password is Invalid.  Please try again.");
                Response.Redirect("/LoginMagazine.aspx?err=" + nextparams);
            }
        }

        /// <summary>
        /// Sends the user to the home page without any credential check.
        /// </summary>
        protected void cancelButton_Click(object sender, EventArgs e)
        {
            Response.Redirect("/");
        }

        /// <summary>
        /// Returns true only for a rooted relative path or for an absolute http or https address on
        /// the current request's host (case-insensitive). "/" and "/news" pass. A path starting
        /// "//" or "/\" is rejected because browsers read it as an address on another host. Other
        /// schemes and other hosts return false.
        /// </summary>
        private bool IsLocalUrl(string url)
        {
            if (string.IsNullOrEmpty(url))
                return false;
            if (url[0] == '/')
                return url.Length == 1 || (url[1] != '/' && url[1] != '\\');
            Uri absolute;
            return Uri.TryCreate(url, UriKind.Absolute, out absolute)
                && (absolute.Scheme == Uri.UriSchemeHttp || absolute.Scheme == Uri.UriSchemeHttps)
                && string.Equals(absolute.Host, Request.Url.Host, StringComparison.OrdinalIgnoreCase);
        }
    }
}
