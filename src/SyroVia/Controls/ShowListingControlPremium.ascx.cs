/*
 * Builds the premium show listing as HTML grouped by subgenre, and places a mid-page promo after
 * the second non-empty group. On a first (non-postback) load it sets public response caching. For
 * each subgenre of listingPage it fetches shows, and for each show it looks up a season and its
 * videos to pick a link. Each subgenre with shows becomes a carousel section. The first two
 * sections go into PremiumShowListingHtmlPart1 and later ones into PremiumShowListingHtmlPart2,
 * with MidPagePromoPanel sitting between them.
 */
using SyroVia.Web;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using Elsavel;
using Elsavel.Data;

namespace SyroVia.Controls
{
    public partial class ShowListingControlPremium : BaseUserControl
    {
        public int websiteid;
        public int listingID;
        public List<Show> showListing { get; set; }
        public List<SubGenre> subgenreListing { get; set; }
        public ListingPage listingPage { get; set; }
        public string filterLetter { get; set; }
        public string url_link_to_item;
        public string display_name_headline;
        public string background_image_url;
        public int filterSubGenre { get; set; }
        public int TotalShowCount { get; set; }
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                // All work, including base.OnLoad and the caching headers, happens only on the
                // first request, not on postbacks.
                if (!IsPostBack)
                {
                    base.OnLoad(e);
                    var page = this.BasePage;
                    // Set the HTTP response cache expires field 
                    Response.Cache.SetExpires(DateTime.Now.AddSeconds(4800));
                    // Set the HTTP response cache cacheablity to public. 
                    Response.Cache.SetCacheability(HttpCacheability.Public);
                    // Set the HTTP response cache expiration policy to 
                    // specify that the response isn't valid past the time 
                    // specified in the Expires header.
                    Response.Cache.SetValidUntilExpires(true);
                    websiteid = page.websiteID;
                    if (listingPage != null)
                    {
                        subgenreListing = listingPage.subgenre_list;
                        // Nothing is rendered when listingPage is null or has no subgenres.
                        if (subgenreListing.Count > 0)
                        {
                            Helper help = new Helper();
                            ShowsController sc = new ShowsController();
                            string html = "";
                            string part1 = "";
                            string part2 = "";
                            int count = 0;
                            foreach (var subGenre in subgenreListing)
                            {
                                string subgenreHTML = "";

                                // Up to 99 shows are rendered per subgenre; the second call with
                                // 9999999 in place of 99 is used only for TotalShowCount.
                                showListing = (sc.GetShows(websiteid, listingPage.id, 1, 99, subGenre.id, ""));
                                TotalShowCount = (sc.GetShows(websiteid, listingPage.id, 1, 9999999, subGenre.id, "")).Count;

                                if (showListing != null && showListing.Count > 0)
                                {
                                    count++;
                                    html += @"<section class='reverse-bkg video-covers'><div class='wrapper'>";
                                    html += "<h2>" + subGenre.display_name_headline + "</h2>";
                                    html += "<div class='row nowrap caro gridded'>";
                                    string showFRName = "";
                                    foreach (var item in showListing)
                                    {
                                        // The seasons query depends on both the show id and its
                                        // online-exclusive flag.
                                        DataTable dt_seasons = db.Sproc("get_show_seasons").Parameter("@showid", item.ID).Parameter("@isExclusive", item.Is_Online_Exclusive).GetTable();
                                        string SeasonNumber = "0";

                                        // The first column of the first season row, when any row
                                        // comes back, replaces the default "0" used for the video
                                        // query.
                                        if (dt_seasons.Rows.Count > 0 && (SeasonNumber == null || SeasonNumber == "0"))
                                        {
                                            SeasonNumber = dt_seasons.Rows[0][0].ToString();
                                        }
                                        List<Video> videos = new List<Video>();

                                        // Fetches up to 100 videos, first page, of the chosen
                                        // season, filtered by ToVideosPremiumFilter.
                                        videos = (db.Sproc("get_video_related_to_show").Parameter("@showid", item.ID).Parameter("@take", 100).Parameter("@page", 1).Parameter("@season", SeasonNumber)).GetTable().ToVideosPremiumFilter();

                                        // A show with exactly one video links straight to that
                                        // video; zero or several videos link to the show page.
                                        if (videos.Count == 1)
                                            showFRName = help.GenerateOnlineExclusivePremiumFriendlyVideoURL(item, videos[0]);
                                        else
                                            showFRName = help.GenerateOnlineExclusivePremiumFriendlyURL(item);
                                        string imageURL = item.dvd_thumbnail_image_url;
                                        int imgWidth = 300; int imgHeight = 402;
                                        // The condition holds for any count but exactly 4. Four
                                        // shows get large 300x402 images in col-xs-6 col-sm-3
                                        // cells; for example, 3 or 5 shows get 190x254 images in
                                        // col-xs-4 col-sm-2 cells.
                                        if (showListing.Count > 4 || showListing.Count < 4)
                                        {
                                            imgWidth = 190; imgHeight = 254;
                                            subgenreHTML += "<div class='col-xs-4 col-sm-2'>";
                                        }
                                        else
                                            subgenreHTML += "<div class='col-xs-6 col-sm-3'>";

                                        // Placeholders map to image URL, link, title, width and
                                        // height; the image uses data-flickity-lazyload, so its
                                        // src is left to the carousel script.
                                        subgenreHTML += @"
                                                <a href='{1}' class='watch-now item-link' aria-label='article'><!-- friendlyURL-->
                                                    <figure>
                                                        <span><img data-flickity-lazyload='{0}'  width='{3}' height='{4}' alt='{2}' /></span><!-- show's dvd_thumbnail_image_url-->
                                                        <figcaption>
                                                            <h3>{2}</h3><!-- Title-->
                                                        </figcaption>
                                                    </figure>
                                                </a>

                                                <div class='list-cta' aria-label='video link list'>
                                                    <a href='{1}' class='watch-now'><span aria-hidden='true' class='icon-arrow-right'></span> Watch Now</a><!-- friendlyURL-->
                                                    <!-- <a href='' class='add-to-list' data-id='' data-type='video'><span aria-hidden='true' class='icon-close'></span> Add to Watchlist</a> -->
                                                </div>

                                            </div>".Plug(imageURL, showFRName, item.Title, imgWidth, imgHeight);
                                    }
                                    html += subgenreHTML;
                                    html += "</div></div></section>";
                                    // count only advances for subgenres that have shows, so empty
                                    // subgenres do not shift which sections land before the promo.
                                    if (count <= 2)
                                    {
                                        part1 += html;
                                        html = "";
                                    }
                                    else
                                    {
                                        part2 += html;
                                        html = "";
                                    }
                                        
                                    // When the second section is placed, the first promo entry's
                                    // headline, background and link are copied into public fields
                                    // and the promo panel is shown; with no promos the panel keeps
                                    // its default visibility.
                                    if (count == 2)
                                    {
                                        if (listingPage.promo_list.Safe().Any() == true && listingPage.promo_list.Count > 0)
                                        {
                                            display_name_headline = listingPage.promo_list[0].display_name_headline;
                                            background_image_url = listingPage.promo_list[0].background_image_url;
                                            url_link_to_item = listingPage.promo_list[0].url_link_to_item;
                                            MidPagePromoPanel.Visible = true;
                                        }
                                    }
                                    // Both literals are reassigned after each non-empty subgenre
                                    // with the accumulated text, so after the loop they hold every
                                    // section.
                                    PremiumShowListingHtmlPart1.Text = part1;
                                    PremiumShowListingHtmlPart2.Text = part2;
                                }
                            }
                            
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                log.Exception(ex, ex.Message);
                throw ex;
            }
        }
    }
}
