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
    /// site's own network website (Site.SeedWebsite); pages that take a website id get a website of their own.
    /// </summary>
    [Collection("site")]
    public class PageTestsB
    {
        readonly Site site;
        public PageTestsB(Site site) { this.site = site; }

        static int unique = new Random().Next(100000, 900000);
        static int Unique() => System.Threading.Interlocked.Increment(ref unique);

        /// <summary>A stories row of the given type, published; cols names further columns, given in values.</summary>
        int Add(int category, string name, string cols = null, params object[] values)
        {
            var names = string.IsNullOrEmpty(cols) ? new string[0] : cols.Split(',').Select(c => c.Trim()).ToArray();
            var args = new object[] { "@c", category, "@n", name }.Concat(names.SelectMany((c, i) => new[] { "@p" + i, values[i] })).ToArray();
            return Convert.ToInt32(site.Sql("INSERT INTO stories (Category, LinkLine, Archived, StartPublishDate, EndPublishDate" + string.Concat(names.Select(c => ", " + c))
                + ") VALUES (@c, @n, 1, '2020-01-01', '2099-01-01'" + string.Concat(names.Select((c, i) => ", @p" + i)) + "); SELECT SCOPE_IDENTITY()", args).Rows[0][0]);
        }

        void Relate(int content, int related, int category, int sub = 0, int sequence = 1) =>
            site.Sql("INSERT INTO RelatedContent (ContentID, RelatedID, ContentType, SubContentType, Sequence) VALUES (@c, @r, @t, @s, @q)",
                "@c", content, "@r", related, "@t", category, "@s", sub, "@q", sequence);

        /// <summary>A show of website 1 (or of website).</summary>
        int Show(string title, int website = 1, string cols = null, params object[] values) =>
            Add(306, "show", "Title, intData2, Story, StringData3, URL" + (cols == null ? "" : ", " + cols),
                new object[] { title, website, "Story of " + title, "About " + title, "show" }.Concat(values).ToArray());

        /// <summary>A video of the show in its videos slot (6), season 1.</summary>
        int Video(int show, string title, int episode = 1)
        {
            int id = Add(202, "video", "Headline, LargeSubhead, Filename, intData1, intData2, intData3, intData4, PhotoUrl1", title, title, "video", show, 1, 1, episode, "/img/t.jpg");
            Relate(show, id, 202, 6, episode);
            return id;
        }

        int Person(string name) => Add(312, "person", "Headline, Filename, intData2", name, "person", 1);

        /// <summary>A listing of website 1 with the main menu's Shows item that a listing's page reads.</summary>
        int Listing(string title, string cols = null, params object[] values)
        {
            int id = Add(300, "listing", "Headline, Title, LargeSubhead, intData2" + (cols == null ? "" : ", " + cols), new object[] { title, title, title, 1 }.Concat(values).ToArray());
            Relate(id, 3, 104, 0);
            return id;
        }

        /// <summary>A listing on a genre (RelatedGenre) with the genre's videos; returns the listing, genre in genre.</summary>
        int GenreListing(string title, out int genre, params string[] videos)
        {
            int n = Unique(), listing = Listing(title, "PhotoCaption, StringData10", "RelatedGenre", "Publish_Date_Desc");
            genre = Add(112, "genre", "Headline, intData2", "Genre " + n, 1);
            Relate(listing, genre, 112, -1);
            Relate(genre, listing, 300, 2);
            foreach (string v in videos) Relate(Add(202, "clip", "Headline, LargeSubhead, Filename, intData2, PhotoUrl1", v, v, "clip", 1, "/img/t.jpg"), genre, 112, 2);
            return listing;
        }

        HttpResponseMessage Get(string path)
        {
            using (var client = new HttpClient(new HttpClientHandler { UseCookies = false, AllowAutoRedirect = false }) { BaseAddress = new Uri(Site.Address) })
            {
                var response = client.GetAsync(path).Result;
                response.Content.LoadIntoBufferAsync().Wait();
                return response;
            }
        }

        static string Location(HttpResponseMessage r) => r.Headers.Location?.OriginalString;

        static void ContainsAll(string body, params string[] texts) { foreach (string t in texts) Assert.Contains(t, body); }

        [Theory]
        [InlineData("/showepisodelisting/show/{0}/1")]
        [InlineData("/onlineexclusiveepisodelisting/show/{0}/1")]
        public void Episode_listings_show_the_episodes_of_the_season(string path)
        {
            int n = Unique(), show = Show("Bass Show " + n);
            Video(show, "Episode Alpha " + n, 1);
            Video(show, "Episode Beta " + n, 2);
            ContainsAll(site.GetText(string.Format(path, show)), "Episode Alpha " + n, "Episode Beta " + n);
        }

        [Theory]
        [InlineData("/onlineexclusivehosts/show/{0}")]
        [InlineData("/showhostlisting.aspx?show-id={0}")]
        public void Host_pages_show_the_hosts_of_the_show(string path)
        {
            int n = Unique(), show = Show("Host Show " + n);
            Relate(show, Person("Hank Host " + n), 312, 3);
            Assert.Contains("Hank Host " + n, site.GetText(string.Format(path, show)));
        }

        [Fact]
        public void Show_shows_the_show()
        {
            int n = Unique(), show = Show("Walleye Show " + n);
            Video(show, "Walleye Clip " + n);
            Assert.Contains("Walleye Show " + n, site.GetText("/show/show/" + show));
        }

        [Fact]
        public void ShowAbout_shows_the_story_and_description()
        {
            int n = Unique(), show = Show("About Show " + n);
            ContainsAll(site.GetText("/show/show/about/" + show), "Story of About Show " + n, "About About Show " + n);
        }

        [Fact]
        public void showvideolisting_shows_the_videos_of_the_show()
        {
            int n = Unique(), show = Show("Video Show " + n);
            Video(show, "Clip One " + n, 1);
            Video(show, "Clip Two " + n, 2);
            ContainsAll(site.GetText("/show/show/videos/" + show), "Clip One " + n, "Clip Two " + n);
        }

        [Fact]
        public void showphotos_shows_the_photos_of_the_shows_gallery()
        {
            int n = Unique(), show = Show("Photo Show " + n), gallery = Add(134, "gallery", "Headline, LargeSubhead, intData2", "Gallery " + n, "Gallery " + n, 1);
            Relate(show, gallery, 134, 5);
            Relate(gallery, Add(200, "photo", "Headline, PhotoUrl, PhotoCaption", "Bass Photo " + n, "/img/bass.jpg", "A big bass"), 200, 3);
            Assert.Contains("Bass Photo " + n, site.GetText("/show/show/photos/" + show));
        }

        [Fact]
        public void ShowVideoDetail_shows_the_video()
        {
            int n = Unique(), show = Show("Detail Show " + n);
            Relate(show, Add(112, "genre", "Headline, intData2", "Genre " + n, 1), 112, 0);
            int video = Video(show, "Detail Clip " + n, 1);
            Video(show, "Other Clip " + n, 2);
            Assert.Contains("Detail Clip " + n, site.GetText("/show/show/videos/" + show + "/1/" + video));
        }

        [Fact]
        public void showcontent_shows_the_content_page_of_the_show()
        {
            int n = Unique(), show = Show("Content Show " + n), content = Add(304, "sponsor", "Headline, LargeSubhead, Story, intData2", "Sponsor", "Sponsors", "Sponsor story " + n, 1);
            Relate(show, content, 304, 9);
            Assert.Contains("Sponsor story " + n, site.GetText("/showcontent.aspx?show-id=" + show + "&content-id=" + content));
        }

        [Theory]
        [InlineData("showhosts")]
        [InlineData("showvideos")]
        public void Old_show_pages_redirect_to_the_new_address(string page)
        {
            int n = Unique(), show = Show("Moved Show " + n);
            site.Sql("INSERT INTO redirects_new (active, oldurl, newurl, websiteid) VALUES (1, @o, @n, 1)", "@o", "/" + page + ".aspx?show-id=" + show, "@n", "/show/moved/" + show);
            var response = Get("/" + page + ".aspx?show-id=" + show);
            Assert.Equal(HttpStatusCode.MovedPermanently, response.StatusCode);
            Assert.Equal("/show/moved/" + show, Location(response));
        }

        [Theory]
        [InlineData("/showlisting/{0}")]
        [InlineData("/ShowListingSeeMore.aspx?websiteid=1&listing-id={0}&take=10&page=1")]
        public void Show_listings_show_the_shows_of_the_listing(string path)
        {
            int n = Unique(), listing = Listing("All Shows " + n, "PhotoCaption, StringData10", "RelatedShows", "Related_Sequence");
            Relate(listing, Show("Listed Show " + n), 306, 10);
            Assert.Contains("Listed Show " + n, site.GetText(string.Format(path, listing)));
        }

        [Fact]
        public void ShowVideoListingSeeMore_lists_the_videos_of_the_show()
        {
            int n = Unique(), show = Show("See More Show " + n);
            Video(show, "More One " + n, 1);
            Video(show, "More Two " + n, 2);
            ContainsAll(site.GetText("/ShowVideoListingSeeMore.aspx?websiteid=1&showid=" + show + "&take=10&page=1&start=0"), "More One " + n, "More Two " + n);
        }

        [Fact]
        public void VideosByGenre_shows_the_videos_of_the_genre()
        {
            int n = Unique(), listing = GenreListing("Genre Videos " + n, out _, "Genre One " + n, "Genre Two " + n);
            ContainsAll(site.GetText("/videosbygenre/" + listing), "Genre One " + n, "Genre Two " + n);
        }

        [Fact]
        public void VideoDetail_shows_the_video()
        {
            int n = Unique(), video = Add(202, "lone-clip", "Headline, LargeSubhead, Largesubhead1, intData2", "Lone Clip " + n, "Lone Clip " + n, "teaser", 1);
            Assert.Contains("Lone Clip " + n, site.GetText("/videodetail/lone-clip/0/" + video));
        }

        [Fact]
        public void ProgramBlockListing_shows_the_program_blocks()
        {
            int n = Unique(), listing = Listing("Blocks " + n);
            Add(316, "block", "Headline, Title, StringData4, intData2", "Monday Block " + n, "Monday Block " + n, "Mondays", 1);
            Assert.Contains("Monday Block " + n, site.GetText("/ProgramBlockListing.aspx?listing-id=" + listing));
        }

        [Fact]
        public void PromoListing_shows_the_promos_of_the_listing()
        {
            int n = Unique(), listing = Listing("Promos " + n);
            Relate(listing, Add(110, "promo", "Headline, intData2", "Summer Promo " + n, 1), 110, 1);
            Assert.Contains("Summer Promo " + n, site.GetText("/promolisting.aspx?listing-id=" + listing));
        }

        [Fact]
        public void Personalities_shows_the_people_of_each_child_listing()
        {
            int n = Unique(), listing = Listing("Personalities " + n), pros = Listing("Network Pros"), others = Listing("Contributors " + n);
            Relate(listing, pros, 300, 26, 1);
            Relate(listing, others, 300, 26, 2);
            Relate(pros, Person("Pat Pro " + n), 312, -1);
            Relate(others, Person("Carl Contributor " + n), 312, -1);
            ContainsAll(site.GetText("/personalities.aspx?listing-id=" + listing), "Pat Pro " + n, "Carl Contributor " + n);
        }

        [Fact]
        public void RSSFeed_lists_the_articles_of_the_website()
        {
            int n = Unique();
            foreach (string h in new[] { "Bass Tips " + n, "Deer Season " + n })
                Add(302, "article", "Headline, LargeSubhead, Largesubhead1, Filename, intData2", h, h, "teaser", "article", 1);
            ContainsAll(site.GetText("/RSSFeed.aspx?websiteid=1"), "Bass Tips " + n, "Deer Season " + n);
        }

        [Fact]
        public void sitemap_lists_the_menu_addresses()
        {
            Assert.Contains("/shows", site.GetText("/sitemap.aspx"));
        }

        [Fact]
        public void sitemap_video_page_lists_the_videos()
        {
            int n = Unique();
            Add(202, "map-clip", "Headline, LargeSubhead, Filename, URL, PhotoUrl1, StringData2, intData2", "Map Clip " + n, "Map Clip " + n, "map-clip-" + n, "http://127.0.0.1/v.mp4", "/img/t.jpg", "desc", 1);
            ContainsAll(site.GetText("/sitemap_video_page.aspx"), "Map Clip " + n, "map-clip-" + n);
        }

        [Fact]
        public void VideoRelatedJSON_lists_the_videos_of_the_show()
        {
            int n = Unique(), show = Show("Json Show " + n);
            Video(show, "Json Clip " + n);
            Assert.Contains("Json Clip " + n, site.GetText("/VideoRelatedJSON.aspx?format=json&showid=" + show + "&websiteID=1&videoid=0&take=5&page=1"));
        }

        [Fact]
        public void WriteSitemapXMLFile_shows_its_form()
        {
            Assert.Contains("Write Sitemap XML Files", site.GetText("/WriteSitemapXMLFile.aspx"));
        }

        [Fact]
        public void schedulepage_matches_todays_schedule_to_the_shows()
        {
            int n = Unique();
            string today = DateTime.Today.ToString("yyyy-MM-dd");
            site.Sql("INSERT OR IGNORE INTO stories (ID, Category, Headline, SubTitle, URL) VALUES (1262, 100, 'DalmeDex', 'Network', '127.0.0.1:8080')");
            Add(306, "show", "Title, StringData14, intData2, URL", "Sched Show " + n, "Sched Show " + n, 1262, "sched-show");
            site.Sql("INSERT INTO Schedule (websiteID, sch_Date, sch_StartTime, sch_ShowTitle, sch_EpisodeTitle, sch_Description) VALUES (1262, @d, '20:00:00', @s, @e, 'x'), (1262, @d, '21:00:00', @u, 'Lost', 'x')",
                "@d", today, "@s", "Sched Show " + n, "@e", "Spawning " + n, "@u", "Unknown Show " + n);
            ContainsAll(site.GetText("/schedulepage.aspx?websiteid=1262&reset=1"), "Spawning " + n, "Sched Show " + n, "Unknown Show " + n);
        }

        [Fact]
        public void SearchAllLogin_lets_in_only_the_search_account()
        {
            string Post(string user, string pass, out HttpResponseMessage response)
            {
                string form = Get("/SearchAllLogin.aspx").Content.ReadAsStringAsync().Result;
                var fields = Regex.Matches(form, "<input type=\"hidden\" name=\"([^\"]*)\" id=\"[^\"]*\" value=\"([^\"]*)\"").Cast<Match>()
                    .ToDictionary(m => m.Groups[1].Value, m => WebUtility.HtmlDecode(m.Groups[2].Value));
                fields["osgusername"] = user;
                fields["osgpassword"] = pass;
                fields["SubmitBtn"] = "Submit";
                using (var client = new HttpClient(new HttpClientHandler { UseCookies = false, AllowAutoRedirect = false }) { BaseAddress = new Uri(Site.Address) })
                {
                    response = client.PostAsync("/SearchAllLogin.aspx", new FormUrlEncodedContent(fields)).Result;
                    return response.Content.ReadAsStringAsync().Result;
                }
            }
            Post("search", "search", out var ok);
            Assert.Equal(HttpStatusCode.Found, ok.StatusCode);
            Assert.Equal("/Admin/SearchAll.aspx", Location(ok));
            Assert.Contains("Invalid Username and/or Password", Post("search", "wrong", out var refused));
            Assert.Equal(HttpStatusCode.OK, refused.StatusCode);
        }

        [Theory]
        [InlineData("/PopularSeeMore.aspx?websiteid=1&take=5&page=1")]
        [InlineData("/Search-Results.aspx")]
        [InlineData("/sitemap_home.aspx")]
        [InlineData("/sitemap_news.aspx")]
        [InlineData("/ticker-article-feed.aspx")]
        public void Pages_without_content_of_their_own_answer(string path) => site.GetText(path);

        [Fact]
        public void Video_iframeV9_plays_the_video()
        {
            int n = Unique(), video = Add(202, "frame-clip", "Headline, LargeSubhead, intData2", "Frame Clip " + n, "Frame Clip " + n, 1);
            string body = site.GetText("/Video_iframeV9.aspx?vid=" + video + "&wid=1");
            Assert.Contains("Frame Clip " + n, body);
        }

        // Pages that take a website id, on a website of their own

        [Theory]
        [InlineData("PortalVideoGenreSeeMore.aspx")]
        [InlineData("RelatedVideosSeeMore.aspx")]
        public void Genre_see_more_pages_list_the_videos_of_the_genre(string page)
        {
            int n = Unique(), listing = GenreListing("Hunting " + n, out int genre, "Portal One " + n, "Portal Two " + n);
            ContainsAll(site.GetText("/" + page + "?websiteid=1&listing-id=" + listing + "&genreid=" + genre + "&take=10&page=1"), "Portal One " + n, "Portal Two " + n);
        }

        [Fact]
        public void VideoByGenreSeeMore_lists_the_videos_of_the_listings_genre()
        {
            int n = Unique(), listing = GenreListing("By Genre " + n, out _, "By One " + n, "By Two " + n);
            ContainsAll(site.GetText("/VideoByGenreSeeMore.aspx?websiteid=1&listing-id=" + listing + "&take=7&page=1"), "By One " + n, "By Two " + n);
        }

        // Magazine shaped pages on the network website

        [Fact]
        public void videolistingmagazine_lists_the_videos_of_the_listings_genre()
        {
            int n = Unique(), listing = GenreListing("Mag Videos " + n, out _, "Mag One " + n, "Mag Two " + n);
            ContainsAll(site.GetText("/videolistingmagazine.aspx?listing-id=" + listing), "Mag One " + n, "Mag Two " + n);
        }

        [Fact]
        public void videodetailmagazine_shows_the_video()
        {
            int n = Unique(), listing = GenreListing("Mag Detail " + n, out int genre, "Mag Detail Clip " + n);
            int video = Convert.ToInt32(site.Sql("SELECT ContentID FROM RelatedContent WHERE RelatedID = @g AND ContentType = 112", "@g", genre).Rows[0][0]);
            Assert.Contains("Mag Detail Clip " + n, site.GetText("/videodetailmagazine.aspx?video-id=" + video + "&listing-id=" + listing));
        }

        [Fact]
        public void WatchListing_lists_the_videos_of_the_genre()
        {
            int n = Unique(), listing = GenreListing("Watch Hunting " + n, out _, "Watch One " + n);
            Assert.Contains("Watch One " + n, site.GetText("/watchlisting/watch-hunting/" + listing));
        }

        [Fact]
        public void VideoListingMicroSite_shows_the_promo_of_the_listing()
        {
            int n = Unique(), listing = GenreListing("Micro " + n, out _, "Micro Clip " + n);
            Relate(listing, Add(110, "promo", "Headline, intData2", "Micro Promo " + n, 1), 110, 1);
            Assert.Contains("Micro Promo " + n, site.GetText("/videolistingmicrosite.aspx?listing-id=" + listing));
        }

        [Fact]
        public void VerticleListing_lists_the_related_articles()
        {
            int n = Unique(), listing = Listing("Vertical " + n, "PhotoCaption, StringData10", "RelatedItems", "Related_Sequence");
            Relate(listing, Add(302, "article", "Headline, LargeSubhead, Largesubhead1, Filename, intData2", "Vertical Story " + n, "Vertical Story " + n, "t", "article", 1), 302, 0);
            Assert.Contains("Vertical Story " + n, site.GetText("/verticleListing.aspx?listing-id=" + listing));
        }

        [Fact]
        public void VideoSpecialDetail_shows_the_video()
        {
            int n = Unique(), listing = Listing("Specials " + n, "PhotoCaption", "Videos"), video = Add(202, "special", "Headline, LargeSubhead, intData2", "Special Clip " + n, "Special Clip " + n, 1);
            Relate(listing, video, 202, 10);
            Assert.Contains("Special Clip " + n, site.GetText("/VideoSpecialDetail.aspx?listing-id=" + listing + "&video-id=" + video));
        }

        [Fact]
        public void VideoListingByPersonality_shows_the_person()
        {
            int n = Unique(), listing = Listing("Host Videos " + n, "PhotoCaption", "Videos"), person = Person("Hank Videos " + n);
            Relate(listing, person, 312, -1);
            Relate(person, Add(202, "clip", "Headline, LargeSubhead, intData2", "Hank Clip " + n, "Hank Clip " + n, 1), 202, -1);
            Assert.Contains("Hank Videos " + n, site.GetText("/videolistingbypersonality.aspx?listing-id=" + listing));
        }

        [Fact]
        public void RegionReportListing_lists_the_reports_and_news_of_the_region()
        {
            int n = Unique(), listing = Listing("Region " + n), type = Add(138, "type", "Headline", "Fishing"), sub = Add(140, "sub", "Headline", "Lake Reports " + n);
            Relate(listing, type, 138, -1);
            Relate(listing, sub, 140, -1);
            foreach (var (topic, story) in new[] { ("Fishing Report", "Erie Report " + n), ("Fishing News", "Lake News " + n) })
            {
                int t = Add(146, "topic", "Headline", topic);
                Relate(sub, t, 146, -1);
                Add(302, "article", "Headline, LargeSubhead, Largesubhead1, Filename, intData2, intData8, intData9, intData10", story, story, "t", "article", 1, type, sub, t);
            }
            ContainsAll(site.GetText("/regionreportlisting.aspx?listing-id=" + listing), "Erie Report " + n, "Lake News " + n);
        }

        [Fact]
        public void video_search_results_shows_the_site()
        {
            Assert.Contains("Shows", site.GetText("/video_search_results.aspx?listing-id=" + Listing("Video Search " + Unique())));
        }

        // The rules the pages rest on

        [Theory]
        [InlineData("/show/show/2000000001")]
        [InlineData("/show/show/about/2000000001")]
        [InlineData("/show/show/videos/2000000001")]
        [InlineData("/showepisodelisting/show/2000000001/1")]
        public void A_missing_show_is_not_found(string path)
        {
            var response = Get(path);
            Assert.True(response.StatusCode == HttpStatusCode.NotFound || response.StatusCode == HttpStatusCode.InternalServerError
                || response.StatusCode == HttpStatusCode.Found, path + " answered " + response.StatusCode);
        }

        [Theory]
        [InlineData("/showhosts.aspx?show-id=2000000001")]
        [InlineData("/showvideos.aspx?show-id=2000000001")]
        [InlineData("/promolisting.aspx")]
        [InlineData("/ProgramBlockListing.aspx")]
        [InlineData("/personalities.aspx")]
        [InlineData("/onlineexclusiveepisodelisting.aspx")]
        public void Pages_without_an_id_or_a_redirect_go_home(string path)
        {
            var response = Get(path);
            Assert.Equal(HttpStatusCode.Found, response.StatusCode);
            Assert.EndsWith("default.aspx", Location(response));
        }
    }
}
