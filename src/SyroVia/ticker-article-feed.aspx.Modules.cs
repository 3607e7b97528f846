/*
 * Selects the ticker articles for the current weekday from a portal home page and turns them into
 * display nodes for a feed. GetTodaysTickerArticles picks the weekday list and falls back to the
 * default list. GetTickerListReturnTickerNodes maps each article to a ticker_node holding the
 * source website name, headline, branding, QR code image and modification date. An empty result
 * becomes a single sentinel node whose topic is NoneFound, which the feed page checks for.
 */
using System;
using System.Collections.Generic;
using System.Web;

namespace SyroVia
{
    public class ticker_node
    {
        public string topic { get; set; }
        public string headline { get; set; }
        public string branding { get; set; }
        public string updated { get; set; }
        public string qr_code { get; set; }


        public List<Elsavel.Data.ArticleListing> GetTodaysTickerArticles(Elsavel.Data.PortalHomePage portalHomePage)
        {
            List<Elsavel.Data.ArticleListing> tickerlist = new List<Elsavel.Data.ArticleListing>();
            // DayOfWeek.ToString() gives the enum member name, so the English day names below
            // match whatever the culture. The day comes from the server's local clock.
            string day = DateTime.Now.DayOfWeek.ToString();

            switch (day)
            {
                case "Monday" :
                    if (portalHomePage.Related_Ticker_Articles_Mon_list != null && portalHomePage.Related_Ticker_Articles_Mon_list.Count > 0) 
                        tickerlist = portalHomePage.Related_Ticker_Articles_Mon_list;
                    break;
                case "Tuesday":
                    if (portalHomePage.Related_Ticker_Articles_Tue_list != null && portalHomePage.Related_Ticker_Articles_Tue_list.Count > 0)
                        tickerlist = portalHomePage.Related_Ticker_Articles_Tue_list;
                    break;
                case "Wednesday":
                    if (portalHomePage.Related_Ticker_Articles_Wed_list != null && portalHomePage.Related_Ticker_Articles_Wed_list.Count > 0)
                        tickerlist = portalHomePage.Related_Ticker_Articles_Wed_list;
                    break;
                case "Thursday":
                    if (portalHomePage.Related_Ticker_Articles_Thu_list != null && portalHomePage.Related_Ticker_Articles_Thu_list.Count > 0)
                        tickerlist = portalHomePage.Related_Ticker_Articles_Thu_list;
                    break;
                case "Friday":
                    if (portalHomePage.Related_Ticker_Articles_Fri_list != null && portalHomePage.Related_Ticker_Articles_Fri_list.Count > 0)
                        tickerlist = portalHomePage.Related_Ticker_Articles_Fri_list;
                    break;
                case "Saturday":
                    if (portalHomePage.Related_Ticker_Articles_Sat_list != null && portalHomePage.Related_Ticker_Articles_Sat_list.Count > 0)
                        tickerlist = portalHomePage.Related_Ticker_Articles_Sat_list;
                    break;
                case "Sunday":
                    if (portalHomePage.Related_Ticker_Articles_Sun_list != null && portalHomePage.Related_Ticker_Articles_Sun_list.Count > 0)
                        tickerlist = portalHomePage.Related_Ticker_Articles_Sun_list;
                    break;
            }

            // A weekday list that is null or empty leaves tickerlist empty, so the default list is
            // used instead. That list may itself be null or empty, which the caller checks.
            if (tickerlist == null || tickerlist.Count == 0)
                tickerlist = portalHomePage.Related_Ticker_Articles_Default_list;

            return tickerlist;
        }

        public List<ticker_node> GetTickerListReturnTickerNodes(Elsavel.Data.PortalHomePage portalHomePage)
        { 
            List<ticker_node> tcnodes = new List<ticker_node>();

            List<Elsavel.Data.ArticleListing> tickerlist = GetTodaysTickerArticles(portalHomePage);

            if (tickerlist == null || tickerlist.Count == 0)
            {
                // Sentinel node: topic NoneFound, an HTML comment as headline, and the current
                // time. The feed page detects it by a count of one and that topic.
                ticker_node x = new ticker_node();
                x.topic = "NoneFound";
                x.headline = "<!-- No Ticker Articles Related To BelviTro Plus Homepage -->";
                x.updated = DateTime.Now.ToString();

                tcnodes.Add(x);
            }
            else
            {
                Elsavel.Data.Website website;
                SyroVia.Web.WebsiteService ws = new Web.WebsiteService();

                ticker_node node = new ticker_node();

                foreach (var article in tickerlist)
                {
                    // Each article's website is fetched by its ID and the first result used, so
                    // there is one lookup per article.
                    website = ws.GetWebsiteById(article.website_id)[0];
                    node = new ticker_node();
                    // The website name and headline are HTML-encoded; branding, QR code URL and
                    // date are copied unencoded.
                    node.topic = HttpUtility.HtmlEncode(website.display_name_headline);
                    node.headline = HttpUtility.HtmlEncode(article.link_headline);
                    node.branding = portalHomePage.ticker_brand_text;
                    node.qr_code = article.qr_code_image_url;
                    node.updated = article.modifydate.ToString();
                    tcnodes.Add(node);
                }
            }

            return tcnodes;

        }
    }
}
