/*
 * Code-behind for the search page: it requires a "SearchAllLogin" session value and otherwise
 * sends the visitor to the login page. On the first, non-postback load it reads app settings, gets
 * the website record from the ASP.NET cache or from WebsiteController, and copies the site's URL,
 * headline name, analytics ID and Facebook app ID into public fields. It then picks the homepage
 * listing ID according to the website type.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;

using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Elsavel;
using Elsavel.Data;
using SyroVia.Web;

namespace SyroVia
{
    public partial class SearchAll : System.Web.UI.Page
    {
        /// <summary>
        /// Search Page Codebehind: Cludo Instant Search
        /// This input is used within the Cludo search results JS to pass filtering options
        /// To the Cludo Instant Search, this is not time sensitive and can be initialized on any page
        /// </summary>
        protected string PageTitle;
        protected string subnavStr;
        protected string tertnavStr;
        protected string subnavLink;
        protected string ternavLink;
        protected string subnavText;
        protected string tertnav;
        protected string tertnav_mobile;
        protected string strSearchText;
        public string headerClass = "header-container";
        public string homeUrl = "";
        public string websiteName = "";
        /// <summary>
        /// Lifetimes in seconds. cacheSecondsQuery sets how long the website record fetched in
        /// OnLoad stays cached.
        /// </summary>
        public int cacheSeconds = 300;
        public int cacheSecondsLong = 300;
        public int cacheSecondsQuery = 300;
        public int listingPageTake = 18;
        public int carouselTake = 8;
        protected int listingID;
        protected string username;
        protected string password;
        protected System.Web.UI.WebControls.Button SubmitBtn;
        
        // old/deprecated code for anti-xsrf tokens
        private const string AntiXsrfTokenKey = "__AntiXsrfToken";
        private const string AntiXsrfUserNameKey = "__AntiXsrfUserName";
        
        public List<string> cludoSearchOptions { get; set; }

        public string GoogleUA;
        public string facebookAppID;

        /// <summary>
        /// Obsolete; used to store in session
        /// </summary>
        protected static string strSavedSearch = "";
        public MetaTags SiteMetaTags { get; set; }

        /// <summary>
        /// Init
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLoad(EventArgs e)
        {
            // Any non-null session value counts as logged in. Response.Redirect(string) ends the
            // response by default, so the setup below does not run for such a request.
            if (Session["SearchAllLogin"] == null)
            {
                Response.Redirect("/SearchAllLogin.aspx");
            }

            // Everything below runs only on the initial request. On postbacks none of these fields
            // are filled from the website record.
            if (!IsPostBack)
            {
                base.OnLoad(e);

                Database db = new Database(null, null);
                AspNetCache aspNetCache = new AspNetCache();
                ILog log = LogFactory.Create();

                int objWebsiteId = (ConfigurationManager.AppSettings["websiteId"]).ToInt();
                string apiToken = ConfigurationManager.AppSettings["ApiToken"];

                // pull in information from the website object to populate stuff
                string baseAddress = ConfigurationManager.AppSettings["BaseAddress"];
                // The search credentials come from app settings and are kept in protected fields,
                // where the page can read them.
                username = ConfigurationManager.AppSettings["SearchUsername"];
                password = ConfigurationManager.AppSettings["SearchPassword"];

                Website website = new Website();

                // For example, a websiteId setting of 12 gives the key "api/website/full/12".
                string cacheKeyWebsite = string.Format("api/website/full/{0}", objWebsiteId);
                string cacheKeyHomePage = cacheKeyWebsite + "/home";

                // A missing or expired cache entry comes back as null.
                website = (Website)aspNetCache.Get(cacheKeyWebsite);

                // The record is fetched again when nothing is cached or when the cached record's
                // cms_name is "FAILED". Only the first element of GetFull's result is used.
                if (website == null || website.cms_name == "FAILED")
                {
                    WebsiteController websiteController = new WebsiteController();
                    website = websiteController.GetFull(objWebsiteId)[0];

                    // Absolute expiry: with cacheSecondsQuery at 300, the record is reused for
                    // five minutes from now.
                    aspNetCache.Set(cacheKeyWebsite, website, DateTime.Now.AddSeconds(cacheSecondsQuery));
                }

                homeUrl = website.url;
                websiteName = website.display_name_headline;
                GoogleUA = website.google_ua;
                facebookAppID = website.FacebookAppID;

                // The type is lower-cased, so "Network" also matches. Every other type uses the
                // magazine homepage's ID.
                if (website.website_type.ToLowerInvariant() == "network")
                {
                    listingID = website.network_homepage.id;
                    listingID = website.network_homepage.id;
                }
                else
                {
                    listingID = website.magazine_homepage.id;
                }
            }
        }
    }
}
