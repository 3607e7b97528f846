/*
 * Exercises the site's public pages end to end over HTTP: each test seeds rows through the shared
 * Site fixture, requests a page with Get or Text, and asserts on the status code, the Location
 * header or the body. Add fills Archived, StartPublishDate and EndPublishDate on every row it
 * makes, and the helpers Show, Video, Person, Listing, GenreListing and Website build on it,
 * wiring rows together through Relate. Unique hands out increasing numbers that tests write into
 * titles, so each assertion matches only what its own test made, even though every test shares the
 * fixture's data. Pages of websites 50 and 52 are fetched through site.Magazine and site.Portal;
 * all others go through a client on Site.Address.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

namespace SyroVia.Tests
{
    /// <summary>
    /// The public pages of src/SyroVia from OnlineExclusiveEpisodeListing to WriteSitemapXMLFile, opened as a visitor opens them on the
    /// site's own network website (Site.SeedWebsite); pages that take a website id get a website of their own, and the pages of magazine
    /// and portal websites are opened on the site's magazine and portal deployments (site.Magazine, site.Portal).
    /// </summary>
    [Collection("site")]
    public class PageTestsB
    {
        /// <summary>
        /// The collection fixture is shared with every class in the "site" collection, so rows
        /// added here stay visible to later tests. Most tests leave their rows in place; only a few
        /// reset or delete what they changed.
        /// </summary>
        readonly Site site;
        /// <summary>
        /// xUnit builds a new instance of this class for each test and passes in the same fixture
        /// instance every time.
        /// </summary>
        public PageTestsB(Site site) { this.site = site; }

        /// <summary>
        /// Static, so all instances share one counter. The seed is drawn from 100000 up to but not
        /// including 900000, which makes it unlikely that two runs against the same data reuse a
        /// title.
        /// </summary>
        static int unique = new Random().Next(100000, 900000);
        /// <summary>
        /// Interlocked.Increment gives each call a distinct number even when it is called from
        /// several threads. A seed of 123456 yields 123457 on the first call, then 123458.
        /// </summary>
        static int Unique() => System.Threading.Interlocked.Increment(ref unique);

        /// <summary>A stories row of the given type, published; cols names further columns, given in values.</summary>
        int Add(int category, string name, string cols = null, params object[] values) =>
            site.AddStory(category, name, "Archived, StartPublishDate, EndPublishDate" + (string.IsNullOrEmpty(cols) ? "" : ", " + cols),
                new object[] { 1, "2020-01-01", "2099-01-01" }.Concat(values).ToArray());

        /// <summary>
        /// ContentID is the parent row and RelatedID the child. ContentType takes category,
        /// SubContentType takes the slot the reading page looks in, and Sequence orders rows within
        /// a slot. Direction matters: Video relates the show to the video, while GenreListing makes
        /// each clip the ContentID and the genre the RelatedID.
        /// </summary>
        void Relate(int content, int related, int category, int sub = 0, int sequence = 1) =>
            site.Sql("INSERT INTO RelatedContent (ContentID, RelatedID, ContentType, SubContentType, Sequence) VALUES (@c, @r, @t, @s, @q)",
                "@c", content, "@r", related, "@t", category, "@s", sub, "@q", sequence);

        /// <summary>A show of website 1 (or of website).</summary>
        int Show(string title, int website = 1, string cols = null, params object[] values) =>
            Add(306, "show", "Title, intData2, Story, StringData3, URL" + (cols == null ? "" : ", " + cols),
                new object[] { title, website, "Story of " + title, "About " + title, "show" }.Concat(values).ToArray());

        /// <summary>A video of the show in its videos slot (6), season 1.</summary>
        int Video(int show, string title, int episode = 1, int website = 1)
        {
            // The values follow the column list: title into Headline and LargeSubhead, show into
            // intData1, website into intData2, season 1 into intData3 and episode into intData4.
            // For episode 2 of show 500 on website 1 the row carries intData1 = 500, intData2 = 1,
            // intData3 = 1 and intData4 = 2.
            int id = Add(202, "video", "Headline, LargeSubhead, Filename, intData1, intData2, intData3, intData4, PhotoUrl1", title, title, "video", show, website, 1, episode, "/img/t.jpg");
            // Slot 6 holds the show's videos, and Sequence is the episode number, so Sequence
            // order follows episode order.
            Relate(show, id, 202, 6, episode);
            return id;
        }

        /// <summary>
        /// The website is fixed at 1 in intData2, so people made for magazine tests still belong to
        /// website 1.
        /// </summary>
        int Person(string name) => Add(312, "person", "Headline, Filename, intData2", name, "person", 1);

        /// <summary>A listing of website 1 (or of the website that an intData2 column names) with a main menu item, which listing pages read.</summary>
        int Listing(string title, string cols = null, params object[] values)
        {
            // Prepends intData2 = 1 unless the caller's columns already name intData2. For
            // example, Listing("X", "PhotoCaption", "Videos") becomes the columns "intData2,
            // PhotoCaption" with the values 1 and "Videos". The check is a substring test, so any
            // column name containing intData2 counts.
            if (cols == null || !cols.Contains("intData2")) { cols = "intData2" + (cols == null ? "" : ", " + cols); values = new object[] { 1 }.Concat(values).ToArray(); }
            // Headline, Title and LargeSubhead all take the title; the caller's columns and values
            // follow these three.
            int id = Add(300, "listing", "Headline, Title, LargeSubhead, " + cols, new object[] { title, title, title }.Concat(values).ToArray());
            // Relates the fixed row 3 as the listing's main menu item (ContentType 104, slot 0).
            // Every listing made here shares that one row.
            Relate(id, 3, 104, 0);
            return id;
        }

        /// <summary>A listing on a genre (RelatedGenre) with the genre's videos; returns the listing, genre in genre.</summary>
        int GenreListing(string title, out int genre, int website, params string[] videos)
        {
            // PhotoCaption RelatedGenre, StringData10 Publish_Date_Desc and City video set how the
            // listing gathers its videos. Because intData2 appears in the columns, Listing adds no
            // website of its own, and the listing belongs to the website passed in.
            int n = Unique(), listing = Listing(title, "PhotoCaption, StringData10, City, intData2", "RelatedGenre", "Publish_Date_Desc", "video", website);
            // The genre is a category 112 row on the same website, and its headline carries the
            // Unique number.
            genre = Add(112, "genre", "Headline, intData2", "Genre " + n, website);
            // The link goes both ways: listing to genre in slot -1, and genre back to listing as
            // ContentType 300 in slot 2.
            Relate(listing, genre, 112, -1);
            Relate(genre, listing, 300, 2);
            // Each clip is made on the website with PhotoUrl1 set. It is then related as ContentID
            // clip, RelatedID genre, ContentType 112, slot 2; these are exactly the rows that
            // Videos reads back.
            foreach (string v in videos) Relate(Add(202, "clip", "Headline, LargeSubhead, Filename, intData2, PhotoUrl1", v, v, "clip", website, "/img/t.jpg"), genre, 112, 2);
            return listing;
        }

        /// <summary>A website of its own of the given type with its magazine home page.</summary>
        int Website(string type, out int home)
        {
            // A category 100 row whose SubTitle is the type, URL is webN.test and Association is
            // webN. For N = 123460 the URL is web123460.test. Because N comes from Unique, each
            // call makes a fresh website.
            int n = Unique(), web = Add(100, "web" + n, "Headline, SubTitle, URL, Association", "Web " + n, type, "web" + n + ".test", "web" + n);
            // The home page (category 326) is created and assigned to the out parameter inside the
            // argument list. It is then related from the website in slot 10.
            Relate(web, home = Add(326, "home", "Headline", "Home " + n), 326, 10);
            return web;
        }

        /// <summary>
        /// Sends a cookie-less GET that does not follow redirects, so callers see a 301 or 302 and
        /// its Location header directly. When deployment is given, the request goes through that
        /// client, and the local client is only disposed.
        /// </summary>
        HttpResponseMessage Get(string path, HttpClient deployment = null)
        {
            // Relative paths resolve against Site.Address when no deployment client is passed.
            using (var client = new HttpClient(new HttpClientHandler { UseCookies = false, AllowAutoRedirect = false }) { BaseAddress = new Uri(Site.Address) })
            {
                // Blocks on Result. A relative path works only because the chosen client has a
                // BaseAddress.
                var response = (deployment ?? client).GetAsync(path).Result;
                // Buffers the body before the using block disposes the local client, so callers
                // can still read Content after Get returns.
                response.Content.LoadIntoBufferAsync().Wait();
                return response;
            }
        }

        string Text(string path, HttpClient deployment = null)
        {
            var r = Get(path, deployment);
            // Reads the body before asserting, so a failed status carries the page in its message,
            // such as "/x answered 500: ...".
            string body = r.Content.ReadAsStringAsync().Result;
            // A 3xx answer also fails here, since IsSuccessStatusCode is true only for 200 to 299.
            // Tests that expect a redirect call Get instead.
            Assert.True(r.IsSuccessStatusCode, path + " answered " + (int)r.StatusCode + ": " + body);
            return body;
        }

        /// <summary>
        /// Local time minus the given minutes, in the format the stories table is updated with.
        /// Ago(2) is earlier than Ago(1), and the RSS test relies on that to order its two
        /// articles.
        /// </summary>
        static string Ago(int minutes) => DateTime.Now.AddMinutes(-minutes).ToString("yyyy-MM-dd HH:mm:ss");

        /// <summary>
        /// Returns the clips that GenreListing related to the genre in slot 2, as ints in ascending
        /// ContentID order, so [0] is the lowest id.
        /// </summary>
        int[] Videos(int genre) => site.Sql("SELECT ContentID FROM RelatedContent WHERE RelatedID = @g AND ContentType = 112 AND SubContentType = 2 ORDER BY ContentID", "@g", genre)
            .Rows.Cast<System.Data.DataRow>().Select(r => Convert.ToInt32(r[0])).ToArray();

        /// <summary>
        /// Null when the answer has no Location header. OriginalString keeps a relative redirect as
        /// the page wrote it, such as "/show/moved/42".
        /// </summary>
        static string Location(HttpResponseMessage r) => r.Headers.Location?.OriginalString;

        /// <summary>
        /// Asserts each text on its own, so a failure names the first text that is missing.
        /// </summary>
        static void ContainsAll(string body, params string[] texts) { foreach (string t in texts) Assert.Contains(t, body); }

        /// <summary>
        /// Both paths take the show id in {0}. The final 1 is the season, which matches the season
        /// that Video stores.
        /// </summary>
        [Theory]
        [InlineData("/showepisodelisting/show/{0}/1")]
        [InlineData("/onlineexclusiveepisodelisting/show/{0}/1")]
        public void Episode_listings_show_the_episodes_of_the_season(string path)
        {
            // The show is on website 1, and the default client's requests are answered for that
            // website.
            int n = Unique(), show = Show("Bass Show " + n);
            Video(show, "Episode Alpha " + n, 1);
            Video(show, "Episode Beta " + n, 2);
            ContainsAll(Text(string.Format(path, show)), "Episode Alpha " + n, "Episode Beta " + n);
        }

        [Theory]
        [InlineData("/onlineexclusivehosts/show/{0}")]
        [InlineData("/showhostlisting.aspx?show-id={0}")]
        public void Host_pages_show_the_hosts_of_the_show(string path)
        {
            // The host is a person row, and the show is a category 306 row on website 1.
            int n = Unique(), show = Show("Host Show " + n), host = Person("Hank Host " + n);
            // The host hangs off the show as ContentType 312 in slot 3.
            Relate(show, host, 312, 3);
            Relate(host, Add(102, "personality-menu", "Headline", "Hank Menu " + n), 102, 6); // and the show has no sub menu
            Assert.Contains("Hank Host " + n, Text(string.Format(path, show)));
        }

        [Fact]
        public void Show_shows_the_show_in_the_network_master()
        {
            // One video in slot 6 gives the show page something to list under the show.
            int n = Unique(), show = Show("Walleye Show " + n);
            Video(show, "Walleye Clip " + n);
            string body = Text("/show/show/" + show);
            // A regex, so only whitespace may come between <title> and the show's title.
            Assert.Matches("<title>\\s*Walleye Show " + n, body);
            Assert.Contains("Walleye Clip " + n, body);
            Assert.Contains("&copy; SyroVia", body); // the network master's footer, from the website's copyright line
        }

        [Fact]
        public void ShowAbout_shows_the_story_and_description()
        {
            // Show writes "Story of <title>" into Story and "About <title>" into StringData3, and
            // the about page must render both.
            int n = Unique(), show = Show("About Show " + n);
            ContainsAll(Text("/show/show/about/" + show), "Story of About Show " + n, "About About Show " + n);
        }

        [Fact]
        public void showvideolisting_shows_the_videos_of_the_show()
        {
            // Both episodes are in season 1, in slot 6 with sequence 1 and 2.
            int n = Unique(), show = Show("Video Show " + n);
            Video(show, "Clip One " + n, 1);
            Video(show, "Clip Two " + n, 2);
            ContainsAll(Text("/show/show/videos/" + show), "Clip One " + n, "Clip Two " + n);
        }

        [Fact]
        public void showphotos_shows_the_photos_of_the_shows_gallery()
        {
            // The gallery (category 134) hangs off the show in slot 5, and the photo (category
            // 200) hangs off the gallery in slot 3. The page reaches the photo through both hops.
            int n = Unique(), show = Show("Photo Show " + n), gallery = Add(134, "gallery", "Headline, LargeSubhead, intData2", "Gallery " + n, "Gallery " + n, 1);
            Relate(show, gallery, 134, 5);
            Relate(gallery, Add(200, "photo", "Headline, PhotoUrl, PhotoCaption", "Bass Photo " + n, "/img/bass.jpg", "A big bass"), 200, 3);
            Assert.Contains("Bass Photo " + n, Text("/show/show/photos/" + show));
        }

        [Fact]
        public void ShowVideoDetail_shows_the_video()
        {
            int n = Unique(), show = Show("Detail Show " + n);
            // Gives the show a genre in slot 0 before its videos are made. The next test covers a
            // show without one.
            Relate(show, Add(112, "genre", "Headline, intData2", "Genre " + n, 1), 112, 0);
            int video = Video(show, "Detail Clip " + n, 1);
            Video(show, "Other Clip " + n, 2);
            // The path segments after videos are the show id, season 1 and the chosen video's id.
            // The show's other clip exists so the page has more than one episode.
            Assert.Contains("Detail Clip " + n, Text("/show/show/videos/" + show + "/1/" + video));
        }

        [Fact]
        public void ShowVideoDetail_shows_the_video_of_a_show_without_a_genre()
        {
            // No genre is related to this show, and the page must still answer.
            int n = Unique(), show = Show("Plain Show " + n), video = Video(show, "Plain Clip " + n);
            Assert.Contains("Plain Clip " + n, Text("/show/show/videos/" + show + "/1/" + video));
        }

        [Fact]
        public void showcontent_shows_the_content_page_of_the_show()
        {
            // The sponsor row is related in slot 9. Without a content-id, the page must show its
            // story.
            int n = Unique(), show = Show("Content Show " + n), content = Add(304, "sponsor", "Headline, LargeSubhead, Story, intData2", "Sponsor", "Sponsors", "Sponsor story " + n, 1);
            int social = Add(304, "social", "Headline, LargeSubhead, Story, intData2", "Social", "Social", "Social story " + n, 1);
            Relate(show, content, 304, 9);
            // The social row is related in slot 11 with sequence 2, and the page reaches it only
            // by naming it in content-id.
            Relate(show, social, 304, 11, 2);
            Assert.Contains("Sponsor story " + n, Text("/showcontent.aspx?show-id=" + show));
            Assert.Contains("Social story " + n, Text("/showcontent.aspx?show-id=" + show + "&content-id=" + social));
            // The oldurl is the exact path and query of the request. This page answers it with 302
            // Found, unlike the 301 of the old show pages below.
            site.Sql("INSERT INTO redirects_new (active, oldurl, newurl, websiteid) VALUES (1, @o, @n, 1)", "@o", "/showcontent.aspx?show-id=" + show + "&old=1", "@n", "/show/moved/" + show);
            // Get, not Text, because Text fails on any 3xx answer.
            var moved = Get("/showcontent.aspx?show-id=" + show + "&old=1");
            Assert.Equal(HttpStatusCode.Found, moved.StatusCode);
            Assert.Equal("/show/moved/" + show, Location(moved));
        }

        [Theory]
        [InlineData("/showhosts.aspx?show-id={0}")]
        [InlineData("/show/moved-show/hosts/{0}")]
        [InlineData("/showvideos.aspx?show-id={0}")]
        [InlineData("/show/moved-show/about/{0}")]
        [InlineData("/show/moved-show/videos/{0}/1/1")]
        public void Old_show_pages_redirect_to_the_new_address(string path)
        {
            int n = Unique(), show = Show("Moved Show " + n);
            // Each row maps the formatted old path to /show/moved/<id> on website 1. In the last
            // case only {0} is filled; the season and video segments stay 1/1.
            site.Sql("INSERT INTO redirects_new (active, oldurl, newurl, websiteid) VALUES (1, @o, @n, 1)", "@o", string.Format(path, show), "@n", "/show/moved/" + show);
            var response = Get(string.Format(path, show));
            // These old addresses answer 301 Moved Permanently with the redirect's newurl as
            // given.
            Assert.Equal(HttpStatusCode.MovedPermanently, response.StatusCode);
            Assert.Equal("/show/moved/" + show, Location(response));
        }

        [Theory]
        [InlineData("/showlisting/{0}")]
        [InlineData("/ShowListingSeeMore.aspx?websiteid=1&listing-id={0}&take=10&page=1")]
        public void Show_listings_show_the_shows_of_the_listing(string path)
        {
            // PhotoCaption RelatedShows and StringData10 Related_Sequence make the listing read
            // related shows. The next line relates a show to it as ContentType 306 in slot 10.
            int n = Unique(), listing = Listing("All Shows " + n, "PhotoCaption, StringData10", "RelatedShows", "Related_Sequence");
            Relate(listing, Show("Listed Show " + n), 306, 10);
            Assert.Contains("Listed Show " + n, Text(string.Format(path, listing)));
        }

        [Fact]
        public void ShowVideoListingSeeMore_lists_the_videos_of_the_show()
        {
            int n = Unique(), show = Show("See More Show " + n);
            Video(show, "More One " + n, 1);
            Video(show, "More Two " + n, 2);
            // The see-more page gets websiteid, showid, take, page and start in its query, rather
            // than from path segments.
            ContainsAll(Text("/ShowVideoListingSeeMore.aspx?websiteid=1&showid=" + show + "&take=10&page=1&start=0"), "More One " + n, "More Two " + n);
        }

        [Fact]
        public void VideosByGenre_shows_the_videos_of_the_genre()
        {
            // The genre is discarded; this page is reached through the listing alone.
            int n = Unique(), listing = GenreListing("Genre Videos " + n, out _, 1, "Genre One " + n, "Genre Two " + n);
            ContainsAll(Text("/videosbygenre/" + listing), "Genre One " + n, "Genre Two " + n);
        }

        [Fact]
        public void VideoDetail_shows_the_video()
        {
            // A category 202 row tied to no show. Its address is /videodetail/<name>/0/<id>.
            int n = Unique(), video = Add(202, "lone-clip", "Headline, LargeSubhead, Largesubhead1, intData2", "Lone Clip " + n, "Lone Clip " + n, "teaser", 1);
            Assert.Contains("Lone Clip " + n, Text("/videodetail/lone-clip/0/" + video));
        }

        [Fact]
        public void ProgramBlockListing_shows_the_program_blocks()
        {
            int n = Unique(), listing = Listing("Blocks " + n);
            // The block is not related to the listing. Only its intData2 of 1 ties it to the
            // website whose listing the page is given.
            Add(316, "block", "Headline, Title, StringData4, intData2", "Monday Block " + n, "Monday Block " + n, "Mondays", 1);
            Assert.Contains("Monday Block " + n, Text("/ProgramBlockListing.aspx?listing-id=" + listing));
        }

        [Fact]
        public void PromoListing_shows_the_promos_of_the_listing()
        {
            int n = Unique(), listing = Listing("Promos " + n);
            // The promo (category 110) hangs off the listing in slot 1.
            Relate(listing, Add(110, "promo", "Headline, intData2", "Summer Promo " + n, 1), 110, 1);
            Assert.Contains("Summer Promo " + n, Text("/promolisting.aspx?listing-id=" + listing));
        }

        [Fact]
        public void Personalities_shows_the_people_of_each_child_listing()
        {
            int n = Unique(), listing = Listing("Personalities " + n), pros = Listing("Network Pros"), others = Listing("Contributors " + n);
            // Both child listings hang off the parent as ContentType 300 in slot 26, with sequence
            // 1 and 2. Each child has its person in slot -1.
            Relate(listing, pros, 300, 26, 1);
            Relate(listing, others, 300, 26, 2);
            Relate(pros, Person("Pat Pro " + n), 312, -1);
            Relate(others, Person("Carl Contributor " + n), 312, -1);
            ContainsAll(Text("/personalities.aspx?listing-id=" + listing), "Pat Pro " + n, "Carl Contributor " + n);
        }

        [Fact]
        public void RSSFeed_lists_the_newest_articles_of_the_website_first()
        {
            int n = Unique();
            // Each article is added and then its StartPublishDate is moved back: Bass Tips to 2
            // minutes ago and Deer Season to 1 minute ago, which makes Deer Season the newer one.
            foreach (var (h, ago) in new[] { ("Bass Tips " + n, 2), ("Deer Season " + n, 1) })
                site.Sql("UPDATE stories SET StartPublishDate = @d WHERE ID = @id", "@d", Ago(ago),
                    "@id", Add(302, "article", "Headline, LargeSubhead, Largesubhead1, Filename, intData2", h, h, "teaser", "article", 1));
            // Deer Season's item must come before Bass Tips'. Without a singleline option, '.'
            // does not match a newline, so both items must sit on one line of the feed.
            Assert.Matches("<item><title>Deer Season " + n + "</title>.*<item><title>Bass Tips " + n + "</title>", Text("/RSSFeed.aspx?websiteid=1"));
            // With take=1, the feed must hold exactly one <item>.
            Assert.Single(Regex.Matches(Text("/RSSFeed.aspx?websiteid=1&take=1"), "<item>").Cast<Match>());
        }

        [Fact]
        public void sitemap_lists_the_menu_addresses_and_expands_show_templates()
        {
            int n = Unique(), show = Show("Map Show " + n);
            // A menu item (category 104) whose URL is a plain path carrying the Unique number.
            Add(104, "item", "Headline, URL, intData2", "Fishing", "/fishing-" + n, 1);
            // A templated URL. The regex that follows accepts any slug for {showname} but requires
            // this show's id in place of {id}.
            Add(104, "item", "Headline, URL, intData2", "Show About", "/show/{showname}/about/{id}?n=" + n, 1);
            string xml = Text("/sitemap.aspx");
            Assert.Contains("<loc>http://127.0.0.1:8080/fishing-" + n + "</loc>", xml);
            Assert.Matches("<loc>http://127.0.0.1:8080/show/[^/]+/about/" + show + "\\?n=" + n + "</loc>", xml);
            // a site of another type lists a show template that names its show by the show's address, not as the template
            int item = Add(104, "item", "Headline, URL, intData2", "Map Show", "/show/{showname}/" + show, 1);
            // Website 1's SubTitle becomes Portal for one request. The finally block restores
            // Network and sets Archived to 0 on the extra menu item, which Add had set to 1, even
            // if the request fails.
            site.Sql("UPDATE stories SET SubTitle = 'Portal' WHERE ID = 1");
            try { xml = Text("/sitemap.aspx"); }
            finally { site.Sql("UPDATE stories SET SubTitle = 'Network' WHERE ID = 1; UPDATE stories SET Archived = 0 WHERE ID = @i", "@i", item); }
            // [^/{]+ rejects a slug that still holds the literal template, so the show's address
            // must name it.
            Assert.Matches("<loc>http://127.0.0.1:8080/show/[^/{]+/" + show + "</loc>", xml);
            Assert.DoesNotContain("{showname}", xml);
        }

        [Fact]
        public void sitemap_video_page_lists_the_videos()
        {
            int n = Unique();
            // URL holds the content location, PhotoUrl1 the thumbnail and StringData2 the
            // description. The assertion checks the exact order of the loc and video elements for
            // this one clip.
            int video = Add(202, "map-clip", "Headline, LargeSubhead, Filename, URL, PhotoUrl1, StringData2, intData2", "Map Clip " + n, "Map Clip " + n, "map-clip-" + n, "http://127.0.0.1/v.mp4", "/img/t.jpg", "desc", 1);
            Assert.Contains("<url><loc>http://127.0.0.1:8080/videodetail/map-clip-" + n + "/0/" + video + "</loc><video:video><video:thumbnail_loc>/img/t.jpg</video:thumbnail_loc><video:title>Map Clip " + n
                + "</video:title><video:description>desc</video:description><video:content_loc>http://127.0.0.1/v.mp4</video:content_loc>", Text("/sitemap_video_page.aspx"));
        }

        [Fact]
        public void VideoRelatedJSON_lists_the_videos_of_the_show()
        {
            int n = Unique(), show = Show("Json Show " + n);
            Video(show, "Json Clip " + n);
            // The page's JSON has an items array whose title fields are compared to a one-element
            // sequence, so an extra item also fails the test.
            var items = JObject.Parse(Text("/VideoRelatedJSON.aspx?format=json&showid=" + show + "&websiteID=1&videoid=0&take=5&page=1"))["items"];
            Assert.Equal(new[] { "Json Clip " + n }, items.Select(i => (string)i["title"]));
        }

        [Fact]
        public void schedulepage_matches_todays_schedule_to_the_shows()
        {
            int n = Unique();
            string today = DateTime.Today.ToString("yyyy-MM-dd");
            // Website 1262 is a category 100 row with a fixed id and SubTitle Network, addressed
            // at the test host.
            site.Sql("INSERT INTO stories (ID, Category, Headline, SubTitle, URL) VALUES (1262, 100, 'DalmeDex', 'Network', '127.0.0.1:8080')");
            // Website 1263 is set up the same way; it is used later in this test with the
            // first-airing flag set.
            site.Sql("INSERT INTO stories (ID, Category, Headline, SubTitle, URL) VALUES (1263, 100, 'BelviTro', 'Network', '127.0.0.1:8080')");
            // StringData14 carries the show's title, and intData2 puts it on website 1262. The
            // schedule row's sch_ShowTitle uses the same text.
            Add(306, "show", "Title, StringData14, intData2, URL", "Sched Show " + n, "Sched Show " + n, 1262, "sched-show");
            // Two airings today: one at 20:00:00 for the known show, and one at 21:00 for a title
            // no show carries. The page must write the second as 21:00:00.
            site.Sql("INSERT INTO Schedule (websiteID, sch_Date, sch_StartTime, sch_ShowTitle, sch_EpisodeTitle, sch_Description) VALUES (1262, @d, '20:00:00', @s, @e, 'x'), (1262, @d, '21:00', @u, 'Lost', 'x')",
                "@d", today, "@s", "Sched Show " + n, "@e", "Spawning " + n, "@u", "Unknown Show " + n);
            // reset=1 is passed with each request so the page works from the Schedule rows just
            // written.
            string xml = Text("/schedulepage.aspx?websiteid=1262&reset=1");
            // <new></new> is empty here because the airing has no first-airing flag yet.
            Assert.Matches("<showing><showTime>[^<]* 20:00:00</showTime>.*?<title>Sched Show " + n + "</title><new></new><episodeTitle>Spawning " + n + "</episodeTitle>", xml);
            // The unknown title lands under <unmatched> with the reason text the page gives when
            // no show matches.
            Assert.Matches("<unmatched><showTime>[^<]* 21:00:00</showTime>.*?<title>Unknown Show " + n + "</title>.*?<reason>Could not match keys</reason>", xml);
            // site 1263 keeps the airing's first-airing flag on a matched showing
            site.Sql("UPDATE Schedule SET sch_IsFirstAiring = 1 WHERE sch_EpisodeTitle = @e", "@e", "Spawning " + n);
            // The same show is added on website 1263. After the flag is set above, that website's
            // answer carries <new>True</new> on the matched showing.
            Add(306, "show", "Title, StringData14, intData2, URL", "Sched Show " + n, "Sched Show " + n, 1263, "sched-show");
            Assert.Matches("<showing><showTime>[^<]* 20:00:00</showTime>.*?<title>Sched Show " + n + "</title><new>True</new><episodeTitle>Spawning " + n + "</episodeTitle>", Text("/schedulepage.aspx?websiteid=1263&reset=1"));
        }

        /// <summary>Signs in on SearchAllLogin's form through the site's client, which keeps the session cookie; answers the page.</summary>
        string SearchLogin(string user, string pass, out HttpResponseMessage response)
        {
            // The form is fetched without cookies only to copy its hidden fields into the post.
            string form = Get("/SearchAllLogin.aspx").Content.ReadAsStringAsync().Result;
            // The regex requires the type, name, id and value attributes in exactly that order;
            // inputs written any other way are skipped. Values are HTML-decoded before they are
            // posted again.
            var fields = Regex.Matches(form, "<input type=\"hidden\" name=\"([^\"]*)\" id=\"[^\"]*\" value=\"([^\"]*)\"").Cast<Match>()
                .ToDictionary(m => m.Groups[1].Value, m => WebUtility.HtmlDecode(m.Groups[2].Value));
            fields["osgusername"] = user;
            fields["osgpassword"] = pass;
            fields["SubmitBtn"] = "Submit";
            // Posts through site.Http, whose cookie is what later requests rely on. The test
            // expects a 302 here, so that client does not follow the redirect.
            response = site.Http.PostAsync("/SearchAllLogin.aspx", new FormUrlEncodedContent(fields)).Result;
            return response.Content.ReadAsStringAsync().Result;
        }

        [Fact]
        public void SearchAllLogin_lets_in_only_the_search_account()
        {
            // Without the session cookie, the admin page sends the visitor to the login page.
            Assert.Equal("/SearchAllLogin.aspx", Location(Get("/Admin/SearchAll.aspx")));
            SearchLogin("search", "search", out var ok);
            Assert.Equal(HttpStatusCode.Found, ok.StatusCode);
            Assert.Equal("/Admin/SearchAll.aspx", Location(ok));
            // A wrong password is answered with the form again, carrying the error text with
            // status 200, not with a redirect.
            Assert.Contains("Invalid Username and/or Password", SearchLogin("search", "wrong", out var refused));
            Assert.Equal(HttpStatusCode.OK, refused.StatusCode);
        }

        /// <summary>Pages that show nothing of the database's (the sitemaps are static, the network website has no trending articles for PopularSeeMore) answer on the
        /// network website; the ticker says it is no portal's.</summary>
        [Theory]
        [InlineData("/PopularSeeMore.aspx?websiteid=1&take=5&page=1", "")]
        [InlineData("/sitemap_home.aspx", "")]
        [InlineData("/sitemap_news.aspx", "")]
        [InlineData("/ticker-article-feed.aspx", "<!-- Website is not BelviTro Plus -->")]
        public void Pages_without_content_of_their_own_answer(string path, string text) => Assert.Contains(text, Text(path));

        [Fact]
        public void PopularSeeMore_lists_the_trending_articles_of_the_magazine_home_page()
        {
            // A magazine website of its own, whose home page is the parent of the trending
            // articles.
            int mag = Website("magazine", out int home), n = Unique();
            foreach (var (title, i) in new[] { ("Popular One " + n, 1), ("Popular Two " + n, 2) })
                Relate(home, Add(302, "popular", "Headline, LargeSubhead, Largesubhead1, Filename, intData2", title, title, "t", "popular", mag), 302, 17, i);
            ContainsAll(Text("/PopularSeeMore.aspx?websiteid=" + mag + "&take=5&page=1"), "Popular One " + n, "Popular Two " + n);
        }

        /// <summary>The search runs in the browser: Search-Results carries the title of the website's home page (Site.SeedWebsite).</summary>
        [Fact]
        public void Search_Results_has_the_home_pages_title() => Assert.Contains("<title>SyroVia Outdoor Television</title>", Text("/Search-Results.aspx"));

        [Fact]
        public void Video_iframeV9_plays_the_video_with_the_websites_player_but_no_premium_video()
        {
            int n = Unique(), web = Website("magazine", out _);
            // The category 130 row hangs off the website in slot 12 and gives the page a player
            // setting for this website.
            Relate(web, Add(130, "vod", "Headline", "VOD " + n), 130, 12);
            int video = Add(202, "frame-clip", "Headline, LargeSubhead, intData2", "Frame Clip " + n, "Frame Clip " + n, web);
            // The premium clip differs from the plain one only by intData6 = 392217, which is the
            // same value the other premium tests use.
            int premium = Add(202, "premium-clip", "Headline, LargeSubhead, intData2, intData6", "Premium Clip " + n, "Premium Clip " + n, web, 392217);
            // The page text joins the video id, its headline and a fixed player label, separated
            // by " - ".
            Assert.Contains(video + " - Frame Clip " + n + " - iFrame v9.1.3", Text("/Video_iframeV9.aspx?vid=" + video + "&wid=" + web));
            Assert.DoesNotContain("Premium Clip " + n, Text("/Video_iframeV9.aspx?vid=" + premium + "&wid=" + web));
        }

        /// <summary>A file of the magazine copy's web root, where website 1's settings name its schedule feeds (Site.SeedWebsite): the airings as a JSON array.</summary>
        void Feed(string file, params object[] airings) =>
            System.IO.File.WriteAllText(System.IO.Path.Combine(site.MagazineRoot, file), Newtonsoft.Json.JsonConvert.SerializeObject(airings));

        /// <summary>Schedule shows the asked day's episodes of website 1's schedule feed, each with a link to the show it names, under tabs
        /// for the coming week with the day's tab marked. The feed is kept a day at a time for the run: no other test asks for this day.</summary>
        [Fact]
        public void Schedule_shows_the_days_episodes_of_the_feed()
        {
            // The listing only gives the schedule page an id for its address; the airings come
            // from the feed file.
            int n = Unique(), show = Show("Feed Show " + n), listing = Listing("Schedule " + n);
            // Two days ahead, a day that, per the summary, no other test asks for.
            DateTime day = DateTime.Today.AddDays(2);
            // The anonymous objects serialize with the names SeriesTitle, EpisodeTitle,
            // airdatestarttime and showID. The second airing is a day later, so it must not
            // appear.
            Feed("schedule.json", new { SeriesTitle = "Feed Show " + n, EpisodeTitle = "Big Bass " + n, airdatestarttime = day.AddHours(20), showID = show },
                new { SeriesTitle = "Next Day Show " + n, EpisodeTitle = "Small Bass", airdatestarttime = day.AddDays(1).AddHours(20), showID = show });
            // ddd is the abbreviated day name in the current culture, such as "Wed". The tab shows
            // it upper-cased, followed by "MMM d".
            string ddd = day.ToString("ddd"), body = Text("/schedule/" + listing + "?day=" + ddd);
            Assert.Contains("<li><a href='/schedule/" + listing + "?day=" + ddd + "' class='active' aria-current='true'><strong>" + ddd.ToUpper() + "</strong>" + day.ToString("MMM d") + "</a></li>", body);
            // (?s) lets .*? cross lines. 20 hours into the day renders as 8:00 PM ET, and the View
            // Show link carries the show's id.
            Assert.Matches("(?s)<h2>8:00 <span><strong>PM</strong> ET</span></h2>.*?<h3>Feed Show " + n + "</h3>\\s*Big Bass " + n
                + ".*?<a href='/show/[^/']+/" + show + "' class='btn transparent blue' aria-label='View Show - Feed Show " + n + "'>View Show</a>", body);
            Assert.DoesNotContain("Next Day Show " + n, body);
        }

        /// <summary>ResetSchedule reads the feed of each of the coming seven days (one file answers every day here) and counts the episodes
        /// that air on that day.</summary>
        [Fact]
        public void ResetSchedule_counts_each_days_episodes_of_the_feed()
        {
            // Today, the next day and three days later are the days with known counts.
            DateTime today = DateTime.Today, second = today.AddDays(1), fourth = today.AddDays(3);
            // Every day's request is answered with this one file, so each day counts only the
            // airings whose rdate equals it: today 0, the next day 2 (20:00 and 21:00), and three
            // days later 1.
            Feed("reset-schedule.json", new[] { second.AddHours(20), second.AddHours(21), fourth.AddHours(20) }
                .Select(d => (object)new { SeriesTitle = "Reset Show", rdate = d.ToString("yyyy-MM-dd"), rtime = d.ToString("HH:mm") }).ToArray());
            // Builds the line the page writes for a day, such as "2 Episodes Updated for THU".
            string Count(int episodes, DateTime day) => episodes + " Episodes Updated for " + day.ToString("ddd").ToUpper();
            ContainsAll(Text("/ResetSchedule.aspx?listing-id=" + Listing("Reset " + Unique())), Count(0, today), Count(2, second), Count(1, fourth));
        }

        /// <summary>ProgramBlockDetail shows the block, the sidebar of the website's blocks from Monday to Sunday and the feed's shows of the
        /// block's day inside its window shifted an hour later (stored 19:00-21:00 lists 20:00-21:59), from today's block start onward.</summary>
        [Fact]
        public void ProgramBlockDetail_shows_the_block_and_the_feeds_shows_in_its_window()
        {
            int n = Unique();
            // Four days ahead, or five when that day is a Sunday. For example, if today is
            // Wednesday, four days ahead is Sunday, so day is Monday.
            DateTime day = DateTime.Today.AddDays(DateTime.Today.AddDays(4).DayOfWeek == DayOfWeek.Sunday ? 5 : 4); // not the Schedule test's day, not Sunday
            // DayOfWeek gives its English enum name whatever the culture, so the result reads like
            // "Mondays".
            string days = day.DayOfWeek + "s";
            // Date1 and Date2 hold the 19:00 to 21:00 window, and the page lists 20:00 to 21:59
            // after its one-hour shift. So Late Show at 21:30 is in, and Early Show at 19:30 is
            // out.
            int block = Add(316, "block", "Title, StringData3, Story, intData2, StringData4, StringData5, Date1, Date2",
                "Prime Block " + n, "Prime Teaser " + n, "Prime Story " + n, 1, days, days, "2020-01-01 19:00", "2020-01-01 21:00");
            // The Sunday block has no window. It only shows up in the sidebar.
            int sunday = Add(316, "block", "Title, intData2, StringData4, StringData5", "Sunday Block " + n, 1, "Sundays", "Sundays");
            // The third airing is at 20:30, inside the window, but a week before day, so it falls
            // before today's block start.
            Feed("schedule.json", new[] { ("Late Show " + n, day.AddHours(21.5)), ("Early Show " + n, day.AddHours(19.5)), ("Last Week Show " + n, day.AddDays(-7).AddHours(20.5)) }
                .Select(a => (object)new { SeriesTitle = a.Item1, DOW = days, airdatestarttime = a.Item2 }).ToArray());
            string body = Text("/programblock/" + block);
            ContainsAll(body, "Prime Block " + n, "Prime Teaser " + n, "Prime Story " + n, "Late Show " + n);
            // Because day is never Sunday, the prime block comes before the Sunday block in the
            // Monday-to-Sunday sidebar.
            Assert.Matches("<li><a href='/programblock/" + block + "'>Prime Block " + n + "</a></li>.*<li><a href='/programblock/" + sunday + "'>Sunday Block " + n + "</a></li>", body);
            Assert.DoesNotContain("Early Show " + n, body);
            Assert.DoesNotContain("Last Week Show " + n, body);
        }

        [Fact]
        public void SearchAll_shows_the_website()
        {
            // Signs in through site.Http, so site.GetText sends the session cookie with its
            // request.
            SearchLogin("search", "search", out _);
            Assert.Contains("SyroVia", site.GetText("/Admin/SearchAll.aspx"));
        }

        [Fact]
        public void RegenerateOldRedirects_writes_the_websites_redirects_into_the_file_its_setting_names()
        {
            int n = Unique();
            // A temporary folder for this run. The trailing slash matters because the file path is
            // built by appending oldRedirects.config to the folder.
            string folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "syrovia-redirects-" + n) + "/";
            System.IO.Directory.CreateDirectory(folder);
            // The GroupSettings row under redirectsFileLocation names the folder the page writes
            // into.
            site.Sql("INSERT INTO GroupSettings ([Group], [Key], [Value]) VALUES ('syrovia', 'redirectsFileLocation', @f)", "@f", folder);
            // The old and new urls are stored without a leading slash. The file entry gets the new
            // url with one, as in value="/show/bass/N".
            site.Sql("INSERT INTO redirects_new (active, oldurl, newurl, newtemplate, websiteid) VALUES (1, @o, @n, 'show', 1)", "@o", "old-bass-" + n, "@n", "show/bass/" + n);
            // Only the page's success is checked; the result is read from the file it wrote.
            Text("/RegenerateOldRedirects.aspx");
            Assert.Contains("<add key=\"old-bass-" + n + "\" value=\"/show/bass/" + n + "\" />", System.IO.File.ReadAllText(folder + "oldRedirects.config"));
            System.IO.Directory.Delete(folder, true);
        }

        [Fact]
        public void WriteSitemapXMLFile_writes_the_sitemap_of_each_website_with_a_sitemap_folder()
        {
            int web = Website("magazine", out _), n = Unique();
            string folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "syrovia-sitemaps-" + n) + "/";
            System.IO.Directory.CreateDirectory(folder);
            // INSERT ... SELECT keys the setting by the website's Association (webN), not by its
            // id.
            site.Sql("INSERT INTO GroupSettings ([Group], [Key], [Value]) SELECT Association, 'sitemap_filepath', @f FROM stories WHERE ID = @w", "@w", web, "@f", folder);
            int article = Add(302, "map-article", "Headline, LargeSubhead, Story, intData2", "Map Article " + n, "Map Article " + n, "x", web);
            // The page's own answer only confirms it ran; the sitemap file is what the next
            // assertion checks.
            Assert.Contains("Write Sitemap XML Files", Text("/WriteSitemapXMLFile.aspx"));
            // The file name is sitemap_ followed by the website's URL as read back from the
            // database, such as sitemap_web123460.test.xml. The article must appear in it under
            // /editorial/.
            Assert.Contains("/editorial/map-article-" + n + "/" + article, System.IO.File.ReadAllText(folder + "sitemap_" + site.Sql("SELECT URL FROM stories WHERE ID = @w", "@w", web).Rows[0][0] + ".xml"));
            System.IO.Directory.Delete(folder, true);
        }

        [Fact]
        public void VideoSeeMore_lists_the_trending_videos_of_the_magazine_after_the_first()
        {
            // The sub genre (category 114) and the trending listing both belong to the new
            // magazine website.
            int mag = Website("magazine", out int home), n = Unique(), sub = Add(114, "sub", "Headline, intData2", "Sub " + n, mag);
            int listing = Add(300, "trending", "Headline, Title, intData2", "Trending " + n, "Trending " + n, mag);
            // The sub genre gets a listing of its own in slot -1, which the page uses for each
            // video's sub genre.
            Relate(sub, Add(300, "sub-listing", "Headline, Title, intData2", "Sub Videos " + n, "Sub Videos " + n, mag), 300, -1);
            foreach (var (title, i) in new[] { ("Trend First " + n, 1), ("Trend Second " + n, 2), ("Trend Third " + n, 3) })
            {
                int v = Add(202, "trend", "Headline, LargeSubhead, intData2", title, title, mag);
                // The videos hang off the home page in slot 19 with sequence 1 to 3, and each is
                // tagged with the sub genre.
                Relate(home, v, 202, 19, i);
                Relate(v, sub, 114, -1);
            }
            // With list-type=trending the page skips the first trending video, so sequence 1 is
            // missing while 2 and 3 appear.
            string body = Text("/VideoSeeMore.aspx?websiteid=" + mag + "&listing-id=" + listing + "&take=7&page=1&list-type=trending");
            ContainsAll(body, "Trend Second " + n, "Trend Third " + n);
            Assert.DoesNotContain("Trend First " + n, body);
        }

        [Theory]
        [InlineData("PortalVideoGenreSeeMore.aspx")]
        [InlineData("RelatedVideosSeeMore.aspx")]
        public void Genre_see_more_pages_list_the_videos_of_the_genre(string page)
        {
            int n = Unique(), listing = GenreListing("Hunting " + n, out int genre, 1, "Portal One " + n, "Portal Two " + n);
            // Both pages get the listing and the genre explicitly in the query, with take=10 and
            // page=1.
            ContainsAll(Text("/" + page + "?websiteid=1&listing-id=" + listing + "&genreid=" + genre + "&take=10&page=1"), "Portal One " + n, "Portal Two " + n);
        }

        [Fact]
        public void VideoByGenreSeeMore_lists_the_videos_of_the_listings_genre()
        {
            int n = Unique(), listing = GenreListing("By Genre " + n, out _, 1, "By One " + n, "By Two " + n);
            // Only the listing is given; the page finds the genre through it.
            ContainsAll(Text("/VideoByGenreSeeMore.aspx?websiteid=1&listing-id=" + listing + "&take=7&page=1"), "By One " + n, "By Two " + n);
        }

        [Fact]
        public void VerticleListing_lists_the_related_articles()
        {
            // RelatedItems with Related_Sequence makes the listing read the items related to it.
            // The article is added in slot 0.
            int n = Unique(), listing = Listing("Vertical " + n, "PhotoCaption, StringData10", "RelatedItems", "Related_Sequence");
            Relate(listing, Add(302, "article", "Headline, LargeSubhead, Largesubhead1, Filename, intData2", "Vertical Story " + n, "Vertical Story " + n, "t", "article", 1), 302, 0);
            Assert.Contains("Vertical Story " + n, Text("/verticleListing.aspx?listing-id=" + listing));
        }

        [Fact]
        public void RegionReportListing_lists_the_reports_and_news_of_the_region()
        {
            // The type (category 138) and sub (category 140) rows both hang off the listing in
            // slot -1.
            int n = Unique(), listing = Listing("Region " + n), type = Add(138, "type", "Headline", "Fishing"), sub = Add(140, "sub", "Headline", "Lake Reports " + n);
            Relate(listing, type, 138, -1);
            Relate(listing, sub, 140, -1);
            foreach (var (topic, story) in new[] { ("Fishing Report", "Erie Report " + n), ("Fishing News", "Lake News " + n) })
            {
                // Each topic (category 146) hangs off the sub. The article's intData8, intData9
                // and intData10 carry the type, sub and topic ids, so each story is found through
                // all three.
                int t = Add(146, "topic", "Headline", topic);
                Relate(sub, t, 146, -1);
                Add(302, "article", "Headline, LargeSubhead, Largesubhead1, Filename, intData2, intData8, intData9, intData10", story, story, "t", "article", 1, type, sub, t);
            }
            ContainsAll(Text("/regionreportlisting.aspx?listing-id=" + listing), "Erie Report " + n, "Lake News " + n);
        }

        // Pages of magazine and portal websites, through the site's magazine (website 50) and portal (website 52) deployments

        const int MagazineSite = 50, MagazineHome = 51, PortalSite = 52;

        [Fact]
        public void videolistingmagazine_lists_the_videos_of_the_listings_genre()
        {
            // The genre listing and its clips are on website 50, which is what site.Magazine
            // answers for.
            int n = Unique(), listing = GenreListing("Mag Videos " + n, out _, MagazineSite, "Mag One " + n, "Mag Two " + n);
            ContainsAll(Text("/videolistingmagazine.aspx?listing-id=" + listing, site.Magazine), "Mag One " + n, "Mag Two " + n);
        }

        [Fact]
        public void videodetailmagazine_shows_the_video()
        {
            int n = Unique(), listing = GenreListing("Mag Detail " + n, out int genre, MagazineSite, "Mag Detail Clip " + n, "Mag Other Clip " + n);
            // Videos(genre)[0] is the clip with the lowest id among the genre's slot 2 rows.
            Assert.Contains("Mag Detail Clip " + n, Text("/videodetailmagazine.aspx?video-id=" + Videos(genre)[0] + "&listing-id=" + listing, site.Magazine));
            // The listing is optional: without one the video is shown as well.
            Assert.Contains("Mag Detail Clip " + n, Text("/videodetailmagazine.aspx?video-id=" + Videos(genre)[0], site.Magazine));
            // On the portal a video without a genre is shown without related videos, also after a video of a genre without a listing
            // has had its genre's videos looked up.
            int portalGenre = Add(112, "genre", "Headline, intData2", "Portal Genre " + n, PortalSite);
            // Three clips on website 52. The first two share a genre; the third has none.
            int[] clips = new[] { "Portal Clip " + n, "Portal Other " + n, "Portal Lone " + n }
                .Select(t => Add(202, "clip", "Headline, LargeSubhead, Filename, intData2, PhotoUrl1", t, t, "clip", PortalSite, "/img/t.jpg")).ToArray();
            Relate(clips[0], portalGenre, 112, 2);
            Relate(clips[1], portalGenre, 112, 2);
            // This request only makes the page look up a genre's videos for clip 0. Its answer is
            // not checked.
            Get("/videodetailmagazine.aspx?video-id=" + clips[0], site.Portal);
            string lone = Text("/videodetailmagazine.aspx?video-id=" + clips[2], site.Portal);
            Assert.Contains("Portal Lone " + n, lone);
            // The clip without a genre is shown with no related videos, so its genre-sharing
            // neighbour's title must be absent.
            Assert.DoesNotContain("Portal Other " + n, lone);
        }

        [Fact]
        public void VideoListing_lists_the_trending_videos_of_the_magazine_home_page()
        {
            // PhotoCaption Videos and City video on website 50.
            int n = Unique(), listing = Listing("Trending", "PhotoCaption, City, intData2", "Videos", "video", MagazineSite);
            Relate(listing, Add(102, "tertiary-menu", "Headline", "Tertiary " + n), 102, 9); // and no sub menu
            foreach (var (title, i) in new[] { ("Trend One " + n, 1), ("Trend Two " + n, 2) })
                Relate(MagazineHome, Add(202, "trend", "Headline, LargeSubhead, intData2, Active", title, title, MagazineSite, 1), 202, 19, i);
            ContainsAll(Text("/listing/video/trending/" + listing, site.Magazine), "Trend One " + n, "Trend Two " + n);
        }

        /// <summary>WatchAll lists the magazine's newest videos, each under its sub genre's listing.</summary>
        [Fact]
        public void WatchAll_lists_the_newest_videos_under_their_sub_genre()
        {
            int n = Unique(), listing = GenreListing("Watch All " + n, out int genre, MagazineSite, "Watch Listed " + n, "Watch Featured " + n);
            // The sub genre and its own listing are on website 50.
            int sub = Add(114, "sub", "Headline, intData2", "Deer " + n, MagazineSite), subListing = Listing("Deer Videos " + n, "intData2", MagazineSite);
            // Replaces the RelatedGenre mode that GenreListing set with Videos.
            site.Sql("UPDATE stories SET PhotoCaption = 'Videos' WHERE ID = @l", "@l", listing);
            // The sub listing hangs off both the sub genre and the genre in slot -1.
            Relate(sub, subListing, 300, -1);
            Relate(genre, subListing, 300, -1);
            // Tags each of the genre's clips with the sub genre, which is how the page places a
            // video under that sub genre's listing.
            foreach (int video in Videos(genre)) Relate(video, sub, 114, -1);
            // The tag link goes to the sub listing's address and carries the video's title in its
            // alt text.
            Assert.Contains("<a href=\"/listing/video/deer-" + n + "/" + subListing + "\" class=\"tag btn\" alt=\"Watch Listed " + n + "\"", Text("/watchall/" + listing, site.Magazine));
            // A grid shorter than its 18 cards is still closed with its ad slot.
            Assert.Contains("<div id='adpos_rightA'>", Text("/watchall/" + listing, site.Magazine));
        }

        [Fact]
        public void Search_Results_opens_on_the_magazine() => Assert.Contains("<title>", Text("/Search-Results.aspx", site.Magazine));

        [Fact]
        public void VideoListingByPersonality_shows_the_person_with_a_link_to_watch_their_video()
        {
            int n = Unique(), listing = Listing("Host Videos " + n, "PhotoCaption, intData2", "Videos", MagazineSite), person = Person("Hank Videos " + n);
            int video = Add(202, "clip", "Headline, LargeSubhead, intData2", "Hank Clip " + n, "Hank Clip " + n, MagazineSite);
            // The person hangs off the listing in slot -1, and the video hangs off the person in
            // slot 14.
            Relate(listing, person, 312, -1);
            Relate(person, video, 202, 14);
            // The page must show the person's name and link to the detail page with both the
            // listing id and the video id.
            ContainsAll(Text("/VideoListingByPersonality.aspx?listing-id=" + listing, site.Magazine),
                "Hank Videos " + n, "/VideoPersonalityDetail.aspx?listing-id=" + listing + "&video-id=" + video);
        }

        [Fact]
        public void VideoSpecialDetail_shows_the_video()
        {
            int n = Unique(), listing = Listing("Specials " + n, "PhotoCaption, intData2", "Videos", MagazineSite);
            int video = Add(202, "special", "Headline, LargeSubhead, intData2", "Special Clip " + n, "Special Clip " + n, MagazineSite);
            // The video hangs off the listing in slot 10, where the special detail page reads it.
            Relate(listing, video, 202, 10);
            Assert.Contains("Special Clip " + n, Text("/VideoSpecialDetail.aspx?listing-id=" + listing + "&video-id=" + video, site.Magazine));
        }

        /// <summary>The search runs in the browser: video_search_results shows the listing's sub menu as its breadcrumb.</summary>
        [Fact]
        public void video_search_results_shows_the_listings_sub_menu()
        {
            int n = Unique(), listing = Listing("Video Search " + n, "intData2", MagazineSite), menu = Add(102, "sub-menu", "Headline", "Sub Menu " + n);
            // The sub menu (category 102) hangs off the listing in slot 8, with one menu item
            // (category 104) in slot 0. The breadcrumb link is marked active.
            Relate(listing, menu, 102, 8);
            Relate(menu, Add(104, "item", "Headline, URL", "Sub Item " + n, "/sub-" + n), 104, 0);
            Assert.Contains("<a href='/sub-" + n + "' title='Sub Item " + n + "' class='active'>Sub Item " + n + "</a>", Text("/video_search_results.aspx?listing-id=" + listing, site.Magazine));
        }

        [Theory]
        [InlineData("/onlineexclusivepremium/show/{0}/1")]
        [InlineData("/onlineexclusivepremium/show/videos/{0}/1/0")]
        public void OnlineExclusivePremium_pages_show_the_show_and_its_episodes(string path)
        {
            // Show's extra column sets intData3 = 1 on this website-50 show.
            int n = Unique(), show = Show("Premium Show " + n, MagazineSite, "intData3", 1);
            Video(show, "Premium One " + n, 1, MagazineSite);
            Video(show, "Premium Two " + n, 2, MagazineSite);
            // Both pages must show the show's title, its StringData3 text and both episodes.
            ContainsAll(Text(string.Format(path, show), site.Magazine), "Premium Show " + n, "About Premium Show " + n, "Premium One " + n, "Premium Two " + n);
        }

        /// <summary>With a video chosen, OnlineExclusivePremiumDetail plays it in the website's player above the show's other episodes; a premium
        /// video is not played (no visitor is a subscriber).</summary>
        [Fact]
        public void OnlineExclusivePremiumDetail_plays_the_chosen_video_but_no_premium_video()
        {
            int n = Unique(), show = Show("Chosen Show " + n, MagazineSite, "intData3", 1);
            int chosen = Video(show, "Chosen One " + n, 1, MagazineSite), premium = Video(show, "Chosen Premium " + n, 2, MagazineSite);
            Video(show, "Chosen Two " + n, 3, MagazineSite);
            // StringData5 holds each video's file address, which the player writes into the page.
            site.Sql("UPDATE stories SET StringData5 = @f WHERE ID = @v", "@f", "http://127.0.0.1/chosen-" + n + ".mp4", "@v", chosen);
            // The premium video also gets intData6 = 392217, and its address must not appear on
            // its own detail page.
            site.Sql("UPDATE stories SET StringData5 = @f, intData6 = 392217 WHERE ID = @v", "@f", "http://127.0.0.1/premium-" + n + ".mp4", "@v", premium);
            // The chosen video's file is played, and another episode of the show is listed with
            // it.
            ContainsAll(Text("/onlineexclusivepremium/show/videos/" + show + "/1/" + chosen, site.Magazine), "http://127.0.0.1/chosen-" + n + ".mp4", "Chosen Two " + n);
            Assert.DoesNotContain("premium-" + n + ".mp4", Text("/onlineexclusivepremium/show/videos/" + show + "/1/" + premium, site.Magazine));
        }

        /// <summary>WatchListing plays the genre's newest video in the website's player and lists the others under the genre (and the popular
        /// shows of every network website, from its home page: network websites that other tests made without one get one).</summary>
        [Fact]
        public void WatchListing_lists_the_genres_videos_after_the_one_it_plays()
        {
            // The genre listing and both clips are on website 52. The home row (category 328) is
            // new for this test.
            int n = Unique(), listing = GenreListing("Watch Hunting " + n, out int genre, PortalSite, "Portal Listed " + n, "Portal Played " + n), home = Add(328, "home", "Headline", "Home " + n);
            // Every Network website without a ContentType 328 row gets this home page. NOT EXISTS
            // leaves websites that already have one untouched, so the insert cannot duplicate
            // their home page.
            site.Sql("INSERT INTO RelatedContent (ContentID, RelatedID, ContentType, SubContentType, Sequence) SELECT ID, @h, 328, 0, 0 FROM stories w WHERE Category = 100 AND SubTitle = 'Network' "
                + "AND NOT EXISTS (SELECT 1 FROM RelatedContent r WHERE r.ContentID = w.ID AND r.ContentType = 328)", "@h", home);
            int[] videos = Videos(genre);
            // Moving videos[1]'s start date to 2021, later than Add's 2020 value, makes it the
            // newest, which is the one played. The list then holds videos[0] and not videos[1].
            site.Sql("UPDATE stories SET StartPublishDate = '2021-01-01' WHERE ID = @v", "@v", videos[1]);
            string body = Text("/watchlisting/watch-hunting/" + listing, site.Portal);
            Assert.Contains("<a href=\"/videodetail/clip/" + listing + "/" + videos[0] + "\" alt=\"Portal Listed " + n + "\"", body);
            Assert.DoesNotContain("/videodetail/clip/" + listing + "/" + videos[1], body);
        }

        /// <summary>On the portal the ticker lists the articles of the portal home page's ticker, today's slot else the default one, each under
        /// its website's name: Site.SeedDeployments relates one, as the portal's pages cache the home page as the first of them finds it.</summary>
        [Fact]
        public void ticker_article_feed_lists_the_portal_home_pages_ticker_articles() =>
            Assert.Contains("SyroVia Portal Portal Ticker Story", Text("/ticker-article-feed.aspx", site.Portal));

        /// <summary>VideoListingMicroSite shows the listing's promo and, for each sub genre of the listing that has a listing of its own, the
        /// videos of that sub genre and of a genre related to it.</summary>
        [Fact]
        public void VideoListingMicroSite_shows_the_promo_and_the_videos_of_each_sub_genre()
        {
            // RelatedGenreAndSubGenre mode on website 52.
            int n = Unique(), listing = Listing("Micro " + n, "PhotoCaption, intData2", "RelatedGenreAndSubGenre", PortalSite);
            int sub = Add(114, "sub", "Headline, intData2", "Micro Sub " + n, PortalSite), genre = Add(112, "genre", "Headline, intData2", "Micro Genre " + n, PortalSite);
            // The sub genre hangs off the listing, the genre relates to the sub in slot 0, and the
            // sub has its own listing.
            Relate(listing, sub, 114, -1);
            Relate(genre, sub, 114, 0);
            Relate(sub, Listing("Micro Sub Videos " + n, "intData2", PortalSite), 300, -1);
            foreach (string title in new[] { "Micro Deer " + n, "Micro Elk " + n })
            {
                int video = Add(202, "clip", "Headline, LargeSubhead, intData2", title, title, PortalSite);
                // Each video is tagged with the genre in slot 2 and the sub genre in slot 3.
                Relate(video, genre, 112, 2);
                Relate(video, sub, 114, 3);
            }
            // The promo (category 110) hangs off the listing in slot 1.
            Relate(listing, Add(110, "promo", "Headline, intData2", "Micro Promo " + n, PortalSite), 110, 1);
            ContainsAll(Text("/VideoListingMicroSite.aspx?listing-id=" + listing, site.Portal), "Micro Promo " + n, "Micro Deer " + n, "Micro Elk " + n);
        }

        // The rules the pages rest on

        /// <summary>A show page answers only for a show of its own website: another website's show is not shown.</summary>
        [Theory]
        [InlineData("/show/show/{0}")]
        [InlineData("/show/show/about/{0}")]
        [InlineData("/show/show/videos/{0}")]
        [InlineData("/show/show/photos/{0}")]
        [InlineData("/show/show/videos/{0}/1/{1}")]
        [InlineData("/showepisodelisting/show/{0}/1")]
        [InlineData("/onlineexclusiveepisodelisting/show/{0}/1")]
        [InlineData("/onlineexclusivehosts/show/{0}")]
        [InlineData("/showhostlisting.aspx?show-id={0}")]
        [InlineData("/showcontent.aspx?show-id={0}&content-id={1}")]
        public void Another_websites_show_is_not_shown(string path)
        {
            // The show and its video are on website 50, while the request goes through the default
            // client. {1} takes the video id, which also serves as showcontent's content-id.
            int n = Unique(), show = Show("Foreign Show " + n, MagazineSite), video = Video(show, "Foreign Clip " + n, 1, MagazineSite);
            var response = Get(string.Format(path, show, video));
            string body = response.Content.ReadAsStringAsync().Result;
            // Any non-2xx status passes, including a redirect.
            Assert.False(response.IsSuccessStatusCode, path + " answered " + response.StatusCode);
            // No part of the show's or the clip's title may appear, even on an error page.
            Assert.DoesNotContain("Foreign", body);
        }

        [Theory]
        [InlineData("/videodetail/premium/0/{0}")]
        [InlineData("/videodetailmagazine.aspx?video-id={0}")]
        public void A_premium_video_is_refused_with_the_error_page(string path)
        {
            // INSERT OR IGNORE adds the fixed row 247055 only when it is not there yet, so the
            // second test case does not fail on the id. Its Story is the text the refused page
            // must show.
            site.Sql("INSERT OR IGNORE INTO stories (ID, Category, LinkLine, Headline, Story) VALUES (247055, 304, 'video-error', 'Video Unavailable', '<p>This video can not be played here.</p>')");
            // Premium by intData6 = 392217 on website 1.
            int n = Unique(), video = Add(202, "premium", "Headline, LargeSubhead, intData2, intData6", "Premium Clip " + n, "Premium Clip " + n, 1, 392217);
            var response = Get(string.Format(path, video));
            string body = response.Content.ReadAsStringAsync().Result;
            // The refusal is a 404 whose body is the error row's story, with the clip's title kept
            // out.
            Assert.Equal(HttpStatusCode.NotFound, response.StatusCode);
            Assert.Contains("<p>This video can not be played here.</p>", body);
            Assert.DoesNotContain("Premium Clip " + n, body);
        }

        /// <summary>Without an id, and for an old show address that no redirect names, the pages send the visitor home.</summary>
        [Theory]
        [InlineData("/showhosts.aspx?show-id=2000000001")]
        [InlineData("/showvideos.aspx?show-id=2000000001")]
        [InlineData("/promolisting.aspx")]
        [InlineData("/ProgramBlockListing.aspx")]
        [InlineData("/ProgramBlockDetail.aspx")]
        [InlineData("/personalities.aspx")]
        [InlineData("/onlineexclusiveepisodelisting.aspx")]
        [InlineData("/VideoSeeMore.aspx?websiteid=1")]
        public void Pages_without_an_id_or_a_redirect_go_home(string path)
        {
            // The show id 2000000001 has no row and no redirect, and the other paths carry no id
            // at all.
            var response = Get(path);
            Assert.Equal(HttpStatusCode.Found, response.StatusCode);
            // EndsWith accepts either an absolute or a relative Location.
            Assert.EndsWith("default.aspx", Location(response));
        }

        /// <summary>A failure in ImportWordpressXML_TORRIRIA's video, image and photo passes is written on the page (here: an imported article
        /// whose body ends in a cut-off image tag).</summary>
        [Fact]
        public void ImportWordpressXML_TORRIRIA_writes_the_failure_of_its_later_passes()
        {
            // Add with only a name makes a row with just the publish columns. Its id is then used
            // as the article's intData2, intData8 and intData9.
            int n = Unique(), site1 = Add(100, "cut-site-" + n);
            // The Owner text marks the article as imported, and its Story ends in an unfinished
            // img tag, which makes the later passes throw.
            int article = Add(302, "cut-" + n, "Owner, Story, intData2, intData8, intData9", "imported - jsmith - 12/4/2018 - torriria", "<p>Deer</p><img src=", site1, site1, site1);
            // The finally block deletes the article whatever the outcome, so later requests to the
            // import page do not meet it again.
            try { Assert.Contains("ArgumentOutOfRangeException", site.GetText("/_Generator/ImportWordpressXML_TORRIRIA.aspx")); }
            finally { site.Sql("DELETE FROM stories WHERE ID = @a", "@a", article); }
        }
    }
}
