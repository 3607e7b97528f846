/*
 * Renders a show listing page: an A–Z filter strip whose active tab follows filterLetter, a
 * sub-genre drop-down built as raw HTML, and a grid of show tiles with one ad cell added. On the
 * first request OnLoad builds all of this from the listingPage, subgenreListing and showListing
 * the parent set. Each tile's link is chosen from the listing headlines and the show's
 * online-exclusive flag. The Load More panel is hidden once the number of tiles reaches
 * TotalShowCount, and an empty show list shows the not-found panel instead. Errors are logged and
 * rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Elsavel.Data;

namespace SyroVia.Controls
{  
    public class ShowListingControl : BaseUserControl
    {
        public string friendlyurl;
        /// <summary>
        /// Copied from basePage.websiteID in OnLoad.
        /// </summary>
        public int websiteid;
        public int showid;
        public int page;
        public int newPage;
        public int newTake;
        /// <summary>
        /// Copied from listingPage.id in OnLoad.
        /// </summary>
        public int listingID;

        protected Literal SubGenreSelectHTML;
        /// <summary>
        /// The "All" tab. It is marked active when filterLetter is empty, "All", or not a single
        /// letter.
        /// </summary>
        protected HtmlGenericControl All;
        /// <summary>
        /// One element per letter tab. SetActiveClass marks exactly one of them active.
        /// </summary>
        protected HtmlGenericControl A;
        protected HtmlGenericControl B;
        protected HtmlGenericControl C;
        protected HtmlGenericControl D;
        protected HtmlGenericControl E;
        protected HtmlGenericControl F;
        protected HtmlGenericControl G;
        protected HtmlGenericControl H;
        protected HtmlGenericControl I;
        protected HtmlGenericControl J;
        protected HtmlGenericControl K;
        protected HtmlGenericControl L;
        protected HtmlGenericControl M;
        protected HtmlGenericControl N;
        protected HtmlGenericControl O;
        protected HtmlGenericControl P;
        protected HtmlGenericControl Q;
        protected HtmlGenericControl R;
        protected HtmlGenericControl S;
        protected HtmlGenericControl T;
        protected HtmlGenericControl U;
        protected HtmlGenericControl V;
        protected HtmlGenericControl W;
        protected HtmlGenericControl X;
        protected HtmlGenericControl Y;
        protected HtmlGenericControl Z;
        protected Literal videoHtml;
        /// <summary>
        /// Shown only when showListing is null or empty.
        /// </summary>
        protected Panel panel_not_found;
        /// <summary>
        /// Visible by default. OnLoad hides it when there are no shows or when every show has
        /// already been loaded.
        /// </summary>
        protected Panel LoadMorePanel;
        
        public List<Show> showListing { get; set; }
        public List<SubGenre> subgenreListing { get; set; }
        public ListingPage listingPage { get; set; }
        /// <summary>
        /// Ad markup inserted as-is into the single ad cell in the grid.
        /// </summary>
        public string adpos_rightA_adtag { get; set; }
        public string message { get; set; }
        public bool showLoadMore { get; set; }
        public int nextPage { get; set; }
        public int take { get; set; }

        /// <summary>
        /// Matched without regard to case by SetActiveClass; only single letters a–z select a
        /// letter tab.
        /// </summary>
        public string filterLetter { get; set; }
        /// <summary>
        /// Compared against each sub-genre id to choose the selected option.
        /// </summary>
        public int filterSubGenre { get; set; }
        public string PageTitle { get; set; }
        /// <summary>
        /// OnLoad compares the number of shows rendered against this value to decide whether Load
        /// More stays visible.
        /// </summary>
        public int TotalShowCount { get; set; }

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                // Everything, including base.OnLoad, runs only on the first request; postbacks
                // leave the rendered state untouched.
                if (!IsPostBack)
                {
                base.OnLoad(e);
                BasePage basePage = this.BasePage;

                //Excute your code here
                Response.Cache.SetExpires(DateTime.Now.AddSeconds(4800));
                Response.Cache.SetCacheability(HttpCacheability.Public);
                Response.Cache.SetValidUntilExpires(true);

                // websiteid and listingID are stored in fields, so they stay available after
                // OnLoad.
                websiteid = basePage.websiteID;

                // first we need to set the active tab
                if (string.IsNullOrEmpty(this.filterLetter) || this.filterLetter == "All")
                    All.Attributes["class"] = "active";
                else
                    this.SetActiveClass(this.filterLetter);

                // get the title ...
                PageTitle =  listingPage.display_name_headline;

                // listingPage must be set; its id also forms the sub-genre option URLs below.
                listingID = listingPage.id;

                // set the sub genre
                if (subgenreListing.Count > 0)
                {
                    // The drop-down is built as a string and written into a literal, not made of
                    // server controls.
                    string subGenreSelect = "<select>";

                    // default first
                    string defaultSelectValue = Elsavel.StringExtensions.Plug(@"/showlisting/{0}?filterLetter=&amp;filterSubGenre=", new object[] { this.listingPage.id });
                    // "All Genres" is always marked selected. In a single-select, the browser
                    // shows the last option marked selected, so a matching sub-genre later in the
                    // list takes precedence.
                    subGenreSelect += Elsavel.StringExtensions.Plug("<option value='{0}' selected>All Genres</option>", new object[] { defaultSelectValue });

                    // setup property
                    string selectedText = "";
                    string subGenreSelectValue = "";
                    foreach (SubGenre subGenre in subgenreListing)
                    {
                        // At most the sub-genre whose id equals filterSubGenre gets "selected".
                        // With the default 0, none match unless a sub-genre has id 0.
                        if (subGenre.id == filterSubGenre)
                        {
                            selectedText = "selected";
                        }
                        else
                        {
                            selectedText = "";
                        }

                        subGenreSelectValue = subGenre.display_name_headline;

                        subGenreSelect += Elsavel.StringExtensions.Plug("<option value='{0}' {2}>{1}</option>", new object[] { defaultSelectValue + subGenre.id, subGenreSelectValue, selectedText });
                    }

                    subGenreSelect += "</select>";

                    SubGenreSelectHTML.Text = subGenreSelect;
                }

                // each show listing to output html
                if (showListing != null && showListing.Count > 0)
                {
                    string html = "";

                    // special - need to determine the ad position
                    int colCount = 0;
                    int adPosition = 0;

                    // The ad cell goes after the 2nd tile on magazine sites and after the 3rd on
                    // all other website types.
                    if (basePage.website.website_type.ToLowerInvariant() == "magazine")
                        adPosition = 2;
                    else
                        adPosition = 3;

                    

                    // code to find the url
                    Elsavel.Helper helper = new Elsavel.Helper();
                    string showFriendlyURL = "";

                    // This local take shadows the take property and holds TotalShowCount for the
                    // Load More check below.
                    int take = this.TotalShowCount;

                    foreach (Show show in showListing)
                    {
                        // added this becuase the entry is not getting checked and it will bind every show to be online exclusive instead of shows...
                        if (listingPage.link_headline.ToLowerInvariant().Contains("videos by show") || show.Is_Online_Exclusive == 0)
                        {
                            showFriendlyURL = helper.GenerateShowFriendlyURL(show);
                        }
                        else if (listingPage.display_name_headline.ToLowerInvariant().Contains("digital originals") || show.Is_Online_Exclusive == 1)
                        {
                            // Reached when the listing is "digital originals" or the show is
                            // flagged online-exclusive with 1.
                            showFriendlyURL = helper.GenerateOnlineExclusiveNetworkFriendlyURL(show);
                        }
                        else
                        {
                            // default back to show 
                            showFriendlyURL = helper.GenerateShowFriendlyURL(show);
                        }


                        // Placeholders: {0} listing image (loaded lazily), {1} the chosen link,
                        // used twice, and {2} title, used as tooltip and heading. Values are
                        // inserted without HTML encoding.
                        html += Elsavel.StringExtensions.Plug(@"<div class='grid-item'>
                                <div class='lazy feat-img-sm' data-src='{0}'><a href='{1}' class='article-link' title='{2}' target='_self'></a></div>
                                <div class='content'>
                                    <h3><a href='{1}' title='{2}' target='_self'>{2}</a></h3>                                    
                                </div>
                            </div><!-- .grid-item -->", new object[] { show.ListingImageUrl, showFriendlyURL, show.Title });

                        // iterate count by 1 for each
                        colCount++;

                        // check if the count is the ad position
                        // if it is - add ad cell
                        if (colCount == adPosition)
                        {
                            html = html + "<div class='grid-item'>" + adpos_rightA_adtag + "</div>";
                        }
                    }

                    // determine load more
                    // this needs to remain down here - bc it needs to check the last time the query ran
                    if (!(colCount < take))
                        LoadMorePanel.Visible = false;


                    // The whole grid, ad cell included, goes into the literal as one raw HTML
                    // string.
                    videoHtml.Text = html;
                }
                else
                {
                    // An empty or null show list shows the not-found message, and Load More is
                    // hidden because there is nothing to page.
                    this.panel_not_found.Visible = true;
                    LoadMorePanel.Visible = false;
                }
                }
            }
            catch (Exception ex)
            {
                this.log.Exception(ex, ex.Message);
                // Rethrown after logging, so any failure here stops the page instead of rendering
                // a partial listing.
                throw ex;
            }
        }

        /// <summary>
        /// Only called when filterLetter is neither empty nor "All". The input is lowercased before
        /// matching.
        /// </summary>
        protected void SetActiveClass(string alpha)
        {
            switch (alpha.ToLower())
            {
                case "a":
                    A.Attributes["class"] = "active";
                    break;
                case "b":
                    B.Attributes["class"] = "active";
                    break;
                case "c":
                    C.Attributes["class"] = "active";
                    break;
                case "d":
                    D.Attributes["class"] = "active";
                    break;
                case "e":
                    E.Attributes["class"] = "active";
                    break;
                case "f":
                    F.Attributes["class"] = "active";
                    break;
                case "g":
                    G.Attributes["class"] = "active";
                    break;
                case "h":
                    H.Attributes["class"] = "active";
                    break;
                case "i":
                    I.Attributes["class"] = "active";
                    break;
                case "j":
                    J.Attributes["class"] = "active";
                    break;
                case "k":
                    K.Attributes["class"] = "active";
                    break;
                case "l":
                    L.Attributes["class"] = "active";
                    break;
                case "m":
                    M.Attributes["class"] = "active";
                    break;
                case "n":
                    N.Attributes["class"] = "active";
                    break;
                case "o":
                    O.Attributes["class"] = "active";
                    break;
                case "p":
                    P.Attributes["class"] = "active";
                    break;
                case "q":
                    Q.Attributes["class"] = "active";
                    break;
                case "r":
                    R.Attributes["class"] = "active";
                    break;
                case "s":
                    S.Attributes["class"] = "active";
                    break;
                case "t":
                    T.Attributes["class"] = "active";
                    break;
                case "u":
                    U.Attributes["class"] = "active";
                    break;
                case "v":
                    V.Attributes["class"] = "active";
                    break;
                case "w":
                    W.Attributes["class"] = "active";
                    break;
                case "x":
                    X.Attributes["class"] = "active";
                    break;
                case "y":
                    Y.Attributes["class"] = "active";
                    break;
                case "z":
                    Z.Attributes["class"] = "active";
                    break;
                // Anything that is not a single letter a–z, such as "AB" or "1", marks the All tab
                // active.
                default:
                    All.Attributes["class"] = "active";
                    break;
            }
        }

    }
}
