using System.Collections.Generic;
using System.Linq;
using Elsavel.Data;

namespace SyroVia.Web
{
    /// <summary>
    /// Article listings for pages, controls and the API, read through the get_articlelisting_*
    /// procedures (rows of vw_ArticleListing with TotalRowCount, the count over all pages).
    /// take is the page size (0: no limit), page counts from 1 and start skips that many more rows.
    /// A content type, sub content type or topic id of 0 does not narrow the listing.
    /// </summary>
    public class ArticleListingService
    {
        #region Latest

        public List<ArticleListing> GetByLatestAll(int take, int page, int start = 0)
        {
            return Latest(null, 0, take, page, start, 0);
        }

        public List<ArticleListing> GetByWebiteLatest(int website_id, int take, int page, int start = 0, int buffer_page = 0)
        {
            return Latest(website_id, 0, take, page, start, buffer_page);
        }

        public List<ArticleListing> GetByWebiteLatestExcludeCT(int website_id, int take, int page, int start, int buffer_page, int exclude_content_type)
        {
            return Latest(website_id, exclude_content_type, take, page, start, buffer_page);
        }

        /// <summary>
        /// Newest first; buffer_page whole pages are skipped besides the page asked for.
        /// </summary>
        private List<ArticleListing> Latest(int? website_id, int exclude_content_type, int take, int page, int start, int buffer_page)
        {
            var db = new Database();
            return db.Sproc("get_articlelisting_latest")
                .Parameter("@website_id", website_id)
                .Parameter("@exclude_content_type", exclude_content_type)
                .Parameter("@take", take)
                .Parameter("@page", page)
                .Parameter("@start", start)
                .Parameter("@buffer_page", buffer_page)
                .GetTable().ToArticleListings();
        }

        #endregion

        #region Related to a page

        /// <summary>
        /// Articles related to the listing page in any slot, in its listing_order (Alpha,
        /// Related_Sequence, Publish_Date_Asc, else newest first).
        /// </summary>
        public List<ArticleListing> GetByListingPageRelated(int listing_page_id, int category, string listing_order, int take, int page, int start = 0)
        {
            return GetByPageRelatedByRelatedSubContent(listing_page_id, category, -1, listing_order, take, page, start);
        }

        /// <summary>
        /// Items of type category related to the page id in the slot subcontent_type (-1: any).
        /// </summary>
        public List<ArticleListing> GetByPageRelatedByRelatedSubContent(int id, int category, int subcontent_type, string listing_order, int take, int page = 1, int start = 0)
        {
            var db = new Database();
            return db.Sproc("get_articlelisting_related")
                .Parameter("@id", id)
                .Parameter("@category", category)
                .Parameter("@subcontentType", subcontent_type)
                .Parameter("@listing_order", listing_order)
                .Parameter("@take", take)
                .Parameter("@page", page)
                .Parameter("@start", start)
                .GetTable().ToArticleListings();
        }

        /// <summary>
        /// Every article related to the article, in related order.
        /// </summary>
        public List<ArticleListing> GetArticlesRelatedTo(int article_id)
        {
            return GetByPageRelatedByRelatedSubContent(article_id, Articles.Category, -1, "Related_Sequence", 0, 1, 0);
        }

        public List<ArticleListing> GetArticlesByRelatedToItemRelatedToListing(int category_id_needed, int category_id_item, int listing_page_id, int take, int page)
        {
            BaseController _control = new BaseController();
            return _control.GetByRelatedToItemRelatedToListing(category_id_needed, category_id_item, listing_page_id, take, page, "hero").ToArticleListings();
        }

        #endregion

        #region By content type

        /// <summary>
        /// Articles whose own content type (and sub content type) is the one given.
        /// </summary>
        public List<ArticleListing> GetByArticleContentType(int content_type, int sub_content_type, int take, int page, int start = 0)
        {
            return Filtered(0, Ids(content_type), Ids(sub_content_type), null, false, take, page, start);
        }

        public List<ArticleListing> GetByContentTypeAndSub(int listing_page_id, int content_type, int sub_content_type, int take, int page, int start = 0)
        {
            return Filtered(listing_page_id, Ids(content_type), Ids(sub_content_type), null, false, take, page, start);
        }

        /// <summary>
        /// The "related" forms also take articles that have one of the types related to them, not
        /// only as their own type.
        /// </summary>
        public List<ArticleListing> GetByContentypeAndRelatedContentTypes(int listing_page_id, List<ArticleContentType> content_types, int sub_content_type, int take, int page, int start = 0)
        {
            return Filtered(listing_page_id, Ids(content_types), Ids(sub_content_type), null, true, take, page, start);
        }

        public List<ArticleListing> GetByContentypeAndRelatedContentTypes(int listing_page_id, List<ArticleContentType> content_types, List<ArticleSubContentType> sub_content_types, int topic, int take, int page, int start = 0)
        {
            return Filtered(listing_page_id, Ids(content_types), Ids(sub_content_types), Ids(topic), true, take, page, start);
        }

        public List<ArticleListing> GetByContentypeAndRelatedContentTypes(int listing_page_id, int content_type, int sub_content_type, int take, int page, int start = 0)
        {
            return Filtered(listing_page_id, Ids(content_type), Ids(sub_content_type), null, true, take, page, start);
        }

        public List<ArticleListing> GetBySingleCTAndRelatedCT(int listing_page_id, int content_type, int sub_content_type, int take, int page, int start = 0)
        {
            return Filtered(listing_page_id, Ids(content_type), Ids(sub_content_type), null, true, take, page, start);
        }

        public List<ArticleListing> GetBySingleCT_SCTAndRelatedCT_SCT_And_Topic(int listing_page_id, int content_type, int sub_content_type, int topic, int take, int page, int start = 0)
        {
            return Filtered(listing_page_id, Ids(content_type), Ids(sub_content_type), Ids(topic), true, take, page, start);
        }

        /// <summary>
        /// The content types (and sub content types, when it has any) related to the listing page.
        /// </summary>
        public List<ArticleListing> GetByListingPageRelatedContentType(int listing_page_id, int take, int page)
        {
            return ListingPageTypes(listing_page_id, null, 0, take, page);
        }

        public List<ArticleListing> GetByListingPageRelatedContentTypeAndEventID(int listing_page_id, int event_id, int take, int page)
        {
            return ListingPageTypes(listing_page_id, ZALTEREX_Event.Category, event_id, take, page);
        }

        public List<ArticleListing> GetByListingPageRelatedContentTypeAndPersonID(int listing_page_id, int person_id, int take, int page)
        {
            return ListingPageTypes(listing_page_id, Personality_Host.Category, person_id, take, page);
        }

        public List<ArticleListing> GetByRelatedContentTypeAndPersonID(int content_type, int sub_content_type, int person_id, int take, int page)
        {
            return Filtered(0, Ids(content_type), Ids(sub_content_type), null, true, take, page, 0, Personality_Host.Category, person_id);
        }

        public List<ArticleListing> GetByListingPageRelatedContentTypeAndRegion(int listing_page_id, List<ArticleContentType> content_types, int region_id, int take, int page, int start = 0)
        {
            return Filtered(listing_page_id, Ids(content_types), null, null, true, take, page, start, Region.Category, region_id);
        }

        public List<ArticleListing> GetByListingPageRelatedContentTypeAndRegion(int listing_page_id, List<ArticleContentType> content_types, List<ArticleSubContentType> sub_content_types, int region_id, int take, int page, int start = 0)
        {
            return Filtered(listing_page_id, Ids(content_types), Ids(sub_content_types), null, true, take, page, start, Region.Category, region_id);
        }

        public List<ArticleListing> GetByListingPageRelatedContentTypeTopicAndRegion(int listing_page_id, List<ArticleContentType> content_types, List<ArticleSubContentType> sub_content_types, List<ArticleSubContentTypeTopic> topics, int region_id, int take, int page, int start = 0)
        {
            return Filtered(listing_page_id, Ids(content_types), Ids(sub_content_types), Ids(topics), true, take, page, start, Region.Category, region_id);
        }

        #endregion

        #region By state and genre

        public List<ArticleListing> GetByListingPageRelatedState(int listing_page_id, int state_id, int content_type, int take, int page, int start = 0)
        {
            return Filtered(listing_page_id, Ids(content_type), null, null, true, take, page, start, StateProvince.Category, state_id);
        }

        public List<ArticleListing> GetByListingPageRelatedStateAndContentType(int listing_page_id, int content_type, int state_id, int website_id, int take, int page, int start = 0)
        {
            return Filtered(listing_page_id, Ids(content_type), null, null, true, take, page, start, StateProvince.Category, state_id, website_id);
        }

        public List<ArticleListing> GetByListingPageRelatedStateAndContentTypeSub(int listing_page_id, int content_type, int sub_content_type, int state_id, int website_id, int take, int page, int start = 0)
        {
            return Filtered(listing_page_id, Ids(content_type), Ids(sub_content_type), null, true, take, page, start, StateProvince.Category, state_id, website_id);
        }

        /// <summary>
        /// Articles of the website whose content type is one of the genre's (slot 3 of the genre).
        /// </summary>
        public List<ArticleListing> GetByGenre(int listing_page_id, int genre_id, int website_id, int take, int page, int start = 0)
        {
            return Filtered(listing_page_id, null, null, null, false, take, page, start, null, 0, website_id, genre_id);
        }

        #endregion

        #region Audio

        /// <summary>
        /// Articles related to the listing page that have a podcast, with the podcast's fields.
        /// </summary>
        public List<AudioArticleListing> GetAudioArticlesByListingPageID(int listing_page_id, int take, int page)
        {
            return Audio(listing_page_id, null, take, page);
        }

        /// <summary>
        /// Articles of the genre (see GetByGenre) that have a podcast.
        /// </summary>
        public List<AudioArticleListing> GetAudioArticlesByGenre(int listing_page_id, int genre_id, int take, int page)
        {
            return Audio(listing_page_id, genre_id, take, page);
        }

        private List<AudioArticleListing> Audio(int listing_page_id, int? genre_id, int take, int page)
        {
            var db = new Database();
            return db.Sproc("get_audioarticlelisting")
                .Parameter("@listing_page_id", listing_page_id)
                .Parameter("@genre_id", genre_id)
                .Parameter("@take", take)
                .Parameter("@page", page)
                .GetTable().ToAudioArticleListings();
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Uses the content types and sub content types related to the listing page; related_category
        /// and related_id name the item (event, person) the articles must have related to them.
        /// </summary>
        private List<ArticleListing> ListingPageTypes(int listing_page_id, int? related_category, int related_id, int take, int page)
        {
            var db = new Database();
            var content_types = db.GetRelated(ArticleContentType.Category, listing_page_id, -1).ToArticleContentTypes();
            var sub_content_types = db.GetRelated(ArticleSubContentType.Category, listing_page_id, -1).ToArticleSubContentTypes();
            return Filtered(listing_page_id, Ids(content_types), Ids(sub_content_types), null, false, take, page, 0, related_category, related_id);
        }

        /// <summary>
        /// Runs get_articlelisting_filtered; a null list or category leaves that filter out. The
        /// listing page (when not 0) gives the order through its listing_order.
        /// </summary>
        private List<ArticleListing> Filtered(int listing_page_id, string content_types, string sub_content_types, string topics, bool with_related,
            int take, int page, int start, int? related_category = null, int related_id = 0, int website_id = 0, int genre_id = 0)
        {
            var db = new Database();
            return db.Sproc("get_articlelisting_filtered")
                .Parameter("@listing_page_id", listing_page_id)
                .Parameter("@content_types", content_types)
                .Parameter("@sub_content_types", sub_content_types)
                .Parameter("@topics", topics)
                .Parameter("@with_related", with_related ? 1 : 0)
                .Parameter("@related_category", related_category)
                .Parameter("@related_id", related_id)
                .Parameter("@website_id", website_id)
                .Parameter("@genre_id", genre_id)
                .Parameter("@take", take)
                .Parameter("@page", page)
                .Parameter("@start", start)
                .GetTable().ToArticleListings();
        }

        /// <summary>
        /// The ids above 0 as a comma list ("12,15"), or null when there are none.
        /// </summary>
        private static string Ids(IEnumerable<int> ids)
        {
            var list = string.Join(",", ids.Where(i => i > 0));
            return list.Length == 0 ? null : list;
        }

        private static string Ids(params int[] ids) { return Ids((IEnumerable<int>)ids); }
        private static string Ids(List<ArticleContentType> items) { return items == null ? null : Ids(items.Select(i => i.id)); }
        private static string Ids(List<ArticleSubContentType> items) { return items == null ? null : Ids(items.Select(i => i.id)); }
        private static string Ids(List<ArticleSubContentTypeTopic> items) { return items == null ? null : Ids(items.Select(i => i.id)); }

        #endregion
    }
}
