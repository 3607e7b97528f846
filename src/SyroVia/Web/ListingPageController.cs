/*
 * Builds listing-page models for a content site. Each page is loaded by id through
 * ListingPageService, and related content is then attached from the inherited db, _cache and log
 * members and several services. GetFull assembles the whole page: the website record (cached per
 * website), ad tags, menus, promos, taxonomy lists and media, and then one listing chosen by the
 * page's listing_type; any article results are wrapped in a ListingSet with paging details.
 * GetArticleListingByListingIDSTartTake and GetVideosByListingIDSTartTake reload only what a paged
 * article or video request needs, GetByCategory builds a lighter shell, and the remaining methods
 * pass service lookups through. Every public method catches its own exceptions, logs them, and
 * returns an object or list marked "FAILED" with the exception message instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using Elsavel;
using Elsavel.Data;

namespace SyroVia.Web
{
    /// <summary>
    /// Uses the inherited db, _cache and log members and GetGroupSettings, none of which are
    /// declared here. Several branches below declare a local named db that hides the member inside
    /// that block only.
    /// </summary>
    public class ListingPageController : BaseController
    {
        /// <summary>
        /// Returns the fully loaded page for listing id. take sizes a listing and page selects
        /// which one; in the VideosByRelatedGenre listing page is 1-based, since skip = take *
        /// (page - 1). filterOutVideos is passed only to the genre video procedures, and start
        /// reaches only the RelatedStateAndContentType call. Any exception yields a fresh
        /// ListingPage with cms_name "FAILED", so everything loaded before the failure is
        /// discarded.
        /// </summary>
        public ListingPage GetFull(int id
            , int page
            , int take
            , string filterOutVideos = ""
            , int start = 0)
        {
            ListingPage p = new ListingPage();
            Website w = new Website();
            // The website record is read and written through this AspNetCache instance, while the
            // show and genre-video lists further down go through the inherited _cache.
            Elsavel.AspNetCache ws_cache = new Elsavel.AspNetCache();

            try
            {
                ListingPageService apiService = new ListingPageService();
                // Every relation query below is keyed by id or p.id of the page returned here, so
                // nothing else is loaded when this lookup fails.
                p = apiService.GetById(id);

                // A missing page is turned into an exception so the catch builds the FAILED page;
                // the message carries the requested id.
                if (p == null)
                {
                    throw new Exception("Content was not returned for listingID={0}.".Plug(id));
                }

                // The key depends only on the website id, so every listing page of one website
                // shares the cached record; for example, website 14 gives "api/website/full/14".
                string ws_cacheName = $"api/website/full/{p.website}";
                string ws_homepage_cacheName = $"api/website/full/{p.website}/home";

                w = (Website)ws_cache.Get(ws_cacheName);
                // A cached website whose cms_name is "FAILED" counts as a miss, so a failed load
                // is retried on the next request instead of being served until the entry expires.
                if (w == null || w.cms_name == "FAILED")
                {
                    WebsiteController wg = new WebsiteController();
                    // Only the first website that GetFull returns is used (the pages read this key as the
                    // full website). The later video branches read w.website_type, so w must be loaded
                    // before the listing switch.
                    w = wg.GetFull(p.website)[0];
                    // The entry lives 3200 seconds (about 53 minutes) from local time. A freshly
                    // loaded FAILED website is stored as well, but the check above bypasses it on
                    // every read.
                    ws_cache.Set(ws_cacheName, w, DateTime.Now.AddSeconds(3200));
                }

                /****************
                * GET AD TAG LIST
                *****************/
                AdTagDisplayService adts = new AdTagDisplayService();
                // The ad tag lists are assigned only when the service returns non-null, so a null
                // result leaves whatever GetById put on the page.
                List<Elsavel.Data.AdTagsDisplay> tags = adts.GetAdTagsRelatedToContent(id);
                if (tags != null)
                {
                    p.ad_tag_list = tags;
                }

                AdTagVideoService adtvs = new AdTagVideoService();
                List<Elsavel.Data.AdTagsVideo> videotags = adtvs.GetAdTagsRelatedToContent(id);
                if (videotags != null)
                {
                    p.videoad_tag_list = videotags;
                }

                /*MENU */
                MenuService ms = new MenuService();
                // The main menu item is the single MenuItems related to this content, kept only
                // when found.
                MenuItems m = ms.GetMenuItemsRelatedToContent(id);
                if (m != null)
                {
                    p.main_menu_item = m;
                }

                // A second MenuService instance serves the four lookups below. Each takes only the
                // first menu of its subcategory together with its children and ignores any further
                // ones.
                ms = new MenuService();
                List<Menu> mis = ms.GetMenuAndChildrenRelatedToContent(id, (int)Menu.SubCategories.Sub);
                Menu sub_m = mis.FirstOrDefault();
                if (sub_m != null)
                {
                    p.sub_menu = sub_m;
                    p.sub_menu.child_menu_items = sub_m.child_menu_items;
                }

                // Tertiary menu: same first-match rule as the sub menu.
                List<Menu> tmis = ms.GetMenuAndChildrenRelatedToContent(id, (int)Menu.SubCategories.Tertiary);
                Menu tertiary_m = tmis.FirstOrDefault();
                if (tertiary_m != null)
                {
                    p.tertiary_menu = tertiary_m;
                    p.tertiary_menu.child_menu_items = tertiary_m.child_menu_items;
                }

                // Fourth-level menu, again the first match only.
                List<Menu> for_tmis = ms.GetMenuAndChildrenRelatedToContent(id, (int)Menu.SubCategories.Forth);
                Menu forth_m = for_tmis.FirstOrDefault();
                if (forth_m != null)
                {
                    p.forth_menu = forth_m;
                    p.forth_menu.child_menu_items = forth_m.child_menu_items;
                }

                // The social media menu is assigned as returned, without the child-list step the
                // three menus above go through.
                List<Menu> sms = ms.GetMenuAndChildrenRelatedToContent(id, (int)Menu.SubCategories.SocialMedia);
                Menu sms_m = sms.FirstOrDefault();
                if (sms_m != null)
                {
                    p.social_media_menu = sms_m;
                }


                /* PROMO*/
                Promo p1 = db.GetRelated(Promo.Category, id, (int)Promo.SubCategories.Promo)
                    .ToPromo();
                // promo and promo_list come from the same Promo-subcategory query, run twice:
                // promo gets the single item ToPromo yields and promo_list the whole list.
                if (p1 != null)
                {
                    p.promo = p1;
                }

                List<Promo> p2 = db.GetRelated(Promo.Category, id, (int)Promo.SubCategories.Promo)
                    .ToPromos();
                // Each promo list is assigned only when non-empty, so an empty query leaves the
                // value that came with the page.
                if (p2.Count > 0)
                {
                    p.promo_list = p2;
                }

                // Specialty and magazine-sales promos use their own subcategories and follow the
                // same non-empty rule.
                List<Promo> p3 = db.GetRelated(Promo.Category, id, (int)Promo.SubCategories.Specialty)
                    .ToPromos();
                if (p3.Count > 0)
                {
                    p.specialty_promo_list = p3;
                }

                List<Promo> p4 = db.GetRelated(Promo.Category, id, (int)Promo.SubCategories.MagazineSales)
                    .ToPromos();
                if (p4.Count > 0)
                {
                    p.magazine_sales_promo_list = p4;
                }


                /*CONTENTTYPES*/
                List<ArticleContentType> a3 = db
                    .GetRelated(ArticleContentType.Category, id, -1)
                    .ToArticleContentTypes();

                // Each content type gets its own listing page: the first ListingPage related to
                // that type's id, or null when none is related. This costs one extra query per
                // content type.
                if (a3.Count > 0)
                {
                    foreach (ArticleContentType act in a3)
                    {
                        ListingPage alp1 = db.GetRelated(ListingPage.Category, act.id, -1)
                                .ToListingPages()
                                .FirstOrDefault();
                        act.listing_page = alp1;
                    }

                    // The first entry of this list is the content-type filter for most of the
                    // article listings chosen below.
                    p.contenttypes_list = a3;
                }

                /*SUBCONTENTTYPES*/
                List<ArticleSubContentType> a4 = db
                    .GetRelated(ArticleSubContentType.Category, id, -1)
                    .ToArticleSubContentTypes();

                // Sub content types are enriched the same way; the first one supplies the sub-type
                // id for the "article" layouts and the sub-type listings.
                if (a4.Count > 0)
                {
                    foreach (ArticleSubContentType arg in a4)
                    {
                        ListingPage alp1 = db.GetRelated(ListingPage.Category, arg.id, -1)
                                .ToListingPages()
                                .FirstOrDefault();
                        arg.listing_page = alp1;
                    }


                    p.subcontenttypes_list = a4;
                }


                /*SUBCONTENTTYPETOPICS*/
                List<ArticleSubContentTypeTopic> a5 = db
                    .GetRelated(ArticleSubContentTypeTopic.Category, id, -1)
                    .ToArticleSubContentTypeTopics();

                // Sub content type topics likewise; their first id is the topic filter in the
                // articlewithtopics and articleonesubtopic layouts.
                if (a5.Count > 0)
                {
                    foreach (ArticleSubContentTypeTopic ast in a5)
                    {
                        ListingPage alp1 = db.GetRelated(ListingPage.Category, ast.id, -1)
                                .ToListingPages()
                                .FirstOrDefault();
                        ast.listing_page = alp1;
                    }

                    p.subcontenttypetopics_list = a5;
                }

                /***************
                * GET PERSONALITIES
                ***************/
                PersonalityService ps = new PersonalityService();
                // The first personality here is what the PersonAndContentTypeAndSubContentType
                // listing filters on. The Personalities and RelatedPersonalities listing types
                // replace this list later.
                List<Personality_Host> hs = ps.GetRelatedContent(Personality_Host.Category, p.id);

                if (hs.Count > 0)
                {
                    p.personalities_list = hs;
                }

                /*DIGITAL MEDIA - PODCASTS*/
                List<ListingPage> l2 = db.GetRelated(ListingPage.Category, p.id, (int)ListingPage.SubCategories.PageListingPodcast)
                    .ToListingPages();
                // Podcast listing pages come from their own ListingPage subcategory, separate from
                // the general listing pages below.
                if (l2.Count > 0)
                {
                    p.podcast_listing_list = l2;
                }

                /*LISTING PAGE*/
                List<ListingPage> l1 = db.GetRelated(ListingPage.Category, p.id, (int)ListingPage.SubCategories.PageListing)
                    .ToListingPages();


                // The RelatedPersonalitiesListing listing type replaces this list later with its
                // Items subcategory.
                if (l1.Count > 0)
                {
                    p.listing_page_list = l1;
                }


                /*IMAGES/PHOTOS*/
                List<Photo> a7 = db.GetRelated(Photo.Category, p.id, (int)Photo.SubCategories.Image)
                    .ToPhotos();
                // Gallery photos and the hero photo are separate Photo subcategories; the hero is
                // a single item.
                if (a7.Count > 0)
                {
                    p.photo_list = a7;
                }

                Photo a9 = db.GetRelated(Photo.Category, p.id, (int)Photo.SubCategories.HeroImage)
                    .ToPhoto();
                if (a9 != null)
                {
                    p.hero_photo = a9;
                }


                // show_list is assigned unconditionally, even an empty list. The Shows,
                // RelatedShows and ShowsByGenre listings overwrite it.
                p.show_list = db.GetRelated(Show.Category, p.id, (int)Show.SubCategories.ShowItem)
                    .ToShows();

                // Episodes are assigned unconditionally as well.
                p.episode_list = db.GetRelated(Episode.Category, p.id, (int)Episode.SubCategories.Items)
                    .ToEpisodes();

                // tg is kept in a local because the ShowsByGenre and VideosByRelatedGenre listings
                // iterate it; the initial empty list is replaced straight away by the query
                // result.
                List<Genre> tg = new List<Genre>();
                tg = db.GetRelated(Genre.Category, p.id, -1)
                    .ToGenres();
                p.genre_list = tg;

                // The sub genre list drives the RelatedGenreAndSubGenre videos and the sub genre
                // part of the topic variant.
                List<SubGenre> tsg = new List<SubGenre>();
                tsg = db.GetRelated(SubGenre.Category, p.id, -1)
                    .ToSubGenres();
                p.subgenre_list = tsg;

                // Sub genre topics drive the outer loop of the
                // RelatedGenreAndSubGenreAndSubGenreTopic variant.
                List<SubGenreTopic> tsgt = new List<SubGenreTopic>();
                tsgt = db.GetRelated(SubGenreTopic.Category, p.id, -1)
                    .ToSubGenreTopics();
                p.subgenretopic_list = tsgt;


                // Related videos pass through ToVideosPremiumFilter, the same conversion the
                // website and genre video lists use.
                List<Video> ta = new List<Video>();
                ta = db.GetRelated(Video.Category, p.id, (int)Video.SubCategories.Items)
                    .ToVideosPremiumFilter();
                p.related_video_list = ta;

                /*PERSONALITIES PROMO LISTING*/
                List<Promo> p5 = db.GetRelated(Promo.Category, p.id, (int)Promo.SubCategories.RelatedPersons)
                    .ToPromos();
                // The personalities promo list is assigned even when empty.
                p.personalities_promo_list = p5;


                List<Region> td5 = new List<Region>();
                td5 = db.GetRelated(Region.Category, p.id, (int)Region.SubCategories.ListingPage)
                    .ToRegions();
                // Only the first region is used, by the RelatedRegion listings below.
                p.region_list = td5;


                //
                // LISTING
                //
                List<ArticleListing> a1 = new List<ArticleListing>();
                // a1 collects the article listing. Only the article-based listing types fill it;
                // the show, video, podcast, personality, event and live-stream types fill their
                // own lists on p. For those types a1 stays empty and the page ends with an empty
                // listing_set whose row_count is 0.
                ArticleListingService aps = new ArticleListingService();
                // listing_type is compared case-sensitively throughout this chain, and a value
                // matching no branch leaves a1 empty.
                if (p.listing_type == "RelatedItems")
                {
                    // RelatedItems orders by listing_order and pages by take and page.
                    a1 = aps.GetByListingPageRelated(id, Articles.Category, p.listing_order, take, page);
                }
                else if (p.listing_type == "ContentType" || p.listing_type == "ContentTypeAndSubContentType")
                {
                    Database db = new Elsavel.Data.Database();

                    // Layout names are compared after ToLowerInvariant, so "ArticleAll" and
                    // "articleall" both match; a null listing_layout throws here and ends in the
                    // FAILED page.
                    if (p.listing_layout.ToLowerInvariant().Equals("articleall"))
                    {
                        // The first content type's id is the filter. With no content types cid_all
                        // stays 0, no query runs and a1 stays empty.
                        int cid_all = 0;
                        if ((p.contenttypes_list ?? new List<ArticleContentType>()).Any())
                        {
                            cid_all = p.contenttypes_list[0].id.ToInt(0);
                        }

                        if (cid_all > 0)
                        {
                            // 0 is passed as the sub content type argument.
                            a1 = aps.GetByContentTypeAndSub(p.id, cid_all, 0, take, page);
                        }
                    }
                    else if (p.listing_layout.ToLowerInvariant().Equals("articlenosub"))
                    {
                        int cid_all = 0;
                        if ((p.contenttypes_list ?? new List<ArticleContentType>()).Any())
                        {
                            cid_all = p.contenttypes_list[0].id.ToInt(0);
                        }

                        if (cid_all > 0)
                        {
                            a1 = aps.GetByContentTypeAndSub(p.id, cid_all, 0, take, page);
                        }
                    }
                    else if (p.listing_layout.ToLowerInvariant().Equals("article"))
                    {
                        int cid_lo1 = 0;
                        if ((p.contenttypes_list ?? new List<ArticleContentType>()).Any())
                        {
                            cid_lo1 = p.contenttypes_list[0].id.ToInt(0);
                        }

                        int cid_lo2 = 0;
                        if ((p.subcontenttypes_list ?? new List<ArticleSubContentType>()).Any())
                        {
                            cid_lo2 = p.subcontenttypes_list[0].id.ToInt(0);
                        }

                        // The "article" layout needs both a content type and a sub content type id
                        // above 0; otherwise a1 stays empty.
                        if (cid_lo1 > 0 && cid_lo2 > 0)
                        {
                            a1 = aps.GetByContentTypeAndSub(p.id, cid_lo1, cid_lo2, take, page);
                        }
                    }
                }
                else if (p.listing_type == "ContentypeAndRelatedContentTypes")
                {
                    Database db = new Elsavel.Data.Database();

                    if (p.listing_layout.ToLowerInvariant().Equals("articleall"))
                    {
                        int cid_all = 0;
                        if ((p.contenttypes_list ?? new List<ArticleContentType>()).Any())
                        {
                            cid_all = p.contenttypes_list[0].id.ToInt(0);
                        }

                        if (cid_all > 0)
                        {
                            a1 = aps.GetByContentypeAndRelatedContentTypes(p.id, p.contenttypes_list, 0, take, page);
                        }
                    }
                    else if (p.listing_layout.ToLowerInvariant().Equals("articlenosub"))
                    {
                        int cid_all = 0;
                        if ((p.contenttypes_list ?? new List<ArticleContentType>()).Any())
                        {
                            cid_all = p.contenttypes_list[0].id.ToInt(0);
                        }

                        if (cid_all > 0)
                        {
                            a1 = aps.GetByContentypeAndRelatedContentTypes(p.id, p.contenttypes_list, 0, take, page);
                        }
                    }
                    else if (p.listing_layout.ToLowerInvariant().Equals("article"))
                    {
                        int cid_lo1 = 0;
                        if ((p.contenttypes_list ?? new List<ArticleContentType>()).Any())
                        {
                            cid_lo1 = p.contenttypes_list[0].id.ToInt(0);
                        }

                        int cid_lo2 = 0;
                        if ((p.subcontenttypes_list ?? new List<ArticleSubContentType>()).Any())
                        {
                            cid_lo2 = p.subcontenttypes_list[0].id.ToInt(0);
                        }

                        if (cid_lo1 > 0 && cid_lo2 > 0)
                        {
                            // Here the first sub content type's id goes as a single value next to
                            // the content type list.
                            a1 = aps.GetByContentypeAndRelatedContentTypes(p.id, p.contenttypes_list, cid_lo2, take, page);
                        }
                    }
                    else if (p.listing_layout.ToLowerInvariant().Equals("articlewithtopics"))
                    {
                        int cid_lo1 = 0;
                        if ((p.contenttypes_list ?? new List<ArticleContentType>()).Any())
                        {
                            cid_lo1 = p.contenttypes_list[0].id.ToInt(0);
                        }

                        int cid_lo2 = 0;
                        if ((p.subcontenttypes_list ?? new List<ArticleSubContentType>()).Any())
                        {
                            cid_lo2 = p.subcontenttypes_list[0].id.ToInt(0);
                        }

                        int cid_lo3 = 0;
                        if ((p.subcontenttypetopics_list ?? new List<ArticleSubContentTypeTopic>()).Any())
                        {
                            cid_lo3 = p.subcontenttypetopics_list[0].id.ToInt(0);
                        }

                        // All three ids must be positive; the call then receives both lists and
                        // the first topic id.
                        if (cid_lo1 > 0 && cid_lo2 > 0 && cid_lo3 > 0)
                        {
                            a1 = aps.GetByContentypeAndRelatedContentTypes(p.id, p.contenttypes_list, p.subcontenttypes_list, cid_lo3, take, page);
                        }
                    }
                    else if (p.listing_layout.ToLowerInvariant().Equals("articleonesubtopic"))
                    {
                        int cid_lo4 = 0;
                        if ((p.contenttypes_list ?? new List<ArticleContentType>()).Any())
                        {
                            cid_lo4 = p.contenttypes_list[0].id.ToInt(0);
                        }

                        int cid_lo5 = 0;
                        if ((p.subcontenttypes_list ?? new List<ArticleSubContentType>()).Any())
                        {
                            cid_lo5 = p.subcontenttypes_list[0].id.ToInt(0);
                        }

                        int sctid_lo6 = 0;
                        if ((p.subcontenttypetopics_list ?? new List<ArticleSubContentTypeTopic>()).Any())
                        {
                            sctid_lo6 = p.subcontenttypetopics_list[0].id.ToInt(0);
                        }

                        // articleonesubtopic makes the same call as articlewithtopics, under the
                        // same three-way check.
                        if (cid_lo4 > 0 && cid_lo5 > 0 && sctid_lo6 > 0)
                        {
                            a1 = aps.GetByContentypeAndRelatedContentTypes(p.id, p.contenttypes_list, p.subcontenttypes_list, sctid_lo6, take, page);
                        }
                    }
                }
                else if (p.listing_type == "EventAndContentType" || p.listing_type == "EventAndContentTypeAndSubContentType")
                {
                    Elsavel.Data.Database db = new Database();

                    // eid stays 0 when no event is related, and the service is called with 0 in
                    // that case.
                    int eid = 0;
                    ZALTEREX_Event cet_evn = db.GetRelated(ZALTEREX_Event.Category, p.id, -1)
                    .ToZALTEREX_Event();
                    if (cet_evn != null)
                    {
                        eid = cet_evn.id;
                    }

                    a1 = aps.GetByListingPageRelatedContentTypeAndEventID(p.id, eid, take, page);
                }
                else if (p.listing_type == "PersonAndContentTypeAndSubContentType")
                {
                    // Only the first personality's id is used, and nothing runs when the list is
                    // null or empty.
                    if (p.personalities_list != null && p.personalities_list.Count > 0)
                        a1 = aps.GetByListingPageRelatedContentTypeAndPersonID(p.id, p.personalities_list[0].id, take, page);
                }
                else if (p.listing_type == "RelatedRegionContentType")
                {
                    // At least one content type and one region are required; only the first
                    // region's id is passed, along with all content types.
                    if (p.contenttypes_list.Count > 0 && p.region_list.Count > 0)
                    {
                        a1 = aps.GetByListingPageRelatedContentTypeAndRegion(p.id, p.contenttypes_list, p.region_list[0].id, take, page);
                    }
                }
                else if (p.listing_type == "RelatedRegionContentTypeSubContentType")
                {
                    // Adds the whole sub content type list to the call and requires it to be
                    // non-null and non-empty.
                    if (p.contenttypes_list.Count > 0 && p.region_list.Count > 0)
                    {
                        if (p.subcontenttypes_list != null)
                            if (p.subcontenttypes_list.Count > 0)
                                a1 = aps.GetByListingPageRelatedContentTypeAndRegion(p.id, p.contenttypes_list, p.subcontenttypes_list, p.region_list[0].id, take, page);
                    }
                }
                else if (p.listing_type == "RelatedRegionContentTypeSubContentTypeSubTopic")
                {
                    // Additionally requires a non-empty topic list; all three taxonomy lists and
                    // the first region id are passed.
                    if (p.contenttypes_list.Count > 0 && p.region_list.Count > 0)
                    {
                        if (p.subcontenttypes_list != null && p.subcontenttypes_list.Count > 0 && p.subcontenttypetopics_list != null && p.subcontenttypetopics_list.Count > 0)
                            a1 = aps.GetByListingPageRelatedContentTypeTopicAndRegion(p.id, p.contenttypes_list, p.subcontenttypes_list, p.subcontenttypetopics_list, p.region_list[0].id, take, page);
                    }
                }
                else if (p.listing_type == "RelatedEvents")
                {
                    // RelatedEvents fills zalterex_event_list instead of a1.
                    List<ZALTEREX_Event> es = new List<ZALTEREX_Event>();
                    Database db = new Database();
                    es = db.GetRelated(ZALTEREX_Event.Category, id, -1).ToZALTEREX_Events();
                    if (es != null)
                    {
                        p.zalterex_event_list = es;
                    }
                }
                else if (p.listing_type == "Shows")
                {
                    // All shows of the website, with "linkline" as the ordering argument.
                    p.show_list = db.GetByWebsiteIdCategory(p.website, Show.Category, "linkline").ToShows();
                }
                else if (p.listing_type == "RelatedShows")
                {
                    // The key combines page id and the raw listing_order: page 42 with "Alpha"
                    // gives "relatedshows_42_Alpha". The comparisons below lowercase the order, so
                    // "Alpha" and "alpha" build the same list under two keys.
                    string _cacheKey = "relatedshows_" + p.id + "_" + p.listing_order;
                    // This read replaces the show_list assigned earlier in the method.
                    p.show_list = (List<Show>)_cache.Get(_cacheKey);

                    // An empty cached list counts as a miss and is rebuilt.
                    if (p.show_list == null || p.show_list.Count == 0)
                    {
                        // alpha sorts by Sort_by_Title, related_sequence keeps the query's order,
                        // and publish_date_asc and publish_date_desc sort by StartPublishDate. Any
                        // other order leaves show_list as it was read from the cache.
                        if (p.listing_order.ToLowerInvariant() == "alpha")
                        {
                            var alpha = db.GetRelated(Show.Category, p.id, (int)Show.SubCategories.ShowItem)
                                .ToShows();
                            p.show_list = alpha.OrderBy(s => s.Sort_by_Title).ToList();
                        }

                        if (p.listing_order.ToLowerInvariant() == "related_sequence")
                        {
                            p.show_list = db.GetRelated(Show.Category, p.id, (int)Show.SubCategories.ShowItem)
                                .ToShows();
                        }

                        if (p.listing_order.ToLowerInvariant() == "publish_date_asc")
                        {
                            p.show_list = db.GetRelated(Show.Category, p.id, (int)Show.SubCategories.ShowItem)
                                .ToShows()
                                .OrderBy(s => s.StartPublishDate).ToList();
                        }

                        if (p.listing_order.ToLowerInvariant() == "publish_date_desc")
                        {
                            p.show_list = db.GetRelated(Show.Category, p.id, (int)Show.SubCategories.ShowItem)
                                .ToShows()
                                .OrderByDescending(s => s.StartPublishDate).ToList();
                        }

                        // The rebuilt list is cached for 1800 seconds (30 minutes) from UTC now.
                        _cache.Set(_cacheKey, p.show_list, DateTime.UtcNow.AddSeconds(1800));
                    }
                }
                else if (p.listing_type == "ShowsByGenre")
                {
                    List<Show> showlist = new List<Show>();
                    // Shows are concatenated in genre order, one related-show query per genre; a
                    // show related to two genres appears once for each.
                    foreach (Genre g in tg)
                    {
                        List<Show> showlistbygenre = db
                            .GetReverseRelated(Show.Category, Genre.Category, g.id, -1)
                            .ToShows();
                        if (showlistbygenre != null)
                        {
                            showlist.AddRange(showlistbygenre);
                        }
                    }
                    p.show_list = showlist;
                }
                else if (p.listing_type == "RelatedGenre" || p.listing_type == "RelatedGenreAndSubGenre" || p.listing_type == "RelatedGenreAndSubGenreAndSubGenreTopic")
                {
                    // Exactly one of the three inner blocks runs, the one matching listing_type,
                    // and each ends by assigning video_list. prOldVids, prTotalRowCount and
                    // prOldVidsCounter are scratch state declared once for all three blocks.
                    p.video_list = new List<Video>();

                    List<Video> prOldVids = new List<Video>();

                    int prOldVidsCounter = 0;
                    int prTotalRowCount = 0;

                    DataTable dt = new DataTable();

                    if (p.listing_type == "RelatedGenre")
                    {
                        string prGenreQuery = "";
                        // Genre ids are joined with commas: genres 4, 7 and 9 give "4,7,9", and no
                        // genres give "".
                        foreach (Genre g in p.genre_list)
                        {
                            prGenreQuery += prGenreQuery.Length > 0 ? "," + g.id.ToString() : g.id.ToString();
                        }

                        // The procedure pages by take and page and orders by listing_order. It
                        // also receives filterOutVideos and w.website_type lowercased, so a null
                        // website_type throws here.
                        dt = db
                            .Sproc("get_videos_by_genre_orderby_pagination_fix")
                            .Parameter("@genreList", prGenreQuery)
                            .Parameter("@take", take)
                            .Parameter("@page", page)
                            .Parameter("@orderby", p.listing_order)
                            .Parameter("@filterOutVideo", filterOutVideos)
                            .Parameter("@websiteType", w.website_type.ToLowerInvariant())
                            .GetTable();

                        List<Video> vids = new List<Video>();
                        if (dt.Rows.Count > 0)
                        {
                            // The total comes from the TotalRowCount column of the first row.
                            if (dt.Rows != null && dt.Rows.Count > 0)
                                prTotalRowCount += dt.Rows[0]["TotalRowCount"].ToInt();

                            vids = dt.ToVideos();

                            List<Video> prOldVidsInner = new List<Video>();
                            VideoController rsco = new VideoController();
                            // Each returned row is reloaded in full through VideoController.Get,
                            // one call per video.
                            foreach (Video v in vids)
                            {
                                prOldVidsCounter += 1;
                                Video prOldVid = rsco.Get(v.id);
                                prOldVidsInner.Add(prOldVid);
                            }
                            prOldVids.AddRange(prOldVidsInner);
                        }

                        // The reloaded videos are de-duplicated by id, put newest first by
                        // startpublishdate and cut to take. The procedure's total is then stored
                        // on the first item only, for the caller to read.
                        prOldVids = prOldVids
                    .Distinct(v => v.id)
                    .ToList()
                    .OrderByDescending(v => v.startpublishdate)
                    .Take(take)
                    .ToList();
                        if (prOldVids != null)
                            if (prOldVids.Count > 0)
                                prOldVids[0].total_row_count = prTotalRowCount;

                        p.video_list = prOldVids;
                    }


                    if (p.listing_type == "RelatedGenreAndSubGenre")
                    {
                        List<Video> prNewVids = new List<Video>();
                        // On a microsite the page size grows with the sub genre count: take 12
                        // with 3 sub genres becomes 36. take is the method parameter, so the
                        // larger value is sent as @take and also ends up in
                        // listing_set.list_details.take.
                        if (w.website_type.ToLowerInvariant() == "microsite")
                            take = take * p.subgenre_list.Count;

                        string prGenreQuery = "";
                        string prSubGenreQuery = "";
                        // Genre ids come from each sub genre's parent genres, so a genre shared by
                        // two sub genres is listed twice. For example, sub genres 5 and 6, both
                        // under genre 2, give subgenreList "5,6" and genreList "2,2".
                        foreach (SubGenre sg in p.subgenre_list)
                        {
                            prSubGenreQuery += prSubGenreQuery.Length > 0 ? "," + sg.id.ToString() : sg.id.ToString();
                            List<Genre> prGenres = new List<Genre>();
                            prGenres = db
                                .GetReverseRelated(Genre.Category, SubGenre.Category, sg.id, 0)
                                .ToGenres();

                            foreach (Genre g in prGenres)
                            {
                                prGenreQuery += prGenreQuery.Length > 0 ? "," + g.id.ToString() : g.id.ToString();
                            }
                        }

                        // Same paging, order, filter and website_type parameters as the
                        // RelatedGenre procedure, plus the sub genre list.
                        dt = db
                            .Sproc("[get_videos_by_genre_subgenre_orderby_pagination_fix]")
                            .Parameter("@genreList", prGenreQuery)
                            .Parameter("@subgenreList", prSubGenreQuery)
                            .Parameter("@take", take)
                            .Parameter("@page", page)
                            .Parameter("@orderby", p.listing_order)
                            .Parameter("@filterOutVideo", filterOutVideos)
                            .Parameter("@websiteType", w.website_type.ToLowerInvariant())
                            .GetTable();

                        if (dt.Rows != null && dt.Rows.Count > 0)
                            prTotalRowCount += dt.Rows[0]["TotalRowCount"].ToInt();

                        // Each row is then reloaded in full, as in the RelatedGenre block.
                        prNewVids = dt.ToVideos();

                        List<Video> prNewVidInner = new List<Video>();
                        VideoController rsvco = new VideoController();
                        foreach (Video v in prNewVids)
                        {
                            prOldVidsCounter += 1;
                            Video prNewVid = rsvco.Get(v.id);
                            prNewVidInner.Add(prNewVid);
                        }
                        prOldVids.AddRange(prNewVidInner);

                        // This block de-duplicates and sorts newest first but does not cut the
                        // list to take, so every row the procedure returned is kept.
                        prOldVids = prOldVids
                        .ToList().Distinct(v => v.id)
                        .OrderByDescending(v => v.startpublishdate)
                        .ToList();
                        if (prOldVids != null)
                            if (prOldVids.Count > 0)
                                prOldVids[0].total_row_count = prTotalRowCount;

                        p.video_list = prOldVids;
                    }


                    if (p.listing_type == "RelatedGenreAndSubGenreAndSubGenreTopic")
                    {
                        string prGenreQuery = "";
                        string prSubGenreQuery = "";
                        string prSubGenreTopicQuery = "";

                        // The sub genre and genre strings are appended inside the topic loop, so
                        // they repeat once per topic: two topics with sub genres 5 and 6 give
                        // subgenreList "5,6,5,6".
                        foreach (SubGenreTopic sgt in p.subgenretopic_list)
                        {
                            prSubGenreTopicQuery += prSubGenreTopicQuery.Length > 0 ? "," + sgt.id.ToString() : sgt.id.ToString();
                            List<SubGenre> stgSGWithSGTRelated = new List<SubGenre>();
                            stgSGWithSGTRelated = db
                                .GetReverseRelated(SubGenre.Category, SubGenreTopic.Category, sgt.id, 0)
                                .ToSubGenres();
                            foreach (SubGenre sg in p.subgenre_list)
                            {
                                prSubGenreQuery += prSubGenreQuery.Length > 0 ? "," + sg.id.ToString() : sg.id.ToString();
                                List<Genre> prGenres = new List<Genre>();
                                prGenres = db
                                    .GetReverseRelated(Genre.Category, SubGenre.Category, sg.id, 0)
                                    .ToGenres();
                                foreach (Genre g in prGenres)
                                {
                                    prGenreQuery += prGenreQuery.Length > 0 ? "," + g.id.ToString() : g.id.ToString();
                                }
                            }
                        }

                        // Adds the topic id list to the parameters the sub genre procedure takes.
                        dt = db
                            .Sproc("get_videos_by_genre_subgenre_subgenretopic_orderby_pagination_fix")
                            .Parameter("@genreList", prGenreQuery)
                            .Parameter("@subgenreList", prSubGenreQuery)
                            .Parameter("@subgenretopicList", prSubGenreTopicQuery)
                            .Parameter("@take", take)
                            .Parameter("@page", page)
                            .Parameter("@orderby", p.listing_order)
                            .Parameter("@filterOutVideo", filterOutVideos)
                            .Parameter("@websiteType", w.website_type.ToLowerInvariant())
                            .GetTable();

                        List<Video> prNewVids = new List<Video>();
                        if (dt.Rows.Count > 0)
                        {
                            if (dt.Rows != null && dt.Rows.Count > 0)
                                prTotalRowCount += dt.Rows[0]["TotalRowCount"].ToInt();

                            prNewVids = dt.ToVideos();
                            List<Video> prNewVidsInner = new List<Video>();
                            VideoController rsvco = new VideoController();
                            foreach (Video v in prNewVids)
                            {
                                // Videos already in prOldVids are skipped before the per-video
                                // reload.
                                if (prOldVids.Any(c => c.id == v.id))
                                    continue;

                                Video prNewVid = rsvco.Get(v.id);
                                prNewVid.total_row_count = prOldVidsCounter;
                                prNewVidsInner.Add(prNewVid);
                            }
                            prOldVids.AddRange(prNewVidsInner);
                        }

                        // The merged list is de-duplicated by id, sorted newest first and cut to
                        // take.
                        prOldVids = prOldVids
                        .ToList().Distinct(v => v.id)
                        .OrderByDescending(v => v.startpublishdate)
                        .Take(take)
                        .ToList();
                        // The procedure total overwrites, on the first item only, the per-video
                        // total_row_count set in the loop above.
                        if (prOldVids != null)
                            if (prOldVids.Count > 0)
                                prOldVids[0].total_row_count = prTotalRowCount;

                        if (prOldVids != null && prOldVids.Count > 0)
                            p.video_list = prOldVids.Take(take).ToList();
                        else
                            p.video_list = prOldVids;
                    }
                }
                    else if (p.listing_type == "VideosByRelatedGenre")
                    {
                        // A "Related_Sequence" order (exact, case-sensitive match) is served as
                        // Alpha; any other value passes through and is lowercased at each
                        // comparison below.
                        string new_listing_order = p.listing_order == "Related_Sequence" ? "Alpha" : p.listing_order;

                        List<Video> vs = new List<Video>();
                        List<Video> all_vs = new List<Video>();
                        foreach (Genre g in tg)
                        {
                            List<Video> ruvs = new List<Video>();
                            // The cache key is per page and per genre. vs holds one genre's list
                            // on each pass and is added to all_vs; after the loop vs takes the
                            // videos of every genre, each once.
                            string _cacheKey = "videosbygenre_" + p.id + "_" + g.id;

                            // Each genre's sorted list is cached under its own key, so a miss
                            // rebuilds only that genre.
                            vs = (List<Video>)_cache.Get(_cacheKey);
                            if (vs == null)
                            {
                                ruvs = new List<Video>();

                                // The first source is videos linked directly to genre g: category
                                // 202 stories with a related-content row of type 112 pointing at
                                // g, intdata2 equal to the website id, Active = 1, archived = 1,
                                // and the query time inside their publish window. Plug fills {0}
                                // with the genre id and {1} with the website id.
                                string ruvquery = @"select * from stories v
                                                inner join relatedcontent grc on grc.contentid = v.id
                                                where v.category=202
                                                and grc.contenttype=112
                                                and grc.relatedid={0}
                                                and v.intdata2={1}
                                                AND v.StartPublishDate <= GETDATE()
	                                            AND v.EndPublishDate >= GETDATE()
	                                            AND v.Active = 1
		                                        AND v.archived = 1".Plug(g.id, p.website);
                                List<Video> ruvvideos = db.Query(ruvquery).GetTable().ToVideosPremiumFilter();

                                if (ruvvideos != null && ruvvideos.Count > 0)
                                {
                                    // Duplicate ids within this result are dropped before they
                                    // reach ruvs.
                                    foreach (Video _myvid in ruvvideos)
                                    {
                                        Video _avid = ruvs.Find(rv => rv.id == _myvid.id);
                                        if (_avid == null)
                                            ruvs.Add(_myvid);
                                    }
                                }

                                // The second source is videos related to each show that is itself
                                // related to genre g.
                                List<Show> showlist_rel_videos = db
                                    .GetReverseRelated(Show.Category, Genre.Category, g.id, -1)
                                    .ToShows();

                                if (showlist_rel_videos != null && showlist_rel_videos.Count > 0)
                                {
                                    foreach (Show s in showlist_rel_videos)
                                    {
                                        // Selects videos linked to show s, where s belongs to the
                                        // website (sh.intdata2) and is related to genre g, under
                                        // the same active, archived and publish-window rules as
                                        // the direct query.
                                        string gbsquery = @"select x.* from
                                                (
                                                select v.* from stories v
                                                inner join relatedcontent vrc on vrc.relatedid=v.id
                                                inner join stories sh on vrc.contentid=sh.id
                                                inner join relatedcontent grc on grc.contentid = sh.id
                                                inner join stories g on grc.relatedid=g.id
                                                where v.category=202
                                                and sh.category=306
                                                and vrc.contenttype=202
                                                and grc.contenttype=112
                                                and grc.relatedid={0}
                                                and sh.intdata2={1}
                                                and sh.id={2}
                                                AND v.StartPublishDate <= GETDATE()
	                                            AND v.EndPublishDate >= GETDATE()
	                                            AND v.Active = 1
		                                        AND v.archived = 1) as x
                                                ".Plug(g.id, p.website, s.ID);

                                        List<Video> vs_rel_videos = db.Query(gbsquery).GetTable().ToVideosPremiumFilter();

                                        VideoController c = new VideoController();
                                        foreach (Video _myvid in vs_rel_videos)
                                        {
                                            // Each candidate is reloaded in full so its own
                                            // genre_list can be checked.
                                            Video vibid = c.Get(_myvid.id);

                                            // A show's video is kept when it has no genres of its
                                            // own or its genre_list contains g, so a video tagged
                                            // only with other genres is left out. Ids already in
                                            // ruvs are not added again.
                                            if (vibid.genre_list == null || vibid.genre_list.Count == 0 || (vibid.genre_list.Count > 0 && vibid.genre_list.Contains(g)))
                                            {
                                                Video _asvid = ruvs.Find(rv => rv.id == _myvid.id);
                                                if (_asvid == null)
                                                    ruvs.Add(_myvid);
                                            }
                                        }

                                    }
                                }

                                    // The per-genre list is sorted before it is cached. Only alpha
                                    // (by trimmed link_headline), publish_date_asc and
                                    // publish_date_desc assign vs.
                                    if (new_listing_order.ToLower() == "alpha")
                                        vs = ruvs.OrderBy(a => a.link_headline.Trim()).ToList();

                                    if (new_listing_order.ToLower() == "publish_date_asc")
                                        vs = ruvs.OrderBy(a => a.startpublishdate).ToList();

                                    if (new_listing_order.ToLower() == "publish_date_desc")
                                        vs = ruvs.OrderByDescending(a => a.startpublishdate).ToList();

                                    // The cache lifetime comes from the website's
                                    // "Query_Data_Cache_In_Seconds" group setting, matched
                                    // case-insensitively through ToUpper, with 300 as both the
                                    // default and ToInt's fallback. For example, a value of "600"
                                    // keeps each genre's list for ten minutes.
                                    List<GroupSetting> module_settings_cache = new List<GroupSetting>();
                                    module_settings_cache = GetGroupSettings(p.website);
                                    GroupSetting cache_setting = module_settings_cache
                                                                    .FirstOrDefault(gs => gs.Key.ToUpper() == "Query_Data_Cache_In_Seconds".ToUpper());
                                    int cache_sec = 300;
                                    if (cache_setting != null)
                                        cache_sec = cache_setting.Value.ToInt(300);

                                    _cache.Set(_cacheKey, vs, DateTime.UtcNow.AddSeconds(cache_sec));
                            }
                            // all_vs gathers every genre's list, cached or rebuilt.
                            all_vs.AddRange(vs);
                        }
                        // A video related to several genres is kept once. The merged list is
                        // sorted again because the concatenation of separately sorted genre lists
                        // is not sorted as a whole.
                        vs = all_vs.Distinct(v => v.id).ToList();

                        if (new_listing_order.ToLower() == "alpha")
                            vs = vs.OrderBy(a => a.link_headline.Trim()).ToList();

                        if (new_listing_order.ToLower() == "publish_date_asc")
                            vs = vs.OrderBy(a => a.startpublishdate).ToList();

                        if (new_listing_order.ToLower() == "publish_date_desc")
                            vs = vs.OrderByDescending(a => a.startpublishdate).ToList();

                        // The total is the merged count before paging, stored on the first item of
                        // the whole list.
                        if (vs.Count > 0)
                            vs[0].total_row_count = vs.Count;

                        // Paging is done in memory: take 10 and page 3 give skip 20, returning
                        // items 21 to 30. Page 1 skips nothing, and a negative skip is treated by
                        // Skip as 0.
                        int skip = take * (page - 1);
                        vs = vs.Skip(skip).ToList();

                        p.video_list = vs.Take(take).ToList();
                    }
                else if (p.listing_type == "Videos")
                {
                    // The Videos listing delegates to GetWebsiteVideos with the same take and
                    // page.
                    p.video_list = GetWebsiteVideos(p, take, page);
                }
                else if (p.listing_type == "Podcasts")
                {
                    p.podcast_list = new List<PodCast>();
                    // Podcasts of the whole website are read with the "startpublishdate" ordering
                    // argument and the further arguments 1 and 11. Each one is then reloaded
                    // through PodCastController, and null results are dropped.
                    List<PodCast> pcs = db.GetByWebsiteIdCategory(p.website, PodCast.Category, "startpublishdate", 1, 11).ToPodCasts();
                    PodCastController pco = new PodCastController();
                    foreach (PodCast pc in pcs)
                    {
                        PodCast npc = pco.Get(pc.id);
                        if (npc != null) p.podcast_list.Add(npc);
                    }
                }
                else if (p.listing_type == "RelatedPodcasts")
                {
                    p.podcast_list = new List<PodCast>();
                    List<PodCast> rs = new List<PodCast>();
                    // Orders are matched case-sensitively here, unlike RelatedShows, and an
                    // unmatched order leaves podcast_list empty. Related_Sequence uses the
                    // sequence query; the other three use the date query and then sort in memory.
                    if (p.listing_order == "Related_Sequence")
                        rs = db.GetRelatedOrderSequence(PodCast.Category, p.id, (int)PodCast.SubCategories.Items).ToPodCasts();
                    if (p.listing_order == "Publish_Date_Desc")
                    {
                        rs = db.GetRelatedOrderDate1(PodCast.Category, p.id, (int)PodCast.SubCategories.Items).ToPodCasts();
                        rs = rs.OrderByDescending(a => a.startpublishdate).ToList();
                    }
                    if (p.listing_order == "Alpha")
                    {
                        rs = db.GetRelatedOrderDate1(PodCast.Category, p.id, (int)PodCast.SubCategories.Items).ToPodCasts();
                        rs = rs.OrderBy(a => a.display_name_headline).ToList();
                    }
                    if (p.listing_order == "Publish_Date_Asc")
                    {
                        rs = db.GetRelatedOrderDate1(PodCast.Category, p.id, (int)PodCast.SubCategories.Items).ToPodCasts();
                        rs = rs.OrderBy(a => a.startpublishdate).ToList();
                    }
                    PodCastController pco = new PodCastController();
                    foreach (PodCast pc in rs)
                    {
                        PodCast npc = pco.Get(pc.id);
                        if (npc != null) p.podcast_list.Add(npc);
                    }
                }
                else if (p.listing_type == "Personalities")
                {
                    // The personalities loaded earlier are replaced by all of the website's
                    // personalities, read with "linkline" as the ordering argument.
                    p.personalities_list = new List<Personality_Host>();
                    String order = p.listing_order;
                    List<Personality_Host> pys = db.GetByWebsiteIdCategory(p.website, Personality_Host.Category, "linkline").ToPersonality_Hosts();
                    if (pys != null && pys.Count > 0)
                    {
                        p.personalities_list = pys;
                    }
                }
                else if (p.listing_type == "RelatedPersonalities")
                {
                    // Starts from an empty list, so the personalities loaded earlier are dropped.
                    // Only Related_Sequence and Alpha refill it, and a matching but empty result
                    // leaves it empty.
                    p.personalities_list = new List<Personality_Host>();
                    if (p.listing_order == "Related_Sequence")
                    {
                        List<Personality_Host> rss = db.GetRelatedOrderSequence(Personality_Host.Category, p.id, (int)Personality_Host.SubCategories.Items).ToPersonality_Hosts();
                        if (rss != null && rss.Count > 0) p.personalities_list = rss;
                    }
                    if (p.listing_order == "Alpha")
                    {
                        List<Personality_Host> rss = db.GetRelatedOrderHeadline(Personality_Host.Category, p.id, (int)Personality_Host.SubCategories.Items).ToPersonality_Hosts();
                        if (rss != null && rss.Count > 0) p.personalities_list = rss;
                    }
                }
                else if (p.listing_type == "RelatedPersonalitiesListing")
                {
                    // Replaces the listing pages loaded earlier with those of the Items
                    // subcategory in related sequence, or with an empty list when there are none.
                    p.listing_page_list = new List<ListingPage>();
                    List<ListingPage> rss = db.GetRelatedOrderSequence(ListingPage.Category, p.id, (int)ListingPage.SubCategories.Items).ToListingPages();
                    if (rss != null && rss.Count > 0) p.listing_page_list = rss;
                }
                else if (p.listing_type == "RelatedLiveStream")
                {
                    // Live streams in related sequence; the list is empty when none are related.
                    p.live_stream_list = new List<LiveStream>();
                    List<LiveStream> rss = db.GetRelatedOrderSequence(LiveStream.Category, p.id, (int)LiveStream.SubCategories.Items).ToLiveStreams();
                    if (rss != null && rss.Count > 0) p.live_stream_list = rss;
                }
                else if (p.listing_type == "RelatedLiveStreamListing")
                {
                    // Live-stream listing pages, read in related sequence from their own
                    // subcategory.
                    p.live_stream_listing_list = new List<ListingPage>();
                    List<ListingPage> rss = db.GetRelatedOrderSequence(ListingPage.Category, p.id, (int)ListingPage.SubCategories.LiveStreamListing).ToListingPages();
                    if (rss != null && rss.Count > 0) p.live_stream_listing_list = rss;
                }
                else if (p.listing_type == "RelatedState")
                {
                    // RelatedState reads the Venue state and passes 0 in the argument before take.
                    // Nothing runs when no state is related.
                    StateProvince sp = db.GetRelated(StateProvince.Category, p.id, (int)StateProvince.SubCategories.Venue).ToStateProvince();
                    if (sp != null)
                        a1 = aps.GetByListingPageRelatedState(p.id, sp.id, 0, take, page);
                }
                else if (p.listing_type == "RelatedStateAndContentType")
                {
                    // Reads the SourceState. cid stays 0 without content types, and the call still
                    // runs as long as a state was found.
                    StateProvince sp = db.GetRelated(StateProvince.Category, p.id, (int)StateProvince.SubCategories.SourceState).ToStateProvince();
                    int cid = 0;
                    if ((p.contenttypes_list ?? new List<ArticleContentType>()).Any())
                    {
                        cid = p.contenttypes_list[0].id.ToInt(0);
                    }
                    if (sp != null)
                        a1 = aps.GetByListingPageRelatedStateAndContentType(p.id, cid, sp.id, p.website, take, page, start);
                }
                else if (p.listing_type == "RelatedStateAndContentTypeSub")
                {
                    // Same as above with the first sub content type id added, which can also be 0.
                    StateProvince sp = db.GetRelated(StateProvince.Category, p.id, (int)StateProvince.SubCategories.SourceState).ToStateProvince();
                    int cid = 0;
                    if ((p.contenttypes_list ?? new List<ArticleContentType>()).Any())
                    {
                        cid = p.contenttypes_list[0].id.ToInt(0);
                    }
                    int cidsub = 0;
                    if ((p.subcontenttypes_list ?? new List<ArticleSubContentType>()).Any())
                    {
                        cidsub = p.subcontenttypes_list[0].id.ToInt(0);
                    }
                    if (sp != null)
                        a1 = aps.GetByListingPageRelatedStateAndContentTypeSub(p.id, cid, cidsub, sp.id, p.website, take, page);
                }
                else if (p.listing_type == "ArticlesByRelatedGenre")
                {
                    // Only the first genre is used.
                    if (p.genre_list != null && p.genre_list.Count > 0)
                    {
                        int gd = p.genre_list[0].id;
                        a1 = aps.GetByGenre(p.id, gd, p.website, take, page);
                    }
                }

                // row_count is the total_row_count the service put on the first article. start is
                // set to the page number, not to the start argument.
                if (a1 != null && a1.Count > 0)
                {
                    ListingSet tls = new ListingSet();
                    ListDetails tdl = new ListDetails();
                    tdl.row_count = a1[0].total_row_count;
                    tdl.start = page;
                    tdl.take = take;
                    tls.article_listing = a1;
                    tls.list_details = tdl;
                    p.listing_set = tls;
                }
                else
                {
                    // Non-article listings and empty results end here, with a non-null empty
                    // article list.
                    ListingSet tls = new ListingSet();
                    ListDetails tdl = new ListDetails();
                    tdl.row_count = 0;
                    tdl.start = page;
                    tdl.take = take;
                    tls.article_listing = new List<ArticleListing>();
                    tls.list_details = tdl;
                    p.listing_set = tls;
                }
            }
            catch (Exception ex)
            {
                log.Exception(ex, "Content Page Error");
                // A new object replaces p, so nothing loaded before the exception is returned. The
                // other methods keep the partly filled page and only mark it.
                p = new ListingPage();
                p.cms_name = "FAILED";
                p.cms_description = "Exception: " + ex.Message;
            }
            return p;
        }

        /// <summary>
        /// Runs the article-producing subset of GetFull's listing types after loading only the
        /// three content-type lists, passing start into most service calls. No website, menus, ad
        /// tags, promos, media or personalities are loaded here.
        /// </summary>
        public ListingPage GetArticleListingByListingIDSTartTake(int id
            , int page
            , int take
            , int start = 0)
        {
            ListingPage p = new ListingPage();
            try
            {
                ListingPageService apiService = new ListingPageService();
                p = apiService.GetById(id);

                if (p == null)
                {
                    // Unlike GetFull, the message does not include the id.
                    throw new Exception("Content was not returned.");
                }

                /*CONTENTTYPES*/
                List<ArticleContentType> a3 = db
                .GetRelated(Elsavel.Data.ArticleContentType.Category, id, -1)
                .ToArticleContentTypes();

                // Content types get their per-type listing pages exactly as in GetFull.
                if (a3.Count > 0)
                {
                    foreach (ArticleContentType act in a3)
                    {
                        ListingPage alp1 = db.GetRelated(ListingPage.Category, act.id, -1)
                               .ToListingPages()
                               .FirstOrDefault();
                        act.listing_page = alp1;
                    }

                    p.contenttypes_list = a3;
                }

                /*SUBCONTENTTYPES*/
                List<ArticleSubContentType> a4 = db
                .GetRelated(ArticleSubContentType.Category, id, -1)
                .ToArticleSubContentTypes();

                if (a4.Count > 0)
                {
                    foreach (ArticleSubContentType arg in a4)
                    {
                        ListingPage alp1 = db.GetRelated(ListingPage.Category, arg.id, -1)
                                .ToListingPages()
                                .FirstOrDefault();
                        arg.listing_page = alp1;
                    }


                    p.subcontenttypes_list = a4;
                }


                /*SUBCONTENTTYPETOPICS*/
                List<ArticleSubContentTypeTopic> a5 = db
                    .GetRelated(ArticleSubContentTypeTopic.Category, id, -1)
                    .ToArticleSubContentTypeTopics();

                if (a5.Count > 0)
                {
                    foreach (ArticleSubContentTypeTopic ast in a5)
                    {
                        ListingPage alp1 = db.GetRelated(ListingPage.Category, ast.id, -1)
                                .ToListingPages()
                                .FirstOrDefault();
                        ast.listing_page = alp1;
                    }

                    p.subcontenttypetopics_list = a5;
                }


                List<ArticleListing> a1 = new List<ArticleListing>();
                ArticleListingService aps = new ArticleListingService();
                // The listing_type and listing_layout branches mirror GetFull, with start added
                // where the service call accepts it.
                if (p.listing_type == "RelatedItems")
                {
                    a1 = aps.GetByListingPageRelated(id, Articles.Category, p.listing_order, take, page);
                }
                else if (p.listing_type == "ContentType" || p.listing_type == "ContentTypeAndSubContentType")
                {
                    Database db = new Elsavel.Data.Database();

                    if (p.listing_layout.ToLowerInvariant().Equals("articleall"))
                    {
                        int cid_all = 0;
                        if ((p.contenttypes_list ?? new List<ArticleContentType>()).Any())
                        {
                            cid_all = p.contenttypes_list[0].id.ToInt(0);
                        }

                        if (cid_all > 0)
                        {
                            // start is passed after page here, which GetFull's call omits.
                            a1 = aps.GetByContentTypeAndSub(p.id, cid_all, 0, take, page, start);
                        }
                    }
                    else if (p.listing_layout.ToLowerInvariant().Equals("articlenosub"))
                    {
                        int cid_all = 0;
                        if ((p.contenttypes_list ?? new List<ArticleContentType>()).Any())
                        {
                            cid_all = p.contenttypes_list[0].id.ToInt(0);
                        }

                        if (cid_all > 0)
                        {
                            a1 = aps.GetByContentTypeAndSub(p.id, cid_all, 0, take, page, start);
                        }
                    }
                    else if (p.listing_layout.ToLowerInvariant().Equals("article"))
                    {
                        int cid_lo1 = 0;
                        if ((p.contenttypes_list ?? new List<ArticleContentType>()).Any())
                        {
                            cid_lo1 = p.contenttypes_list[0].id.ToInt(0);
                        }

                        int cid_lo2 = 0;
                        if ((p.subcontenttypes_list ?? new List<ArticleSubContentType>()).Any())
                        {
                            cid_lo2 = p.subcontenttypes_list[0].id.ToInt(0);
                        }

                        if (cid_lo1 > 0 && cid_lo2 > 0)
                        {
                            a1 = aps.GetByContentTypeAndSub(p.id, cid_lo1, cid_lo2, take, page, start);
                        }
                    }
                }
                else if (p.listing_type == "ContentypeAndRelatedContentTypes")
                {
                    Database db = new Elsavel.Data.Database();

                    if (p.listing_layout.ToLowerInvariant().Equals("articleall"))
                    {
                        int cid_all = 0;
                        if ((p.contenttypes_list ?? new List<ArticleContentType>()).Any())
                        {
                            cid_all = p.contenttypes_list[0].id.ToInt(0);
                        }

                        if (cid_all > 0)
                        {
                            a1 = aps.GetByContentypeAndRelatedContentTypes(p.id, p.contenttypes_list, 0, take, page, start);
                        }
                    }
                    else if (p.listing_layout.ToLowerInvariant().Equals("articlenosub"))
                    {
                        int cid_all = 0;
                        if ((p.contenttypes_list ?? new List<ArticleContentType>()).Any())
                        {
                            cid_all = p.contenttypes_list[0].id.ToInt(0);
                        }

                        if (cid_all > 0)
                        {
                            a1 = aps.GetByContentypeAndRelatedContentTypes(p.id, p.contenttypes_list, 0, take, page, start);
                        }
                    }
                    else if (p.listing_layout.ToLowerInvariant().Equals("article"))
                    {
                        int cid_lo1 = 0;
                        if ((p.contenttypes_list ?? new List<ArticleContentType>()).Any())
                        {
                            cid_lo1 = p.contenttypes_list[0].id.ToInt(0);
                        }

                        int cid_lo2 = 0;
                        if ((p.subcontenttypes_list ?? new List<ArticleSubContentType>()).Any())
                        {
                            cid_lo2 = p.subcontenttypes_list[0].id.ToInt(0);
                        }

                        if (cid_lo1 > 0 && cid_lo2 > 0)
                        {
                            a1 = aps.GetByContentypeAndRelatedContentTypes(p.id, p.contenttypes_list, cid_lo2, take, page, start);
                        }
                    }
                    else if (p.listing_layout.ToLowerInvariant().Equals("articlewithtopics"))
                    {
                        int cid_lo1 = 0;
                        if ((p.contenttypes_list ?? new List<ArticleContentType>()).Any())
                        {
                            cid_lo1 = p.contenttypes_list[0].id.ToInt(0);
                        }

                        int cid_lo2 = 0;
                        if ((p.subcontenttypes_list ?? new List<ArticleSubContentType>()).Any())
                        {
                            cid_lo2 = p.subcontenttypes_list[0].id.ToInt(0);
                        }

                        int cid_lo3 = 0;
                        if ((p.subcontenttypetopics_list ?? new List<ArticleSubContentTypeTopic>()).Any())
                        {
                            cid_lo3 = p.subcontenttypetopics_list[0].id.ToInt(0);
                        }

                        if (cid_lo1 > 0 && cid_lo2 > 0 && cid_lo3 > 0)
                        {
                            // The articlewithtopics and articleonesubtopic calls take no start
                            // argument, so they behave the same as in GetFull.
                            a1 = aps.GetByContentypeAndRelatedContentTypes(p.id, p.contenttypes_list, p.subcontenttypes_list, cid_lo3, take, page);
                        }
                    }
                    else if (p.listing_layout.ToLowerInvariant().Equals("articleonesubtopic"))
                    {
                        int cid_lo4 = 0;
                        if ((p.contenttypes_list ?? new List<ArticleContentType>()).Any())
                        {
                            cid_lo4 = p.contenttypes_list[0].id.ToInt(0);
                        }

                        int cid_lo5 = 0;
                        if ((p.subcontenttypes_list ?? new List<ArticleSubContentType>()).Any())
                        {
                            cid_lo5 = p.subcontenttypes_list[0].id.ToInt(0);
                        }

                        int sctid_lo6 = 0;
                        if ((p.subcontenttypetopics_list ?? new List<ArticleSubContentTypeTopic>()).Any())
                        {
                            sctid_lo6 = p.subcontenttypetopics_list[0].id.ToInt(0);
                        }

                        if (cid_lo4 > 0 && cid_lo5 > 0 && sctid_lo6 > 0)
                        {
                            a1 = aps.GetByContentypeAndRelatedContentTypes(p.id, p.contenttypes_list, p.subcontenttypes_list, sctid_lo6, take, page);
                        }
                    }
                }
                else if (p.listing_type == "RelatedStateAndContentType")
                {
                    Database db = new Elsavel.Data.Database();
                    // Here the state is read with subcategory -1, not the SourceState that GetFull
                    // uses.
                    StateProvince sp = db.GetRelated(StateProvince.Category, p.id, -1).ToStateProvince();

                    // Only the three named layouts run a query, and each needs both a state and a
                    // positive content type id. GetFull calls as soon as a state is found, even
                    // with cid 0; any other layout leaves a1 empty here.
                    if (p.listing_layout.ToLowerInvariant().Equals("articleall"))
                    {
                        if (sp != null)
                        {
                            int cid = 0;
                            if ((p.contenttypes_list ?? new List<ArticleContentType>()).Any())
                            {
                                cid = p.contenttypes_list[0].id.ToInt(0);
                            }

                            if (cid > 0)
                            {
                                a1 = aps.GetByListingPageRelatedStateAndContentType(p.id, cid, sp.id, p.website, take, page, start);
                            }
                        }
                    }
                    else if (p.listing_layout.ToLowerInvariant().Equals("articlenosub"))
                    {
                        if (sp != null)
                        {
                            int cid = 0;
                            if ((p.contenttypes_list ?? new List<ArticleContentType>()).Any())
                            {
                                cid = p.contenttypes_list[0].id.ToInt(0);
                            }

                            if (cid > 0)
                            {
                                a1 = aps.GetByListingPageRelatedStateAndContentType(p.id, cid, sp.id, p.website, take, page, start);
                            }

                        }
                    }
                    else if (p.listing_layout.ToLowerInvariant().Equals("article"))
                    {
                        if (sp != null)
                        {
                            int cid = 0;
                            if ((p.contenttypes_list ?? new List<ArticleContentType>()).Any())
                            {
                                cid = p.contenttypes_list[0].id.ToInt(0);
                            }

                            if (cid > 0)
                            {
                                a1 = aps.GetByListingPageRelatedStateAndContentType(p.id, cid, sp.id, p.website, take, page, start);
                            }
                        }
                    }
                }
                else if (p.listing_type == "RelatedStateAndContentTypeSub")
                {
                    Database db = new Elsavel.Data.Database();
                    // SourceState, as in GetFull; cid and cidsub may be 0 when their lists are
                    // empty.
                    StateProvince sp = db.GetRelated(StateProvince.Category, p.id, (int)StateProvince.SubCategories.SourceState).ToStateProvince();
                    if (sp != null)
                    {
                        int cid = 0;
                        if ((p.contenttypes_list ?? new List<ArticleContentType>()).Any())
                        {
                            cid = p.contenttypes_list[0].id.ToInt(0);
                        }

                        int cidsub = 0;
                        if ((p.subcontenttypes_list ?? new List<ArticleSubContentType>()).Any())
                        {
                            cidsub = p.subcontenttypes_list[0].id.ToInt(0);
                        }

                        a1 = aps.GetByListingPageRelatedStateAndContentTypeSub(p.id, cid, cidsub, sp.id, p.website, take, page, start);
                    }
                }
                else if (p.listing_type == "EventAndContentType" || p.listing_type == "EventAndContentTypeAndSubContentType")
                {
                    Database db = new Elsavel.Data.Database();

                    int eid = 0;
                    ZALTEREX_Event cet_evn = db.GetRelated(ZALTEREX_Event.Category, p.id, -1)
                    .ToZALTEREX_Event();
                    if (cet_evn != null)
                    {
                        eid = cet_evn.id;
                    }

                    a1 = aps.GetByListingPageRelatedContentTypeAndEventID(p.id, eid, take, page);
                }
                else if (p.listing_type == "PersonAndContentTypeAndSubContentType")
                {
                    // This method loads no personalities, so the branch runs only when GetById
                    // already returned a non-empty personalities_list.
                    if (p.personalities_list != null && p.personalities_list.Count > 0)
                        a1 = aps.GetByListingPageRelatedContentTypeAndPersonID(p.id, p.personalities_list[0].id, take, page);
                }

                if (a1 != null && a1.Count > 0)
                {
                    ListingSet tls = new ListingSet();
                    ListDetails tdl = new ListDetails();
                    // The same ListingSet shape as GetFull, with start holding the page number.
                    tdl.row_count = a1[0].total_row_count;
                    tdl.start = page;
                    tdl.take = take;
                    tls.article_listing = a1;
                    tls.list_details = tdl;
                    p.listing_set = tls;
                }
                else
                {
                    ListingSet tls = new ListingSet();
                    ListDetails tdl = new ListDetails();
                    tdl.row_count = 0;
                    tdl.start = page;
                    tdl.take = take;
                    tls.article_listing = new List<ArticleListing>();
                    tls.list_details = tdl;
                    p.listing_set = tls;
                }
            }
            catch (Exception ex)
            {
                log.Exception(ex, "Content Page Error");
                // The partly loaded page is kept and only marked FAILED.
                if (p == null) p = new ListingPage();
                p.cms_name = "FAILED";
                p.cms_description = "Exception: " + ex.Message;
            }
            return p;
        }


        /// <summary>
        /// A page of the listing's website's videos in the listing's order: the "Videos" listing.
        /// </summary>
        List<Video> GetWebsiteVideos(ListingPage p, int take, int page)
        {
            // Calls the procedure with the listing's website id, genre 0, take, page and
            // listing_order, then converts the rows through ToVideosPremiumFilter. Both GetFull's
            // Videos listing and GetVideosByListingIDSTartTake use it.
            return db.Sproc("[get_video_by_genre_orderby]")
                .Parameter("@websiteid", p.website)
                .Parameter("@genreid", 0)
                .Parameter("@take", take)
                .Parameter("@page", page)
                .Parameter("@orderby", p.listing_order)
                .GetTable()
                .ToVideosPremiumFilter();
        }

        /// <summary>
        /// Loads only the content type and sub content type lists and the page of videos that
        /// GetFull's "Videos" listing reads.
        /// </summary>
        public ListingPage GetVideosByListingIDSTartTake(int id
            , int page
            , int take)
        {
            ListingPage p = new ListingPage();
            try
            {
                ListingPageService apiService = new ListingPageService();
                // Only GetById runs before the null check; a null page becomes the FAILED result.
                p = apiService.GetById(id);

                if (p == null)
                {
                    throw new Exception("Content was not returned.");
                }

                /*CONTENTTYPES*/
                List<ArticleContentType> a3 = db
                .GetRelated(Elsavel.Data.ArticleContentType.Category, id, -1)
                .ToArticleContentTypes();

                // Content types are attached without their per-type listing pages, unlike in the
                // two methods above.
                if (a3.Count > 0)
                {
                    p.contenttypes_list = a3;
                }

                /*SUBCONTENTTYPES*/
                List<ArticleSubContentType> a4 = db
                    .GetRelated(ArticleSubContentType.Category, id, -1)
                    .ToArticleSubContentTypes();

                if (a4.Count > 0)
                {
                    p.subcontenttypes_list = a4;
                }

                // The procedure result becomes video_list as returned. No listing_set is built
                // here.
                p.video_list = GetWebsiteVideos(p, take, page);
            }
            catch (Exception ex)
            {
                log.Exception(ex, "Content Page Error");
                if (p == null) p = new ListingPage();
                p.cms_name = "FAILED";
                p.cms_description = "Exception: " + ex.Message;
            }
            return p;
        }

        /// <summary>
        /// Builds a light shell for a listing: ad tags, sub and tertiary menus, one promo and a
        /// ListingSet holding only the paging values. page and take are only copied into that set.
        /// </summary>
        public ListingPage GetByCategory(int listing_id
            , int category_id
            , int page
            , int take)
        {
            ListingPage p = new ListingPage();
            try
            {
                ListingPageService apiService = new ListingPageService();
                p = apiService.GetById(listing_id);

                if (p == null)
                {
                    throw new Exception("Content was not returned.");
                }

                /****************
                * GET AD TAG LIST
                *****************/
                AdTagDisplayService adts = new AdTagDisplayService();
                List<Elsavel.Data.AdTagsDisplay> tags = adts.GetAdTagsRelatedToContent(listing_id);
                if (tags != null)
                {
                    p.ad_tag_list = tags;
                }

                /*MENU */
                MenuService ms = new MenuService();
                // Only the sub and tertiary menus are loaded; each keeps the first match.
                List<Menu> mis = ms.GetMenuAndChildrenRelatedToContent(listing_id, (int)Menu.SubCategories.Sub);
                Menu sub_m = mis.FirstOrDefault();
                if (sub_m != null)
                {
                    p.sub_menu = sub_m;
                }

                List<Menu> tmis = ms.GetMenuAndChildrenRelatedToContent(listing_id, (int)Menu.SubCategories.Tertiary);
                Menu tertiary_m = tmis.FirstOrDefault();
                if (tertiary_m != null)
                {
                    p.tertiary_menu = tertiary_m;
                }


                /* PROMO*/
                Promo p1 = ((db.GetRelated(Promo.Category, listing_id, -1))
                    .ToPromo());
                // The promo is read with subcategory -1, not the Promo subcategory GetFull uses.
                if (p1 != null)
                {
                    p.promo = p1;
                }


                // row_count is fixed at 0 and article_listing is not assigned, so the set carries
                // only page and take.
                ListingSet lss = new ListingSet();
                ListDetails ld = new ListDetails();
                ld.row_count = 0;
                ld.start = page;
                ld.take = take;
                lss.list_details = ld;
                p.listing_set = lss;
            }
            catch (Exception ex)
            {
                log.Exception(ex, "Listing Page Error");
                if (p == null) p = new ListingPage();
                p.cms_name = "FAILED";
                p.cms_description = "Exception: " + ex.Message;
            }
            return p;
        }

        /// <summary>
        /// Returns the listing pages the service relates to the given category, parent category and
        /// child category ids, in the service's order.
        /// </summary>
        public List<ListingPage> GetByRelatedCategory(int category_id
            , int parent_category_id
            , int child_category_id)
        {
            ListingPage p = new ListingPage();
            List<ListingPage> ps = new List<ListingPage>();
            try
            {
                ListingPageService apiService = new ListingPageService();
                List<ListingPage> mainlisting = apiService.GetRelatedByCategoryId(parent_category_id, child_category_id, category_id);

                // A null result becomes the FAILED entry; an empty list is returned empty.
                if (mainlisting == null)
                {
                    throw new Exception("Content was not returned.");
                }

                // Pages are added as the service returned them, with no further loading.
                foreach (ListingPage lp in mainlisting)
                {
                    ListingSet list_article_listing = new ListingSet();
                    ListDetails ld = new ListDetails();
                    list_article_listing.list_details = ld;
                    p.listing_set = list_article_listing;
                    ps.Add(lp);
                }
            }
            catch (Exception ex)
            {
                log.Exception(ex, "Listing Page Error");
                // On failure the returned list ends with a ListingPage marked FAILED carrying the
                // exception message.
                p.cms_name = "FAILED";
                p.cms_description = "Exception: " + ex.Message;
                ps.Add(p);
            }

            return ps;
        }

        /// <summary>
        /// Passes take before start to the service. A null or empty result is treated as a failure,
        /// so callers always get at least one item.
        /// </summary>
        public List<ArticleListing> GetArticlesRelatedToItemRelatedToListing(int category_id_needed
            , int category_id_item
            , int listing_page_id
            , int start = 0
            , int take = 0)
        {
            try
            {
                List<ArticleListing> ps = new List<ArticleListing>();
                ArticleListingService personalityApi = new ArticleListingService();
                // The service's arguments are the needed category, the item category, the listing
                // page id, then take and start in that order.
                ps = personalityApi.GetArticlesByRelatedToItemRelatedToListing(category_id_needed, category_id_item, listing_page_id, take, start);

                if (ps == null || ps.Count == 0)
                {
                    throw new Exception("No related articlelisting were returned.");
                }

                return ps;
            }
            catch (Exception ex)
            {
                log.Exception(ex, "Listing Page Listing by Article Listing");
                List<ArticleListing> ps = new List<ArticleListing>();
                ArticleListing p = new ArticleListing();
                // Failure, including an empty result, comes back as one ArticleListing with
                // link_headline "FAILED" and the message in teaser, so callers must check the
                // headline rather than the count.
                p.link_headline = "FAILED";
                p.teaser = "Exception: " + ex.Message;
                ps.Add(p);
                return ps;
            }
        }

        /// <summary>
        /// Same pattern for listing pages related through an item; the third id is passed in the
        /// listing-page slot of the service call, and take defaults to 1.
        /// </summary>
        public List<ListingPage> GetListingPagesByRelatedToItemRelatedToListing(int category_id_needed
            , int category_id_item
            , int personality_id
            , int start = 0
            , int take = 1)
        {
            try
            {
                List<ListingPage> ps = new List<ListingPage>();
                ListingPageService personalityApi = new ListingPageService();
                // take again goes before start.
                ps = personalityApi.GetListingPagesByRelatedToItemRelatedToListing(category_id_needed, category_id_item, personality_id, take, start);

                if (ps == null || ps.Count == 0)
                {
                    // An empty or null result is reported like an exception.
                    throw new Exception("No related listing page were returned.");
                }

                return ps;
            }
            catch (Exception ex)
            {
                log.Exception(ex, "Listing Page Listing by Personality");
                List<ListingPage> ps = new List<ListingPage>();
                ListingPage p = new ListingPage();
                // The failure marker uses link_headline and teaser, unlike the cms_name and
                // cms_description used by the other ListingPage methods.
                p.link_headline = "FAILED";
                p.teaser = "Exception: " + ex.Message;
                ps.Add(p);
                return ps;
            }
        }
    }
}
