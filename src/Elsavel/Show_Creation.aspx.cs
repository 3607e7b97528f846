/*
 * Creates, in one button click, the whole set of CMS records for a new online show on a chosen
 * website. On the first request the website list is filled; choosing a website then reloads the
 * genre, subgenre, content type and subcontent type lists from the stories table. The create
 * handler first checks the form and then resolves or inserts a Watch menu item. After that it
 * inserts the listing page, show, optional host, optional sponsor page, promos, menu items and
 * Menu records, and links them to each other through the relate stored procedure. Each new id is
 * added to statusOutput, and the list is shown in the message literal only after the last call
 * returns.
 */
using System;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Configuration;
using System.Collections.Generic;
using Elsavel.Data;

namespace Elsavel
{
    public partial class Show_Creation : Admin.Authentication.compass_base_page
    {
        /// <summary>
        /// One Database helper per page object. Every query, insert and relate call in this class
        /// goes through it, so each request gets its own helper.
        /// </summary>
        private Database db = new Database();
        /// <summary>
        /// Read from appSettings when the page object is constructed.
        /// ConfigurationManager.AppSettings returns null if the key is not present.
        /// </summary>
        private string CompassConnectionStringASPNET = ConfigurationManager.AppSettings["CompassConnectionStringASPNET"];
        /// <summary>
        /// Gathers one line per created record during createBtn_Click, in the order the records are
        /// created. The page object is built new for each request, so the list starts empty on
        /// every click. It is turned into the message text only at the very end of the handler.
        /// </summary>
        List<string> statusOutput = new List<string>();
        #region Protected Properties
        #endregion
        #region Public Properties
        public int WebsiteId { get; set; }
        public int ArticleContentId { get; set; }
        /// <summary>
        /// Set by createBtn_Click from the selected website's row. Its display_name_headline is the
        /// prefix of nearly every cms_name, keyword and description built in that handler, so it
        /// must be loaded before any record is filled in.
        /// </summary>
        public Website _website { get; set; }
        #endregion

        #region [Page_Load / Event Handlers]
        /// <summary>
        /// All the setup sits inside the IsPostBack test, so on a postback this override does
        /// nothing. The lists are filled only on the first request.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            if (!this.IsPostBack)
            {
                base.OnLoad(e);
                // Each website row's linkline becomes the visible text and its id becomes the
                // value. That id is what createBtn_Click and selectWebsite_SelectedIndexChanged
                // read back through SelectedValue.ToInt().
                Elsavel.CompassMenuItemRepository cm = new Elsavel.CompassMenuItemRepository();
                DataTable Campaigns = cm.GetWebsites();
                ListItem listItem;
                // One shared 'Select' item with value 0 is added to all five lists. Value 0 is
                // what the checks in createBtn_Click treat as nothing chosen, and '0' is what the
                // optional content type relations skip. The value must therefore stay 0.
                listItem = new ListItem { Text = "Select", Value = "0" };
                ddlSelectWebsite.Items.Add(listItem);
                ddlSelectGenre.Items.Add(listItem);
                ddlSelectSubGenre.Items.Add(listItem);
                ddlSelectContentType.Items.Add(listItem);
                ddlSelectSubContentType.Items.Add(listItem);
                foreach (DataRow camp in Campaigns.Rows)
                {
                    // Rows are added in the order GetWebsites returns them, after the 'Select'
                    // entry, so 'Select' stays at index 0 and is the default choice.
                    listItem = new ListItem { Text = camp["linkline"].ToString(), Value = camp["id"].ToString() };
                    ddlSelectWebsite.Items.Add(listItem);
                }
                // Sets the sponsor choice to value 0 when nothing is selected. A form submitted
                // without touching it then reads as 'no sponsor page' in the click handler.
                if (rbSponsorPage.SelectedIndex == -1)
                {
                    rbSponsorPage.SelectedValue = "0";
                }
            }
        }

        public DataTable GetGenres(int WebsiteID)
        {
            string sql = @"select distinct 
                id, linkline, headline
                from stories 
                where category=112
                    --and intdata2=@WebsiteId";
            return db.Query(sql).Parameter("@WebsiteId", WebsiteID).GetTable();
        }
        public DataTable GetSubgenres(int WebsiteID)
        {
            string sql = @"select distinct 
                id, linkline, headline
                from stories 
                where category=114
                    and intdata2=@WebsiteId";
            return db.Query(sql).Parameter("@WebsiteId", WebsiteID).GetTable();
        }
        /// <summary>
        /// Content type choices: category 138 stories for the website. The chosen id is related to
        /// the listing page near the end of createBtn_Click, and only when it is not '0'.
        /// </summary>
        public DataTable GetContentType(int WebsiteID)
        {
            string sql = @"select distinct 
                                id, linkline, headline
                                from stories 
                                where category=138
                                and intdata2=@WebsiteId";
            return db.Query(sql).Parameter("@WebsiteId", WebsiteID).GetTable();
        }
        /// <summary>
        /// Subcontent type choices: category 140 stories for the website. They are used like
        /// GetContentType's rows but sent with ArticleSubContentType's category and a different
        /// subcontent type number.
        /// </summary>
        public DataTable GetSubContentType(int WebsiteID)
        {
            string sql = @"select distinct 
                                id, linkline, headline
                                from stories 
                                where category=140
                                and intdata2=@WebsiteId";
            return db.Query(sql).Parameter("@WebsiteId", WebsiteID).GetTable();
        }

        /// <summary>
        /// Builds the whole show package. The checks run in order and stop at the first failure,
        /// showing one message: website, show name, genre, then subgenre. Content type, subcontent
        /// type and host name are optional. No record is written until the Watch ID check further
        /// down passes.
        /// </summary>
        protected void createBtn_Click(object sender, EventArgs e)
        {
            // The 'Select' entry has value 0, so this catches a form submitted before a website
            // was chosen. The same test guards genre and subgenre.
            if (ddlSelectWebsite.SelectedValue.ToInt() == 0)
            {
                message.Text = "No website selected.";
            }
            else if (txtShowName.Text.Length <= 0)
            {
                message.Text = "Please enter a Show Name.";
            }
            else if (ddlSelectGenre.SelectedValue.ToInt() == 0)
            {
                message.Text = "No Genre selected.";
            }
            else if (ddlSelectSubGenre.SelectedValue.ToInt() == 0)
            {
                message.Text = "No SubGenre selected.";
            }
            else
            {

                //Get Stuff
                int websiteId = ddlSelectWebsite.SelectedValue.ToInt();
                // Loads the website record through db.Get and ToWebsite and keeps it in _website.
                // Its display_name_headline is the first slot in the naming templates of every
                // record below.
                _website = DataTableExtensionsWebsite.ToWebsite(db.Get(websiteId));
                string showName = txtShowName.Text;
                string hostName = txtHostName.Text;
                string[] hostNameList = hostName.Split(' ');
                string firstName = hostNameList[0];
                // The host name is split on single spaces. 'Ann Lee' gives first name 'Ann' and
                // last name 'Lee'. 'Ann' or 'Ann Marie Lee' leaves the last name empty, because
                // only an exact two-part split fills it. An empty host name gives a first name of
                // '', since Split returns one empty element.
                string lastName = hostNameList.Length == 2 ? hostNameList[1] : "";

                // The four list values are kept as strings and passed to relate unchanged. For the
                // two content type lists, '0' means the list was left on 'Select'.
                string SelectedGenre = ddlSelectGenre.SelectedValue;
                string SelectedSubGenre = ddlSelectSubGenre.SelectedValue;
                string SelectedContentType = ddlSelectContentType.SelectedValue;
                string SelectedSubContentType = ddlSelectSubContentType.SelectedValue;

                // The radio value is parsed to an int and then passed to Convert.ToBoolean. 0
                // gives false and any other number gives true. Only a non-zero choice creates the
                // sponsor page, the sponsor menu item, the sponsor Menu record and their
                // relations.
                bool sponsorPage = Convert.ToBoolean(rbSponsorPage.SelectedValue.ToInt());

                // Holds the Watch menu item id as a string. It is filled either from the typed ID
                // or from a newly inserted item, and each later relation to the Watch item first
                // checks its length.
                string newWatchMenuItem = "";
                //Create Watch Menu Item
                MenuItems mi = new MenuItems();
                // Reads MenuItems' static Category property through reflection. GetValue with a
                // null target works only for a static property and throws otherwise. This value is
                // the @RelatedCategory used when the Watch item is related to the show.
                object Category = mi.GetType().GetProperty("Category").GetValue(null, null);
                // Keeps a copy of the MenuItems category. Category is reassigned further down for
                // host, sponsor, promo and Menu relations, while several later Watch relations
                // still need the MenuItems value.
                object WatchCategory = Category;

                // Either a typed Watch ID or the checkbox is required. Returning here leaves the
                // database unchanged, because only reads have happened so far.
                if (txtWatchID.Text.Length <= 0 && chkWatchID.Checked == false)
                {
                    message.Text = "Please enter a New Watch ID or check the box to create one.";
                    return;
                }
                else
                {
                    // The checkbox takes priority: when it is checked, any typed Watch ID is
                    // ignored and a new menu item is inserted.
                    if (chkWatchID.Checked == true)
                    {
                        //Get Watch All Page
                        string sqlWatchAll = "select id from Stories where intData2=@WebsiteId and [Category]=300 and Filename like 'watch%all'";
                        // Looks up the website's Watch All page: category 300 stories for this
                        // website whose Filename matches the LIKE pattern 'watch%all'. That
                        // pattern means the name starts with 'watch' and ends with 'all'.
                        DataTable dtWatchAll = db.Query(sqlWatchAll).Parameter("@WebsiteId", websiteId).GetTable();
                        // The new menu item's URL is built from that page's id, so without a match
                        // the run stops before anything is inserted.
                        if (dtWatchAll.Rows.Count == 0)
                        {
                            message.Text = "Unable to find Watch All Listing page for website to create New Watch MenuItem.";
                            return;
                        }
                        // If several rows match, the first row returned is used. The query has no
                        // ORDER BY, so which row comes first is up to the database.
                        string watchAllId = dtWatchAll.Rows[0]["id"].ToString();
                        // mi is the same MenuItems object used for the Category lookup above. Here
                        // it is filled in as a Main-level item pointing at '/watchall/<id>', for
                        // example '/watchall/812'.
                        mi.website = _website.id;
                        mi.cms_name = "{0} - Main Nav - New Watch".Plug(_website.display_name_headline);
                        mi.cms_description = "{0} - Main Nav - New Watch".Plug(_website.display_name_headline);
                        mi.keywords = "{0} - Main Nav - New Watch".Plug(_website.display_name_headline);
                        mi.display_name_headline = "Watch";
                        mi.alt_text = "Watch";
                        mi.url = "/watchall/" + watchAllId;
                        mi.url_target = "_self";
                        mi.css_class = "";
                        mi.menu_level = "Main";
                        mi.is_active = 1;
                        // Every record in this handler is active from now until 50 years from now.
                        // DateTime.Now is read again for each assignment, so the timestamps differ
                        // slightly between records.
                        mi.startpublishdate = DateTime.Now;
                        mi.endpublishdate = DateTime.Now.AddYears(50);
                        // Insert returns the new row id. It is stored as a string so that a new
                        // item and a typed ID can share newWatchMenuItem.
                        int id = db.Insert(mi);
                        newWatchMenuItem = id.ToString();
                    }
                    else if (txtWatchID.Text.Length > 0)
                    {
                        // The typed ID is taken exactly as entered and later sent to relate as a
                        // string. The Main Nav and main menu ID boxes are trimmed, but this one is
                        // not.
                        newWatchMenuItem = txtWatchID.Text;
                    }
                }
                // First status line. The others follow in the order their records are inserted.
                statusOutput.Add("New Watch ID: " + newWatchMenuItem);
                //Create Listing Page
                Elsavel.Data.ListingPage lp = new ListingPage();
                // The listing page is named '<website> - Video Exclusives - <show>'. Its id,
                // newLPId, becomes the @ContentId for the relations made near the end of the
                // handler.
                lp.website = websiteId;
                lp.cms_name = "{0} - Video Exclusives - {1}".Plug(_website.display_name_headline, showName);
                lp.cms_description = "{0} - Video Exclusives - {1}".Plug(_website.display_name_headline, showName);
                lp.keywords = "{0} - Video Exclusives - {1}".Plug(_website.display_name_headline, showName);
                lp.display_name_headline = showName;
                lp.template_filename = "";
                lp.sub_title = "";
                lp.meta_title = showName;
                lp.meta_description = "{0} - Video Exclusives - {1}".Plug(_website.display_name_headline, showName);
                //Create Friendly URL
                string friendlyUlrTemp = "";
                // Builds the listing page slug by lower-casing each word and joining the words
                // with hyphens, so 'Game Night Live' becomes 'game-night-live'. The split is on
                // single spaces, so a double space gives an empty word, and 'A  B' becomes 'a--b'.
                foreach (string part in showName.Split(' '))
                {
                    friendlyUlrTemp += friendlyUlrTemp.Length > 0 ? "-" + part.ToLower() : part.ToLower();
                }
                // The same lower-case slug is also used twice in the listing page's javascript
                // value below.
                lp.friendly_url = "{0}".Plug(friendlyUlrTemp);
                lp.link_headline = showName;
                lp.teaser = "";
                lp.listing_type = "ContentypeAndRelatedContentTypes";
                lp.listing_order = "Publish_Date_Desc";
                lp.listing_layout = "Article";
                lp.feed_url = "";
                lp.story = "";
                // With the slug 'game-night-live' this gives
                // 'sect:video-exclusives,game-night-live,video-exclusives-game-night-live'.
                lp.javascript = "sect:video-exclusives,{0},video-exclusives-{0}".Plug(friendlyUlrTemp);
                lp.is_active = 1;
                lp.startpublishdate = DateTime.Now;
                lp.endpublishdate = DateTime.Now.AddYears(50);
                // newLPId is the @ContentId for the show breadcrumb, the two media playlist links,
                // the content type filters, the host promo and the typed main menu item.
                int newLPId = db.Insert(lp);
                statusOutput.Add("Listing Page ID: " + newLPId.ToString());

                //Create Show
                Elsavel.Data.Show s = new Elsavel.Data.Show();
                // The show must be inserted before any relation below, because its id is the
                // @ContentId for the genre, subgenre, Watch, host, sponsor, landing promo,
                // episodes breadcrumb, tertiary and fourth-level relations.
                s.website = websiteId;
                s.Keywords = "{0} - Online Exclusive - {1}".Plug(_website.display_name_headline, showName);
                s.MetaDescription = showName + " Video Exclusives";
                s.Title = showName;
                s.Teaser = "";
                s.Description = showName;
                //Friendly URL
                string showFriedlyUrlTemp = "";
                // Uses the same hyphen join as the listing slug but keeps the letter case: 'Game
                // Night Live' becomes 'Game-Night-Live'. This cased form goes into the show's
                // FriendlyUrl and into every /onlineexclusive URL below, so the two slugs differ
                // whenever the name has capitals.
                foreach (string part in showName.Split(' '))
                {
                    showFriedlyUrlTemp += showFriedlyUrlTemp.Length > 0 ? "-" + part : part;
                }
                // The section part is the website display name in lower case with its spaces
                // removed. For 'My Station' and 'Game Night Live' this gives
                // 'sect:mystation,onlineexclusives;show:Game-Night-Live'.
                s.Javascript = "sect:{0},onlineexclusives;show:{1}".Plug(_website.display_name_headline.ToLower().Replace(" ", ""), showFriedlyUrlTemp);
                s.FriendlyUrl = showFriedlyUrlTemp;
                s.ScheduleTitle = showName.ToUpper();
                s.IS_Active = 1;
                s.Story = "";
                s.Sort_by_Title = showName;
                s.LinkLine = "{0} - Online Exclusive - {1}".Plug(_website.display_name_headline, showName);
                s.CmsDescription = "{0} - Online Exclusive - {1}".Plug(_website.display_name_headline, showName);
                s.LinkUrl = showName;
                s.StartPublishDate = DateTime.Now;
                s.EndPublishDate = DateTime.Now.AddYears(50);
                // An exception from any later insert or relate ends the handler before
                // message.Text is set. The ids logged up to that point are then not shown,
                // although those records were already inserted.
                int newShowID = db.Insert(s);
                statusOutput.Add("Show ID: " + newShowID.ToString());

                //Add related Genre and SubGenre
                Elsavel.Data.Genre g = new Genre();
                // Genre's static Category, read through reflection like the MenuItems value, tells
                // relate what kind of item @RelatedId names.
                object GenreCategory = g.GetType().GetProperty("Category").GetValue(null, null);
                // Relates the chosen genre id to the new show. The subcontent type numbers in this
                // handler, here 0 and 1 for the subgenre, are passed to the procedure unchanged.
                db.Sproc("relate")
                    .Parameter("@RelatedId", SelectedGenre)
                    .Parameter("@RelatedCategory", GenreCategory)
                    .Parameter("@ContentId", newShowID)
                    .Parameter("@SubcontentType", 0)
                    .Execute();

                //Add related SubGenre
                Elsavel.Data.SubGenre sg = new SubGenre();
                // SubGenre's own static Category is read in the same way, so the two relations can
                // carry different categories even though both point at the show.
                object SubGenreCategory = sg.GetType().GetProperty("Category").GetValue(null, null);
                db.Sproc("relate")
                    .Parameter("@RelatedId", SelectedSubGenre)
                    .Parameter("@RelatedCategory", SubGenreCategory)
                    .Parameter("@ContentId", newShowID)
                    .Parameter("@SubcontentType", 1)
                    .Execute();

                //Add related Content (Watch MenuItem)
                if (newWatchMenuItem.Length > 0)
                {

                    // Category still holds the MenuItems value at this point. It is overwritten
                    // for the host right after, which is why later Watch relations use
                    // WatchCategory.
                    db.Sproc("relate")
                    .Parameter("@RelatedId", newWatchMenuItem)
                    .Parameter("@RelatedCategory", Category)
                    .Parameter("@ContentId", newShowID)
                    .Parameter("@SubcontentType", 14)
                    .Execute();
                }

 

                //Create Host
                int newHostId = 0;
                // The host record and its relations are created only when a host name was typed.
                // Otherwise newHostId stays 0, and the later host relations test for that 0.
                if (txtHostName.Text.Length > 0)
                {
                    Elsavel.Data.Personality_Host ph = new Personality_Host();
                    ph.website = websiteId;
                    ph.cms_name = "{0} - Online Exclusive - {1} - {2}".Plug(_website.display_name_headline, showName, hostName);
                    ph.cms_description = "";
                    ph.keywords = "{0} - Online Exclusive - {1} - {2}".Plug(_website.display_name_headline, showName, hostName);
                    ph.display_name_headline = "Host: " + hostName;
                    ph.first_name = firstName;
                    ph.last_name = lastName;
                    ph.meta_title = "{0} - Online Exclusive - {1} - {2}".Plug(_website.display_name_headline, showName, hostName);
                    ph.meta_description = "";
                    // The host slug is the lower-cased first and last name joined by a hyphen:
                    // 'Ann Lee' gives 'ann-lee'. With no last name, 'Ann' gives 'ann-'.
                    ph.friendly_url = "{0}-{1}".Plug(firstName.ToLower(), lastName.ToLower());
                    ph.link_headline = hostName;
                    ph.teaser = "";
                    ph.hero_image_url = "";
                    ph.thumbnail_image_url = "";
                    ph.is_active = 1;
                    ph.startpublishdate = DateTime.Now;
                    ph.endpublishdate = DateTime.Now.AddYears(50);
                    ph.sub_title = "";
                    ph.cutout_image_url = "";
                    ph.photo_caption = hostName;
                    ph.personality_type = "";
                    ph.story = "";
                    // The returned id is both logged and used as @RelatedId here. Further down it
                    // is also the @ContentId for the host breadcrumb and tertiary relations.
                    newHostId = db.Insert(ph);
                    statusOutput.Add("Host ID: " + newHostId.ToString());

                    //Add related Content (Host)
                    Category = ph.GetType().GetProperty("Category").GetValue(null, null);
                    // Relates the host to the show. Category has just been switched to
                    // Personality_Host's static value.
                    db.Sproc("relate")
                    .Parameter("@RelatedId", newHostId)
                    .Parameter("@RelatedCategory", Category)
                    .Parameter("@ContentId", newShowID)
                    .Parameter("@SubcontentType", 3)
                    .Execute();

                    
                    // The host's Watch relation uses WatchCategory, because Category now holds the
                    // host category.
                    if (newWatchMenuItem.Length > 0)
                    {

                        db.Sproc("relate")
                        .Parameter("@RelatedId", newWatchMenuItem)
                        .Parameter("@RelatedCategory", WatchCategory)
                        .Parameter("@ContentId", newHostId)
                        .Parameter("@SubcontentType", 4)
                        .Execute();
                    }
                }



                //Create Sponsor Page
                int newSponsorId = 0;
                // The sponsor page is built only for a non-zero radio choice. Otherwise
                // newSponsorId stays 0, and the sponsor menu URL falls back to empty.
                if (sponsorPage == true)
                {
                    Elsavel.Data.ContentPage sp = new Elsavel.Data.ContentPage();
                    sp.website = websiteId;
                    sp.cms_name = "{0} - Sponsor Item - {1}".Plug(_website.display_name_headline, showName);
                    sp.cms_description = "{0} - Sponsor Item - {1}".Plug(_website.display_name_headline, showName);
                    sp.keywords = "{0} - Sponsor Item - {1}".Plug(_website.display_name_headline, showName);
                    sp.meta_title = "{0} - Sponsor Item - {1}".Plug(_website.display_name_headline, showName);
                    sp.meta_description = "{0} - Sponsor Item - {1}".Plug(_website.display_name_headline, showName);
                    sp.display_name_headline = "Sponsors";
                    sp.friendly_url = "sponsors";
                    sp.link_headline = "Sponsors";
                    sp.story = "";
                    sp.is_active = 1;
                    sp.website_content_source = "1";
                    sp.posted_date_ = DateTime.Now;
                    sp.startpublishdate = DateTime.Now;
                    sp.endpublishdate = DateTime.Now.AddYears(50);
                    sp.byline = "";
                    sp.link_headline = "";
                    sp.sub_title = "";
                    sp.css_body_tag = "";
                    sp.template_filename = "0";
                    sp.javascripttop = "";
                    sp.javascriptbottom = "";
                    sp.display_posted_date = 0;
                    // The id goes into the sponsor menu URL as its third segment and into the show
                    // relation just below.
                    newSponsorId = db.Insert(sp);
                    statusOutput.Add("Sponsor ID: " + newSponsorId.ToString());

                    //Add related Content (Sponsor Page)
                    Category = sp.GetType().GetProperty("Category").GetValue(null, null);
                    // Relates the sponsor page to the show, using ContentPage's static category.
                    db.Sproc("relate")
                    .Parameter("@RelatedId", newSponsorId)
                    .Parameter("@RelatedCategory", Category)
                    .Parameter("@ContentId", newShowID)
                    .Parameter("@SubcontentType", 9)
                    .Execute();
                }


                //Create Landing Page Promo
                Elsavel.Data.Promo lpromo = new Promo();
                // The landing promo's link and video URLs both point at the show's video list. For
                // show id 57 and the name 'Game Night Live' that is
                // '/onlineexclusive/Game-Night-Live/videos/57/0'.
                lpromo.website = websiteId;
                lpromo.cms_name = "{0} - {1} Watch Online Exclusive Landing".Plug(_website.display_name_headline, showName);
                lpromo.is_active = 1;
                lpromo.startpublishdate = DateTime.Now;
                lpromo.endpublishdate = DateTime.Now.AddYears(50);
                lpromo.display_name_headline = showName;
                lpromo.page_title = showName;
                lpromo.url_target = "_self";
                lpromo.url_link_to_item = "/onlineexclusive/{0}/videos/{1}/0".Plug(showFriedlyUrlTemp, newShowID.ToString());
                lpromo.video_url = "/onlineexclusive/{0}/videos/{1}/0".Plug(showFriedlyUrlTemp, newShowID.ToString());
                lpromo.cms_description = "{0} - {1} Online Exclusive Landing".Plug(_website.display_name_headline, showName);
                lpromo.keywords = "{0} - {1} Online Exclusive Landing".Plug(_website.display_name_headline, showName);
                int newLPromoId = db.Insert(lpromo);
                statusOutput.Add("Landing Promo ID: " + newLPromoId.ToString());

                //Add related Content (Landing Promo)
                Category = lpromo.GetType().GetProperty("Category").GetValue(null, null);
                // Relates the landing promo to the show, using Promo's static category reached
                // through the instance's type.
                db.Sproc("relate")
                .Parameter("@RelatedId", newLPromoId)
                .Parameter("@RelatedCategory", Category)
                .Parameter("@ContentId", newShowID)
                .Parameter("@SubcontentType", 12)
                .Execute();

                //Create Promo 1
                Elsavel.Data.Promo promo1 = new Promo();
                // Promo 1 carries the same video URL as the landing promo, plus link text that
                // quotes the show name, for example "Watch episodes of 'Game Night Live'".
                promo1.website = websiteId;
                promo1.cms_name = "{0} - {1} Watch Online Exclusive Promo".Plug(_website.display_name_headline, showName);
                promo1.is_active = 1;
                promo1.startpublishdate = DateTime.Now;
                promo1.endpublishdate = DateTime.Now.AddYears(50);
                promo1.display_name_headline = showName;
                promo1.page_title = showName;
                promo1.url_target = "_self";
                promo1.url_link_to_item = "/onlineexclusive/{0}/videos/{1}/0".Plug(showFriedlyUrlTemp, newShowID.ToString());
                promo1.video_url = "/onlineexclusive/{0}/videos/{1}/0".Plug(showFriedlyUrlTemp, newShowID.ToString());
                promo1.cms_description = "{0} - {1} Online Exclusive Promo".Plug(_website.display_name_headline, showName);
                promo1.keywords = "{0} - {1} Online Exclusive Promo".Plug(_website.display_name_headline, showName);
                promo1.url_target = "_self";
                promo1.link_text = "Watch episodes of '{0}'".Plug(showName);
                int newPromoId1 = db.Insert(promo1);
                statusOutput.Add("Promo 1 ID: " + newPromoId1.ToString());

                //Create Promo 2
                Elsavel.Data.Promo promo2 = new Promo();
                // The host promo is built whether or not a host was entered. With an empty host
                // name its templates end in 'Host Promo - ' and its headline is empty.
                promo2.website = websiteId;
                promo2.cms_name = "{0} - {1} Host Promo - {2}".Plug(_website.display_name_headline, showName,hostName);
                promo2.display_name_headline = hostName;
                promo2.page_title = hostName;
                promo2.is_active = 1;
                promo2.startpublishdate = DateTime.Now;
                promo2.endpublishdate = DateTime.Now.AddYears(50);
                promo2.cms_description = "{0} - {1} Host Promo - {2}".Plug(_website.display_name_headline, showName, hostName);
                promo2.keywords = "{0} - {1} Host Promo - {2}".Plug(_website.display_name_headline, showName, hostName);
                promo2.url_target = "_self";
                promo2.link_text = "Learn More";
                promo2.marker_text = "Meet The Host";
                promo2.promotype = "Show";
                // This id is related to the listing page near the end of the handler, not to the
                // show.
                int newPromoId2 = db.Insert(promo2);
                statusOutput.Add("Host Pomo ID: " + newPromoId2.ToString());

                //Create Landing Menu Item
                Elsavel.Data.MenuItems landingMenu = new MenuItems();
                // Secondary-level landing item linking to '/onlineexclusive/<cased slug>/<show
                // id>'. It is related into each breadcrumb Menu record and the tertiary record,
                // and it is the @ContentId that the fourth-level record is related to.
                landingMenu.website = websiteId;
                landingMenu.cms_name = "{0} - Watch - Online Exclusive - {1}".Plug(_website.display_name_headline, showName);
                landingMenu.cms_description = "{0} - Watch - Online Exclusive - {1}".Plug(_website.display_name_headline, showName);
                landingMenu.keywords = "{0} - Watch - Online Exclusive - {1}".Plug(_website.display_name_headline, showName);
                landingMenu.display_name_headline = showName;
                landingMenu.alt_text = showName;
                landingMenu.url = "/onlineexclusive/{0}/{1}".Plug(showFriedlyUrlTemp, newShowID.ToString());
                landingMenu.url_target = "_self";
                landingMenu.css_class = "";
                landingMenu.menu_level = "Secondary";
                landingMenu.is_active = 1;
                landingMenu.startpublishdate = DateTime.Now;
                landingMenu.endpublishdate = DateTime.Now.AddYears(50);
                int newLandingMenuId = db.Insert(landingMenu);
                statusOutput.Add("Landing Menu Item ID: " + newLandingMenuId.ToString());

                //Add related Content (Landing MenuItem)
                Category = landingMenu.GetType().GetProperty("Category").GetValue(null, null);

                //Create Episodes Menu Item
                Elsavel.Data.MenuItems EpisodesMenu = new MenuItems();
                // Tertiary-level Episodes item that points at the same videos URL as the promos.
                EpisodesMenu.website = websiteId;
                EpisodesMenu.cms_name = "{0} - Watch - Online Exclusive - {1} - Episodes".Plug(_website.display_name_headline, showName);
                EpisodesMenu.cms_description = "{0} - Watch - Online Exclusive - {1} - Episodes".Plug(_website.display_name_headline, showName);
                EpisodesMenu.keywords = "{0} - Watch - Online Exclusive - {1} - Episodes".Plug(_website.display_name_headline, showName);
                EpisodesMenu.display_name_headline = "Episodes";
                EpisodesMenu.alt_text = "Episodes";
                EpisodesMenu.url = "/onlineexclusive/{0}/videos/{1}/0".Plug(showFriedlyUrlTemp, newShowID.ToString());
                EpisodesMenu.url_target = "_self";
                EpisodesMenu.css_class = "";
                EpisodesMenu.menu_level = "Tertiary";
                EpisodesMenu.is_active = 1;
                EpisodesMenu.startpublishdate = DateTime.Now;
                EpisodesMenu.endpublishdate = DateTime.Now.AddYears(50);
                int newEpisodesMenuId = db.Insert(EpisodesMenu);
                statusOutput.Add("Episodes Menu Item ID: " + newEpisodesMenuId.ToString());

                //Add related Content (Episodes MenuItem)
                Category = EpisodesMenu.GetType().GetProperty("Category").GetValue(null, null);

                //Create Hosts Menu Item
                Elsavel.Data.MenuItems HostMenu = new MenuItems();
                // The Hosts item uses the /onlineexclusivehosts path with the cased slug and show
                // id. It is created even when no host was entered.
                HostMenu.website = websiteId;
                HostMenu.cms_name = "{0} - Watch - Online Exclusive - {1} - Hosts".Plug(_website.display_name_headline, showName);
                HostMenu.cms_description = "{0} - Watch - Online Exclusive - {1} - Hosts".Plug(_website.display_name_headline, showName);
                HostMenu.keywords = "{0} - Watch - Online Exclusive - {1} - Hosts".Plug(_website.display_name_headline, showName);
                HostMenu.display_name_headline = "Hosts";
                HostMenu.alt_text = "Hosts";
                HostMenu.url = "/onlineexclusivehosts/{0}/{1}".Plug(showFriedlyUrlTemp, newShowID.ToString());
                HostMenu.url_target = "_self";
                HostMenu.css_class = "";
                HostMenu.menu_level = "Tertiary";
                HostMenu.is_active = 1;
                HostMenu.startpublishdate = DateTime.Now;
                HostMenu.endpublishdate = DateTime.Now.AddYears(50);
                int newHostMenuId = db.Insert(HostMenu);
                statusOutput.Add("Hosts Menu Item ID: " + newHostMenuId.ToString());

                //Add related Content (Host Menu)
                Category = HostMenu.GetType().GetProperty("Category").GetValue(null, null);

                // Declared outside the sponsor branch because its Category and id are read again
                // for the sponsor breadcrumb and the fourth-level record, both under the same
                // sponsorPage condition. newSponsorMenuId stays 0 when no sponsor page is made.
                MenuItems SponsorMenu = new MenuItems();
                int newSponsorMenuId = 0;

                //Create Sponsors Menu Item
                if (sponsorPage == true)
                {
                    SponsorMenu.website = websiteId;
                    SponsorMenu.cms_name = "{0} - Watch - Online Exclusive - {1} - Sponsors".Plug(_website.display_name_headline, showName);
                    SponsorMenu.cms_description = "{0} - Watch - Online Exclusive - {1} - Sponsors".Plug(_website.display_name_headline, showName);
                    SponsorMenu.keywords = "{0} - Watch - Online Exclusive - {1} - Sponsors".Plug(_website.display_name_headline, showName);
                    SponsorMenu.display_name_headline = "Sponsors";
                    SponsorMenu.alt_text = "Sponsors";
                    // Adds the sponsor page id as a third segment. For show 57 and sponsor page 60
                    // that gives '/onlineexclusivesponsors/Game-Night-Live/57/60'.
                    if (newSponsorId > 0)
                        SponsorMenu.url = "/onlineexclusivesponsors/{0}/{1}/{2}".Plug(showFriedlyUrlTemp, newShowID.ToString(), newSponsorId.ToString());
                    else
                        SponsorMenu.url = "";
                    SponsorMenu.url_target = "_self";
                    SponsorMenu.css_class = "";
                    SponsorMenu.menu_level = "Tertiary";
                    SponsorMenu.is_active = 1;
                    SponsorMenu.startpublishdate = DateTime.Now;
                    SponsorMenu.endpublishdate = DateTime.Now.AddYears(50);
                    newSponsorMenuId = db.Insert(SponsorMenu);
                    statusOutput.Add("Sponsors Menu Item ID: " + newSponsorMenuId.ToString());

                    //Add related Content (Sponsors Menu)
                    Category = SponsorMenu.GetType().GetProperty("Category").GetValue(null, null);
                }
               


                //Create BreadCrumb MenuItem (Show)
                Elsavel.Data.Menu BreadCrumbShow = new Elsavel.Data.Menu();
                // Menu records, not MenuItems, act as breadcrumbs. Each one receives related items
                // in this order: the Watch item if any, the landing item, and then one section
                // item (Episodes, Hosts or Sponsors).
                BreadCrumbShow.website = websiteId;
                BreadCrumbShow.cms_name = "{0} - Sub Menu Breadcrumb - Video Exclusives - {1}".Plug(_website.display_name_headline, showName);
                BreadCrumbShow.cms_description = "{0} - Sub Menu Breadcrumb - Video Exclusives - {1}".Plug(_website.display_name_headline, showName);
                BreadCrumbShow.keywords = "{0} - Sub Menu Breadcrumb - Video Exclusives - {1}".Plug(_website.display_name_headline, showName);
                BreadCrumbShow.display_name_headline = showName;
                BreadCrumbShow.css_class = "";
                BreadCrumbShow.menu_level = "Main";
                BreadCrumbShow.is_active = 1;
                BreadCrumbShow.startpublishdate = DateTime.Now;
                BreadCrumbShow.endpublishdate = DateTime.Now.AddYears(50);
                int newBreadCrumbShowId = db.Insert(BreadCrumbShow);
                statusOutput.Add("Sub Menu Breadcrumb Show Item ID: " + newBreadCrumbShowId.ToString());

                //Add related Content (BreadCrumb ShowMenu)
                if (newWatchMenuItem.Length > 0)
                {
                    // Category was last set from a MenuItems instance, so this call sends the same
                    // MenuItems category as WatchCategory. Assigning a different type's category
                    // to Category above this call would change what is sent.
                    db.Sproc("relate")
                    .Parameter("@RelatedId", newWatchMenuItem)
                    .Parameter("@RelatedCategory", Category)
                    .Parameter("@ContentId", newBreadCrumbShowId)
                    .Parameter("@SubcontentType", 0)
                    .Execute();
                }


                //Add related Content (Landing MenuItem)
                Category = landingMenu.GetType().GetProperty("Category").GetValue(null, null);
                // The landing and episodes relations reread their category from their own
                // instances, so they do not depend on what Category held before.
                db.Sproc("relate")
                    .Parameter("@RelatedId", newLandingMenuId)
                    .Parameter("@RelatedCategory", Category)
                    .Parameter("@ContentId", newBreadCrumbShowId)
                    .Parameter("@SubcontentType", 0)
                    .Execute();

                //Add related Content (Episodes MenuItem)
                Category = EpisodesMenu.GetType().GetProperty("Category").GetValue(null, null);
                db.Sproc("relate")
                    .Parameter("@RelatedId", newEpisodesMenuId)
                    .Parameter("@RelatedCategory", Category)
                    .Parameter("@ContentId", newBreadCrumbShowId)
                    .Parameter("@SubcontentType", 0)
                    .Execute();


                //Create BreadCrumb MenuItem (Host)
                Elsavel.Data.Menu BreadCrumbHost = new Elsavel.Data.Menu();
                BreadCrumbHost.website = websiteId;
                BreadCrumbHost.cms_name = "{0} - Sub Menu Breadcrumb - {1} - Hosts".Plug(_website.display_name_headline, showName);
                BreadCrumbHost.cms_description = "{0} - Sub Menu Breadcrumb - {1} - Hosts".Plug(_website.display_name_headline, showName);
                BreadCrumbHost.keywords = "{0} - Sub Menu Breadcrumb - {1} - Hosts".Plug(_website.display_name_headline, showName);
                BreadCrumbHost.display_name_headline = "Hosts";
                BreadCrumbHost.css_class = "";
                BreadCrumbHost.menu_level = "Secondary";
                BreadCrumbHost.is_active = 1;
                BreadCrumbHost.startpublishdate = DateTime.Now;
                BreadCrumbHost.endpublishdate = DateTime.Now.AddYears(50);
                int newBreadCrumbHostId = db.Insert(BreadCrumbHost);
                statusOutput.Add("Sub Menu Breadcrumb Host Item ID: " + newBreadCrumbHostId.ToString());

                //Add related Content (BreadCrumb HostMenu)
                if (newWatchMenuItem.Length > 0)
                {
                    // Category was last set from EpisodesMenu, which is a MenuItems, so this still
                    // sends the MenuItems category.
                    db.Sproc("relate")
                    .Parameter("@RelatedId", newWatchMenuItem)
                    .Parameter("@RelatedCategory", Category)
                    .Parameter("@ContentId", newBreadCrumbHostId)
                    .Parameter("@SubcontentType", 0)
                    .Execute();
                }

                Category = landingMenu.GetType().GetProperty("Category").GetValue(null, null);
                db.Sproc("relate")
                    .Parameter("@RelatedId", newLandingMenuId)
                    .Parameter("@RelatedCategory", Category)
                    .Parameter("@ContentId", newBreadCrumbHostId)
                    .Parameter("@SubcontentType", 0)
                    .Execute();

                Category = HostMenu.GetType().GetProperty("Category").GetValue(null, null);
                db.Sproc("relate")
                    .Parameter("@RelatedId", newHostMenuId)
                    .Parameter("@RelatedCategory", Category)
                    .Parameter("@ContentId", newBreadCrumbHostId)
                    .Parameter("@SubcontentType", 0)
                    .Execute();

                //Add related Content (Hosts)
                if (newHostId > 0)
                {

                    // Only when a host exists, the host breadcrumb is related to the host record,
                    // with Category switched to Menu's static value.
                    Category = BreadCrumbHost.GetType().GetProperty("Category").GetValue(null, null);
                    db.Sproc("relate")
                        .Parameter("@RelatedId", newBreadCrumbHostId)
                        .Parameter("@RelatedCategory", Category)
                        .Parameter("@ContentId", newHostId)
                        .Parameter("@SubcontentType", 5)
                        .Execute();
                }


                // The sponsor breadcrumb exists only with a sponsor page. It relies on SponsorMenu
                // and newSponsorMenuId, which were filled in the earlier branch under the same
                // condition.
                if (sponsorPage == true)
                {
                    //Create BreadCrumb MenuItem (Sponsors)
                    Elsavel.Data.Menu BreadCrumbSponsors = new Elsavel.Data.Menu();
                    BreadCrumbSponsors.website = websiteId;
                    BreadCrumbSponsors.cms_name = "{0} - Sub Menu Breadcrumb - {1} - Sponsors".Plug(_website.display_name_headline, showName);
                    BreadCrumbSponsors.cms_description = "{0} - Sub Menu Breadcrumb - {1} - Sponsors".Plug(_website.display_name_headline, showName);
                    BreadCrumbSponsors.keywords = "{0} - Sub Menu Breadcrumb - {1} - Sponsors".Plug(_website.display_name_headline, showName);
                    BreadCrumbSponsors.display_name_headline = "Sponsors";
                    BreadCrumbSponsors.css_class = "";
                    BreadCrumbSponsors.menu_level = "Secondary";
                    BreadCrumbSponsors.is_active = 1;
                    BreadCrumbSponsors.startpublishdate = DateTime.Now;
                    BreadCrumbSponsors.endpublishdate = DateTime.Now.AddYears(50);
                    var newBreadCrumbSponsorsId = db.Insert(BreadCrumbSponsors);
                    statusOutput.Add("Sub Menu Breadcrumb Sponsors Item ID: " + newBreadCrumbSponsorsId.ToString());

                    //Add related Content (BreadCrumb Sponsors)
                    if (newWatchMenuItem.Length > 0)
                    {
                        db.Sproc("relate")
                        .Parameter("@RelatedId", newWatchMenuItem)
                        .Parameter("@RelatedCategory", WatchCategory)
                        .Parameter("@ContentId", newBreadCrumbSponsorsId)
                        .Parameter("@SubcontentType", 0)
                        .Execute();
                    }

                    Category = landingMenu.GetType().GetProperty("Category").GetValue(null, null);
                    db.Sproc("relate")
                        .Parameter("@RelatedId", newLandingMenuId)
                        .Parameter("@RelatedCategory", Category)
                        .Parameter("@ContentId", newBreadCrumbSponsorsId)
                        .Parameter("@SubcontentType", 0)
                        .Execute();

                    Category = SponsorMenu.GetType().GetProperty("Category").GetValue(null, null);
                    db.Sproc("relate")
                        .Parameter("@RelatedId", newSponsorMenuId)
                        .Parameter("@RelatedCategory", Category)
                        .Parameter("@ContentId", newBreadCrumbSponsorsId)
                        .Parameter("@SubcontentType", 0)
                        .Execute();
                }

                //Create BreadCrumb MenuItem (Episodes)
                Elsavel.Data.Menu BreadCrumbEpisodes = new Elsavel.Data.Menu();
                BreadCrumbEpisodes.website = websiteId;
                BreadCrumbEpisodes.cms_name = "{0} - Sub Menu Breadcrumb - {1} - Episodes".Plug(_website.display_name_headline, showName);
                BreadCrumbEpisodes.cms_description = "{0} - Sub Menu Breadcrumb - {1} - Episodes".Plug(_website.display_name_headline, showName);
                BreadCrumbEpisodes.keywords = "{0} - Sub Menu Breadcrumb - {1} - Episodes".Plug(_website.display_name_headline, showName);
                BreadCrumbEpisodes.display_name_headline = "Episodes";
                BreadCrumbEpisodes.css_class = "";
                BreadCrumbEpisodes.menu_level = "Secondary";
                BreadCrumbEpisodes.is_active = 1;
                BreadCrumbEpisodes.startpublishdate = DateTime.Now;
                BreadCrumbEpisodes.endpublishdate = DateTime.Now.AddYears(50);
                int newBreadCrumbEpisodesId = db.Insert(BreadCrumbEpisodes);
                statusOutput.Add("Sub Menu Breadcrumb Episodes Item ID: " + newBreadCrumbEpisodesId.ToString());

                // The episodes breadcrumb is the only breadcrumb Menu record related to the show.
                // The show breadcrumb goes to the listing page, and the host breadcrumb goes to
                // the host.
                Category = BreadCrumbEpisodes.GetType().GetProperty("Category").GetValue(null, null);
                db.Sproc("relate")
                    .Parameter("@RelatedId", newBreadCrumbEpisodesId)
                    .Parameter("@RelatedCategory", Category)
                    .Parameter("@ContentId", newShowID)
                    .Parameter("@SubcontentType", 15)
                    .Execute();

                //Add related Content (BreadCrumb Episodes)
                if (newWatchMenuItem.Length > 0)
                {
                    db.Sproc("relate")
                    .Parameter("@RelatedId", newWatchMenuItem)
                    .Parameter("@RelatedCategory", WatchCategory)
                    .Parameter("@ContentId", newBreadCrumbEpisodesId)
                    .Parameter("@SubcontentType", 0)
                    .Execute();
                }


                Category = landingMenu.GetType().GetProperty("Category").GetValue(null, null);
                db.Sproc("relate")
                    .Parameter("@RelatedId", newLandingMenuId)
                    .Parameter("@RelatedCategory", Category)
                    .Parameter("@ContentId", newBreadCrumbEpisodesId)
                    .Parameter("@SubcontentType", 0)
                    .Execute();

                Category = EpisodesMenu.GetType().GetProperty("Category").GetValue(null, null);
                db.Sproc("relate")
                    .Parameter("@RelatedId", newEpisodesMenuId)
                    .Parameter("@RelatedCategory", Category)
                    .Parameter("@ContentId", newBreadCrumbEpisodesId)
                    .Parameter("@SubcontentType", 0)
                    .Execute();

                //Create Teriary MenuItem (Show)
                Elsavel.Data.Menu Tertiary = new Elsavel.Data.Menu();
                // Tertiary Menu record. It is related to the show and receives the Watch item, the
                // landing item and, when one is typed, the media playlist id. It is also related
                // to the host when one exists.
                Tertiary.website = websiteId;
                Tertiary.cms_name = "{0} - Tertiary - {1}".Plug(_website.display_name_headline, showName);
                Tertiary.cms_description = "{0} - Tertiary - {1}".Plug(_website.display_name_headline, showName);
                Tertiary.keywords = "{0} - Tertiary - {1}".Plug(_website.display_name_headline, showName);
                Tertiary.display_name_headline = showName;
                Tertiary.css_class = "";
                Tertiary.menu_level = "Tertiary";
                Tertiary.is_active = 1;
                Tertiary.startpublishdate = DateTime.Now;
                Tertiary.endpublishdate = DateTime.Now.AddYears(50);
                int newTertiaryId = db.Insert(Tertiary);
                statusOutput.Add("Tertiary Menu Item ID: " + newTertiaryId.ToString());

                //Add related Content (Tertiary)
                Category = Tertiary.GetType().GetProperty("Category").GetValue(null, null);
                db.Sproc("relate")
                    .Parameter("@RelatedId", newTertiaryId)
                    .Parameter("@RelatedCategory", Category)
                    .Parameter("@ContentId", newShowID)
                    .Parameter("@SubcontentType", 19)
                    .Execute();

                if (newWatchMenuItem.Length > 0)
                {
                    db.Sproc("relate")
                    .Parameter("@RelatedId", newWatchMenuItem)
                    .Parameter("@RelatedCategory", WatchCategory)
                    .Parameter("@ContentId", newTertiaryId)
                    .Parameter("@SubcontentType", 0)
                    .Execute();
                }


                Category = landingMenu.GetType().GetProperty("Category").GetValue(null, null);
                db.Sproc("relate")
                    .Parameter("@RelatedId", newLandingMenuId)
                    .Parameter("@RelatedCategory", Category)
                    .Parameter("@ContentId", newTertiaryId)
                    .Parameter("@SubcontentType", 0)
                    .Execute();

                //Link to related MediaPortal item (New Media Playlist)
                if (txtMainNavVideosID.Text.Length > 0)
                {
                    // The media portal category is the fixed number 104, boxed as object for
                    // @RelatedCategory, instead of a type's Category value. The typed id is
                    // trimmed before it is sent.
                    object MediaPortalCategory = new object();
                    MediaPortalCategory = 104;
                    db.Sproc("relate")
                        .Parameter("@RelatedId", txtMainNavVideosID.Text.Trim())
                        .Parameter("@RelatedCategory", MediaPortalCategory)
                        .Parameter("@ContentId", newTertiaryId)
                        .Parameter("@SubcontentType", 0)
                        .Execute();
                }

                //Add related Content (Tertiary)
                if (newHostId > 0)
                {
                    // Category is switched back to Menu's value before this call, because the
                    // media portal relation just above used its own local category.
                    Category = Tertiary.GetType().GetProperty("Category").GetValue(null, null);
                    db.Sproc("relate")
                    .Parameter("@RelatedId", newTertiaryId)
                    .Parameter("@RelatedCategory", Category)
                    .Parameter("@ContentId", newHostId)
                    .Parameter("@SubcontentType", 7)
                    .Execute();
                }

                //Create Quatenary MenuItem (Show)
                Elsavel.Data.Menu Quatenary = new Elsavel.Data.Menu();
                // Fourth-level Menu record with menu_level 'Forth'. Besides being related to the
                // show, it is also related to the landing item, with newLandingMenuId as
                // @ContentId.
                Quatenary.website = websiteId;
                Quatenary.cms_name = "{0} - Fourth - {1}".Plug(_website.display_name_headline, showName);
                Quatenary.cms_description = "{0} - Fourth - {1}".Plug(_website.display_name_headline, showName);
                Quatenary.keywords = "{0} - Fourth - {1}".Plug(_website.display_name_headline, showName);
                Quatenary.display_name_headline = showName;
                Quatenary.css_class = "";
                Quatenary.menu_level = "Forth";
                Quatenary.is_active = 1;
                Quatenary.startpublishdate = DateTime.Now;
                Quatenary.endpublishdate = DateTime.Now.AddYears(50);
                int newQuatenaryId = db.Insert(Quatenary);
                statusOutput.Add("Fourth Menu Item ID: " + newQuatenaryId.ToString());

                //Add related Content (Quatenary)
                Category = Quatenary.GetType().GetProperty("Category").GetValue(null, null);
                db.Sproc("relate")
                    .Parameter("@RelatedId", newQuatenaryId)
                    .Parameter("@RelatedCategory", Category)
                    .Parameter("@ContentId", newShowID)
                    .Parameter("@SubcontentType", 20)
                    .Execute();

                Category = Quatenary.GetType().GetProperty("Category").GetValue(null, null);
                db.Sproc("relate")
                    .Parameter("@RelatedId", newQuatenaryId)
                    .Parameter("@RelatedCategory", Category)
                    .Parameter("@ContentId", newLandingMenuId)
                    .Parameter("@SubcontentType", 0)
                    .Execute();

                // The Episodes and Hosts items, and the Sponsors item when a sponsor page was
                // made, are related into the fourth-level record in that order.
                Category = EpisodesMenu.GetType().GetProperty("Category").GetValue(null, null);
                db.Sproc("relate")
                    .Parameter("@RelatedId", newEpisodesMenuId)
                    .Parameter("@RelatedCategory", Category)
                    .Parameter("@ContentId", newQuatenaryId)
                    .Parameter("@SubcontentType", 0)
                    .Execute();

                Category = HostMenu.GetType().GetProperty("Category").GetValue(null, null);
                db.Sproc("relate")
                    .Parameter("@RelatedId", newHostMenuId)
                    .Parameter("@RelatedCategory", Category)
                    .Parameter("@ContentId", newQuatenaryId)
                    .Parameter("@SubcontentType", 0)
                    .Execute();

                if (sponsorPage == true)
                {
                    Category = SponsorMenu.GetType().GetProperty("Category").GetValue(null, null);
                    db.Sproc("relate")
                    .Parameter("@RelatedId", newSponsorMenuId)
                    .Parameter("@RelatedCategory", Category)
                    .Parameter("@ContentId", newQuatenaryId)
                    .Parameter("@SubcontentType", 0)
                    .Execute();
                }

                //Link to related Menu item
                Category = BreadCrumbShow.GetType().GetProperty("Category").GetValue(null, null);
                // Relates the show breadcrumb to the listing page, using Menu's static category
                // from BreadCrumbShow.
                db.Sproc("relate")
                .Parameter("@RelatedId", newBreadCrumbShowId)
                .Parameter("@RelatedCategory", Category)
                .Parameter("@ContentId", newLPId)
                .Parameter("@SubcontentType", 8)
                .Execute();


                //Link to related MediaPortal item (Media Playlist)
                if (txtMainNavVideoExclusivesID.Text.Length > 0)
                {
                    // The Video Exclusives playlist id typed on the form uses the fixed media
                    // portal category 102 and subcontent type 9, with the listing page as
                    // @ContentId.
                    object MediaPortalCategory = new object();
                    MediaPortalCategory = 102;
                    db.Sproc("relate")
                        .Parameter("@RelatedId", txtMainNavVideoExclusivesID.Text.Trim())
                        .Parameter("@RelatedCategory", MediaPortalCategory)
                        .Parameter("@ContentId", newLPId)
                        .Parameter("@SubcontentType", 9)
                        .Execute();
                }

                //Link to related Filter
                if (SelectedContentType != "0")
                {
                    // The filters are optional. '0' is the 'Select' entry, so nothing is related
                    // when the list was left alone. The category is read directly from
                    // ArticleContentType's static Category instead of through reflection.
                    object listingPageCategory = new object();
                    listingPageCategory = ArticleContentType.Category;
                    db.Sproc("relate")
                        .Parameter("@RelatedId", SelectedContentType)
                        .Parameter("@RelatedCategory", listingPageCategory)
                        .Parameter("@ContentId", newLPId)
                        .Parameter("@SubcontentType", 13)
                        .Execute();
                }

                if (SelectedSubContentType != "0")
                {
                    object listingPageCategory = new object();
                    listingPageCategory = ArticleSubContentType.Category;
                    db.Sproc("relate")
                        .Parameter("@RelatedId", SelectedSubContentType)
                        .Parameter("@RelatedCategory", listingPageCategory)
                        .Parameter("@ContentId", newLPId)
                        .Parameter("@SubcontentType", 14)
                        .Execute();
                }

                //Link to show data
                Category = promo2.GetType().GetProperty("Category").GetValue(null, null);
                // Relates the host promo to the listing page, using Promo's static category.
                db.Sproc("relate")
                .Parameter("@RelatedId", newPromoId2)
                .Parameter("@RelatedCategory", Category)
                .Parameter("@ContentId", newLPId)
                .Parameter("@SubcontentType", 34)
                .Execute();


                //Link to related Menu item
                if (txtMainMenuItem.Text.Length > 0)
                {
                    // MenuItems.Category is read directly as a static member. It is the same value
                    // the reflection lookups on MenuItems return, and it is used for a typed main
                    // menu item id.
                    object MenuCategory = new object();
                    MenuCategory = MenuItems.Category;
                    db.Sproc("relate")
                        .Parameter("@RelatedId", txtMainMenuItem.Text.Trim())
                        .Parameter("@RelatedCategory", MenuCategory)
                        .Parameter("@ContentId", newLPId)
                        .Parameter("@SubcontentType", 18)
                        .Execute();
                }

                // Builds HTML with a line break before each status line. message is a Literal, so
                // the markup is rendered as-is, for example 'Process completed.<br /><br />New
                // Watch ID: 12<br />Listing Page ID: 40'.
                string output = "Process completed.<br />";
                foreach (string line in statusOutput)
                {
                    output += "<br />" + line;
                }

                message.Text = output;
                

            }
        }

        /// <summary>
        /// Reloads the four lists that depend on the website and clears any earlier status message.
        /// The lists are cleared first, so genre and subgenre choices made for the previous website
        /// are dropped and must be made again.
        /// </summary>
        protected void selectWebsite_SelectedIndexChanged(object sender, EventArgs e)
        {
            message.Text = "";
            int SelectedWebsite = ddlSelectWebsite.SelectedValue.ToInt();
            DataTable Genres = GetGenres(SelectedWebsite);
            DataTable SubGenres = GetSubgenres(SelectedWebsite);
            DataTable Contentypes = GetContentType(SelectedWebsite);
            DataTable SubContentypes = GetSubContentType(SelectedWebsite);
            ddlSelectGenre.Items.Clear();
            ddlSelectSubGenre.Items.Clear();
            ddlSelectContentType.Items.Clear();
            ddlSelectSubContentType.Items.Clear();
            ListItem listItem;
            listItem = new ListItem { Text = "Select", Value = "0" };
            // selectItem keeps a reference to the 'Select' entry while listItem is reused for the
            // rows. This lets the same entry be added to the content type lists after the genre
            // loops.
            ListItem selectItem = listItem;
            ddlSelectGenre.Items.Add(listItem);
            ddlSelectSubGenre.Items.Add(listItem);
            foreach (DataRow genre in Genres.Rows)
            {
                listItem = new ListItem { Text = genre["linkline"].ToString(), Value = genre["id"].ToString() };
                ddlSelectGenre.Items.Add(listItem);
            }
            foreach (DataRow subgenre in SubGenres.Rows)
            {
                listItem = new ListItem { Text = subgenre["linkline"].ToString(), Value = subgenre["id"].ToString() };
                ddlSelectSubGenre.Items.Add(listItem);
            }
            // Each content type list was cleared above, so the 'Select' entry added here still
            // lands at index 0, ahead of that website's rows.
            ddlSelectContentType.Items.Add(selectItem);
            ddlSelectSubContentType.Items.Add(selectItem);
            foreach (DataRow ct in Contentypes.Rows)
            {
                listItem = new ListItem { Text = ct["linkline"].ToString(), Value = ct["id"].ToString() };
                ddlSelectContentType.Items.Add(listItem);
            }
            foreach (DataRow st in SubContentypes.Rows)
            {
                listItem = new ListItem { Text = st["linkline"].ToString(), Value = st["id"].ToString() };
                ddlSelectSubContentType.Items.Add(listItem);
            }
        }

        /// <summary>
        /// Only clears the status message, so results from an earlier run are not left showing
        /// after the user changes the genre.
        /// </summary>
        protected void selectGenre_SelectedIndexChanged(object sender, EventArgs e)
        {
            message.Text = "";
        }
        /// <summary>
        /// Same as the genre handler: a new subgenre choice just clears the status message.
        /// </summary>
        protected void selectSubGenre_SelectedIndexChanged(object sender, EventArgs e)
        {
            message.Text = "";
        }
        #endregion
    }

}
