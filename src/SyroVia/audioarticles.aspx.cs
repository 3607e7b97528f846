/*
 * Renders an audio-article listing page. OnLoad finds the listing ID from the route or the
 * listing-id query value and loads the listing, answering 404 when it is absent or marked FAILED.
 * It reads the listing's RSS feed if one is set. It then turns up to 100 audio listings for the
 * requested page into AudioArticle items, each with a genre, a website and a full article link.
 * These items go either to the portal layout with a genre dropdown or to the magazine/network
 * layout, and response caching is set. Metadata, menus, ads and header visibility are set last,
 * inside a try block whose failures are logged and reported as 404.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Web;
using SyroVia.Web;
using SyroVia.Controls;

using Elsavel;

using Elsavel.Data;
using AudioArticleListing = Elsavel.Data.AudioArticleListing;
using System.Xml;
using System.ServiceModel.Syndication;

namespace SyroVia
{
    public partial class AudioArticles : BasePage
    {
        public new dynamic Master => base.Master; // what <%@ MasterType %> gives the page: the master that the website names
        public string ListingTitle;
        public string StoryOutput;
        public Elsavel.Data.Photo heroPhoto { get; set; }
        public string Title;
        public string mediaAnalyticsBeacon;

        protected int take;
        protected int page;
        protected int listingID;
        protected int genre;
        public string type;
        public string primary;

        protected AdControl headerscript;
        protected MainNavigation MainNavigationControl;
        protected AdControl adpos_top;
        protected System.Web.UI.HtmlControls.HtmlGenericControl PageHeader_Network;
        protected SubMenuControl SubMenuControl;
        protected System.Web.UI.HtmlControls.HtmlGenericControl PageHeader_Mag;
        protected SubMenuBreadcrumb SubMenuBreadcrumbControl;
        protected TertiaryMenuControl TertiaryMenuControl1;
        protected System.Web.UI.HtmlControls.HtmlGenericControl PageHeaderPortal;
        protected SubMenuControl SubMenuControl1;
        protected System.Web.UI.HtmlControls.HtmlGenericControl MagNetAudioArticlesLayout;
        protected AdControl adpos_righta;
        protected TertiaryMenuControl TertiaryMenuControl;
        protected SyroVia.Controls.AudioArticleListing AudioArticleListingControl;
        protected System.Web.UI.HtmlControls.HtmlGenericControl PortalArticlesLayout;
        protected System.Web.UI.WebControls.Literal FilterSelectHTML;
        protected SyroVia.Controls.AudioArticleListing PortalAudioArticleListing;
        protected AdControl adpos_rightA_portal;
        protected AdControl adpos_bottom;
        protected System.Web.UI.WebControls.Panel panel_not_found;

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // The route's id comes first. The listing-id query value is used only when the route
            // gives 0, and 0 from both means there is no listing, so the page answers 404.
            listingID = this.Page.RouteData.Values["id"].ToInt();

            if (listingID == 0)
                listingID = Request.QueryString["listing-id"].ToInt();

            if (listingID == 0)
                throw new HttpException(404, "File Not Found");

            take = listingPageTake;
            // page defaults to 1 when the query value is missing.
            page = Request.QueryString["page"].ToInt(1);
            type = Request.QueryString["type"].ToStringOrNull();
            primary = Request.QueryString["primary"].ToStringOrNull();
            genre = Request.QueryString["genre"].ToInt();

            ListingPageController listingPageController = new ListingPageController();
            // For listing 42, page 2 and a take of 18, the key ends in "/audioarticles/42/2/18",
            // so different pages of one listing give different keys.
            string newCacheKey = cacheKey + "/audioarticles/" +  listingID.ToString() + "/" + page.ToString() + "/" + take.ToString();
            ListingPage listing = GetListingPageFromCache(newCacheKey, listingID, 1, 1, "", 0);

            if (listing == null || listing.cms_name == "FAILED")
                throw new HttpException(404, "File Not Found");

            ListingTitle = listing.display_name_headline;

            string feedurl = listing.feed_url;

            // The feed is read only when feed_url is non-empty; each item's title and the URI of
            // its first link become an AudioArticle in FeedAudioList.
            if (feedurl != null && feedurl != "")
            {
                XmlReader xmlReader = XmlReader.Create(feedurl);
                SyndicationFeed feed = SyndicationFeed.Load(xmlReader);
                xmlReader.Close();

                List<AudioArticle> FeedAudioList = new List<AudioArticle>();

                foreach (SyndicationItem item in feed.Items)
                {
                    AudioArticle newitem = new AudioArticle();

                    newitem.title = item.Title.Text;
                    
                    SyndicationLink audioLink = item.Links[0]; //Pull the link element
                    newitem.link = audioLink.Uri.ToString();    //Pull the link

                    FeedAudioList.Add(newitem);
                }
            }

            ArticleListingService articleListingService = new ArticleListingService();
            // Requests up to 100 audio listings for this listing ID and page number.
            List<AudioArticleListing> alist =  articleListingService.GetAudioArticlesByListingPageID(listingID, 100, page);

            mediaAnalyticsBeacon = website.akamai_media_anlaytics_beacon;

            //Create an object of type AudioArticle list from the list of article listings
            List<AudioArticle> ListingAudioList = new List<AudioArticle>();
            // For each audio listing, the genre and website are loaded through db.GetCached for
            // cacheSecondsLong seconds when their IDs are positive. Otherwise a placeholder with
            // id 0 is assigned.
            foreach(AudioArticleListing aa in alist)
            {
                AudioArticle a = new AudioArticle();
                a.audio_article = aa;

                //pick up the project area genre
                if (aa.genre_id > 0)
                {
                    a.genre = db.GetCached(aa.genre_id, DateTime.Now.AddSeconds(cacheSecondsLong)).ToGenre();
                }
                else { Genre g = new Genre(); g.id = 0;  a.genre = g; }
                         
                if (aa.website_id > 0)
                {
                     a.website = db.GetCached(aa.website_id, DateTime.Now.AddSeconds(cacheSecondsLong)).ToWebsite();
                }
                else { Website w = new Website(); w.id = 0; a.website = w; }
                
                Helper h = new Helper();

                // Only the thumbnail, friendly URL, headline and id are copied into this
                // ArticleListing before it is passed to GenerateEditorialFriendlyURL.
                ArticleListing myarticle = new ArticleListing();

                myarticle.alt1_thumbnail_image_url = aa.alt1_thumbnail_image_url;
                myarticle.friendly_url = aa.friendly_url;
                myarticle.link_headline = aa.link_headline;
                myarticle.id = aa.id;

                string urlx = "";

                if(a.website != null)
                {
                    urlx = "https://" + a.website.url;
                }
                
                a.article_link = urlx + h.GenerateEditorialFriendlyURL(myarticle);

                //Populate the List of AudioArticle

                ListingAudioList.Add(a);
            }

            // There are three outcomes. Portal sites with items get the portal layout and a genre
            // dropdown. Other site types with items get the magazine/network layout. An empty list
            // hides both listing controls.
            if (ListingAudioList.Count > 0 && website.website_type.ToLowerInvariant() == "portal")
            {
                Helper helper = new Helper();

                string select = "";
                string selected = "";
                bool getdefault = false;

                // The two fixed options point at "#" and use selected while it is still empty, so
                // neither is ever preselected.
                select += "<option value='{0}' {2} >{1}</option>".Plug("#", "Most Recent", selected);
                select += "<option value='{0}' {2} >{1}</option>".Plug("#", "Popular This Week", selected);

                foreach (Genre g in website.genres)
                {
                    ListingPageService listingPageService = new ListingPageService();
                    // For each site genre, the related listing pages are narrowed to this website
                    // and to a cms_name containing "listen - audio" in any case; the first match,
                    // if there is one, supplies the option.
                    List<ListingPage> results = listingPageService.GetRelatedByCategoryId(ListingPage.Category, Genre.Category, g.id);

                    results = results.FindAll(x => x.website == website.id && x.cms_name.ToLowerInvariant().Contains("listen - audio") == true);

                    ListingPage genreListingPage = results != null && results.Count > 0 && results.Count > 0 ? results[0] : null;

                    // An option is marked selected when its genre is the first genre listed on
                    // this listing.
                    if (listing.genre_list != null && listing.genre_list.Count > 0 && listing.genre_list[0].id == g.id) selected = "selected";
                    else selected = "";

                    if (genreListingPage != null)
                    {
                        genreListingPage.friendly_url = helper.CleanUpFriendlyURL(genreListingPage.friendly_url, genreListingPage.link_headline);
                        // Option values take the form "/listing/{friendly_url}/{id}" after
                        // CleanUpFriendlyURL, e.g. "/listing/jazz/55".
                        select += "<option value='{0}' {2} >{1}</option>".Plug("/listing/" + genreListingPage.friendly_url + "/" + genreListingPage.id, g.display_name_headline, selected);
                    }
                }

                select = "<select style='width:250'>" + select + "</select>";

                FilterSelectHTML.Text = select;

                PortalAudioArticleListing.AudioArticleList = ListingAudioList;
                PortalArticlesLayout.Visible = true;
                AudioArticleListingControl.Visible = false;
                MagNetAudioArticlesLayout.Visible = false;
            }
            else if (ListingAudioList.Count > 0 && website.website_type.ToLowerInvariant() != "portal")
            {
                AudioArticleListingControl.AudioArticleList = ListingAudioList;
                MagNetAudioArticlesLayout.Visible = true;
                PortalArticlesLayout.Visible = false;
                PortalAudioArticleListing.Visible = false;
            }
            else
            {
                //Hide Everything
                AudioArticleListingControl.Visible = false;
                PortalAudioArticleListing.Visible = false;
                PortalArticlesLayout.Visible = false;
            }

            string story = string.Empty;
            string hasadvideo = string.Empty;

            story = listing.story;
            
            StoryOutput = "";
            // listing.story is placed as it is inside the teaser span.
            StoryOutput = "<span class='teaser'>{0}</span>".Plug(story);

            // The response may be cached publicly for cacheSeconds from now.
            // SetValidUntilExpires(true) makes the ASP.NET output cache ignore client
            // cache-invalidation headers until then.
            Response.Cache.SetExpires(DateTime.Now.AddSeconds(cacheSeconds));
            Response.Cache.SetCacheability(HttpCacheability.Public);
            Response.Cache.SetValidUntilExpires(true);

            // Any exception in the metadata, menu, ad or header setup below is logged and turned
            // into a 404.
            try
            {
                string tmpStr;

                Photo heroPhoto = listing.hero_photo;
                string heroimageUrl = "";

                if (Elsavel.ObjectExtensions.IsSet(listing.keywords))
                    metaTags.Keywords = listing.keywords;

                metaTags.Template = "/audioarticles.aspx?listing-id={0}".Plug(listingID);
                metaTags.CanonicalURL = http_or_https + "://{0}{1}".Plug(website.url, Request.Url.PathAndQuery);
                metaTags.URL = metaTags.CanonicalURL;
                metaTags.Description = listing.meta_description;
                // The teaser is dropped when it equals meta_title ignoring case; "Listen Now"
                // against "listen now" gives "".
                metaTags.Teaser = listing.teaser.ToLowerInvariant() == listing.meta_title.ToLowerInvariant() ? "" : listing.teaser;
                metaTags.Title = listing.meta_title;
                metaTags.PhotoURL = heroimageUrl;
                metaTags.StartPublishDate = listing.startpublishdate.ToString();
                metaTags.ContentType = "Podcast";

                // Category and subcategory use the names of the first genre and the first
                // subgenre, and each is set only when IsSet accepts the name.
                tmpStr = (listing.genre_list != null && listing.genre_list.Count > 0) ? listing.genre_list[0].display_name_headline : "";
                if (Elsavel.ObjectExtensions.IsSet(tmpStr)) metaTags.Category = tmpStr;

                tmpStr = (listing.subgenre_list != null && listing.subgenre_list.Count > 0) ? listing.subgenre_list[0].display_name_headline : "";
                if (Elsavel.ObjectExtensions.IsSet(tmpStr)) metaTags.SubCategory = tmpStr;
            
                Master.SiteMetaTags = metaTags;

                MainNavigationControl.StoryID_To_Use = listingID;

                Menu sub = listing.sub_menu;
                MenuItems primarymenu = listing.main_menu_item;

                // Portal sites mark "Listen" in the main menu and "Articles" in the submenu, while
                // other types use "Audio Articles" and "audio articles". In both cases the
                // tertiary menu is filled from listing.tertiary_menu, or hidden when there is
                // none.
                if (website.website_type.ToLowerInvariant() == "portal")
                {
                    if (sub != null)
                    {
                        SetupMainmenuitem(primarymenu, MainNavigationControl);
                        MainNavigationControl.MainActive = "Listen";

                        SetupSubmenu(sub, SubMenuControl, null);
                        SubMenuControl.MainActive = "Articles";
                    }
                    else
                    {
                        SetupMainmenuitem(primarymenu, MainNavigationControl);
                        MainNavigationControl.MainActive = "Listen";
                    }

                    if (listing.tertiary_menu != null)
                    {
                        TertiaryMenuControl.MenuItems = listing.tertiary_menu.child_menu_items;
                        TertiaryMenuControl.SubMenu = listing.sub_menu;
                    }
                    else
                    {
                        TertiaryMenuControl.Visible = false;
                    }
                }
                else
                {
                    if (sub != null)
                    {
                        SetupMainmenuitem(primarymenu, MainNavigationControl);
                        MainNavigationControl.MainActive = "Audio Articles";

                        SetupSubmenu(sub, SubMenuControl, null);
                        SubMenuControl.MainActive = "audio articles";
                    }
                    else
                    {
                        SetupMainmenuitem(primarymenu, MainNavigationControl);
                        MainNavigationControl.MainActive = "Audio Articles";
                    }

                    if (listing.tertiary_menu != null)
                    {
                        TertiaryMenuControl.MenuItems = listing.tertiary_menu.child_menu_items;
                        TertiaryMenuControl.SubMenu = listing.sub_menu;
                    }
                    else
                    {
                        TertiaryMenuControl.Visible = false;
                    }
                }

                // The listing's own ad tags are used when it has any, otherwise the website
                // defaults. Each tag is routed by its lower-cased ad_type, and on portal sites an
                // "adpos_righta" tag fills both the right slot and the portal right slot.
                List<AdTagsDisplay> ads = listing.ad_tag_list.Count > 0 ? listing.ad_tag_list : website.ad_tag_display_defaults;
                foreach (AdTagsDisplay item in ads)
                {
                    if (item.ad_type.ToLowerInvariant().Equals("headerscript")) SetupAd(item, headerscript);
                    if (item.ad_type.ToLowerInvariant().Equals("adpos_righta")) SetupAd(item, adpos_righta);
                    if (item.ad_type.ToLowerInvariant().Equals("adpos_righta") && website.website_type.ToLowerInvariant() == "portal") SetupAd(item, adpos_rightA_portal);
                    if (item.ad_type.ToLowerInvariant().Equals("adpos_top")) SetupAd(item, adpos_top);
                    if (item.ad_type.ToLowerInvariant().Equals("adpos_bottom")) SetupAd(item, adpos_bottom);
                }

                Title = listing.display_name_headline;

                // Magazine sites show the magazine header, set the breadcrumb and tertiary active
                // items from the sub and tertiary menus, and turn on the footer's magazine promos.
                // Network and portal sites show only their own header, and any other type leaves
                // header visibility unchanged.
                if (website.website_type.ToLowerInvariant() == "magazine")
                {
                    PageHeader_Mag.Visible = true;

                    if (listing.sub_menu != null)
                    {
                        SubMenuBreadcrumbControl.SubActive = listing.sub_menu.display_name_headline;
                        SubMenuBreadcrumbControl.SubMenuItems = listing.sub_menu.child_menu_items;
                    }

                    if (listing.tertiary_menu != null)
                    {
                        TertiaryMenuControl.MenuItems = listing.tertiary_menu.child_menu_items;
                        if (listing.sub_menu != null)
                        {
                            TertiaryMenuControl.SubActive = listing.sub_menu.display_name_headline;
                            TertiaryMenuControl.TertActive = listing.tertiary_menu.display_name_headline;
                            TertiaryMenuControl.SubMenu = listing.sub_menu;
                        }
                    }

                    FooterMagazineGlobal footer = (FooterMagazineGlobal)Extensions.FindControlInControl("FooterMagazineGlobal", Page);
                    if (footer != null)
                    {
                        footer.ShowOtherMagazines = true;
                        footer.ShowSpecialInterestMagazines = true;
                        footer.ShowMagIssuePromo = true;
                    }
                }
                else if (website.website_type.ToLowerInvariant() == "network")
                {
                    PageHeader_Mag.Visible = false;
                    PageHeader_Network.Visible = true;
                    PageHeaderPortal.Visible = false;
                }
                else if (website.website_type.ToLowerInvariant() == "portal")
                {
                    PageHeader_Mag.Visible = false;
                    PageHeader_Network.Visible = false;
                    PageHeaderPortal.Visible = true;
                }
            }
            catch (Exception ex)
            {
                log.Exception(ex, ex.Message);
                throw new HttpException(404, "File Not Found");
            }
        }
    }
}
