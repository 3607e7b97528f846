/*
 * Serves one page of article listings for a website, chosen by the query string, and binds them to
 * a repeater. OnLoad reads websiteid, listing-id, take, page and start. It gets the website record
 * and the article list from the shared cache, calls the web controllers and services on a miss,
 * and then binds ArticleListingRepeater. ArticlesRepeater_ItemDataBound runs once per bound row
 * and fills that row's literals from the article and from the website's content types, so website
 * must be loaded before binding.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;
using Elsavel;
using Elsavel.Data;

namespace SyroVia
{
    public class EditorialAjax : System.Web.UI.Page
    {
        protected string PageTitle;
        protected string subnavStr;
        protected string tertnavStr;
        protected string subnavLink;
        protected string ternavLink;
        protected string subnavText;
        protected int listingID;
        protected string strSearchText;
        public string extra_content_css;
        /// <summary>
        /// Static, so this value is shared by every request and every instance of the page rather
        /// than kept per request.
        /// </summary>
        protected static string strSavedSearch = "";
        protected static string ads = "";
        protected static int intSavedPage = 0;
        protected string tertnav;
        protected string tertnav_mobile;
        protected int start;
        protected int take;
        protected int page;
        protected int listingTotalRows;
        public int newTake;
        public int newPage;
        public List<Elsavel.Data.ArticleListing> ArticleListingData { get; set; }
        public Elsavel.Data.ListingPage listingPage = new Elsavel.Data.ListingPage();

        /// <summary>
        /// Data is fetched only on the first request; on a postback nothing is loaded and
        /// ArticleListingData keeps whatever value it already has.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Convert.ToInt32 gives 0 when websiteid is missing and throws on non-numeric text;
            // the other parameters go through ToInt, with 0, 12, 1 and 0 passed as the defaults.
            websiteID = System.Convert.ToInt32(Request.QueryString["websiteid"]);
            listingID = Request.QueryString["listing-id"].ToInt(0);
            take = Request.QueryString["take"].ToInt(12);
            page = Request.QueryString["page"].ToInt(1);
            start = Request.QueryString["start"].ToInt(0);

            // Base key only; the request parameters are appended below so each distinct page
            // request gets its own cache entry.
            string cacheKey = "EditorialSeeMore";
            
            cache = new Elsavel.AspNetCache();

            if (!IsPostBack)
            {
                // Load needed Data 
                string websiteCacheKey = "api/website/full/" + websiteID;

                // Create Website / site payout
                website = (Elsavel.Data.Website)cache.Get(websiteCacheKey);
                // On a miss the full website is fetched, and the first result is kept for 14000
                // seconds under the key above.
                if (website == null)
                {
                    SyroVia.Web.WebsiteController WC = new Web.WebsiteController();
                    website = WC.GetFull(websiteID)[0];
                    cache.Set(websiteCacheKey, website, DateTime.UtcNow.AddSeconds(14000));
                }

                // Example: listing 5, page 2, website 3, start 0 and take 12 give
                // EditorialSeeMore5_2_3_0_12; the prefix and the listing ID are joined with no
                // separator.
                cacheKey = cacheKey + listingID.ToString() + "_" + page.ToString() + "_" + websiteID.ToString() + "_" + start.ToString() + "_" + take.ToString() ;

                // Create Article List Hub from repeater
                ArticleListingData = (List<Elsavel.Data.ArticleListing>)cache.Get(cacheKey);

                // An empty cached list counts as a miss, and only non-empty results are stored, so
                // an empty result is fetched again on every request.
                if (ArticleListingData == null || ArticleListingData.Count == 0)
                {
                    // A listing ID of 0 means no listing was named, so the website's latest
                    // articles are taken by take and page instead.
                    if (listingID == 0)
                    {
                        SyroVia.Web.ArticleListingService ArtServ = new Web.ArticleListingService();
                        List<Elsavel.Data.ArticleListing> _data = ArtServ.GetByWebiteLatest(websiteID, take, page, 0, 0);
                        if (_data.Safe().Any())
                        {
                            ArticleListingData = _data;
                            cache.Set(cacheKey, ArticleListingData, DateTime.UtcNow.AddSeconds(14400));
                        }
                    }
                    else
                    {
                        SyroVia.Web.ListingPageController lp = new Web.ListingPageController();
                        listingPage = lp.GetArticleListingByListingIDSTartTake(listingID, page, take, start);
                        
                        if (listingPage != null)
                        {
                            // Rows come only from listings of type ContentType or
                            // ContentTypeAndSubContentType that hold at least one article; any
                            // other listing leaves ArticleListingData as the cache returned it.
                            if ((listingPage.listing_type == "ContentType" || listingPage.listing_type == "ContentTypeAndSubContentType") && listingPage.listing_set.article_listing.Safe().Any())
                            {
                                ArticleListingData = listingPage.listing_set.article_listing;
                                cache.Set(cacheKey, ArticleListingData, DateTime.UtcNow.AddSeconds(14400));
                            }
                        }
                    }
                }
            }

            try{
                // Bind Article List Hub Repeater
                if (ArticleListingData.Safe().Any())
                {
                    this.ArticleListingRepeater.DataSource = ArticleListingData;
                    this.ArticleListingRepeater.DataBind();
                    this.ArticleListingRepeater.Visible = true;
                }
                else
                {
                    this.ArticleListingRepeater.Visible = false;
                }

            }
            catch (Exception ex)
            {

                throw ex;
            }
        }

        protected void ArticlesRepeater_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            Elsavel.Data.ArticleListing ritem = (Elsavel.Data.ArticleListing)e.Item.DataItem;
            // Rows are numbered across pages: with page 2, take 12 and ItemIndex 0, index is 2 *
            // 12 + 0 + 1 = 25, which is compared with the total row count carried on each article.
            Int32 offset = page * take;
            Int32 index = offset + e.Item.ItemIndex + 1;

            Boolean lastLink = false;
            //check for end of stream
            if(index == ritem.total_row_count) 
            {
                lastLink = true;
            }

            // The row whose index equals that total gets an id of endrequest, which marks the end
            // of the stream.
            if (lastLink)
            {
                ((Literal)e.Item.FindControl("endrequest")).Text = " id=\"endrequest\"";
            }

            // Link and headline
            ((Literal)e.Item.FindControl("LinkHeadline")).Text = ritem.link_headline.ToNonSpecialCharacters();
            
            // is it a sponsored item (by sponsor ID.. Id text never shows up by sponsor name)
            if (ritem.sponsor_id > 0)
            {
                // Plug puts the sponsor name in {0} and this label in {1}; when hide_sponsor_text
                // is 1 the label is replaced by an empty string and only the name shows.
                String sponsoredByText = "Sponsored By";
                ((Literal)e.Item.FindControl("SponsorTeaserText")).Text = "<div class='is-sponsored'>{1}<br /><strong>{0}</strong></div>".Plug(ritem.sponsor_name, ((ritem.hide_sponsor_text == 1) ? "" : sponsoredByText));
            }

            // Isita Video Article (by Video ID, other properties could be null for an article type for a Video article type)
            if (ritem.video_id > 0)
            {
                ((Literal)e.Item.FindControl("isVideo")).Text = " video";
            }


            // The tag link is written only when the website has content types and the article's
            // type ID matches one that has a listing page; otherwise the literal stays unset.
            if (this.website.article_content_types.Safe().Any())
            {
                Elsavel.Helper hh = new Helper();

                // Setup Article Content Type
                if (ritem.article_content_type > 0)
                {
                    Elsavel.Data.ArticleContentType ArticleContentType = this.website.article_content_types.Find(r => r.id == ritem.article_content_type);
                    if (ArticleContentType != null && ArticleContentType.listing_page != null)
                    {
                        String ContentTypeLink = hh.GenerateListingFriendlyURL(ArticleContentType.listing_page);
                        ((Literal)e.Item.FindControl("ContentTypeLink")).Text = "<a href='{0}' class='tag btn'>{1}</a>".Plug(ContentTypeLink, ArticleContentType.page_title);
                    }
                }
            }
        }

        /// <summary>
        /// Both static helpers create a new Helper on each call and return its result unchanged.
        /// </summary>
        protected static string FormatEditorialLink(Elsavel.Data.ArticleListing a)
        {
            Helper hh = new Helper();
            return hh.GenerateEditorialFriendlyURL(a);
        }

        protected static string FormatByline(Elsavel.Data.ArticleListing a)
        {
            Helper hh = new Helper();
            return hh.SetUpBylineAndPostedDate(a);
        }

        public Elsavel.Data.Promo promo { get; set; }
        public Elsavel.Data.Menu subNav { get; set; }

        public string WebsiteType { get; set; }
        public Elsavel.Data.Website website { get; set; }

        public int websiteID;

        public Elsavel.ICache cache;
        protected System.Web.UI.WebControls.Repeater ArticleListingRepeater;
        
    }
}
