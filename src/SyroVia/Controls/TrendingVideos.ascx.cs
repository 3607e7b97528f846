/*
 * Renders video lists as a user control. OnLoad sets public caching on the response, picks the
 * video listing URL from the site type, and sets the headline. It then binds the trending list to
 * one of four repeaters and binds the can't-miss list to its own repeater. Each repeater's
 * ItemCreated handler builds the item's detail links, genre tag and thumbnail fallback from the
 * bound video. The handlers read VideoListingURL, TrendingSubGenre, TrendingGenre and thisPage, so
 * binding must stay after those are set in OnLoad. The video lists and the trending topic,
 * subgenre and genre are assigned from outside, as nothing here sets them.
 */
namespace SyroVia.Controls
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Web;
    using System.Web.Security;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using Elsavel;
    using Elsavel.Data;

    public partial class TrendingVideos : BaseUserControl
    {
        /// <summary>
        /// Assigned from BasePage at the start of OnLoad. TrendingVideoRepeater_ItemCreated reads
        /// its websiteID, which works because the repeaters are bound later in the same OnLoad.
        /// </summary>
        public BasePage thisPage;
        /// <summary>
        /// Set only when the trending list has items. It is "Recent" unless TrendingSubGenre and
        /// its relatedListingPage are both present, in which case it takes the subgenre's
        /// display_name_headline.
        /// </summary>
        public String Headline;
        /// <summary>
        /// Stays null for site types other than magazine, magazinepremium and portal. The item
        /// handlers call Substring on it to get the fallback listing segment for detail links.
        /// </summary>
        public String VideoListingURL;

        /// <summary>
        /// Read only in OnLoad and never assigned here, so it must be set before the control loads.
        /// A null list is passed through Safe() before Any() is called.
        /// </summary>
        public List<Elsavel.Data.Video> TrendingVideoList { get; set; }
        /// <summary>
        /// Bound to CantMissVideoRepeater for every site type, microsite or not, whenever it has
        /// items.
        /// </summary>
        public List<Elsavel.Data.Video> CantMissVideoList { get; set; }

        public string SeeAllVideosURL { get; set; }
        public string bylinetext { get; set; }

        public Helper helper = new Helper();

        /// <summary>
        /// Decides the headline. In the microsite, magazine and magazinepremium-free handlers it
        /// also outranks the video's own subgenres when choosing the listing page id used in detail
        /// links.
        /// </summary>
        public SubGenreTopic TrendingSubGenreTopic { get; set; }
        public SubGenre TrendingSubGenre { get; set; }
        /// <summary>
        /// Only tested for null, in MicroTrendingVideoRepeater_ItemCreated. The genre used there
        /// comes from the video's own genre_list.
        /// </summary>
        public Genre TrendingGenre { get; set; }
        /// <summary>
        /// When true, TrendingVideoRepeater is bound whatever the site type is.
        /// </summary>
        public bool IsMicroSite { get; set; }
        /// <summary>
        /// When non-empty, it replaces the homepage's video_listing_url. This applies only on
        /// magazine site types whose cached magazine homepage IsSet.
        /// </summary>
        public string salesVideosUrl { get; set; }


        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);
                thisPage = BasePage;

                // The response expires 4800 seconds (80 minutes) from now. Public lets shared
                // caches store it, and SetValidUntilExpires(true) makes the ASP.NET output cache
                // ignore client cache-control headers until expiry. These settings cover the whole
                // page response, not just this control.
                Response.Cache.SetExpires(DateTime.Now.AddSeconds(4800));
                Response.Cache.SetCacheability(HttpCacheability.Public);
                Response.Cache.SetValidUntilExpires(true);


                // Set See All Link
                if (thisPage.website.website_type.ToLowerInvariant() == "magazine" || thisPage.website.website_type.ToLowerInvariant() == "magazinepremium")
                {
                    // The homepage comes from the page's cache, keyed by cacheKeyHomePage, the
                    // magazine homepage id and the website id.
                    var magHome = thisPage.GetMagazineHomePageFromCache(thisPage.cacheKeyHomePage, thisPage.website.magazine_homepage.id, thisPage.website.id);
                    // The fallback order is salesVideosUrl, then the homepage's video_listing_url,
                    // then the fragment "#videoListingURL_Not_Set_on_Homepage". That fragment has
                    // no slash, so the handlers' Substring keeps the whole string as the listing
                    // segment.
                    if (magHome.IsSet())
                    {
                        if (salesVideosUrl != null && salesVideosUrl.Length > 0)
                        {
                            VideoListingURL = salesVideosUrl;
                        }
                        else if (magHome.video_listing_url.IsSet())
                        {
                            VideoListingURL = magHome.video_listing_url;
                        }
                        else
                            VideoListingURL = "#videoListingURL_Not_Set_on_Homepage";
                    }
                    else
                        VideoListingURL = "#videoListingURL_Not_Set_on_Homepage";

                }
                else if (thisPage.website.website_type.ToLowerInvariant() == "portal")
                {
                    // A portal gets this fixed path, ignoring salesVideosUrl and the homepage.
                    VideoListingURL = "/watchlisting/watch-all/369728";
                }

                // The Headline and trending binding run only when the list has at least one item.
                if (TrendingVideoList.Safe().Any())
                {

                    if (TrendingSubGenre == null || TrendingSubGenre.relatedListingPage == null)
                        Headline = "Recent";
                    else
                        Headline = TrendingSubGenre.display_name_headline;



                    if (TrendingVideoList != null && TrendingVideoList.Count > 0)
                    {
                        // Only one repeater is bound, checked in this order: microsite first, then
                        // portal, magazine and magazinepremium. Any other site type binds no
                        // trending repeater.
                        if (IsMicroSite)
                        {
                            TrendingVideoRepeater.DataSource = TrendingVideoList;
                            TrendingVideoRepeater.DataBind();
                        }
                        else if (thisPage.website.website_type.ToLowerInvariant() == "portal")
                        {
                            TrendingVideoRepeater2.DataSource = TrendingVideoList;
                            TrendingVideoRepeater2.DataBind();
                        }
                        else if (thisPage.website.website_type.ToLowerInvariant() == "magazine")
                        {
                            PopularVideoRepeater.DataSource = TrendingVideoList;
                            PopularVideoRepeater.DataBind();
                        }
                        else if (thisPage.website.website_type.ToLowerInvariant() == "magazinepremium")
                        {
                            PopularVideosPremium.DataSource = TrendingVideoList;
                            PopularVideosPremium.DataBind();

                        }
                    }
                }

                // The can't-miss list is bound independently of the trending list, so either can
                // render alone.
                if (CantMissVideoList.Safe().Any())
                {

                    if (CantMissVideoList != null && CantMissVideoList.Count > 0)
                    {

                        CantMissVideoRepeater.DataSource = CantMissVideoList;
                        CantMissVideoRepeater.DataBind();
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is logged with its message and then thrown again, so a failure
                // still stops the page after being recorded.
                log.Exception(ex, ex.Message);
                throw ex;
            }
        }
        /// <summary>
        /// Builds a microsite item's detail link, genre link and name, and date pill. The listing
        /// page id in the link comes from TrendingSubGenre's listing page when TrendingSubGenre is
        /// set. Otherwise it comes from the listing page of the video's first existing genre when
        /// TrendingGenre is set, and otherwise from the last segment of VideoListingURL.
        /// </summary>
        protected void MicroTrendingVideoRepeater_ItemCreated(object sender, RepeaterItemEventArgs e)
        {
            // DataItem is null for header, footer and separator items, and for items rebuilt from
            // view state without binding. The null check skips those items.
            Elsavel.Data.Video CurrentVideo = (Elsavel.Data.Video)e.Item.DataItem;
            if (CurrentVideo != null)
            {
                string linkTitle = "";
                // The link title prefers link_headline and falls back to display_name_headline
                // when link_headline is not set. Either one is passed through
                // ToNonSpecialCharacters before cleanup together with friendly_url.
                if (CurrentVideo.link_headline.IsSet()) { linkTitle = helper.CleanUpFriendlyURL(CurrentVideo.friendly_url, CurrentVideo.link_headline.ToNonSpecialCharacters()); }
                else
                { linkTitle = helper.CleanUpFriendlyURL(CurrentVideo.friendly_url, CurrentVideo.display_name_headline.ToNonSpecialCharacters()); }

                string ListingURLFriendly = "";
                // Keeps only the text after the last slash of VideoListingURL; for
                // "/watchlisting/watch-all/369728" that is "369728". With no slash, LastIndexOf
                // gives -1, so the whole string is kept. VideoListingURL must be non-null here,
                // which OnLoad ensures for portal and magazine sites.
                ListingURLFriendly = VideoListingURL.Substring(VideoListingURL.LastIndexOf("/") + 1);

                // Pill is optional in the template. It receives the formatted video date only if
                // present.
                if ((Literal)e.Item.FindControl("Pill") != null)
                    ((Literal)e.Item.FindControl("Pill")).Text = helper.FormatVideoDate(CurrentVideo);


                //get genres.
                List<SubGenre> sub_genre_list = db.GetRelated(SubGenre.Category, CurrentVideo.id).ToSubGenres();
                // Stored on the video so the item's template bindings can read it. ItemCreated
                // runs before the item itself is data-bound.
                CurrentVideo.subgenre_list = sub_genre_list;
                string url = "";

                if (TrendingSubGenre != null)
                {
                    Elsavel.Data.ListingPage listingPage = db.GetRelated(Elsavel.Data.ListingPage.Category, TrendingSubGenre.id).ToListingPage();


                    // When TrendingSubGenre has a listing page, the VideoGenreURLMicro and
                    // VideoGenreName literals are written without a null check. The template must
                    // therefore contain both.
                    if (listingPage != null)
                    {
                        ((Literal)e.Item.FindControl("VideoGenreURLMicro")).Text = "/watchlisting/{0}/{1}".Plug(helper.CleanUpFriendlyURL(listingPage.friendly_url, listingPage.link_headline.ToNonSpecialCharacters()), listingPage.id);
                        ((Literal)e.Item.FindControl("VideoGenreName")).Text = listingPage.display_name_headline;
                        url = "/videodetail/{0}/{1}/{2}".Plug(linkTitle, listingPage.id, CurrentVideo.id);
                    }
                    else
                    {
                        url = "/videodetail/{0}/{1}/{2}".Plug(linkTitle, ListingURLFriendly, CurrentVideo.id);
                    }

                }
                else
                {
                    if (TrendingGenre != null)
                    {
                        if (CurrentVideo.genre_list != null && CurrentVideo.genre_list.Count > 0)
                        {
                            // The first genre in the video's existing genre_list is used. If that
                            // genre or its listing page does not resolve, url stays empty and
                            // every link literal below gets an empty string.
                            Elsavel.Data.Genre genre = CurrentVideo.genre_list.Count > 0 ? db.Get(CurrentVideo.genre_list[0].id).ToGenre() : null;
                            if (genre != null)
                            {
                                Elsavel.Data.ListingPage listingPage = db.GetRelated(Elsavel.Data.ListingPage.Category, genre.id).ToListingPage();
                                if (listingPage != null)
                                {
                                    ((Literal)e.Item.FindControl("VideoGenreURL")).Text = "/watchlisting/{0}/{1}".Plug(helper.CleanUpFriendlyURL(listingPage.friendly_url, listingPage.link_headline.ToNonSpecialCharacters()), listingPage.id);
                                    ((Literal)e.Item.FindControl("VideoGenreName")).Text = listingPage.display_name_headline;
                                    url = "/videodetail/{0}/{1}/{2}".Plug(linkTitle, listingPage.id, CurrentVideo.id);
                                }
                            }
                        }
                        else
                        {
                            url = "/videodetail/{0}/{1}/{2}".Plug(linkTitle, ListingURLFriendly, CurrentVideo.id);
                        }
                    }
                    else
                    {
                        url = "/videodetail/{0}/{1}/{2}".Plug(linkTitle, ListingURLFriendly, CurrentVideo.id);
                    }
                }

                // The same url goes to up to six link literals. Any literal absent from the item's
                // template is skipped.
                if ((Literal)e.Item.FindControl("VideoFriendlyURL") != null)
                    ((Literal)e.Item.FindControl("VideoFriendlyURL")).Text = url;
                if ((Literal)e.Item.FindControl("VideoFriendlyURL2") != null)
                    ((Literal)e.Item.FindControl("VideoFriendlyURL2")).Text = url;

                if ((Literal)e.Item.FindControl("VideoFriendlyURL3") != null)
                    ((Literal)e.Item.FindControl("VideoFriendlyURL3")).Text = url;
                if ((Literal)e.Item.FindControl("VideoFriendlyURL4") != null)
                    ((Literal)e.Item.FindControl("VideoFriendlyURL4")).Text = url;
                if ((Literal)e.Item.FindControl("VideoFriendlyURL5") != null)
                    ((Literal)e.Item.FindControl("VideoFriendlyURL5")).Text = url;
                if ((Literal)e.Item.FindControl("VideoFriendlyURL6") != null)
                    ((Literal)e.Item.FindControl("VideoFriendlyURL6")).Text = url;

                // A null or empty large thumbnail is replaced by hero_image_url, so the template's
                // thumbnail binding always gets an image when a hero image exists.
                if (CurrentVideo.large_thumbnail_image_url != null)
                {
                    if (CurrentVideo.large_thumbnail_image_url.Length == 0)
                    {
                        CurrentVideo.large_thumbnail_image_url = CurrentVideo.hero_image_url;
                    }
                }
                else
                {
                    CurrentVideo.large_thumbnail_image_url = CurrentVideo.hero_image_url;
                }

                // This runs after linkTitle has been built, so it affects only what the template's
                // bindings show, not the detail url.
                CurrentVideo.link_headline = CurrentVideo.link_headline.ToNonSpecialCharacters();
            }
        }

        /// <summary>
        /// Builds a portal item's date subtitle, genre tag and detail link. The genre is the first
        /// one in a freshly looked-up genre_list; when it has no listing page, the last segment of
        /// VideoListingURL is used instead.
        /// </summary>
        protected void PortalTrendingVideoRepeater_ItemCreated(object sender, RepeaterItemEventArgs e)
        {
            Elsavel.Data.Video CurrentVideo = (Elsavel.Data.Video)e.Item.DataItem;
            string url = "";

            if (CurrentVideo != null)
            {
                string linkTitle = "";
                if (CurrentVideo.link_headline.IsSet()) { linkTitle = helper.CleanUpFriendlyURL(CurrentVideo.friendly_url, CurrentVideo.link_headline.ToNonSpecialCharacters()); }
                else
                { linkTitle = helper.CleanUpFriendlyURL(CurrentVideo.friendly_url, CurrentVideo.display_name_headline.ToNonSpecialCharacters()); }

                // sub_title is overwritten with the formatted date so the template binds the date
                // in that field.
                CurrentVideo.sub_title = helper.FormatVideoDate(CurrentVideo);


                string ListingURLFriendly = "";
                ListingURLFriendly = VideoListingURL.Substring(VideoListingURL.LastIndexOf("/") + 1);

                // This replaces whatever genre_list the video carried before, for every item.
                CurrentVideo.genre_list = db.GetRelated(Genre.Category, CurrentVideo.id, 2).ToGenres();

                if (CurrentVideo.genre_list != null && CurrentVideo.genre_list.Count > 0)
                {
                    Elsavel.Data.ListingPage listingPage = new Elsavel.Data.ListingPage();
                    listingPage = db.GetRelated(Elsavel.Data.ListingPage.Category, CurrentVideo.genre_list[0].id).ToListingPage();

                    // When found, the listing page fills Pill2 with a tag anchor to /watchlisting/
                    // and the listing page's display name. Otherwise VideoGenreURLPortal is
                    // cleared. Neither literal is null-checked, so the template must hold
                    // whichever one the branch writes.
                    if (listingPage != null)
                    {

                        ((Literal)e.Item.FindControl("Pill2")).Text = "<a href='/watchlisting/{0}/{1}' class='tag btn'>{2}</a>".Plug(helper.CleanUpFriendlyURL(listingPage.friendly_url, listingPage.link_headline.ToNonSpecialCharacters()), listingPage.id, listingPage.display_name_headline);
                        url = "/videodetail/{0}/{1}/{2}".Plug(linkTitle, listingPage.id, CurrentVideo.id);
                    }
                    else
                    {
                        url = "/videodetail/{0}/{1}/{2}".Plug(linkTitle, ListingURLFriendly, CurrentVideo.id);
                        ((Literal)e.Item.FindControl("VideoGenreURLPortal")).Text = "";
                    }
                }
                else
                {
                    url = "/videodetail/{0}/{1}/{2}".Plug(linkTitle, ListingURLFriendly, CurrentVideo.id);
                    ((Literal)e.Item.FindControl("VideoGenreURLPortal")).Text = "";
                }




                // Only the fourth to sixth link literals are set for portal items.
                if ((Literal)e.Item.FindControl("VideoFriendlyURL4") != null)
                    ((Literal)e.Item.FindControl("VideoFriendlyURL4")).Text = url;
                if ((Literal)e.Item.FindControl("VideoFriendlyURL5") != null)
                    ((Literal)e.Item.FindControl("VideoFriendlyURL5")).Text = url;
                if ((Literal)e.Item.FindControl("VideoFriendlyURL6") != null)
                    ((Literal)e.Item.FindControl("VideoFriendlyURL6")).Text = url;


                if (CurrentVideo.large_thumbnail_image_url != null)
                {
                    if (CurrentVideo.large_thumbnail_image_url.Length == 0)
                    {
                        CurrentVideo.large_thumbnail_image_url = CurrentVideo.hero_image_url;
                    }
                }
                else
                {
                    CurrentVideo.large_thumbnail_image_url = CurrentVideo.hero_image_url;
                }

                CurrentVideo.link_headline = CurrentVideo.link_headline.ToNonSpecialCharacters();
            }
        }




        /// <summary>
        /// Builds a magazine item's detail link, genre tag and genre title. The first choice is the
        /// listing page of the video's first subgenre topic. Next comes the listing page of
        /// TrendingSubGenre, or of the video's first subgenre when no trending subgenre is set.
        /// Last, the VideoListingURL segment is used with that subgenre's name as the tag.
        /// </summary>
        protected void TrendingVideoRepeater_ItemCreated(object sender, RepeaterItemEventArgs e)
        {
            Elsavel.Data.Video CurrentVideo = (Elsavel.Data.Video)e.Item.DataItem;
            string url = "";
            string genreName = "";

            if (CurrentVideo != null)
            {
                string linkTitle = "";
                if (CurrentVideo.link_headline.IsSet()) { linkTitle = helper.CleanUpFriendlyURL(CurrentVideo.friendly_url, CurrentVideo.link_headline.ToNonSpecialCharacters()); }
                else
                { linkTitle = helper.CleanUpFriendlyURL(CurrentVideo.friendly_url, CurrentVideo.display_name_headline.ToNonSpecialCharacters()); }

                // The formatted date replaces sub_title, as in the portal handler.
                CurrentVideo.sub_title = helper.FormatVideoDate(CurrentVideo);

                string ListingURLFriendly = "";
                ListingURLFriendly = VideoListingURL.Substring(VideoListingURL.LastIndexOf("/") + 1);

                // The topic lookup is per website, with the result kept until now plus
                // BasePage.cacheSecondsLong seconds.
                var subGenreTopics = db.GetRelatedItemsWithWebsiteCache(SubGenreTopic.Category, CurrentVideo.id, thisPage.websiteID, DateTime.Now.AddSeconds(BasePage.cacheSecondsLong)).ToSubGenreTopics();

                if (subGenreTopics != null && subGenreTopics.Count > 0)
                {
                    Elsavel.Data.ListingPage listingPage = new Elsavel.Data.ListingPage();
                    listingPage = db.GetRelated(Elsavel.Data.ListingPage.Category, subGenreTopics[0].id).ToListingPage();

                    if (listingPage != null)
                    {

                        url = "/videodetail/{0}/{1}/{2}".Plug(linkTitle, listingPage.id, CurrentVideo.id);
                        // The tag anchor's href is the video's own detail url, not the listing
                        // page's url; only its text is the listing page name.
                        if ((Literal)e.Item.FindControl("VideoGenreURLMag") != null)
                            ((Literal)e.Item.FindControl("VideoGenreURLMag")).Text = "<a href='{0}' class='tag btn'>{1}</a>".Plug(url, listingPage.display_name_headline);
                        if ((Literal)e.Item.FindControl("VideoGenreURLNet") != null)
                            ((Literal)e.Item.FindControl("VideoGenreURLNet")).Text = "<a href='{0}' class='tag btn'>{1}</a>".Plug(url, listingPage.display_name_headline);

                        genreName = listingPage.display_name_headline;
                    }
                    else
                    {
                        // Subgenres are looked up only when the first topic has no listing page.
                        // If the video has no subgenres here, url and genreName stay empty.
                        var subGenreList = db.GetRelatedItemsWithWebsiteCache(SubGenre.Category, CurrentVideo.id, thisPage.websiteID, DateTime.Now.AddSeconds(BasePage.cacheSecondsLong)).ToSubGenres();
                        if (subGenreList != null && subGenreList.Count > 0)
                        {
                            Elsavel.Data.ListingPage subGenreListingPage = new Elsavel.Data.ListingPage();
                            // TrendingSubGenre outranks the video's own first subgenre when both
                            // exist.
                            if (TrendingSubGenre != null)
                                subGenreListingPage = db.GetRelated(Elsavel.Data.ListingPage.Category, TrendingSubGenre.id).ToListingPage();
                            else
                                subGenreListingPage = db.GetRelated(Elsavel.Data.ListingPage.Category, subGenreList[0].id).ToListingPage();


                            if (subGenreListingPage != null)
                            {
                                url = "/videodetail/{0}/{1}/{2}".Plug(linkTitle, subGenreListingPage.id, CurrentVideo.id);
                                if ((Literal)e.Item.FindControl("VideoGenreURLMag") != null)
                                    ((Literal)e.Item.FindControl("VideoGenreURLMag")).Text = "<a href='{0}' class='tag btn'>{1}</a>".Plug(url, subGenreListingPage.display_name_headline);
                                if ((Literal)e.Item.FindControl("VideoGenreURLNet") != null)
                                    ((Literal)e.Item.FindControl("VideoGenreURLNet")).Text = "<a href='{0}' class='tag btn'>{1}</a>".Plug(url, subGenreListingPage.display_name_headline);

                                genreName = subGenreListingPage.display_name_headline;
                            }
                            else
                            {
                                // Reached only when a subgenre list exists but no listing page
                                // resolves; the tag text then comes from TrendingSubGenre, or the
                                // video's first subgenre when no trending subgenre is set.
                                url = "/videodetail/{0}/{1}/{2}".Plug(linkTitle, ListingURLFriendly, CurrentVideo.id);

                                if ((Literal)e.Item.FindControl("VideoGenreURLMag") != null)
                                    ((Literal)e.Item.FindControl("VideoGenreURLMag")).Text = "<a href='{0}' class='tag btn'>{1}</a>".Plug(url, (TrendingSubGenre ?? subGenreList[0]).display_name_headline);
                                if ((Literal)e.Item.FindControl("VideoGenreURLNet") != null)
                                    ((Literal)e.Item.FindControl("VideoGenreURLNet")).Text = "<a href='{0}' class='tag btn'>{1}</a>".Plug(url, (TrendingSubGenre ?? subGenreList[0]).display_name_headline);

                                genreName = (TrendingSubGenre ?? subGenreList[0]).display_name_headline;
                            }

                        }
                    }
                }
                else
                {
                    var subGenreList = db.GetRelatedItemsWithWebsiteCache(SubGenre.Category, CurrentVideo.id, thisPage.websiteID, DateTime.Now.AddSeconds(BasePage.cacheSecondsLong)).ToSubGenres();
                    // This branch is entered when either a trending subgenre is set or the video
                    // has subgenres. As a result, the subGenreList[0] reads below happen only when
                    // TrendingSubGenre is null and the list has items.
                    if (TrendingSubGenre != null || (subGenreList != null && subGenreList.Count > 0))
                    {
                        Elsavel.Data.ListingPage subGenreListingPage = new Elsavel.Data.ListingPage();
                        if (TrendingSubGenre != null)
                            subGenreListingPage = db.GetRelated(Elsavel.Data.ListingPage.Category, TrendingSubGenre.id).ToListingPage();
                        else
                            subGenreListingPage = db.GetRelated(Elsavel.Data.ListingPage.Category, subGenreList[0].id).ToListingPage();


                        if (subGenreListingPage != null)
                        {
                            url = "/videodetail/{0}/{1}/{2}".Plug(linkTitle, subGenreListingPage.id, CurrentVideo.id);
                            if ((Literal)e.Item.FindControl("VideoGenreURLMag") != null)
                                ((Literal)e.Item.FindControl("VideoGenreURLMag")).Text = "<a href='{0}' class='tag btn'>{1}</a>".Plug(url, subGenreListingPage.display_name_headline);
                            if ((Literal)e.Item.FindControl("VideoGenreURLNet") != null)
                                ((Literal)e.Item.FindControl("VideoGenreURLNet")).Text = "<a href='{0}' class='tag btn'>{1}</a>".Plug(url, subGenreListingPage.display_name_headline);

                            genreName = subGenreListingPage.display_name_headline;
                        }
                        else
                        {
                            // The tag text here reads TrendingSubGenre, or the video's first
                            // subgenre when no trending subgenre is set.
                            url = "/videodetail/{0}/{1}/{2}".Plug(linkTitle, ListingURLFriendly, CurrentVideo.id);

                            if ((Literal)e.Item.FindControl("VideoGenreURLMag") != null)
                                ((Literal)e.Item.FindControl("VideoGenreURLMag")).Text = "<a href='{0}' class='tag btn'>{1}</a>".Plug(url, (TrendingSubGenre ?? subGenreList[0]).display_name_headline);
                            if ((Literal)e.Item.FindControl("VideoGenreURLNet") != null)
                                ((Literal)e.Item.FindControl("VideoGenreURLNet")).Text = "<a href='{0}' class='tag btn'>{1}</a>".Plug(url, (TrendingSubGenre ?? subGenreList[0]).display_name_headline);

                            genreName = (TrendingSubGenre ?? subGenreList[0]).display_name_headline;
                        }
                    }
                }

                // Up to four link literals receive the url. An empty url is written when no branch
                // above resolved one.
                if ((Literal)e.Item.FindControl("VideoFriendlyURL") != null)
                    ((Literal)e.Item.FindControl("VideoFriendlyURL")).Text = url;
                if ((Literal)e.Item.FindControl("VideoFriendlyURL2") != null)
                    ((Literal)e.Item.FindControl("VideoFriendlyURL2")).Text = url;

                if ((Literal)e.Item.FindControl("VideoFriendlyURL3") != null)
                    ((Literal)e.Item.FindControl("VideoFriendlyURL3")).Text = url;
                if ((Literal)e.Item.FindControl("VideoFriendlyURL4") != null)
                    ((Literal)e.Item.FindControl("VideoFriendlyURL4")).Text = url;

                // genreName is empty when neither a topic nor a subgenre produced a name.
                if ((Literal)e.Item.FindControl("VideoGenreTitle") != null)
                    ((Literal)e.Item.FindControl("VideoGenreTitle")).Text = genreName;

                // The same null-or-empty thumbnail fallback to hero_image_url as in the other
                // handlers.
                if (CurrentVideo.large_thumbnail_image_url != null)
                {
                    if (CurrentVideo.large_thumbnail_image_url.Length == 0)
                    {
                        CurrentVideo.large_thumbnail_image_url = CurrentVideo.hero_image_url;
                    }
                }
                else
                {
                    CurrentVideo.large_thumbnail_image_url = CurrentVideo.hero_image_url;
                }

                // Normalized last, so the detail url built above used the unstripped
                // link_headline.
                CurrentVideo.link_headline = CurrentVideo.link_headline.ToNonSpecialCharacters();
            }
        }

        /// <summary>
        /// Builds a premium item's link under its show. Items whose show id is 0 or whose show does
        /// not resolve are hidden.
        /// </summary>
        protected void PremiumPopularVideosRepeater_ItemCreated(object sender, RepeaterItemEventArgs e)
        {

            Elsavel.Data.Video CurrentVideo = (Elsavel.Data.Video)e.Item.DataItem;

            try
            {
                string url = "";
                if (CurrentVideo != null)
                {
                    // The video's show id is passed to Get, and the result is converted with
                    // ToShow. A missing show yields null here and is handled on the next line.
                    Elsavel.Data.Show video_show_url = db.Get(CurrentVideo.show).ToShow();


                    if (video_show_url == null || CurrentVideo.show == 0)
                    { //video doesn't have a show! so don't show it.
                        // Hiding the item keeps it out of the rendered output. Reassigning
                        // CurrentVideo affects only this local, not the bound object.
                        CurrentVideo = new Video();
                        e.Item.Visible = false;
                    }
                    else
                    {
                        // The show segment of the link comes from the show's FriendlyUrl and
                        // Title.
                        string ShowUrl = helper.CleanUpFriendlyURL(video_show_url.FriendlyUrl, video_show_url.Title);

                        string linkTitle = "";
                        if (CurrentVideo.link_headline.IsSet()) { linkTitle = helper.CleanUpFriendlyURL(CurrentVideo.friendly_url, CurrentVideo.link_headline.ToNonSpecialCharacters()); }
                        else
                        { linkTitle = helper.CleanUpFriendlyURL(CurrentVideo.friendly_url, CurrentVideo.display_name_headline.ToNonSpecialCharacters()); }

                        CurrentVideo.sub_title = helper.FormatVideoDate(CurrentVideo);

                        if (video_show_url != null)
                        {
                            // The show segment is followed by the show's ID, then the video's link
                            // title and id, under the onlineexclusivepremium videos path.
                            url = "/onlineexclusivepremium/{0}/videos/{1}/{2}/{3}".Plug(ShowUrl, video_show_url.ID, linkTitle, CurrentVideo.id);
                        }

                        if ((Literal)e.Item.FindControl("VideoFriendlyURLPremium") != null)
                        {
                            ((Literal)e.Item.FindControl("VideoFriendlyURLPremium")).Text = url;
                        }
                        if ((Literal)e.Item.FindControl("VideoFriendlyURLPremium2") != null)
                        {
                            ((Literal)e.Item.FindControl("VideoFriendlyURLPremium2")).Text = url;
                        }

                        // The DVD thumbnail literal is written only when the show has a non-empty
                        // dvd_thumbnail_image_url.
                        if ((Literal)e.Item.FindControl("show_dvd_thumbnail_image") != null && video_show_url != null && (video_show_url.dvd_thumbnail_image_url != null && video_show_url.dvd_thumbnail_image_url != ""))
                            ((Literal)e.Item.FindControl("show_dvd_thumbnail_image")).Text = video_show_url.dvd_thumbnail_image_url;


                        CurrentVideo.link_headline = CurrentVideo.link_headline.ToNonSpecialCharacters();
                    }
                }
            }
            catch (Exception ex)
            {
                string error = ex.StackTrace;
            }

        }

        /// <summary>
        /// Builds a can't-miss item's show-based link and thumbnail. The thumbnail comes from the
        /// show's listing image, falling back to its listing hero image.
        /// </summary>
        protected void PremiumCantMissVideoRepeater_ItemCreated(object sender, RepeaterItemEventArgs e)
        {
            Elsavel.Data.Video CurrentVideo = (Elsavel.Data.Video)e.Item.DataItem;
            // The headline is normalized before the link title is built. ToNonSpecialCharacters is
            // then applied again inside linkTitle.
            if (CurrentVideo != null)
                CurrentVideo.link_headline = CurrentVideo.link_headline.ToNonSpecialCharacters();
            string url = "";

            if (CurrentVideo != null)
            {
                string linkTitle = "";
                if (CurrentVideo.link_headline.IsSet()) { linkTitle = helper.CleanUpFriendlyURL(CurrentVideo.friendly_url, CurrentVideo.link_headline.ToNonSpecialCharacters()); }
                else
                { linkTitle = helper.CleanUpFriendlyURL(CurrentVideo.friendly_url, CurrentVideo.display_name_headline.ToNonSpecialCharacters()); }

                Elsavel.Data.Show video_show_url = db.Get(CurrentVideo.show).ToShow();


                // The item is hidden, and the code below still runs only when the show lookup
                // returned a show.
                if (video_show_url == null || CurrentVideo.show == 0)
                { //video doesn't have a show! so don't show it.
                    CurrentVideo = new Video();
                    e.Item.Visible = false;
                }



                string ShowUrl = "";
                if (video_show_url != null)
                {
                    ShowUrl = helper.CleanUpFriendlyURL(video_show_url.FriendlyUrl, video_show_url.Title);

                    // The same onlineexclusivepremium path shape as the premium popular handler:
                    // show segment, show ID, link title, video id.
                    url = "/onlineexclusivepremium/{0}/videos/{1}/{2}/{3}".Plug(ShowUrl, video_show_url.ID, linkTitle, CurrentVideo.id);


                    if ((Literal)e.Item.FindControl("VideoFriendlyURLCantMiss") != null)
                        ((Literal)e.Item.FindControl("VideoFriendlyURLCantMiss")).Text = url;
                    if ((Literal)e.Item.FindControl("VideoFriendlyURLCantMiss2") != null)
                        ((Literal)e.Item.FindControl("VideoFriendlyURLCantMiss2")).Text = url;


                    // The show's ListingImageUrl replaces the video's thumbnail.
                    // ListingHeroImageUrl is used when ListingImageUrl is null or empty.
                    if (video_show_url != null && (video_show_url.ListingImageUrl != null && video_show_url.ListingImageUrl != ""))
                        CurrentVideo.large_thumbnail_image_url = video_show_url.ListingImageUrl;
                    else
                        CurrentVideo.large_thumbnail_image_url = video_show_url.ListingHeroImageUrl;
                }
            }
        }
        protected void OnlineExclusiveEpisodeRepeater_ItemCreated(object sender, RepeaterItemEventArgs e)
        {

        }

    }
}
