/*
 * Builds personality (host) records for a website. GetById loads the base record through
 * PersonalityService and then attaches related ad tags, photos, promos, menus, listing pages with
 * their articles, shows and videos. Each related lookup pairs the personality id with a small slot
 * number, 3 to 13, that picks which related set is read, and a result is copied onto the
 * Personality_Host mostly only when present. GetFullById wraps GetById, and the GetRelated
 * variants return lists of hosts. On any exception the host methods return a host, or a
 * one-element list, whose cms_name is "FAILED", so callers must test cms_name rather than catch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elsavel;
using Elsavel.Data;

namespace SyroVia.Web
{
    /// <summary>
    /// The db field used below and the four-argument GetRelatedWithHero and
    /// GetByRelatedToItemRelatedToListing calls are not declared in this class, so they come from
    /// BaseController.
    /// </summary>
    public class PersonalityController : BaseController
    {
        /// <summary>
        /// Runs its lookups in a fixed order on one Personality_Host; a throw at any step discards
        /// everything gathered so far. start and take only page the article queries, and are passed
        /// on as (take, start), so the defaults of 1 and 1 give one article per listing.
        /// </summary>
        public Personality_Host GetById(int personality_id, int website_id, int start = 1, int take = 1)
        {
            
            try
            {
                Personality_Host temp = new Personality_Host();

                PersonalityService ps = new PersonalityService();
                
                temp = ps.GetPersonalityByIdByWebsite(personality_id, website_id);
                // A missing personality is turned into an exception so that the catch block below
                // produces the same FAILED host as any other error.
                if (temp == null)
                {
                    throw new Exception("No Personality was returned.");
                }


                AdTagDisplayService atds = new AdTagDisplayService();
                // When the service returns null, ad_tag_list keeps whatever value a new
                // Personality_Host gives it.
                List<AdTagsDisplay> ad_tags = atds.GetAdTagsRelatedToContent(personality_id);
                if (ad_tags != null)
                {
                    temp.ad_tag_list = ad_tags;
                }

                PhotoControllerService pcs = new PhotoControllerService();
                List<Photo> photos = pcs.GetRelatedContent(personality_id, 3);
                // An empty result is swapped for a new empty list, so photos is set on both paths;
                // a null result would throw here and end in the FAILED host.
                if (photos.Count > 0)
                {
                    temp.photos = photos;
                }
                else
                {
                    temp.photos = new List<Photo>();
                }

                PromoControllerService prcs = new PromoControllerService();
                List<Promo> promo = prcs.GetRelatedContent(personality_id, 4);
                // Promos are stored only when at least one comes back; otherwise promo_list is
                // left as constructed.
                if (promo.Count > 0)
                {
                    temp.promo_list = promo;
                }

                MenuService ms = new MenuService();

                // Slot 5 holds the main menu item and is looked up by temp.id, which is the id of
                // the loaded record, not the raw argument.
                MenuItems menuitems_catalog = ms.GetMenuItemsRelatedToContent(temp.id, 5);

                if (menuitems_catalog != null)
                {
                    List<MenuItems> menus = ms.GetRelatedMenu(Menu.Category, menuitems_catalog.id);
                    List<MenuItems> menu_items = new List<MenuItems>();
                    // Only the first related category menu is used; its children, read through the
                    // inherited db, become the secondary menus, and only when there is at least
                    // one.
                    if (menus.Count > 0) menu_items = db.GetRelated(MenuItems.Category, menus[0].id, -1).ToMenuItemss();
                    if (menu_items.Count > 0) menuitems_catalog.secondary_menus = menu_items;

                    temp.main_menu_item = menuitems_catalog;
                }


                // Slots 6 and 7 give the sub menu and sub menu item; from each menu list only the
                // first entry is kept.
                ms = new MenuService();
                List<Menu> menu_list = ms.GetMenuAndChildrenRelatedToContent(personality_id, 6);

                Menu menu = menu_list.FirstOrDefault();
                if (menu != null)
                {
                    temp.sub_menu = menu;
                }

                MenuItems menu_items_sub = ms.GetMenuItemsRelatedToContent(personality_id, 7);
                if (menu_items_sub != null)
                {
                    temp.sub_menu_item = menu_items_sub;
                }

                // Slots 8 and 9 give the tertiary menu and item, and slot 10, read through the
                // same service, gives the social media menu.
                ms = new MenuService();
                List<Menu> menu_list_one = ms.GetMenuAndChildrenRelatedToContent(personality_id, 8);

                Menu menu_one = menu_list_one.FirstOrDefault();
                if (menu_one != null)
                {
                    temp.tertiary_menu = menu_one;
                }

                MenuItems menu_items_tertiary = ms.GetMenuItemsRelatedToContent(personality_id, 9);
                if (menu_items_tertiary != null)
                {
                    temp.tertiary_menu_item = menu_items_tertiary;
                }

                List<Menu> menu_list_social_media = ms.GetMenuAndChildrenRelatedToContent(personality_id, 10);

                Menu menu_social_media = menu_list_social_media.FirstOrDefault();
                if (menu_social_media != null)
                {
                    temp.social_media_menu = menu_social_media;
                }


                PersonalityService ps2 = new PersonalityService();
                ListingPageService lps = new ListingPageService();

                // listings starts empty so the loop below, and the slot 13 branch further down,
                // can Add to it.
                temp.listings = new List<ListingPage>();
                List<ListingPage> related_listing_pages = ps2.GetRelatedListingPage(ListingPage.Category, personality_id, 11);

                // Each slot 11 listing page gets its own article set, chosen by listing_type; the
                // page added to listings is the related page lp, not the fuller copy loaded here.
                foreach (ListingPage lp in related_listing_pages)
                {
                    ListingPageController lpc = new ListingPageController();
                    // GetFull loads the page again with its content type and sub content type
                    // lists, which the person-based branch below needs.
                    ListingPage listing_page = lpc.GetFull(lp.id, 1, 1, "", 0);
                    List<ArticleListing> artiList = new List<ArticleListing>();
                    ArticleListingService sm = new ArticleListingService();
                    // listing_type is compared as exact, case-sensitive text; an unknown type
                    // leaves artiList empty, and then no listing_set is attached.
                    if (lp.listing_type == "RelatedItems")
                    {
                        artiList = sm.GetByListingPageRelated(listing_page.id, Articles.Category, listing_page.listing_order, take, start);
                    }
                    else if (lp.listing_type == "ContentType" || lp.listing_type == "ContentTypeAndSubContentType")
                    {
                        Database db = new Database();
                        artiList = sm.GetByListingPageRelatedContentType(listing_page.id, take, start);

                    }
                    else if (lp.listing_type == "PersonAndContentTypeAndSubContentType")
                    {
                        List<ArticleListing> listing = new List<ArticleListing>();
                        int content_types_count = 0;
                        int sub_content_types_count = 0;

                        if (listing_page.contenttypes_list != null) content_types_count = listing_page.contenttypes_list.Count;
                        if (listing_page.subcontenttypes_list != null) sub_content_types_count = listing_page.subcontenttypes_list.Count;


                        // Queries follow the type counts: one content type and no sub types gives
                        // one query with sub type id 0; one of each gives one query; otherwise
                        // every content type is paired with every sub type, so 2 content types and
                        // 3 sub types give 6 queries whose results are appended in loop order.
                        // With no content types nothing is queried and the list stays empty.
                        if (content_types_count == 1 && sub_content_types_count == 0)
                        {//content type is only there
                            // A sub content type id of 0 is what this code passes when no sub type
                            // is set.
                            listing.AddRange(sm.GetByRelatedContentTypeAndPersonID(listing_page.contenttypes_list[0].id, 0, temp.id, take, start));
                        }
                        else if (content_types_count == 1 && sub_content_types_count == 1)
                        {//both are there
                            listing.AddRange(sm.GetByRelatedContentTypeAndPersonID(listing_page.contenttypes_list[0].id, listing_page.subcontenttypes_list[0].id, temp.id, take, start));
                        }
                        else if (content_types_count > 0) //multiple content types with optional sub content types for each
                        {
                            foreach (ArticleContentType ct in listing_page.contenttypes_list)
                            {
                                if (sub_content_types_count > 0)
                                {
                                    foreach (ArticleSubContentType subct in listing_page.subcontenttypes_list)
                                    {
                                        listing.AddRange(sm.GetByRelatedContentTypeAndPersonID(ct.id, subct.id, temp.id, take, start));
                                    }
                                }
                                else
                                {
                                    listing.AddRange(sm.GetByRelatedContentTypeAndPersonID(ct.id, 0, temp.id, take, start));
                                }
                            }
                        }
                        

                        artiList = listing;
                    }

                    // listing_set is replaced only when articles were found; a page with none
                    // keeps the listing_set it was read with.
                    if (artiList.Count > 0)
                    {
                        lp.listing_set = new ListingSet();
                        lp.listing_set.article_listing = artiList;
                    }

                    temp.listings.Add(lp);
                }

                // Slot 11 is read again so that the first page's articles also land in
                // article_listing. In this path the person-based type uses one service call by
                // page id instead of the per-type loop above, and an unknown type stores an empty
                // list.
                related_listing_pages = ps2.GetRelatedListingPage(ListingPage.Category, personality_id, 11);

                ListingPage related_listing_page = related_listing_pages.FirstOrDefault();
                if (related_listing_page != null)
                {
                    List<ArticleListing> artiList = new List<ArticleListing>();
                    ArticleListingService sm = new ArticleListingService();
                    if (related_listing_page.listing_type == "RelatedItems")
                    {
                        artiList = sm.GetByListingPageRelated(related_listing_page.id, Articles.Category, related_listing_page.listing_order, take, start);
                    }
                    else if (related_listing_page.listing_type == "ContentType" || related_listing_page.listing_type == "ContentTypeAndSubContentType")
                    {
                        Database db = new Database();
                        artiList = sm.GetByListingPageRelatedContentType(related_listing_page.id, take, start);

                    }
                    else if (related_listing_page.listing_type == "PersonAndContentTypeAndSubContentType")
                    {
                        artiList = sm.GetByListingPageRelatedContentTypeAndPersonID(related_listing_page.id, temp.id, take, start);
                    }
                    temp.article_listing = artiList;
                }

                ps2 = new PersonalityService();
                // Slot 12 gives the blog page, which is stored before its articles are loaded.
                // Only the RelatedItems and content-type listing types fill blog_listing; any
                // other type leaves it an empty list.
                related_listing_pages = ps2.GetRelatedListingPage(ListingPage.Category, personality_id, 12);
                ListingPage related_listing_page_blogs = related_listing_pages.FirstOrDefault();
                if (related_listing_page_blogs != null)
                {
                    temp.blog_listing_page = related_listing_page_blogs;

                    List<ArticleListing> blogList = new List<ArticleListing>();
                    ArticleListingService sn = new ArticleListingService();
                    if (related_listing_page_blogs.listing_type == "RelatedItems")
                    {
                        blogList = sn.GetByListingPageRelated(related_listing_page_blogs.id, Articles.Category, related_listing_page_blogs.listing_order, take, start);
                    }
                    else if (related_listing_page_blogs.listing_type == "ContentType" || related_listing_page_blogs.listing_type == "ContentTypeAndSubContentType")
                    {
                        Database db = new Database();
                        blogList = sn.GetByListingPageRelatedContentType(related_listing_page_blogs.id, take, start);

                    }

                    temp.blog_listing = blogList;
                }

                ps2 = new PersonalityService();
                // Slot 13 loads articles the same way as slot 12, and where they end up depends on
                // whether slot 12 found a page.
                related_listing_pages = ps2.GetRelatedListingPage(ListingPage.Category, personality_id, 13);
                ListingPage related_listing_page_blogs_two = related_listing_pages.FirstOrDefault();
                if (related_listing_page_blogs_two != null)
                {
                    List<ArticleListing> blogList = new List<ArticleListing>();
                    ArticleListingService sn = new ArticleListingService();
                    if (related_listing_page_blogs_two.listing_type == "RelatedItems")
                    {
                        blogList = sn.GetByListingPageRelated(related_listing_page_blogs_two.id, Articles.Category, related_listing_page_blogs_two.listing_order, take, start);
                    }
                    else if (related_listing_page_blogs_two.listing_type == "ContentType" || related_listing_page_blogs_two.listing_type == "ContentTypeAndSubContentType")
                    {
                        Database db = new Database();
                        blogList = sn.GetByListingPageRelatedContentType(related_listing_page_blogs_two.id, take, start);

                    }

                    // With a first blog page (slot 12) already set, the second joins the listings with its articles.
                    if (temp.blog_listing_page == null)
                    {
                        // With no slot 12 page, the slot 13 page takes over as the blog page.
                        temp.blog_listing_page = related_listing_page_blogs_two;
                        temp.blog_listing = blogList;
                    }
                    else
                    {
                        related_listing_page_blogs_two.listing_set = new ListingSet();
                        related_listing_page_blogs_two.listing_set.article_listing = blogList;
                        temp.listings.Add(related_listing_page_blogs_two);
                    }
                }

                // Shows come from a reverse lookup through the inherited db and are stored when
                // the converted list is not null.
                List<Show> shows = db.GetReverseRelated(306, 312, temp.id, 3).ToShows();
                if (shows != null)
                {
                    temp.show_list = shows;
                }

                VideoController vc = new VideoController();
                // Videos come from VideoController.GetRelated for the loaded record's id and are
                // stored when the result is not null.
                List<Video> vid = vc.GetRelated(Video.Category, temp.id);
                if (vid != null)
                {

                    temp.video_list = vid;
                }

                return temp;

            }
            catch (Exception e)
            {

                // The error host carries only the marker name and the exception message; no
                // partial data from the steps above is kept.
                Personality_Host errorReturn = new Personality_Host();
                errorReturn.cms_name = "FAILED";
                errorReturn.cms_description = "Exception: " + e.Message;
                return errorReturn;
            }
        }

        /// <summary>
        /// Wraps GetById's host as the description of a Personality_Full, turning a FAILED host
        /// back into an exception so that both error paths build the same shape.
        /// </summary>
        public Personality_Full GetFullById(int personality_id, int website_id, int start = 1, int take = 1)
        {
            Personality_Full newReturn = new Personality_Full();
            Personality_Host data = new Personality_Host();
            try
            {
                data = GetById(personality_id, website_id, start, take);
                // An inner failure is rethrown with a new message, so the outer description reads
                // "Exception: No Personality was returned." and not the inner error's message.
                if (data.cms_name == "FAILED")
                {
                    throw new Exception("No Personality was returned.");
                }

                newReturn.description = data;
                return newReturn;
            }
            catch (Exception e)
            {
                Personality_Full errorReturn = new Personality_Full();
                Personality_Host errorDescriptionReturn = new Personality_Host();
                errorDescriptionReturn.cms_name = "FAILED";
                errorDescriptionReturn.cms_description = "Exception: " + e.Message;
                errorReturn.description = errorDescriptionReturn;
                return errorReturn;
            }
        }



        /// <summary>
        /// For each related host, the first slot 11 listing page becomes its blog page and its
        /// articles are loaded with the same type rules as in GetById. start and take default to 0
        /// and are passed on as (take, start).
        /// </summary>
        public List<Personality_Host> GetRelated(int category, int id, int start = 0, int take = 0)
        {

            try
            {
                List<Personality_Host> data = new List<Personality_Host>();

                PersonalityService ps = new PersonalityService();

                data = ps.GetRelatedContent(category, id);
                
                // A null list from the service would throw in this loop and end in the FAILED
                // list.
                foreach (Personality_Host contentpart in data)
                {
                    ps = new PersonalityService();
                    List<ListingPage> related_listing_pages = ps.GetRelatedListingPage(ListingPage.Category, contentpart.id, 11);

                    ListingPage related_listing_page = related_listing_pages.FirstOrDefault();
                    if (related_listing_page != null)
                    {
                        contentpart.blog_listing_page = related_listing_page;

                        List<ArticleListing> blogList = new List<ArticleListing>();
                        ArticleListingService als = new ArticleListingService();
                        if (related_listing_page.listing_type == "RelatedItems")
                        {
                            blogList = als.GetByListingPageRelated(related_listing_page.id, Articles.Category, related_listing_page.listing_order, take, start);
                        }
                        else if (related_listing_page.listing_type == "ContentType" || related_listing_page.listing_type == "ContentTypeAndSubContentType")
                        {
                            Database db = new Database();
                            blogList = als.GetByListingPageRelatedContentType(related_listing_page.id, take, start);

                        }

                        contentpart.blog_listing = blogList;
                    }
                }

                // The empty check runs after the loop, so no related hosts means a one-element
                // list holding the FAILED marker, not an empty list.
                if (data == null || data.Count == 0)
                {
                    throw new Exception("No related personalities were returned.");
                }
                return data;


            }
            catch (Exception e)
            {

                Personality_Host errorReturn = new Personality_Host();
                List<Personality_Host> errorReturnList = new List<Personality_Host>();
                errorReturn.cms_name = "FAILED";
                errorReturn.cms_description = "Exception: " + e.Message;

                errorReturnList.Add(errorReturn);

                return errorReturnList;
            }
        }


        /// <summary>
        /// This class's overload takes at most three arguments, so the four-argument call binds to
        /// the inherited overload and does not recurse; page and take are passed in the order
        /// (take, page).
        /// </summary>
        public List<Personality_Host> GetRelatedWithHero(int listing_id, int page = 0, int take = 0)
        {

            try
            {
                List<Personality_Host> data = new List<Personality_Host>();

                PersonalityService ps = new PersonalityService();

                // ToPersonality_HostsWithHeros turns the raw related rows into hosts; a null or
                // empty result becomes the FAILED list below.
                data = this.GetRelatedWithHero(Personality_Host.Category,listing_id, take, page).ToPersonality_HostsWithHeros();

                if (data == null || data.Count == 0)
                {
                    throw new Exception("No related personalities were returned.");
                }
                return data;


            }
            catch (Exception e)
            {

                Personality_Host errorReturn = new Personality_Host();
                List<Personality_Host> errorReturnList = new List<Personality_Host>();
                errorReturn.cms_name = "FAILED";
                errorReturn.cms_description = "Exception: " + e.Message;

                errorReturnList.Add(errorReturn);

                return errorReturnList;
            }
        }


        /// <summary>
        /// Like GetRelatedWithHero, but the inherited lookup also takes the item's category id and
        /// the "hero" text, and again receives take before page.
        /// </summary>
        public List<Personality_Host> GetRelatedToItemWithHero(int category_id_item,int listing_id, int page = 0, int take = 0)
        {

            try
            {
                List<Personality_Host> data = new List<Personality_Host>();

                PersonalityService ps = new PersonalityService();

                data = this.GetByRelatedToItemRelatedToListing(Personality_Host.Category,category_id_item , listing_id, take, page, "hero").ToPersonality_HostsWithHeros();

                if (data == null || data.Count == 0)
                {
                    throw new Exception("No related personalities were returned.");
                }
                return data;


            }
            catch (Exception e)
            {

                Personality_Host errorReturn = new Personality_Host();
                List<Personality_Host> errorReturnList = new List<Personality_Host>();
                errorReturn.cms_name = "FAILED";
                errorReturn.cms_description = "Exception: " + e.Message;

                errorReturnList.Add(errorReturn);

                return errorReturnList;
            }
        }

        /// <summary>
        /// Hands the three ids straight to PersonalityService.GetReverseAnglerEvent and returns its
        /// result unchanged.
        /// </summary>
        public AnglerEventType GetAnglerEventTypes(int personalilty_id, int parent_category_id, int child_category_id)
        {

            try
            {
                AnglerEventType data = new AnglerEventType();

                List<Personality_Host> data1 = new List<Personality_Host>();

                PersonalityService ps = new PersonalityService();

                data = ps.GetReverseAnglerEvent(personalilty_id, parent_category_id, child_category_id);

 
                return data;

            }
            catch (Exception e)
            {

                // On an exception a newly built AnglerEventType is returned instead of throwing.
                AnglerEventType errorReturn = new AnglerEventType();
                AnglerEventType errorReturnList = new AnglerEventType();
                errorReturn.cup = "FAILED - Exception: " + e.Message;

                return errorReturnList;
            }
        }

    }
}
