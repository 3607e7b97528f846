/*
 * Builds a weekly schedule page. OnLoad takes a listing id from the route or the "listing-id"
 * query string, loads that listing through ListingPageController.GetFull, and uses it to fill the
 * master page's meta tags, the main navigation and four ad slots. It then fetches the site's
 * program blocks, splits them by StartDayOfWeek into seven lists and binds each list to its own
 * day repeater. A day panel is hidden when its list is empty. listingPage, listingID, page and
 * take are set here and can be read from the markup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elsavel;
using Elsavel.Data;
using SyroVia.Web;

namespace SyroVia
{
    public partial class ProgramBlockListing : BasePage
    {
        protected string PageTitle;
        protected string subnavStr;
        protected string tertnavStr;
        protected string subnavLink;
        protected string ternavLink;
        protected string subnavText;
        protected string tertnav;
        protected string tertnav_mobile;
        protected string strSearchText;
        /// <summary>
        /// Nonzero after a normal OnLoad; a zero from both the route and the query string ends the
        /// request with a redirect to /default.aspx.
        /// </summary>
        protected int listingID;
        public Menu subNav { get; set; }

        public List<ProgramBlock> programmingBlockList = new List<ProgramBlock>();

        protected int start;         //current page start.
        protected int take;          //how many items on a page.
        protected int page;          //current page.

        /// <summary>
        /// Starts as an empty object but is replaced by GetFull's result; a null result skips all
        /// meta, navigation, ad and schedule setup.
        /// </summary>
        public ListingPage listingPage = new ListingPage();

        public string extra_content_css = "";

        /// <summary>
        ///  Used by script used to load adpage content
        /// </summary>
        public string adpos_topAd = "";

        /// <summary>
        /// Calls base.OnLoad before reading inherited values such as listingPageTake, cacheSeconds,
        /// website and metaTags; anything thrown outside the inner catches is rethrown.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                // load the super class BasePage
                base.OnLoad(e);
                take = listingPageTake;
                //set up the caching
                Response.Cache.SetExpires(DateTime.Now.AddSeconds(cacheSeconds));
                Response.Cache.SetCacheability(System.Web.HttpCacheability.Public);
                Response.Cache.SetValidUntilExpires(true);

                // The route value "id" is tried first, and the "listing-id" query value is used
                // only when it yields 0; a second 0 redirects with endResponse true, so nothing
                // below runs.
                listingID = Page.RouteData.Values["id"].ToInt(0);
                if (listingID == 0) listingID = Request.QueryString["listing-id"].ToInt(0);
                if (listingID == 0) Response.Redirect("/default.aspx", true);

                page = Request.QueryString["page"].ToInt(1);

                //passing the value of storyID to the controls and to the javascript
                MainNavigationControl.StoryID_To_Use = listingID;

                // Overrides the listingPageTake value set above, so GetFull is asked for up to 999
                // items on one page.
                take = 999;

                ListingPageController lpc = new ListingPageController();
                try
                {
                    listingPage = lpc.GetFull(listingID, page, take);
                }
                catch (Exception err)
                {
                    // A failing GetFull sends the visitor to the relative "default.aspx", which
                    // resolves against the current request path rather than the site root.
                    Response.Redirect("default.aspx");
                }

                if (listingPage != null)
                {
                    if (listingPage.keywords.IsSet()) metaTags.Keywords = listingPage.keywords;
                    metaTags.Template = "/programmingblocklisting.aspx?listing-id={0}".Plug(listingID);
                    // Keeps the full path and query, so ?page=2 and ?page=3 get different
                    // canonical URLs.
                    metaTags.CanonicalURL = http_or_https + "://{0}{1}".Plug(website.url, Request.Url.PathAndQuery);
                    metaTags.URL = metaTags.CanonicalURL;
                    metaTags.Description = listingPage.meta_description;
                    // The teaser is dropped when it equals the meta title ignoring case, e.g.
                    // teaser "Weekend Shows" with title "weekend shows" gives "".
                    metaTags.Teaser = listingPage.teaser.ToLowerInvariant() == listingPage.meta_title.ToLowerInvariant() ? "" : listingPage.teaser;
                    metaTags.Title = listingPage.meta_title;

                    if (listingPage.promo != null)
                    {
                        metaTags.PhotoURL = listingPage.promo.logo_image_url;
                    }
                    else
                        metaTags.PhotoURL = http_or_https + "://{0}{1}".Plug(website.url, website.img_filepath + "/icons/og.png");

                    metaTags.StartPublishDate = listingPage.startpublishdate.ToString();

                    ((dynamic)Master).SiteMetaTags = metaTags;
                    // The main menu comes from the listing, then MainActive is overwritten with
                    // "Schedule" whatever the listing holds.
                    SetupMainmenuitem(listingPage.main_menu_item, MainNavigationControl);
                    MainNavigationControl.MainActive = "Schedule";

                    // The listing's own ad tags are used when non-empty, otherwise the site
                    // defaults; the next check reapplies the defaults if the chosen list has no
                    // items.
                    var adtags = listingPage.ad_tag_list != null && listingPage.ad_tag_list.Count > 0 ? listingPage.ad_tag_list : website.ad_tag_display_defaults;

                    if (adtags.Count == 0) adtags = website.ad_tag_display_defaults;

                    // ad_type is compared case-insensitively, e.g. "AdPos_Top" goes to
                    // leaderboard; unknown types are ignored, and a repeated type sets up the same
                    // control again.
                    foreach (AdTagsDisplay ad_tag_display in adtags)
                    {
                        if (ad_tag_display.ad_type.ToLowerInvariant().Equals("headerscript")) SetupAd(ad_tag_display, headerscript);
                        if (ad_tag_display.ad_type.ToLowerInvariant().Equals("adpos_rightb")) SetupAd(ad_tag_display, adpos_rightb);
                        if (ad_tag_display.ad_type.ToLowerInvariant().Equals("adpos_top")) SetupAd(ad_tag_display, leaderboard);
                        if (ad_tag_display.ad_type.ToLowerInvariant().Equals("adpos_bottom")) SetupAd(ad_tag_display, leaderboard2);
                    }


                    /// Setup the Program Blocks
                    // Gets all the programming blocks, orders them by start day
                    ProgramBlockController pbc = new ProgramBlockController();
                    // Exceptions while loading or binding blocks are swallowed, so days bound
                    // before the failure keep their data and later days stay unbound with their
                    // panels visible.
                    try
                    {
                        List<ProgramBlock> block_programs = pbc.GetProgramBlocks(ProgramBlock.Category, websiteID);
                        // OrderBy is stable and compares day names as strings, so blocks that
                        // share a day keep the order GetProgramBlocks returned.
                        List<ProgramBlock> ordered_block_programs = block_programs.OrderBy(d => d.StartDayOfWeek).ToList();
                        // Each day matches the lower-cased plural name exactly: "Sundays" or
                        // "SUNDAYS" match, but "Sunday" does not, and such a block appears under
                        // no day.
                        var sundayFiltered = ordered_block_programs.Where(x => x.StartDayOfWeek.ToLowerInvariant() == "sundays").ToList();
                        ProgramBlocksRepeaterSunday.DataSource = sundayFiltered;
                        ProgramBlocksRepeaterSunday.DataBind();
                        // ToList never returns null, so the zero count alone hides the day's
                        // panel.
                        if (sundayFiltered != null && sundayFiltered.Count == 0) sundayPanel.Visible = false;
                        var mondayfiltered = ordered_block_programs.Where(x => x.StartDayOfWeek.ToLowerInvariant() == "mondays").ToList();
                        ProgramBlocksRepeaterMonday.DataSource = mondayfiltered;
                        ProgramBlocksRepeaterMonday.DataBind();
                        if (mondayfiltered != null && mondayfiltered.Count == 0) mondayPanel.Visible = false;

                        var tuesdayfiltered = ordered_block_programs.Where(x => x.StartDayOfWeek.ToLowerInvariant() == "tuesdays").ToList();
                        ProgramBlocksRepeaterTuesday.DataSource = tuesdayfiltered;
                        ProgramBlocksRepeaterTuesday.DataBind();
                        if (tuesdayfiltered != null && tuesdayfiltered.Count == 0) tuesdayPanel.Visible = false;

                        var wednesdayFiltered = ordered_block_programs.Where(x => x.StartDayOfWeek.ToLowerInvariant() == "wednesdays").ToList();
                        ProgramBlocksRepeaterWednesday.DataSource = wednesdayFiltered;
                        ProgramBlocksRepeaterWednesday.DataBind();
                        if (wednesdayFiltered != null && wednesdayFiltered.Count == 0) wednesdayPanel.Visible = false;

                        var thursdayFiltered = ordered_block_programs.Where(x => x.StartDayOfWeek.ToLowerInvariant() == "thursdays").ToList();
                        ProgramBlocksRepeaterThursday.DataSource = thursdayFiltered;
                        ProgramBlocksRepeaterThursday.DataBind();
                        if (thursdayFiltered != null && thursdayFiltered.Count == 0) thursdayPanel.Visible = false;

                        var fridayFiltered = ordered_block_programs.Where(x => x.StartDayOfWeek.ToLowerInvariant() == "fridays").ToList();
                        ProgramBlocksRepeaterFriday.DataSource = fridayFiltered;
                        ProgramBlocksRepeaterFriday.DataBind();
                        if (fridayFiltered != null && fridayFiltered.Count == 0) fridayPanel.Visible = false;

                        var saturdayFiltered = ordered_block_programs.Where(x => x.StartDayOfWeek.ToLowerInvariant() == "saturdays").ToList();
                        ProgramBlocksRepeaterSaturday.DataSource = saturdayFiltered;
                        ProgramBlocksRepeaterSaturday.DataBind();
                        if (saturdayFiltered != null && saturdayFiltered.Count == 0) saturdayPanel.Visible = false;
                    }
                    catch (Exception err)
                    {
                    }
                }
            }
            catch (Exception err)
            {
                // Rethrows to ASP.NET; with throw err the stack trace starts at this line.
                throw err;
            }

        }
    }


}
