/*
 * Builds the list of topics, each carrying its matched articles, that a repeater renders as one
 * section per topic. The host sets actList, asctList, asctTopicList and listingPage before load.
 * OnLoad walks every combination of content type, sub-content type and topic, asks
 * ArticleListingService for that combination's articles, and keeps only the topics that got at
 * least one. The kept topics are the same objects from asctTopicList, changed in place to hold
 * their articles and a listing URL. Binding the repeater then fires ItemDataBound once per kept
 * topic, which hands that topic's articles to a nested ArticleListingControl.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using SyroVia.Web;
using Elsavel;
using Elsavel.Data;

namespace SyroVia.Controls
{
    public partial class ArticleListingAllSubCategoryTopics : BaseUserControl
    {
        public int sectionCount = 0;
        public BasePage thisPage;
        /// <summary>
        /// Topics to try for each sub-content type. Those that receive articles have
        /// article_listing and URL overwritten during OnLoad.
        /// </summary>
        public List<ArticleSubContentTypeTopic> asctTopicList { get; set; }
        public List<ArticleSubContentType> asctList { get; set; }  // A 'list' of zero or 1 
        public List<ArticleSubContentTypeTopic> asctTopicListWithArticles { get; set; }
        public List<ArticleContentType> actList { get; set; }  // A 'list' of zero or 1 
        public ArticleContentType act { get; set; }
        public int listingPageId { get; set; }
        /// <summary>
        /// Must be set by the host whenever topics exist, because OnLoad reads its id for every
        /// query and ItemDataBound passes it to each nested control.
        /// </summary>
        public ListingPage listingPage { get; set; }
        public int websiteId { get; set; }
        public int start { get; set; }

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);

                thisPage = BasePage;

                // Marks the response publicly cacheable for 80 minutes (60 * 80 = 4800 seconds).
                // SetValidUntilExpires makes the server output cache ignore client requests to
                // revalidate before then.
                Response.Cache.SetExpires(DateTime.Now.AddSeconds(60 * 80));
                Response.Cache.SetCacheability(HttpCacheability.Public);
                Response.Cache.SetValidUntilExpires(true);

                var services = new ArticleListingService();

                // Starts empty, and only topics that end up with articles are added.
                asctTopicListWithArticles = new List<ArticleSubContentTypeTopic>();

                // When actList has no items the repeater is never bound below, so the control
                // renders no topic sections.
                if (actList.Safe().Any())
                {
                    foreach (ArticleContentType thisAct in actList)
                    {
                        // The above structure (multiple loop thru) was setup for future use... 
                        // Eg. 1 SCT, with another from a different content type that cross references 1st SCT's topic
                        if (asctList.Safe().Any())
                        {
                            foreach (ArticleSubContentType thisAsct in asctList)
                            {
                                if (asctTopicList.Safe().Any())
                                {
                                    foreach (ArticleSubContentTypeTopic thisAsctTopic in asctTopicList)
                                    {
                                        var articleListing = new List<ArticleListing>();
                                        articleListing = services.GetBySingleCT_SCTAndRelatedCT_SCT_And_Topic(listingPage.id, thisAct.id, thisAsct.id, thisAsctTopic.id, 6, 1, 0); //takes articles and divides them through the various topics of each ASCT based on match
                                        string thisLP_URL = "";
                                        // A topic with a listing page links to
                                        // /listing/{friendly}/{id}, so a cleaned friendly URL
                                        // quick-dinners with page id 42 gives
                                        // /listing/quick-dinners/42. Without a listing page the
                                        // link is an in-page fragment naming the headline followed
                                        // by lp NOTSET.
                                        if (thisAsctTopic.listing_page != null)
                                        {
                                            Elsavel.Helper thisHelper = new Elsavel.Helper();
                                            string ThisLpFriendlyURL = thisHelper.CleanUpFriendlyURL(thisAsctTopic.listing_page.friendly_url, thisAsctTopic.listing_page.display_name_headline);
                                            thisLP_URL = "/listing/" + ThisLpFriendlyURL + "/" + thisAsctTopic.listing_page.id.ToString();
                                        }
                                        else
                                        {
                                            thisLP_URL = "#" + thisAsctTopic.display_name_headline + " lp NOTSET";
                                        }
                                        // Topics whose query returns no articles are left out, so
                                        // the repeater shows only populated topics.
                                        if (articleListing.Safe().Any())
                                        {
                                            if (articleListing.Count > 0)
                                            {
                                                thisAsctTopic.article_listing = new List<ArticleListing>();
                                                thisAsctTopic.article_listing = articleListing;
                                                thisAsctTopic.URL = thisLP_URL;

                                                // a list of articles with Asct topics, which will be read across one repeater to show the content:
                                                asctTopicListWithArticles.Add(thisAsctTopic);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Bind data to first repeater with asct ssoc topics. 
                    ArticleListingAllSubcategoriesTopicsRepeater.DataSource = asctTopicListWithArticles;
                    ArticleListingAllSubcategoriesTopicsRepeater.DataBind();
                }
            }
            catch(Exception ex)
            {
                log.Exception(ex, ex.Message);
                // Logs the failure and then rethrows, so the page still receives the error.
                throw ex;
            }
        }

        /// <summary>
        /// Runs once per repeater item during the DataBind in OnLoad. The item template must
        /// contain an ArticleListingControl with ID ArticleListing2, because the cast result is
        /// used without a null check.
        /// </summary>
        protected void ArticleListingAllSubcategoriesTopicsRepeater_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            Elsavel.Data.ArticleSubContentTypeTopic thisAsctTopic = (Elsavel.Data.ArticleSubContentTypeTopic)e.Item.DataItem;

            if ((thisAsctTopic.article_listing.Safe().Any()))
            {
                if (thisAsctTopic.article_listing.Count > 0)
                {
                    var _ArticleListingControl = ((ArticleListingControl)e.Item.FindControl("ArticleListing2"));
                    _ArticleListingControl.ArticleListingData = thisAsctTopic.article_listing;
                    _ArticleListingControl.thisListingPage = listingPage;
                    _ArticleListingControl.PolarStyle = "";
                    // Passes the zero-based item position, so the first topic section gets 0, the
                    // second 1, and so on.
                    _ArticleListingControl.SubContentCount = e.Item.ItemIndex; 
                }
            }
            
        }

    }
}
