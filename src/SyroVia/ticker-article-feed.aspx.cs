/*
 * Builds the ticker feed for the website named by the WebsiteId app setting. The website record
 * and its portal home page are read through the cache, loaded on a miss, and the home page is
 * converted into ticker nodes. msg carries an HTML comment when the site is not a portal or the
 * ticker is empty.
 */
using System;
using System.Collections.Generic;
using Elsavel;
using Elsavel.Data;
using SyroVia.Web;

namespace SyroVia
{
    public class Ticker_Article_Feed : System.Web.UI.Page
    {
        public List<ticker_node> ticker_nodes;
        public int websiteID;
        public ICache cache;
        public string msg;
        public PortalHomePage portalhomepage;
        public ILog log;
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            log = LogFactory.Create();
            try
            {
                websiteID = System.Configuration.ConfigurationManager.AppSettings["WebsiteId"].ToInt();
                cache = new AspNetCache();
                if (!IsPostBack)
                {
                    // ticker_nodes starts empty, so non-portal sites leave an empty list rather
                    // than null.
                    ticker_nodes = new List<ticker_node>();

                    string website_cachekey = String.Format("api/website/full/{0}", websiteID);
                    Website website = (Website)cache.Get(website_cachekey);
                    if (website == null)
                    {
                        WebsiteController websiteCon = new WebsiteController();
                        website = websiteCon.GetFull(websiteID)[0];
                        cache.Set(website_cachekey, website, DateTime.UtcNow.AddSeconds(14000));
                    }
                    
                    // Ticker content is built only for portal websites; the type check ignores
                    // case.
                    if (website.website_type.ToLowerInvariant() == "portal") //only on BelviTro Plus
                    {
                        PortalHomePageController phpc = new PortalHomePageController();
                        // The home page is cached under the website key plus /home for 1400
                        // seconds, shorter than the 14000 used for the website.
                        string homeKey = website_cachekey + "/home";
                        PortalHomePage data = (PortalHomePage)cache.Get(homeKey);
                        if (data == null)
                        {
                            data = phpc.GetFull(website.portal_homepage.id, website.id, 1, 6);
                            cache.Set(homeKey, data, DateTime.UtcNow.AddSeconds(1400));
                        }

                        ticker_node tntick = new ticker_node();
                        ticker_nodes = tntick.GetTickerListReturnTickerNodes(data);

                        // A single NoneFound node is the sentinel, and its headline comment is
                        // passed on through msg.
                        if (ticker_nodes.Count == 1 && ticker_nodes[0].topic == "NoneFound")
                        {
                            msg = ticker_nodes[0].headline;
                        }
                    }
                    else
                        msg = "<!-- Website is not BelviTro Plus -->";
                }
            }
            catch(Exception ex)
            {
                // Failures are logged with their message and not rethrown.
                log.Exception(ex, ex.Message);
            }
        }
    }
}
