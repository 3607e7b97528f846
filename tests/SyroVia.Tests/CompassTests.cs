/*
 * Drives the Compass admin pages over HTTP through the shared Site fixture and checks both the
 * HTML that comes back and the database rows each page writes. Helpers seed rows first: stories
 * through Add, links through Relate, and websites, redirects and history rows through their own
 * helpers. SignIn signs the fixture's client in once and caches the user id for later tests. A
 * test then GETs a page and posts its form back with PostBack, which replays the hidden fields and
 * view state the way a browser does. Unique gives every name and type number its own value so
 * tests sharing one database don't collide. Client builds a separate client with its own handler
 * for the checks on unsigned or freshly signed-in sessions.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using MySqlConnector;
using Xunit;

namespace SyroVia.Tests
{
    /// <summary>The Compass content manager under /Admin/: an editor signs in at the classic ASP sign-in (stubs/CompassSignIn) and uses
    /// each page as in a browser, then the rules the pages rest on.</summary>
    [Collection("site")]
    public class CompassTests
    {
        /// <summary>
        /// The fixture shared by the "site" collection; its Http client, Sql and AddStory are what
        /// every helper here goes through.
        /// </summary>
        readonly Site site;
        public CompassTests(Site site) { this.site = site; }

        /// <summary>
        /// The counter starts at a random value from 100000 to 899999, so names made in an earlier
        /// run against the same database are unlikely to repeat. Unique increments it atomically;
        /// with a start of 123456, the first call returns 123457.
        /// </summary>
        static int unique = new Random().Next(100000, 900000);
        static int Unique() => Interlocked.Increment(ref unique);
        /// <summary>
        /// The trailing slash matters because a pack's folder is built as PhotoPacks + Byline, and
        /// this same string is stored as the website's Address1.
        /// </summary>
        static readonly string PhotoPacks = Path.Combine(Path.GetTempPath(), "syrovia-test-photopacks") + "/";
        /// <summary>An 8x6 PNG, as the thumbnail page's canvas sends it.</summary>
        const string Png = "data:image/png;base64,iVBORw0KGgoAAAANSUhEUgAAAAgAAAAGCAIAAABxZ0isAAAAEUlEQVR4nGM4YWSEFTEMpAQAmGY4Qb/QtQgAAAAASUVORK5CYII=";

        /// <summary>A stories row of the category with LinkLine name; cols names further columns, given in values. Answers its id.</summary>
        int Add(int category, string name, string cols = null, params object[] values) => site.AddStory(category, name, cols, values);

        /// <summary>
        /// Reads the first column of the first row; it is used after "INSERT ...; SELECT
        /// SCOPE_IDENTITY()", where that cell is the new row's identity.
        /// </summary>
        static int Id(DataTable t) => Convert.ToInt32(t.Rows[0][0]);
        /// <summary>The one row that sql selects, its values as text.</summary>
        string[] Row(string sql, params object[] args) => site.Sql(sql, args).Rows.Cast<DataRow>().Single().ItemArray.Select(v => v.ToString()).ToArray();
        /// <summary>
        /// Inherits Row's rule that the query must select exactly one row; zero or several rows
        /// make Single throw and fail the test.
        /// </summary>
        string Value(string sql, params object[] args) => Row(sql, args)[0];

        /// <summary>
        /// Links content to related in RelatedContent. The sub-type and sequence default to 0, and
        /// the menu test uses sequence to give its items their order.
        /// </summary>
        void Relate(int content, int related, int type, int sub = 0, int sequence = 0) =>
            site.Sql("INSERT INTO RelatedContent (ContentID, RelatedID, ContentType, SubContentType, Sequence) VALUES (@c, @r, @t, @s, @q)",
                "@c", content, "@r", related, "@t", type, "@s", sub, "@q", sequence);

        /// <summary>A website (headline "Site N") that the photo pack pages offer, its photo packs' folder under PhotoPacks.</summary>
        int Website(out string name) { int n = Unique(); name = "Site " + n; return Add(100, "site-" + n, "Headline, SubTitle, Address1, Address2", name, "Magazine", PhotoPacks, "http://127.0.0.1/pp/"); }
        /// <summary>
        /// The website row is category 100 with Headline "Site N", SubTitle "Magazine", Address1
        /// the PhotoPacks folder and Address2 a base URL. This overload drops the headline for
        /// tests that don't check it.
        /// </summary>
        int Website() => Website(out _);

        /// <summary>
        /// Static so it outlives the per-test instances of the class; 0 means nobody has signed in
        /// yet in this run.
        /// </summary>
        static int editor;
        /// <summary>Signs the site's client in as a Compass user of the users table; answers the user's id.</summary>
        int SignIn()
        {
            // Later calls skip the insert and the sign-in post, relying on the fixture's client
            // still carrying the session from the first call.
            if (editor > 0) return editor;
            string user = "editor" + Unique();
            // The new user gets the fixed name "Ed Itor", which the history tests later expect in
            // their editor column.
            int id = Id(site.Sql("INSERT INTO users (firstname, lastname, userid, password) VALUES ('Ed', 'Itor', @u, 'secret'); SELECT SCOPE_IDENTITY()", "@u", user));
            // Post GETs /Admin/, fills userid and password into its form, and expects the page to
            // confirm the sign-in.
            Assert.Contains("Signed in as " + user, Post("/Admin/", "userid", user, "password", "secret"));
            // Caches the id and returns it in one expression.
            return editor = id;
        }

        /// <summary>
        /// Redirects are not followed, so a test can read a 302 and its Location. The new handler
        /// shares no cookies with site.Http, so this client starts with no session.
        /// </summary>
        static HttpClient Client() => new HttpClient(new HttpClientHandler { AllowAutoRedirect = false }) { BaseAddress = new Uri(Site.Address) };

        /// <summary>Posts the form of page back to path as a browser does: its fields with their values (hidden fields and view state,
        /// text, checked boxes, selected options), set by the name/value pairs (a name is the field's or its last $ part; null drops it).</summary>
        HttpResponseMessage PostBack(string path, string page, params object[] fields)
        {
            // form holds the field values that will be posted. names lists every named field in
            // page order, including buttons that never reach form, so a short override name can be
            // matched against full names.
            var form = new Dictionary<string, string>();
            var names = new List<string>();
            // Reads a double-quoted attribute and HTML-decodes it, so "&amp;" in a value is posted
            // as "&"; answers null when the attribute is absent.
            string Attr(string tag, string a) { var m = Regex.Match(tag, "\\b" + a + "=\"([^\"]*)\""); return m.Success ? WebUtility.HtmlDecode(m.Groups[1].Value) : null; }
            // Each match is either an input tag or a whole select or textarea element. Group 1 is
            // then the tag name, group 2 its attributes and group 3 its inner markup. Singleline
            // lets the inner part span lines, and the lazy .*? stops at the first matching closing
            // tag.
            foreach (Match m in Regex.Matches(page, "<input\\b[^>]*>|<(select|textarea)\\b([^>]*)>(.*?)</\\1>", RegexOptions.Singleline))
            {
                // For a select or textarea, the name is read from the opening tag's attributes
                // only, so an attribute inside its options can't be taken for it. An input without
                // a type counts as text.
                string name = Attr(m.Groups[1].Success ? m.Groups[2].Value : m.Value, "name"), type = Attr(m.Value, "type") ?? "text";
                if (name == null) continue;
                names.Add(name);
                // A textarea posts its decoded inner text.
                if (m.Groups[1].Value == "textarea") form[name] = WebUtility.HtmlDecode(m.Groups[3].Value);
                else if (m.Groups[1].Success)
                {
                    var options = Regex.Matches(m.Groups[3].Value, "<option([^>]*)>").Cast<Match>().ToList();
                    // Like a browser, this posts the option marked selected, or the first option
                    // when none is. A select with no options posts nothing.
                    var chosen = options.FirstOrDefault(o => o.Value.Contains("selected")) ?? options.FirstOrDefault();
                    if (chosen != null) form[name] = Attr(chosen.Value, "value");
                }
                else if (!Regex.IsMatch(type, "submit|image|button") && (!Regex.IsMatch(type, "checkbox|radio") || m.Value.Contains("checked")))
                    form[name] = Attr(m.Value, "value") ?? (type == "checkbox" ? "on" : "");
            }
            // Fields come as name/value pairs, so an odd count makes fields[i + 1] throw.
            for (int i = 0; i < fields.Length; i += 2)
            {
                // A name resolves to an exact field name first, then to the first field whose name
                // ends in "$" plus the name, as WebForms prefixes naming containers (e.g.
                // "keywords" matches "ctl00$Main$keywords"). Failing both, it is posted as given,
                // which is how buttons and __EVENTTARGET get in.
                string name = (string)fields[i], full = names.Contains(name) ? name : names.FirstOrDefault(n => n.EndsWith("$" + name)) ?? name;
                // Removing first lets a null value drop a field entirely. Any other value is
                // posted as its ToString(), so ids can be passed as ints.
                form.Remove(full);
                if (fields[i + 1] != null) form[full] = fields[i + 1].ToString();
            }
            // Posts through the fixture's client, so the request carries the signed-in session;
            // .Result blocks until the response arrives.
            return site.Http.PostAsync(path, new FormUrlEncodedContent(form)).Result;
        }

        static string Body(HttpResponseMessage response)
        {
            // The body is read before the assertion so a failing status shows up together with the
            // page's own error text.
            string body = response.Content.ReadAsStringAsync().Result;
            Assert.True(response.IsSuccessStatusCode, (int)response.StatusCode + ": " + body);
            return body;
        }

        /// <summary>GETs the page at path and posts its form back (see PostBack); answers the page that comes back.</summary>
        string Post(string path, params object[] fields) => Body(PostBack(path, site.GetText(path), fields));

        [Fact]
        public void UserManager_creates_a_user_with_permissions_who_can_then_sign_in()
        {
            // A fresh user name and infotype number keep this test independent of rows left by
            // other tests.
            string user = "maker" + Unique();
            int type = Unique();
            // The infotype row makes the user manager offer a checkbox for this type.
            site.Sql("INSERT INTO infotypes (pageData, Type) VALUES (@p, @t)", "@p", type, "@t", "Type " + type);
            string page = site.GetText("/Admin/compass_user_manager.aspx");
            // Finds the generated name of the CheckBoxList item whose value is the type, e.g.
            // InfoTypesCheckBoxList$3, so the form can post it checked.
            string box = Regex.Match(page, "name=\"(InfoTypesCheckBoxList\\$\\d+)\"[^>]*value=\"" + type + "\"").Groups[1].Value;
            var fields = new object[] { "UserID", user, "Password", "pw" + type, "FirstName", "Mia", "LastName", "Maker", box, type, "submit", "Create user" };
            Assert.Contains("Compass User Created Successfully.", Body(PostBack("/Admin/compass_user_manager.aspx", page, fields)));
            // The lookup requires the user row to hold the posted id, password and first name;
            // Value fails unless exactly one row matches.
            string id = Value("SELECT ID FROM users WHERE userid = @u AND password = @p AND firstname = 'Mia'", "@u", user, "@p", "pw" + type);
            // Checking the type's box must grant CanAdd = 1 for that type.
            Assert.Equal("1", Value("SELECT CanAdd FROM permissions WHERE Userid = @i AND pagedata = @t", "@i", id, "@t", type));
            // Post re-reads the page and submits the same fields again; the second create must be
            // refused.
            Assert.Contains("User already exists with access to the following InfoTypes.", Post("/Admin/compass_user_manager.aspx", fields));

            // A fresh client proves the new credentials sign in on their own, apart from the
            // editor session.
            using (var client = Client())
            {
                var signIn = new FormUrlEncodedContent(new Dictionary<string, string> { ["userid"] = user, ["password"] = "pw" + type });
                Assert.Contains("Signed in as " + user, client.PostAsync("/Admin/", signIn).Result.Content.ReadAsStringAsync().Result);
                // Without auto-redirect a refused page would answer 302, so OK shows the new user
                // got in.
                Assert.Equal(HttpStatusCode.OK, client.GetAsync("/Admin/video_search.aspx").Result.StatusCode);
            }
        }

        [Fact]
        public void MenuItems_saves_an_items_fields_and_reorders_the_menu()
        {
            SignIn();
            // The menu is category 102, tied to the website through intData2.
            int website = Website(), menu = Add(102, "menu-" + Unique(), "intData2", website);
            // Menu items are category 104, related to the menu with sequences 1 and 2, so "First"
            // starts ahead of "Second".
            int first = Add(104, "first", "Title, URL", "First", "/first"), second = Add(104, "second", "Title, URL", "Second", "/second");
            Relate(menu, first, 104, 0, 1);
            Relate(menu, second, 104, 0, 2);
            // The repeater names its rows ctl00, ctl01 and so on, so ctl01 is the second item. Its
            // sequence 0 should move it ahead of the first.
            string body = Post("/Admin/menu_items.aspx?website-id=" + website + "&menu-id=" + menu,
                "SettingRepeater$ctl01$title", "Renamed", "SettingRepeater$ctl01$cssclass", "hot", "SettingRepeater$ctl01$new_sequence", "0", "SettingRepeater$ctl01$update", "Update");
            // The CSS class is stored in Byline, while the URL keeps its old value.
            Assert.Equal(new[] { "Renamed", "hot", "/second" }, Row("SELECT Title, Byline, URL FROM stories WHERE ID = @id", "@id", second));
            Assert.Equal("First", Value("SELECT Title FROM stories WHERE ID = @id", "@id", first));
            // In the returned page the renamed item now comes before the untouched one.
            Assert.True(body.IndexOf("value=\"Renamed\"") < body.IndexOf("value=\"First\""), "the renamed item comes first now");
        }

        [Fact]
        public void ListingPage_shows_the_related_types_and_saves_a_pages_listing_fields()
        {
            SignIn();
            int n = Unique(), website = Website();
            // A listing page is category 300. The friendly URL is stored in Filename and the
            // layout in City, while PhotoCaption and StringData10 hold further listing settings.
            int page = Add(300, "lp-" + n, "Filename, PhotoCaption, StringData10, City, intData2", "old-url", "Articles", "Publish_Date_Desc", "Article", website);
            // Related content types (138) under sub-type 13 and menu items (104) under sub-type 18
            // are both listed by name, each followed by "<br />".
            Relate(page, Add(138, "type-" + n), 138, 13);
            Relate(page, Add(104, "menu-item-" + n), 104, 18);
            string path = "/Admin/listing_page/default.aspx?website-id=" + website, html = site.GetText(path);
            Assert.Contains("type-" + n + "<br />", html);
            Assert.Contains("menu-item-" + n + "<br />", html);
            // ctl00 is the only repeater row, since this website has just the one listing page.
            string body = Body(PostBack(path, html, "LPRepeater$ctl00$friendlyurl", "new-url", "LPRepeater$ctl00$listinglayout", "Video", "LPRepeater$ctl00$update", "Update"));
            // Only the friendly URL and layout change; the two fields not posted keep their seeded
            // values.
            Assert.Equal(new[] { "new-url", "Articles", "Publish_Date_Desc", "Video" }, Row("SELECT Filename, PhotoCaption, StringData10, City FROM stories WHERE ID = @id", "@id", page));
            Assert.Contains("value=\"new-url\"", body);
        }

        [Theory]
        [InlineData("listing_page_related", 300)]
        [InlineData("article_content_types", 138)]
        [InlineData("article_sub_content_types", 140)]
        public void Type_pages_list_the_websites_items_of_their_category(string page, int category)
        {
            // Each page is asked for one website, so an item of the same category on another
            // website must stay off the list.
            SignIn();
            int website = Website(), item = Add(category, page + "-" + Unique(), "intData2", website), elsewhere = Add(category, "elsewhere", "intData2", Website());
            string body = site.GetText("/Admin/" + page + "/default.aspx?website-id=" + website);
            Assert.Contains("WebsiteID: " + website, body);
            // A listed row starts with the item's id and then its LinkLine.
            Assert.Contains("<td>" + item + "</td><td>" + page + "-", body);
            Assert.DoesNotContain("<td>" + elsewhere + "</td>", body);
        }

        [Fact]
        public void VideoSearch_lists_the_article_content_types_of_the_website()
        {
            SignIn();
            // Category 138 holds article content types; the one on another website must not
            // appear.
            int website = Website(), type = Add(138, "vs-type-" + Unique(), "intData2", website), elsewhere = Add(138, "elsewhere", "intData2", Website());
            string body = site.GetText("/Admin/video_search.aspx?website-id=" + website);
            // Each type is shown as its id followed by its name.
            Assert.Contains("<div>" + type + " vs-type-", body);
            Assert.DoesNotContain("<div>" + elsewhere + " ", body);
        }

        [Fact]
        public void SubContentDisplayName_saves_a_types_title_and_headline()
        {
            SignIn();
            // Category 140 holds sub content types; the website's single type is row ctl00 of the
            // repeater.
            int website = Website(), type = Add(140, "sub-type-" + Unique(), "intData2", website);
            string body = Post("/Admin/article_sub_content_display_name.aspx?website-id=" + website,
                "LPRepeater$ctl00$title", "Bass Title", "LPRepeater$ctl00$headline", "Bass Headline", "LPRepeater$ctl00$update", "Update");
            // Title and Headline are both saved on the type's stories row.
            Assert.Equal(new[] { "Bass Title", "Bass Headline" }, Row("SELECT Title, Headline FROM stories WHERE ID = @id", "@id", type));
            Assert.Contains("value=\"Bass Headline\"", body);
        }

        [Fact]
        public void AutoLinkMatches_lists_the_links_and_finds_the_articles_holding_a_phrase()
        {
            SignIn();
            string phrase = "perchjig" + Unique(), siteName;
            int website = Website(out siteName);
            // The auto-link row is category 144, with the phrase as its Headline and the URL it
            // links to.
            Add(144, "link-" + phrase, "Headline, URL", phrase, "http://127.0.0.1/jig");
            // The article (302) holds the phrase in its Story text.
            int article = Add(302, "article-" + phrase, "Story, intData2", "Try the " + phrase + " at dawn", website);
            string page = site.GetText("/Admin/auto-link-matches.aspx");
            // Every link's phrase on the list links back to this page with the phrase as a query
            // value.
            Assert.Contains("auto-link-matches.aspx?phrase=" + phrase + "\">" + phrase + "</a>", page);
            // Find in articles answers with a redirect. The fixture's client doesn't follow it, so
            // the Location can be checked before fetching it.
            var found = PostBack("/Admin/auto-link-matches.aspx", page, "Phrase", phrase, "FindInArticles", "Find in articles");
            Assert.Equal("/Admin/auto-link-matches.aspx?phrase=" + phrase, found.Headers.Location.OriginalString);
            string body = site.GetText(found.Headers.Location.OriginalString);
            Assert.Contains("1 articles found", body);
            // A found article's row shows its id, an empty cell, then its website's headline.
            Assert.Contains("<td>" + article + "</td><td></td><td>" + siteName + "</td>", body);
        }

        [Fact]
        public void Redirects_creates_a_redirect_finds_it_and_refuses_it_twice()
        {
            int website = Website(), n = Unique();
            // These fields make a complete manual redirect; the same array is posted twice below.
            var fields = new object[] { "oldurl", "/old/bass-" + n, "newtemplate", "editorial", "newcompassid", "77", "friendlyurl", "bass", "newurl", "/editorial/bass/77",
                "websiteid", website, "redirect_type", "manual", "redirect_source", "test", "submit", "Create redirect" };
            Assert.Contains("Redirect Created Successfully.", Post("/Admin/redirects.aspx", fields));
            var row = Row("SELECT id, active, newtemplate, newcompassid, newurl, websiteid FROM redirects_new WHERE oldurl = @o", "@o", "/old/bass-" + n);
            // The id is skipped; the new redirect must be active (1) and keep every posted target
            // value.
            Assert.Equal(new[] { "1", "editorial", "77", "/editorial/bass/77", website.ToString() }, row.Skip(1));
            // Searching for part of the old URL must find the new redirect.
            string found = Post("/Admin/redirects.aspx", "searchRedirectString", "bass-" + n, "SearchSubmit", "Search");
            // The search result links to the edit page by the redirect's id.
            Assert.Contains("redirectEdit.aspx?id=" + row[0] + "\">", found);
            Assert.Contains("/editorial/bass/77", found);
            // A second create for the same old URL is refused, and the message names the existing
            // target.
            Assert.Contains("Redirect already exists.<br/>Redirects to \"/editorial/bass/77\"", Post("/Admin/redirects.aspx", fields));
            // The refusal writes no duplicate row.
            Assert.Equal("1", Value("SELECT COUNT(*) FROM redirects_new WHERE oldurl = @o", "@o", "/old/bass-" + n));
        }

        /// <summary>A redirect of website, its category an infotype of its own.</summary>
        int Redirect(int website)
        {
            int type = Unique();
            // The infotype row gives the redirect a category the edit page can list.
            site.Sql("INSERT INTO infotypes (pageData, Type) VALUES (@p, @t)", "@p", type, "@t", "Type " + type);
            // Inserts an active redirect of the website to '/show/x/5' and answers its identity.
            return Id(site.Sql("INSERT INTO redirects_new (active, oldurl, newtemplate, newcompassid, newcompasscategory, newurl, websiteid, redirect_type, redirect_source) " +
                "VALUES (1, @o, 'show', 5, @t, '/show/x/5', @w, 'manual', 'test'); SELECT SCOPE_IDENTITY()", "@o", "/old/show-" + type, "@t", type, "@w", website));
        }

        [Fact]
        public void RedirectEdit_shows_a_redirect_and_saves_its_changes()
        {
            int website = Website(), id = Redirect(website);
            string path = "/Admin/redirectEdit.aspx?id=" + id, page = site.GetText(path);
            // The edit page shows the current target URL in its input.
            Assert.Contains("value=\"/show/x/5\"", page);
            Assert.Contains("Redirect has been updated.", Body(PostBack(path, page, "newurl", "/show/y/6", "newcompassid", "6", "submit", "Update redirect")));
            // Only the posted fields change; the template and website keep their seeded values.
            Assert.Equal(new[] { "show", "6", "/show/y/6", website.ToString() }, Row("SELECT newtemplate, newcompassid, newurl, websiteid FROM redirects_new WHERE id = @id", "@id", id));
        }

        [Fact]
        public void RedirectEdit_shows_a_redirect_whose_category_and_website_are_not_listed()
        {
            // The category is a fresh number with no infotype row, and the website id is 0, so
            // neither appears in the page's lists; the page must still show the redirect.
            int id = Id(site.Sql("INSERT INTO redirects_new (active, oldurl, newtemplate, newcompassid, newcompasscategory, newurl, websiteid, redirect_type, redirect_source) " +
                "VALUES (1, '/old/unlisted', 'show', 5, @t, '/show/z/5', 0, 'manual', 'test'); SELECT SCOPE_IDENTITY()", "@t", Unique()));
            Assert.Contains("value=\"/show/z/5\"", site.GetText("/Admin/redirectEdit.aspx?id=" + id));
        }

        /// <summary>An item of its own type (an infotype, with the info row titling its Headline) and two history rows, the headline
        /// Before and After; answers the item, the type and the ids of the two rows.</summary>
        int[] History(int website, int user)
        {
            // The item's category is the new type number itself, so the history pages name it by
            // that type.
            int type = Unique(), item = Add(type, "hist-" + type, "Headline, intData2", "After", website);
            // The info row is stored under type + 1 and titles the Headline field "Display
            // Headline <span>*</span>"; the compare test expects that title with the span markup
            // gone.
            site.Sql("INSERT INTO infotypes (pageData, Type) VALUES (@p, @t); INSERT INTO info (Type, Grouping, Title, Application_Field_Name, EditType) " +
                "VALUES (@p + 1, 1, 'Display Headline <span>*</span>', 'Headline', 'text')", "@p", type, "@t", "Type " + type);
            // Each history row copies the item's key fields with its own action, revision and
            // headline, and answers its id.
            int Change(string action, double revision, string headline) => Id(site.Sql("INSERT INTO compass_transaction_history (userid, action, revision, transdate, " +
                "compassID, Category, LinkLine, Headline, intData2) VALUES (@u, @a, @r, GETDATE(), @i, @t, @l, @h, @w); SELECT SCOPE_IDENTITY()",
                "@u", user, "@a", action, "@r", revision, "@i", item, "@t", type, "@l", "hist-" + type, "@h", headline, "@w", website));
            // The array order is item, type, Before row, After row; the revisions are 1.001 and
            // 1.002.
            return new[] { item, type, Change("update_to", 1.001, "Before"), Change("update_from", 1.002, "After") };
        }

        [Fact]
        public void HistoryReport_lists_an_items_changes_with_editor_website_and_type()
        {
            string siteName;
            var h = History(Website(out siteName), SignIn());
            // The report is asked for by the item's id.
            string body = site.GetText("/Admin/HistoryReport.aspx?compassid=" + h[0]);
            // The heading is the item's LinkLine followed by its id in parentheses.
            Assert.Contains("<h1>hist-" + h[1] + "(" + h[0] + ")</h1>", body);
            // A history row shows its action, revision, the editor's name from the users row, the
            // website's headline and the type's name.
            Assert.Contains("<td>update_to</td><td>1.001</td><td>Ed Itor</td><td>" + siteName + "</td><td>Type " + h[1] + "</td>", body);
            // A compare link starts from the first row's id; the query's ampersands appear
            // HTML-encoded.
            Assert.Contains("HistoryReportCompare.aspx?action=compare&amp;compassid=" + h[0] + "&amp;fromID=" + h[2], body);
        }

        [Fact]
        public void HistoryReportCompare_shows_the_fields_that_changed_between_two_revisions()
        {
            var h = History(Website(), SignIn());
            // fromID is the Before row, so the compare runs from revision 1.001 to 1.002.
            string body = site.GetText("/Admin/HistoryReportCompare.aspx?action=compare&compassid=" + h[0] + "&fromID=" + h[2]);
            Assert.Contains("Compass Item: hist-" + h[1] + "(" + h[0] + ")", body);
            // Only the Headline changed between the two rows, and its title appears without the
            // span markup.
            Assert.Contains("<td>Display Headline</td><td>Before</td><td>After</td>", body);
            Assert.Contains("<td>Revision</td><td>1.001</td><td>1.002</td>", body);
        }

        [Fact]
        public void PhotoPackListing_creates_a_pack_with_its_folder_and_opens_it_and_HistoryReport_lists_it()
        {
            string siteName;
            int user = SignIn(), website = Website(out siteName);
            // The page takes the editor's id from the query.
            string name = "Spring Pack " + Unique(), path = "/Admin/PhotoPackListing.aspx?compass-user-id=" + user;
            // Next creates the pack and answers with a redirect to its detail page.
            var response = PostBack(path, site.GetText(path), "photoPackName", name, "keywords", "bass spring", "websiteSelect", website, "Next", "Next");
            // A photo pack is a category 134 row whose LinkLine is the pack name; Value fails
            // unless exactly one row matches.
            var row = Row("SELECT ID, Filename, Byline, Owner FROM stories WHERE Category = 134 AND LinkLine = @n AND Keywords = 'bass spring' AND intData2 = @w", "@n", name, "@w", website);
            // The detail URL carries the pack's new id, the editor and the website.
            Assert.Equal("/Admin/photopackdetail.aspx?gallery-id=" + row[0] + "&compass-user-id=" + user + "&websiteID=" + website, response.Headers.Location.OriginalString);
            // Byline is Filename, an underscore and the id, e.g. "spring_42" for id 42.
            Assert.Equal(row[1] + "_" + row[0], row[2]);
            // The pack's folder is named after its Byline, inside the website's Address1 folder.
            Assert.True(Directory.Exists(PhotoPacks + row[2]), "the pack's folder");
            Assert.Equal(user.ToString(), row[3]);
            // Creating a pack writes an 'add' row to the transaction history.
            Assert.Equal("add", Value("SELECT action FROM compass_transaction_history WHERE compassID = @i AND userid = @u", "@i", row[0], "@u", user));
            // The Compass item types of db/website.sql: the pack is a Gallery (134).
            string history = site.GetText("/Admin/HistoryReport.aspx?compassid=" + row[0]);
            // The date column may hold any text; the type column shows "Gallery" and the last
            // column the pack name.
            Assert.Matches("<td>add</td><td>[^<]*</td><td>Ed Itor</td><td>" + siteName + "</td><td>Gallery</td><td>" + name + "</td>", history);
        }

        [Fact]
        public void PhotoPackListing_pages_over_every_pack_and_searches_from_the_first_page()
        {
            SignIn();
            int website = Website(), n = Unique();
            foreach (string name in new[] { "Pack A" + n, "Pack B" + n })
                Add(134, name, "Headline, Keywords, intData2, intData4", name, "kw" + n, website, 1);
            // With one pack per page the listing must offer a link to page 2.
            Assert.Contains("take=1&amp;page=2\"", site.GetText("/Admin/PhotoPackListing.aspx?take=1"));
            // A search posted while on page 2 still shows Pack A, which sorts onto the first page
            // of the results.
            Assert.Contains("Pack A" + n + "</a>", Post("/Admin/PhotoPackListing.aspx?take=1&page=2", "search_keywords", "kw" + n, "search_submit", "Search"));
        }

        [Fact]
        public void PhotoPackDetail_shows_a_pack_and_saves_its_name_and_keywords()
        {
            int user = SignIn(), website = Website();
            string name = "Pack " + Unique();
            // Byline is the pack's folder name, which a rename must leave alone.
            int pack = Add(134, name, "Headline, Keywords, intData2, intData4, Owner, Byline", name, "bass", website, 1, user, "pack-folder");
            string path = "/Admin/photopackdetail.aspx?gallery-id=" + pack + "&compass-user-id=" + user + "&websiteID=" + website, page = site.GetText(path);
            Assert.Contains("<h1>" + name + "</h1>", page);
            // The name is posted through the field whose name ends in input_photoPackName.
            string body = Body(PostBack(path, page, "input_photoPackName", name + " Summer", "keywords", "bass summer", "EditPhotoPackSave", "Save"));
            Assert.Contains("<h1>" + name + " Summer</h1>", body);
            // Renaming updates LinkLine and Headline together, and the keywords change, while
            // Byline stays the same.
            Assert.Equal(new[] { name + " Summer", name + " Summer", "bass summer", "pack-folder" }, Row("SELECT LinkLine, Headline, Keywords, Byline FROM stories WHERE ID = @id", "@id", pack));
            // Saving writes an 'update' row to the transaction history.
            Assert.Equal("update", Value("SELECT action FROM compass_transaction_history WHERE compassID = @i", "@i", pack));
        }

        [Fact]
        public void ScheduleEpisodeEdit_saves_an_episode_and_links_the_shows_episodes_to_the_show()
        {
            // The show (306) carries "SHOW n" in StringData14, and the episodes below are titled
            // "Show n".
            int website = Website(), n = Unique(), show = Add(306, "show-" + n, "StringData14, intData2", "SHOW " + n, website);
            // Two episodes of the show on consecutive days; only the first is edited, but both
            // must end up tied to the show.
            foreach (var (id, day) in new[] { ("ep" + n, "2024-03-04"), ("ep" + n + "b", "2024-03-05") })
                site.Sql("INSERT INTO Schedule (sch_ID, websiteID, sch_Channel, sch_Date, sch_StartTime, sch_ShowTitle, sch_EpisodeTitle, sch_Duration, sch_IsFirstAiring) " +
                    "VALUES (@id, @w, 'C1', @d, '20:30', @s, 'Old Title', '1:00', 'Repeat')", "@id", id, "@w", website, "@d", day, "@s", "Show " + n);
            string path = "/Admin/ScheduleEpisodeEdit.aspx?action=editepisode&episodeID=ep" + n + "&isTemp=0&websiteID=" + website, page = site.GetText(path);
            // The edit page shows the stored date in month/day/year form.
            Assert.Contains("value=\"03/04/2024\"", page);
            // The page finds the episode the same way when isTemp is absent.
            Assert.Contains("value=\"03/04/2024\"", site.GetText(path.Replace("&isTemp=0", "")));
            // The new duration is 1:45, the episode is linked to the show, and the new-episode box
            // is checked.
            string body = Body(PostBack(path, page, "sch_episodetitle", "New Title", "sch_duration", "1:45", "sch_showselect", show, "sch_isnew", "on", "submitEditEpisode", "Save"));
            Assert.Contains("Episode Updated.", body);
            // The end time is the start plus the duration: 20:30 + 1:45 = 22:15. The checked box
            // stores "Premiere", the date is unchanged, and the day-of-week and timezone are
            // written as text.
            Assert.Equal(new[] { "New Title", "2024-03-04", "MON", "Premiere", show.ToString(), "22:15", "EST" },
                Row("SELECT sch_EpisodeTitle, sch_Date, sch_DayOfWeek, sch_IsFirstAiring, sch_ShowKey, sch_EndTime, sch_Timezone FROM Schedule WHERE sch_ID = @id", "@id", "ep" + n));
            // Saving one episode also sets the show key on the show's other episode.
            Assert.Equal(show.ToString(), Value("SELECT sch_ShowKey FROM Schedule WHERE sch_ID = @id", "@id", "ep" + n + "b"));
        }

        [Fact]
        public void ShowCreation_creates_a_show_with_its_listing_page_host_menus_and_relations()
        {
            SignIn();
            // Genres are 112, sub-genres 114 (tied to the website), and the watch item is a 104
            // menu item.
            int n = Unique(), website = Website(), genre = Add(112, "genre-" + n), sub = Add(114, "sub-" + n, "intData2", website), watch = Add(104, "watch-" + n);
            string path = "/Admin/Show_Creation.aspx";
            // Posting __EVENTTARGET as the dropdown acts like its automatic postback, so the page
            // comes back listing the website's sub-genres.
            string page = Body(PostBack(path, site.GetText(path), "__EVENTTARGET", "ddlSelectWebsite", "ddlSelectWebsite", website));
            Assert.Contains(">sub-" + n + "</option>", page);
            string body = Body(PostBack(path, page, "txtShowName", "Bass Masters " + n, "txtHostName", "Jane Doe", "txtWatchID", watch,
                "ddlSelectGenre", genre, "ddlSelectSubGenre", sub, "createBtn", "Create show"));
            // The reply confirms the run and reports the new show's and host's ids, which are
            // parsed below.
            Assert.Contains("Process completed.", body);
            int show = int.Parse(Regex.Match(body, "Show ID: (\\d+)").Groups[1].Value), host = int.Parse(Regex.Match(body, "Host ID: (\\d+)").Groups[1].Value);
            // The show is a 306 row titled with the posted name on the chosen website.
            Assert.Equal(new[] { "306", "Bass Masters " + n, website.ToString() }, Row("SELECT Category, Title, intData2 FROM stories WHERE ID = @id", "@id", show));
            // Each relation is turned into "ContentType/SubContentType/RelatedID" text for
            // comparison.
            var related = site.Sql("SELECT ContentType, SubContentType, RelatedID FROM RelatedContent WHERE ContentID = @id", "@id", show).Rows.Cast<DataRow>()
                .Select(r => string.Join("/", r.ItemArray)).ToList();
            // Subset tolerates further relations; these four (genre, sub-genre, watch item, host)
            // must be there.
            Assert.Subset(new HashSet<string>(related), new HashSet<string> { "112/0/" + genre, "114/1/" + sub, "104/14/" + watch, "312/3/" + host });
            // The show's listing page (300) gets a slug of its title: "Bass Masters 123" becomes
            // "bass-masters-123".
            Assert.Equal("bass-masters-" + n, Value("SELECT Filename FROM stories WHERE Category = 300 AND Title = @t", "@t", "Bass Masters " + n));
        }

        [Fact]
        public void WatchListingCreation_creates_the_watch_pages_menus_and_a_page_a_sub_genre()
        {
            SignIn();
            string siteName;
            // The sub-genre's headline "Bass n" becomes the slug of its own listing page.
            int website = Website(out siteName), n = Unique(), sub = Add(114, "sub-" + n, "Headline, intData2", "Bass " + n, website);
            Assert.Contains("DONE", Post("/Admin/watch_listing_creation.aspx", "selectWebsite", website, "createBtn", "Create watch listing"));
            // The watch-all listing page is named after the website's headline, with the Filename
            // 'watchall'.
            string all = Value("SELECT ID FROM stories WHERE Category = 300 AND intData2 = @w AND Filename = 'watchall' AND LinkLine = @l", "@w", website, "@l", siteName + " - Watch All");
            // The submenu item points at the watch-all page as "/watchall/" plus that page's id.
            Assert.Equal("/watchall/" + all, Value("SELECT URL FROM stories WHERE Category = 104 AND LinkLine = @l", "@l", siteName + " - Submenu - Watch All"));
            string page = Value("SELECT ID FROM stories WHERE Category = 300 AND intData2 = @w AND Filename = @f", "@w", website, "@f", "bass-" + n);
            // The sub-genre is related to its new page as content type 300, sub-type 2, exactly
            // once.
            Assert.Equal("1", Value("SELECT COUNT(*) FROM RelatedContent WHERE ContentID = @s AND RelatedID = @p AND ContentType = 300 AND SubContentType = 2", "@s", sub, "@p", page));
        }

        [Fact]
        public void WatchListingCreation_refuses_a_post_of_whoever_has_not_signed_in()
        {
            SignIn();
            int website = Website();
            // The hidden fields, view state among them, come from a signed-in GET, so only the
            // missing session differs in the post below.
            var form = Regex.Matches(site.GetText("/Admin/watch_listing_creation.aspx"), "<input type=\"hidden\" name=\"([^\"]*)\" id=\"[^\"]*\" value=\"([^\"]*)\"")
                .Cast<Match>().ToDictionary(m => m.Groups[1].Value, m => WebUtility.HtmlDecode(m.Groups[2].Value));
            form["selectWebsite"] = website.ToString();
            form["createBtn"] = "Create watch listing";
            using (var client = Client())
                Assert.Equal("/Admin/", client.PostAsync("/Admin/watch_listing_creation.aspx", new FormUrlEncodedContent(form)).Result.Headers.Location?.OriginalString);
            // The refused post created no listing pages for the website.
            Assert.Equal("0", Value("SELECT COUNT(*) FROM stories WHERE Category = 300 AND intData2 = @w", "@w", website));
        }

        /// <summary>A video of website with a headline and teaser; answers its id.</summary>
        int Video(int website, string headline, string keywords = null) =>
            Add(202, "video-" + Unique(), "Headline, LargeSubhead1, StringData2, Keywords, PhotoUrl1, intData2", headline, "Teaser of " + headline, "Meta", keywords, "/t.jpg", website);

        [Fact]
        public void VideoListing_finds_the_videos_holding_every_keyword()
        {
            // A rare word makes the search match only this test's videos.
            string word = "zq" + Unique();
            // Only this video holds both the word and "walleye"; the other holds just the word.
            int video = Video(Website(), "Walleye " + word, "walleye " + word + " jig");
            Video(Website(), "Perch " + word, "perch " + word);
            // The keywords are given in another order than they are stored, so each word is
            // matched on its own.
            string body = Post("/Admin/video_listing.aspx", "keywords", word + " walleye", "submit", "Search");
            Assert.Contains("of 1 videos", body);
            Assert.Contains("<a href = 'video-detail.aspx?video-id=" + video + "'>", body);
            // The result shows the video's teaser, which the Video helper stores as "Teaser of "
            // plus the headline.
            Assert.Contains("<p>Teaser of Walleye " + word + "</p>", body);
        }

        [Fact]
        public void VideoListing_shows_the_requested_page_of_a_search_and_its_last_page()
        {
            string word = "zp" + Unique();
            int website = Website();
            // 13 videos at 2 a page make ceil(13 / 2) = 7 pages.
            for (int i = 0; i < 13; i++) Video(website, "Pike " + word + " " + i, "pike " + word);
            // Page 4 of 2 per page holds videos 7 and 8 of the 13.
            string body = Post("/Admin/video_listing.aspx?take=2&page=4", "keywords", word, "submit", "Search");
            Assert.Contains("of 13 videos", body);
            Assert.Equal(2, Regex.Matches(body, "<div class='grid-item'").Count);
            // The pager links to the last page, 7.
            Assert.Contains("page=7\">7</a>", body);
        }

        [Fact]
        public void VideoDetail_shows_the_video_with_its_show_articles_and_genres()
        {
            int website = Website(), video = Video(website, "Detail " + Unique()), genre = Add(112, "genre"), article = Add(302, "article"), show = Add(306, "show", "Title", "Bass Show");
            // The genre hangs off the video under sub-type 2; the article and the show point at
            // the video under sub-types 8 and 10.
            Relate(video, genre, 112, 2);
            Relate(article, video, 202, 8);
            Relate(show, video, 202, 10);
            string body = site.GetText("/Admin/video-detail.aspx?video-id=" + video);
            Assert.Contains("<h1>Detail ", body);
            Assert.Contains("<h2>Articles</h2><div>" + article + " ", body);
            Assert.Contains("<h2>Genres</h2><div>" + genre + " ", body);
            // Each section lists the related item's id and name; the show is shown by its Title.
            Assert.Contains("<h2>Shows</h2><div>" + show + " Bass Show</div>", body);
        }

        [Fact]
        public void VideoEditThumbnail_shows_the_video_in_the_player()
        {
            string headline = "Thumbs " + Unique();
            // The page name is used as the site spells it.
            string body = site.GetText("/Admin/video_edit_thumnail.aspx?video-id=" + Video(Website(), headline));
            // The page shows the video's headline and embeds the player panel.
            Assert.Contains("<h1>" + headline + "</h1>", body);
            Assert.Contains("VideoPlayerJSControl_VideoPlayerJSPanel", body);
        }

        [Fact]
        public void VideoThumbnail_locks_the_video_then_saves_the_captured_image_as_its_thumbnails()
        {
            int user = SignIn(), website = Website(), video = Video(website, "Capture " + Unique());
            // Merely opening the page locks the video to the editor.
            string path = "/Admin/VideoThumbnail.aspx?video-id=" + video + "&website-id=" + website + "&compass-user-id=" + user, page = site.GetText(path);
            Assert.Equal("1", Value("SELECT Locked FROM stories WHERE ID = @id", "@id", video));
            // LockedBy holds the user's sign-in name from users.userid, not the numeric id.
            Assert.Equal(Value("SELECT userid FROM users WHERE ID = @id", "@id", user), Value("SELECT LockedBy FROM stories WHERE ID = @id", "@id", video));
            // The captured image travels as a data URL in the videoThumbnail field.
            var response = PostBack(path, page, "videoThumbnail", Png, "SaveonClick", "Save");
            // After saving, the editor is sent back to the content manager's list of videos.
            Assert.Equal("/Admin/content_manager.asp?process_type=202", response.Headers.Location?.OriginalString);
            var row = Row("SELECT Locked, PhotoUrl, PhotoUrl1 FROM stories WHERE ID = @id", "@id", video);
            // Thumbnails go under the current year and month, named from the website and video ids
            // followed by "r_".
            string folder = "/images/thumbnails/video-thumbnails/" + DateTime.Now.ToString("yyyy/MM") + "/" + website + "_" + video + "r_";
            // Saving releases the lock.
            Assert.Equal("0", row[0]);
            // PhotoUrl gets the 1200x800 hero image and PhotoUrl1 the 420x280 thumbnail, sharing
            // the folder prefix.
            Assert.StartsWith(folder, row[1]);
            Assert.EndsWith("_hero_1200x800.jpg", row[1]);
            Assert.EndsWith("_thumb_420x280.jpg", row[2]);
            // The file lies under /tmp/syrovia/thumbnails at the URL's path after
            // "/images/thumbnails/".
            Assert.True(File.Exists("/tmp/syrovia/thumbnails/" + row[2].Substring("/images/thumbnails/".Length)), "the saved thumbnail");
            // Saving writes an 'update' history row for the editor.
            Assert.Equal("update", Value("SELECT action FROM compass_transaction_history WHERE compassID = @i AND userid = @u", "@i", video, "@u", user));
        }

        [Fact]
        public void RelateContentTypes_imports_the_wordpress_photos_of_the_posts_of_imported_articles()
        {
            SignIn();
            using (var my = new MySqlConnection("Server=127.0.0.1;Port=3306;Database=syrovia;User ID=syrovia;Password=syrovia;"))
            {
                my.Open();
                // Runs a MySQL statement with its arguments bound as @p0, @p1 and so on, and
                // answers LAST_INSERT_ID() so each insert returns its new row id.
                long My(string sql, params object[] args)
                {
                    using (var cmd = new MySqlCommand(sql + "; SELECT LAST_INSERT_ID()", my))
                    {
                        for (int i = 0; i < args.Length; i++) cmd.Parameters.AddWithValue("@p" + i, args[i]);
                        return Convert.ToInt64(cmd.ExecuteScalar());
                    }
                }
                // A published post, whose attachment below is the photo to import.
                long post = My("INSERT INTO wp_posts (post_title, post_status, post_type) VALUES (@p0, 'publish', 'post')", "Post " + Unique());
                // The attachment is a child of the post, with a caption and a guid that holds the
                // image's URL.
                long image = My("INSERT INTO wp_posts (post_parent, post_title, post_excerpt, post_status, post_type, post_date, guid) VALUES (@p0, 'img', 'A caption', " +
                    "'inherit', 'attachment', '2024-01-01', 'http://www.magazine-site.example/files/2024/bass.jpg')", post);
                try
                {
                    // The article points at the post through orig_id; intData2 holds the value the
                    // photo is expected to carry too.
                    int article = Add(302, "wp-article", "intData2, orig_id", 325957, post);
                    // The page reports when it started and finished.
                    Assert.Matches("started: .* done at: ", site.GetText("/Admin/relate_contenttypes.aspx"));
                    // The imported photo is a category 200 row whose orig_id is the attachment's
                    // id.
                    var photo = Row("SELECT ID, PhotoUrl FROM stories WHERE Category = 200 AND intData2 = 325957 AND orig_id = @o", "@o", image);
                    // The photo's URL keeps the year and file name from the guid under another
                    // host, protocol-relative.
                    Assert.Equal("//files.media-network.example/magazine/uploads/2024/bass.jpg", photo[1]);
                    // The article is related to its photo as content type 200, sub-type 2, exactly
                    // once.
                    Assert.Equal("1", Value("SELECT COUNT(*) FROM RelatedContent WHERE ContentID = @a AND RelatedID = @p AND ContentType = 200 AND SubContentType = 2", "@a", article, "@p", photo[0]));
                }
                finally { My("DELETE FROM wp_posts WHERE ID IN (@p0, @p1)", post, image); }
            }
        }

        [Fact]
        public void CompassTableBuilder_writes_the_class_procedures_and_table_of_its_input_file()
        {
            // On a non-Windows host the string starting with "C:" isn't rooted, so Path.Combine
            // keeps it inside HostFolder, where the page's path lands.
            string folder = Path.Combine(site.HostFolder, "C:/Users/devuser/Source/Repos/EvleTra/EvleTra/EvleTra/generator/compass_table_builder/compass_config_files");
            Directory.CreateDirectory(folder);
            // The first line names the table, then two more values; each further line is a
            // column's name, type and length.
            File.WriteAllText(Path.Combine(folder, "input.txt"), "Catch_Log,SyroVia,50\nid,int,0\nangler,string,100\nweight,float,0\n");
            try
            {
                string body = site.GetText("/Admin/CompassTableBuilder.aspx");
                // The class is named after the table in lower case, and the page shows it with
                // <BR> line breaks and &nbsp; indents.
                Assert.Contains("public class catch_log <BR>{<BR>&nbsp;&nbsp;&nbsp;public int id {get;set;}<BR>&nbsp;&nbsp;&nbsp;public string angler {get;set;}", body);
                // The modify procedure's name is "wsp_modify_" plus the lowercased table name.
                Assert.Contains("cm.CommandText = \"wsp_modify_catch_log\";", body);
                // A string of length 100 becomes VARCHAR(100) and a float becomes FLOAT; the last
                // column has no trailing comma.
                Assert.Contains("&nbsp;&nbsp;&nbsp;[angler] VARCHAR(100) NOT NULL,<BR>&nbsp;&nbsp;&nbsp;[weight] FLOAT NOT NULL<BR>", body);
            }
            finally { Directory.Delete(Path.Combine(site.HostFolder, "C:"), true); }
        }

        [Fact]
        public void CompassInfoEntryBuilder_writes_the_info_rows_and_entity_of_its_input_file()
        {
            // The builder reads its input from _Generator/Compass_Info_Entry_Builder under the web
            // folder.
            string web = Path.Combine(Site.Root, "src/SyroVia"), input = Path.Combine(web, "_Generator/Compass_Info_Entry_Builder"), type = "CompassTestReport" + Unique();
            Directory.CreateDirectory(input);
            // The first line gives the entity name, its type and the number 9001; each further
            // line describes one field, with its title and further settings.
            File.WriteAllText(Path.Combine(input, "input.txt"), type + ",string,9001,0,text\nHeadline,string,200,50,text,Report Headline\nLake,string,100,50,text,Lake name,,City,req\n");
            try
            {
                string body = site.GetText("/Admin/Compass_Info_Entry_Builder.aspx");
                Assert.DoesNotContain("Exception", body);
                // The SQL output clears and refills the info rows under 9002, one more than the
                // given 9001.
                Assert.Contains("DELETE FROM Info WHERE type = 9002", body);
                Assert.Contains("Values (9002,5,'Lake name','City','City'", body);
                // The generated entity file keeps 9001 as its Category.
                Assert.Contains("public static int Category { get { return 9001; } }", File.ReadAllText(Path.Combine(web, "_Code/Elsavel.Data/Generated/" + type + ".cs")));
            }
            finally
            {
                // The input folder and the generated _Code tree are removed so later runs start
                // clean.
                Directory.Delete(input, true);
                if (Directory.Exists(Path.Combine(web, "_Code"))) Directory.Delete(Path.Combine(web, "_Code"), true);
            }
        }

        [Fact]
        public void GroupSettings_page_lists_the_settings_by_group()
        {
            SignIn();
            string group = "group-" + Unique();
            // One setting in a group of its own.
            site.Sql("INSERT INTO GroupSettings ([Group], [Key], [Value], [Description]) VALUES (@g, 'color', 'green', 'the color')", "@g", group);
            string body = site.GetText("/Admin/GroupSettings.aspx");
            // Settings are grouped under an h2 heading per group, with one row per setting.
            Assert.Contains("<h2>" + group + "</h2>", body);
            Assert.Contains("<td>" + group + "</td><td>color</td><td>green</td><td>the color</td>", body);
        }

        /// <summary>
        /// SendAsync is used so a JSON body can ride on any method, including DELETE.
        /// </summary>
        HttpResponseMessage Api(HttpMethod method, string path, string json) =>
            site.Http.SendAsync(new HttpRequestMessage(method, path) { Content = new StringContent(json, Encoding.UTF8, "application/json") }).Result;

        [Fact]
        public void GroupSettings_api_adds_renames_and_deletes_a_setting()
        {
            string group = "api-group-" + Unique(), setting = "{\"Key\":\"k1\",\"Value\":\"v1\",\"Group\":\"" + group + "\",\"Description\":\"d1\"}";
            // Adding answers the stored setting as JSON.
            Assert.Contains("\"Value\":\"v1\"", Body(Api(HttpMethod.Post, "/api/GroupSettings", setting)));
            // A second add with the same key is refused with a message, still under a success
            // status, since Body asserts one.
            Assert.Contains("Key already exists", Body(Api(HttpMethod.Post, "/api/GroupSettings", setting)));
            // OldKey names the setting to change; Key, Value and Description are its new values.
            Body(Api(HttpMethod.Put, "/api/GroupSettings", "{\"OldKey\":\"k1\",\"Key\":\"k2\",\"Value\":\"v2\",\"Group\":\"" + group + "\",\"Description\":\"d2\"}"));
            // The rename leaves one row in the group, now k2 with v2.
            Assert.Equal(new[] { "k2", "v2" }, Row("SELECT [Key], [Value] FROM GroupSettings WHERE [Group] = @g", "@g", group));
            // Deleting answers the number of rows removed.
            Assert.Equal("1", Body(Api(HttpMethod.Delete, "/api/GroupSettings", "{\"key\":\"k2\",\"group\":\"" + group + "\"}")));
            Assert.Equal("0", Value("SELECT COUNT(*) FROM GroupSettings WHERE [Group] = @g", "@g", group));
        }

        [Fact]
        public void Compass_pages_refuse_whoever_has_not_signed_in()
        {
            string user = "guarded" + Unique();
            // The stored password is 'right', so the post below fails.
            site.Sql("INSERT INTO users (firstname, lastname, userid, password) VALUES ('G', 'U', @u, 'right')", "@u", user);
            using (var client = Client())
            {
                var wrong = new FormUrlEncodedContent(new Dictionary<string, string> { ["userid"] = user, ["password"] = "wrong" });
                // A wrong password is refused with a message rather than a session.
                Assert.Contains("Sign-in refused.", client.PostAsync("/Admin/", wrong).Result.Content.ReadAsStringAsync().Result);
                // A made-up ASP session cookie that no sign-in issued must not count as a session.
                client.DefaultRequestHeaders.Add("Cookie", "ASPSESSIONIDFORGED=ABCDEFGHIJKLMNOPQRSTUVWX");
                foreach (string page in new[] { "listing_page/default.aspx", "listing_page_related/default.aspx", "article_content_types/default.aspx",
                    "article_sub_content_types/default.aspx", "article_sub_content_display_name.aspx", "auto-link-matches.aspx", "menu_items.aspx",
                    "relate_contenttypes.aspx", "Show_Creation.aspx", "watch_listing_creation.aspx", "video_search.aspx", "GroupSettings.aspx" })
                {
                    var response = client.GetAsync("/Admin/" + page).Result;
                    // Every listed page answers 302 to the sign-in page.
                    Assert.True(response.StatusCode == HttpStatusCode.Found && response.Headers.Location.OriginalString == "/Admin/", page + " answered " + response.StatusCode);
                }
            }
        }

        [Theory]
        [InlineData("/Admin/Show_Creation.aspx", "No website selected.", "createBtn", "Create show")]
        [InlineData("/Admin/Show_Creation.aspx", "Please enter a Show Name.", "ddlSelectWebsite", "1", "createBtn", "Create show")]
        [InlineData("/Admin/watch_listing_creation.aspx", "No website selected.", "createBtn", "Create watch listing")]
        [InlineData("/Admin/PhotoPackListing.aspx", "Please enter a Photo Pack Name.</label><br/><label style=\"color:red\">Please enter Photo Pack Keywords.</label><br/>" +
            "<label style=\"color:red\">Please select a Website.</label><br/><label style=\"color:red\">Please select your name from the dropdown.", "Next", "Next")]
        [InlineData("/Admin/video_listing.aspx", "0 results found", "keywords", "nosuchvideokeyword", "submit", "Search")]
        [InlineData("/Admin/redirectEdit.aspx?id=99999999", "Error with updating redirect.", "submit", "Update redirect")]
        public void Forms_answer_an_empty_or_unknown_value_with_their_message(string path, string message, params string[] fields)
        {
            // Each row posts a form with its required value missing or unknown and expects that
            // form's message in the reply.
            SignIn();
            Assert.Contains(message, Post(path, fields));
        }

        [Fact]
        public void PhotoPackDetail_refuses_an_empty_name()
        {
            // No SignIn here; the pack has Headline "Pack" and keyword "bass".
            int website = Website(), pack = Add(134, "pack", "Headline, Keywords, intData2", "Pack", "bass", website);
            // Posts an empty name with the Save button.
            string body = Post("/Admin/photopackdetail.aspx?gallery-id=" + pack + "&websiteID=" + website, "input_photoPackName", "", "EditPhotoPackSave", "Save");
            Assert.Contains("Please enter a Photo Pack Name.", body);
            // The refused save leaves the headline unchanged.
            Assert.Equal("Pack", Value("SELECT Headline FROM stories WHERE ID = @id", "@id", pack));
        }

        [Theory]
        [InlineData("/Admin/HistoryReport.aspx", "Parameter 'compassid' must be greater than 0.")]
        [InlineData("/Admin/HistoryReport.aspx?compassid=99999999", "No Transaction History Records Found for Compass ID = 99999999")]
        [InlineData("/Admin/HistoryReportCompare.aspx?action=compare", "Parameter 'compassid' must be greater than 0.")]
        [InlineData("/Admin/ScheduleEpisodeEdit.aspx?action=editepisode&episodeID=nosuchepisode&isTemp=0&websiteID=1", "Could not get episode.")]
        [InlineData("/Admin/video-detail.aspx", null)]
        [InlineData("/Admin/video_edit_thumnail.aspx", null)]
        [InlineData("/Admin/VideoThumbnail.aspx", null)]
        public void Pages_answer_a_missing_id_with_a_message_or_send_the_editor_home(string path, string message)
        {
            // A null message stands for a page that redirects to /default.aspx instead; site.Get
            // doesn't follow that redirect, so its Location can be read.
            if (message != null) Assert.Contains(message, site.GetText(path));
            else Assert.Equal("/default.aspx", site.Get(path).Headers.Location?.OriginalString);
        }
    }
}
