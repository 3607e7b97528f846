/*
 * Integration tests that run the site's public pages over HTTP and check the HTML, JSON, status
 * codes and Location headers they return. Each test first writes rows into the stories and
 * RelatedContent tables through the shared Site fixture. Add, Article, Listing and Magazine create
 * those rows and return their ids, and Relate links a parent id to a child id under a content type
 * and slot. Unique stamps every headline, name and path, so a test finds its own text among rows
 * that other tests leave behind. Pages are read through site.GetText, through Get when the status
 * or redirect matters, or through OnMagazine for the magazine deployment. Every page reads the
 * database on each request, so all setup must finish before the first request.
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
    /// The public pages of src/SyroVia from About to OnlineExclusiveDetail, opened as a visitor opens them on the site's own network
    /// website (Site.SeedWebsite); pages that take a website id get a magazine website of their own, and pages whose article layouts only
    /// a magazine shows are opened on the magazine deployment (site.Magazine).
    /// </summary>
    [Collection("site")]
    public class PageTestsA
    {
        /// <summary>
        /// The fixture shared by every class in the "site" collection: one server and one database,
        /// whose rows outlive each test.
        /// </summary>
        readonly Site site;
        /// <summary>
        /// xUnit builds a new instance for each test and passes in the same fixture each time, so
        /// only static fields carry over between tests.
        /// </summary>
        public PageTestsA(Site site) { this.site = site; }

        /// <summary>
        /// Static, so every instance shares one counter. The random start (100000 to 899999, since
        /// Next excludes its upper bound) makes a run against a database kept from an earlier run
        /// unlikely to reuse its numbers.
        /// </summary>
        static int unique = new Random().Next(100000, 900000);
        /// <summary>
        /// Interlocked.Increment keeps values distinct even if tests run in parallel. A start of
        /// 123456 yields 123457, then 123458.
        /// </summary>
        static int Unique() => System.Threading.Interlocked.Increment(ref unique);

        /// <summary>A stories row of the given type; cols names further columns, given in values.</summary>
        int Add(int category, string name, string cols = null, params object[] values) => site.AddStory(category, name, cols, values);

        /// <summary>
        /// Inserts one RelatedContent row with content as the parent and related as the child.
        /// category fills ContentType and sub fills SubContentType, the slot a page looks in.
        /// sequence orders siblings in one slot, as the live stream test shows with 0 and 1.
        /// </summary>
        void Relate(int content, int related, int category, int sub = 0, int sequence = 0) =>
            site.Sql("INSERT INTO RelatedContent (ContentID, RelatedID, ContentType, SubContentType, Sequence) VALUES (@c, @r, @t, @s, @q)",
                "@c", content, "@r", related, "@t", category, "@s", sub, "@q", sequence);

        /// <summary>An article of the site's website (or of website); its listing headline (LargeSubhead) is its headline.</summary>
        int Article(string headline, string story = "x", int website = 1, string cols = null, params object[] values) =>
            Add(302, headline.ToLowerInvariant().Replace(' ', '-'), "Headline, LargeSubhead, Story, intData2, StartPublishDate" + (cols == null ? "" : ", " + cols),
                new object[] { headline, headline, story, website, "2024-01-01" }.Concat(values).ToArray());

        /// <summary>A magazine website of its own, with its magazine home page.</summary>
        int Magazine(out int home)
        {
            // The website row gets the headline "Mag n", the subtitle "magazine", the URL
            // "magn.test" and the association "magn". Tests later read its Headline and URL back
            // through Column to build the text they expect.
            int n = Unique(), site = Add(100, "mag" + n, "Headline, SubTitle, URL, Association", "Mag " + n, "magazine", "mag" + n + ".test", "mag" + n);
            // The home page row is created inline, handed out through home and related to the
            // website under its own type with sub type 10. HomepageVideoRecommendation's test
            // hangs its videos on that id.
            Relate(site, home = Add(326, "mag-home" + n, "Headline", "Mag Home"), 326, 10);
            // Returns the website id; callers pass it as an article's website (intData2) or as the
            // websiteid query value.
            return site;
        }

        /// <summary>
        /// Reads one column of one stories row as text. The column name goes into the statement
        /// text while the id is a parameter, and Rows[0] throws when no row has that id.
        /// </summary>
        string Column(int id, string column) => site.Sql("SELECT " + column + " FROM stories WHERE ID = @i", "@i", id).Rows[0][0].ToString();

        /// <summary>
        /// The name is the lower-cased title with spaces turned to dashes, so Listing("Live Cams
        /// 5") stores "live-cams-5". Headline and Title both hold the title and intData2 is 1, the
        /// same website Article defaults to. Extra columns follow, as in Article.
        /// </summary>
        int Listing(string title, string cols = null, params object[] values) =>
            Add(300, title.ToLowerInvariant().Replace(' ', '-'), "Headline, Title, intData2" + (cols == null ? "" : ", " + cols),
                new object[] { title, title, 1 }.Concat(values).ToArray());

        HttpResponseMessage Get(string path, string cookie = null)
        {
            // Cookies and automatic redirects are off, so a 301 or 302 comes back as it is, its
            // Location can be checked, and only the Cookie header passed in reaches the server.
            using (var client = new HttpClient(new HttpClientHandler { UseCookies = false, AllowAutoRedirect = false }) { BaseAddress = new Uri(Site.Address) })
            {
                var request = new HttpRequestMessage(HttpMethod.Get, path);
                // The cookie is sent as a raw header value, so a test can hand the server any
                // cookie text without a cookie container.
                if (cookie != null) request.Headers.Add("Cookie", cookie);
                var response = client.SendAsync(request).Result;
                // The body is buffered before the client is disposed, so callers can still read it
                // after Get returns.
                response.Content.LoadIntoBufferAsync().Wait();
                return response;
            }
        }

        /// <summary>
        /// OriginalString keeps a relative location exactly as sent, such as "/default.aspx"; the
        /// result is null when the response has no Location header.
        /// </summary>
        static string Location(HttpResponseMessage r) => r.Headers.Location?.OriginalString;

        /// <summary>The website of the magazine deployment (Site.SeedDeployments), whose layouts list articles.</summary>
        const int Deployment = 50;

        /// <summary>A page as the magazine deployment serves it (a success).</summary>
        string OnMagazine(string path)
        {
            // Uses the fixture's client for the magazine deployment rather than Get, so this path
            // follows the defaults of that client.
            var response = site.Magazine.GetAsync(path).Result;
            string body = response.Content.ReadAsStringAsync().Result;
            // A failed status puts the path, the code and the whole body in the assertion message,
            // which shows what the server answered.
            Assert.True(response.IsSuccessStatusCode, path + " answered " + (int)response.StatusCode + ": " + body);
            return body;
        }

        /// <summary>With two Akamai shortcodes of different videos, the last takes the player and the first an iframe of its own video.</summary>
        [Theory]
        [InlineData("", "<p>Use wire leaders {0}.</p>")]
        [InlineData("[akamaiplayer video-id=\"{1}\"]<p>Mid.</p>[akamaiplayer video-id=\"59\"]", "<p>Use wire leaders {0}.</p><div class='wrapper'><div class='full-video'><iframe width=\"100%\" border=\"0\" src=\"/video_iframe.aspx?vid={1} \"></iframe></div></div><p>Mid.</p><div class='video-container margin-bottom'>")]
        public void Editorial_shows_the_article(string shortcodes, string expected)
        {
            // The video row carries only its MP4 address in StringData5. In the second case the
            // shortcode names this video's id ({1}) and is followed by a second shortcode naming
            // the fixed id 59; the first becomes an iframe of its own id, written with a space
            // before the closing quote.
            int n = Unique(), video = Add(202, "clip", "StringData5", "https://127.0.0.1/videos/pike-" + n + ".mp4");
            // string.Format fills {0} with n and {1} with the video id in the shortcode text; the
            // empty first case leaves the story as a single paragraph.
            int id = Article("Pike Tips " + n, "<p>Use wire leaders " + n + ".</p>" + string.Format(shortcodes, n, video));
            // The path's slug "pike-tips" differs from the stored name "pike-tips-n", so the id
            // alone selects the article on this route.
            string body = site.GetText("/editorial/pike-tips/" + id);
            Assert.Contains("Pike Tips " + n, body);
            // The expected text is formatted with the same n and video id, so both cases compare
            // against exactly what the story should expand to.
            Assert.Contains(string.Format(expected, n, video), body);
        }

        /// <summary>An article of another website, mapped to a sub content type that this site does not list, still gets its cross-post link.</summary>
        [Fact]
        public void Editorial_shows_an_article_of_another_website_whose_sub_content_type_this_site_lacks()
        {
            // The article belongs to a fresh magazine website, not to the site that serves the
            // page, which makes it a cross-post from another website.
            int n = Unique(), mag = Magazine(out _), id = Article("Perch Trip " + n, "<p>Jig slow " + n + ".</p>", mag);
            // The related row of type 140 is the sub content type the summary describes; it names
            // website 1 in intData2.
            Relate(id, Add(140, "sub-type", "Headline, intData2", "Sub Type " + n, 1), 140);
            // The link text is built from the magazine row's Headline upper-cased, so "Mag 412345"
            // is expected as "READ THE FULL STORY ON MAG 412345".
            Assert.Contains("READ THE FULL STORY ON " + Column(mag, "Headline").ToUpperInvariant() + "</a>", site.GetText("/editorial/perch-trip/" + id));
        }

        /// <summary>
        /// Both paths end right before the id, so path + id forms either the query-string page or
        /// the AMP route. The AMP route's slug is also not the stored one.
        /// </summary>
        [Theory]
        [InlineData("/editorial_single.aspx?article-id=")]
        [InlineData("/ampeditorial/muskie-tips/")]
        public void Editorial_Single_shows_the_article_also_on_its_amp_route(string path)
        {
            // The story is a single paragraph, and the test checks it comes back unchanged.
            int n = Unique(), id = Article("Muskie Tips " + n, "<p>Figure eight " + n + ".</p>");
            string body = site.GetText(path + id);
            Assert.Contains("Muskie Tips " + n, body);
            Assert.Contains("<p>Figure eight " + n + ".</p>", body);
        }

        [Fact]
        public void Editorial_Preview_shows_the_article()
        {
            // Same setup as the single page, requested through the preview page by article-id.
            int n = Unique(), id = Article("Carp Tips " + n, "<p>Hair rigs " + n + ".</p>");
            string body = site.GetText("/editorial_preview.aspx?article-id=" + id);
            Assert.Contains("Carp Tips " + n, body);
            Assert.Contains("<p>Hair rigs " + n + ".</p>", body);
        }

        /// <summary>A story's player iframe whose source has only the video id (vid=) plays that video in the preview.</summary>
        [Fact]
        public void Editorial_Preview_plays_the_video_of_an_iframe_with_only_its_id()
        {
            // The video row has a headline, a listing headline and an MP4 address; the article's
            // iframe names it only by vid.
            int n = Unique(), video = Add(202, "clip", "Headline, LargeSubhead, StringData5", "Clip " + n, "Clip " + n, "https://127.0.0.1/videos/frame-" + n + ".mp4");
            int id = Article("Frame Tips " + n, "<p>Intro " + n + ".</p><iframe src=\"/video_iframeV9.aspx?vid=" + video + "\"></iframe><p>After " + n + ".</p>");
            // The preview puts an HTML comment after the iframe holding the path part of the video
            // address: the stored address is absolute, but only "/videos/frame-n.mp4" is expected.
            Assert.Contains("</iframe><!-- /videos/frame-" + n + ".mp4 -->", site.GetText("/editorial_preview.aspx?article-id=" + id));
        }

        /// <summary>Two video shortcodes of different videos (by Compass id {0} or Brightcove id {1}): the last takes the player, the first an iframe of its own video.</summary>
        [Theory]
        [InlineData("[akamaiplayer video-id=\"{0}\"]")]
        [InlineData("[bcplayer id=\"{1}\"]")]
        [InlineData("[bcplayer id={1}]")]
        [InlineData("[bcplayerfish id={1}]")]
        public void Editorial_Preview_plays_each_video_shortcode_its_own_video(string shortcode)
        {
            int n = Unique();
            // Two video rows share one address; StringData11 gets n + "0" + i, so for n 500 the
            // two values are "50001" and "50002", the ids the second to fourth shortcodes name.
            int[] v = new[] { 1, 2 }.Select(i => Add(202, "clip", "Headline, LargeSubhead, StringData5, StringData11", "Clip " + n, "Clip " + n, "https://127.0.0.1/videos/two-" + n + ".mp4", n + "0" + i)).ToArray();
            // Each shortcode form is filled with a row id as {0} and a StringData11 value as {1};
            // the placeholder it does not use is ignored, so one template serves every case.
            int id = Article("Two Clips " + n, "<p>Intro " + n + ".</p>" + string.Format(shortcode, v[0], n + "01") + "<p>Mid.</p>" + string.Format(shortcode, v[1], n + "02"));
            // (?s) lets .* span line breaks. The first shortcode must become an iframe whose vid
            // is the row id v[0], even for the forms that name the StringData11 value. The second
            // must open the player container after "Mid.", with an optional HTML comment between
            // them.
            Assert.Matches("(?s)<p>Intro " + n + ".</p><div class='wrapper'><div class='full-video'><iframe [^>]*src=\"/video_iframeV9.aspx\\?vid=" + v[0] + " \".*<p>Mid.</p>(<!--[^>]*-->\\s*)?<div class='video-container margin-bottom'>\\s*<div class='full-video'>\\s*<div id='akamai-media-player'>",
                site.GetText("/editorial_preview.aspx?article-id=" + id));
        }

        /// <summary>
        /// The shortcodes that both article pages expand in a story between two paragraphs: a caption, a slideshow of the gallery whose old id
        /// it names, an Akamai player of a video (of two videos, the first gets an iframe of its own), [[gallery]] with a gallery related to the article; a story without one has the video related
        /// to it (slot 8), which the page plays. Each article has an ad tag: the pages take their ad section from it before they play a video.
        /// </summary>
        [Theory]
        [InlineData("[caption id=\"a{0}\" align=\"alignnone\" width=\"300\"]<img class=\"size-full\" src=\"/img/bass-{0}.jpg\" title=\"Bass\" width=\"300\" />Big bass {0}[/caption]",
            "<p>Intro {0}.</p>\\s*<figure class=\"story-image no-margin-top no-margin-bottom\">\\s*<div style=\"text-align: center;\"><img src=\"/img/bass-{0}.jpg\" /></div>\\s*<figcaption>Big bass {0}</figcaption>\\s*</figure>")]
        [InlineData("[imo-slideshow gallery={0}]", "<p>Intro {0}.</p><!-- Gallery: {1} --><div class='slick-slider caro in-read'><div><h4>Photo {0}</h4><div><img class='lazy' data-src=\"/img/photo-{0}.jpg\" title=\"Photo {0}\"></div><div>Dawn bite {0}</div></div></div><p>After.</p>")]
        [InlineData("[akamaiplayer video-id=\"{2}\"]", "<p>Intro {0}.</p><!-- video containter sc -->\\s*<div class='video-container margin-bottom'>\\s*<div class='full-video'>\\s*<div id='akamai-media-player'></div>")]
        [InlineData("[akamaiplayer video-id=\"59\"][akamaiplayer video-id=\"{2}\"]", "<p>Intro {0}.</p><div class='wrapper'><div class='full-video'><iframe [^>]*src=\"/video_iframeV9.aspx\\?vid=59 \"></iframe>(<!--[^>]*-->)?</div></div><!-- video containter sc -->")]
        [InlineData("[[gallery]]", "<p>Intro {0}.</p><!-- Gallery: {1} --><div class='slick-slider caro in-read'><div><h4>Photo {0}</h4><div><img class='lazy' data-src=\"/img/photo-{0}.jpg\" title=\"Photo {0}\"></div><div>Dawn bite {0}</div></div></div><p>After.</p>")]
        [InlineData("", "src: \"https://127.0.0.1/videos/clip-{0}.mp4\"")]
        public void Article_pages_expand_the_shortcodes_of_the_story(string shortcode, string expected)
        {
            // The gallery's orig_id is n, the old id that the slideshow shortcode names with {0}.
            // Its expected comment "Gallery: {1}" shows the row id instead, so the page must look
            // the row up by its old id.
            int n = Unique(), gallery = Add(134, "gallery", "Headline, orig_id, intData2", "Gallery " + n, n, 1);
            // The photo under the gallery supplies the slide's heading (LargeSubhead), image
            // (PhotoUrl) and caption (Story) that the slideshow cases expect.
            Relate(gallery, Add(200, "photo", "LargeSubhead, PhotoUrl, Story", "Photo " + n, "/img/photo-" + n + ".jpg", "Dawn bite " + n), 200);
            int video = Add(202, "clip", "Headline, LargeSubhead, StringData5", "Clip " + n, "Clip " + n, "https://127.0.0.1/videos/clip-" + n + ".mp4");
            // The shortcode is part of the format string itself, so its placeholders are filled
            // here: {0} n, {1} the gallery id, {2} the video id.
            int id = Article("Shortcodes " + n, string.Format("<p>Intro {0}.</p>" + shortcode + "<p>After.</p>", n, gallery, video));
            // An ad tag row with no extra columns; the summary notes the pages read their ad
            // section from it before playing a video.
            Relate(id, Add(106, "ad-tags"), 106);
            // Only [[gallery]] needs the gallery related to the article; the slideshow case
            // reaches it through the old id in its shortcode.
            if (shortcode == "[[gallery]]") Relate(id, gallery, 134);
            // Only the case without a shortcode relates the video, in slot 8, and expects the
            // player source to be its MP4 address.
            if (shortcode == "") Relate(id, video, 202, 8);
            foreach (string page in new[] { "/Editorial_Single.aspx", "/Editorial_Preview.aspx" })
                Assert.Matches(string.Format(expected, n, gallery, video), site.GetText(page + "?article-id=" + id));
        }

        /// <summary>An article on the magazine whose video has only an HLS stream and no MP4 address: Editorial_Single still builds the
        /// rest of the page, the reveal ad after the 5th paragraph included.</summary>
        [Fact]
        public void Editorial_Single_builds_the_article_whose_video_has_no_mp4()
        {
            // Six paragraphs on the deployment's website; the reveal slot needs at least five.
            int n = Unique(), id = Article("Stream Story " + n, string.Concat(Enumerable.Range(1, 6).Select(i => "<p>Para " + i + " " + n + ".</p>")), Deployment);
            // The ad tag's Byline names the header script and its Story is the script whose text
            // names the ads; here only reveal is named.
            Relate(id, Add(106, "ad-tags", "Byline, Story", "headerscript_editorial", "<script>/* reveal */</script>"), 106);
            // This video has only its HLS address in StringData3 and no MP4 address, related in
            // slot 8 as the article's own video.
            Relate(id, Add(202, "stream-clip", "Headline, LargeSubhead, StringData3", "Stream " + n, "Stream " + n, "https://127.0.0.1/videos/stream-" + n + ".m3u8"), 202, 8);
            // OnMagazine fails on any error status, so the assertion also proves that the page
            // renders with this video.
            Assert.Contains("<p>Para 5 " + n + ".</p><div id='reveal'>", OnMagazine("/Editorial_Single.aspx?article-id=" + id));
        }

        /// <summary>
        /// On a magazine (the deployment's website 50) both article pages put the in-article ads that the article's header ad tag names
        /// (teads, reveal, adpos_rightC, adpos_rightD) after the 4th, 5th, 9th and 12th paragraphs; with no video of the article's own, the
        /// C slot holds the pop-out player, which plays the video of the magazine home page's article video playlist (Site.SeedDeployments).
        /// The editorial route's page puts its two ads after the 4th and 5th paragraphs and lists the playlist's video.
        /// </summary>
        [Fact]
        public void Article_pages_on_a_magazine_insert_the_in_article_ads_and_play_the_playlist_video()
        {
            // Twelve paragraphs, enough for the ad after the 4th, 5th, 9th and 12th that the
            // summary lists.
            int n = Unique(), id = Article("Mag Story " + n, string.Concat(Enumerable.Range(1, 12).Select(i => "<p>Para " + i + " " + n + ".</p>")), Deployment);
            // The script text names all four ads, so each in-article slot is switched on.
            Relate(id, Add(106, "ad-tags", "Byline, Story", "headerscript_editorial", "<script>/* teads reveal adpos_rightC adpos_rightD */</script>"), 106);
            foreach (string page in new[] { "/Editorial_Single.aspx", "/Editorial_Preview.aspx" })
            {
                string body = OnMagazine(page + "?article-id=" + id);
                // Singleline lets .* span lines inside each ad block. The pattern fixes the order:
                // ad after 4, reveal after 5, a rule and the pop-out player after 9, and the D ad
                // after 12.
                Assert.Matches(new Regex(string.Format("<p>Para 4 {0}.</p><div id='div-gpt-ad-1633457242956-0'>.*</div><br><p>Para 5 {0}.</p><div id='reveal'>.*</div><br>"
                    + "<p>Para 6 {0}.</p><p>Para 7 {0}.</p><p>Para 8 {0}.</p><p>Para 9 {0}.</p><hr /><div id=\"videowrapper\".*<div class=\"full-video popout\">.*"
                    + "<p>Para 10 {0}.</p><p>Para 11 {0}.</p><p>Para 12 {0}.</p><div class='center adpos_rightD'>", n), RegexOptions.Singleline), body);
                // The article has no video of its own, so the player's source must be the playlist
                // video from the seeded magazine data.
                Assert.Contains("src: \"http://127.0.0.1/videos/magazine-playlist.mp4\"", body);
            }
            string route = OnMagazine("/editorial/mag-story/" + id);
            // The editorial route puts the teads div, not the gpt div the other pages use, after
            // the 4th paragraph.
            Assert.Matches(new Regex(string.Format("<p>Para 4 {0}.</p><div id='teads'>.*</div><br><p>Para 5 {0}.</p><div id='reveal'>.*</div><br><p>Para 6 {0}.</p>", n), RegexOptions.Singleline), route);
            // The route lists the playlist's video as a link rather than playing it.
            Assert.Contains("<a href='/video/59'", route);
        }

        /// <summary>A podcast related to an article takes the top player of each article page: the audio player gets its source and poster.</summary>
        [Fact]
        public void Article_pages_play_the_articles_podcast()
        {
            int n = Unique(), id = Article("Podcast Story " + n);
            // The podcast row gives the audio source in URL and the poster in PhotoUrl.
            Relate(id, Add(204, "podcast", "Headline, URL, PhotoUrl", "Podcast " + n, "/pod/" + n + ".mp3", "/img/pod-" + n + ".jpg"), 204);
            // All three article pages are checked: the editorial route and both query-string
            // pages.
            foreach (string page in new[] { "/editorial/podcast-story/" + id, "/Editorial_Single.aspx?article-id=" + id, "/Editorial_Preview.aspx?article-id=" + id })
            {
                string body = site.GetText(page);
                // The audio element's id may be anything; only its src and controls are fixed.
                Assert.Matches("<audio id=\"[^\"]*\" src=\"/pod/" + n + ".mp3\" controls></audio>", body);
                Assert.Contains("poster: \"/img/pod-" + n + ".jpg\"", body);
            }
        }

        [Fact]
        public void EditotialBare_shows_the_article_of_its_magazine()
        {
            // The article belongs to a fresh magazine, passed straight from Magazine as the
            // website argument.
            int n = Unique(), id = Article("Walleye Night " + n, "<p>Troll slow " + n + ".</p>", Magazine(out _));
            string body = site.GetText("/EditotialBare.aspx?article-id=" + id);
            Assert.Contains("Walleye Night " + n, body);
            // Only the paragraph's opening text is checked, not its closing tag.
            Assert.Contains("<p>Troll slow " + n + ".", body);
        }

        [Theory]
        [InlineData("/ContentPage.aspx", HttpStatusCode.OK)]
        [InlineData("/ContentSpecialty.aspx", HttpStatusCode.OK)]
        [InlineData("/AccordianListing.aspx", HttpStatusCode.OK)]
        [InlineData("/ErrorPage404.aspx", HttpStatusCode.NotFound)]
        public void Content_pages_show_the_content_page(string page, HttpStatusCode status)
        {
            // The content row's Headline and Story are what every page in the theory must show.
            int n = Unique(), id = Add(304, "about-us", "Headline, Story", "About Our Crew " + n, "<p>We fish every day " + n + ".</p>");
            // An ad tag row is related to the content, as the article pages have.
            Relate(id, Add(106, "ad-tags"), 106);
            // Get is used so the status can be compared; GetText is not used here.
            var response = Get(page + "?content-id=" + id);
            string body = response.Content.ReadAsStringAsync().Result;
            // ErrorPage404 answers with status 404 yet still renders the content it is given.
            Assert.Equal(status, response.StatusCode);
            Assert.Contains("<p>We fish every day " + n + ".</p>", body);
            // ContentSpecialty is the one page not expected to show the headline.
            if (page != "/ContentSpecialty.aspx") Assert.Contains("About Our Crew " + n, body);
        }

        [Theory]
        [InlineData("/ChannelFinder.aspx?zip={0}")]
        [InlineData("/channelfinder/{0}")]
        public void ChannelFinder_shows_the_content_page_its_setting_names_and_the_providers_of_the_zip_code(string path)
        {
            // The zip is a unique number in text form, so only the lines this test appends can
            // match it.
            string zip = Unique().ToString();
            // Two tab-separated provider lines are appended for that zip: one with a flag of 1,
            // channels 151 and 951 and a site address, and one with a flag of 0 and empty fields.
            System.IO.File.AppendAllText(site.K2Providers, zip + "\tLake Cable\t1\t151\t951\twww.lake.test\n" + zip + "\tRiver TV\t0\t\t\t\n");
            string body = site.GetText(string.Format(path, zip));
            Assert.Contains("<h1>Find Our Channel</h1>", body);
            Assert.Contains("<title>Channel Finder</title>", body);
            const string thanks = "<p>Thank you. Your request has been sent.</p>";
            Assert.DoesNotContain(thanks, body);
            Assert.Matches("Lake Cable\\s*Yes\\s*151, 951 HD\\s*<a href='http://www.lake.test' target='_blank'>Order Now or Upgrade</a>", body);
            // A space in the provider's name is sent as + in the query, which the page decodes
            // back to "River TV".
            string request = "/channelfinder/" + zip + "?channel=requestform&provider=River+TV";
            // The listing view shows no request form fields; only the request page does.
            Assert.DoesNotContain("first_name", body);
            // The flag 0 provider is shown as No, with a link to the request form for that
            // provider.
            Assert.Matches("River TV\\s*No\\s*<a href='" + Regex.Escape(request) + "'>Request syrovia</a>", body);
            string form = site.GetText(request);
            Assert.Contains("<option value=\"OR\">Oregon</option>", form);
            Assert.DoesNotContain(thanks, form);
            // Hidden inputs, such as the page's state fields, are collected name to value and
            // HTML-decoded, so a postback can send them back unchanged. A repeated name would make
            // ToDictionary throw.
            var fields = Regex.Matches(form, "<input type=\"hidden\" name=\"([^\"]*)\" id=\"[^\"]*\" value=\"([^\"]*)\"").Cast<Match>()
                .ToDictionary(m => m.Groups[1].Value, m => WebUtility.HtmlDecode(m.Groups[2].Value));
            foreach (var f in new[] { "first_name=Ann", "last_name=Angler", "email=ann@example.test", "city=Lakeville", "state=OR", "RequestContinue=Continue" })
                fields[Regex.Match(form, "name=\"((?:[^\"]*\\$)?" + f.Split('=')[0] + ")\"").Groups[1].Value] = f.Split('=')[1];
            // The request form goes to K2 (the stand-in answers SUCCESS to a known client with an email and a zip code).
            string success = Location(site.Http.PostAsync(request, new FormUrlEncodedContent(fields)).Result);
            Assert.EndsWith("&submitted=SUCCESS", success);
            // It sends the city and the state typed in the form as K2's CITY and STATE (the stand-in's lines reach K2Requests a moment later).
            Func<string, bool> sent = x => x.Contains("<EMAILADDRESS>ann@example.test</EMAILADDRESS>") && x.Contains("<ZIPCODE>" + zip + "</ZIPCODE>")
                && x.Contains("<CITY>Lakeville</CITY>") && x.Contains("<STATE>OR</STATE>");
            // Polls up to 50 times at 100 ms, about five seconds, and stops as soon as a matching
            // line appears.
            for (int i = 0; i < 50 && !site.K2Requests.Any(sent); i++) System.Threading.Thread.Sleep(100);
            Assert.Contains(site.K2Requests, x => sent(x));
            // Following the redirect shows the thank-you text, which neither the listing nor the
            // form showed before.
            Assert.Contains(thanks, site.GetText(success));
        }

        [Theory]
        [InlineData("/onlineexclusive/reel-time/{0}")]
        [InlineData("/onlineexclusive/reel-time/videos/{0}")]
        [InlineData("/onlineexclusive/reel-time/videos/{0}/1/{1}")]
        public void OnlineExclusive_pages_show_the_shows_videos(string path)
        {
            // The show names website 1 in intData2; its Headline and Title both hold "Reel Time
            // n".
            int n = Unique(), show = Add(306, "reel-time", "Headline, Title, intData2", "Reel Time " + n, "Reel Time " + n, 1);
            int video = Add(202, "reel-clip", "Headline, LargeSubhead", "Reel Clip " + n, "Reel Clip " + n);
            // The video is related in the show's slot 6, the slot these pages read its videos
            // from.
            Relate(show, video, 202, 6);
            // {0} is the show id and {1} the video id; the first two paths use only the show, and
            // the surplus argument is ignored.
            Assert.Contains("Reel Clip " + n, site.GetText(string.Format(path, show, video)));
        }

        [Fact]
        public void OnlineExclusiveSponsors_shows_the_sponsors_content_page()
        {
            // The show has a Title but no Headline.
            int n = Unique(), show = Add(306, "sponsored-show", "Title, intData2", "Sponsored " + n, 1);
            int content = Add(304, "sponsor", "Headline, Story", "Sponsor " + n, "<p>Brought to you by " + n + ".</p>");
            int other = Add(304, "social", "Headline, Story", "Social " + n, "<p>Follow us " + n + ".</p>");
            // The sponsor content sits in slot 9 and the other content in slot 11, with sequence
            // 1.
            Relate(show, content, 304, 9);
            Relate(show, other, 304, 11, 1);
            // A last segment of 0 shows the sponsor content.
            Assert.Contains("<p>Brought to you by " + n + ".</p>", site.GetText("/onlineexclusivesponsors/sponsored/" + show + "/0"));
            // A content id as the last segment shows that content instead.
            Assert.Contains("<p>Follow us " + n + ".</p>", site.GetText("/onlineexclusivesponsors/sponsored/" + show + "/" + other));
        }

        [Fact]
        public void MagazineBrowse_shows_the_issue()
        {
            // The issue's Headline and LargeSubhead differ, which lets the test see that the h1 is
            // built from LargeSubhead.
            int n = Unique(), issue = Add(412, "spring-issue", "Headline, LargeSubhead, Story", "Spring " + n, "Spring Subhead " + n, "<p>Spawning bass " + n + ".</p>");
            string body = site.GetText("/MagazineBrowse.aspx?issue-id=" + issue);
            Assert.Contains("<h1>Spring Subhead " + n + "</h1>", body);
            Assert.Contains("<p>Spawning bass " + n + ".</p>", body);
        }

        [Fact]
        public void MagazineBrowse_without_an_issue_follows_a_redirect_or_leaves_for_the_not_found_page()
        {
            int n = Unique();
            // The old address is stored without a leading slash and with its query, so the
            // redirect matches the page name and query together.
            site.Sql("INSERT INTO redirects_new (oldurl, newurl, websiteid) VALUES (@o, @n, 1)", "@o", "MagazineBrowse.aspx?from=" + n, "@n", "/magazine-issue/old/" + n);
            // The Location is compared exactly, so the page must send the stored new address
            // unchanged.
            Assert.Equal("/magazine-issue/old/" + n, Location(Get("/MagazineBrowse.aspx?from=" + n)));
            // No redirect row matches this query, so the page has nothing to follow.
            var gone = Get("/MagazineBrowse.aspx?from=nothing" + n);
            // The fallback is a 302 to "/default.aspx".
            Assert.Equal(HttpStatusCode.Found, gone.StatusCode);
            Assert.Equal("/default.aspx", Location(gone));
        }

        [Fact]
        public void Live_shows_the_listings_live_streams()
        {
            // The listing's PhotoCaption names the kind of relation it shows.
            int n = Unique(), listing = Listing("Live Cams " + n, "PhotoCaption", "RelatedLiveStream");
            // Each cam's Headline is short while its Title holds the unique text, and the link
            // text expected below comes from the Title.
            int dock = Add(208, "dock-cam", "Headline, Title", "Dock", "Dock Cam " + n), lake = Add(208, "lake-cam", "Headline, Title", "Lake", "Lake Cam " + n);
            // Both cams sit in slot 16 of the listing, ordered by sequence 0 and 1.
            Relate(listing, dock, 208, 16, 0);
            Relate(listing, lake, 208, 16, 1);
            // The request uses the slug "live-cams", but the expected links use the stored name
            // "live-cams-n", so the page builds its links from the rows, not from the address.
            string body = site.GetText("/live/live-cams/" + listing + "/" + lake);
            Assert.Contains("<a href='/live/live-cams-" + n + "/" + listing + "/" + dock + "'>", body);
            // The cam named by the last path segment gets the active class.
            Assert.Matches("cam-item active'>\\s*<a href='/live/live-cams-" + n + "/" + listing + "/" + lake + "'>", body);
            Assert.Contains(">Dock Cam " + n, body);
        }

        [Fact]
        public void LiveListing_shows_its_live_stream_listings()
        {
            int n = Unique(), listing = Listing("All Cams " + n, "PhotoCaption", "RelatedLiveStreamListing");
            // A watch item is related to the listing as well.
            Relate(listing, Add(104, "watch-item", "Headline", "Watch"), 104);
            // The child listing, whose headline is expected on the page, sits in slot 25 under the
            // listing type.
            Relate(listing, Listing("Lake Cams " + n, "PhotoCaption", "RelatedLiveStream"), 300, 25);
            Assert.Contains("Lake Cams " + n, site.GetText("/LiveListing.aspx?listing-id=" + listing));
        }

        [Fact]
        public void LiveListing_shows_its_sub_menu_without_the_items_of_a_show()
        {
            // The menu row's headline is unique, but the assertions look only at its items.
            int n = Unique(), listing = Listing("Menu Cams " + n, "PhotoCaption", "RelatedLiveStreamListing"), menu = Add(102, "sub-menu", "Headline", "Watch " + n);
            Relate(listing, Add(104, "watch-item", "Headline", "Watch"), 104);
            // The sub menu sits in slot 8 of the listing.
            Relate(listing, menu, 102, 8);
            // Menu items are ordered by sequence: the cams item is 0 and the photos item is 1.
            Relate(menu, Add(104, "cams-item", "Headline, URL", "Watch Live Cams", "/cams-" + n), 104, 0, 0);
            Relate(menu, Add(104, "photos-item", "Headline, URL", "Photos", "/photos-" + n), 104, 0, 1);
            string body = site.GetText("/LiveListing.aspx?listing-id=" + listing);
            // The cams item is shown and marked active.
            Assert.Contains("<li class='active'><a href='/cams-" + n + "' title='Watch Live Cams'", body);
            // The photos item must not appear anywhere in the body.
            Assert.DoesNotContain("/photos-" + n, body);
        }

        [Fact]
        public void MicroSiteSchedule_shows_the_episodes_of_the_schedule()
        {
            // The landing and the schedule are separate listings; the schedule path carries both
            // ids.
            int n = Unique(), micro = Listing("Micro " + n), schedule = Listing("Micro Schedule " + n);
            // The episode row carries its air time in Date1.
            Relate(schedule, Add(308, "episode", "Headline, Date1", "Tuesday Bass " + n, "2024-06-04 20:00"), 308);
            Assert.Contains("Tuesday Bass " + n, site.GetText("/micro/syrovia/schedule/" + micro + "/" + schedule));
        }

        [Fact]
        public void MicroSiteLanding_shows_the_listing_of_its_show()
        {
            // The show has a Title but no Headline, and names website 1 in intData2.
            int n = Unique(), listing = Listing("Micro Landing " + n), show = Add(306, "micro-show", "Title, intData2", "Micro Show " + n, 1);
            // The show sits in slot 10 of the listing, and its promo in slot 12 of the show.
            Relate(listing, show, 306, 10);
            Relate(show, Add(110, "promo", "Headline", "Micro Promo " + n), 110, 12);
            string body = site.GetText("/MicroSiteLanding.aspx?listing-id=" + listing);
            // The page title comes from the listing; the h3 comes from the show's promo.
            Assert.Contains("<title>Micro Landing " + n + "</title>", body);
            Assert.Contains("<h3>Micro Promo " + n + "</h3>", body);
        }

        /// <summary>A listing with a tertiary menu and no sub menu: both micro site pages still show it.</summary>
        [Fact]
        public void MicroSite_pages_show_a_listing_with_a_tertiary_menu_and_no_sub_menu()
        {
            int n = Unique(), listing = Listing("Micro Tertiary " + n), schedule = Listing("Micro Tertiary Schedule " + n);
            // The show sits in slot 10, as on the landing page.
            Relate(listing, Add(306, "micro-show", "Title, intData2", "Micro Show " + n, 1), 306, 10);
            // Only a tertiary menu, in slot 9, is related to the listing; no sub menu is.
            Relate(listing, Add(102, "tertiary-menu", "Headline", "Tertiary " + n), 102, 9);
            Relate(schedule, Add(308, "episode", "Headline, Date1", "Friday Bass " + n, "2024-06-07 20:00"), 308);
            // Both pages are checked on the same listing.
            Assert.Contains("<title>Micro Tertiary " + n + "</title>", site.GetText("/MicroSiteLanding.aspx?listing-id=" + listing));
            Assert.Contains("Friday Bass " + n, site.GetText("/micro/syrovia/schedule/" + listing + "/" + schedule));
        }

        [Fact]
        public void Listing_shows_the_articles_of_its_content_type_on_the_magazine()
        {
            // A bare row that only stands as a content type for the listing and the article to
            // share.
            int n = Unique(), type = Add(138, "how-to-type");
            // City names the listing's layout ("ArticleNoSub") and PhotoCaption names what it
            // lists by ("ContentType"); intData2 puts the listing on the deployment's website.
            int listing = Add(300, "how-to", "Headline, Title, intData2, City, PhotoCaption", "How To " + n, "How To " + n, Deployment, "ArticleNoSub", "ContentType");
            Relate(listing, type, 138);
            // The article's intData8 holds the content type id, which is how the listing finds it.
            Article("Jig Tricks " + n, "x", Deployment, "intData8", type);
            // The magazine deployment serves the page, because only a magazine shows these
            // layouts.
            string body = OnMagazine("/listing/how-to/" + listing);
            Assert.Contains("<title>How To " + n + "</title>", body);
            Assert.Contains("Jig Tricks " + n, body);
        }

        [Fact]
        public void Listing_of_all_content_types_shows_the_articles_of_each_on_the_magazine()
        {
            // Two content types, each related to the listing below.
            int n = Unique(), bass = Add(138, "bass-type"), pike = Add(138, "pike-type");
            // The "ArticleAll" layout is expected to show the articles of every related content
            // type.
            int listing = Add(300, "all-gear", "Headline, Title, intData2, City, PhotoCaption", "All Gear " + n, "All Gear " + n, Deployment, "ArticleAll", "ContentType");
            Relate(listing, bass, 138);
            Relate(listing, pike, 138);
            Article("Bass Rods " + n, "x", Deployment, "intData8", bass);
            Article("Pike Lures " + n, "x", Deployment, "intData8", pike);
            // Both articles must appear; their order is not checked.
            string body = OnMagazine("/listing/all-gear/" + listing);
            Assert.Contains("Bass Rods " + n, body);
            Assert.Contains("Pike Lures " + n, body);
        }

        [Fact]
        public void AudioArticles_lists_the_audio_articles_of_the_listing()
        {
            // empty has no relations, and the article belongs to the deployment's website.
            int n = Unique(), listing = Listing("Audio " + n), empty = Listing("No Audio " + n), article = Article("Crappie Secrets " + n, "x", Deployment);
            Relate(listing, article, 302);
            // The podcast, in slot 20 of the article, is what marks the article as an audio
            // article.
            Relate(article, Add(204, "podcast", "Headline, URL", "Podcast " + n, "/pod/" + n + ".mp3"), 204, 20);
            // The magazine shows each audio article with its headline and audio source.
            string body = OnMagazine("/audioarticles.aspx?listing-id=" + listing);
            Assert.Contains("<h3>Crappie Secrets " + n + "</h3>", body);
            Assert.Contains("data-audio-src='/pod/" + n + ".mp3'", body);
            // The network site shows the see-all link for a listing that has an audio article and
            // omits it for the empty listing.
            Assert.Contains("See All Audio Articles", site.GetText("/audioarticles.aspx?listing-id=" + listing));
            Assert.DoesNotContain("See All Audio Articles", site.GetText("/audioarticles.aspx?listing-id=" + empty));
        }

        [Fact]
        public void ForecastListing_shows_the_newest_article_of_each_sub_content_type()
        {
            // The listing lists by content type with the ArticleAll layout.
            int n = Unique(), type = Add(138, "forecast-type"), listing = Listing("Forecasts " + n, "City, PhotoCaption", "ArticleAll", "ContentType");
            Relate(listing, type, 138);
            // Only a tertiary menu is related, so the page must cope without a sub menu.
            Relate(listing, Add(102, "tertiary-menu", "Headline", "Tertiary " + n), 102, 9); // and no sub menu
            // Both articles share the content type; their teasers sit in Largesubhead1, and this
            // one has the earlier publish date.
            Article("Old Forecast " + n, "x", 1, "Largesubhead1, intData8, StartPublishDate", "Teaser old " + n, type, "2024-02-01");
            Article("New Forecast " + n, "x", 1, "Largesubhead1, intData8, StartPublishDate", "Teaser new " + n, type, "2024-02-02");
            string body = site.GetText("/forecastlisting.aspx?listing-id=" + listing);
            // Only the newest article of the type is shown, so only its teaser appears.
            Assert.Contains("Teaser new " + n, body);
            Assert.DoesNotContain("Teaser old " + n, body);
        }

        [Fact]
        public void VideoSpecialtyListing_shows_the_videos_of_the_listings_website()
        {
            // The listing's PhotoCaption is "Videos", and intData2 points it at the fresh
            // magazine.
            int n = Unique(), mag = Magazine(out _), listing = Add(300, "specialty", "Headline, PhotoCaption, intData2", "Specialty " + n, "Videos", mag);
            // The clip belongs to the magazine through intData2 and is related to nothing.
            Add(202, "clip", "Headline, intData2", "Specialty Clip " + n, mag);
            string body = site.GetText("/VideoSpecialtyListing.aspx?listing-id=" + listing);
            Assert.Contains("Specialty Clip " + n, body);
            // The magazine's headline appears in slug form, so "Mag 412345" is expected as
            // "mag-412345".
            Assert.Contains(Column(mag, "Headline").ToLowerInvariant().Replace(' ', '-'), body);
        }

        [Fact]
        public void EditorialSeeMore_lists_the_latest_articles_of_the_website_by_page_and_as_json()
        {
            int mag = Magazine(out _), n = Unique();
            Article("Older Walleye " + n, "x", mag, "StartPublishDate", "2024-01-01");
            // The newer article, whose id the JSON check below needs for its url.
            int newer = Article("Newer Perch " + n, "x", mag, "StartPublishDate", "2024-03-01");
            string html = site.GetText("/EditorialSeeMore.aspx?websiteid=" + mag);
            // Both headlines must be present and the newer one must come first; the body is the
            // failure message.
            Assert.True(html.IndexOf("Newer Perch " + n) >= 0 && html.IndexOf("Newer Perch " + n) < html.IndexOf("Older Walleye " + n), html);
            // With take=1, page 2 holds only the second newest article.
            string second = site.GetText("/EditorialSeeMore.aspx?websiteid=" + mag + "&take=1&page=2");
            Assert.Contains("Older Walleye " + n, second);
            Assert.DoesNotContain("Newer Perch " + n, second);
            // The JSON answer's items list is expected newest first.
            var items = JObject.Parse(site.GetText("/EditorialSeeMore.aspx?websiteid=" + mag + "&format=json"))["items"];
            Assert.Equal(new[] { "Newer Perch " + n, "Older Walleye " + n }, items.Select(i => (string)i["title"]));
            // The url joins the stored name and the id, so the slug includes n.
            Assert.Equal("/editorial/newer-perch-" + n + "/" + newer, (string)items[0]["url"]);
        }

        [Fact]
        public void EditorialSeeMore_json_keeps_a_byline_with_quotes()
        {
            int mag = Magazine(out _), n = Unique();
            // The byline holds double quotes that the JSON must escape.
            Article("Quoted Carp " + n, "x", mag, "Byline", "Tom \"Tiny\" Lee " + n);
            var items = JObject.Parse(site.GetText("/EditorialSeeMore.aspx?websiteid=" + mag + "&format=json"))["items"];
            // The quotes survive parsing, so the page writes them escaped rather than raw.
            Assert.Equal("Tom \"Tiny\" Lee " + n, (string)items[0]["author"]);
        }

        [Fact]
        public void EditorialAjax_lists_the_latest_articles_of_the_website()
        {
            int mag = Magazine(out _), n = Unique();
            Article("Ajax Bass " + n, "x", mag);
            // The article belongs to a fresh magazine, so it is the only article this page can
            // list for that websiteid.
            Assert.Contains("Ajax Bass " + n, site.GetText("/EditorialAjax.aspx?websiteid=" + mag));
        }

        [Fact]
        public void LatestArticlesGenreSeeMore_lists_the_latest_articles_with_their_genre()
        {
            // The genre row is related to the content type in slot 3.
            int mag = Magazine(out _), n = Unique(), type = Add(138, "genre-type"), genre = Add(112, "genre", "Headline", "Genre " + n);
            Relate(genre, type, 138, 3);
            // The article's intData8 holds the content type and its intData7 holds a media row id.
            Article("Genre Bass " + n, "x", mag, "intData8, intData7", type, Add(136, "media", "Headline", "Story"));
            string body = site.GetText("/LatestArticlesGenreSeeMore.aspx?websiteid=" + mag);
            Assert.Contains("Genre Bass " + n, body);
            // The genre's headline is reached through the article's content type.
            Assert.Contains("Genre " + n, body);
        }

        [Fact]
        public void HomepageVideoRecommendation_lists_the_watch_next_videos_of_the_magazine_home_page()
        {
            int n = Unique(), mag = Magazine(out int home);
            // The video is related to the magazine's home page in slot 14.
            Relate(home, Add(202, "rec-video", "Headline, LargeSubhead", "Recommended " + n, "Recommended " + n), 202, 14);
            Assert.Contains("Recommended " + n, site.GetText("/HomepageVideoRecommendation.aspx?websiteid=" + mag));
            // As JSON, the video without a sub genre is left out and the answer still parses.
            Assert.Empty(JObject.Parse(site.GetText("/HomepageVideoRecommendation.aspx?websiteid=" + mag + "&format=json"))["items"]);
        }

        [Fact]
        public void GenerateSitemapXMLFile_lists_the_article_urls_of_the_website()
        {
            // The article belongs to a fresh magazine whose URL column is "magn.test".
            int mag = Magazine(out _), n = Unique(), id = Article("Sitemap Bass " + n, "x", mag);
            string xml = site.GetText("/Admin/GenerateSitemapXMLFile.aspx?websiteid=" + mag);
            Assert.Contains("<url><loc>http://" + Column(mag, "URL") + "/editorial/sitemap-bass-" + n + "/" + id + "</loc></url>", xml);
        }

        [Fact]
        public void createRedirects_writes_redirects_for_the_imported_shows()
        {
            // orig_id n is the show's old id, the one expected in the old addresses; intData2
            // holds 1263.
            int n = Unique(), show = Add(306, "old-show", "Title, intData2, orig_id", "Old Show " + n, 1263, n);
            // Adding 1000000 to the orig_id keeps it apart from the first show's n, which stays
            // under 1000000.
            int guide = Add(306, "guide-show", "Title, intData2, orig_id", "Guide Show " + n, 1263, n + 1000000);
            // An episode in slot 7 gives this show the episode guide that the second assertion
            // expects.
            Relate(guide, Add(308, "episode", "Headline", "Guide Episode " + n), 308, 7);
            // Only the page's side effect matters; it writes redirect rows for the shows.
            site.GetText("/createRedirects.aspx");
            // Distinct collapses repeated pairs, so the check holds whether the page writes a pair
            // once or several times.
            var rows = site.Sql("SELECT oldurl, newurl FROM redirects_for_torriria WHERE newcompassid = @s ORDER BY id", "@s", show).Rows.Cast<System.Data.DataRow>()
                .Select(r => r[0] + " " + r[1]).Distinct().ToArray();
            // Exactly two pairs, in id order: the old show page and the old about page, each with
            // its new address.
            Assert.Equal(new[] { "/show.aspx?show-id=" + n + " /show/old-show-" + n + "/" + show, "/showabout.aspx?show-id=" + n + " /show/old-show-" + n + "/about/" + show }, rows);
            // a show with episodes also gets its old episode guide's redirect, to the show page
            Assert.Contains("/shows/" + (n + 1000000) + "/episode-guide /show/guide-show-" + n + "/" + guide + " show", site.Sql("SELECT oldurl || ' ' || newurl || ' ' || newtemplate "
                + "FROM redirects_for_torriria WHERE newcompassid = @s", "@s", guide).Rows.Cast<System.Data.DataRow>().Select(r => r[0].ToString()));
        }

        [Theory]
        [InlineData("oldurl")]
        [InlineData("orig_id")]
        [InlineData(null)]
        public void Article_redirects_an_old_address_by_its_url_or_its_old_id_else_home(string by)
        {
            // The null case adds no redirect row, so the address has nothing to match.
            int n = Unique();
            // This row matches by address under website 0.
            if (by == "oldurl") site.Sql("INSERT INTO redirects_new (oldurl, newurl, websiteid) VALUES (@o, @n, 0)", "@o", "article/" + n, "@n", "/editorial/moved/" + n);
            // Here oldurl is "elsewhere", so only the orig_id can match; the request then gives
            // websiteid=1 to look it up.
            if (by == "orig_id") site.Sql("INSERT INTO redirects_new (oldurl, orig_id, newurl, websiteid) VALUES ('elsewhere', @o, @n, 1)", "@o", n, "@n", "/editorial/moved/" + n);
            var response = Get("/article/" + n + (by == "orig_id" ? "?websiteid=1" : ""));
            // All three cases answer 301, the home fallback included.
            Assert.Equal(HttpStatusCode.MovedPermanently, response.StatusCode);
            // Without a redirect the Location is "/default.aspx".
            Assert.Equal(by == null ? "/default.aspx" : "/editorial/moved/" + n, Location(response));
        }

        [Fact]
        public void ContentRedirect_redirects_its_address_to_the_new_one()
        {
            int n = Unique();
            // The row is keyed by the page name alone, without its query, so any content-id is
            // sent to the same new address.
            site.Sql("INSERT INTO redirects_new (oldurl, newurl, websiteid) VALUES ('ContentRedirect.aspx', @n, 1)", "@n", "/content/moved/" + n);
            // n is fresh, so no content row has this id.
            var response = Get("/ContentRedirect.aspx?content-id=" + n);
            Assert.Equal(HttpStatusCode.MovedPermanently, response.StatusCode);
            Assert.Equal("/content/moved/" + n, Location(response));
        }

        /// <summary>On a magazine a show's episode page follows the redirect that its network website (network_website_id) has for the address.</summary>
        [Fact]
        public void ShowEpisodeDetail_on_a_magazine_redirects_an_old_address()
        {
            // The show belongs to the deployment's website, and its URL column is "old-camp".
            int n = Unique(), show = Add(306, "old-camp", "Title, URL, intData2", "Old Camp " + n, "old-camp", Deployment);
            string path = "/showepisode/old-camp/videos/" + show + "/1/" + n;
            // The redirect is stored under website 1 and marked active; the magazine request
            // reaches it through its network website.
            site.Sql("INSERT INTO redirects_new (active, oldurl, newurl, websiteid) VALUES (1, @o, @n, 1)", "@o", path, "@n", "/show/moved/" + show);
            // Sent through the magazine client; OnMagazine is not used, because it would reject
            // the 301.
            var response = site.Magazine.GetAsync(path).Result;
            Assert.Equal(HttpStatusCode.MovedPermanently, response.StatusCode);
            Assert.Equal("/show/moved/" + show, Location(response));
        }

        [Fact]
        public void ArticleSearch_answers_its_token_the_articles_of_a_product()
        {
            // A wrong token gets a plain text refusal.
            Assert.Equal("Token is invalid.  Please try again.", site.GetText("/ArticleSearch.aspx?ast=wrong").Trim());
            // A valid token with no product gets a message rather than JSON.
            Assert.StartsWith("No articles found.", site.GetText("/ArticleSearch.aspx?ast=local-search-token").Trim());
            // A product id that matches nothing gets an empty body.
            Assert.Equal("", site.GetText("/ArticleSearch.aspx?ast=local-search-token&pid=NO-SUCH-SKU-" + Unique()).Trim());
            // The product row holds its SKU in StringData3 and its model in StringData4.
            int n = Unique(), type = Add(138, "gear-type"), product = Add(416, "reel", "StringData3, StringData4", "SKU-" + n, "MODEL-" + n);
            // A genre row relates the content type in slot 3, as the articles' genre lookup needs.
            Relate(Add(114, "gear-genre"), type, 138, 3);
            // Both articles share the content type; the array is in creation order.
            int[] articles = { Article("Reel Review " + n, "x", 1, "intData8", type), Article("Reel Care " + n, "x", 1, "intData8", type) };
            // Each article is related to the product.
            foreach (int a in articles) Relate(a, product, 416);
            // The product may be named by SKU, by model or by both, and each query must find the
            // same two articles. The ids are sorted before the comparison, so the order of
            // creation must also be ascending id order.
            foreach (string q in new[] { "pid=SKU-" + n, "mid=MODEL-" + n, "pid=SKU-" + n + "&mid=MODEL-" + n })
                Assert.Equal(articles, JObject.Parse(site.GetText("/ArticleSearch.aspx?ast=local-search-token&" + q))["articles"].Select(a => (int)a["article-id"]).OrderBy(i => i));
            // a byline with quotes stays valid JSON
            Relate(Article("Reel Notes " + n, "x", 1, "intData8, Byline", type, "Ann \"Reel\" Lee"), Add(416, "reel", "StringData3", "SKU-Q-" + n), 416);
            // Single throws unless exactly one article comes back.
            Assert.Equal("Ann \"Reel\" Lee", (string)JObject.Parse(site.GetText("/ArticleSearch.aspx?ast=local-search-token&pid=SKU-Q-" + n))["articles"].Single()["author"]);
        }

        [Fact]
        public void AuthenticatePremium_answers_active_only_for_a_live_cookie_with_an_unexpired_issue()
        {
            // Builds the premium cookie with the two dates that the cases below vary: expireIssue
            // and cookieExpireDate.
            string Cookie(string expireIssue, string cookieExpire) => "PremiumUser1=Name=Ann&Email=ann@example.test&Token=t1&expireIssue=" + expireIssue
                + "&authenticated=true&cookieExpireDate=" + cookieExpire;
            // Dates are 30 days ahead and 30 days back, in month/day/year form.
            string future = DateTime.UtcNow.AddDays(30).ToString("MM/dd/yyyy"), past = DateTime.UtcNow.AddDays(-30).ToString("MM/dd/yyyy");
            // No cookie at all fails.
            Assert.Equal("fail", (string)JObject.Parse(Get("/AuthenticatePremium.aspx").Content.ReadAsStringAsync().Result)["status"]);
            // An expired issue fails even when the cookie itself is still valid.
            Assert.Equal("fail", (string)JObject.Parse(Get("/AuthenticatePremium.aspx", Cookie(past, future)).Content.ReadAsStringAsync().Result)["status"]);
            // A valid issue fails when the cookie's own expiry has passed.
            Assert.Equal("fail", (string)JObject.Parse(Get("/AuthenticatePremium.aspx", Cookie(future, past)).Content.ReadAsStringAsync().Result)["status"]);
            // Only both dates in the future give active, with the name from the cookie.
            var active = JObject.Parse(Get("/AuthenticatePremium.aspx", Cookie(future, future)).Content.ReadAsStringAsync().Result);
            Assert.Equal("active", (string)active["status"]);
            Assert.Equal("Ann", (string)active["name"]);
        }

        [Fact]
        public void AuthenticateTokenPremium_refuses_a_token_the_subscription_service_does_not_confirm_and_clears_the_cookie()
        {
            // The cookie looks valid, but the subscription service does not confirm its token.
            var response = Get("/AuthenticateTokenPremium.aspx", "PremiumUser1=Name=Ann&Email=ann@example.test&Token=t1&expireIssue=01/01/2099&authenticated=true&cookieExpireDate="
                + DateTime.UtcNow.AddDays(30).ToString("MM/dd/yyyy"));
            var json = JObject.Parse(response.Content.ReadAsStringAsync().Result);
            Assert.Equal("fail", (string)json["status"]);
            // The token field is present and empty.
            Assert.Equal("", (string)json["token"]);
            // GetValues throws if the response has no Set-Cookie, so this asserts that the cookie
            // is rewritten with authenticated=false.
            Assert.Contains(response.Headers.GetValues("Set-Cookie"), c => c.StartsWith("PremiumUser1=") && c.Contains("authenticated=false"));
        }

        [Fact]
        public void Login_refused_by_the_subscription_service_sends_the_visitor_back_with_the_message()
        {
            // The GET supplies the form's hidden state fields for the postback.
            string form = Get("/Login.aspx").Content.ReadAsStringAsync().Result;
            var fields = Regex.Matches(form, "<input type=\"hidden\" name=\"([^\"]*)\" id=\"[^\"]*\" value=\"([^\"]*)\"").Cast<Match>()
                .ToDictionary(m => m.Groups[1].Value, m => WebUtility.HtmlDecode(m.Groups[2].Value));
            // __EVENTTARGET names the login button, so the postback runs as a click on it.
            fields["__EVENTTARGET"] = "LogInButton";
            fields["email"] = "ann@example.test";
            fields["pass"] = "secret";
            // A fresh client with redirects off, so the 302 and its Location are seen directly.
            using (var client = new HttpClient(new HttpClientHandler { UseCookies = false, AllowAutoRedirect = false }) { BaseAddress = new Uri(Site.Address) })
            {
                var response = client.PostAsync("/Login.aspx", new FormUrlEncodedContent(fields)).Result;
                Assert.Equal(HttpStatusCode.Found, response.StatusCode);
                // WebUtility.UrlEncode writes spaces as +, the form the page's err query is
                // expected to use.
                Assert.Equal("/LoginPremium.aspx?err=" + WebUtility.UrlEncode("Email or Password is Invalid.  Please try again."), Location(response));
                // Passes when there is no Set-Cookie at all, or when none of the cookies is the
                // premium cookie.
                Assert.False(response.Headers.TryGetValues("Set-Cookie", out var cookies) && cookies.Any(c => c.StartsWith("PremiumUser1=")));
            }
        }

        [Fact]
        public void LogoutPremium_clears_the_premium_cookie_and_goes_home()
        {
            // The cookie sent claims to be authenticated.
            var response = Get("/LogoutPremium.aspx", "PremiumUser1=Name=Ann&authenticated=true");
            Assert.Equal("/?auth=0", Location(response));
            // The rewritten premium cookie must no longer say authenticated=true.
            Assert.Contains(response.Headers.GetValues("Set-Cookie"), c => c.StartsWith("PremiumUser1=") && !c.Contains("authenticated=true"));
        }

        [Fact]
        public void Event_shows_the_event()
        {
            // The event's Title and Headline differ, which shows the page title comes from Title
            // and the h1 from Headline.
            int n = Unique(), id = Add(400, "bass-classic", "Headline, Title, Story", "Bass Classic " + n, "Bass Classic Event " + n, "<p>Weigh-in at the dock " + n + "</p>");
            string body = site.GetText("/event/" + id);
            Assert.Contains("<title>Bass Classic Event " + n + "</title>", body);
            Assert.Contains("<h1>Bass Classic " + n + "</h1>", body);
            Assert.Contains("<p>Weigh-in at the dock " + n + "</p>", body);
        }

        [Fact]
        public void Audio_iframes_show_the_beacon_of_their_website_and_the_audio_source()
        {
            int n = Unique(), mag = Magazine(out _);
            // The beacon file name is stored in the magazine row's SmallSubhead1.
            site.Sql("UPDATE stories SET SmallSubhead1 = @b WHERE ID = @i", "@b", "beacon-" + n + ".xml", "@i", mag);
            // The first iframe page returns only the beacon name.
            Assert.Equal("beacon-" + n + ".xml", site.GetText("/audio_iframe.aspx?wid=" + mag).Trim());
            Assert.Equal(new[] { "beacon-" + n + ".xml", "/pod/" + n + ".mp3" },
                site.GetText("/audio_iframeV9.aspx?wid=" + mag + "&audioSrc=/pod/" + n + ".mp3").Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries));
        }

        /// <summary>
        /// Only the call to site.GetText matters; the bodies are not checked.
        /// </summary>
        [Theory]
        [InlineData("/About.aspx")]
        [InlineData("/http.aspx")]
        public void Static_pages_answer(string path) => site.GetText(path);

        /// <summary>
        /// Each case expects a 302; EndsWith lets the Location be absolute or relative and ends
        /// with the given text.
        /// </summary>
        [Theory]
        [InlineData("/editorial/gone/2000000001", "default.aspx")]
        [InlineData("/editorial_preview.aspx?article-id=2000000001", "/admin/admin_compass.asp")]
        [InlineData("/ContentPage.aspx?content-id=2000000001", "/default")]
        [InlineData("/forecastlisting.aspx?listing-id=2000000001", "/default.aspx")]
        [InlineData("/LiveListing.aspx?listing-id=2000000001", "/default.aspx")]
        [InlineData("/Live.aspx", "/default.aspx")]
        [InlineData("/magazine-issue/gone/2000000001", "default.aspx")]
        [InlineData("/event/2000000001", "default.aspx")]
        public void A_missing_or_absent_id_leads_away_from_the_page(string path, string to)
        {
            // Get leaves redirects unfollowed, so the 302 itself is checked.
            var response = Get(path);
            Assert.Equal(HttpStatusCode.Found, response.StatusCode);
            Assert.EndsWith(to, Location(response));
        }
    }
}
