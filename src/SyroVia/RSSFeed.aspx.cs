/*
 * Writes an RSS 2.0 feed of article listings for one website. Page_Init reads the request
 * parameters, and Page_PreRender builds the feed: it clears the response and writes an XML
 * declaration, then getData loads the website through a cache, picks articles from a listing or
 * from the site's latest, filters and sorts them, builds the channel and item elements in an
 * XmlDocument and writes it out. Without a websiteid the response holds only the declaration.
 */
#region NameSpaces

using System;
using System.Data;
using System.Collections.Generic;
using System.Web;
using System.Web.Configuration;
using System.Xml;
using System.Xml.Xsl;
using System.Linq;
using SyroVia.Web;
using static SyroVia.Global;
using Elsavel;
using Elsavel.Data;

#endregion

namespace SyroVia
{
    /// <summary>
    /// Derives from Page directly and creates its own BasePage, Helper and cache objects instead of
    /// inheriting them.
    /// </summary>
    public class RSSFeed : System.Web.UI.Page
    {
        private rssType _type;
        /// <summary>
        /// Starts as rss and nothing in this class changes it, so Page_PreRender always writes the
        /// feed.
        /// </summary>
        private outputType _output = outputType.rss;
        private callFrom _callFrom = callFrom.app;
        private sortType _sort;
        private storyType _story;
        private long? _detailID = null;

        private string _transformTemplate = string.Empty;
        private string _filter;
        private bool _ignoreAds;
        private int websiteID;
        private int take;
        private int page;
        private int listingID;
        private string type;
        private XsltArgumentList _xmlArgs = new XsltArgumentList();
        public ListingPage listingPage = new ListingPage();

        public string dow;

        Helper helper = new Helper();
        BasePage bp = new BasePage();

        /// <summary>
        /// Output formats; only rss is acted on in this class.
        /// </summary>
        private enum outputType
        {
            rss,
            json,
            jsonv,
            json_new
        }

        private enum rssType
        {
            news,
            events,
            schedule,
            video,
            articles,
            shows,
            shows_featured_video,
            schedule_feed
        }

        private enum sortType
        {
            none,
            talent,
            location,
            title
        }

        private enum storyType
        {
            full,
            teaser
        }

        private enum callFrom
        {
            app,
            feedreader
        }

        #region Page functions

        /// <summary>
        /// Parses the request first; _type and _sort are then set to fixed values and are not taken
        /// from the request.
        /// </summary>
        protected void Page_Init(object sender, EventArgs e)
        {
            bp = new BasePage();

            parseRequest();

            _type = rssType.articles;
            _sort = sortType.none;
        }

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Runs after load, and Response.Clear discards anything buffered so far, so the XML
        /// declaration comes first in the body.
        /// </summary>
        protected void Page_PreRender(object sender, EventArgs e)
        {
            Response.Clear();

            if (_output == outputType.rss)
            {
                Response.ContentType = "text/xml";
                // OuterXml below has no declaration node, so the declaration is written here by
                // hand ahead of the document.
                Response.Write("<?xml version='1.0' encoding='utf-8'?>");

                getData();
            }
        }

        #endregion

        /// <summary>
        /// Reads each parameter through Request's combined indexer (query string, form, cookies and
        /// server variables); missing or empty values fall back to -1 for websiteid and listingid,
        /// 12 for take, 1 for page and an empty string for type.
        /// </summary>
        private void parseRequest()
        {
            try
            {
                #region Parameters parsing
                if (!string.IsNullOrEmpty(Request["websiteid"]))
                {
                    websiteID = Request["websiteid"].ToInt(0);
                }
                else
                {
                    // -1 later makes getData return before it writes anything.
                    websiteID = -1;
                }

                if (!string.IsNullOrEmpty(Request["listingid"]))
                {
                    listingID = Request["listingid"].ToInt(0);
                }
                else
                {
                    // -1 selects the website's latest articles instead of a listing.
                    listingID = -1;
                }

                if (!string.IsNullOrEmpty(Request["take"]))
                {
                    take = Request["take"].ToInt(0);

                }
                else
                {
                    take = 12;
                }

                if (!string.IsNullOrEmpty(Request["page"]))
                {
                    page = Request["page"].ToInt(0);
                }
                else
                {
                    page = 1;
                }

                if (!string.IsNullOrEmpty(Request["type"]))
                {
                    type = Request["type"].ToString();
                }
                else
                {
                    type = "";
                }

                #endregion
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private void getData()
        {
            // Without a websiteid the response contains only the XML declaration.
            if (websiteID == -1) return;

            /* check if cache exists */
            ArticleListingService articleListingService = new ArticleListingService();
            List<Elsavel.Data.ArticleListing> articleListings = new List<Elsavel.Data.ArticleListing>();
            AspNetCache cache = new AspNetCache();
            Website Website = new Website();
            string WebsiteCacheKey = "api/website/full/" + "{0}".Plug(websiteID);
            string cacheKey = WebsiteCacheKey + "/home";

            // The website is cached under "api/website/full/" plus the ID, so ID 5 gives
            // "api/website/full/5"; a missing entry, or one whose cms_name is "FAILED", is
            // reloaded from the controller using its first result and cached for 3200 seconds.
            Website = (Website)cache.Get(WebsiteCacheKey);

            if (Website == null || Website.cms_name == "FAILED")
            {
                //get website
                WebsiteController websiteController = new WebsiteController();
                Website = websiteController.GetFull(websiteID)[0];
                cache.Set(WebsiteCacheKey, Website, DateTime.Now.AddSeconds(3200));
            }

            if (listingID == -1) //Website featured
            {
                // Latest articles for the site with the requested take and page; the last two
                // arguments are passed as 0.
                articleListings = articleListingService.GetByWebiteLatest(websiteID, take, page, 0, 0);
            }
            else
            {
                // For website 5, listing 12, page 1 and take 12 this gives
                // "api/website/full/5/listing/12/1/12".
                string ListingCacheKey = WebsiteCacheKey + "/listing/" + listingID + "/" + page + "/" + take;

                ListingPageController listingPageController = new ListingPageController();
                // The listing page is loaded from the controller on every call and then stored
                // under that key for 300 seconds.
                listingPage = listingPageController.GetFull(listingID, page, take, "", 0);
                cache.Set(ListingCacheKey, listingPage, DateTime.UtcNow.AddSeconds(300));

                if (listingPage.listing_set != null && listingPage.listing_set.article_listing.Safe().Any())
                {
                    articleListings = listingPage.listing_set.article_listing;

                }

                // A listing with no articles falls back to the site's latest articles, the same as
                // when no listingid is given.
                if (articleListings == null || articleListings.Count == 0)
                {
                    articleListings = articleListingService.GetByWebiteLatest(websiteID, take, page, 0, 0);
                }

            }



            //Variables
            if (type.ToLower() == "applenews")
            {
                // For type applenews in any letter case, premium articles and articles flagged to
                // be left out of RSS are removed.
                articleListings.RemoveAll(x => x.is_premium_article == 1);
                articleListings.RemoveAll(x => x.exclude_from_rss_feed == 1);
            }




            //order by date
            articleListings = articleListings.OrderByDescending(x => x.modifydate).ToList();

            // The site name has & escaped because it is later assigned through InnerXml, which
            // parses its text as markup.
            string sitename = Website.cms_name.Replace("&", "&amp;");
            string templateUrl = Website.url.StartsWith("http") ? Website.url : "https://" + Website.url;
            // The XML document.
            XmlDocument doc = new XmlDocument();


            // Create the root element.
            XmlElement rootNode =
                doc.CreateElement("rss");
            // The namespace prefixes are declared on the root, so child markup that uses them,
            // such as atom:link, can be parsed.
            rootNode.SetAttribute("version", "2.0");
            rootNode.SetAttribute("xmlns:content", "http://purl.org/rss/1.0/modules/content/");
            rootNode.SetAttribute("xmlns:wfw", "http://wellformedweb.org/CommentAPI/");
            rootNode.SetAttribute("xmlns:dc", "http://purl.org/dc/elements/1.1/");
            rootNode.SetAttribute("xmlns:atom", "http://www.w3.org/2005/Atom");
            rootNode.SetAttribute("xmlns:sy", "http://purl.org/rss/1.0/modules/syndication/");
            rootNode.SetAttribute("xmlns:slash", "http://purl.org/rss/1.0/modules/slash/");
            doc.AppendChild(rootNode);

            //Top Node
            XmlElement topNode = doc.CreateElement("channel");
            rootNode.AppendChild(topNode);

            // The self link is given as raw markup, with = and & in its query string written as
            // character references; listingid is added only when a listing was requested.
            string channelLink = "<atom:link href=\"" + templateUrl + "/rss.aspx?websiteid&#x3D;" + websiteID.ToString() + "\" rel=\"self\" type=\"application/rss+xml\" />";
            if (listingID != -1)
            {
                channelLink = "<atom:link href=\"" + templateUrl + "/rss.aspx?websiteid&#x3D;" + websiteID.ToString() + "&#38;listingid&#x3D;" + listingID.ToString() + "\" rel=\"self\" type=\"application/rss+xml\" />";
            }

            // The channel is attached under the root before this assignment, so the atom prefix is
            // inside the element that declares it; setting InnerXml also replaces the channel's
            // content, so it must happen before the title, link, description and language children
            // are appended.
            topNode.InnerXml = channelLink;

            XmlElement titleNode = doc.CreateElement("title");
            // The channel title is fixed text.
            titleNode.InnerXml = "Article Listing";
            topNode.AppendChild(titleNode);

            XmlElement linkNode = doc.CreateElement("link");
            linkNode.InnerXml = templateUrl;
            topNode.AppendChild(linkNode);

            XmlElement descriptionNode = doc.CreateElement("description");
            descriptionNode.InnerXml = sitename + " Articles";
            topNode.AppendChild(descriptionNode);

            XmlElement languageNode = doc.CreateElement("language");
            languageNode.InnerXml = "en";
            topNode.AppendChild(languageNode);




            // itme nodes
            if (articleListings.Count > 0)
            {
                // One item per article, in the newest-first order set above.
                for (int i = 0; i < articleListings.Count; i++)
                {
                    XmlElement itemNode = doc.CreateElement("item");
                    topNode.AppendChild(itemNode);

                    //title
                    XmlElement itemTitle = doc.CreateElement("title");
                    // HtmlEncode keeps characters such as < and & in the headline from being
                    // parsed as markup by InnerXml.
                    itemTitle.InnerXml = HttpUtility.HtmlEncode(articleListings[i].link_headline);
                    itemNode.AppendChild(itemTitle);

                    // The slug comes from CleanUpFriendlyURL, using the stored friendly URL and
                    // the headline.
                    string friendlyURL = helper.CleanUpFriendlyURL(articleListings[i].friendly_url, articleListings[i].link_headline);

                    //guid
                    itemTitle = doc.CreateElement("guid");
                    itemTitle.SetAttribute("isPermaLink", "false");
                    // guid and link carry the same address: the site URL, /editorial/, the slug,
                    // then the article ID; isPermaLink is false, so readers treat the guid only as
                    // an identifier.
                    itemTitle.InnerXml = templateUrl + "/editorial/" + friendlyURL + "/" + articleListings[i].id;
                    itemNode.AppendChild(itemTitle);

                    //link
                    itemTitle = doc.CreateElement("link");
                    itemTitle.InnerXml = templateUrl + "/editorial/" + friendlyURL + "/" + articleListings[i].id;
                    itemNode.AppendChild(itemTitle);

                    //description

                    string desc = articleListings[i].teaser;
                    if (articleListings[i].teaser.Equals(articleListings[i].story)) desc = articleListings[i].story;
                    string heroImageURL = articleListings[i].hero_image_url;
                    // Protocol-relative image URLs, which start with //, get an https: prefix.
                    if (heroImageURL != null && heroImageURL.StartsWith("//"))
                    {
                        heroImageURL = "https:" + heroImageURL;
                    }
                    // The image tag and the text are wrapped in a CDATA section, so the HTML stays
                    // as text inside the description element.
                    string d = string.Format("<![CDATA[ <img src=\"{0}\" align=\"left\" />{1} ]]>", heroImageURL, desc.Replace("&", "&amp;"));
                    itemTitle = doc.CreateElement("description");
                    itemTitle.InnerXml = d;
                    itemNode.AppendChild(itemTitle);


                    //pubdate
                    itemTitle = doc.CreateElement("pubDate");
                    // The "r" format gives the RFC 1123 date form that RSS uses for pubDate.
                    itemTitle.InnerXml = articleListings[i].modifydate.ToString("r");
                    itemNode.AppendChild(itemTitle);



                }
            }



            // The XML code.
            string xml = doc.OuterXml;
            // This follows the declaration written in Page_PreRender.
            Response.Write(xml);

        }
    }
}
