/*
 * Renders the video listing for a genre page, and only on the first request; postbacks skip the
 * work. Magazine sites bind videoListing to a repeater. Network and portal sites get hand-built
 * grid HTML with an ad slot after the third video, plus a genre filter dropdown built from
 * subgenreListing and their listing pages. Item links point either to a genre listing page
 * carrying the video id or to the video's show page, depending on comingfrom. The caller must set
 * listingPage, videoListing, subgenreListing and comingfrom before load.
 */
using Newtonsoft.Json.Linq;
using SyroVia.Web;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Elsavel;
using Elsavel.Data;

namespace SyroVia.Controls
{
    public partial class VideosByGenreControl : BaseUserControl
    {

        public string friendlyurl;
        public string VideoHeadline;
        public string comingfrom;
        public int websiteid = 0;
        public int showid = 0;
        public int page;
        /// <summary>
        /// These fields are left at their defaults by this control, and only page and take are set
        /// during load.
        /// </summary>
        public int newPage;
        public int newTake;
        public int listingID;
        public List<Video> videoListing { get; set; } // video list
        public List<SubGenre> subgenreListing { get; set; } // Subgenre list for filters
        public ListingPage listingPage { get; set; }
        public Show show { get; set; } // the Show, we get from the video
        public string adpos_rightA_adtag { get; set; }
        public string message { get; set; }
        public Boolean showLoadMore { get; set; }
        public int nextPage { get; set; } // The next page of records we need to get
        public int take { get; set; } // The number of records we want to take
        public int filterSubGenre { get; set; } // if the filter dropdown is used

        public string PageTitle { get; set; }
        public int totalvideos { get; set; }

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                if (!Page.IsPostBack)
                {
                    base.OnLoad(e);
                    BasePage thisPage = BasePage;

                    Response.Cache.SetExpires(DateTime.Now.AddSeconds(4800));
                    Response.Cache.SetCacheability(HttpCacheability.Public);
                    Response.Cache.SetValidUntilExpires(true);
                    // take is fixed at 11 per load, and it is also the threshold for showing "load
                    // more".
                    take = 11;
                    page = 1;
                    websiteid = thisPage.websiteID;
                    listingID = listingPage.id;
                    if (videoListing != null && videoListing.Count > 0)
                    {
                        // Magazine sites use the repeater panel. Network and portal sites use the
                        // hand-built HTML, and any other site type leaves both panels at their
                        // markup defaults.
                        if (thisPage.website.website_type.ToLowerInvariant() == "magazine")
                        {
                            VideoListingRepeater.DataSource = videoListing;
                            VideoListingRepeater.DataBind();
                            networkVideoListingPanel.Visible = false;
                            magazineVideoPanel.Visible = true;
                        }
                        if (thisPage.website.website_type.ToLowerInvariant() == "network" || thisPage.website.website_type.ToLowerInvariant() == "portal")
                        {
                            string html = "";
                            int count = 0;
                            string link = "";
                            SyroVia.Web.ShowsController showc = new SyroVia.Web.ShowsController();
                            Helper thisHelper = new Helper();
                            foreach (Video article in videoListing)
                            {

                                // In genre mode, each video links to the listing page of its first
                                // related subgenre on this website. That page is read from a cache
                                // lasting listingPageTake seconds, and the link falls back to the
                                // current listing page. A video with id 7 and no match gives
                                // "/videosbygenre/{listingID}?vid=7".
                                if (comingfrom == "videobygenre")
                                {
                                    article.subgenre_list = db
                                    .GetRelated(SubGenre.Category, article.id, 3)
                                    .ToSubGenres();
                                    if (article.subgenre_list != null && article.subgenre_list.Count > 0)
                                    {
                                        ListingPage lp = db
                                        .GetRelatedItemsWithWebsiteCache(ListingPage.Category, article.subgenre_list[0].id, thisPage.website.id, DateTime.Now.AddSeconds(thisPage.listingPageTake))
                                        .ToListingPage();
                                        if (lp != null)
                                            link = "/videosbygenre/{0}?vid={1}".Plug(lp.id, article.id);
                                        else
                                            link = "/videosbygenre/{0}?vid={1}".Plug(listingID, article.id);
                                    }
                                    else
                                        link = "/videosbygenre/{0}?vid={1}".Plug(listingID, article.id);

                                }
                                else
                                {
                                    // Otherwise, the show is looked up only while show is still
                                    // null, which in practice means for the first video. Every
                                    // later video reuses that show's title and the same link.
                                    if (show == null)
                                    {
                                        show = db.GetReverseRelated(Show.Category, Video.Category, article.id).ToShow(); // get the show of the video
                                        link = thisHelper.GenerateShowFriendlyURL(show);
                                    }

                                }
                                // When show is set, the content heading shows the show title
                                // instead of the video headline, and both anchors use the same
                                // link.
                                html += @"<div class='grid-item'>
                            <div class='lazy feat-img-sm' data-src='{0}' >
                                <a href='{1}' class='article-link has-info video' title='{2}'>
                                    <h5>{2}</h5>
                                    <p>{3}</p>
                                </a>
                            </div><!-- .lazy -->
                            <div class='content'>
                                <a href='{1}' class='more-info'><span class='icon-info'></span></a>
                                <h3><a href='{4}'>{5}</a></h3>
                            </div><!-- .content -->
                            </div><!-- .grid-item-->".Plug(article.thumbnail_image_url, link, article.display_name_headline, article.teaser, link,
                                    show == null ? article.display_name_headline : show.Title);
                                count++;
                                // The ad grid item is added once, right after the third video.
                                // With 11 videos, the grid has 12 items and the ad is fourth.
                                if (count == 3)
                                {
                                    html += "<div class='grid-item'>{0}</div>".Plug(adpos_rightA_adtag);
                                }
                            }
                            videoHtml.Text = html;
                            // Fewer videos than take means there is no further page, so "load
                            // more" is hidden. For example, 8 videos hide it, while 11 keep it
                            // visible.
                            if (count < take)
                                LoadMorePanel.Visible = false;

                            if (subgenreListing.Count > 0)
                            {
                                string html1 = "";
                                string selected = "";
                                string genreName = "";
                                bool hasSelected = false;
                                string allGenresOption;
                                foreach (SubGenre subgenre in subgenreListing)
                                {
                                    // Each subgenre becomes an option only when a listing page
                                    // reverse-relates to it and that page has a related subgenre.
                                    // Other subgenres are left out of the dropdown.
                                    List<ListingPage> listinglpage = db.GetReverseRelated(ListingPage.Category, SubGenre.Category, subgenre.id).ToListingPages();
                                    if (listinglpage != null && listinglpage.Count > 0)
                                    {
                                        SubGenre subgen = db.GetRelated(SubGenre.Category, listinglpage[0].id).ToSubGenre();
                                        if (subgen != null)
                                        {
                                            // The option is marked selected when the current
                                            // listing page's first subgenre matches the subgenre
                                            // related to that option's page.
                                            if (listingPage.subgenre_list.Count > 0 && listingPage.subgenre_list[0].id == subgen.id)
                                            {
                                                selected = "selected";
                                                hasSelected = true;
                                            }
                                            else
                                            {
                                                selected = "";
                                            }
                                            genreName = subgenre.display_name_headline;
                                            // The option value navigates to the listing page and
                                            // repeats its id as filterSubGenre.
                                            html1 += "<option value='{0}' {2} >{1}</option>".Plug("/videosbygenre/" + listinglpage[0].id + "?filterSubGenre=" + listinglpage[0].id, genreName, selected);
                                        }
                                    }
                                }
                                allGenresOption = "";
                                // If a genre is selected, "All Genres" points to the site's
                                // default video-genre listing id. Otherwise it is the selected
                                // option, with an empty value.
                                if (hasSelected)
                                    allGenresOption = "<option value='{0}'>All Genres</option>".Plug(thisPage.videobygenre_default_listingID);
                                else
                                    allGenresOption = "<option value='' selected>All Genres</option>";
                                html1 = "<select style='width:250'>" + allGenresOption + html1 + "</select>";
                                SubGenreSelectHTML.Text = html1;
                            }

                            // Switch Video Display
                            networkVideoListingPanel.Visible = true;
                            magazineVideoPanel.Visible = false;
                        }

                    }
                    else
                    {
                        // With no videos, the whole listing panel is hidden and no grid, ad or
                        // dropdown is built.
                        VideoListingPanel.Visible = false;
                    }
                }
            }
            catch (Exception X)
            {
                log.Exception(X, X.Message);
                throw X;
            }
        }
    }
}
