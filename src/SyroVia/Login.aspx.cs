/*
 * Signs premium subscribers in by checking their email and password against the subscription
 * service and storing the result in a per-site cookie and in session. Page_PreInit first sets up
 * the database, cache and log, reads the site settings and loads the website, taking it from the
 * cache when it can. loginButton_Click posts the credentials, reads the JSON account and picks the
 * publication that matches this website's api_token. When that publication is found and the expiry
 * check passes, SetCookie records the user and the page redirects with auth=1. Any other outcome
 * redirects to /LoginPremium.aspx with a message in err. GetGroupSettings loads the site's
 * key/value settings and sets the cache durations from them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text;
using System.Xml.Serialization;
using Elsavel;
using Elsavel.Data;
using SyroVia.Web;
using System.Data.SqlClient;
using System.IO;
using System.Net;
using Newtonsoft.Json;
using System.Globalization;

namespace SyroVia
{
    public class Login : System.Web.UI.Page
    {
        protected string cookieName;

        public string subscribeLink { get; set; }
        /// <summary>
        /// When this is null, a successful login goes to the home page. Otherwise auth=1 is
        /// appended to this address.
        /// </summary>
        public string referralUrl;
        public string errormsg;
        public string forgotpasswordURL;
        public string createAccountURL;
        public PremiumUser premiumUser;
        public Database db;
        public ICache cache;
        public ILog log;

        #region Page Strings

        public string alertMessage;

        public List<GroupSetting> groupSettings;
        public MetaTags metaTags;
        public int storyID;
        public int websiteID;
        public string apiToken;
        public string baseAddress;
        public string grpCacheKey;
        #endregion

        #region class member cache settings
        /// <summary>
        /// Durations in seconds. Each stays at 300 until GetGroupSettings reads the matching group
        /// setting.
        /// </summary>
        public int cacheSeconds = 300;
        public int cacheSecondsLong = 300;
        public int cacheSecondsQuery = 300;
        #endregion

        #region class member settings
        public int listingPageTake = 18;
        public int carouselTake = 8;
        public int page = 1;
        public string website_base_img_path = "/img";
        public string website_base_css_path = "/css";
        public string website_base_js_path = "/js";
        public string website_base_font_path = "/font";
        public Website website;
        public string cacheKey { get; set; }
        public string cacheKeyHomePage { get; set; }
        #endregion

        #region class controls
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Literal Message;
        protected global::System.Web.UI.HtmlControls.HtmlInputText email;
        protected global::System.Web.UI.HtmlControls.HtmlInputPassword pass;
        protected global::System.Web.UI.WebControls.LinkButton LogInButton;

        #endregion

        //Initialization
        private void Page_PreInit(System.Object sender, System.EventArgs e)
        {
            // PreInit runs before the page's other events, so the website and settings are ready
            // before loginButton_Click reads website.api_token.
            this.db = new Database();
            this.cache = new AspNetCache();
            this.log = LogFactory.Create();
            // The WebsiteId setting drives every per-site key. For example, 7 gives
            // "api/website/full/7", "GroupSettings7" and, in SetCookie, the cookie name
            // "PremiumUser7".
            this.websiteID = System.Configuration.ConfigurationManager.AppSettings["WebsiteId"].ToInt(0);
            this.apiToken = System.Configuration.ConfigurationManager.AppSettings["ApiToken"];
            this.baseAddress = System.Configuration.ConfigurationManager.AppSettings["BaseAddress"];
            this.website = new Website();
            this.cacheKey = string.Format("api/website/full/{0}", this.websiteID);
            this.cacheKeyHomePage = this.cacheKey + "/home";
            this.website = (Website)this.cache.Get(this.cacheKey);
            this.grpCacheKey = "GroupSettings" + this.websiteID;
            // On a cache miss the first element of WebsiteController.GetFull is used. Group
            // settings are loaded only in this branch, so when the website came from the cache,
            // groupSettings is not filled here.
            if (this.website == null)
            {
                var c = new WebsiteController();
                this.website = c.GetFull(this.websiteID)[0];
                // GetGroupSettings reads this.website.settings_key and website_type, so it must
                // run after the website is assigned on the line above.
                this.groupSettings = this.GetGroupSettings(this.grpCacheKey);
            }
        }
        protected void Page_Load(object sender, EventArgs e)
        {

        }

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
                // The email and password fill the {0} and {1} path segments through Plug. The
                // result is appended to the SubscriptionsAddress setting.
                string verify_url = System.Configuration.ConfigurationManager.AppSettings["SubscriptionsAddress"] + "/api/acct/verify/{0}/{1}".Plug(email, password);
                WebRequest request = WebRequest.Create(verify_url);
                // The POST carries no body. The credentials travel in the path, and the reply is
                // read as UTF-8 JSON.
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
                            // The typed email replaces whatever the service returned, because the
                            // cookie and session take the email from premiumUser.
                            premiumUser.email = email;

                            // Only the exact, case-sensitive string "success" counts. List.Find
                            // returns null when no publication's mag equals this website's
                            // api_token.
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
                // Any exception from the request, the read or the deserialization ends here, and
                // the user is sent back with a fixed, URL-encoded message.
                string nextparams = "";
                nextparams = HttpUtility.UrlEncode("Unable to Login.  Please try again later.");
                Response.Redirect("/LoginPremium.aspx?err=" + nextparams);
            }

            // The expiry tested is that of the first publication, converted by ToDate and compared
            // with the current UTC time. The token and expiry that get stored come from the
            // publication matched to this site.
            if (premiumUser != null && premiumUser.pubs != null && premiumUser.pubs.Count > 0 && (premiumUser.pubs[0].expireIssue != null || premiumUser.pubs[0].expireIssue != "") && premiumUser.pubs[0].expireIssue.ToDate() >= DateTime.UtcNow)
            {
                // A null storedPublication means the account matched no publication for this site.
                // passwordMatches stays false, and the invalid-credentials redirect follows.
                if (storedPublication != null)
                {
                    passwordMatches = true;
                    // ToTitleCase under en-US turns "jane doe" into "Jane Doe". It leaves words
                    // that are entirely upper case, such as "JANE", unchanged.
                    TextInfo textInfo = new CultureInfo("en-US", false).TextInfo;
                    string capName = textInfo.ToTitleCase(premiumUser.name);

                    premiumUserCookieorSessionInfo.name = capName;
                    premiumUserCookieorSessionInfo.email = premiumUser.email;
                    premiumUserCookieorSessionInfo.token = storedPublication.token;
                    premiumUserCookieorSessionInfo.expireIssue = storedPublication.expireIssue;
                    // bool.ToString stores the text "True" here.
                    premiumUserCookieorSessionInfo.authenticated = passwordMatches.ToString();
                    // subAcct reaches only the session copy, because SetCookie writes no cookie
                    // value for it.
                    premiumUserCookieorSessionInfo.subAcct = premiumUser.cdsAccount;

                    // The cookie and session are written before the redirect, since
                    // Response.Redirect ends the response.
                    this.SetCookie(premiumUserCookieorSessionInfo);

                    if (this.referralUrl == null)
                        Response.Redirect("/?auth=1");
                    else
                    {
                        // An existing query gets "&auth=1" appended, so "/story?id=5" becomes
                        // "/story?id=5&auth=1". An address without one, such as "/news", becomes
                        // "/news?auth=1".
                        if (referralUrl.Contains("?"))
                            Response.Redirect(referralUrl + "&auth=1");
                        else
                            Response.Redirect(referralUrl + "?auth=1");
                    }
                }
            }

            // The user reaches this point when the login failed, the expiry check failed or no
            // publication matched this site.
            if (!passwordMatches)
            {
                string nextparams = "";
                nextparams = HttpUtility.UrlEncode("Email or Password is Invalid.  Please try again.");
                Response.Redirect("/LoginPremium.aspx?err=" + nextparams);
            }


        }

        /// <summary>
        /// Writes one multi-value cookie per site, named "PremiumUser" plus websiteID, that lasts
        /// 30 days, and stores the whole info object in session. Both branches write the same
        /// values, so the result is the same whether or not the browser sent the cookie.
        /// </summary>
        protected void SetCookie(PremiumUserCookieorSessionInfo premiumUserCookieorSessionInfo)
        {
            string cookieName = "PremiumUser" + websiteID;
            HttpCookie authUserCookie = Request.Cookies.Get(cookieName);

            if (authUserCookie == null)
            {
                Response.Cookies[cookieName]["Name"] = premiumUserCookieorSessionInfo.name;
                Response.Cookies[cookieName]["Email"] = premiumUserCookieorSessionInfo.email;
                Response.Cookies[cookieName]["Token"] = premiumUserCookieorSessionInfo.token;
                Response.Cookies[cookieName]["expireIssue"] = premiumUserCookieorSessionInfo.expireIssue;
                Response.Cookies[cookieName]["authenticated"] = premiumUserCookieorSessionInfo.authenticated;
                // Browsers do not send a cookie's Expires back, so this subkey is the only copy of
                // the expiry the server can read on later requests. It is formatted as
                // month/day/year.
                Response.Cookies[cookieName]["cookieExpireDate"] = DateTime.UtcNow.AddDays(30).ToString("MM/dd/yyyy");

                Response.Cookies[cookieName].Expires = DateTime.UtcNow.AddDays(30);
                Session.Add("premiumUserCookieorSessionInfo", premiumUserCookieorSessionInfo);
            }
            else
            {
                Response.Cookies[cookieName]["Name"] = premiumUserCookieorSessionInfo.name;
                Response.Cookies[cookieName]["Email"] = premiumUserCookieorSessionInfo.email;
                Response.Cookies[cookieName]["Token"] = premiumUserCookieorSessionInfo.token;
                Response.Cookies[cookieName]["expireIssue"] = premiumUserCookieorSessionInfo.expireIssue;
                Response.Cookies[cookieName]["authenticated"] = premiumUserCookieorSessionInfo.authenticated;
                Response.Cookies[cookieName]["cookieExpireDate"] = DateTime.UtcNow.AddDays(30).ToString("MM/dd/yyyy");

                Response.Cookies[cookieName].Expires = DateTime.UtcNow.AddDays(30);
                Session.Add("premiumUserCookieorSessionInfo", premiumUserCookieorSessionInfo);
            }
        }


        /// <summary>
        /// Returns the cached list when present. Otherwise it loads the list by the website's
        /// settings_key. In both cases it then copies the cache durations from the settings into
        /// the page fields.
        /// </summary>
        protected List<GroupSetting> GetGroupSettings(string grpCacheKey)
        {
            this.groupSettings = (List<GroupSetting>)this.cache.Get(grpCacheKey);
            if (this.groupSettings == null)
            {
                GroupSettings g = new GroupSettings();
                this.groupSettings = g.GetByGroup(this.website.settings_key);
                // Only a non-empty list is cached, so an empty result is queried again on the next
                // call. The Query_Data_Cache_In_Seconds key must exist, because FirstOrDefault
                // yields null and .Value is then read from it.
                if (this.groupSettings.Count > 0)
                {
                    cacheSecondsQuery = this.groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "Query_Data_Cache_In_Seconds".ToUpper()).Value.ToInt(300);
                    this.cache.Set(grpCacheKey, this.groupSettings, DateTime.UtcNow.AddSeconds(cacheSecondsQuery));
                }
            }
            GroupSetting cacheRandomContent = null;
            GroupSetting cacheRandomContentLong = null;
            if (this.groupSettings.Count > 0)
            {
                // Keys are matched by upper-casing both sides, so "page_output_cache_in_seconds"
                // also matches. ToInt is passed 300 as its fallback argument.
                cacheRandomContent = this.groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "Page_Output_Cache_In_Seconds".ToUpper());
                cacheSeconds = cacheRandomContent.Value.ToInt(300);
                cacheRandomContentLong = this.groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "Long_Page_Output_Cache_In_Seconds".ToUpper());
                cacheSecondsQuery = this.groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "Query_Data_Cache_In_Seconds".ToUpper()).Value.ToInt(300);
                cacheSecondsLong = cacheRandomContentLong.Value.ToInt(300);

                // Only for "network" sites, compared in lower case, is the schedule feed base URL
                // copied onto the website. A null value becomes an empty string.
                if (this.website.website_type.ToLowerInvariant() == "network")
                {
                    string srsURL = this.groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "schedule_feed_baseURL".ToUpper()).Value.ToString();
                    this.website.schedule_rssfeed_url = srsURL == null ? "" : srsURL;
                }
            }

            // The same list is stored in this.groupSettings and returned.
            return this.groupSettings;
        }

    }
}
