/*
 * Renders the episode listing for one show and season. Page_Init runs only on the first request
 * and resolves the show id, reads the season and loads the show through a 30-second cache. It then
 * queries the show's seasons to build a season heading or selector, fetches that season's videos
 * and binds them to videoRepeater. The repeater's ItemDataBound handler writes each episode card
 * and inserts a numbered inline ad slot after every third card. The same pass sets ad controls,
 * menus, meta tags and footer options, and VideoSetCnt and videoListCount are set before binding
 * for the item handler to read.
 */
#region USING DIRECTIVES

using SyroVia.Controls;
using SyroVia.Web;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using Menu = Elsavel.Data.Menu;
using Elsavel;
using Elsavel.Data;
using System.Web.UI;
using System.Web.UI.HtmlControls;

#endregion USING DIRECTIVES

namespace SyroVia
{
public class OnlineExclusiveEpisodeListing : BasePage
{
    public new dynamic Master => base.Master; // MasterType: whichever master BasePage picked
    #region page vars
    /// <summary>
    /// Suffixes for the inline ad slot ids, indexed by VideoSetCnt; with nine entries a listing
    /// gets at most nine inline ads, adpos_schedule_1 to adpos_schedule_9.
    /// </summary>
    protected string[] alpha = new string[] { "1", "2", "3", "4", "5", "6", "7", "8", "9" };
    #endregion

    protected string PageTitle;
    protected string subnavStr;
    protected string tertnavStr;
    protected string subnavLink;
    protected string ternavLink;
    protected string subnavText;
    protected string tertnav;
    protected string tertnav_mobile;
    protected string strSearchText;
    protected string type;
    protected string seasonNumber;
    protected int showID;
    protected int start;
    protected int take;
    protected int page;
    public string extra_content_css;

    public Menu subNav { get; set; }
    public int pagerPageCount { get; set; }
    public int pagerCurrentPage { get; set; }
    public MagazineHomePage magazineHomepage { get; set; }
    public NetworkHomePage networkHomepage { get; set; }
    public Show OnlineExclusiveShow { get; set; }

    #region added for using the LoadForm interface but hides content
    public SubGenre subGenreItem;
    public string promoImg;
    public string promoMarkerText;
    public string promoLinkText;
    public string promoPageTitle;
    public string promoSeason;
    public string promoLinkToItem;
    public string friendurl;  // the url to pull the videos from
    #endregion

    #region Forms Creation
    /// <summary>
    /// Number of inline ad slots already written for the current binding; reset to 0 before
    /// DataBind and advanced in videoRepeater_ItemDataBound.
    /// </summary>
    protected int VideoSetCnt;
    #endregion

    #region COntrols
    protected AdControl headerscript;
    protected MainNavigation MainNavigationControl;
    protected AdControl adpos_top;
    protected HtmlGenericControl PageHeader_Network;
    protected SubMenuControl SubMenuControl;
    protected Literal FilterSelectHTML;
    protected Repeater videoRepeater;
    #endregion

    /// <summary>
    /// Everything here is skipped on postbacks, so the state built below exists only on the first
    /// request; exceptions from the try block are logged and rethrown.
    /// </summary>
    protected void Page_Init(object sender, EventArgs e)
    {
        if (!IsPostBack) //only run on first load
        {

            base.OnLoad(e);
            // get the id from the querystring
            showID = Page.RouteData.Values["id"].ToInt(0);
            // The lookup order is the route id, then the id query value, then show-id; the first
            // non-zero value wins, and 0 means none was found.
            if (showID == 0)
                showID = Request.QueryString["id"].ToInt(0);
            if (showID == 0)
                showID = Request.QueryString["show-id"].ToInt(0);

            // redirect to homepage if no show id found
            if (showID == 0)
                Response.Redirect("/default.aspx");

            // we want to get all results from the show
            take = 99;
            // With take 99 and page 1, the stored procedure is asked for the first 99 videos of
            // the season in one page.
            page = 1;
       
            // The season comes from the route, else from the season query value; when both are
            // missing it ends up empty and is chosen from the season list below.
            seasonNumber = Page.RouteData.Values["season"].ToStringOrNull();
            if (seasonNumber == null || seasonNumber == "")
                seasonNumber = Request.QueryString["season"];
            if (seasonNumber == null || seasonNumber == "")
                seasonNumber = "";

            Response.Cache.SetExpires(DateTime.Now.AddSeconds(cacheSeconds)); // browser
            Response.Cache.SetCacheability(System.Web.HttpCacheability.Public);
            Response.Cache.SetValidUntilExpires(true); // variation of cache key is by url 

            int videoid = Request.QueryString["vid"].ToInt(0) == 0 ? 0 : Request.QueryString["vid"].ToInt(0);

            // tell the master page to only load the menu related to this page
            MainNavigationControl.StoryID_To_Use = showID;

            ShowsController cont = new ShowsController();
            string cache_key = "";
            try
            {
                if (showID > 0)
                {
                    // For show 12 and season 3 the key is cacheKey followed by /show/12/3; with no
                    // season it ends in /show/12/.
                    cache_key = this.cacheKey + "/show/{0}/{1}".Plug(showID.ToString(), seasonNumber);
                    OnlineExclusiveShow = (Show)cache.Get(cache_key);

                    if (OnlineExclusiveShow == null)
                    {
                        OnlineExclusiveShow = cont.GetByID(showID, websiteID);
                        // The show is stored under that key with an expiry 30 seconds from now, in
                        // UTC.
                        cache.Set(cache_key, OnlineExclusiveShow, DateTime.UtcNow.AddSeconds(30));
                    }
                }

                if (OnlineExclusiveShow != null)
                {
                    string showBuilder = "";
                    string selected = "";
                    // Base for the season options; for friendly url my-show and id 12, an option
                    // for season 2 links to /onlineexclusiveepisodelisting/my-show/12/2.
                    string siteUrl = "/onlineexclusiveepisodelisting/" + OnlineExclusiveShow.FriendlyUrl + "/"+ OnlineExclusiveShow.ID +"/";
                    // Each row's first column holds a season number; the isExclusive parameter
                    // passes the show's online-exclusive setting to the procedure.
                    DataTable showDT = db.Sproc("get_show_seasons").Parameter("@showid", showID)
                        .Parameter("@isExclusive", OnlineExclusiveShow.Is_Online_Exclusive).GetTable();

                    int j = 1;
                    
                    //create showbuilder
                    foreach (DataRow row in showDT.Rows)
                    {      
                        // A single season gets a heading instead of a drop-down, and its number
                        // replaces any season from the request.
                        if (showDT.Rows.Count == 1)//if only 1 season, then don't show drop down
                        {
                            seasonNumber = row[0].ToString();
                            showBuilder += "<h3 class='season'>Season {0}</h3>".Plug(seasonNumber);
                            break;
                        }

                        if (seasonNumber == null || seasonNumber == "") // only works with 1.  if 2 seasons with a drop down is shows, then select has a problem
                            seasonNumber = row[0].ToString();
                        // With seasons 1, 2 and 3 and a requested season of 2, only the second
                        // option is marked selected; with no request, the first row's season is
                        // taken and selected.
                        if (seasonNumber == row[0].ToString())
                            selected = "selected";
                        else
                            selected = "";
                        showBuilder += "<option value='{0}' {2} >Season {1}</option>".Plug(siteUrl + row[0].ToString(), row[0].ToString(), selected);

                        j++;
                    }
                    // Options are wrapped in a select only when there are several seasons; zero
                    // rows leave the filter empty.
                    if (showDT.Rows.Count > 1)
                        showBuilder = "<select>" + showBuilder + "</select>";

                    FilterSelectHTML.Text = showBuilder;
                   
                    if (seasonNumber == null || seasonNumber == "")
                    {
                        // Zero season rows leave the season unset after the loop, so 0 is used and
                        // becomes part of the video cache key and the stored procedure's season
                        // parameter.
                        if (showDT.Rows.Count == 0) //covers the get last season if there are zero rows returned (seasons = zero)
                        {
                            seasonNumber = "0";
                        }
                        else
                        {
                            seasonNumber = showDT.Rows[0][0].ToString();
                        }
                    }
                  
                    // The suffix is appended straight to the show key, so show 12 season 3 gives
                    // the show key followed by videos/season3.
                    var cache_key_season = cache_key + "videos/season" + seasonNumber;
                   
                    List<Video> videos = (List<Video>)cache.Get(cache_key_season);
                    // A missing or empty cached list triggers a fresh fetch.
                    if (videos == null || videos.Count == 0)
                    {
                        // Non-network sites ask the stored procedure for the season directly;
                        // network sites take related videos and filter them by season here.
                        if (website.website_type.ToLowerInvariant() != "network")
                        {
                            videos = db.Sproc("get_video_related_to_show").Parameter("@showid", showID)
                                                        .Parameter("@take", take)
                                                        .Parameter("@page", page)
                                                        .Parameter("@season", seasonNumber)
                                                        .GetTable().ToVideosPremiumFilter();
                        }
                        else//network only fix
                        {
                            var relatedVideos = db.GetRelated(Video.Category, showID, 6).ToVideosPremiumFilter();
                            if (relatedVideos != null || relatedVideos.Count > 0)
                            {
                                // Only videos whose season number text equals the selected season
                                // stay, ordered by season, then episode, then first air date.
                                videos = relatedVideos.Where(x => x.season_number.ToString() == seasonNumber)
                                                      .OrderBy(x => x.season_number)
                                                      .ThenBy(x =>x.episode_number)
                                                      .ThenBy(x => x.first_air_date)
                                                      .ToList();
                            }
                        }
                    }
                    // The count is saved before DataBind because the item handler uses it to avoid
                    // an ad slot after the last card.
                    if (videos != null && videos.Count > 0)
                    {
                        OnlineExclusiveShow.video_list = videos;
                        VideoSetCnt = 0;
                        videoListCount = videos.Count;
                        videoRepeater.DataSource = videos;
                        videoRepeater.DataBind();
                     
                    }

                    // Master is dynamic, so these properties are resolved at run time against
                    // whatever master page is in use; a master without them throws
                    // RuntimeBinderException.
                    Master.MainNavMenu = website.main_menu;
                    Master.FooterNavMenu = website.footer_menu;
                    // set master page ads
                    AdTagsDisplay adTag = new AdTagsDisplay();
                    var currentJS = "";

                    if (OnlineExclusiveShow.Javascript != "")
                    {
                        currentJS = OnlineExclusiveShow.Javascript;
                    }
                    else
                    {
                        currentJS = "";
                    }

                    // The show's own ad tags win when it has any; otherwise the website defaults
                    // are used. Type names are compared in lower case, so headerscript and
                    // adpos_top match in any casing, and the header script also receives the
                    // show's JavaScript.
                    var AdTagListDisplay = OnlineExclusiveShow.ad_tag_list.Count > 0 ? OnlineExclusiveShow.ad_tag_list : website.ad_tag_display_defaults;
                    if (AdTagListDisplay.Safe().Any())
                    {
                        foreach (AdTagsDisplay item in AdTagListDisplay)
                        {
                            if (item.ad_type.ToLowerInvariant().Equals("headerscript"))
                            {
                                adTag = item;
                                SetupHeaderAd(adTag.adtagDFP, headerscript, adTag.id, currentJS, adTag.ad_type);
                            }
                            if (item.ad_type.ToLowerInvariant().Equals("adpos_top"))
                            {
                                SetupAd(item, adpos_top, item.id);
                                adpos_top.AdId = item.id;
                            }
                        }
                    }

                    // set menus
                    MenuService ms = new MenuService();
                    // set main menu
                    SetupMainmenuitem(OnlineExclusiveShow.main_menu_item, MainNavigationControl);
                    // set sub menu
                    Menu subMenu = cont.GetRelatedSubMenu(showID);
                    // Main menu items related to the show are fetched for every site type but
                    // applied only on network sites.
                    MenuItems mainMenuItems = cont.GetRelatedMainMenuItems(showID);
                    // This comparison is case-sensitive, unlike the lower-cased checks elsewhere,
                    // so only the exact text Network matches; the sub-menu and main-menu changes
                    // also require a related sub-menu.
                    if (website.website_type == "Network")
                    {
                        if (subMenu != null)
                        {
                            SetupSubmenu(subMenu, SubMenuControl, null);
                            SubMenuControl.MainActive = "episodes";
                            SubMenuControl.show = OnlineExclusiveShow;
                            SubMenuControl.StoryID_To_Use = OnlineExclusiveShow.ID;
                            //set the publication menu
                            MainNavigationControl.MainActive = "Shows";
                            // Runs after the earlier SetupMainmenuitem call, so on network sites
                            // the show's related main menu items replace the ones from
                            // main_menu_item.
                            SetupMainmenuitem(mainMenuItems, MainNavigationControl);
                        }
                    }

                    #region meta

                    // start the "setup the page" --------------
                    if (OnlineExclusiveShow.Keywords.IsSet())
                        metaTags.Keywords = OnlineExclusiveShow.Keywords;
                    // template for analytics
                    metaTags.Template = "/OnlineExclusiveEpisodeListing.aspx?show-id={0}&season={1}".Plug(showID, seasonNumber);
                    metaTags.CanonicalURL = http_or_https + "://{0}{1}".Plug(website.url, Request.Url.PathAndQuery);
                    metaTags.URL = metaTags.CanonicalURL;
                    metaTags.Description = OnlineExclusiveShow.MetaDescription;
                    // The teaser is left blank when it matches the meta description ignoring case,
                    // so the same text is not emitted twice.
                    metaTags.Teaser = (OnlineExclusiveShow.Teaser.ToLowerInvariant() == OnlineExclusiveShow.MetaDescription.ToLowerInvariant() ? "" : OnlineExclusiveShow.Teaser);
                    metaTags.Title = OnlineExclusiveShow.Title;
                    PageTitle = metaTags.Title;
                    metaTags.PhotoURL = OnlineExclusiveShow.DetailHeroImageUrl;
                    metaTags.StartPublishDate = OnlineExclusiveShow.StartPublishDate.ToString();
                    // Category and subcategory come from the first genre and first subgenre; null
                    // or empty lists leave those meta tag values unset.
                    var category = OnlineExclusiveShow.genre_list != null && OnlineExclusiveShow.genre_list.Count > 0 ? OnlineExclusiveShow.genre_list[0].display_name_headline : "";
                    if (category.IsSet())
                        metaTags.Category = category;
                    var subcategory = OnlineExclusiveShow.subgenre_list != null && OnlineExclusiveShow.subgenre_list.Count > 0 ? OnlineExclusiveShow.subgenre_list[0].display_name_headline : "";
                    if (subcategory.IsSet())
                        metaTags.SubCategory = subcategory;
                    Master.SiteMetaTags = metaTags;

                    #endregion

                }

                // Magazine sites turn on the extra sections of the global magazine footer when
                // that control is present.
                if (website.website_type.ToLowerInvariant() == "magazine")
                {

                    FooterMagazineGlobal addFooterMag = (FooterMagazineGlobal)Extensions.FindControlInControl("FooterMagazineGlobal", this.Page);
                    if (addFooterMag != null)
                    {

                        addFooterMag.ShowOtherMagazines = true;
                        addFooterMag.ShowSpecialInterestMagazines = true;
                        addFooterMag.ShowMagIssuePromo = true;
                       

                    }
                }

                // Network sites hide the stickyfooternet control inside the footer navigation; it
                // is looked up as a plain Control, so a control of any type with that id is
                // hidden.
                if(website.website_type.ToLowerInvariant() == "network")
                {

                    SyroVia.Controls.Footer addFooter = (SyroVia.Controls.Footer)Extensions.FindControlInControl("FooterNavigation", this.Page);
                    if (addFooter != null)
                    {
                        Control netlit = (Control)Extensions.FindControlInControl("stickyfooternet", addFooter);
                        if (netlit != null)
                        {
                            netlit.Visible = false;

                        }

                    }

                }

            }
            catch (Exception ex)
            {
				// Logs before rethrowing, so the failure still reaches ASP.NET error handling.
				log.Exception(ex, ex.Message);
				throw ex;
            }
        }
    }


    /// <summary>
    /// Builds the markup for one episode card. Both links use the show friendly url, the show id,
    /// the cleaned-up video friendly url and then the video id, in that order. The title and teaser
    /// are HTML encoded, and a teaser longer than 110 characters is cut to 110 and followed by an
    /// ellipsis.
    /// </summary>
    protected void videoRepeater_ItemDataBound(object sender, RepeaterItemEventArgs e)
    {

        string onlineexclusivemarkup = "";
        
        Video video = (Video)e.Item.DataItem;
        // ItemIndex is zero-based, so counter numbers the cards from 1 for the every-third ad
        // rule.
        int counter = e.Item.ItemIndex + 1;

        //markup stuff
        onlineexclusivemarkup = @"
                    <div class='is-episode is-podcast row'>
                        <a href='/onlineexclusive/{0}/videos/{1}/{8}/{2}' class='overlay'></a>
                        <div class='col-xs-4 media lazy'><img src='{3}' /></div>
                        <div class='col-xs-8 content'>
                            <p>Season {7}  |  Episode {5}</p>
                            <h3 class='clamp-me' data-lines='2'>{4}</h3>
                            <p class=' clamp-me' data-lines='2'>{6}</p>
                            <p><a href='/onlineexclusive/{0}/videos/{1}/{8}/{2}' class='cta'><span class='icon-play'></span> Watch Now</a></p>
                        </div>
                    </div>".Plug(OnlineExclusiveShow.FriendlyUrl, OnlineExclusiveShow.ID, video.id, video.large_thumbnail_image_url, HttpUtility.HtmlEncode(video.display_name_headline), video.episode_number,
                    video.teaser.Length > 110 ? HttpUtility.HtmlEncode(video.teaser.Substring(0, 110).StripCuteEditor()) + "..." : HttpUtility.HtmlEncode(video.teaser).StripCuteEditor(), video.season_number, helper.CleanUpFriendlyURL(video.friendly_url,video.display_name_headline));

        // ad stuff
        if (counter % 3 == 0 && counter < videoListCount)
        {
            // An ad follows cards 3, 6, 9 and so on, but never the last card: seven videos get ads
            // after 3 and 6, while six get one only after 3, because 6 is not less than 6. The
            // alpha bound caps the listing at nine ads.
            if (VideoSetCnt < alpha.Length)
            {
                string adnum = alpha[VideoSetCnt];
                onlineexclusivemarkup += @"
                    <div class='ad-wrapper bkg-clear'>
                        <div class='advertisement-label has-ad'>Advertisement</div>
                        <div id='adpos_schedule_" + adnum + @"' class='inline-ad'>
                            <script>
                                googletag.cmd.push(function() {googletag.display('adpos_schedule_" + adnum + @"');});
                            </script> 
                        </div>
                    </div>";
                //display the ad
                VideoSetCnt++;
            }

        }

        // The repeater item template has to hold a Literal with id VideoHTML; FindControl returns
        // null otherwise and the assignment throws.
        Literal strOut = (Literal)e.Item.FindControl("VideoHTML");
        strOut.Text = onlineexclusivemarkup;
  
    }

    /// <summary>
    /// Shared by every item bound in the request for CleanUpFriendlyURL.
    /// </summary>
    protected Helper helper = new Helper();
    public bool videoCountDivisByThree = false;
    /// <summary>
    /// Set to the video count before binding; the item handler compares card numbers against it.
    /// </summary>
    public int videoListCount = 0;
}
}
