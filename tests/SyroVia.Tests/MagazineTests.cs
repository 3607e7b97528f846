/*
 * Requests pages from the magazine and portal copies of the site and checks their HTML. Before
 * each request the test writes the rows the page reads into stories, RelatedContent and the other
 * tables it queries. Every test takes a fresh number from Unique and puts it into titles and
 * linklines, so its assertions match only rows it made. Listing and Article build the common
 * listing and article rows for a website, and Feeds writes the JSON files the portal and subscribe
 * pages read. Text fetches a page and fails with the status and body on any non-success answer.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using Xunit;

namespace SyroVia.Tests
{
    /// <summary>
    /// The pages that read the site's own website from web.config and need a magazine or a portal one, opened through the copies of the
    /// site that run as the magazine's (site.Magazine, website 50) and the portal's (site.Portal, website 52) deployments.
    /// </summary>
    [Collection("site")]
    public class MagazineTests
    {
        /// <summary>
        /// The two copies' website ids. PortalHome is the row that the portal's promos are related
        /// to.
        /// </summary>
        const int MagazineSite = 50, PortalSite = 52, PortalHome = 53;
        readonly Site site;
        public MagazineTests(Site site) { this.site = site; }

        /// <summary>
        /// Starts at a random six-digit value so numbers differ between runs. Interlocked.Increment
        /// keeps each call distinct even when callers overlap.
        /// </summary>
        static int unique = new Random().Next(100000, 900000);
        static int Unique() => System.Threading.Interlocked.Increment(ref unique);

        /// <summary>A stories row of the given type; cols names further columns, given in values.</summary>
        int Add(int category, string name, string cols = null, params object[] values) => site.AddStory(category, name, cols, values);

        /// <summary>
        /// sub defaults to 0, and Sequence is always 0 because none of these pages' checks depend
        /// on order.
        /// </summary>
        void Relate(int content, int related, int category, int sub = 0) =>
            site.Sql("INSERT INTO RelatedContent (ContentID, RelatedID, ContentType, SubContentType, Sequence) VALUES (@c, @r, @t, @s, 0)",
                "@c", content, "@r", related, "@t", category, "@s", sub);

        /// <summary>
        /// A category 300 row whose linkline is the title lowercased with spaces turned into
        /// hyphens, e.g. "Listen 123" becomes listen-123. Headline, Title and intData2 (the
        /// website) come first, followed by any extra columns and values in order.
        /// </summary>
        int Listing(string title, int website, string cols = null, params object[] values) =>
            Add(300, title.ToLowerInvariant().Replace(' ', '-'), "Headline, Title, intData2" + (cols == null ? "" : ", " + cols),
                new object[] { title, title, website }.Concat(values).ToArray());

        /// <summary>
        /// A category 302 article with its headline repeated as LargeSubhead, a one-letter story
        /// and a start publish date in the past. Its linkline forms the /editorial/{linkline}/{id}
        /// links that the tests expect.
        /// </summary>
        int Article(string headline, int website) => Add(302, headline.ToLowerInvariant().Replace(' ', '-'),
            "Headline, LargeSubhead, Story, intData2, StartPublishDate", headline, headline, "x", website, "2024-01-01");

        static string Text(HttpClient client, string path)
        {
            var response = client.GetAsync(path).Result;
            // The body is read before the assert, so a failing status reports the page's own error
            // text.
            string body = response.Content.ReadAsStringAsync().Result;
            Assert.True(response.IsSuccessStatusCode, path + " answered " + (int)response.StatusCode + ": " + body);
            return body;
        }

        /// <summary>The magazine feeds that the portal home page's feed_url names, served from the magazine copy's web root.</summary>
        void Feeds()
        {
            File.WriteAllText(Path.Combine(site.MagazineRoot, "magazines.json"),
                "[{\"title\":\"Bass Monthly\",\"genre\":\"Bass\"},{\"title\":\"Trout Weekly\",\"genre\":\"Trout\"}]");
            // The special feed's first entry lists two genres, Bass and Boats, and the second
            // lists only Fly. The subscribe test relies on this split.
            File.WriteAllText(Path.Combine(site.MagazineRoot, "special-magazines.json"),
                "[{\"title\":\"Bass Boats Annual\",\"genre\":\"Bass,Boats\"},{\"title\":\"Fly Tying Annual\",\"genre\":\"Fly\"}]");
        }

        [Fact]
        public void MagazineIssueDetail_shows_the_issue_with_its_byline()
        {
            int n = Unique(), issue = Add(412, "spring-issue", "Headline, LargeSubhead, Title, Byline, intData1, Date1, intData2",
                "Spring " + n, "Spring " + n, "Spring Issue " + n, "Ann Lee", 1, "2024-03-05", MagazineSite);
            // The ad row is related with ContentType 106 and SubContentType 4, and its Byline
            // names the position. Its Story is expected in the page verbatim, so an HTML comment
            // carrying n proves the ad reached the page.
            Relate(issue, Add(106, "ad-tags", "Byline, Story", "adpos_top", "<!-- issue top ad " + n + " -->"), 106, 4);
            string body = Text(site.Magazine, "/magazine-issue/spring/" + issue);
            Assert.Contains("<!-- issue top ad " + n + " -->", body);
            Assert.Contains("<title>Spring Issue " + n + "</title>", body);
            // Date1 is rendered in long month form, followed by the Byline with "By" in front.
            Assert.Matches("content='March 05, 2024'>March 05, 2024</span>\\s*<span[^>]*><span itemprop='name'>By Ann Lee</span>", body);
        }

        [Fact]
        public void MagazineIssueDetail_links_the_read_full_button_to_the_related_article()
        {
            int n = Unique(), issue = Add(412, "summer-issue", "Headline, LargeSubhead, Title, intData2", "Summer " + n, "Summer " + n, "Summer Issue " + n, MagazineSite);
            int article = Article("Carp Tactics " + n, MagazineSite);
            // SubContentType 5 marks the article that the Read full button links to.
            Relate(issue, article, 302, 5);
            string body = Text(site.Magazine, "/magazine-issue/summer/" + issue);
            Assert.Contains("<a href=\"/editorial/carp-tactics-" + n + "/" + article + "\">Read full article</a>", body);
        }

        [Fact]
        public void Listen_shows_the_audio_articles_of_the_listing_and_the_portals_podcast_promos()
        {
            int n = Unique(), listing = Listing("Listen " + n, PortalSite), article = Article("Pike Talk " + n, PortalSite);
            Relate(listing, article, 302);
            // A category 204 item related to the article with SubContentType 20 supplies the audio
            // URL. The promo below hangs off PortalHome with SubContentType 14.
            Relate(article, Add(204, "podcast", "Headline, URL", "Podcast " + n, "/pod/" + n + ".mp3"), 204, 20);
            Relate(PortalHome, Add(110, "podcast-promo", "Headline", "Podcast Promo " + n), 110, 14);
            string body = Text(site.Portal, "/Listen.aspx?listing-id=" + listing);
            Assert.Contains("<h3>Pike Talk " + n + "</h3>", body);
            Assert.Contains("data-audio-src='/pod/" + n + ".mp3'", body);
            // The read link is absolute, built from the portal's host and port rather than a
            // relative path.
            Assert.Contains("Read this article on <a href='https://127.0.0.1:8082/editorial/pike-talk-" + n + "/" + article + "' target='_blank' >SyroVia Portal</a>", body);
            Assert.Contains("Podcast Promo " + n, body);
        }

        [Fact]
        public void MicroSiteArticleListing_shows_the_listings_articles_and_the_magazines_of_the_portals_feed()
        {
            Feeds();
            // A listing with PhotoCaption 'RelatedItems'. The page must show its related article
            // plus both titles from magazines.json.
            int n = Unique(), listing = Listing("Micro Articles " + n, PortalSite, "PhotoCaption", "RelatedItems");
            Relate(listing, Article("Perch Patterns " + n, PortalSite), 302);
            string body = Text(site.Portal, "/MicroSiteArticleListing.aspx?listing-id=" + listing);
            Assert.Contains("Perch Patterns " + n, body);
            Assert.Contains("Bass Monthly", body);
            Assert.Contains("Trout Weekly", body);
        }

        [Fact]
        public void MagazineSubscribeListing_lists_the_feeds_magazines_and_the_special_ones_of_the_listings_genres()
        {
            Feeds();
            int n = Unique(), listing = Listing("Subscribe " + n, MagazineSite);
            Relate(listing, Add(112, "bass-genre", "Headline", "Bass"), 112);
            Relate(listing, Add(112, "boats-genre", "Headline", "Boats"), 112);
            // Genre rows are category 112 and matched by headline. A tertiary menu on
            // SubContentType 9 must not stop the page from rendering.
            Relate(listing, Add(102, "tertiary-menu", "Headline", "Tertiary " + n), 102, 9); // and no sub menu
            string body = Text(site.Magazine, "/magazine-listing/" + listing);
            Assert.Contains("<title>Subscribe " + n + "</title>", body);
            Assert.Contains("<h2>Our Other Magazines</h2>", body);
            Assert.Contains("Bass Monthly", body);
            Assert.Contains("Trout Weekly", body);
            Assert.Contains("<h2>Special Interest Magazines</h2>", body);
            // Bass Boats Annual matches both related genres yet must appear only once. Fly Tying
            // Annual matches neither.
            Assert.Single(Regex.Matches(body, "Bass Boats Annual"));
            Assert.DoesNotContain("Fly Tying Annual", body);
            // the network site, which has no magazine home page
            Assert.Contains("<title>Network Subscribe " + n + "</title>", site.GetText("/magazine-listing/" + Listing("Network Subscribe " + n, 1)));
        }

        [Theory]
        [InlineData("/LoginMagazine.aspx", "Login")]
        [InlineData("/LoginPremium.aspx", "SyroVia Magazine Magazine Login")]
        public void Magazine_logins_refused_by_the_subscription_service_come_back_with_the_message(string page, string title)
        {
            var form = site.Magazine.GetAsync(page).Result;
            string html = form.Content.ReadAsStringAsync().Result;
            Assert.Contains("<title>" + title + "</title>", html);
            // Collects every hidden input of the WebForms page, HTML-decoded, so the postback
            // carries valid view state.
            var fields = Regex.Matches(html, "<input type=\"hidden\" name=\"([^\"]*)\" id=\"[^\"]*\" value=\"([^\"]*)\"").Cast<Match>()
                .ToDictionary(m => m.Groups[1].Value, m => WebUtility.HtmlDecode(m.Groups[2].Value));
            string prefix = Regex.Match(html, "name=\"([^\"]*)email\"").Groups[1].Value; // the content placeholder's naming container
            // Setting __EVENTTARGET to the button's full name makes the page raise the login
            // button's click. The email and password fields carry the same naming-container
            // prefix.
            fields["__EVENTTARGET"] = prefix + "LogInButton";
            fields[prefix + "email"] = "ann@example.test";
            fields[prefix + "pass"] = "secret";
            var post = new HttpRequestMessage(HttpMethod.Post, page) { Content = new FormUrlEncodedContent(fields) };
            // Sends the cookies from the GET back, each cut to its name=value part.
            post.Headers.Add("Cookie", string.Join("; ", form.Headers.GetValues("Set-Cookie").Select(c => c.Split(';')[0])));
            var response = site.Magazine.SendAsync(post).Result;
            // A refused login redirects (302) to the same page with the message URL-encoded in
            // err. It sets no PremiumUser cookie, and the redirected page shows the message. The
            // double space inside the message is kept exactly.
            Assert.Equal(HttpStatusCode.Found, response.StatusCode);
            string back = response.Headers.Location.OriginalString;
            Assert.Equal(page + "?err=" + WebUtility.UrlEncode("Email or Password is Invalid.  Please try again."), back);
            Assert.False(response.Headers.TryGetValues("Set-Cookie", out var cookies) && cookies.Any(c => c.StartsWith("PremiumUser")));
            Assert.Contains("<span class='highlight' id='errorMsgContainer'>Email or Password is Invalid.  Please try again.</span>", Text(site.Magazine, back));
        }

        [Fact]
        public void AcadamyHTML_shows_each_products_stars_and_price()
        {
            int n = Unique();
            // Price is n + 0.25, so n = 123456 gives 123456.25, expected as a $ superscript,
            // 123456, then a superscript 25.
            site.Sql("INSERT INTO [DW_Academy_Import_v5$] (OrderBy, BRAND, EDLP, Rating) VALUES (@n, 'Reel Co', @p, 3.5)", "@n", n, "@p", n + 0.25m);
            string body = Text(site.Magazine, "/AcadamyHTML.aspx");
            // Rating 3.5 gives three full stars, a half star in fourth place and an empty fifth.
            // The starsprinted comments count positions 1 to 5.
            Assert.Matches("<!-- 3.5 -->(<span class=\"icon-star\"></span><!-- starsprinted: \\d -->){3}<span class=\"icon-star-half\"></span><!-- starsprinted: 4 -->"
                + "<span class=\"icon-star-empty\"></span><!-- starsprinted: 5 -->\\s*<span class=\"price\"><sup>\\$</sup>" + n + "<sup>25</sup></span>", body);
        }

        /// <summary>On the magazine's premium layout a show's episode page plays the episode of the show's premium series, with its
        /// season's episodes: a free one to play, a locked one behind the magazine's subscription.</summary>
        [Fact]
        public void ShowEpisodeDetail_shows_the_episode_and_its_seasons_free_and_locked_episodes()
        {
            int n = Unique(), series = Convert.ToInt32(site.Sql("INSERT INTO PremiumSeries (Title) VALUES (@t); SELECT SCOPE_IDENTITY()", "@t", "Bass Camp " + n).Rows[0][0]);
            // The show links to its premium series through intData1 and to the magazine website
            // through intData2.
            int show = Add(306, "bass-camp", "Title, URL, intData2, intData1", "Bass Camp " + n, "bass-camp", MagazineSite, series);
            int Episode(string title, int number, bool free) => Convert.ToInt32(site.Sql("INSERT INTO PremiumEpisode (SeriesId, Title, Description, SeasonNumber, EpisodeNumber, IsFree) "
                + "VALUES (@s, @t, @d, 1, @e, @f); SELECT SCOPE_IDENTITY()", "@s", series, "@t", title, "@d", "About " + title, "@e", number, "@f", free).Rows[0][0]);
            // Both episodes are in season 1: episode 1 free, episode 2 locked.
            int first = Episode("First Light " + n, 1, true), second = Episode("Night Bite " + n, 2, false);
            string body = Text(site.Magazine, "/showepisode/bass-camp/videos/" + show + "/1/" + first);
            Assert.Contains("<div class='trim' data-lines='3'><p>About First Light " + n + "</p></div>", body);
            Assert.Contains("<option value='/showepisode/bass-camp/videos/" + show + "/1' selected >Season 1</option>", body);
            Assert.Matches("<a href='/showepisode/bass-camp/videos/" + show + "/first-light-" + n + "/" + first + "' class='article-link video is-premium is-free' >\\s*<span class='free-label'>Free</span>", body);
            // The locked card must carry the subscription prompt before the next grid-item starts.
            // The (?s:(?!grid-item).)* part keeps the match inside that one card.
            Assert.Matches("<a href='/showepisode/bass-camp/videos/" + show + "/night-bite-" + n + "/" + second + "' class='article-link video is-premium' >"
                + "(?s:(?!grid-item).)*To watch this episode and every other episode of Bass Camp " + n + "</div>\\s*<a href='/website-top-right' class='btn'>Subscribe to the Magazine</a>", body);
        }

        [Fact]
        public void HomepageWhatsOnSeeMore_shows_the_pages_share_of_the_weeks_primetime_schedule()
        {
            // The website's Association is the GroupSettings group that the settings rows below
            // are filed under.
            int n = Unique(), website = Add(100, "whats-on", "SubTitle, Association", "Network", "whats-on-" + n), show = Add(306, "bass-nights", "Title, intData2", "Bass Nights " + n, website);
            string schedule = Site.Feed("/", "[{\"SeriesTitle\":\"Bass Nights " + n + "\",\"DOW\":\"MON\",\"airdatestarttime\":\"2024-06-03T20:30:00\",\"showID\":" + show + "},"
                + "{\"SeriesTitle\":\"Late Bass " + n + "\",\"DOW\":\"MON\",\"airdatestarttime\":\"2024-06-03T21:00:00\",\"showID\":" + show + "},"
                + "{\"SeriesTitle\":\"Morning Bass " + n + "\",\"DOW\":\"MON\",\"airdatestarttime\":\"2024-06-03T10:00:00\",\"showID\":" + show + "}]");
            // Points the group's schedule_url at the JSON schedule of three Monday airings. The
            // cache settings are set to 1 second.
            site.Sql("INSERT INTO GroupSettings ([Group], [Key], [Value]) VALUES (@g, 'schedule_file_path', @t), (@g, 'schedule_url', @u), "
                + "(@g, 'Query_Data_Cache_In_Seconds', '1'), (@g, 'Page_Output_Cache_In_Seconds', '1'), (@g, 'Long_Page_Output_Cache_In_Seconds', '1')",
                "@g", "whats-on-" + n, "@t", Path.GetTempPath(), "@u", schedule);
            // One category 142 primetime block per weekday, each starting at 19:00. 20:30 and
            // 21:00 therefore fall inside primetime and 10:00 does not.
            foreach (string day in new[] { "MONDAYS", "TUESDAYS", "WEDNESDAYS", "THURSDAYS", "FRIDAYS", "SATURDAYS", "SUNDAYS" })
                Add(142, "primetime", "intData2, StringData9, Date1", website, day, "2024-01-01 19:00");
            // take=1 pages the primetime airings one at a time. Page 1 shows only the 8:30PM one,
            // page 2 only the 9:00PM one, and the morning airing never appears.
            string body = Text(site.Magazine, "/HomepageWhatsOnSeeMore.aspx?websiteid=" + website + "&take=1&page=1");
            Assert.Matches("<h3><a href = '/show/[^']*/" + show + "'>Bass Nights " + n + "</a></h3>\\s*<p class='by-line'>MON 8:30PM</p>", body);
            Assert.DoesNotContain("Late Bass", body);
            Assert.DoesNotContain("Morning Bass", body);
            body = Text(site.Magazine, "/HomepageWhatsOnSeeMore.aspx?websiteid=" + website + "&take=1&page=2");
            Assert.Matches("<div class='grid-item' id='endrequest'>(?s:.)*Late Bass " + n + "</a></h3>\\s*<p class='by-line'>MON 9:00PM</p>", body);
            Assert.DoesNotContain("Bass Nights", body);
        }
    }
}
