/*
 * Web API controller that returns articles assembled from several services and from direct
 * Database queries. Each action wraps its work in try/catch, logs any exception through the
 * inherited log, and returns a placeholder whose cms_name is "FAILED" and whose cms_description
 * carries the exception message. Callers therefore always get a normal response and must check
 * that field to detect failure. The full-data action loads the article first, then attaches
 * related items one lookup at a time, and finally builds a paged listing_set from the article's
 * own content type and sub type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Web.Http;
using Elsavel.Data;

namespace SyroVia.Web
{
    public class ArticleController : BaseController
    {
        /// <summary>
        /// Returns the article with the given id; a null result from the service is turned into an
        /// exception so it ends in the same FAILED placeholder as a database error.
        /// </summary>
        public Elsavel.Data.Articles GetById(int article_id)
        {
            try
            {
                Elsavel.Data.Articles article = new Elsavel.Data.Articles();

                ArticleService service = new ArticleService();
                article = service.GetArticleById(article_id);

                if (article == null)
                {
                    throw new Exception("An article was not returned.");
                }

                return article;
            }
            catch (Exception r)
            {
                log.Exception(r, "Related Article Error");
                Elsavel.Data.Articles serror = new Elsavel.Data.Articles();

                serror.cms_name = "FAILED";
                serror.cms_description = "Exception: " + r.Message;

                return serror;

            }
        }

        /// <summary>
        /// Builds the full article page. Each related item is fetched in turn and assigned only
        /// when found, so fields for missing items keep whatever the loaded article already held.
        /// start and take page only the listing_set built at the end; every other lookup uses its
        /// own fixed arguments.
        /// </summary>
        public Elsavel.Data.Articles GetByIdWithFullDataForSubContentListingPages(int article_id, int start, int take)
        {
            try
            {
                Elsavel.Data.Articles article = new Elsavel.Data.Articles();

                ArticleService service = new ArticleService();
                article = service.GetArticleById(article_id);

                //Add Menu
                MenuService menuservice = new MenuService();
                // Only the first menu returned for argument 6 becomes the sub menu; the tertiary
                // lookup below does the same with 7.
                List<Elsavel.Data.Menu> menus = menuservice.GetMenuAndChildrenRelatedToContent(article_id, 6);
                Elsavel.Data.Menu menu = menus.FirstOrDefault();
                if (menu != null)
                {
                    article.sub_menu = menu;
                }

                List<Elsavel.Data.Menu> tertiarymenus = menuservice.GetMenuAndChildrenRelatedToContent(article_id, 7);
                Elsavel.Data.Menu tertiarymenu = tertiarymenus.FirstOrDefault();
                if (tertiarymenu != null)
                {
                    article.tertiary_menu = tertiarymenu;
                }

                //Ad Tag
                AdTagDisplayService adtagdisplayservice = new AdTagDisplayService();
                // Both ad tag lists are assigned whole when the service returns a non-null list,
                // including an empty one.
                List<Elsavel.Data.AdTagsDisplay> adtag = adtagdisplayservice.GetAdTagsRelatedToContent(article_id);
                if (adtag != null)
                {
                    article.ad_tag_list = adtag;
                }

                //Ad Tag Video
                AdTagVideoService adtagvideoservice = new AdTagVideoService();
                List<Elsavel.Data.AdTagsVideo> adtagvideo = adtagvideoservice.GetAdTagsRelatedToContent(article_id);
                if (adtagvideo != null)
                {
                    article.videoad_tag_list = adtagvideo;
                }

                //Get Hero Photo
                PhotoControllerService photoService = new PhotoControllerService();
                // Only the first photo related with argument 2 becomes the hero photo;
                // FirstOrDefault gives null when there is none.
                Elsavel.Data.Photo heroPhoto = photoService.GetRelatedContent(article_id, 2).FirstOrDefault();
                if (heroPhoto != null)
                {
                    article.hero_photo = heroPhoto;
                }

                //Get Video
                VideoService videoService = new VideoService();
                Elsavel.Data.Video video_item = videoService.GetRelatedContent(Elsavel.Data.Video.Category, article_id).FirstOrDefault();
                if (video_item != null)
                {
                    article.video = video_item;
                }

                Elsavel.Data.Database db = new Elsavel.Data.Database();

                //Get Live Steam
                Elsavel.Data.LiveStream live = db.GetRelated(Elsavel.Data.LiveStream.Category, article_id, -1).ToLiveStream();
                // The live stream, sponsor and gallery are each read with one GetRelated call and
                // mapped to a single object, then attached only when that mapping yields a
                // non-null value.
                if (live != null)
                {
                    article.live_stream = live;
                }

                //Get sponsor
                Elsavel.Data.Sponsor sponsor = db.GetRelated(Elsavel.Data.Sponsor.Category, article_id, -1).ToSponsor();
                if (sponsor != null)
                {
                    article.sponsor = sponsor;
                }

                //Get Gallery Item
                Elsavel.Data.Gallery gallery = db.GetRelated(Elsavel.Data.Gallery.Category, article_id, -1).ToGallery();

                // Gallery photos are looked up by the gallery's own id, not the article's. With
                // three photos, photos holds three items and total_row_count is set to 3; with
                // none, photos becomes an empty list and total_row_count keeps the value the
                // mapper gave it.
                if (gallery != null)
                {
                    PhotoControllerService photoService2 = new PhotoControllerService();
                    List<Elsavel.Data.Photo> gphotos = photoService2.GetRelatedContent(gallery.id, -1);

                    if (gphotos.Count > 0)
                    {
                        gallery.photos = gphotos;
                        gallery.total_row_count = gphotos.Count;
                    }
                    else
                    {
                        gallery.photos = new List<Elsavel.Data.Photo>();
                    }

                    article.gallery = gallery;
                }

                //Get Podcast
                List<Elsavel.Data.PodCast> pcast = db.GetRelated(Elsavel.Data.PodCast.Category, article_id, 20).ToPodCasts();

                // Only the first podcast is attached; the count check keeps pcast[0] from being
                // read on an empty list.
                if (pcast != null && pcast.Count > 0)
                {
                    article.podcast_audio = pcast[0];
                }

                //Get Product
                List<Elsavel.Data.Product> prd = db.GetRelated(Elsavel.Data.Product.Category, article_id, 21).ToProducts();

                // Products and regions are attached as whole lists whenever the mapping returns
                // non-null, so an empty list replaces any earlier value.
                if (prd != null)
                {
                    article.product_list = prd;
                }

                //Get Region
                List<Elsavel.Data.Region> viewingcities = db.GetRelated(Elsavel.Data.Region.Category, article_id, 28).ToRegions();

                if (viewingcities != null)
                {
                    article.region_list = viewingcities;
                }

                //Get Genre
                string genre_query = "select * from [vw_ArticleListing_and_Genre] where id=" + article_id;

                // The genre id is read from this article's row in the vw_ArticleListing_and_Genre
                // view, and a second Get by that id maps the genre itself.
                Elsavel.Data.ArticleListing feature_content_data_2 = db.Query(genre_query).GetTable().ToArticleListing();
                int genre_id = feature_content_data_2.genre_id;

                article.genre = db.Get(genre_id).ToGenre();

                //Get Video Article Listing from Related
                ArticleListingService alservice2 = new ArticleListingService();

                List<Elsavel.Data.ArticleListing> arvc = new List<Elsavel.Data.ArticleListing>();

                // Articles related to this article are stored unfiltered as
                // videoArticleListing_list.
                arvc = alservice2.GetArticlesRelatedTo(article_id);

                article.videoArticleListing_list = arvc;

                //get data for related videos
                List<Elsavel.Data.ArticleListing> arvcat = new List<Elsavel.Data.ArticleListing>();

                // Related content types come from the cached lookup with an expiry 7200 seconds
                // (two hours) from now. The article's own content type id is added first, so
                // artyid always holds at least one entry.
                List<Elsavel.Data.ArticleContentType> artcontype = db.GetRelatedCached(Elsavel.Data.ArticleContentType.Category, article.id, DateTime.Now.AddSeconds(7200), -1).ToArticleContentTypes();
                List<int> artyid = new List<int>();
                artyid.Add(article.article_content_type);
                foreach (Elsavel.Data.ArticleContentType addartyp in artcontype)
                {
                    artyid.Add(addartyp.id);
                }

                // The sub content type list is built the same way: seeded with the article's own
                // sub type, then extended with related ids from the same two-hour cached lookup.
                List<Elsavel.Data.ArticleSubContentType> artsubcontype = db.GetRelatedCached(Elsavel.Data.ArticleSubContentType.Category, article.id, DateTime.Now.AddSeconds(7200), -1).ToArticleSubContentTypes();
                List<int> artsubyid = new List<int>();
                artsubyid.Add(article.article_sub_content_type);
                foreach (Elsavel.Data.ArticleSubContentType addartsubtyp in artsubcontype)
                {
                    artsubyid.Add(addartsubtyp.id);
                }

                int sctyid = article.article_content_type;
                int sctysubid = article.article_sub_content_type;

                // Both lists were seeded above, so both counts are at least one and this branch
                // queries by the article's own content type and sub type with take, start and 0.
                if (artyid.Count > 0 && artsubyid.Count > 0)
                {
                    arvcat = alservice2.GetByArticleContentType(sctyid, sctysubid, take, start, 0);
                }
                else if (sctyid > 0)
                {
                    arvcat = alservice2.GetByArticleContentType(sctyid, 0, take, start, 0);
                }
                else
                {
                    Elsavel.Data.ListingSet listset5 = new Elsavel.Data.ListingSet();
                    Elsavel.Data.ListDetails listdetail5 = new Elsavel.Data.ListDetails();
                    listdetail5.row_count = 0;
                    listdetail5.start = start;
                    listdetail5.take = take;
                    listset5.article_listing = new List<Elsavel.Data.ArticleListing>();
                    listset5.list_details = listdetail5;
                    article.listing_set = listset5;
                }

                // row_count is read from the first row's total_row_count. Example: with start 10,
                // take 5 and a first row whose total_row_count is 42, the set gets row_count 42,
                // start 10 and take 5.
                if (arvcat != null && arvcat.Count > 0)
                {
                    Elsavel.Data.ListingSet listset4 = new Elsavel.Data.ListingSet();
                    Elsavel.Data.ListDetails listdetail4 = new Elsavel.Data.ListDetails();
                    listdetail4.row_count = arvcat[0].total_row_count;
                    listdetail4.start = start;
                    listdetail4.take = take;
                    listset4.article_listing = arvcat;
                    listset4.list_details = listdetail4;
                    article.listing_set = listset4;
                }
                else
                {
                    // An empty or null result still produces a listing_set with an empty list and
                    // row_count 0, replacing any set assigned earlier, so listing_set is always
                    // assigned on success.
                    Elsavel.Data.ListingSet listset4 = new Elsavel.Data.ListingSet();
                    Elsavel.Data.ListDetails listdetail4 = new Elsavel.Data.ListDetails();
                    listdetail4.row_count = 0;
                    listdetail4.start = start;
                    listdetail4.take = take;
                    listset4.article_listing = new List<Elsavel.Data.ArticleListing>();
                    listset4.list_details = listdetail4;
                    article.listing_set = listset4;
                }

                if (article == null)
                {
                    throw new Exception("An article was not returned.");
                }
                return article;
            }
            catch (Exception r)
            {
                log.Exception(r, "Related Article Error");
                Elsavel.Data.Articles serror = new Elsavel.Data.Articles();

                serror.cms_name = "FAILED";
                serror.cms_description = "Exception: " + r.Message;

                return serror;

            }
        }

        /// <summary>
        /// Returns the articles related to id within category through ArticleService. A null or
        /// empty list is raised as an exception, so the caller gets a one-item list holding the
        /// FAILED placeholder rather than an empty list.
        /// </summary>
        public List<Elsavel.Data.Articles> GetRelated(int category, int id, int start = 0, int take = 0)
        {
            try
            {
                List<Elsavel.Data.Articles> article = new List<Elsavel.Data.Articles>();

                ArticleService service = new ArticleService();
                article = service.GetRelatedContent(category, id);

                if ((article == null) || (article.Count == 0))
                {
                    throw new Exception("No related articles were returned.");
                }

                return article;
            }
            catch (Exception r)
            {
                log.Exception(r, "Related Article Error");
                Elsavel.Data.Articles serror = new Elsavel.Data.Articles();
                List<Elsavel.Data.Articles> serrors = new List<Elsavel.Data.Articles>();
                serror.cms_name = "FAILED";
                serror.cms_description = "Exception: " + r.Message;
                serrors.Add(serror);
                return serrors;

            }

        }

    }
}
