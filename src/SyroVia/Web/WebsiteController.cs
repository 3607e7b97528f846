/*
 * Builds website records for callers, either as stored or enriched with the related objects a page
 * needs. Get asks WebsiteService for the record. GetFull starts from Get, then loads homepages, ad
 * tag defaults, article type lists, menus, video players, genres, related sites and premium
 * series, and attaches each to the first record. Both methods catch every exception, log it and
 * return a one-entry array holding a FAILED marker instead of throwing, so callers must check
 * cms_name rather than rely on exceptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elsavel;
using Elsavel.Data;
using Newtonsoft.Json;

namespace SyroVia.Web
{
    public class WebsiteController : BaseController
    {
        /// <summary>
        /// An empty list from the service becomes an empty array; only an exception yields the
        /// FAILED entry.
        /// </summary>
        public Website[] Get(int website_id)
        {
            try
            {
                var list = new WebsiteService().GetWebsiteById(website_id);
                return list.ToArray();
            }
            catch (Exception ex)
            {
                // The marker entry carries the exception message in cms_description, and its other
                // fields keep their defaults.
                log.Exception(ex, "Website Listing");
                List<Website> list = new List<Website>();
                Website web = new Website();
                web.cms_name = "FAILED";
                web.cms_description = "Exception: " + ex.Message;
                list.Add(web);
                return list.ToArray();
            }
        }
        public Website[] GetFull(int website_id)
        {
            try
            {
                // If Get returns an empty array, list[0] below throws and the catch turns that
                // into the FAILED marker.
                List<Website> list = Get(website_id).ToList();
                ListingPage listingPage = new ListingPageService().GetRelatedContent(NetworkHomePage.Category, website_id).FirstOrDefault();
                MagazineHomePage magazineHomePage = new MagazineHomePageService().GetRelatedContent(MagazineHomePage.Category, website_id).FirstOrDefault();
                NetworkHomePage networkHomePage = new NetworkHomePageService().GetRelatedContent(NetworkHomePage.Category, website_id).FirstOrDefault();
                PortalHomePage portalHomePage = new PortalHomePageService().GetRelatedContent(PortalHomePage.Category, website_id).FirstOrDefault();
                List<AdTagsDisplay> adTagsDisplay = new AdTagDisplayService().GetAdTagsRelatedToContent(website_id);
                List<AdTagsVideo> adTagsVideo = new AdTagVideoService().GetAdTagsRelatedToContent(website_id);

                ArticleContentTypeService articleContentTypeService = new ArticleContentTypeService();
                List<ArticleContentType> articleContentTypes = null;
                Database database = new Database();
                // Portal sites read their article content, sub-content and media types directly
                // through Database.GetRelated with -1. Other site types go through the matching
                // services with the "publish" argument. The same test is repeated for each of the
                // three lists.
                if (list[0].website_type.ToLowerInvariant() == "portal")
                    articleContentTypes = database.GetRelated(ArticleContentType.Category, website_id, -1).ToArticleContentTypes();
                else
                    articleContentTypes = articleContentTypeService.GetArticleContentType(website_id, ArticleContentType.Category, "publish");

                ArticleSubContentTypeService articleSubContentTypeService = new ArticleSubContentTypeService();
                List<ArticleSubContentType> articleSubContentTypes = null;
                if (list[0].website_type.ToLowerInvariant() == "portal")
                    articleSubContentTypes = database.GetRelated(ArticleSubContentType.Category, website_id, -1).ToArticleSubContentTypes();
                else
                    articleSubContentTypes = articleSubContentTypeService.GetArticleSubContentType(website_id, ArticleSubContentType.Category, "publish");

                ArticleMediaTypeService articleMediaTypeService = new ArticleMediaTypeService();
                List<ArticleMediaType> articleMediaTypes = null;
                if (list[0].website_type.ToLowerInvariant() == "portal")
                    articleMediaTypes = database.GetRelated(ArticleMediaType.Category, website_id, -1).ToArticleMediaTypes();
                else
                    articleMediaTypes = articleMediaTypeService.GetArticleMediaType(website_id, ArticleMediaType.Category, "publish");

                MenuService menuService = new MenuService();
                List<Menu> footerMenus = menuService.GetMenuAndChildrenRelatedToContent(website_id, 1);
                // Type 1 can yield several menus: footerMenu is the first and footerOnlyMenu the
                // last. With one menu both point to it, and with none both are null.
                Menu footerMenu = footerMenus.Count > 0 ? footerMenus.FirstOrDefault() : null;
                Menu footerOnlyMenu = footerMenus.Count > 0 ? footerMenus.Last() : null;
                // Each remaining menu is the first of its numeric type, or null when the site has
                // none.
                Menu mainMenu = menuService.GetMenuAndChildrenRelatedToContent(website_id, 0).FirstOrDefault();
                Menu socialMenu = menuService.GetMenuAndChildrenRelatedToContent(website_id, 2).FirstOrDefault();
                Menu searchDropdownMenu = menuService.GetMenuAndChildrenRelatedToContent(website_id, 15).FirstOrDefault();
                Menu corporateMenu = menuService.GetMenuAndChildrenRelatedToContent(website_id, 14).FirstOrDefault();
                Menu privacyMenu = menuService.GetMenuAndChildrenRelatedToContent(website_id, 16).FirstOrDefault();
                Menu footerMainMenu = menuService.GetMenuAndChildrenRelatedToContent(website_id, 17).FirstOrDefault();
                Menu theMagazineMenu = menuService.GetMenuAndChildrenRelatedToContent(website_id, 23).FirstOrDefault();

                // Only the first record is enriched, and every lookup here keys on website_id
                // rather than on website.id.
                Website website = list.First();
                // Type 12 fills vod_video_player and type 13 fills live_video_player.
                VideoPlayer vodVideoPlayer = database.GetRelated(VideoPlayer.Category, website_id, 12).ToVideoPlayer();
                VideoPlayer liveVideoPlayer = database.GetRelated(VideoPlayer.Category, website_id, 13).ToVideoPlayer();
                List<Genre> genres = database.GetRelated(Genre.Category, website_id, -1).ToGenres();
                List<SubGenre> subGenres = database.GetRelated(SubGenre.Category, website_id, -1).ToSubGenres();
                List<SubGenreTopic> subGenreTopics = database.GetRelated(SubGenreTopic.Category, website_id, -1).ToSubGenreTopics();
                List<Website> relatedWebsites = database.GetRelated(Website.Category, website_id, -1).ToWebsites();
                List<PremiumSeries> premiumSeries = database.GetRelated(Show.Category, website_id, -1).ToPremiumSeriess();

                // An exception in any lookup above skips all of these assignments, and the catch
                // then returns only the FAILED marker.
                website.magazine_homepage = magazineHomePage;
                website.network_homepage = networkHomePage;
                website.portal_homepage = portalHomePage;
                website.ad_tag_display_defaults = adTagsDisplay;
                website.ad_tag_video_defaults = adTagsVideo;
                website.article_content_types = articleContentTypes;
                website.article_sub_content_types = articleSubContentTypes;
                website.article_media_types = articleMediaTypes;
                website.footer_menu = footerMenu;
                website.footer_only_menu = footerOnlyMenu;
                website.footer_main_menu = footerMainMenu;
                website.main_menu = mainMenu;
                website.social_menu = socialMenu;
                website.search_dropdown_menu = searchDropdownMenu;
                website.corporate_menu = corporateMenu;
                website.privacy_menu = privacyMenu;
                website.vod_video_player = vodVideoPlayer;
                website.live_video_player = liveVideoPlayer;
                website.genres = genres;
                website.subgenres = subGenres;
                website.subgenretopics = subGenreTopics;
                website.related_websites = relatedWebsites;
                website.the_magazine_menu = theMagazineMenu;
                website.premium_series = premiumSeries;
                return list.ToArray();
            }
            catch (Exception ex)
            {
                // This is the same marker as in Get, so failures from both methods look identical
                // to callers.
                log.Exception(ex, "Website Listing");
                List<Website> list = new List<Website>();
                Website web = new Website();
                web.cms_name = "FAILED";
                web.cms_description = "Exception: " + ex.Message;
                list.Add(web);
                return list.ToArray();
            }

        }
    }
}
