/*
 * Builds one portal home page for a content id by loading the page record and then filling each
 * section from its own lookup: ad tags, a menu, promo groups, article listings, video lists,
 * videos of the day for each weekday and ticker articles for each weekday. Each lookup goes
 * through a service or the shared db object. Most sections are copied onto the page only when the
 * lookup returns something usable, so an empty result leaves that property as the page already
 * held it. One try block wraps the whole sequence, so the first failing lookup stops the rest, and
 * the page built so far is returned marked as failed instead of raising an error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Http;
using Elsavel;
using Elsavel.Data;

namespace SyroVia.Web
{
    /// <summary>
    /// The services used by this controller are created inside the method on every call, so no
    /// lookup result is kept between requests.
    /// </summary>
    public class PortalHomePageController : BaseController
    {
        /// <summary>
        /// Never throws to the caller: any failure is logged and reported through cms_name and
        /// cms_description on the returned page.
        /// </summary>
        public PortalHomePage GetFull(int id, int website_id, int page, int take)
        {
            // GetById overwrites this empty object at once. It only matters if GetById itself
            // throws, because the catch block then marks and returns this object.
            PortalHomePage portalHomePage = new PortalHomePage();

            try
            {
                var portalHomePageService = new PortalHomePageService();

                //Get PortalHomePage Content
                portalHomePage = portalHomePageService.GetById(id);
                // A missing record is turned into an exception so that the catch block builds the
                // standard failed response. The fresh object is assigned first so the catch block
                // has a page to mark.
                if (portalHomePage == null)
                {
                    portalHomePage = new PortalHomePage();
                    throw new Exception("Content was not returned.");
                }

                //Get ad_tag_list for ad tags for the content
                AdTagDisplayService adTagDisplayService = new AdTagDisplayService();
                // Both ad tag lists are keyed by the requested id. A null list leaves the page's
                // own ad_tag_list or videoad_tag_list value untouched.
                List<AdTagsDisplay> ad_tag_list = adTagDisplayService.GetAdTagsRelatedToContent(id);
                if (ad_tag_list != null)
                {
                    portalHomePage.ad_tag_list = ad_tag_list;
                }

                AdTagVideoService adTagVideoService = new AdTagVideoService();
                List<AdTagsVideo> videoad_tag_list = adTagVideoService.GetAdTagsRelatedToContent(id);
                if (videoad_tag_list != null)
                {
                    portalHomePage.videoad_tag_list = videoad_tag_list;
                }

                var menuService = new MenuService();

                //Get More Menu
                menuService = new MenuService();
                // Only the first menu in the returned sequence is used. When the sequence is
                // empty, FirstOrDefault gives null and More_Menu keeps its earlier value.
                var moreReletedMenu = menuService.GetMenuAndChildrenRelatedToContent(id, 18);
                var moreMenu = moreReletedMenu.FirstOrDefault();
                if (moreMenu != null)
                {
                    portalHomePage.More_Menu = moreMenu;
                }

                //Get Subscribe Promos 
                List<Promo> subscribe_promo_list = db.GetRelated(Promo.Category, id, 15).ToPromos();
                // Promo groups come from the generic related-content lookup with Promo.Category,
                // the page id and a group number, here 15. An empty list is treated like null, so
                // the property keeps its default. This same group is read again through the cached
                // lookup further down, and that read can replace this value.
                if (subscribe_promo_list != null && subscribe_promo_list.Count > 0)
                {
                    portalHomePage.Subscribe_Promos = subscribe_promo_list;
                }


                //Get War Mode Promo 
                Promo warmode_promo_list = db.GetRelated(Promo.Category, id, 2).ToPromo();
                // ToPromo turns the group 2 rows into a single promo rather than a list, so only
                // one war mode promo is carried on the page.
                if (warmode_promo_list != null)
                {
                    portalHomePage.WarMode_Promo = warmode_promo_list;
                }

                //Get Podcast Promos
                List<Promo> podcast_promo_list = db.GetRelated(Promo.Category, id, 14).ToPromos();
                // Podcast promos come from group 14 and are set only when at least one promo is
                // returned.
                if (podcast_promo_list.Count > 0)
                {
                    portalHomePage.Podcast_Promos = podcast_promo_list;
                }

                //Get Popular Shows Promos
                List<Promo> popular_shows_promo_list = db.GetRelated(Promo.Category, id, 5).ToPromos();
                if (popular_shows_promo_list != null && popular_shows_promo_list.Count > 0)
                {
                    portalHomePage.Popular_Shows_Promos = popular_shows_promo_list;
                }

                //Get Top Articles
                ArticleListingService articleListingService = new ArticleListingService();
                // Article sections use ArticleListingService with Articles.Category, a group
                // number, the loaded page's listing_order and a maximum count, here 10. Top and
                // latest articles are assigned without a null or empty check, so whatever the
                // service returns replaces the page's value.
                List<ArticleListing> topArticlesList = new List<ArticleListing>();
                topArticlesList = articleListingService.GetByPageRelatedByRelatedSubContent(id, Articles.Category, 3, portalHomePage.listing_order,10);
                portalHomePage.Top_Articles = topArticlesList;


                //Get Latest Articles
                List<ArticleListing> latestArticlesList = new List<ArticleListing>();
                // Latest articles come from group 4 and are capped at 12. Like the top articles,
                // they are assigned directly.
                latestArticlesList = articleListingService.GetByPageRelatedByRelatedSubContent(id, Articles.Category, 4, portalHomePage.listing_order,12);
                portalHomePage.Latest_Articles = latestArticlesList;


                //Get Recommended Articles
                List<ArticleListing> recomended_articles_list = articleListingService.GetByPageRelatedByRelatedSubContent(id, Articles.Category, 12, portalHomePage.listing_order, 30);
                // Recommended articles ask for up to 30 items from group 12. Shuffle is called on
                // the list the page now holds, so its effect shows in the response.
                if (recomended_articles_list != null && recomended_articles_list.Count > 0)
                {
                    portalHomePage.Recommended_Articles = recomended_articles_list;
                    portalHomePage.Recommended_Articles.Shuffle();
                }

                //Get Trending Hunting Articles
                List<ArticleListing> trending_hunting_articles_list = articleListingService.GetByPageRelatedByRelatedSubContent(id, Articles.Category, 6, portalHomePage.listing_order, 30);
                // The five trending blocks differ only in group number (6 through 10) and target
                // property. Each asks for up to 30 articles and is set and shuffled only when it
                // returns at least one.
                if (trending_hunting_articles_list != null && trending_hunting_articles_list.Count > 0)
                {
                    portalHomePage.Trending_Hunting_Articles = trending_hunting_articles_list;
                    portalHomePage.Trending_Hunting_Articles.Shuffle();
                }

                //Get Trending Fishing Articles
                List<ArticleListing> trending_fishing_articles_list = articleListingService.GetByPageRelatedByRelatedSubContent(id, Articles.Category, 7, portalHomePage.listing_order, 30);
                if (trending_fishing_articles_list != null && trending_fishing_articles_list.Count > 0)
                {
                    portalHomePage.Trending_Fishing_Articles = trending_fishing_articles_list;
                    portalHomePage.Trending_Fishing_Articles.Shuffle();
                }

                //Get Trending Shooting Articles
                List<ArticleListing> trending_shooting_articles_list = articleListingService.GetByPageRelatedByRelatedSubContent(id, Articles.Category, 8, portalHomePage.listing_order, 30);
                if (trending_shooting_articles_list != null && trending_shooting_articles_list.Count > 0)
                {
                    portalHomePage.Trending_Shooting_Articles = trending_shooting_articles_list;
                    portalHomePage.Trending_Shooting_Articles.Shuffle();
                }

                //Get Trending Adventure Articles
                List<ArticleListing> trending_adventure_articles_list = articleListingService.GetByPageRelatedByRelatedSubContent(id, Articles.Category, 9, portalHomePage.listing_order, 30);
                if (trending_adventure_articles_list != null && trending_adventure_articles_list.Count > 0)
                {
                    portalHomePage.Trending_Adventure_Articles = trending_adventure_articles_list;
                    portalHomePage.Trending_Adventure_Articles.Shuffle();
                }

                //Get Trending Conservation Articles
                List<ArticleListing> trending_conservation_articles_list = articleListingService.GetByPageRelatedByRelatedSubContent(id, Articles.Category, 10, portalHomePage.listing_order, 30);
                if (trending_conservation_articles_list != null && trending_conservation_articles_list.Count > 0)
                {
                    portalHomePage.Trending_Conservation_Articles = trending_conservation_articles_list;
                    portalHomePage.Trending_Conservation_Articles.Shuffle();
                }


                //Get Recommended Videos 
                VideoService videoService = new VideoService();
                // The video and cached lookups below are keyed by portalHomePage.id, the id stored
                // on the loaded record, rather than by the id argument.
                List<Video> recommended_videos_list = videoService.GetRelatedContent(Video.Category, portalHomePage.id, 13);
                if (recommended_videos_list != null && recommended_videos_list.Count > 0)
                {
                    portalHomePage.Recommended_Videos = recommended_videos_list;
                    portalHomePage.Recommended_Videos.Shuffle();
                }

                //Get Trending Videos 
                VideoController videoController = new VideoController();
                // Trending videos from group 11 are not stored as returned. Each item is reloaded
                // through VideoController.Get by its id, so a list of 8 videos costs 8 more Get
                // calls. The reloaded objects, kept in the same order, are what get stored and
                // shuffled.
                List<Video> trending_video_list = videoService.GetRelatedContent(Video.Category, portalHomePage.id, 11);

                if (trending_video_list != null && trending_video_list.Count > 0)
                {
                    List<Video> full_trending_video_list = new List<Video>();
                    foreach (Video item in trending_video_list)
                    {
                        // Whatever Get returns for an id is added as is, one entry per related
                        // item, so the full list has the same length as the related list.
                        Video full_trending_item = videoController.Get(item.id);
                        full_trending_video_list.Add(full_trending_item);
                    }

                    portalHomePage.Trending_Videos = full_trending_video_list;
                    portalHomePage.Trending_Videos.Shuffle();
                }

                //Get Subscribe Promo Videos List
                List<Promo> get_subscribe_promo_list = db.GetRelatedCached(Promo.Category, portalHomePage.id, DateTime.Now.AddSeconds(1800), 15).ToPromos();
                if (get_subscribe_promo_list != null && get_subscribe_promo_list.Count > 0)
                {
                    portalHomePage.Subscribe_Promos = get_subscribe_promo_list;
                }

                //Get Live Promo Videos List
                List<Promo> live_promo_list = db.GetRelatedCached(Promo.Category, portalHomePage.id, DateTime.Now.AddSeconds(1800), 16).ToPromos();
                // Live promos (group 16) and latest deal promos (group 17) follow the same cached
                // pattern. Each is set only when non-empty.
                if (live_promo_list != null && live_promo_list.Count > 0)
                {
                    portalHomePage.Live_Promos = live_promo_list;
                }

                //Get Latest Deal Promos List
                List<Promo> latest_deals_promo_list = db.GetRelatedCached(Promo.Category, portalHomePage.id, DateTime.Now.AddSeconds(1800), 17).ToPromos();
                if (latest_deals_promo_list != null && latest_deals_promo_list.Count > 0)
                {
                    portalHomePage.Latest_Deals_Promos = latest_deals_promo_list;
                }

                //Get Video Of The Day Monday List 
                List<Video> videos_of_the_day_mon_list = db.GetRelatedCached(Video.Category, portalHomePage.id, DateTime.Now.AddSeconds(1800), 19).ToVideosPremiumFilter();
                // Each weekday block reads its own group, 19 for Monday through 25 for Sunday,
                // through ToVideosPremiumFilter. The Count > 0 test guarantees that index 0 exists
                // for the genre lookup that follows.
                if (videos_of_the_day_mon_list != null && videos_of_the_day_mon_list.Count > 0)
                {

                    // Only the first video of the list gets genre_list loaded, from Genre.Category
                    // group 2 of that video's id. The other videos are stored without genres being
                    // set here.
                    videos_of_the_day_mon_list[0].genre_list = db.GetRelatedCached(Genre.Category, videos_of_the_day_mon_list[0].id, DateTime.Now.AddSeconds(1800), 2).ToGenres();
                    portalHomePage.Video_Of_The_Day_Mon_list = videos_of_the_day_mon_list;
                }

                //Get Video Of The Day Tuesday List 
                List<Video> videos_of_the_day_tue_list = db.GetRelatedCached(Video.Category, portalHomePage.id, DateTime.Now.AddSeconds(1800), 20).ToVideosPremiumFilter();
                if (videos_of_the_day_tue_list != null && videos_of_the_day_tue_list.Count > 0)
                {

                    videos_of_the_day_tue_list[0].genre_list = db.GetRelatedCached(Genre.Category, videos_of_the_day_tue_list[0].id, DateTime.Now.AddSeconds(1800), 2).ToGenres();
                    portalHomePage.Video_Of_The_Day_Tue_list = videos_of_the_day_tue_list;
                }

                //Get Video Of The Day Wed List 
                List<Video> videos_of_the_day_wed_list = db.GetRelatedCached(Video.Category, portalHomePage.id, DateTime.Now.AddSeconds(1800), 21).ToVideosPremiumFilter();
                if (videos_of_the_day_wed_list != null && videos_of_the_day_wed_list.Count > 0)
                {

                    videos_of_the_day_wed_list[0].genre_list = db.GetRelatedCached(Genre.Category, videos_of_the_day_wed_list[0].id, DateTime.Now.AddSeconds(1800), 2).ToGenres();
                    portalHomePage.Video_Of_The_Day_Wed_list = videos_of_the_day_wed_list;
                }

                //Get Video Of The Day Thu List 
                List<Video> videos_of_the_day_thu_list = db.GetRelatedCached(Video.Category, portalHomePage.id, DateTime.Now.AddSeconds(1800), 22).ToVideosPremiumFilter();
                if (videos_of_the_day_thu_list != null && videos_of_the_day_thu_list.Count > 0)
                {

                    videos_of_the_day_thu_list[0].genre_list = db.GetRelatedCached(Genre.Category, videos_of_the_day_thu_list[0].id, DateTime.Now.AddSeconds(1800), 2).ToGenres();
                    portalHomePage.Video_Of_The_Day_Thu_list = videos_of_the_day_thu_list;
                }

                //Get Video Of The Day Fri List 
                List<Video> videos_of_the_day_fri_list = db.GetRelatedCached(Video.Category, portalHomePage.id, DateTime.Now.AddSeconds(1800), 23).ToVideosPremiumFilter();
                if (videos_of_the_day_fri_list != null && videos_of_the_day_fri_list.Count > 0)
                {

                    videos_of_the_day_fri_list[0].genre_list = db.GetRelatedCached(Genre.Category, videos_of_the_day_fri_list[0].id, DateTime.Now.AddSeconds(1800), 2).ToGenres();
                    portalHomePage.Video_Of_The_Day_Fri_list = videos_of_the_day_fri_list;
                }

                //Get Video Of The Day Sat List 
                List<Video> videos_of_the_day_sat_list = db.GetRelatedCached(Video.Category, portalHomePage.id, DateTime.Now.AddSeconds(1800), 24).ToVideosPremiumFilter();
                if (videos_of_the_day_sat_list != null && videos_of_the_day_sat_list.Count > 0)
                {

                    videos_of_the_day_sat_list[0].genre_list = db.GetRelatedCached(Genre.Category, videos_of_the_day_sat_list[0].id, DateTime.Now.AddSeconds(1800), 2).ToGenres();
                    portalHomePage.Video_Of_The_Day_Sat_list = videos_of_the_day_sat_list;
                }

                //Get Video Of The Day Sun List 
                List<Video> videos_of_the_day_sun_list = db.GetRelatedCached(Video.Category, portalHomePage.id, DateTime.Now.AddSeconds(1800), 25).ToVideosPremiumFilter();
                if (videos_of_the_day_sun_list != null && videos_of_the_day_sun_list.Count > 0)
                {

                    videos_of_the_day_sun_list[0].genre_list = db.GetRelatedCached(Genre.Category, videos_of_the_day_sun_list[0].id, DateTime.Now.AddSeconds(1800), 2).ToGenres();
                    portalHomePage.Video_Of_The_Day_Sun_list = videos_of_the_day_sun_list;
                }

                //Get Related Ticker Articles List that is used as default.
                List<ArticleListing> related_ticker_articles_default_list = articleListingService.GetByPageRelatedByRelatedSubContent(id, Articles.Category, 26, portalHomePage.listing_order, 6);
                // Ticker lists use the requested id and ask for up to 6 articles each. Group 26 is
                // the default list, and groups 27 to 33 run from Monday to Sunday. Each list is
                // set only when non-empty, so a weekday with no articles leaves its property
                // unset.
                if (related_ticker_articles_default_list != null && related_ticker_articles_default_list.Count > 0)
                {
                    portalHomePage.Related_Ticker_Articles_Default_list = related_ticker_articles_default_list;

                }

                //Get Related Ticker Articles List for Mon.
                List<ArticleListing> related_ticker_articles_mon_list = articleListingService.GetByPageRelatedByRelatedSubContent(id, Articles.Category, 27, portalHomePage.listing_order, 6);
                if (related_ticker_articles_mon_list != null && related_ticker_articles_mon_list.Count > 0)
                {
                    portalHomePage.Related_Ticker_Articles_Mon_list = related_ticker_articles_mon_list;

                }

                //Get Related Ticker Articles List for Tue.
                List<ArticleListing> related_ticker_articles_tue_list = articleListingService.GetByPageRelatedByRelatedSubContent(id, Articles.Category, 28, portalHomePage.listing_order, 6);
                if (related_ticker_articles_tue_list != null && related_ticker_articles_tue_list.Count > 0)
                {
                    portalHomePage.Related_Ticker_Articles_Tue_list = related_ticker_articles_tue_list;

                }

                //Get Related Ticker Articles List for Wed.
                List<ArticleListing> related_ticker_articles_wed_list = articleListingService.GetByPageRelatedByRelatedSubContent(id, Articles.Category, 29, portalHomePage.listing_order, 6);
                if (related_ticker_articles_wed_list != null && related_ticker_articles_wed_list.Count > 0)
                {
                    portalHomePage.Related_Ticker_Articles_Wed_list = related_ticker_articles_wed_list;

                }

                //Get Related Ticker Articles List for Thu.
                List<ArticleListing> related_ticker_articles_thu_list = articleListingService.GetByPageRelatedByRelatedSubContent(id, Articles.Category, 30, portalHomePage.listing_order, 6);
                if (related_ticker_articles_thu_list != null && related_ticker_articles_thu_list.Count > 0)
                {
                    portalHomePage.Related_Ticker_Articles_Thu_list = related_ticker_articles_thu_list;

                }

                //Get Related Ticker Articles List for Fri.
                List<ArticleListing> related_ticker_articles_fri_list = articleListingService.GetByPageRelatedByRelatedSubContent(id, Articles.Category, 31, portalHomePage.listing_order, 6);
                if (related_ticker_articles_fri_list != null && related_ticker_articles_fri_list.Count > 0)
                {
                    portalHomePage.Related_Ticker_Articles_Fri_list = related_ticker_articles_fri_list;

                }

                //Get Related Ticker Articles List for Sat.
                List<ArticleListing> related_ticker_articles_sat_list = articleListingService.GetByPageRelatedByRelatedSubContent(id, Articles.Category, 32, portalHomePage.listing_order, 6);
                if (related_ticker_articles_sat_list != null && related_ticker_articles_sat_list.Count > 0)
                {
                    portalHomePage.Related_Ticker_Articles_Sat_list = related_ticker_articles_sat_list;

                }

                //Get Related Ticker Articles List for Sun.
                List<ArticleListing> related_ticker_articles_sun_list = articleListingService.GetByPageRelatedByRelatedSubContent(id, Articles.Category, 33, portalHomePage.listing_order, 6);
                if (related_ticker_articles_sun_list != null && related_ticker_articles_sun_list.Count > 0)
                {
                    portalHomePage.Related_Ticker_Articles_Sun_list = related_ticker_articles_sun_list;

                }




            }
            catch (Exception e)
            {
                // Every exception from any step lands here. Sections filled before the failure
                // stay on the returned object, while cms_name and cms_description carry the
                // failure marker and the exception message.
                log.Exception(e, "Content Page Error");
                // The null-coalescing assignment guarantees there is an object to mark before its
                // fields are written.
                portalHomePage = portalHomePage ?? new PortalHomePage();
                portalHomePage.cms_name = "FAILED";
                portalHomePage.cms_description = "Exception: " + e.Message;
            }

            // The same object is returned on success and on failure. Callers tell the two apart by
            // cms_name being "FAILED".
            return portalHomePage;
        }
    }
}
