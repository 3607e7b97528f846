using log4net;
using Newtonsoft.Json;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Elsavel;
using Elsavel.Data;
using log4net;
using log4net.Config;
using Google.Apis.Json;
using SyroVia.Web;
using SyroVia.Controls;
using static SyroVia.Web.WebsiteService;
using static SyroVia.Web.MenuService;


namespace SyroVia
{
    public partial class ShowPhotos : BasePage
    {
        /// <summary>
        /// Route or query value used only by this class's own code; OnLoad never assigns it.
        /// </summary>
        protected int photoID { get; set; }
        
        protected int showID { get; set; }

        public Elsavel.Data.Show showItem { get; set; }

        public string ShowTitle { get; set; }

        public string SubMenuName { get; set; }

        public string extra_content_css { get; set; }

        public string returnurl { get; set; }
       
        /// <summary>
        /// Runs the lookup and page setup only on the first request; a postback skips even
        /// base.OnLoad, so none of the setup below runs again.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {

            if (!Page.IsPostBack)
            {

                base.OnLoad(e);
                
                returnurl = "/default.aspx";
                ///normally a 404 error is raised because nothing is passed in.
                ///so setting the returnurl to default.aspx isn't needed.
                showID = this.Page.RouteData.Values["id"].ToInt(0);
                

                // The route value wins; the "show-id" query string is read only when the route
                // gives 0. Convert.ToInt32 turns a missing parameter into 0 but throws on a
                // non-numeric one, outside the try below.
                if (showID == 0)
                    showID = System.Convert.ToInt32(Request.QueryString["show-id"]);
                    
                // With neither source giving an id, the page ends as a 404 before any lookup.
                if (showID == 0)
                {
                    returnurl = "/default.aspx";
                    throw new HttpException(404, "File Not Found");
                }

                var objShows = new SyroVia.Web.ShowsController();

                // determine if this is the new network site, if so when querying for shows, don't include the network_website_id
                // because the shows will be in the network site IDs and we need to make sure the id refers to the show itself and not networkwebsiteid from the OSGglobal

                if (website.website_type == "Network")
                {
                    // showItem is still null on first load here, so the redirect check always runs
                    // before the lookup. A permanent redirect is sent only when the returned path
                    // differs from the current one, which stops a redirect loop.
                    if (showItem == null)
                    {
                        returnurl = CheckForRedirect(Request.Url.PathAndQuery, showID, 0, "", websiteID);
                        if ((returnurl.IsSet()) && (returnurl != Request.Url.PathAndQuery))
                        {
                            Response.RedirectPermanent(returnurl);
                        }
                    }

                    // Network sites look the show up by its own id within this website.
                    showItem = objShows.GetByID(showID, websiteID);

                }
                else
                {

                    // attempt to find the case where they access the show w/ network_website_id
                    
                    string NetworkWebsiteID_Rssfeedurl = "";
                    int NetworkWebsiteID = 0;
                    
                    // faster implementation
                    GroupSettings settingsController = new GroupSettings();
                    // Other site types find their parent network id in the group settings for this
                    // site.
                    List<GroupSetting> settings = settingsController.GetByGroup(website.settings_key);

                    if (settings.Count > 0)
                    {
                        // FirstOrDefault returns null when no "network_website_id" key exists, so
                        // the id then stays 0. The key match ignores case.
                        NetworkWebsiteID = settings.Where(f => f.Key.ToUpper() == "network_website_id".ToUpper()).FirstOrDefault()?.Value.ToInt(0) ?? 0;
                    }
                    
                    WebsiteService webservice = new WebsiteService();
                    var rows = webservice.GetWebsiteById(NetworkWebsiteID);

                    // The network's schedule feed url stays "" when no website row matches the
                    // network id, including id 0.
                    if ((rows != null) && (rows.Length > 0))
                        NetworkWebsiteID_Rssfeedurl = rows[0].schedule_rssfeed_url;

                    if (showItem == null)
                    {
                        // On non-network sites the redirect lookup uses the network website id,
                        // not this site's id.
                        returnurl = CheckForRedirect(Request.Url.PathAndQuery, showID, 0, "", NetworkWebsiteID);
                        if ((returnurl.IsSet()) && (returnurl != Request.Url.PathAndQuery))
                        {
                            Response.RedirectPermanent(returnurl);
                        }
                    }

                    showItem = objShows.GetByIDAndNetworkWebsite(showID, NetworkWebsiteID, NetworkWebsiteID_Rssfeedurl, websiteID);
                }

                // A show found under the network but owned by another website is treated as not
                // found.
                if ((showItem == null) || (showItem.website != websiteID))
                {
                    Elsavel.Helper helper = new Elsavel.Helper();
                    string redirecturl = helper.GetRedirect404Path();

                    returnurl = redirecturl;
                    throw new HttpException(404, "File Not Found");
                }

                // Caching is set only after the show is known to exist, so 404s are not cached as
                // public pages.
                Response.Cache.SetExpires(DateTime.Now.AddSeconds(cacheSeconds));
                Response.Cache.SetCacheability(HttpCacheability.Public);
                Response.Cache.SetValidUntilExpires(true);

                // Any failure from here on, including null data, is logged and turned into a 404.
                try
                {
                    if (showItem.Keywords.IsSet())
                        metaTags.Keywords = showItem.Keywords;

                    
                    metaTags.Template = "/showphotos.aspx?show-id={0}".Plug(showItem.ID);
                    metaTags.CanonicalURL = http_or_https + "://{0}{1}".Plug(website.url, Request.Url.PathAndQuery);
                    metaTags.URL = metaTags.CanonicalURL;
                    metaTags.PhotoURL = showItem.ListingHeroImageUrl;
                    metaTags.Description = showItem.MetaDescription;
                    // The teaser is left out of the meta tags when it only repeats the title,
                    // ignoring case.
                    metaTags.Teaser = (showItem.Teaser.ToLowerInvariant() == showItem.Title.ToLowerInvariant()) ? "" : showItem.Teaser;
                    metaTags.Title = showItem.Title + " - Photo Gallery";
                    metaTags.StartPublishDate = showItem.StartPublishDate.ToString();
                    metaTags.ContentType = "Photo";

                    // verify category is set, otherwise pass empty
                    var Category = ((showItem.genre_list == null) || (showItem.genre_list.Count <= 0)) ? "" : showItem.genre_list[0].display_name_headline;
                    if (Category.IsSet()) metaTags.Category = Category;

                    var SubCategory = ((showItem.subgenre_list == null) || (showItem.subgenre_list.Count <= 0)) ? "" : showItem.subgenre_list[0].display_name_headline;
                    if (SubCategory.IsSet()) metaTags.SubCategory = SubCategory;


                    ((dynamic)Master).SiteMetaTags = metaTags;

                    ShowTitle = showItem.Title;


                    // "ShowMenu"
                    Elsavel.Data.Menu relatedSubMenu = objShows.GetRelatedSubMenu(showID);
                    Elsavel.Data.MenuItems relatedMainMenuItem = objShows.GetRelatedMainMenuItems(showID);

                    // The sub menu is wired up only when the show has a related one; the main menu
                    // is set up either way.
                    if (relatedSubMenu != null)
                    {
                        this.SetupMainmenuitem(relatedMainMenuItem, MainNavigationControl);
                        this.SetupSubmenu(relatedSubMenu, SubMenuControl, null);
                        SubMenuName = relatedSubMenu.display_name_headline;

                        MainNavigationControl.MainActive = "Shows";
                        SubMenuControl.MainActive = "photos";
                        SubMenuControl.show = showItem;
                        SubMenuControl.StoryID_To_Use = showItem.ID;
                    }
                    else
                    {
                        this.SetupMainmenuitem(relatedMainMenuItem, MainNavigationControl);

                        MainNavigationControl.MainActive = "Shows";
                    }
                    
                    // advertising
                    Elsavel.Data.AdTagsDisplay headerAdTagDisplay = new Elsavel.Data.AdTagsDisplay(); // Add a variable to store the header ad tag display information
                    string headerScript = ""; // Start off with an empty string in the Godaddy version of the ad script
                                              // in hopes that if there is an ad script it will have a change to "script" set to "true" 
                                              // in the headerscript object

                    if (showItem.Javascript != "")
                    {
                        // we saw a request and we know this show has a special script set for it
                        // so we need to include it within the page script - this is akin to the
                        // stories implementation

                        headerScript = showItem.Javascript;                        
                    }
                    else
                    {
                        // there is no special page-level script in the show data, default to empty
                        headerScript = "";
                    }


                    //get appropritate ad fo rpage - show pages
                    List<AdTagsDisplay> currAdTags = objShows.GetRelatedAdTagsDisplay(showID);
                    // A show with no ad tags of its own falls back to the site's default ad tags.
                    if (currAdTags.Count == 0)
                        currAdTags = website.ad_tag_display_defaults;




                    // A later "headerscript" entry replaces an earlier one; if none is found, the
                    // empty AdTagsDisplay is passed on.
                    foreach (AdTagsDisplay adTag in currAdTags)
                    {
                        if (adTag.ad_type.ToLowerInvariant().Equals("headerscript"))
                            headerAdTagDisplay = adTag;   // Take special note of the header ad tag display information
                                      
                        if (adTag.ad_type.ToLowerInvariant().Equals("adpos_top"))
                            SetupAd(adTag, leaderboard);
                        if (adTag.ad_type.ToLowerInvariant().Equals("adpos_bottom"))
                            SetupAd(adTag, leaderboard2);
                    }
                    // Runs after the loop so it sees the last headerscript entry found.
                    SetupHeaderAd(headerAdTagDisplay.adtagDFP, headerscript, headerAdTagDisplay.id, 
                        headerScript, headerAdTagDisplay.ad_type); // Use the special ad tag display information to set up the header tag

                    // End advertising

                    // If there is at least 1 gallery available, use it
                    if (showItem.gallery_list.Count > 0)
                    {
                        // Only the first gallery is shown.
                        PhotoGalleryListingControl.photoGalleryList = showItem.gallery_list[0];

                        Elsavel.Helper helper = new Elsavel.Helper();
                        PhotoGalleryListingControl.GalleryUrl = helper.CleanUpFriendlyURL(showItem.gallery_list[0].friendly_url, showItem.gallery_list[0].link_headline);
                    }
                    else
                    {
                        // This showphotos page was reached with a showID that doesn't have a gallery linked to it, so
                        // redirect to the permanent showcontent page instead.
                        Elsavel.Helper helper = new Elsavel.Helper();
                        string showpageurl = helper.GenerateShowFriendlyURL(showItem);
                        // Response.Redirect with endResponse true throws ThreadAbortException,
                        // which the catch below also catches, so this path is logged and may turn
                        // into a 404.
                        Response.Redirect(showpageurl, true);
                    }



                    // Footer promotions apply only to magazine sites; a missing footer control is
                    // skipped.
                    if (this.website.website_type.ToLowerInvariant() == "magazine")
                    {
                        Controls.FooterMagazineGlobal FooterMagazineGlobal = (Controls.FooterMagazineGlobal)Extensions.FindControlInControl("FooterMagazineGlobal", this.Page);
                        if (FooterMagazineGlobal != null)
                        {
                            FooterMagazineGlobal.ShowOtherMagazines = true;
                            FooterMagazineGlobal.ShowSpecialInterestMagazines = true;
                            FooterMagazineGlobal.ShowMagIssuePromo = true;
                        }
                    }

                }
                catch (Exception er)
                {
                    log.Exception(er, er.Message);
                    throw new HttpException(404, "File Not Found");
                }

            }
        }

        

    }
}
