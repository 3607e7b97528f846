/*
 * Drives the site's admin, generator and affiliate pages over HTTP as an admin's browser would,
 * then checks what they did to the database and to disk. Tests seed rows through Add, Relate and
 * raw Sql on the shared Site fixture, and a counter keeps names and ids distinct so tests do not
 * collide with each other's rows. A Web Forms page is driven by GETting it, rebuilding its posted
 * fields with Fields and posting back with the chosen button added; uploads go as multipart forms.
 * Results are read back as text through Value and Related, and files the tools write land in a
 * per-test folder that Dispose removes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Newtonsoft.Json.Linq;
using Xunit;

namespace SyroVia.Tests
{
    /// <summary>The admin tools (Admin/, _Generator/, affiliates/) used as an admin uses them, then their error paths.</summary>
    [Collection("site")]
    public class AdminTests : IDisposable
    {
        /// <summary>
        /// The fixture shared by every test class in the "site" collection; xUnit injects it
        /// through the constructor and does not run tests of that collection in parallel with each
        /// other.
        /// </summary>
        readonly Site site;
        /// <summary>This test's own folder for the files the tools write (sitemaps, photo packs); deleted after it.</summary>
        readonly string temp = Path.Combine(Path.GetTempPath(), "syrovia-admintests-" + Guid.NewGuid().ToString("N")) + "/";
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets a fresh empty folder and
        /// Dispose deletes it recursively, with whatever the tools wrote, once the test ends.
        /// </summary>
        public AdminTests(Site site) { this.site = site; Directory.CreateDirectory(temp); }
        public void Dispose() => Directory.Delete(temp, true);

        /// <summary>
        /// Starts at a random point between 100000 and 899999, so reruns against the same database
        /// are unlikely to reuse linklines and ids made by an earlier run.
        /// </summary>
        static int unique = new Random().Next(100000, 900000);
        /// <summary>
        /// Interlocked.Increment returns the new value atomically, so two threads calling U never
        /// get the same number.
        /// </summary>
        static int U() => Interlocked.Increment(ref unique);

        /// <summary>A stories row of the category with the columns cols (comma list) set to values; answers its id.</summary>
        int Add(int category, string cols, params object[] values) => Convert.ToInt32(site.Sql("INSERT INTO stories (Category, " + cols + ") VALUES (@c"
            + string.Concat(values.Select((v, i) => ", @p" + i)) + "); SELECT SCOPE_IDENTITY()",
            new object[] { "@c", category }.Concat(values.SelectMany((v, i) => new[] { "@p" + i, v })).ToArray()).Rows[0][0]);

        /// <summary>The first value that sql selects, as text (null when it selects no row).</summary>
        string Value(string sql, params object[] args) { var t = site.Sql(sql, args); return t.Rows.Count == 0 ? null : t.Rows[0][0].ToString(); }

        /// <summary>
        /// Adds one relation row; sequence defaults to 0 for tests that do not care about order.
        /// </summary>
        void Relate(int content, int related, int type, int sub, int sequence = 0) =>
            site.Sql("INSERT INTO RelatedContent (ContentID, RelatedID, ContentType, SubContentType, Sequence) VALUES (@c, @r, @t, @s, @q)",
                "@c", content, "@r", related, "@t", type, "@s", sub, "@q", sequence);

        /// <summary>
        /// Answers "count/lowest sequence" of the matching relation rows, such as "1/1" for one row
        /// at sequence 1. With no rows MIN is null and IFNULL turns it into '', so an absent
        /// relation reads "0/".
        /// </summary>
        string Related(int content, int related, int type, int sub) => Value("SELECT COUNT(*) || '/' || IFNULL(MIN(Sequence), '') FROM RelatedContent WHERE ContentID = @c AND RelatedID = @r "
            + "AND ContentType = @t AND SubContentType = @s", "@c", content, "@r", related, "@t", type, "@s", sub);

        /// <summary>A published website (linkline site-N, headline Site N) of the type, its photo packs in this test's folder.</summary>
        int Website(string type, out string url, string group = "")
        {
            // The number makes both the linkline and the URL unique to this website.
            int n = U();
            url = "site-" + n + ".example";
            // Address1 is this test's folder and Address2 the base URL that photo pack links are
            // built from; the publish window from 2020 to 2099 keeps the website live for any test
            // date.
            return Add(100, "LinkLine, Headline, SubTitle, URL, Association, Address1, Address2, StartPublishDate, EndPublishDate",
                "site-" + n, "Site " + n, type, url, group, temp, "http://127.0.0.1/pp/", "2020-01-01", "2099-01-01");
        }

        /// <summary>
        /// The password 'secret' is the one SignIn posts; the userid gets a counter suffix so each
        /// call adds a distinct user.
        /// </summary>
        int User() => Convert.ToInt32(site.Sql("INSERT INTO users (firstname, lastname, userid, password) VALUES ('Ada', 'Min', @u, 'secret'); SELECT SCOPE_IDENTITY()",
            "@u", "admin" + U()).Rows[0][0]);

        /// <summary>Signs the site's client in to Compass (stubs/CompassSignIn) as a new user of the users table.</summary>
        void SignIn()
        {
            // The new user's row id is read back to find the generated userid that the sign-in
            // form expects.
            int id = User();
            string user = Value("SELECT userid FROM users WHERE ID = @i", "@i", id);
            // Posting to /Admin/ through site.Http signs in that client, so later requests from it
            // reach the pages behind the sign-in; the assertion confirms the page names the user.
            Assert.Contains("Signed in as " + user, Body(site.Http.PostAsync("/Admin/", new FormUrlEncodedContent(new Dictionary<string, string> { ["userid"] = user, ["password"] = "secret" })).Result));
        }

        /// <summary>The fields that a browser posts with the form of page (hidden fields and view state, texts, checked boxes, selected
        /// options), changed by the name/value pairs set (a name is the field's, or its last $ part).</summary>
        static Dictionary<string, string> Fields(string page, params object[] set)
        {
            var form = new Dictionary<string, string>();
            // Reads one quoted attribute of a tag and HTML-decodes it, so an encoded view state
            // value is posted as the browser would send it; answers null when the attribute is
            // absent.
            string Attr(string tag, string a) { var m = Regex.Match(tag, "\\b" + a + "=\"([^\"]*)\""); return m.Success ? WebUtility.HtmlDecode(m.Groups[1].Value) : null; }
            // Each match is either a whole input tag, or a select whose attributes land in group 1
            // and whose options in group 2; Singleline lets a select span several lines.
            foreach (Match m in Regex.Matches(page, "<input\\b[^>]*>|<select\\b([^>]*)>(.*?)</select>", RegexOptions.Singleline))
            {
                // For a select the name comes from its own attributes, not from an option; a tag
                // without a type counts as a text box.
                string name = Attr(m.Groups[1].Success ? m.Groups[1].Value : m.Value, "name"), type = Attr(m.Value, "type") ?? "text";
                // OrderBy on false-before-true moves an option marked selected to the front; the
                // sort is stable, so with none selected the first option wins, as in a browser.
                var option = Regex.Matches(m.Groups[2].Value, "<option[^>]*>").Cast<Match>().OrderBy(o => !o.Value.Contains("selected")).FirstOrDefault();
                // && binds tighter than ||, so a field is skipped when it has no name, is a button
                // or file input, is an unchecked box or radio, or is a select with no options.
                if (name == null || Regex.IsMatch(type, "submit|button|image|file") || (type == "checkbox" || type == "radio") && !m.Value.Contains("checked")
                    || m.Groups[1].Success && option == null) continue;
                // The ?? only covers the input branch: an input without a value posts "", while a
                // select posts its chosen option's value.
                form[name] = m.Groups[1].Success ? Attr(option.Value, "value") : Attr(m.Value, "value") ?? "";
            }
            // set holds name/value pairs. A name that ends a kept field's full name after a $
            // replaces that field, so "storyID" finds a prefixed field such as a$b$storyID; any
            // other name is added as given, which is how a button the loop skipped gets posted.
            for (int i = 0; i < set.Length; i += 2)
                form[form.Keys.FirstOrDefault(k => k.EndsWith("$" + set[i])) ?? (string)set[i]] = set[i + 1].ToString();
            return form;
        }

        /// <summary>
        /// Posts the rebuilt form of page back to path and returns the raw response, so callers can
        /// inspect headers and status as well as the body.
        /// </summary>
        HttpResponseMessage PostBack(string path, string page, params object[] set) => site.Http.PostAsync(path, new FormUrlEncodedContent(Fields(page, set))).Result;
        /// <summary>
        /// GETs the page first so the post carries its current view state and defaults, then
        /// requires a success status through Body.
        /// </summary>
        string Post(string path, params object[] set) => Body(PostBack(path, site.GetText(path), set));

        static string Body(HttpResponseMessage response)
        {
            string body = response.Content.ReadAsStringAsync().Result;
            // A failing status stops the test with the code and the page text in the message.
            Assert.True(response.IsSuccessStatusCode, (int)response.StatusCode + ": " + body);
            return body;
        }

        /// <summary>The name of the check box of the value in the check box list of page.</summary>
        static string Box(string page, int value) => Regex.Match(page, "<input\\b[^>]*\\bname=\"([^\"]+)\"[^>]*\\bvalue=\"" + value + "\"").Groups[1].Value;

        /// <summary>Posts fields and the files (name, bytes) as a multipart form, as a browser uploads them.</summary>
        HttpResponseMessage Upload(string path, Dictionary<string, string> fields, params (string name, byte[] data)[] files)
        {
            var content = new MultipartFormDataContent();
            // The names are put in quotes to match how a browser writes them in the
            // Content-Disposition header.
            foreach (var f in fields) content.Add(new StringContent(f.Value), "\"" + f.Key + "\"");
            // Files go as file0, file1 and so on, each with its own file name, as a multipart
            // browser upload would send them.
            for (int i = 0; i < files.Length; i++) content.Add(new ByteArrayContent(files[i].data), "\"file" + i + "\"", "\"" + files[i].name + "\"");
            return site.Http.PostAsync(path, content).Result;
        }

        static byte[] Png(int width, int height)
        {
            // Draws a solid image of the exact size and answers its PNG bytes, so tests can check
            // the sizes the upload tools produce.
            using (var bitmap = new Bitmap(width, height))
            using (var g = Graphics.FromImage(bitmap))
            using (var stream = new MemoryStream())
            {
                g.Clear(Color.SteelBlue);
                bitmap.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Disposing the image releases the file, since Image.FromFile keeps it open until then;
        /// otherwise Dispose could not delete the test folder.
        /// </summary>
        static Size SizeOf(string file) { using (var image = Image.FromFile(file)) return image.Size; }

        /// <summary>The size of a WebP file (simple lossy VP8 or extended VP8X).</summary>
        static Size WebPSize(string file)
        {
            // Checks the RIFF container: "RIFF" at bytes 0 to 3 and "WEBP" at 8 to 11, with the
            // first chunk's type at 12.
            var b = File.ReadAllBytes(file);
            Assert.Equal("RIFFWEBP", Encoding.ASCII.GetString(b, 0, 4) + Encoding.ASCII.GetString(b, 8, 4));
            // VP8X stores width and height minus one as 24-bit little-endian at bytes 24 and 27.
            // Otherwise the lossy VP8 frame header holds 14-bit width and height at 26 and 28,
            // whose top two bits are scaling; for example 1500 is stored as DC 05 and reads back
            // as 1500.
            return Encoding.ASCII.GetString(b, 12, 4) == "VP8X" ? new Size(1 + (b[24] | b[25] << 8 | b[26] << 16), 1 + (b[27] | b[28] << 8 | b[29] << 16))
                : new Size((b[26] | b[27] << 8) & 0x3fff, (b[28] | b[29] << 8) & 0x3fff);
        }

        // ---- Sitemaps

        /// <summary>A website whose settings group has this test's folder as its sitemap_filepath, with a published menu item /bass-tips.</summary>
        int SitemapSite(string type, out string url)
        {
            // Each sitemap website gets its own settings group, so the sitemap_filepath row of one
            // test does not change another website's output folder.
            string group = "sitemap-" + U();
            int id = Website(type, out url, group);
            // Group, Key and Value are bracketed because they are reserved words in SQL.
            site.Sql("INSERT INTO GroupSettings ([Group], [Key], [Value]) VALUES (@g, 'sitemap_filepath', @v)", "@g", group, "@v", temp);
            // A published category 104 row whose intData2 is the website's id and whose URL is
            // /bass-tips; the sitemap tests look for that path in the written file.
            Add(104, "LinkLine, URL, intData2, StartPublishDate, EndPublishDate", "tips", "/bass-tips", id, "2020-01-01", "2099-01-01");
            return id;
        }

        [Fact]
        public void GenerateSitemap_writes_the_sitemap_of_the_chosen_website_and_links_the_google_ping()
        {
            // A Portal website has what the generator needs, unlike the Magazine used in the error
            // test.
            int id = SitemapSite("Portal", out string url);
            // The generator names the file after the website's URL inside the folder from its
            // group settings.
            string file = temp + "sitemap_" + url + ".xml";
            // Posts the website choice together with the Generate Sitemap button, then checks that
            // the page reports the path it wrote.
            Assert.Contains("Sitemap XML File written to " + file, Post("/Admin/GenerateSitemap.aspx", "websiteSelect", id, "submit", "Generate Sitemap"));
            Assert.Contains("<loc>http://" + url + "/bass-tips</loc>", File.ReadAllText(file));
            // A second post with the URL choice and the Ping Google button answers a link to the
            // ping service carrying the sitemap's public address built from the same URL.
            Assert.Contains("href='https://www.google.com/ping?sitemap=https://" + url + "/magazine/sitemap/sitemap_" + url + ".xml'",
                Post("/Admin/GenerateSitemap.aspx", "websiteURLSelect", url, "PingGoogle", "Ping Google"));
        }

        [Fact]
        public void PingGoogleSitemapCrawl_writes_the_sitemap_of_the_website()
        {
            // The crawl page takes the website id in its query string and needs no form.
            int id = SitemapSite("Portal", out string url);
            // Only the file matters here, so the page body is not checked.
            site.GetText("/Admin/PingGoogleSitemapCrawl.aspx?websiteID=" + id);
            Assert.Contains("<loc>http://" + url + "/bass-tips</loc>", File.ReadAllText(temp + "sitemap_" + url + ".xml"));
        }

        [Fact]
        public void Sitemaps_of_a_website_that_cannot_be_built_report_the_error_and_write_no_file()
        {
            int id = SitemapSite("Magazine", out string url);   // a magazine without its home page: the generator fails
            string file = temp + "sitemap_" + url + ".xml";
            // The failure is shown on the page in red, naming the file it could not write.
            Assert.Contains("<p style='color:red;'>ERROR with Sitemap XML File " + file, Post("/Admin/GenerateSitemap.aspx", "websiteSelect", id, "submit", "Generate Sitemap"));
            // The crawl page is called for the same failing website and for an id with no website
            // row; both must write nothing.
            site.GetText("/Admin/PingGoogleSitemapCrawl.aspx?websiteID=" + id);
            site.GetText("/Admin/PingGoogleSitemapCrawl.aspx?websiteID=999999999");
            // An empty folder shows that neither the form nor either crawl call left a partial
            // sitemap behind.
            Assert.Empty(Directory.GetFiles(temp));
        }

        // ---- Compass tools behind the sign-in

        [Fact]
        public void Unlock_releases_a_locked_record()
        {
            SignIn();
            // Starts locked to another user so the unlock has something to undo.
            int id = Add(302, "LinkLine, Locked, LockedBy", "locked-" + U(), 1, "jdoe");
            Assert.Contains("Compass record unlocked.", Post("/Admin/unlock.aspx", "storyID", id, "Submit", "Unlock"));
            // "0|" shows Locked back at 0 and LockedBy emptied.
            Assert.Equal("0|", Value("SELECT Locked || '|' || LockedBy FROM stories WHERE ID = @i", "@i", id));
        }

        [Fact]
        public void HeroPhotoFromVideo_makes_a_photo_of_the_video_the_articles_hero()
        {
            SignIn();
            // Category 302 is the article and 202 the video whose PhotoUrl the hero photo should
            // reuse.
            int n = U(), article = Add(302, "LinkLine, LargeSubhead", "hero-article-" + n, "Hero Article " + n);
            int video = Add(202, "LinkLine, LargeSubhead, PhotoUrl", "hero-video-" + n, "Hero Video " + n, "/img/hero-" + n + ".jpg");
            // The tool works from the two ids in the query string with a GET.
            string body = site.GetText("/Admin/herophotofromvideo.aspx?articleid=" + article + "&videoid=" + video);
            Assert.Contains("Hero Photo was created from the video and related to the article", body);
            // The page names the new photo as its headline followed by its id in parentheses; the
            // regex pulls out that id.
            int photo = int.Parse(Regex.Match(body, "Hero photo: Hero Video " + n + "\\((\\d+)\\)").Groups[1].Value);
            // The new row is category 200 and copies the video's linkline and PhotoUrl.
            Assert.Equal("200|hero-video-" + n + "|/img/hero-" + n + ".jpg", Value("SELECT Category || '|' || LinkLine || '|' || PhotoUrl FROM stories WHERE ID = @i", "@i", photo));
            // The photo is related to the article once, as type 200 sub 2 at sequence 1.
            Assert.Equal("1/1", Related(article, photo, 200, 2));
        }

        [Fact]
        public void VideoReport_counts_the_videos_shows_them_and_exports_them_as_csv()
        {
            SignIn();
            const string path = "/Admin/reports/VideoReport.aspx";
            // Reads the number in "N videos" from the report page.
            int Count(string page) => int.Parse(Regex.Match(page, "(\\d+) videos").Groups[1].Value);
            // The count is taken before adding, so other videos in the shared database do not
            // affect the check that exactly one is added.
            int before = Count(site.GetText(path)), n = U(), website = Website("Magazine", out _);
            int genre = Add(112, "LinkLine, Title", "genre-" + n, "Bass Genre " + n);
            int video = Add(202, "LinkLine, Headline, PhotoUrl1, intData2", "report-video-" + n, "Report Video " + n, "/img/v.jpg", website);
            // Two genres (type 112, sub 2) and two categories (type 114, sub 3) are related to the
            // one video.
            Relate(video, genre, 112, 2);
            Relate(video, Add(112, "LinkLine, Title", "genre2-" + n, "Trout Genre " + n), 112, 2);
            Relate(video, Add(114, "LinkLine, Title", "category-" + n, "Lake Category " + n), 114, 3);
            Relate(video, Add(114, "LinkLine, Title", "category2-" + n, "River Category " + n), 114, 3);
            string page = site.GetText(path);
            Assert.Equal(before + 1, Count(page));
            // Running the report shows a row with the website's linkline, the video id and its
            // linkline in adjacent cells.
            Assert.Matches("<td>site-\\d+</td>\\s*<td>" + video + "</td>\\s*<td>report-video-" + n + "</td>", Body(PostBack(path, page, "Run", "Run")));
            var csv = PostBack(path, page, "Export", "Export CSV");
            Assert.Equal("text/csv", csv.Content.Headers.ContentType.MediaType);
            // The export must hold exactly one line for this video.
            string line = Body(csv).Split('\n').Single(l => l.Contains("report-video-" + n));
            // Each of the four names appears once on that line, so the two genres and two
            // categories are not multiplied into repeated entries.
            foreach (string name in new[] { "Bass Genre ", "Trout Genre ", "Lake Category ", "River Category " })
                Assert.Single(Regex.Matches(line, name + n).Cast<Match>());
        }

        [Fact]
        public void Signin_pages_send_a_visitor_who_is_not_signed_in_to_the_signin()
        {
            // A client of its own has its own handler and cookies, so it is not signed in;
            // redirects are not followed so the 302 itself can be checked.
            using (var client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false }) { BaseAddress = new Uri(Site.Address) })
                foreach (string path in new[] { "/Admin/unlock.aspx", "/Admin/herophotofromvideo.aspx?articleid=1&videoid=1", "/Admin/reports/VideoReport.aspx" })
                {
                    var response = client.GetAsync(path).Result;
                    Assert.Equal(HttpStatusCode.Found, response.StatusCode);
                    // Every tool behind the sign-in sends the visitor to /Admin/, where the
                    // sign-in form is.
                    Assert.Equal("/Admin/", response.Headers.Location.OriginalString);
                }
        }

        [Fact]
        public void Compass_tools_answer_an_empty_or_unknown_id()
        {
            SignIn();
            // An empty id gets a prompt rather than an unlock attempt.
            Assert.Contains("Please enter a compass ID", Post("/Admin/unlock.aspx", "storyID", "", "Submit", "Unlock"));
            // An id with no row answers the failure message rather than an error status.
            Assert.Contains("Compass record not unlocked. Contact Admin.", Post("/Admin/unlock.aspx", "storyID", 999999999, "Submit", "Unlock"));
            // Both ids are unknown, so neither row can be copied or related, and the page reports
            // that.
            Assert.Contains("Problem with creating the photo or relating it to an article.", site.GetText("/Admin/herophotofromvideo.aspx?articleid=999999999&videoid=999999998"));
            // Id 0 answers an empty body, while an unknown non-zero id answers an empty JSON
            // array.
            Assert.Equal("", site.GetText("/Admin/GetUrlForItem.aspx?id=0").Trim());
            Assert.Equal("[]", site.GetText("/Admin/GetUrlForItem.aspx?id=999999999").Trim());
        }

        // ---- Other admin pages

        [Fact]
        public void GetUrlForItem_answers_the_items_address_on_its_website()
        {
            // Filename is left empty, so the address is built from LargeSubhead: "Big Bass: Tips!"
            // becomes big-bass-tips, lower case with the punctuation dropped and spaces turned
            // into hyphens.
            int website = Website("Magazine", out string url), id = Add(302, "LinkLine, Filename, LargeSubhead, intData2", "url-item", "", "Big Bass: Tips!", website);
            var item = JArray.Parse(site.GetText("/Admin/GetUrlForItem.aspx?id=" + id)).Single();
            // The address is https, the website's URL, /editorial/, the slug and the item's id.
            Assert.Equal("https://" + url + "/editorial/big-bass-tips/" + id, (string)item["compass_item_url"]);
            Assert.Equal(website, (int)item["website_id"]);
        }

        [Fact]
        public void TranscodingReport_counts_and_lists_the_uploads_of_the_last_30_days()
        {
            int n = U();
            var now = DateTime.Now;
            // Date4 is 45 minutes ago and Date5 5 minutes ago; Owner holds the size, Phone the
            // length in seconds, and StringData11 is empty as in the weekly count.
            int id = Add(202, "LinkLine, ZipCode, Date4, Date5, Owner, Phone, StringData8, StringData11", "transcoded-" + n, "Transcoded", now.AddMinutes(-45), now.AddMinutes(-5), "bass-" + n + ".mp4", "52000000", "90", "");
            string body = site.GetText("/Admin/TranscodingReport.aspx");
            // Expected cells: size 52000000 shown as 52, the two date cells, 40 minutes between
            // the dates, and 90 seconds shown as 00:01:30.
            Assert.Matches("<tr><td>" + id + "</td><td>transcoded-" + n + "</td><td>Transcoded</td><td>bass-" + n + ".mp4</td><td>52</td><td>[^<]+</td><td>[^<]+</td><td>40</td><td>00:01:30</td></tr>", body);
            // The weekly figure is counted with the same conditions as the report, so it holds
            // whatever other uploads the shared database has.
            string week = Value("SELECT COUNT(*) FROM stories WHERE Category = 202 AND StringData11 = '' AND CreateDate > @m AND Date4 > @w", "@m", now.AddDays(-30), "@w", now.AddDays(-7));
            Assert.Contains("Uploads last 7 days: " + week + ",", body);
        }

        [Fact]
        public void CopyCompassItem_copies_the_row_to_production()
        {
            int id = Add(302, "LinkLine, Headline", "copy-" + U(), "Copied Headline");
            // The handler answers a fixed text.
            Assert.Equal("Copying to production", site.GetText("/Admin/CopyCompassItem.ashx?id=" + id));
            // The row still exists exactly once with its headline, so the copy neither removed nor
            // duplicated it in this database.
            Assert.Equal("1|Copied Headline", Value("SELECT COUNT(*) || '|' || MIN(Headline) FROM stories WHERE ID = @i", "@i", id));
        }

        /// <summary>Calls a method of Admin/ScheduleImportWebService with JSON, as its page's script does; answers its result ("d").</summary>
        JToken ScheduleImport(string method, string json) => JObject.Parse(Body(site.Http.PostAsync("/Admin/ScheduleImportWebService.asmx/" + method,
            new StringContent(json, Encoding.UTF8, "application/json")).Result))["d"];

        [Fact]
        public void ScheduleImportWebService_edits_an_imported_schedule_row()
        {
            int n = U(), website = Website("Magazine", out _);
            // The service answers its result as a string in "d".
            string Call(string method, string json) => (string)ScheduleImport(method, json);
            // sch_ID is stored as text, so the number is passed as a string here and in the query
            // below.
            site.Sql("INSERT INTO Schedule_temp (sch_ID, websiteID, sch_ShowTitle) VALUES (@i, @w, 'Old Title')", "@i", n.ToString(), "@w", website);
            int show = Add(306, "LinkLine, Title, intData2", "show-" + n, "Bass Masters " + n, website);
            // The search matches part of the title within the website and answers a selector div
            // carrying the show's id.
            Assert.Equal("<div class='selector' showID='" + show + "'>Bass Masters " + n + "</div>", Call("searchShows", "{\"myData\":{\"input\":\"Masters\",\"websiteID\":\"" + website + "\"}}"));
            // Column 7 is the one that writes sch_ShowTitle, as the check below shows; "1" means
            // one row was saved.
            Assert.Equal("1", Call("Save", "{\"myData\":{\"sID\":\"" + n + "\",\"col\":7,\"value\":\"Bass Masters " + n + "\"}}"));
            // setType stores the type in Schedule_temp_type under the same sch_ID.
            Assert.Equal("1", Call("setType", "{\"myData\":{\"id\":" + n + ",\"typeCD\":3}}"));
            Assert.Equal("Bass Masters " + n + "|3", Value("SELECT t.sch_ShowTitle || '|' || y.sch_TypeCD FROM Schedule_temp t JOIN Schedule_temp_type y ON y.sch_ID = t.sch_ID WHERE t.sch_ID = @i", "@i", n.ToString()));
            // An id with no row answers "0".
            Assert.Equal("0", Call("Save", "{\"myData\":{\"sID\":\"999999999\",\"col\":7,\"value\":\"x\"}}"));
        }

        /// <summary>searchShows lists a title as the text an editor typed: an ampersand or a tag in it comes back encoded.</summary>
        [Fact]
        public void ScheduleImportWebService_lists_show_titles_as_text()
        {
            // The title holds an ampersand and a tag to show that the answer encodes both.
            int n = U(), website = Website("Magazine", out _), show = Add(306, "LinkLine, Title, intData2", "show-" + n, "Hook & <b>Line</b> " + n, website);
            Assert.Equal("<div class='selector' showID='" + show + "'>Hook &amp; &lt;b&gt;Line&lt;/b&gt; " + n + "</div>",
                (string)ScheduleImport("searchShows", "{\"myData\":{\"input\":\"Line\",\"websiteID\":\"" + website + "\"}}"));
        }

        /// <summary>DeleteEpisode, ClearTemp and EditEpisode act on the row and the website they are given; EditEpisode opens a row of any website, its text as stored.</summary>
        [Fact]
        public void ScheduleImportWebService_deletes_clears_and_opens_the_given_rows()
        {
            int n = U(), website = Website("Magazine", out _);
            // Counts rows under a condition; both parameters are always passed so one helper
            // serves both conditions.
            string Count(string where) => Value("SELECT COUNT(*) FROM Schedule_temp WHERE " + where, "@i", n.ToString(), "@w", website);
            // Staged rows n on website 1 and n-b on the test's website, plus a scheduled row n on
            // website 1 for EditEpisode to open.
            site.Sql("INSERT INTO Schedule_temp (sch_ID, websiteID) VALUES (@i, 1), (@j, @w); INSERT INTO Schedule (sch_ID, websiteID, sch_Date, sch_ShowTitle) "
                + "VALUES (@i, 1, '2024-05-01', @t)", "@i", n.ToString(), "@j", n + "-b", "@w", website, "@t", "Edit Show " + n);
            // DeleteEpisode takes the id alone and removes staged row n.
            Assert.Equal("1", (string)ScheduleImport("DeleteEpisode", "{\"episodeID\":\"" + n + "\"}"));
            Assert.Equal("0", Count("sch_ID = @i"));
            // ClearTemp removes only the given website's staged rows, here row n-b.
            Assert.Equal("1", (string)ScheduleImport("ClearTemp", "{\"websiteID\":\"" + website + "\"}"));
            Assert.Equal("0", Count("websiteID = @w"));
            // EditEpisode reads the scheduled row n although it belongs to website 1, not the
            // test's website.
            Assert.Equal("Edit Show " + n, (string)ScheduleImport("EditEpisode", "{\"episodeID\":\"" + n + "\"}")["sch_showtitle"]);
            site.Sql("INSERT INTO Schedule (sch_ID, websiteID, sch_Date, sch_ShowTitle) VALUES (@k, @w, '2024-05-02', @t)", "@k", n + "-c", "@w", website, "@t", "Bill's Show " + n);
            // The apostrophe shows the title comes back exactly as stored.
            Assert.Equal("Bill's Show " + n, (string)ScheduleImport("EditEpisode", "{\"episodeID\":\"" + n + "-c\"}")["sch_showtitle"]);
        }

        /// <summary>Commit writes the website's staged rows into its schedule: a row at a date and time already scheduled replaces that row
        /// alone, a new row goes in once, and another website's staged rows stay staged.</summary>
        [Fact]
        public void ScheduleImportWebService_commits_the_websites_staged_rows()
        {
            // A second website holds a staged row that the commit must leave alone.
            int website = Website("Magazine", out _), other = Website("Magazine", out _);
            // Scheduled: Old at 20:00 and Kept at 21:00 on 2024-06-01. Staged for the website: New
            // at the same 20:00 slot and Added on 2024-06-02; Other is staged for the other
            // website.
            site.Sql("INSERT INTO Schedule (sch_ID, websiteID, sch_Date, sch_StartTime, sch_ShowTitle) VALUES (@a, @w, '2024-06-01', '20:00', 'Old'), "
                + "(@b, @w, '2024-06-01', '21:00', 'Kept'); INSERT INTO Schedule_temp (sch_ID, websiteID, sch_Date, sch_StartTime, sch_ShowTitle, sch_ImportDate) "
                + "VALUES (@c, @w, '2024-06-01', '20:00', 'New', '2024-05-01'), (@d, @w, '2024-06-02', '20:00', 'Added', '2024-05-01'), "
                + "(@e, @o, '2024-06-03', '20:00', 'Other', '2024-05-01')", "@a", U(), "@b", U(), "@c", U(), "@d", U(), "@e", U(), "@w", website, "@o", other);
            Assert.Equal("1", (string)ScheduleImport("Commit", "{\"_websiteID\":\"" + website + "\"}"));
            // After the commit New has taken Old's slot, Kept is untouched and Added appears once;
            // the inner query sorts by date and time before group_concat joins them.
            Assert.Equal("2024-06-01 20:00 New|2024-06-01 21:00 Kept|2024-06-02 20:00 Added", Value("SELECT group_concat(sch_Date || ' ' || sch_StartTime || ' ' "
                + "|| sch_ShowTitle, '|') FROM (SELECT * FROM Schedule WHERE websiteID = @w ORDER BY sch_Date, sch_StartTime)", "@w", website));
            // "0|1": the committed website has no staged rows left, while the other website's row
            // is still staged.
            Assert.Equal("0|1", Value("SELECT SUM(websiteID = @w) || '|' || SUM(websiteID = @o) FROM Schedule_temp", "@w", website, "@o", other));
        }

        // ---- Reports

        [Fact]
        public void ArticleReport_lists_the_recent_articles_and_searches_them()
        {
            // Two websites, so the website filter can be seen to exclude a matching article.
            int n = U(), website = Website("Magazine", out _), other = Website("Magazine", out _);
            // The three articles are published two, three and four days ago.
            int article = Add(302, "LinkLine, LargeSubhead, intData2, StartPublishDate", "walleye-" + n, "Walleye Run " + n, website, DateTime.Now.AddDays(-2));
            int elsewhere = Add(302, "LinkLine, LargeSubhead, intData2, StartPublishDate", "walleye-b-" + n, "Walleye Run B " + n, other, DateTime.Now.AddDays(-3));
            int pike = Add(302, "LinkLine, LargeSubhead, intData2, StartPublishDate", "pike-" + n, "Pike Days " + n, website, DateTime.Now.AddDays(-4));
            // A video related as type 202 sub 8 should appear with the article in search results.
            Relate(article, Add(202, "LinkLine, Headline", "walleye-video-" + n, "Walleye Video " + n), 202, 8);
            const string path = "/Admin/reports/ArticleReport.aspx";
            string page = site.GetText(path);
            // The page lists recent articles before any search, showing id, website linkline and
            // headline.
            Assert.Matches("<tr><td>" + article + "</td><td>site-\\d+</td><td>Walleye Run " + n + "</td>", page);
            // Ticks the first website's box and searches "Walleye Run": the article matches, while
            // "Walleye Run B" matches the text but is on the other website.
            string found = Body(PostBack(path, page, Box(page, website), website, "headline_textbox", "Walleye Run", "btnSubmit", "Search"));
            Assert.Contains("<td>" + article + "</td>", found);
            Assert.Contains("Walleye Video " + n, found);
            Assert.DoesNotContain("<td>" + elsewhere + "</td>", found);
            // A comma list of two full headlines with no website chosen finds both and not
            // "Walleye Run n", which contains neither.
            found = Body(PostBack(path, page, "headline_textbox", "Pike Days " + n + ", Walleye Run B " + n, "btnSubmit", "Search"));
            Assert.Contains("<td>" + pike + "</td>", found);
            Assert.Contains("<td>" + elsewhere + "</td>", found);
            Assert.DoesNotContain("<td>" + article + "</td>", found);
            // Searching by id answers exactly one table row, that id's.
            Assert.Equal(pike.ToString(), Regex.Matches(Body(PostBack(path, page, "compassid_textbox", pike, "btnSubmit", "Search")), "<tr><td>(\\d+)</td>").Cast<Match>().Single().Groups[1].Value);
        }

        [Fact]
        public void ArticleVideoPlaylist_shows_and_exports_the_home_page_playlists_of_a_website()
        {
            // Category 326 is the website's home page, found through intData2.
            int n = U(), website = Website("Magazine", out _), home = Add(326, "LinkLine, intData2", "home-" + n, website), video = Add(202, "LinkLine", "playlist-video-" + n);
            // The video is related to the home page as type 202 sub 13, the playlist the report
            // lists.
            Relate(home, video, 202, 13);
            const string path = "/Admin/reports/ArticleVideoPlaylist.aspx";
            string page = site.GetText(path), box = Box(page, website);
            // Each row pairs the home page's id and linkline with the video's id and linkline.
            Assert.Contains("<td>" + home + "</td><td>home-" + n + "</td><td>" + video + "</td><td>playlist-video-" + n + "</td>", Body(PostBack(path, page, box, website, "btnSubmit", "Search")));
            var csv = PostBack(path, page, box, website, "Export", "Export CSV");
            Assert.Equal("text/csv", csv.Content.Headers.ContentType.MediaType);
            // Lines are trimmed to drop any carriage return, so the CSV must be exactly a header
            // and one row.
            Assert.Equal("videoID,homepageid,videoName,homepagename|" + video + "," + home + ",playlist-video-" + n + ",home-" + n, string.Join("|", Body(csv).Trim().Split('\n').Select(l => l.Trim())));
        }

        [Fact]
        public void RecentVideoReport_exports_the_newest_videos_of_a_website_as_csv()
        {
            int n = U(), website = Website("Magazine", out _);
            // Two videos on the website differ only in StartPublishDate; the February one is the
            // newer.
            Add(202, "LinkLine, intData2, StartPublishDate, EndPublishDate", "older-" + n, website, "2024-01-01", "2099-01-01");
            int newest = Add(202, "LinkLine, intData2, StartPublishDate, EndPublishDate", "newest-" + n, website, "2024-02-01", "2099-01-01");
            const string path = "/Admin/reports/RecentVideoReport.aspx";
            string page = site.GetText(path), box = Box(page, website);
            // txtTake limits the list to one video, which must be the newest.
            Assert.Contains("<td>" + newest + "</td><td>newest-" + n + "</td><td>site-", Body(PostBack(path, page, box, website, "txtTake", 1, "btnSubmit", "Search")));
            var lines = Body(PostBack(path, page, box, website, "txtTake", 1, "Export", "Export CSV")).Trim().Split('\n');
            // The CSV header lists the columns in this order.
            Assert.Equal("videoID,websiteID,videoTitle,websiteName,activeFlag,startpublishdate,endpublishdate", lines[0].Trim());
            // Assert.Single also proves the export honours txtTake, holding exactly one data row.
            Assert.StartsWith(newest + "," + website + ",newest-" + n + ",site-", Assert.Single(lines.Skip(1)));
        }

        [Fact]
        public void RedirectsReport_lists_the_redirects_of_the_chosen_website()
        {
            int n = U(), website = Website("Magazine", out string url);
            // The website's name is its linkline, site-N, which the report shows in its title.
            string name = url.Replace(".example", "");
            // The infotypes row maps pageData n to "Type n", joined through the redirect's
            // newcompasscategory.
            site.Sql("INSERT INTO infotypes (pageData, Type) VALUES (@t, @n)", "@t", n, "@n", "Type " + n);
            site.Sql("INSERT INTO redirects_new (active, oldurl, newcompassid, newcompasscategory, orig_id, friendlyurl, newurl, websiteid, redirect_type, redirect_source, date_created) "
                + "VALUES (1, @o, 77, @t, 55, 'new-bass', '/editorial/new-bass/77', @w, '301', 'import', GETDATE())", "@o", "/old-bass-" + n, "@t", n, "@w", website);
            // RedirectsReport is posted with the website chosen and the Run button.
            string body = Post("/Admin/reports/RedirectsReport.aspx", "websiteid", website, "Run", "Run");
            Assert.Contains("1 redirects for " + name, body);
            // Substring(5) drops "site-", leaving N, as the website's headline is "Site N"; the
            // remaining cells follow the order of the inserted columns.
            Assert.Contains("<td>Site " + name.Substring(5) + "</td><td>/old-bass-" + n + "</td><td>/editorial/new-bass/77</td><td>55</td><td>77</td><td>Type " + n + "</td><td>new-bass</td><td>301</td><td>import</td>", body);
        }

        [Fact]
        public void Reports_without_a_chosen_website_cover_all_websites_or_export_nothing()
        {
            // Counts with the same joins as the report: a redirect needs both a website row and an
            // infotypes row to be counted.
            string all = Value("SELECT COUNT(*) FROM redirects_new r JOIN stories w ON w.ID = r.websiteid JOIN infotypes i ON i.pageData = r.newcompasscategory");
            // Without a websiteid the report covers every website under the title All Websites.
            Assert.Contains(all + " redirects for All Websites", Post("/Admin/reports/RedirectsReport.aspx", "Run", "Run"));
            var csv = PostBack("/Admin/reports/ArticleVideoPlaylist.aspx", site.GetText("/Admin/reports/ArticleVideoPlaylist.aspx"), "Export", "Export CSV");
            // Without a chosen website the export returns the HTML page, not a CSV file.
            Assert.Equal("text/html", csv.Content.Headers.ContentType.MediaType);
            var recent = PostBack("/Admin/reports/RecentVideoReport.aspx", site.GetText("/Admin/reports/RecentVideoReport.aspx"), "Export", "Export CSV");
            Assert.Equal("text/html", recent.Content.Headers.ContentType.MediaType);
        }

        // ---- Photo packs

        /// <summary>A photo pack (gallery) of a new website, its folder made in this test's folder.</summary>
        int PhotoPack(out int website, out string folder)
        {
            // Each pack gets its own website and folder, so the file checks see only this test's
            // output.
            int n = U();
            website = Website("Magazine", out _);
            folder = temp + "pack-" + n + "/";
            Directory.CreateDirectory(folder);
            // Category 134 is the pack; its Byline names its folder under the website's Address1
            // and intData2 links it to the website.
            return Add(134, "LinkLine, Headline, Byline, intData2", "pack-" + n, "Pack " + n, "pack-" + n, website);
        }

        [Fact]
        public void PhotoPackUploader_saves_the_image_in_its_sizes_as_a_photo_of_the_pack()
        {
            int pack = PhotoPack(out int website, out string folder), user = User();
            // The watermark is off; jsonFormattedList renames the uploaded pic.png to "Bass Dawn".
            var fields = new Dictionary<string, string> { ["gallery_id"] = pack.ToString(), ["website_id"] = website.ToString(), ["compass_user_id"] = user.ToString(),
                ["watermark_setting"] = "none", ["watermark_setting_TB"] = "bottom", ["watermark_setting_LR"] = "right",
                ["jsonFormattedList"] = "[{\"oldName\":\"pic.png\",\"newName\":\"Bass Dawn\"}]" };
            string body = Body(Upload("/Admin/PhotoPackUploader.ashx", fields, ("pic.png", Png(1500, 1200))));
            // The answer is a photo count object, a comma, then the new photo's JSON, which is
            // parsed from just after "},".
            Assert.StartsWith("{\"photo_count\":1},", body);
            var photo = JObject.Parse(body.Substring(body.IndexOf("},") + 2));
            int id = (int)photo["id"];
            // Files are named after the photo id and the slug of the new name, bass-dawn.
            string name = folder + id + "_bass-dawn";
            // The original keeps its size; the hero and thumbnail come out at exactly 1200x800 and
            // 420x280 though the source is 1500x1200.
            Assert.Equal(new Size(1500, 1200), SizeOf(name + ".jpg"));
            Assert.Equal(new Size(1200, 800), SizeOf(name + "_hero_1200x800.jpg"));
            Assert.Equal(new Size(420, 280), SizeOf(name + "_thumbnail_420x280.jpg"));
            // Each JPEG size has a WebP twin of the same size.
            Assert.Equal(new Size(1500, 1200), WebPSize(name + ".webp"));
            Assert.Equal(new Size(1200, 800), WebPSize(name + "_hero_1200x800.webp"));
            Assert.Equal(new Size(420, 280), WebPSize(name + "_thumbnail_420x280.webp"));
            // The link joins the website's Address2, the pack folder's name and the hero file's
            // name.
            Assert.Equal("http://127.0.0.1/pp/" + Path.GetFileName(folder.TrimEnd('/')) + "/" + id + "_bass-dawn_hero_1200x800.jpg", (string)photo["hero_image_url"]);
            // The photo is related to the pack as type 200 sub 3 at sequence 1.
            Assert.Equal("1/1", Related(pack, id, 200, 3));
            // The user posted as compass_user_id gets an add and then an update entry for the
            // photo.
            Assert.Equal("add,update", Value("SELECT group_concat(action) FROM compass_transaction_history WHERE compassID = @i AND userid = @u", "@i", id, "@u", user));
        }

        [Fact]
        public void PhotoPackUploader_refuses_a_missing_pack_and_a_file_that_is_no_image()
        {
            int pack = PhotoPack(out int website, out string folder);
            // The gallery id has no row; the other fields are present so only the missing pack can
            // cause the refusal.
            var fields = new Dictionary<string, string> { ["gallery_id"] = "999999999", ["website_id"] = website.ToString(), ["compass_user_id"] = "0",
                ["watermark_setting"] = "none", ["watermark_setting_TB"] = "", ["watermark_setting_LR"] = "", ["jsonFormattedList"] = "[]" };
            // A missing pack makes the handler fail with status 500.
            Assert.Equal(HttpStatusCode.InternalServerError, Upload("/Admin/PhotoPackUploader.ashx", fields, ("pic.png", Png(10, 10))).StatusCode);
            fields["gallery_id"] = pack.ToString();
            // A text file answers a photo named "Upload failed" instead of an error status.
            Assert.Contains("\"cms_name\":\"Upload failed\"", Body(Upload("/Admin/PhotoPackUploader.ashx", fields, ("notes.txt", Encoding.ASCII.GetBytes("no image")))));
            // Neither attempt left a file in the pack's folder.
            Assert.Empty(Directory.GetFiles(folder));
        }

        [Fact]
        public void PhotoPackReorder_sets_the_order_of_the_packs_photos()
        {
            int pack = PhotoPack(out int website, out _), first = Add(200, "LinkLine", "first-" + U()), second = Add(200, "LinkLine", "second-" + U());
            // The two photos start at sequences 1 and 2.
            Relate(pack, first, 200, 3, 1);
            Relate(pack, second, 200, 3, 2);
            string json = "[{\"id\":" + first + ",\"order\":5,\"gallery_id\":" + pack + "},{\"id\":" + second + ",\"order\":4,\"gallery_id\":" + pack + "}]";
            // The handler takes the new orders as a JSON list and answers a fixed text.
            Assert.Equal("Hello World", Body(site.Http.PostAsync("/Admin/PhotoPackReorder.ashx", new StringContent(json, Encoding.UTF8, "application/json")).Result));
            // The sequences become 5 and 4 as posted, so second now comes before first.
            Assert.Equal("1/5", Related(pack, first, 200, 3));
            Assert.Equal("1/4", Related(pack, second, 200, 3));
        }

        [Fact]
        public void PhotoPackDropZone_saves_a_dropped_image_in_its_sizes_as_a_photo_of_the_pack()
        {
            int pack = PhotoPack(out int website, out string folder);
            // The page takes the pack, website and a cid in its query string.
            string path = "/Admin/PhotoPack/PhotoPackDropZone.aspx?gallery-id=" + pack + "&websiteID=" + website + "&cid=1";
            // The dropzone form's own fields are posted with the start button and the image.
            Body(Upload(path, Fields(site.GetText(path), "start_upload", "Start upload"), ("Lake View.png", Png(1000, 700))));
            // The photo's id is found through its relation to the pack, type 200 sub 3.
            int id = int.Parse(Value("SELECT RelatedID FROM RelatedContent WHERE ContentID = @g AND ContentType = 200 AND SubContentType = 3", "@g", pack));
            // The row keeps the original file name as its linkline, while the files use the slug
            // lake-view.
            Assert.Equal("200|Lake View.png|" + website, Value("SELECT Category || '|' || LinkLine || '|' || intData2 FROM stories WHERE ID = @i", "@i", id));
            Assert.Equal(new Size(1000, 700), SizeOf(folder + id + "_lake-view.jpg"));
            // This tool writes the hero at 840x560 and names its sizes without dimensions.
            Assert.Equal(new Size(840, 560), SizeOf(folder + id + "_lake-view_hero.jpg"));
            Assert.Equal(new Size(420, 280), SizeOf(folder + id + "_lake-view_thumbnail.jpg"));
        }

        [Fact]
        public void PhotoPack_upload_forms_report_the_files_they_got()
        {
            const string one = "/Admin/PhotoPack/WebForm1.aspx", two = "/Admin/PhotoPack/WebForm2.aspx";
            // WebForm1 lists how many files it got and their names.
            Assert.Contains("There were 2 files transferred<br>a.png<br>b.png", Body(Upload(one, Fields(site.GetText(one)), ("a.png", Png(4, 4)), ("b.png", Png(4, 4)))));
            var response = Upload(two, Fields(site.GetText(two)), ("c.png", Png(4, 4)));
            Assert.Equal(HttpStatusCode.Found, response.StatusCode);
            // WebForm2 redirects back to itself with the received file name in message.
            Assert.EndsWith("webform2.aspx?message=c.png", response.Headers.Location.OriginalString);
        }

        [Fact]
        public void GetImageInfo_files_the_hero_and_thumbnail_images_of_the_articles()
        {
            const int hunting = 368992;   // one of the websites the page handles
            // The website row is added only when that id is missing, so reruns and other tests
            // reusing it do not clash on the id.
            site.Sql("INSERT INTO stories (ID, Category, LinkLine, URL) SELECT @w, 100, 'hunting', 'hunting.example' WHERE NOT EXISTS (SELECT 1 FROM stories WHERE ID = @w)", "@w", hunting);
            int n = U(), article = Add(302, "LinkLine, intData2", "hunt-" + n, hunting);
            // PhotoUrl is the hero and PhotoUrl2 the thumbnail, one http and one https.
            int photo = Add(200, "LinkLine, PhotoUrl, PhotoUrl2", "hunt-photo-" + n, "http://127.0.0.1/pp/hero-" + n + ".jpg", "https://127.0.0.1/pp/thumb-" + n + ".jpg");
            Relate(article, photo, 200, 2);
            // The page's hero row for the photo is checked in the listing.
            Assert.Contains("<td>" + photo + "</td><td>hero</td>", site.GetText("/Admin/PhotoPack/GetImageInfo.aspx?type=AddThumbnailsForWebsiteintoFileTable"));
            // Both addresses become UNC paths on the same host. Purpose 1 is the hero and 2 the
            // thumbnail; each must be filed once, with Exists at 0.
            foreach (var (purpose, file) in new[] { (1, @"\\127.0.0.1\pp\hero-" + n + ".jpg"), (2, @"\\127.0.0.1\pp\thumb-" + n + ".jpg") })
                Assert.Equal("1|0", Value("SELECT COUNT(*) || '|' || MIN(f.[Exists]) FROM [File] f JOIN CompassFile c ON c.FileId = f.Id WHERE f.FilePath = @f AND c.CompassId = @p AND c.FilePurposeId = @u",
                    "@f", file, "@p", photo, "@u", purpose));
        }

        /// <summary>
        /// Each page is only checked for a piece of its markup.
        /// </summary>
        [Theory]
        [InlineData("/Admin/super_admin.aspx", "<title>Super Admin</title>")]
        [InlineData("/Admin/PhotoPack/default.aspx", "name=\"username\"")]
        [InlineData("/_Generator/WebForm1.aspx", "<form")]
        [InlineData("/affiliates/bingo/default.aspx", "<title>Bingo</title>")]
        public void Pages_without_logic_of_their_own_answer(string path, string markup) => Assert.Contains(markup, site.GetText(path));

        // ---- _Generator

        /// <summary>GETs a generator page, then deletes the folders it makes in the web root (its _Code folders).</summary>
        string Generator(string path)
        {
            // The web root is listed before the call so only what the page adds is deleted
            // afterwards.
            string web = Path.Combine(Site.Root, "src/SyroVia");
            var before = Directory.GetFileSystemEntries(web);
            // finally runs even when the GET throws, so a failing page still has its folders
            // cleaned up.
            try { return site.GetText(path); }
            finally { foreach (var made in Directory.GetFileSystemEntries(web).Except(before)) Directory.Delete(made, true); }
        }

        [Fact]
        public void ImportWordpressGalleryXML_stages_the_galleries_and_pictures_of_the_xml_files()
        {
            int n = U();
            // The page reads its input from the xml folder under _Generator.
            string xml = Path.Combine(Site.Root, "src/SyroVia/_Generator/xml");
            // Remembers whether the folder existed so cleanup removes it only when the test made
            // it.
            bool had = Directory.Exists(xml);
            // Wraps the values as positional field elements of one record inside a RecordSet.
            string Record(string element, params object[] fields) => "<RecordSet><" + element + ">" + string.Concat(fields.Select(f => "<field>" + f + "</field>")) + "</" + element + "></RecordSet>";
            Directory.CreateDirectory(xml);
            try
            {
                // The gallery record has gid n, slug bass-days, title "Bass Days n", description
                // and pageid 12.
                File.WriteAllText(Path.Combine(xml, "WPGalleries_ZENVEREL.xml"), Record("WordpressGalleryXML", n, "bass-days", "bass-days", "wp-content/gallery/bass-days", "Bass Days " + n, "Summer bass", 12, 3, 1, 99));
                // The picture record has pid n+1, galleryid n, file dawn.jpg, its description and
                // sortorder 2.
                File.WriteAllText(Path.Combine(xml, "WPGalleriesPictures_ZENVEREL.xml"), Record("WordpressGalleryXMLImage", n + 1, "dawn", 12, n, "dawn.jpg", "Dawn on the lake", "dawn", "2018-06-01", 0, 2, "meta", 99));
                Assert.Contains("Reading with XmlReader", Generator("/_Generator/ImportWordpressGalleryXML.aspx"));
                // The page stages rows under website_id 82299, so the checks look there.
                Assert.Equal("Bass Days " + n + "|bass-days|12", Value("SELECT title || '|' || slug || '|' || pageid FROM [import-wordpress-gallery] WHERE website_id = 82299 AND gid = @g", "@g", n));
                Assert.Equal("dawn.jpg|Dawn on the lake|2", Value("SELECT filename || '|' || description || '|' || sortorder FROM [import-wordpress-gallery-photo] WHERE website_id = 82299 AND pid = @p AND galleryid = @g", "@p", n + 1, "@g", n));
            }
            finally
            {
                File.Delete(Path.Combine(xml, "WPGalleries_ZENVEREL.xml"));
                File.Delete(Path.Combine(xml, "WPGalleriesPictures_ZENVEREL.xml"));
                if (!had) Directory.Delete(xml, true);
            }
        }

        [Fact]
        public void ImportWordpressXML_gives_each_imported_article_the_photo_of_its_old_row_once()
        {
            // The old row holds three photo addresses under /content/.
            int n = U(), old = Add(302, "LinkLine, PhotoUrl, PhotoUrl1, PhotoUrl2", "old-" + n, "/content/articles/a-" + n + ".jpg", "/content/articles/b.jpg", "/content/other/c-" + n + ".jpg");
            // orig_id points at the old row; the Owner text marks the article as imported and ends
            // in its source tag.
            int article = Add(302, "LinkLine, Owner, orig_id, intData2, Keywords", "oc-article-" + n, "imported - jdoe - 12/4/2018 - oc", old, 3000000 + n, "bass");
            // The page runs twice; the import must not add a second photo.
            site.GetText("/_Generator/ImportWordpressXML.aspx");
            site.GetText("/_Generator/ImportWordpressXML.aspx");
            // Single proves exactly one photo row, linked by the linkline prefixed "OC - ".
            var photo = site.Sql("SELECT ID, PhotoUrl, PhotoUrl1 FROM stories WHERE Category = 200 AND LinkLine = @l", "@l", "OC - oc-article-" + n).Rows.Cast<DataRow>().Single();
            // PhotoUrl takes the old row's PhotoUrl2 path and PhotoUrl1 its PhotoUrl path, each
            // prefixed with the media host.
            Assert.Equal("//content.media.example/channel/content/other/c-" + n + ".jpg", photo["PhotoUrl"]);
            Assert.Equal("//content.media.example/channel/content/articles/a-" + n + ".jpg", photo["PhotoUrl1"]);
            // The photo is the article's hero, type 200 sub 2 at sequence 1.
            Assert.Equal("1/1", Related(article, Convert.ToInt32(photo["ID"]), 200, 2));
        }

        [Fact]
        public void ImportWordpressXML_TORRIRIA_makes_articles_of_the_staged_posts_with_their_images_and_photos()
        {
            // Website, content type and old row are new rows, so the staged posts point only at
            // this test's data.
            int n = U(), website = Add(100, "LinkLine", "site-" + n), type = Add(138, "LinkLine", "type-" + n), old = Add(302, "LinkLine, PhotoUrl", "old-" + n, "/content/articles/o-" + n + ".jpg");
            // Two staged posts share the WordpressPostID of the old row, one ending in -z; the
            // first has an image with a root-relative src.
            site.Sql("INSERT INTO [import-wordpress_torriria] (CMSName, DisplayNameHeadline, Keywords, WebsiteID, Byline, Content, WordpressPostID, StartPublishDate, assignedarticlecontenttype, assignedarticlesubcontenttype) VALUES "
                + "(@a, 'Deer Season', 'deer', @w, 'admin', '<p>Deer<img src=\"/d.jpg\"></p>', @p, '2019-01-01', @t, @t), (@b, 'Deer Season Again', 'deer', @w, 'jo', '<p>Again</p>', @p, '2019-01-01', @t, @t)",
                "@a", "deer-" + n, "@b", "deer-" + n + "-z", "@w", website, "@p", old, "@t", type);
            site.GetText("/_Generator/ImportWordpressXML_TORRIRIA.aspx");
            // The article gets the headline, an empty Byline for 'admin', the import Owner text,
            // and the image src prefixed with the media host.
            Assert.Equal("Deer Season||imported - jsmith - 12/4/2018 - torriria|<p>Deer<img src=\"//content.media-cdn.example/channel/d.jpg\"></p>", Value("SELECT Headline || '|' || Byline || '|' || Owner || '|' || Story FROM stories "
                + "WHERE Category = 302 AND LinkLine = @a AND intData2 = @w AND orig_id = @p", "@a", "deer-" + n, "@w", website, "@p", old));
            // "0|1": the -z post makes no story row but is kept in import_article_temp with the
            // same orig_id.
            Assert.Equal("0|1", Value("SELECT (SELECT COUNT(*) FROM stories WHERE LinkLine = @b) || '|' || (SELECT COUNT(*) FROM import_article_temp WHERE cms_name = @b AND orig_id = @p)",
                "@b", "deer-" + n + "-z", "@p", old));
            int article = Convert.ToInt32(Value("SELECT ID FROM stories WHERE Category = 302 AND LinkLine = @a", "@a", "deer-" + n));
            // The photo row is found by its linkline prefixed "TORRIRIA - ".
            var photo = site.Sql("SELECT ID, PhotoUrl1 FROM stories WHERE Category = 200 AND LinkLine = @l", "@l", "TORRIRIA - deer-" + n).Rows.Cast<DataRow>().Single();
            // PhotoUrl1 takes the old row's PhotoUrl prefixed with the media host.
            Assert.Equal("//content.media-cdn.example/channel/content/articles/o-" + n + ".jpg", photo["PhotoUrl1"]);
            Assert.Equal("1/1", Related(article, Convert.ToInt32(photo["ID"]), 200, 2));
        }

        [Fact]
        public void ImportWordpressXMLPhoto_makes_photos_of_the_staged_pictures()
        {
            int n = U();
            // One staged picture for website 294701 whose WordprssParent n should become the
            // photo's orig_id.
            site.Sql("INSERT INTO import_wordpress_photo_oc (photoname, importBatch, listthumb, fullpath, caption, keywords, websiteID, WordpressParent) "
                + "VALUES (@n, 'b1', '/thumb.jpg', '/full.jpg', 'Arrow caption', 'arrows', 294701, @p)", "@n", "arrow-" + n, "@p", n);
            // Generator is used because the page makes folders in the web root.
            Assert.Contains("IMPORT COMPLETE", Generator("/_Generator/ImportWordpressXMLPhoto.aspx"));
            // listthumb becomes PhotoUrl, fullpath PhotoUrl1, caption PhotoCaption and
            // WordpressParent orig_id.
            Assert.Equal("/thumb.jpg|/full.jpg|Arrow caption|" + n, Value("SELECT PhotoUrl || '|' || PhotoUrl1 || '|' || PhotoCaption || '|' || orig_id FROM stories "
                + "WHERE Category = 200 AND intData2 = 294701 AND LinkLine = @l", "@l", "TORRIRIA - arrow-" + n));
        }

        [Fact]
        public void RelatePhotosToArticles_relates_the_imported_photos_of_each_article_as_its_hero()
        {
            const int archery = 294701;
            // The article and one photo share an orig_id on the same website, and the story has no
            // image.
            int n = U(), single = Add(302, "LinkLine, intData2, orig_id, Story", "archery-" + n, archery, 5000000 + n, "<p>No image</p>");
            int photo = Add(200, "LinkLine, intData2, orig_id", "archery-photo-" + n, archery, 5000000 + n);
            // Two photos share the named article's orig_id; a third has that orig_id but another
            // website.
            int p1 = Add(200, "LinkLine, intData2, orig_id", "bow-1-" + n, archery, 6000000 + n), p2 = Add(200, "LinkLine, intData2, orig_id", "bow-2-" + n, archery, 6000000 + n);
            int foreign = Add(200, "LinkLine, intData2, orig_id", "bow-3-" + n, archery + 1, 6000000 + n);
            // The story's image class names p2's id, which decides the order below.
            int named = Add(302, "LinkLine, intData2, orig_id, Story", "bows-" + n, archery, 6000000 + n, "<p><img class=\"size-full wp-image-" + p2 + "\" src=\"b.jpg\" /></p>");
            // The page reports completion once it has related the photos.
            Assert.Contains("IMPORT COMPLETE", site.GetText("/_Generator/RelatePhotosToArticles.aspx"));
            // A lone matching photo becomes the hero at sequence 1.
            Assert.Equal("1/1", Related(single, photo, 200, 2));
            Assert.Equal("1/1", Related(named, p2, 200, 2));   // the photo its story shows comes first
            Assert.Equal("1/2", Related(named, p1, 200, 2));
            Assert.Equal("0/", Related(named, foreign, 200, 2));   // a photo of another website
        }

        [Fact]
        public void RelateArticlesToStates_relates_each_article_to_the_states_in_its_keywords()
        {
            const int gameAndFish = 181647;
            // Two states of the same website, told apart by their Headline.
            int n = U(), state = Add(124, "LinkLine, Headline, intData2", "state-" + n, "Statey" + n, gameAndFish), other = Add(124, "LinkLine, Headline, intData2", "state-b-" + n, "Otherstate" + n, gameAndFish);
            // The state appears in the middle of the keyword list here, first in the next
            // article's list.
            int article = Add(302, "LinkLine, intData2, Keywords", "gaf-" + n, gameAndFish, "deer, Statey" + n + ", hunting");
            int first = Add(302, "LinkLine, intData2, Keywords", "gaf-first-" + n, gameAndFish, "Statey" + n + ", turkey");
            // The page only answers its own name, so the relations are checked below.
            Assert.Contains("RelateArticlesToStates", site.GetText("/_Generator/RelateArticlesToStates.aspx"));
            // A state in the keywords is related as type 124 sub 15 at sequence 1.
            Assert.Equal("1/1", Related(article, state, 124, 15));
            Assert.Equal("1/1", Related(first, state, 124, 15));   // a state named first in the keywords
            Assert.Equal("0/", Related(article, other, 124, 15));
        }

        // ---- affiliates

        [Fact]
        public void BingoCard_downloads_the_bingo_card_pdf()
        {
            // site.Get answers the raw response so headers and bytes can be checked.
            var response = site.Get("/affiliates/bingo/bingo_card.aspx");
            Assert.Equal("application/pdf", response.Content.Headers.ContentType.MediaType);
            // ContentDisposition is null when the header could not be parsed, so the raw header
            // values are searched instead.
            Assert.Contains("filename=BingoCard.pdf", response.Content.Headers.ContentDisposition?.ToString() ?? string.Join(";", response.Content.Headers.GetValues("Content-Disposition")));
            // The download must be byte for byte the PDF file stored under the web root.
            Assert.Equal(File.ReadAllBytes(Path.Combine(Site.Root, "src/SyroVia/bingo/BIngoCard_v03.pdf")), response.Content.ReadAsByteArrayAsync().Result);
        }
    }
}
