/*
 * Drives page requests against the shared site fixture and checks the HTML that comes back. Each
 * test first writes the rows a page reads into stories and RelatedContent, through site.Sql or
 * site.AddStory. It then fetches the page through one of the fixture's HTTP clients and matches
 * fragments or regex captures in the body. Listing links a new listing row to the seeded menu item
 * and to its shows in sequence order. Titles pulls the rendered show titles back out, so most
 * assertions compare the order shows were related in with the order the page prints them.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace SyroVia.Tests
{
    /// <summary>
    /// The master page and the user controls, through the shows listing (/showlisting/{id}) of the site's network website
    /// (Site.SeedWebsite): SiteMaster_Network with its Footer, MainNavigation and ShowListingControl; the video player controls through video_iframe.
    /// </summary>
    [Collection("site")]
    public class ControlTests
    {
        /// <summary>
        /// The fixture instance that xUnit hands to every class in the "site" collection; all
        /// database writes and page requests go through it.
        /// </summary>
        readonly Site site;
        public ControlTests(Site site) { this.site = site; }

        int Id(string sql, params object[] args) => Convert.ToInt32(site.Sql(sql + "; SELECT SCOPE_IDENTITY()", args).Rows[0][0]);

        /// <summary>The id of a row that Site.SeedWebsite laid down.</summary>
        int Seeded(string name) => Convert.ToInt32(site.Sql("SELECT ID FROM stories WHERE LinkLine = @n AND ID < 10", "@n", name).Rows[0][0]);

        /// <summary>
        /// Writes one RelatedContent link. category fills ContentType, sub fills SubContentType and
        /// sequence sets the position that listings read related rows back in.
        /// </summary>
        void Relate(int content, int related, int category, int sub, int sequence) =>
            site.Sql("INSERT INTO RelatedContent (ContentID, RelatedID, ContentType, SubContentType, Sequence) VALUES (@c, @r, @t, @s, @q)",
                "@c", content, "@r", related, "@t", category, "@s", sub, "@q", sequence);

        /// <summary>
        /// A category 306 show on website 1 (intData2 holds the website id, as Videos below also
        /// shows); only its title is matched by the listing tests.
        /// </summary>
        int Show(string title) => Id("INSERT INTO stories (Category, Title, intData2) VALUES (306, @t, 1)", "@t", title);

        /// <summary>A listing page of the site's shows related to it (in the related order), under the main menu's Shows item.</summary>
        int Listing(string title, params int[] shows)
        {
            // A category 300 listing with LinkLine 'shows'. Every listing these tests build
            // carries the same PhotoCaption and StringData10 values, and with them the tests
            // expect shows in RelatedContent sequence order.
            int listing = Id("INSERT INTO stories (Category, LinkLine, Headline, Title, intData2, PhotoCaption, StringData10) " +
                "VALUES (300, 'shows', @t, @t, 1, 'RelatedShows', 'related_sequence')", "@t", title);
            // Links the seeded shows-item with ContentType 104; the first test then expects the
            // Shows entry of the main navigation to render as active.
            Relate(listing, Seeded("shows-item"), 104, 0, 0);
            // Each show gets ContentType 306, SubContentType 10 and its index as Sequence, so
            // shows [A, B, C] are stored as 0, 1, 2. An empty array leaves a listing with nothing
            // related, which the none-found test uses.
            for (int i = 0; i < shows.Length; i++) Relate(listing, shows[i], 306, 10, i);
            return listing;
        }

        /// <summary>
        /// Captures the text of each &lt;h3&gt;&lt;a ...&gt;text&lt;/a&gt; in document order. The
        /// [^&lt;]* capture stops at the first tag, and the text comes back still HTML-encoded.
        /// </summary>
        static string[] Titles(string body) => Regex.Matches(body, "<h3><a [^>]*>([^<]*)</a>").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();

        [Fact]
        public void ShowListing_renders_its_shows_in_the_network_master_with_the_sites_menus()
        {
            int bass = Show("Bass Nation");
            // Bass Nation is inserted first but related second. The expected Zander, Bass, Musky
            // order therefore shows that the page sorts by relation sequence, not by insert id.
            int listing = Listing("Network Shows", Show("Zander Zone"), bass, Show("Musky Hunt"));
            string body = site.GetText("/showlisting/" + listing);
            Assert.Equal(new[] { "Zander Zone", "Bass Nation", "Musky Hunt" }, Titles(body));
            // The show link is the title lowercased with spaces turned into hyphens, followed by
            // the id: /show/bass-nation/{id}.
            Assert.Contains("<a href='/show/bass-nation/" + bass + "'", body);
            Assert.Contains("<title>Network Shows</title>", body);
            Assert.Contains("<li role=\"none\" class=\"active\"><a href=\"/shows\" role=\"menuitem\" target=\"\" >Shows</a>", body);
            Assert.Contains(">Bass Fishing</option>", body);
            Assert.Contains("<li><a href='/schedule' class='' target=''>SCHEDULE</a></li>", body);
            Assert.Contains("&copy; SyroVia", body);
            // Three shows fit on one page, so no load-more panel is written; a listing that has
            // shows writes no not-found panel.
            Assert.DoesNotContain("LoadMorePanel", body);
            Assert.DoesNotContain("panel_not_found", body);
        }

        [Fact]
        public void ShowListing_pages_its_shows_eleven_at_a_time()
        {
            // Twelve shows, Paged 01 to Paged 12. The two-digit padding keeps text order the same
            // as sequence order.
            int listing = Listing("Paged Shows", Enumerable.Range(1, 12).Select(i => Show("Paged " + i.ToString("00"))).ToArray());
            string first = site.GetText("/showlisting/" + listing), second = site.GetText("/showlisting/" + listing + "?page=2");
            // Eleven shows a page: the first page holds 01 to 11 plus the load-more panel, and
            // page=2 holds only 12.
            Assert.Equal(Enumerable.Range(1, 11).Select(i => "Paged " + i.ToString("00")), Titles(first));
            Assert.Contains("LoadMorePanel", first);
            Assert.Equal(new[] { "Paged 12" }, Titles(second));
        }

        [Fact]
        public void ShowListing_filters_its_shows_by_letter_and_by_sub_genre()
        {
            // The sub-genre is a seeded row. Relating the show to it with ContentType 114 is the
            // link that filterSubGenre matches on.
            int bass = Show("Bass Nation"), subGenre = Seeded("bass-fishing");
            Relate(bass, subGenre, 114, 0, 0);
            int listing = Listing("Filtered Shows", bass, Show("Carp Life"), Show("Trout Hour"));
            // filterLetter=C keeps only titles that start with C. Of Bass Nation, Carp Life and
            // Trout Hour only Carp Life is left, and the letter link whose id ends in _C is marked
            // active.
            string byLetter = site.GetText("/showlisting/" + listing + "?filterLetter=C");
            Assert.Equal(new[] { "Carp Life" }, Titles(byLetter));
            Assert.Matches("id=\"[^\"]*_C\" class=\"active\"", byLetter);
            string bySubGenre = site.GetText("/showlisting/" + listing + "?filterSubGenre=" + subGenre);
            Assert.Equal(new[] { "Bass Nation" }, Titles(bySubGenre));
            // The sub-genre drop-down marks the option that carries the current filterSubGenre
            // value as selected.
            Assert.Contains("filterSubGenre=" + subGenre + "' selected>Bass Fishing</option>", bySubGenre);
        }

        [Fact]
        public void ShowListing_says_none_found_for_an_empty_listing_and_an_unknown_sub_genre()
        {
            int listing = Listing("Some Shows", Show("Pike Patrol"));
            // Two routes to an empty result: a listing built with no shows, and a real listing
            // filtered by a sub-genre id that matches no show. Both must print no titles, show the
            // not-found panel and omit the load-more panel.
            foreach (string path in new[] { "/showlisting/" + Listing("No Shows"), "/showlisting/" + listing + "?filterSubGenre=987654321" })
            {
                string body = site.GetText(path);
                Assert.Empty(Titles(body));
                Assert.Contains("ShowListingControl_panel_not_found", body);
                Assert.DoesNotContain("LoadMorePanel", body);
            }
        }

        /// <summary>A content page's tertiary menu (slot 7) as the network's repeater and the portal's menu HTML write its item.</summary>
        [Fact]
        public void TertiaryMenu_encodes_its_items_headline_and_url()
        {
            // A content page (category 304) and a menu (category 102). In AddStory the third
            // argument names the extra columns, and the remaining arguments fill them in order.
            int page = site.AddStory(304, "tertiary-page", "Headline", "Tertiary Page"), menu = site.AddStory(102, "tertiary-menu");
            Relate(page, menu, 102, 7, 0);
            // Both the headline and the URL contain &, so both must come out HTML-encoded: as
            // &amp; in the href and in the link text.
            Relate(menu, site.AddStory(104, "tertiary-item", "Headline, URL", "Bass & Walleye", "/tips?lake=erie&fish=bass"), 104, 0, 0);
            // Each client must encode on its own, so the same page and the same checks run once
            // per client.
            foreach (var client in new[] { site.Http, site.Portal })
            {
                string body = client.GetStringAsync("/ContentPage.aspx?content-id=" + page).Result;
                Assert.Contains("/tips?lake=erie&amp;fish=bass", body);
                Assert.Contains(">Bass &amp; Walleye", body);
            }
        }

        /// <summary>A show's video listing (showvideolisting's VideoListingControl) keeps every video in its grid that it does not render as the
        /// featured video: a network show's 13 videos, twelve cards a page, and a magazine show's ten, too few to split off the featured video
        /// that a magazine shows after its first nine cards.</summary>
        [Fact]
        public void VideoListing_of_a_show_keeps_the_first_of_its_videos()
        {
            // Creates a category 306 show for the given website and count category 202 videos.
            // Each video is related to it with ContentType 202, SubContentType 6 and sequences 1
            // to count, and carries a publish window around today. Titles embed the show id, so
            // the network show's and the magazine show's videos never share a title.
            string[] Videos(int website, int count, out int show)
            {
                int id = show = Id("INSERT INTO stories (Category, Title, intData2) VALUES (306, 'Long Show', @w)", "@w", website);
                string[] titles = Enumerable.Range(1, count).Select(i => "Long Clip " + id + "-" + i.ToString("00")).ToArray();
                for (int i = 0; i < count; i++)
                    Relate(show, site.AddStory(202, "long-clip", "Headline, LargeSubhead, Filename, intData1, intData2, intData3, intData4, Archived, StartPublishDate, EndPublishDate",
                        titles[i], titles[i], "clip", show, website, 1, i + 1, 1, "2020-01-01", "2099-01-01"), 202, 6, i + 1);
                return titles;
            }
            // The 13 network videos overfill a first page of 12 and leave one for page 2. The
            // magazine show gets 10.
            string[] network = Videos(1, 13, out int networkShow), magazine = Videos(50, 10, out int magazineShow);
            var pages = new[] { "", "?page=2" }.Select(q => Regex.Matches(site.GetText("/show/long-show/videos/" + networkShow + q), "<h5>([^<]*)</h5>")
                .Cast<Match>().Select(m => m.Groups[1].Value).ToArray()).ToArray();
            // Page one must hold exactly 12. The two pages together, sorted, must equal all 13
            // titles, so no video is lost to the featured slot or shown twice.
            Assert.Equal(12, pages[0].Length);
            Assert.Equal(network, pages.SelectMany(p => p).OrderBy(t => t));
            string body = site.Magazine.GetStringAsync("/show/long-show/videos/" + magazineShow).Result;
            // Magazine cards are matched by their image alt text, and all ten titles must be
            // present.
            Assert.Equal(magazine, Regex.Matches(body, "class=\"article-link video [^\"]*\"\\s*><img[^>]*alt=\"([^\"]*)\"").Cast<Match>().Select(m => m.Groups[1].Value).OrderBy(t => t));
        }

        /// <summary>video_iframe hands the video's HLS (StringData3) and MP4 (StringData5) addresses to the player of the website it is
        /// asked for (the magazine's, Site.SeedDeployments); a premium video (intData6 392217) gets no player.</summary>
        [Fact]
        public void Video_iframe_hands_the_videos_sources_to_the_player_but_not_a_premium_videos()
        {
            // A fresh GUID makes both URLs unique, so the premium check can assert that the tag
            // appears nowhere in that body.
            string tag = Guid.NewGuid().ToString("N"), hls = "http://127.0.0.1/vod/" + tag + ".m3u8", mp4 = "http://127.0.0.1/vod/" + tag + ".mp4";
            int video = site.AddStory(202, "iframe-clip", "Headline, intData2, StringData3, StringData5", "Iframe Clip", 50, hls, mp4);
            // Same website and same sources as the first video; only intData6 differs.
            int premium = site.AddStory(202, "iframe-premium", "Headline, intData2, StringData3, StringData5, intData6", "Iframe Premium", 50, hls, mp4, 392217);
            string body = site.GetText("/video_iframe.aspx?vid=" + video + "&wid=50");
            Assert.Contains("src: \"" + hls + "\"", body);
            Assert.Contains("src: \"" + mp4 + "\"", body);
            // The premium video's page must not contain either source address.
            Assert.DoesNotContain(tag, site.GetText("/video_iframe.aspx?vid=" + premium + "&wid=50"));
        }
    }
}
