/*
 * Lists photo-pack galleries in a paged repeater and creates new photo packs from a short form. On
 * the first request, OnLoad binds an unfiltered page of galleries and fills the filter and form
 * list controls. Later postbacks rebind the repeater from page 1 through one of three filters: the
 * website and editor checkbox lists, the keyword search, or a per-row editor link. The checkbox
 * filters and the keyword search each clear the other first. GetPhotoPackListingByFilters sets
 * totalRowCount as a side effect, so SetUpPager must run after it. Next_Click validates the form,
 * rejects duplicates, inserts the gallery, records history, creates its CDN folder and redirects
 * to the detail page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Elsavel;
using Elsavel.Data;
using System.Web.UI.WebControls;
using System.Net.Mail;
using System.Configuration;
using System.Web;
using System.Web.Security;


namespace Elsavel
{
    public class PhotoPackListing : System.Web.UI.Page
    {
        /// <summary>
        /// Gallery list most recently bound to the repeater by OnLoad or by a Delete command; the
        /// filter handlers bind their own local lists instead.
        /// </summary>
        public List<Gallery> photoPackGalleryListing;
        public String qs_0 = "";
        public String qs_1 = "";
        public String qs_2 = "";
        public String qs_3 = "";
        public String qs_4 = "";

        protected SyroVia.Admin.PhotoPack.controls.Header Header;
        protected HtmlForm frmMain;
        protected SyroVia.Admin.PhotoPack.controls.MainNav MainNav;
        protected HiddenField CompassUserId;
        protected Literal MessageLiteral;
        protected HtmlInputText photoPackName;
        protected HtmlInputText keywords;
        protected DropDownList websiteSelect;
        protected DropDownList editorSelect;
        protected Button Next;
        protected Button Cancel;
        protected HtmlInputText search_keywords;
        protected Button search_submit;
        protected CheckBoxList dropdownlist_filter_by_websites;
        protected CheckBoxList checkboxlist_editor;
        protected Repeater RepeaterPhotoPackList;
        protected SyroVia.Controls.PagerControlAdmin PagerControl;
        protected Label NoneFound;
        protected SyroVia.Admin.PhotoPack.controls.Footer Footer;
        protected Literal JavascriptLiteral;

        public int WebsiteId
        {
            get; set;
        }

        public int page
        {
            get; set;
        }

        public int take
        {
            get; set;
        }

        public int website_id
        {
            get; set;
        }

        public string compass_username
        {
            get; set;

        }

        public int compass_userid
        {
            get; set;
        }

        /// <summary>
        /// Count of every gallery matching the last filters passed to GetPhotoPackListingByFilters,
        /// regardless of paging; SetUpPager uses it to size the pager.
        /// </summary>
        public int totalRowCount
        {
            get; set;
        }

        public string PhotoPackHeadline
        {
            get; set;
        }

        public string search_terms
        {
            get; set;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The user id comes from the query string, with 0 passed as the ToInt default. It is
            // copied into the MainNav control and into the CompassUserId hidden field, because
            // Next_Click and the Delete command read it back from that field rather than from this
            // property.
            compass_userid = Request.QueryString["compass-user-id"].ToInt(0);
            MainNav.compass_userid = compass_userid;
            // Paging defaults to page 1 with 20 rows. The filter handlers reuse take but always
            // restart at page 1.
            page = Request.QueryString["page"].ToInt(1);
            take = Request.QueryString["take"].ToInt(20);
            website_id = Request.QueryString["website_id"].ToInt(0);
            search_terms = "";
            CompassUserId.Value = compass_userid.ToString();

            Database db = new Database(ConfigurationManager.AppSettings["CompassConnectionStringASPNET"]);
            // Binding and list filling happen only on the first request; on postbacks the event
            // handlers rebind the repeater with their own filters.
            if (!Page.IsPostBack)
            {
                List<int> website_id_filter = new List<int>();
                List<int> user_id_filter = new List<int>();
                String keywords = "";
                // Empty website and user lists plus empty keywords form the initial, unfiltered
                // query, starting at the requested page.
                photoPackGalleryListing = GetPhotoPackListingByFilters(website_id_filter, user_id_filter, keywords, page, take);
                RepeaterPhotoPackList.DataSource = photoPackGalleryListing;
                RepeaterPhotoPackList.DataBind();
                // With no rows, the NoneFound label replaces the repeater. Every handler that
                // rebinds after filtering repeats the same toggle.
                if (photoPackGalleryListing.Count == 0)
                {
                    NoneFound.Visible = true;
                    RepeaterPhotoPackList.Visible = false;
                }
                else
                {
                    NoneFound.Visible = false;
                    RepeaterPhotoPackList.Visible = true;
                }
                // Must follow the listing call, because totalRowCount is only set inside
                // GetPhotoPackListingByFilters.
                SetUpPager(PagerControl, totalRowCount, page, take);
                FillEditorDropdown();
                FillWebsiteDropdown();
                FillWebsiteDropdownAdd();
                FillEditorDropdownAdd(compass_userid);
            }
        }

        /// <summary>
        /// Looks the user up by its string user id and returns the first column of the first row,
        /// or 0 when the lookup returns no rows.
        /// </summary>
        protected int GetCompassUserID(string userid) 
        {
            int compass_user_id = 0;
            DataTable results1 = GetCompassUserByUserID(userid);
            if (results1.Rows.Count > 0) {
                compass_user_id = results1.Rows[0][0].ToInt(0);
            }

            return compass_user_id;
        }

        /// <summary>
        /// Fills the editor checkbox list used for filtering, showing compass_user_name and keeping
        /// compass_user_id as each item's value.
        /// </summary>
        protected void FillEditorDropdown()
        {
            DataTable dt = GetCompassUserList();
            checkboxlist_editor.DataSource = dt;
            checkboxlist_editor.DataTextField = "compass_user_name";
            checkboxlist_editor.DataValueField = "compass_user_id";
            checkboxlist_editor.DataBind();
        }

        /// <summary>
        /// Fills the editor dropdown on the create form from the same user list. When a positive
        /// user id is given, the item with that value is preselected.
        /// </summary>
        protected void FillEditorDropdownAdd(int this_compass_userid)
        {
            DataTable dt = GetCompassUserList();
            editorSelect.DataSource = dt;
            editorSelect.DataTextField = "compass_user_name";
            editorSelect.DataValueField = "compass_user_id";
            editorSelect.DataBind();
            if (this_compass_userid > 0)
            {
                editorSelect.Items.FindByValue(this_compass_userid.ToString()).Selected = true;
            }
        }

        /// <summary>
        /// Fills the website filter checkbox list from stories rows in category '100'. Rows whose
        /// SubTitle is 'Network' are excluded, both address columns must be non-empty, and rows are
        /// ordered by linkline.
        /// </summary>
        protected void FillWebsiteDropdown()
        {
            Database db = new Database(ConfigurationManager.AppSettings["CompassConnectionStringASPNET"]);
            DataTable dt = db.Query("select id as id, headline as headline from stories where category = '100' and SubTitle != 'Network' and isnull(address1, '') != '' and isnull(address2, '') != ''  order by linkline").GetTable();
            dropdownlist_filter_by_websites.DataSource = dt;
            dropdownlist_filter_by_websites.DataTextField = "headline";
            dropdownlist_filter_by_websites.DataValueField = "id";
            dropdownlist_filter_by_websites.DataBind();
        }

        /// <summary>
        /// Same website query as FillWebsiteDropdown, but for the create form's dropdown.
        /// </summary>
        protected void FillWebsiteDropdownAdd()
        {
            Database db = new Database(ConfigurationManager.AppSettings["CompassConnectionStringASPNET"]);
            DataTable dt = db.Query("select id as id, headline as headline from stories where category = '100' and SubTitle != 'Network' and isnull(address1, '') != '' and isnull(address2, '') != ''  order by linkline").GetTable();
            ListItem lstItem = new ListItem();
            lstItem.Text = "Select a Website";
            lstItem.Value = "0";
            websiteSelect.DataSource = dt;
            websiteSelect.DataTextField = "headline";
            websiteSelect.DataValueField = "id";
            websiteSelect.DataBind();
            // The placeholder is inserted after DataBind, because binding replaces the bound
            // items. It sits at index 0 with value "0", which is how Next_Click tells that no
            // website was chosen.
            websiteSelect.Items.Insert(0, lstItem);
        }

        /// <summary>
        /// The pager is shown only when there are matching rows; otherwise it is hidden and given a
        /// count of 0. For example, 45 matches on page 2 with take 20 calls GoTo(2, 45, 20). The
        /// page and take parameters shadow the page's properties of the same names.
        /// </summary>
        protected void SetUpPager(SyroVia.Controls.PagerControlAdmin pagerControl, int ContentCount, int page, int take)
        {
            int CurrentPage = 0;
            if (ContentCount > 0)
            {
                CurrentPage = ContentCount;
                pagerControl.Visible = true;

            }
            else
            {
                pagerControl.Visible = false;
            }
            pagerControl.GoTo(page, CurrentPage, take);
        }

        public DataTable GetCompassUserList()
        {
            Database db = new Database(ConfigurationManager.AppSettings["CompassConnectionStringASPNET"]);
            DataTable dt = new DataTable();
            Sproc sp = new Sproc("get_photogallery_photopacks_users");
            dt = sp.Parameter("@mode", "All").GetTable();
            return dt;
        }

        public DataTable GetCompassUserByID(int compass_user_id)
        {
            Database db = new Database(ConfigurationManager.AppSettings["CompassConnectionStringASPNET"]);
            DataTable dt = new DataTable();
            Sproc sp = new Sproc("get_photogallery_photopacks_users");
            dt = sp.Parameter("@mode", "ByID").Parameter("@id", compass_user_id).GetTable();
            return dt;
        }

        public DataTable GetCompassUserByUserID(string compass_userid)
        {
            Database db = new Database(ConfigurationManager.AppSettings["CompassConnectionStringASPNET"]);
            DataTable dt = new DataTable();
            Sproc sp = new Sproc("get_photogallery_photopacks_users");
            dt = sp.Parameter("@mode", "ByUserID").Parameter("@userid", compass_userid).GetTable();
            return dt;
        }

        /// <summary>
        /// Runs the service query twice: once for the requested page, and once from page 1 with
        /// take int.MaxValue, whose count becomes totalRowCount. For 45 matches with take 20, the
        /// returned list holds at most 20 galleries while totalRowCount becomes 45.
        /// </summary>
        public List<Gallery> GetPhotoPackListingByFilters(List<int> website_id_list, List<int> user_id_list, String keywords, int page = 1, int take = 20)
        {
            SyroVia.Web.GalleryController.GalleryService gs = new SyroVia.Web.GalleryController.GalleryService();
            List<Gallery> results = gs.GetPhotoPackGalleriesByFilters(website_id_list, user_id_list, keywords, page, take);
            totalRowCount = gs.GetPhotoPackGalleriesByFilters(website_id_list, user_id_list, keywords, 1, int.MaxValue).Count;
            return results;
        }

        /// <summary>
        /// Clearing search_keywords keeps the keyword search and the checkbox filters exclusive;
        /// the keyword argument below is likewise empty.
        /// </summary>
        protected void dropdownlist_filter_by_SelectedIndexChanged(Object sender, EventArgs e)
        {
            search_keywords.Value = "";
            List<ListItem> websiteSelected = dropdownlist_filter_by_websites.Items.Cast<ListItem>().Where(li => li.Selected == true).ToList();
            List<ListItem> userSelected = checkboxlist_editor.Items.Cast<ListItem>().Where(li => li.Selected == true).ToList();
            List<int> website_id_filter = new List<int>();
            List<int> user_id_filter = new List<int>();
            foreach (ListItem li in websiteSelected)
            {
                // Each checked item's value is parsed with a 0 default, so the filter lists hold
                // one id per checked box.
                website_id_filter.Add(li.Value.ToInt(0));
            }
            foreach (ListItem li in userSelected)
            {
                user_id_filter.Add(li.Value.ToInt(0));
            }
            string keywords = "";
            // A filter change restarts at page 1, since the previous page number may exceed the
            // new result count.
            List<Gallery> this_photoPackGalleryListing = GetPhotoPackListingByFilters(website_id_filter, user_id_filter, keywords, 1, take);
            RepeaterPhotoPackList.DataSource = this_photoPackGalleryListing;
            RepeaterPhotoPackList.DataBind();
            if (this_photoPackGalleryListing.Count == 0)
            {
                NoneFound.Visible = true;
                RepeaterPhotoPackList.Visible = false;
            }
            else
            {
                NoneFound.Visible = false;
                RepeaterPhotoPackList.Visible = true;
            }
            SetUpPager(PagerControl, totalRowCount, 1, take);
        }

        /// <summary>
        /// Sets the Selected state of every item in the given checkbox list to tf.
        /// </summary>
        private void CheckUncheckAll(bool tf, CheckBoxList _checkbox) {
            foreach (ListItem li in _checkbox.Items)
            {
                li.Selected = tf;
            }
        }

        protected void search_submit_Click(Object sender, EventArgs e)
        {
            string keywords = search_keywords.Value;
            // Both checkbox lists are unchecked so the search runs on keywords alone, matching the
            // empty id lists passed below.
            CheckUncheckAll(false, dropdownlist_filter_by_websites);
            CheckUncheckAll(false, checkboxlist_editor);

            List<int> defaultValuesSelect = new List<int>();
            List<int> defaultValuesMultiSelect = new List<int>();
            List<Gallery> this_photoPackGalleryListing = GetPhotoPackListingByFilters(defaultValuesSelect, defaultValuesMultiSelect, keywords, 1, take);
            JavascriptLiteral.Visible = false;
            RepeaterPhotoPackList.DataSource = this_photoPackGalleryListing;
            RepeaterPhotoPackList.DataBind();
            if (this_photoPackGalleryListing.Count == 0)
            {
                NoneFound.Visible = true;
                RepeaterPhotoPackList.Visible = false;
            }
            else
            {
                NoneFound.Visible = false;
                RepeaterPhotoPackList.Visible = true;
            }
            SetUpPager(PagerControl, totalRowCount, 1, take);
        }

        /// <summary>
        /// Clears the website choice, name and keywords on the create form; the editor dropdown
        /// keeps its selection.
        /// </summary>
        protected void Reset_Click(Object sender, EventArgs e)
        {
            websiteSelect.SelectedIndex = 0;
            photoPackName.Value = "";
            keywords.Value = "";
            JavascriptLiteral.Visible = false;

        }

        protected void Next_Click(Object sender, EventArgs e)
        {
            // Re-read from the hidden field, because property values set in OnLoad on the first
            // request are not kept across postbacks.
            compass_userid = CompassUserId.Value.ToInt(0);
            MessageLiteral.Visible = false;
            JavascriptLiteral.Visible = false;
            Boolean valid = true;
            string messageText = "";
            // Every check appends its own message instead of returning early, so all missing
            // fields are reported together.
            if (photoPackName.Value == "")
            {
                valid = false;
                messageText += "<label style=\"color:red\">Please enter a Photo Pack Name.</label><br/>";
            }
            if (keywords.Value == "")
            {
                valid = false;
                messageText += "<label style=\"color:red\">Please enter Photo Pack Keywords.</label><br/>";
            }
            // Index 0 is the "Select a Website" placeholder, and -1 means nothing is selected or
            // the list is empty.
            if (websiteSelect.SelectedIndex == 0 || websiteSelect.SelectedIndex == -1)
            {
                valid = false;
                messageText += "<label style=\"color:red\">Please select a Website.</label><br/>";
            }
            // The editor dropdown is rejected at index 0 or -1 in the same way, so the first bound
            // user cannot be submitted.
            if (editorSelect.SelectedIndex == 0 || editorSelect.SelectedIndex == -1)
            {
                valid = false;
                messageText += "<label style=\"color:red\">Please select your name from the dropdown.</label><br/>";
            }
            if (!valid)
            {
                MessageLiteral.Text = messageText;
                MessageLiteral.Visible = true;
                JavascriptLiteral.Visible = true;
            }
            else
            {
                // check if photopack with same name and website already exists
                Database db = new Database(ConfigurationManager.AppSettings["CompassConnectionStringASPNET"]);
                // A duplicate is a category 134 story matching all three of name (linkline),
                // keywords and website (intdata2). The same name with different keywords is
                // therefore accepted. Values are passed as parameters rather than concatenated
                // into the SQL.
                String checkphotopackquery = "select id from stories where category=134 and linkline=@linkline and keywords=@keywords and intdata2=@website_id";

                DataTable checkphotopack = db.Query(checkphotopackquery).Parameter("@linkline", photoPackName.Value).Parameter("@keywords", keywords.Value).Parameter("@website_id", websiteSelect.SelectedValue.ToInt(0)).GetTable();
                if (checkphotopack.Rows.Count > 0)
                {
                    MessageLiteral.Text = "<label style=\"color:red\">Photo Pack already exists.</label><br/>";
                    MessageLiteral.Visible = true;
                }
                else
                {
                    Helper helper = new Helper();
                    // The pack name fills every headline, description, meta and body field. The
                    // friendly URL is derived from it by CleanUpFriendlyURL, called with an empty
                    // first argument.
                    Gallery gallery = new Gallery();
                    gallery.cms_name = photoPackName.Value;
                    gallery.display_name_headline = photoPackName.Value;
                    gallery.cms_description = photoPackName.Value;
                    gallery.friendly_url = helper.CleanUpFriendlyURL("", photoPackName.Value);
                    gallery.is_photopack = 1;
                    gallery.keywords = keywords.Value;
                    gallery.link_headline = photoPackName.Value;
                    gallery.meta_description = photoPackName.Value;
                    gallery.meta_page_title = photoPackName.Value;
                    gallery.teaser = photoPackName.Value;
                    gallery.story = photoPackName.Value;
                    gallery.website = websiteSelect.SelectedValue.ToInt(0);
                    gallery.is_active = 1;
                    gallery.startpublishdate = "01/01/2020".ToDate();
                    // The end date is set 50 years after the moment of creation, so the pack stays
                    // published in practice.
                    gallery.endpublishdate = DateTime.Now.AddYears(50);
                    gallery.created_by = editorSelect.SelectedValue.ToInt(0);
                    // The id returned by Insert is needed for the history entry, the folder name
                    // and the redirect.
                    int gallery_id = db.Insert(gallery);
                    // History is recorded only when a positive editor id was submitted.
                    if (editorSelect.SelectedValue.ToInt(0) > 0) {
                        int update_history = helper.Insert_Compass_History(gallery_id, editorSelect.SelectedValue.ToInt(0), "add");
                    }
                    SyroVia.Web.WebsiteController websiteController = new SyroVia.Web.WebsiteController();
                    Website[] websites = websiteController.Get(gallery.website);
                    if (websites.Length > 0)
                    {
                        // Folder name is the friendly URL, an underscore and the new id; a
                        // friendly_url of x with id 57 gives x_57, which keeps folders unique even
                        // for packs sharing a name.
                        string subdir = gallery.friendly_url + "_" + gallery_id.ToString();
                        bool createdFolder = helper.CreateCDNFolder(websites[0].photopack_cdn_base_url, subdir);
                        if (createdFolder == false)
                        {
                            MessageLiteral.Text = "<label style=\"color:red\">ERROR: Folder not created.</label><br/>";
                            MessageLiteral.Visible = true;
                        } else {
                            // photo_pack_folder is stored, with a second write, only after the
                            // folder exists. A failed folder step leaves the gallery saved without
                            // a folder.
                            gallery.photo_pack_folder = subdir;
                            int update_gallery = db.Update(gallery);
                        }
                    }
                    else
                    {
                        // The website id from the dropdown is placed into the error text via Plug.
                        MessageLiteral.Text = "<label style=\"color:red\">ERROR: Website not found - {0}</label><br/>".Plug(websiteSelect.SelectedValue);
                        MessageLiteral.Visible = true;
                    }

                    // The redirect runs whenever the website was found, including when the folder
                    // step failed; only a missing website leaves the user on this page with the
                    // error.
                    if (websites.Length > 0)
                    {
                        // The placeholders are numbered out of URL order: the arguments are
                        // gallery id, website id and editor id, so {2} fills compass-user-id and
                        // {1} fills websiteID.
                        Response.Redirect("photopackdetail.aspx?gallery-id={0}&compass-user-id={2}&websiteID={1}".Plug(gallery_id, websites[0].id, editorSelect.SelectedValue.ToInt(0)));
                    }
                }
            } 
        }


        protected void RepeaterPhotoPackList_OnItemCommand(Object source, RepeaterCommandEventArgs e)
        {
            JavascriptLiteral.Visible = false;
            Database db = new Database(ConfigurationManager.AppSettings["CompassConnectionStringASPNET"]);
            if (e.CommandName == "Delete")
            {
                // CommandArgument carries the gallery id. The user id is read back from the hidden
                // field, as in Next_Click.
                compass_userid = CompassUserId.Value.ToInt(0);
                List<int> website_id_filter = new List<int>();
                List<int> user_id_filter = new List<int>();
                int itemId = e.CommandArgument.ToInt(0);
                Helper helper = new Helper();

                // History is written before the delete under the current user. With user id 0 it
                // is written under id 1 instead, and a negative id matches neither branch, so
                // nothing is deleted. Either branch then rebinds the unfiltered listing at the
                // current page.
                if (compass_userid > 0) {
                    int update_history = helper.Insert_Compass_History(itemId, compass_userid, "delete");
                    int deleted = db.Delete(itemId);
                    photoPackGalleryListing = GetPhotoPackListingByFilters(website_id_filter, user_id_filter, "", page, take);
                    RepeaterPhotoPackList.DataSource = photoPackGalleryListing;
                    RepeaterPhotoPackList.DataBind();
                }
                if (compass_userid == 0) {
                    int update_history = helper.Insert_Compass_History(itemId, 1, "delete");
                    int deleted = db.Delete(itemId);
                    photoPackGalleryListing = GetPhotoPackListingByFilters(website_id_filter, user_id_filter, "", page, take);
                    RepeaterPhotoPackList.DataSource = photoPackGalleryListing;
                    RepeaterPhotoPackList.DataBind();
                }
            }
            // Here CommandArgument is an editor's user id, and the listing is filtered to that
            // single editor from page 1.
            if (e.CommandName == "FilterByUser")
            {
                int user_id_selected = e.CommandArgument.ToInt(0);
                List<int> website_id_filter = new List<int>();
                List<int> user_id_filter = new List<int>();
                user_id_filter.Add(user_id_selected);

                List<Gallery> this_photoPackGalleryListing = GetPhotoPackListingByFilters(website_id_filter, user_id_filter, "", 1, take);
                RepeaterPhotoPackList.DataSource = this_photoPackGalleryListing;
                RepeaterPhotoPackList.DataBind();
                if (this_photoPackGalleryListing.Count == 0)
                {
                    NoneFound.Visible = true;
                    RepeaterPhotoPackList.Visible = false;
                } else {
                    NoneFound.Visible = false;
                    RepeaterPhotoPackList.Visible = true;
                }
                // Refilling both checkbox lists drops any earlier selections. The loop below then
                // checks only the chosen editor, so the filter controls show the filter just
                // applied.
                FillWebsiteDropdown();
                FillEditorDropdown();
                foreach (ListItem li in checkboxlist_editor.Items)
                {
                    if (li.Value.ToInt(0) == user_id_selected) { li.Selected = true; }
                }
                SetUpPager(PagerControl, totalRowCount, 1, take);
            }
        }

        protected void RepeaterPhotoPackList_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            // Only data rows carry a Gallery in DataItem; header, footer and separator rows are
            // skipped.
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                RepeaterItem item = e.Item;
                // Get literal for large thumbnail
                Literal BackgroundImageURL = (Literal)item.FindControl("BackgroundImageURL");
                Gallery gallery = (Gallery)e.Item.DataItem;
                DateTime oDate = DateTime.Now;
                string sDate = oDate.ToString();
                Helper helper = new Helper();
                // The current time, passed through CleanUpFriendlyURL, is appended as a query
                // string, so the thumbnail URL is different on every render.
                sDate = helper.CleanUpFriendlyURL(sDate, "");
                BackgroundImageURL.Text = gallery.large_thumbnail_image_url + "?" + sDate;

                // Deal with Editor column
                LinkButton PhotoPackEditor = (LinkButton)item.FindControl("PhotoPackEditor");
                // The editor link's text arrives holding a user id. When it parses to a positive
                // number, it is replaced by that user's compass_user_name from the ByID lookup;
                // otherwise the text is left as it was.
                int compass_user_id = PhotoPackEditor.Text.ToInt(0);
                if (compass_user_id > 0)
                {
                    DataTable results = GetCompassUserByID(compass_user_id);
                    PhotoPackEditor.Text = results.Rows[0]["compass_user_name"].ToString();
                }
            }
        }

    }
}
