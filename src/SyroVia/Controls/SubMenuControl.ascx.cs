/*
 * Builds the show sub-navigation on the first load and chooses a panel by the site's website_type.
 * On network and microsite sites it walks SubMenu's items, drops those whose show content is
 * missing and rewrites some URLs for online-exclusive shows. It then fills the content-id,
 * showname and id placeholders and writes the list items to the literal of the visible panel. On
 * magazine sites it only decides whether the magazine panel stays visible. The host sets SubMenu,
 * show, MainActive and optionally StoryID_To_Use before Load, and URL changes are made on the menu
 * item objects themselves.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Configuration;
using System.Web.UI;
using System.Web.UI.WebControls;
using Elsavel;
using Elsavel.Data;
using SyroVia.Web;

namespace SyroVia.Controls {
	public partial class SubMenuControl : BaseUserControl {

        /// <summary>
        /// Zero means unset; OnLoad then takes the page's storyID, which fills {id} in item URLs.
        /// </summary>
        private int _StoryID_To_Use = 0;
        /// <summary>
        /// Headline of the item to mark active, matched case-insensitively against each item's
        /// headline; empty by default.
        /// </summary>
        private string _MainActive = "";

        public int StoryID_To_Use
        {
            get { return _StoryID_To_Use; }
            set { _StoryID_To_Use = value; }
        }

        public string MainActive
        {
            get { return _MainActive; }
            set { _MainActive = value; }
        }

        public Elsavel.Data.Menu SubMenu { get; set; }
        /// <summary>
        /// Show whose related lists decide which items appear; when it is null most content items
        /// are dropped and {showname} becomes an empty segment.
        /// </summary>
        public Elsavel.Data.Show show { get; set; }

        protected override void OnLoad(EventArgs e)
        {
            // All work, base.OnLoad included, happens only on the first request; the cache
            // settings apply to the whole page response for 4800 seconds.
            if (!IsPostBack)
            {
                //Output Caching - Static Cache.
                Response.Cache.SetExpires(DateTime.Now.AddSeconds(4800));
                Response.Cache.SetCacheability(HttpCacheability.Public);
                // The output cache ignores client Cache-Control headers that would invalidate it
                // early.
                Response.Cache.SetValidUntilExpires(true);
                //END Output Caching - Static Cache.

                try
                {
                    base.OnLoad(e);
                    var bp = this.BasePage;

                    // Example: StoryID_To_Use left at 0 with a page storyID of 42 makes every {id}
                    // below become 42.
                    if (this.StoryID_To_Use == 0) this.StoryID_To_Use = bp.storyID;
                    // The three website_type checks are separate ifs but compare one value, so at
                    // most one branch runs; any other type leaves panel visibility untouched.
                    if (this.BasePage.website.website_type.ToLowerInvariant() == "magazine")
                    {

                        this.magazinePanel.Visible = true;
                        this.networkPanel.Visible = false;
                        if (this.SubMenu != null)
                        {
                            // The magazine panel stays visible only when SubMenu has at least one
                            // item.
                            if (this.SubMenu.ArrayOfMenuItems.Count() > 0)
                            {
                                
                                int menunumber = 0;
                                var htmlCode = "<h1>";
                                foreach (var item in this.SubMenu.ArrayOfMenuItems)
                                {
                                    if (menunumber == 0)
                                    {
                                        htmlCode += "<span><strong><a href='{1}' title='{0}'>{0}</a></strong>".Plug(item.display_name_headline, item.url);
                                    }
                                    else if (menunumber == 1)
                                    {
                                        htmlCode += " <a href='{1}' title='{0}'>{0}</a> </span>".Plug(item.display_name_headline, item.url);
                                    }
                                }
                                htmlCode += "</h1>";

                            }
                            else
                                this.magazinePanel.Visible = false;
                        }
                        else
                        {
                            this.magazinePanel.Visible = false;
                        }
                    }

                    if (this.BasePage.website.website_type.ToLowerInvariant() == "network")
                    {
                        // Network sites hide the microsite panel; the network panel keeps its
                        // visibility unless there are no items.
                        this.micrositePanel.Visible = false;
                        var showname = "";
                        var showlistingId = 0;

                        if (this.SubMenu != null)
                        {
                            if (this.SubMenu.ArrayOfMenuItems != null && this.SubMenu.ArrayOfMenuItems.Count() > 0)
                            {
                                var htmlCode = "";

                                // showname stays "" when there is no show, so {showname} is
                                // replaced with an empty segment. The content checks below then
                                // skip items that need the show.
                                if (this.show != null)
                                {
                                    Elsavel.Helper h = new Elsavel.Helper();
                                    showname = h.CleanUpFriendlyURL(this.show.FriendlyUrl, this.show.Title);
                                    showlistingId = this.show.ID;
                                }
                                 
                                // Items are filtered by substring matches on the lowercased
                                // headline, so one item can hit several checks and must pass each;
                                // a 'Scene Photos' item needs both a gallery with photos and
                                // videos.
                                foreach (var item in this.SubMenu.ArrayOfMenuItems)
                                {
                                    // {content-id} is filled with the id of the show's first
                                    // sponsor or social entry; an item naming neither keeps the
                                    // placeholder, and one naming either without data is dropped.
                                    if (item.url.ToLowerInvariant().Contains("{content-id}"))
                                    {
                                        if (item.display_name_headline.ToLowerInvariant().Contains("sponsor")) {
                                            if (show != null && show.sponsor_list != null && show.sponsor_list.Count > 0)
                                                item.url = item.url.Replace("{content-id}", show.sponsor_list[0].id.ToString());
                                            else continue;                                                
                                        }
                                        if (item.display_name_headline.ToLowerInvariant().Contains("social")) {
                                            if (show != null && show.social_list != null && show.social_list.Count > 0)
                                                item.url = item.url.Replace("{content-id}", show.social_list[0].id.ToString());
                                            else continue;
                                        }
                                    }

                                    // Unlike the other content checks, this one lets a null show through. A null show
                                    // keeps the live cam item.
                                    if (item.display_name_headline.ToLowerInvariant().Contains("live cam"))
                                    {
                                        if (this.show != null)
                                        {
                                            if (show.live_stream_list == null || show.live_stream_list.Count == 0)
                                            {
                                                continue;
                                            }
                                        }
                                    }

                                    // On network sites the first gallery is also loaded by id, and
                                    // the item is dropped when that gallery has no photos; this
                                    // costs one controller call per photo item.
                                    if (item.display_name_headline.ToLowerInvariant().Contains("photo"))
                                    {
                                        if ((show == null || show.gallery_list == null || show.gallery_list.Count == 0))
                                        {
                                            continue;
                                        }
                                        else {
                                            var gc = new GalleryController();
                                            var galleries = gc.GetById(show.gallery_list[0].id).photos;
                                            if (galleries == null || galleries.Count == 0)
                                            {
                                                continue;
                                            }
                                        }
                                    }
                                    // Episode and scene items both need at least one video.
                                    if (item.display_name_headline.ToLowerInvariant().Contains("episode"))
                                    {
                                        if (show == null || show.video_list == null || show.video_list.Count == 0)
                                        {
                                            continue;
                                        }                                        
                                    }

                                    if (item.display_name_headline.ToLowerInvariant().Contains("scene"))
                                    {
                                        if (show == null || show.video_list == null || show.video_list.Count == 0)
                                        {
                                            continue;
                                        }
                                    }

                                    // Meet items need personalities; for an online-exclusive show
                                    // (Is_Online_Exclusive == 1) the URL becomes the hosts path
                                    // before placeholders are filled.
                                    if (item.display_name_headline.ToLowerInvariant().Contains("meet"))
                                    {
                                        if (show == null || show.personality_list == null || show.personality_list.Count == 0)
                                        {
                                            continue;
                                        }
                                        else {
                                            if (show.Is_Online_Exclusive == 1 && bp.website.website_type.ToLowerInvariant() == "network") {
                                                item.url = "/onlineexclusive/{showname}/hosts/{id}";
                                            }
                                        }
                                    }

                                    if (item.display_name_headline.ToLowerInvariant().Contains("podcast"))
                                    {
                                        if (show == null || show.podcast_list == null || show.podcast_list.Count == 0)
                                        {
                                            continue;
                                        }
                                    }

                                    // Active marking compares headlines only and runs before the
                                    // URL rewrites, so URL changes never affect it.
                                    if (item.display_name_headline.ToLowerInvariant()==this.MainActive.ToLowerInvariant())
                                        htmlCode += "<li class='active'>";
                                    else
                                        htmlCode += "<li>";

                                    // 'The show' and 'episode' items of online-exclusive shows and
                                    // 'scene' items of shows with Is_Online_Exclusive == 0 get
                                    // fixed path templates filled just below; any other flag value
                                    // keeps the menu's URLs.
                                    if (item.display_name_headline.ToLowerInvariant().Contains("the show"))
                                    {
                                        if (show != null && show.Is_Online_Exclusive == 1 && bp.website.website_type.ToLowerInvariant() == "network")
                                        {
                                            item.url = "/onlineexclusive/{showname}/{id}";
                                        }
                                    }

                                    if (item.display_name_headline.ToLowerInvariant().Contains("scene"))
                                    {
                                        if (show != null && show.Is_Online_Exclusive == 0 && bp.website.website_type.ToLowerInvariant() == "network")
                                        {
                                            item.url = "/show/{showname}/videos/{id}";
                                        }
                                    }
                                    if (item.display_name_headline.ToLowerInvariant().Contains("episode"))
                                    {
                                        if (show != null && show.Is_Online_Exclusive == 1 && bp.website.website_type.ToLowerInvariant() == "network")
                                        {
                                            item.url = "/onlineexclusiveepisodelisting/{showname}/{id}";
                                        }
                                    }
                                    
                                    // Placeholders are filled last so rewritten URLs get them too;
                                    // with show name s and id 42, /show/{showname}/videos/{id}
                                    // becomes /show/s/videos/42. The change is made on the item
                                    // itself, not on a copy.
                                    if(item.url.ToLowerInvariant().Contains("{showname}"))
                                        item.url = item.url.Replace("{showname}", showname);

                                    if (item.url.ToLowerInvariant().Contains("{id}"))
                                        item.url = item.url.Replace("{id}", this.StoryID_To_Use.ToString());

                                    // The headline serves as both title and link text, and
                                    // url_target sets the target attribute.
                                    htmlCode += "<a href='{0}' title='{1}' target='{2}'>{1}</a></li>".Plug(item.url, item.display_name_headline, item.url_target);
                                }

                                // If every item is dropped, the literal is set to an empty string
                                // while the panel keeps its visibility.
                                this.NetworkNavHtml.Text = htmlCode;
                            }
                            else
                            {
                                // With no items, both the magazine and network panels are hidden.
                                this.magazinePanel.Visible = false;
                                this.networkPanel.Visible = false;
                            }
                        }
                        else
                        {
                            this.magazinePanel.Visible = false;
                            this.networkPanel.Visible = false;
                        }
                       
                    }
                    // Microsite sites show only the microsite panel and repeat the network
                    // filtering with fewer rules.
                    if (this.BasePage.website.website_type.ToLowerInvariant() == "microsite")
                    {
                        var showname = "";
                        var showlistingId = 0;

                        this.magazinePanel.Visible = false;
                        this.networkPanel.Visible = false;
                        this.micrositePanel.Visible = true;

                        if (this.SubMenu != null)
                        {
                            if (this.SubMenu.ArrayOfMenuItems != null && this.SubMenu.ArrayOfMenuItems.Count() > 0)
                            {
                                var htmlCode = "";

                                if (this.show != null)
                                {
                                    Elsavel.Helper h = new Elsavel.Helper();
                                    showname = h.CleanUpFriendlyURL(this.show.FriendlyUrl, this.show.Title);
                                    showlistingId = this.show.ID;
                                }

                                foreach (var item in this.SubMenu.ArrayOfMenuItems)
                                {
                                    if (item.url.ToLowerInvariant().Contains("{content-id}"))
                                    {
                                        if (item.display_name_headline.ToLowerInvariant().Contains("sponsor")) {
                                            if (show != null && show.sponsor_list != null && show.sponsor_list.Count > 0)
                                                item.url = item.url.Replace("{content-id}", show.sponsor_list[0].id.ToString());
                                            else continue;
                                        }
                                        if(item.display_name_headline.ToLowerInvariant().Contains("social")) {
                                            if (show != null && show.social_list != null && show.social_list.Count > 0)
                                                item.url = item.url.Replace("{content-id}", show.social_list[0].id.ToString());
                                            else continue;
                                        }
                                    }
                                    
                                    if (item.display_name_headline.ToLowerInvariant().Contains("live cam"))
                                    {
                                        if (this.show != null)
                                        {
                                            if (show.live_stream_list == null || show.live_stream_list.Count == 0)
                                            {
                                                continue;
                                            }
                                        }
                                    }

                                    // Here photo items need only a non-empty gallery list; the
                                    // photos themselves are not loaded.
                                    if (item.display_name_headline.ToLowerInvariant().Contains("photo"))
                                    {
                                        if (show == null || show.gallery_list == null || show.gallery_list.Count == 0)
                                        {
                                            continue;
                                        }
                                    }

                                    // There is no episode check here, so episode items stay even
                                    // without videos.
                                    if (item.display_name_headline.ToLowerInvariant().Contains("scene"))
                                    {
                                        if (show == null || show.video_list == null || show.video_list.Count == 0)
                                        {
                                            continue;
                                        }
                                    }

                                    // Meet items need personalities, but no online-exclusive
                                    // rewrite happens on microsites.
                                    if (item.display_name_headline.ToLowerInvariant().Contains("meet"))
                                    {
                                        if (show == null || show.personality_list == null || show.personality_list.Count == 0)
                                        {
                                            continue;
                                        }
                                    }

                                    if (item.display_name_headline.ToLowerInvariant().Contains("podcast"))
                                    {
                                        if (show == null || show.podcast_list == null || show.podcast_list.Count == 0)
                                        {
                                            continue;
                                        }
                                    }

                                    if (item.display_name_headline.ToLowerInvariant() == this.MainActive.ToLowerInvariant())
                                        htmlCode += "<li class='active'>";
                                    else
                                        htmlCode += "<li>";


                                    // No fixed-path rewrites happen here, so the menu's own URL
                                    // templates are filled as they are.
                                    if (item.url.ToLowerInvariant().Contains("{showname}"))
                                        item.url = item.url.Replace("{showname}", showname);

                                    if (item.url.ToLowerInvariant().Contains("{id}"))
                                        item.url = item.url.Replace("{id}", this.StoryID_To_Use.ToString());

                                    htmlCode += "<a href='{0}' title='{1}' target='{2}'>{1}</a></li>".Plug(item.url, item.display_name_headline, item.url_target);
                                }

                                this.MicroSiteNavHtml.Text = htmlCode;
                            }
                            else
                            {
                                // The microsite panel is hidden when SubMenu is null or has no
                                // items.
                                this.micrositePanel.Visible = false;
                            }
                        }
                        else
                        {
                            this.micrositePanel.Visible = false;
                        }

                    }

                }
                catch (Exception ex)
                {
                    // The error is logged and then rethrown, so the request still fails.
                    log.Exception(ex, ex.Message);
                    throw ex;
                }
            }
        }

	}
}
