/*
 * Renders one page of a website's popular articles as HTML grid items into the PopularArticlesHTML
 * literal, but only on the first load. The website record and its magazine homepage are read from
 * the cache by website id and homepage id; on a miss they are fetched from their controllers and
 * cached for 14000 seconds. The query values take and page select a slice of the cached popular
 * list, or of the homepage's trending articles when that cache entry is missing. Each article
 * becomes a block with a thumbnail, teaser, byline and a category link built from the site's
 * content type listing pages. After rendering, newPage and newTake are set for the next request;
 * any exception is caught and discarded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Elsavel;
using Elsavel.Data;
using SyroVia.Web;


namespace SyroVia
{
    public partial class PopularSeeMore : System.Web.UI.Page
    {
        /// <summary>
        /// Number of articles per request, read from the "take" query value.
        /// </summary>
        public int take;
        /// <summary>
        /// One-based page number from the "page" query value; it is incremented after rendering.
        /// </summary>
        public int page;
        public int websiteID;
        /// <summary>
        /// Carry the take and page for the following request; they are set only when a non-empty
        /// slice was rendered.
        /// </summary>
        public int newTake;
        public int newPage;
        public ICache cache;

        /// <summary>
        /// Holds the current slice, but only when it has at least one article; left null otherwise,
        /// which skips all rendering below.
        /// </summary>
        public List<Elsavel.Data.ArticleListing> PopularArticleListing { get; set; }
        public Elsavel.Data.MagazineHomePage MagazineHomePage { get; set; }
        public string openTag { get; set; }
        public string closedTag { get; set; }
        public string WebsiteType { get; set; }
        protected int listingID { get; set; }
        public ListingPage listingPage { get; set; }
        public string ListingTitle { get; set; }
        public string extra_content_css { get; set; }
        protected int filterSubGenre { get; set; }
        protected string filterLetter { get; set; }
        protected List<string> adLabels { get; set; }
        public Elsavel.Data.Website website { get; set; }

        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);
            try
            {
                cache = new AspNetCache();
                if (!IsPostBack)
                {
                    // Convert.ToInt32 turns a missing query value into 0, and a non-numeric one
                    // throws FormatException, which the outer catch swallows.
                    websiteID = Convert.ToInt32(Request.QueryString["websiteid"]);

                    #region get website
                    string websiteKey = string.Format("api/website/full/{0}", websiteID);
                    Elsavel.Data.Website w = (Elsavel.Data.Website)cache.Get(websiteKey);
                    if (w == null)
                    {
                        WebsiteController web_controller = new WebsiteController();
                        // Only the first element of the result is used; indexing an empty result
                        // throws and ends the load in the catch.
                        w = web_controller.GetFull(websiteID)[0];
                        // The website entry expires 14000 seconds after being stored, a little
                        // under four hours.
                        cache.Set(websiteKey, w, DateTime.UtcNow.AddSeconds(14000));
                    }
                    #endregion

                    string html = "";
                   
                    take = Convert.ToInt32(Request.QueryString["take"]);
                    page = Convert.ToInt32(Request.QueryString["page"]);
                    // Start index of the slice: with take 10, page 1 starts at 0 and page 3 at 20;
                    // page 0 gives -10, and LINQ Skip treats a negative count as zero.
                    int ii = (page - 1) * take;
                    // Page 2 starts at index take, the same as the formula above. With take 10,
                    // page 2 starts at 10 and ends before 20.
                    if (page == 2) ii = take;
                    // i is the running absolute position, advanced once per rendered article to
                    // find the list's final item.
                    int i = ii;
                    int end = ii + take;


                    #region get homepage
                    string cacheKeyMagazineHomePage = string.Format("api/homepage/full/{0}", w.magazine_homepage.id);
                    List<ArticleListing> r = new List<ArticleListing>();
                    MagazineHomePageController md = new MagazineHomePageController();

                    MagazineHomePage = (Elsavel.Data.MagazineHomePage)cache.Get(cacheKeyMagazineHomePage);
                    if (MagazineHomePage == null)
                    {
                        // The homepage gives the trending list and its length for the end marker.
                        MagazineHomePage = md.GetFull(w.magazine_homepage.id, websiteID, 1, 1);
                        cache.Set(cacheKeyMagazineHomePage, MagazineHomePage, DateTime.UtcNow.AddSeconds(14000));
                    }
                    #endregion

                    #region get popular full list from cache

          
                    string keypopulararticle = string.Format("api/populararticles/full/{0}", websiteID);

                    // On a miss the list is the homepage's trending articles, whose length the end
                    // marker counts.
                    List<Elsavel.Data.ArticleListing> popular = (List<Elsavel.Data.ArticleListing>)cache.Get(keypopulararticle);
                    if (popular == null) popular = MagazineHomePage.Trending_Articles;

                    // Example: with take 10 and page 3, items 20 through 29 are taken; a start
                    // past the end of the list gives an empty slice, and take 0 always gives an
                    // empty slice.
                    r = popular.Skip(i).Take(take).ToList();

                    #endregion


                  

                    #region build string


                    // An empty slice leaves PopularArticleListing null, so the literal is not
                    // written and newPage is not set.
                    if (r != null)
                    {
                        if (r.Count > 0)
                        {
                            PopularArticleListing = r;
                        }
                    }

                    // total counts the homepage's trending list, even when the slice came from the
                    // cached popular list.
                    int total = MagazineHomePage.Trending_Articles.Count;

                    if (PopularArticleListing != null)
                    {
                        if (PopularArticleListing.Count > 0)
                        {
                            int count = 0;
                            string lastClass = "";
                            Helper hp = new Helper();
                            string friendurl = "";
                            string videoclass = "";
                            string thumb = "";
                            string truncated = "";
                            string more = "";
                            string byline = "";
                            foreach (ArticleListing a in PopularArticleListing)
                            {
                                count++;
                                i++;
                                // i is incremented before the comparison, so it holds the
                                // one-based position: with 25 trending items, take 10 and page 3,
                                // i runs 21 to 25 and the fifth item gets id='endrequest'; once
                                // set, lastClass stays set for the rest of the loop.
                                if (i == total)
                                {
                                    lastClass = "id='endrequest'";

                                }


                                friendurl = hp.GenerateEditorialFriendlyURL(a);
                                videoclass = "";
                                if (a.video_id > 0)
                                { videoclass = " video"; }

                                #region new

                                // The thumbnail is the large thumbnail when that is non-null and
                                // non-empty, and the hero image otherwise.
                                if (a.large_thumbnail_image_url != null)
                                {
                                    if (a.large_thumbnail_image_url.Length == 0)
                                    {
                                        thumb = a.hero_image_url;
                                    }
                                    else
                                    {
                                        thumb = a.large_thumbnail_image_url;
                                    }
                                }
                                else
                                {
                                    thumb = a.hero_image_url;
                                }
                                // Teasers shorter than 95 characters are wrapped in a paragraph;
                                // longer ones are cut back to the last space within the first 95
                                // characters, so a space at position 90 keeps 90 characters plus
                                // "...".
                                if (a.teaser.Length < 95)
                                {
                                    truncated = "<p>{0}</p>".Plug(a.teaser);
                                }
                                else
                                {
                                    truncated = a.teaser.Substring(0, 95);
                                    // A 95-character cut with no space in it is kept whole before
                                    // "..." is added.
                                    string clean_truncated = truncated.Substring(0, truncated.LastIndexOf(" ") >= 0 ? truncated.LastIndexOf(" ") : truncated.Length) + "...";
                                    truncated = clean_truncated;
                                }
                                byline = hp.SetUpBylineAndPostedDate(a);
                                bool content_is_set = false;
                                bool subcontent_is_set = false;
                                // The sub content type's listing page is tried first, and only
                                // when the article also has a content type; the content type's
                                // page is looked up only when lp.id is still 0 afterwards.
                                ListingPage lp = new ListingPage();

                                if (a.article_sub_content_type > 0)
                                {
                                    if (w.article_sub_content_types.Safe().Any())
                                    {
                                        if (a.article_content_type > 0)
                                        {
                                            // Find returns the first entry with a matching id, or
                                            // null when there is none, in which case lp is left
                                            // unchanged.
                                            var listing = w.article_sub_content_types.Find(x => x.id == a.article_sub_content_type);
                                            if (listing != null)
                                            {
                                                if (listing.listing_page != null)
                                                {
                                                    lp = listing.listing_page;
                                                    subcontent_is_set = true;
                                                }
                                            }
                                        }
                                    }
                                }

                                if (lp.id == 0)
                                {
                                    if (w.article_content_types.Safe().Any())
                                    {
                                        if (a.article_content_type > 0)
                                        {
                                            var listing = w.article_content_types.Find(x => x.id == a.article_content_type);
                                            if (listing != null)
                                            {
                                                if (listing.listing_page != null)
                                                {
                                                    lp = listing.listing_page;
                                                    content_is_set = true;
                                                }
                                            }
                                        }
                                    }
                                }

                                // skip is fixed at 0, so the category link is built for every
                                // article.
                                int skip = 0;

                                if (skip == 0)
                                {
                                    string urL = hp.GenerateListingFriendlyURL(lp);

                                    string catlink = @"<a href='{0}' class='tag btn'>{1}</a>";
                                    // When neither lookup found a listing page, the link is built
                                    // from the fresh ListingPage instance.
                                    more = catlink.Plug(urL, lp.link_headline);
                                }




                                // Placeholders: {0} article URL, {1} video class, {2} lazy-loaded
                                // thumbnail, {3} teaser used both as alt text and as link text,
                                // {4} headline, {5} byline, {6} category link, {7} end marker
                                // attribute; html grows by concatenation for each article.
                                html += StringExtensions.Plug(
                                        @"<div class='grid-item' {7}>
                                <!-- uses the small thumbnail image field -->
                                <div class='content'>
                    
                                <a href='{0}'
                                    onclick='_gaq.push(['_trackEvent', 'article-listing-click', '', this.href]);'
                                    class='article-link {1}'>
                                    <img class='lazy feat-img-sm' 
                                    data-src='{2}' 
                                    alt='{3}' />
                                </a>
                                    {6}
                                    <h3><a href='{0}'
                                    onclick='_gaq.push(['_trackEvent', 'article-listing-click', '', this.href]);'>{4}
                                    </a></h3>
                                    <a href='{0}'
                                    onclick='_gaq.push(['_trackEvent', 'article-listing-click', '', this.href]);'>
                                    <p>{5}</p>
                                        {3}
                                    </a>
                                </div><!-- .content -->
                            </div><!-- .grid-item -->"
                                                                  , friendurl
                                                                  , videoclass
                                                                  , thumb
                                                                  , truncated
                                                                  , a.link_headline.ToNonSpecialCharacters()
                                                                  , byline
                                                                  , more
                                                                  , lastClass);



                                #endregion new

                            }
                        }

                        PopularArticlesHTML.Text = html;
                        // The chained assignment also increments page itself, so page 3 gives
                        // newPage 4.
                        newPage = page += 1;
                        newTake = take;
                    }
                    #endregion
                }

            }
            catch (Exception)
            {


            }
        }
    }
}
