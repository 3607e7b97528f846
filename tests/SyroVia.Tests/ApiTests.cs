/*
 * Exercises the site's JSON API over HTTP the way a client would. Each test writes rows straight
 * into the database through the shared Site fixture, calls an /api path, parses the reply with
 * Newtonsoft's JToken and asserts on named fields. Most content sits in one stories table told
 * apart by a Category number, and links between items are RelatedContent rows carrying a content
 * type, a sub slot and a sequence, so Add and Relate build nearly every scenario. All tests share
 * one database, so values from Unique keep website ids, content types, zip codes and search words
 * distinct, and no test's query matches another test's rows.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json.Linq;
using Xunit;
using Elsavel.Data;

namespace SyroVia.Tests
{
    /// <summary>The JSON API, called as a client calls it, against rows put into the site's database.</summary>
    [Collection("site")]
    public class ApiTests
    {
        /// <summary>
        /// xUnit supplies this from the "site" collection, so every test here and in any other
        /// class of that collection uses the same running site and database. xUnit never runs tests
        /// of one collection in parallel, but rows from other tests stay in the tables, which is
        /// why the tests filter on unique values.
        /// </summary>
        readonly Site site;
        public ApiTests(Site site) { this.site = site; }

        /// <summary>
        /// The seed is random on each run, which makes a clash with values written by an earlier
        /// run against the same database unlikely. Unique raises it with Interlocked.Increment, so
        /// two concurrent callers never get the same number. With a seed of 500000 the first two
        /// calls return 500001 and 500002. The ceiling of 900000 leaves ample room before int
        /// overflow.
        /// </summary>
        static int unique = new Random().Next(100000, 900000);
        /// <summary>A number no other test uses (website ids, content types, angler ids ...).</summary>
        static int Unique() => System.Threading.Interlocked.Increment(ref unique);

        /// <summary>A stories row of the given type with LinkLine (cms_name) name; cols names further columns, given in values.</summary>
        int Add(int category, string name, string cols = null, params object[] values) => site.AddStory(category, name, cols, values);

        /// <summary>Relates the item related (of type category) to the item content, in the slot sub.</summary>
        void Relate(int content, int related, int category, int sub = 0, int sequence = 0) =>
            site.Sql("INSERT INTO RelatedContent (ContentID, RelatedID, ContentType, SubContentType, Sequence) VALUES (@c, @r, @t, @s, @q)",
                "@c", content, "@r", related, "@t", category, "@s", sub, "@q", sequence);

        /// <summary>
        /// Reads the reply body as text and parses whatever it holds: an array, an object or a bare
        /// number. JToken.Parse throws on text that is not JSON, so a body such as an HTML error
        /// page fails the test at this point.
        /// </summary>
        JToken Json(string path) => JToken.Parse(site.GetText(path));

        [Fact]
        public void Website_answers_the_row_of_its_id()
        {
            // Uses raw SQL instead of Add so it can also fill subtitle and stringdata1. The INSERT
            // and SELECT SCOPE_IDENTITY() run in one batch, so the first cell of the result is the
            // ID of the row just inserted.
            int id = site.Sql("INSERT INTO stories (Category, linkline, headline, subtitle, stringdata1) VALUES (@c, 'syrovia', 'SyroVia Network', 'portal', 'the network'); SELECT SCOPE_IDENTITY()",
                "@c", Elsavel.Data.Website.Category).Rows[0][0] is var v ? System.Convert.ToInt32(v) : 0;
            // The website endpoint answers an array even for a single id, so the row is read from
            // element 0. The test expects headline to come back as display_name_headline and
            // linkline as cms_name.
            var websites = JArray.Parse(site.GetText("/api/website/get?website_id=" + id));
            Assert.Equal("SyroVia Network", (string)websites[0]["display_name_headline"]);
            Assert.Equal("syrovia", (string)websites[0]["cms_name"]);
        }

        [Fact]
        public void Admin_copies_a_row_to_production()
        {
            // The headline is set when the row is created. After the POST, the test reads the row
            // back by ID and expects exactly one row with that headline.
            int id = Add(Articles.Category, "copy-me", "Headline", "Copied Article");
            // The id is sent as a JSON body, not in the query string. The reply body becomes the
            // assertion's message, so a failing status shows the server's answer.
            var response = site.Http.PostAsync("/api/AdminController/copytoproduction",
                new StringContent("{\"id\":" + id + "}", Encoding.UTF8, "application/json")).Result;
            Assert.True(response.IsSuccessStatusCode, response.Content.ReadAsStringAsync().Result);
            var rows = site.Sql("SELECT Headline FROM stories WHERE ID = @id", "@id", id);
            Assert.Equal("Copied Article", (string)Assert.Single(rows.Rows.Cast<System.Data.DataRow>())[0]);
        }

        [Fact]
        public void AnglerStatistics_answers_the_anglers_record_with_its_events_by_place()
        {
            // The angler id is stored in intData1 of the statistics row. The endpoint is queried
            // by that value and must answer with the row's own ID, so the two numbers differ.
            int angler = Unique();
            int stats = Add(ZALTEREX_Angler_Statistics.Category, "angler-stats", "intData1", angler);
            // Events related in slot 0 are expected under cup_events and those in slot 2 under
            // first_place_events. select_events must still be present as an empty list, because no
            // event is related in its slot.
            Relate(stats, Add(ZALTEREX_Event.Category, "cup-event"), ZALTEREX_Event.Category, 0);
            Relate(stats, Add(ZALTEREX_Event.Category, "first-place-event"), ZALTEREX_Event.Category, 2);
            var json = Json("/api/anglerstatistics/getbyid?angler_id=" + angler);
            Assert.Equal(stats, (int)json["id"]);
            Assert.Equal("cup-event", (string)json["cup_events"].Single()["cms_name"]);
            Assert.Equal("first-place-event", (string)json["first_place_events"].Single()["cms_name"]);
            Assert.Empty(json["select_events"]);
        }

        [Fact]
        public void Article_answers_the_article_of_its_id()
        {
            // Values line up with the listed columns by position: Headline comes back as
            // display_name_headline, Story as story and intData8 as article_content_type.
            int id = Add(Articles.Category, "bass-tips", "Headline, Story, intData8", "Bass Tips", "<p>Cast early.</p>", 12);
            var json = Json("/api/article/getbyid?article_id=" + id);
            Assert.Equal("bass-tips", (string)json["cms_name"]);
            Assert.Equal("Bass Tips", (string)json["display_name_headline"]);
            Assert.Equal("<p>Cast early.</p>", (string)json["story"]);
            Assert.Equal(12, (int)json["article_content_type"]);
        }

        [Fact]
        public void ArticleListing_pages_the_articles_of_a_content_type_newest_first()
        {
            int type = Unique();
            // Three articles get a fresh content type in intData8 and publish dates one day apart.
            // The listing sorts newest first and pages are numbered from 1. With take=2, page 1
            // holds Listed 3 and Listed 2, and page 2 holds only Listed 1.
            for (int i = 1; i <= 3; i++) Add(Articles.Category, "listed-" + i, "LargeSubhead, intData8, StartPublishDate", "Listed " + i, type, "2024-01-0" + i);
            string path = "/api/articlelisting/get?article_content_type=" + type + "&article_content_sub_type=0&take=2&page=";
            Assert.Equal(new[] { "Listed 3", "Listed 2" }, Json(path + 1).Select(a => (string)a["link_headline"]));
            Assert.Equal(new[] { "Listed 1" }, Json(path + 2).Select(a => (string)a["link_headline"]));
        }

        [Fact]
        public void ArticleContentType_lists_the_websites_types_with_their_listing_pages()
        {
            int website = Unique();
            // intData2 ties the content type to the website. The listing page related to the type
            // is expected back nested as listing_page, not as a list.
            int type = Add(ArticleContentType.Category, "fishing-tips", "Headline, intData2", "Fishing Tips", website);
            Relate(type, Add(ListingPage.Category, "fishing-tips-page"), ListingPage.Category);
            var json = Json("/api/articlecontenttype/getrelated?website_id=" + website + "&category=" + ArticleContentType.Category).Single();
            Assert.Equal("Fishing Tips", (string)json["display_name_headline"]);
            Assert.Equal("fishing-tips-page", (string)json["listing_page"]["cms_name"]);
        }

        [Fact]
        public void ArticleMediaType_lists_the_websites_media_types()
        {
            int website = Unique();
            Add(ArticleMediaType.Category, "video-media", "Headline, intData2", "Video", website);
            Add(ArticleMediaType.Category, "audio-media", "Headline, intData2", "Audio", website);
            // Audio is added after Video yet must come first, so the order follows
            // order_by=headline and not the insert order.
            var json = Json("/api/articlemediatype/getrelated?website_id=" + website + "&category=" + ArticleMediaType.Category + "&order_by=headline");
            Assert.Equal(new[] { "Audio", "Video" }, json.Select(t => (string)t["display_name_headline"]));
        }

        [Fact]
        public void ArticleSubContentType_lists_the_websites_sub_types_with_listing_page_menu_and_topics()
        {
            int website = Unique();
            // Builds a chain two levels deep. The listing page is related to the sub type, and the
            // menu is related to that page in slot 8. The menu must therefore appear as
            // listing_page.sub_menu, and the topic must appear in
            // article_subcontenttype_topicList.
            int sub = Add(ArticleSubContentType.Category, "bass-sub", "intData2", website);
            int page = Add(ListingPage.Category, "bass-page");
            int menu = Add(Menu.Category, "bass-menu");
            Relate(sub, page, ListingPage.Category);
            Relate(page, menu, Menu.Category, 8);
            Relate(sub, Add(ArticleSubContentTypeTopic.Category, "bass-topic"), ArticleSubContentTypeTopic.Category);
            var json = Json("/api/articlesubcontenttype/getrelated?website_id=" + website + "&category=" + ArticleSubContentType.Category).Single();
            Assert.Equal("bass-sub", (string)json["cms_name"]);
            Assert.Equal("bass-page", (string)json["listing_page"]["cms_name"]);
            Assert.Equal("bass-menu", (string)json["listing_page"]["sub_menu"]["cms_name"]);
            Assert.Equal("bass-topic", (string)json["article_subcontenttype_topicList"].Single()["cms_name"]);
        }

        [Fact]
        public void ArticleSubContentTypeTopic_lists_the_websites_topics_with_their_listing_pages()
        {
            int website = Unique();
            // As with the other getrelated calls, intData2 carries the website id that the query
            // filters on. The related listing page is expected nested under the topic.
            int topic = Add(ArticleSubContentTypeTopic.Category, "lure-topic", "intData2", website);
            Relate(topic, Add(ListingPage.Category, "lure-page"), ListingPage.Category);
            var json = Json("/api/articlesubcontenttypetopictopic/getrelated?website_id=" + website + "&category=" + ArticleSubContentTypeTopic.Category).Single();
            Assert.Equal("lure-topic", (string)json["cms_name"]);
            Assert.Equal("lure-page", (string)json["listing_page"]["cms_name"]);
        }

        [Fact]
        public void AutoLinkText_answers_the_links_whose_phrase_an_article_holds()
        {
            // The phrase is made unique so that only this link row and this article can match. The
            // article's story embeds the phrase between other words, so a match must be found
            // inside surrounding text.
            string phrase = "zebra-jig-" + Unique();
            int article = Add(Articles.Category, "jig-article", "Story", "Try the " + phrase + " at dawn");
            Add(AutoTextLink.Category, "jig-link", "Headline, URL", phrase, "http://127.0.0.1/jig");
            var json = Json("/api/autolinktext/getautolinktextforarticle?articleID=" + article).Single();
            Assert.Equal(phrase, (string)json["keyword_or_phrase"]);
            Assert.Equal("http://127.0.0.1/jig", (string)json["url"]);
            // Checks the reverse lookup: starting from the phrase, the same article is expected as
            // the only result.
            Assert.Equal(article, (int)Json("/api/autolinktext/getarticleswithautolinktext?phrase=" + phrase).Single()["id"]);
        }

        [Fact]
        public void ChannelFinder_answers_the_providers_of_a_zip_code()
        {
            string zip = Unique().ToString();
            // Appends one tab-separated line to the providers file. The fourth field is expected
            // back as CHANNEL. The file grows on every run, but the unique zip code limits the
            // lookup to this line.
            System.IO.File.AppendAllText(site.K2Providers, zip + "\tDish Network\tactive\t151\t951\twww.dish.com\n");
            var json = Json("/api/channelfinder/get?network=belvitro&zipCode=" + zip);
            Assert.Equal("SUCCESS", (string)json["K2STATUS"]);
            var provider = json["PROVIDER"].Single();
            Assert.Equal("Dish Network", (string)provider["NAME"]);
            Assert.Equal("151", (string)provider["CHANNEL"]);
            // The same zip code asked for an unknown network is refused with NOT-APPROVED-CLIENT
            // instead of a provider list.
            Assert.Equal("NOT-APPROVED-CLIENT", (string)Json("/api/channelfinder/get?network=nosuch&zipCode=" + zip)["STATUSMESSAGE"]);
        }

        [Fact]
        public void ChannelRequest_forwards_the_viewers_request()
        {
            // The path ends with emailAddress= so that the two calls differ only in that value.
            // With an address appended the request succeeds, and left empty it answers FAIL.
            string path = "/api/channelrequest/get?network=welrivio&K2UserId=&firstName=Ann&lastName=Lee&zip=33012&provider=Dish&optin=1&source=web"
                + "&crisis=0&city=Miami&state=FL&emailAddress=";
            Assert.Equal("SUCCESS", (string)Json(path + "ann@127.0.0.1")["K2STATUS"]);
            Assert.Equal("FAIL", (string)Json(path)["K2STATUS"]);
        }

        [Fact]
        public void ChannelRequest_saves_the_viewers_requests()
        {
            // The zip code is unique, so the SELECT that follows finds only the two rows saved
            // here. firstName is the last parameter, so each call only appends a different name.
            string zip = Unique().ToString(), path = "/api/channelrequest/requestsave?network=belvitro&lastName=Lee&emailAddress=ann@127.0.0.1"
                + "&provider=Dish&submittedFrom=1&country=US&state=FL&city=Miami&zip=" + zip + "&firstName=";
            // The POST carries no body; all fields travel in the query string. The reply is a bare
            // JSON integer, the new row's id.
            int first = (int)JToken.Parse(site.Http.PostAsync(path + "Ann", null).Result.Content.ReadAsStringAsync().Result);
            int second = (int)JToken.Parse(site.Http.PostAsync(path + "Bob", null).Result.Content.ReadAsStringAsync().Result);
            // Rows are read in id order and each is joined with spaces. The second save must have
            // the larger id, which gives, for example, "41 Ann Miami FL" then "42 Bob Miami FL".
            var rows = site.Sql("SELECT id, firstName, city, state FROM ChannelRequests WHERE zip = @z ORDER BY id", "@z", zip);
            Assert.Equal(new[] { first + " Ann Miami FL", second + " Bob Miami FL" }, rows.Rows.Cast<System.Data.DataRow>().Select(r => string.Join(" ", r.ItemArray)));
        }

        [Fact]
        public void CompassMenuItem_saves_the_items_fields_and_order()
        {
            // Both items start at sequences 1 and 2. The PUTs below swap them, so the final read
            // shows whether the sequence was written.
            int n = Unique(), menu = Add(Menu.Category, "put-menu"), first = Add(MenuItems.Category, "first"), second = Add(MenuItems.Category, "second");
            Relate(menu, first, MenuItems.Category, 0, 1);
            Relate(menu, second, MenuItems.Category, 0, 2);
            foreach (var item in new[] { new { id = first, sequence = 2 }, new { id = second, sequence = 1 } })
            {
                // The PUT body needs the ID of the RelatedContent row that links the menu to the
                // item, so it is looked up before each request.
                object rc = site.Sql("SELECT ID FROM RelatedContent WHERE ContentID = @m AND RelatedID = @r", "@m", menu, "@r", item.id).Rows[0][0];
                // The body sets every editable field. The SELECT below expects title in Title,
                // alttext in Headline, url in URL, cssclass in Byline and targetwindow in
                // ColumnistPhoto.
                string body = "{\"CompassMenuItemId\":" + item.id + ",\"relatedcontent_id\":" + rc + ",\"sequence\":" + item.sequence + ",\"title\":\"Item " + item.id
                    + "\",\"alttext\":\"Alt " + n + "\",\"url\":\"/item\",\"cssclass\":\"hot\",\"targetwindow\":\"_blank\"}";
                var response = site.Http.PutAsync("/api/compassmenuitem", new StringContent(body, Encoding.UTF8, "application/json")).Result;
                // A successful PUT answers a JSON empty string, two quote marks, and not an empty
                // body.
                Assert.Equal("\"\"", response.Content.ReadAsStringAsync().Result);
            }
            // Ordering by rc.Sequence after the swap puts the second item first. Each row then
            // joins to "Item <id> Alt <n> /item hot _blank".
            var rows = site.Sql("SELECT s.Title, s.Headline, s.URL, s.Byline, s.ColumnistPhoto FROM RelatedContent rc JOIN stories s ON s.ID = rc.RelatedID"
                + " WHERE rc.ContentID = @m ORDER BY rc.Sequence", "@m", menu);
            Assert.Equal(new[] { "Item " + second + " Alt " + n + " /item hot _blank", "Item " + first + " Alt " + n + " /item hot _blank" },
                rows.Rows.Cast<System.Data.DataRow>().Select(r => string.Join(" ", r.ItemArray)));
        }

        [Fact]
        public void ContentPage_answers_the_page_with_its_menu_and_promo()
        {
            // The menu is related to the page in slot 6 and must come back as sub_menu with its
            // own items. The promo is related with no slot and must come back as a single promo
            // object.
            int page = Add(ContentPage.Category, "about-us", "Headline", "About Us");
            int menu = Add(Menu.Category, "about-menu");
            Relate(page, menu, Menu.Category, 6);
            Relate(menu, Add(MenuItems.Category, "about-item"), MenuItems.Category);
            Relate(page, Add(Promo.Category, "about-promo"), Promo.Category);
            var json = Json("/api/contentpage/getfull?id=" + page);
            Assert.Equal("About Us", (string)json["display_name_headline"]);
            Assert.Equal("about-item", (string)json["sub_menu"]["ArrayOfMenuItems"].Single()["cms_name"]);
            Assert.Equal("about-promo", (string)json["promo"]["cms_name"]);
        }

        [Fact]
        public void Email_answers_the_template_of_its_id()
        {
            // StringData4 comes back as to, StringData8 as subject and StringData9 as html_body.
            int id = Add(Email.Category, "welcome-mail", "StringData4, StringData8, StringData9", "viewer@127.0.0.1", "Welcome!", "<b>Hi</b>");
            var json = Json("/api/email/get?id=" + id);
            Assert.Equal("welcome-mail", (string)json["cms_name"]);
            Assert.Equal("viewer@127.0.0.1", (string)json["to"]);
            Assert.Equal("Welcome!", (string)json["subject"]);
            Assert.Equal("<b>Hi</b>", (string)json["html_body"]);
        }

        [Fact]
        public void Episode_answers_the_episode_with_its_photos_and_show()
        {
            // The photo's PhotoUrl must come back as hero_image_url. The related show keeps the
            // database column name Title as its key, unlike the snake_case fields of the episode.
            int episode = Add(Episode.Category, "lake-day", "Headline", "Lake Day");
            Relate(episode, Add(Photo.Category, "lake-day-photo", "PhotoUrl", "/lake.jpg"), Photo.Category);
            Relate(episode, Add(Show.Category, "bass-show", "Title", "Bass Show"), Show.Category);
            var json = Json("/api/episode/get?id=" + episode);
            Assert.Equal("lake-day", (string)json["cms_name"]);
            Assert.Equal("/lake.jpg", (string)json["photos"].Single()["hero_image_url"]);
            Assert.Equal("Bass Show", (string)json["show"]["Title"]);
        }

        [Fact]
        public void Events_answers_the_event_with_anglers_pages_and_lakes()
        {
            // The host, both listing pages and the lake are all related to the event. Slot 12 must
            // fill coverage_page and slot 13 must fill lake_page, while hosts and lakes come back
            // as lists.
            int ev = Add(ZALTEREX_Event.Category, "the-open", "Headline", "The Open");
            Relate(ev, Add(Personality_Host.Category, "angler-joe"), Personality_Host.Category);
            Relate(ev, Add(ListingPage.Category, "open-coverage"), ListingPage.Category, 12);
            Relate(ev, Add(ListingPage.Category, "open-lake-page"), ListingPage.Category, 13);
            Relate(ev, Add(ZALTEREX_Lake.Category, "lake-okee"), ZALTEREX_Lake.Category);
            var json = Json("/api/events/getbyidfull?event_id=" + ev);
            Assert.Equal("The Open", (string)json["display_name_headline"]);
            Assert.Equal("angler-joe", (string)json["angler_list"].Single()["cms_name"]);
            Assert.Equal("open-coverage", (string)json["coverage_page"]["cms_name"]);
            Assert.Equal("open-lake-page", (string)json["lake_page"]["cms_name"]);
            Assert.Equal("lake-okee", (string)json["lake_list"].Single()["cms_name"]);
        }

        [Fact]
        public void Gallery_answers_the_gallery_with_its_photos_in_order()
        {
            int gallery = Add(Gallery.Category, "boats", "Headline", "Boats");
            // Photos are related in reverse order, boat-2 at sequence 2 first. The reply must
            // follow the sequence, and total_row_count counts both photos.
            Relate(gallery, Add(Photo.Category, "boat-2"), Photo.Category, 0, 2);
            Relate(gallery, Add(Photo.Category, "boat-1"), Photo.Category, 0, 1);
            var json = Json("/api/gallery/getbyid?gallery_id=" + gallery);
            Assert.Equal("Boats", (string)json["display_name_headline"]);
            Assert.Equal(2, (int)json["total_row_count"]);
            Assert.Equal(new[] { "boat-1", "boat-2" }, json["photos"].Select(p => (string)p["cms_name"]));
        }

        [Fact]
        public void GetClientIp_answers_the_first_forwarded_address_else_the_peer()
        {
            // With no forwarding header, the test expects the address of the connecting client.
            Assert.Equal("127.0.0.1", (string)Json("/api/getclientip")["ip"]);
            var request = new HttpRequestMessage(HttpMethod.Get, "/api/getclientip");
            // The header carries two addresses, and only the first one, before the comma, is
            // expected.
            request.Headers.Add("X-Forwarded-For", "203.0.113.7, 10.0.0.1");
            Assert.Equal("203.0.113.7", (string)JToken.Parse(site.Http.SendAsync(request).Result.Content.ReadAsStringAsync().Result)["ip"]);
        }

        [Fact]
        public void ListingPage_answers_the_page_with_a_page_of_its_content_types_articles()
        {
            int website = Add(Website.Category, "listing-site");
            // Values line up by position: intData2 holds the website id, PhotoCaption holds the
            // listing type name that the next theory varies, and City holds the text that follows
            // it.
            int page = Add(ListingPage.Category, "bass-listing", "intData2, PhotoCaption, City", website, "ContentType", "articleall");
            int type = Add(ArticleContentType.Category, "bass-type");
            Relate(page, type, ArticleContentType.Category);
            // The three articles use the content type related to the page. With take=2, row_count
            // still counts all three, while article_listing holds only the two newest.
            for (int i = 1; i <= 3; i++) Add(Articles.Category, "bass-news-" + i, "LargeSubhead, intData8, StartPublishDate", "Bass News " + i, type, "2024-02-0" + i);
            var json = Json("/api/listingpage/getfull?id=" + page + "&page=1&take=2");
            Assert.Equal("bass-type", (string)json["contenttypes_list"].Single()["cms_name"]);
            Assert.Equal(3, (int)json["listing_set"]["list_details"]["row_count"]);
            Assert.Equal(new[] { "Bass News 3", "Bass News 2" }, json["listing_set"]["article_listing"].Select(a => (string)a["link_headline"]));
        }

        [Theory]
        [InlineData("ArticlesByRelatedGenre")]
        [InlineData("PersonAndContentTypeAndSubContentType")]
        [InlineData("RelatedStateAndContentTypeSub")]
        [InlineData("VideosByRelatedGenre")]
        public void ListingPage_without_the_item_its_listing_type_names_answers_the_page_with_no_articles(string type)
        {
            // Each listing type named here looks for a related item of its own kind. The page has
            // none, so the page itself must still come back, but with an empty article_listing.
            int page = Add(ListingPage.Category, "bare-listing", "intData2, PhotoCaption, City", Add(Website.Category, "bare-site"), type, "articleall");
            var json = Json("/api/listingpage/getfull?id=" + page + "&page=1&take=2");
            Assert.Equal("bare-listing", (string)json["cms_name"]);
            Assert.Empty(json["listing_set"]["article_listing"]);
        }

        [Fact]
        public void ListingPage_videos_answers_a_page_of_the_listings_websites_videos()
        {
            int website = Add(Website.Category, "video-listing-site");
            int page = Add(ListingPage.Category, "video-listing", "intData2", website);
            // Videos are tied to the listing's website through intData2, and newest publish date
            // comes first.
            for (int i = 1; i <= 2; i++) Add(Video.Category, "listed-video-" + i, "LargeSubhead, intData2, StartPublishDate", "Listed Video " + i, website, "2024-04-0" + i);
            var json = Json("/api/listingpage/getvideosbylistingidstarttake?id=" + page + "&page=1&take=10");
            Assert.Equal(new[] { "Listed Video 2", "Listed Video 1" }, json["video_list"].Select(v => (string)v["link_headline"]));
        }

        [Theory]
        [InlineData(1, "Bass Video, Carp Video")]
        [InlineData(2, "Pike Video")]
        public void ListingPage_videos_by_related_genre_answers_a_page_of_its_genres_videos(int number, string titles)
        {
            int website = Add(Website.Category, "genre-video-site");
            // StringData10 is set to Alpha. The expected order is by headline across both related
            // genres: Bass, Carp, Pike. With take=2 this puts Pike Video alone on page 2, even
            // though it is added first and belongs to the bass genre.
            int page = Add(ListingPage.Category, "genre-video-listing", "intData2, PhotoCaption, StringData10", website, "VideosByRelatedGenre", "Alpha");
            int bass = Add(Genre.Category, "bass-genre"), carp = Add(Genre.Category, "carp-genre");
            Relate(page, bass, Genre.Category);
            Relate(page, carp, Genre.Category);
            foreach (var video in new[] { Tuple.Create("Pike Video", bass), Tuple.Create("Bass Video", bass), Tuple.Create("Carp Video", carp) })
                Relate(Add(Video.Category, "genre-video", "LargeSubhead, intData2, StartPublishDate, EndPublishDate", video.Item1, website, "2024-01-01", "2099-01-01"), video.Item2, Genre.Category);
            var json = Json("/api/listingpage/getfull?id=" + page + "&page=" + number + "&take=2");
            Assert.Equal(titles, string.Join(", ", json["video_list"].Select(v => (string)v["link_headline"])));
        }

        [Theory]
        [InlineData("articlelisting/getarticlesrelatedtoitemrelatedtolisting?listing_page_id", 302)]
        [InlineData("gallery/getgalleryrelatedtoitemrelatedtolisting?listing_page_id", 134)]
        [InlineData("listingpage/getarticlesrelatedtoitemrelatedtolisting?listing_page_id", 302)]
        [InlineData("listingpage/getlistingpagesbyrelatedtoitemrelatedtolisting?personality_id", 300)]
        public void Items_related_to_an_item_related_to_a_listing_answer_the_page_asked_for(string path, int category)
        {
            // Builds two hops: the listing relates to an event, and the event relates to two items
            // of the category under test. The endpoint must walk both links and return those items
            // newest first.
            int listing = Add(ListingPage.Category, "related-listing"), item = Add(ZALTEREX_Event.Category, "related-item");
            Relate(listing, item, ZALTEREX_Event.Category);
            for (int i = 1; i <= 2; i++) Relate(item, Add(category, "related-" + i, "LargeSubhead, StartPublishDate", "Related " + i, "2024-03-0" + i), category);
            // Every path in the theory ends in an id parameter name, so this line supplies the
            // listing id after the equals sign. The same category_id_needed and category_id_item
            // values serve all four endpoints.
            var json = Json("/api/" + path + "=" + listing + "&category_id_needed=" + category + "&category_id_item=" + ZALTEREX_Event.Category + "&start=1&take=10");
            Assert.Equal(new[] { "Related 2", "Related 1" }, json.Select(a => (string)a["link_headline"]));
        }

        [Fact]
        public void Events_related_answers_the_events_related_to_an_item()
        {
            int item = Add(ListingPage.Category, "events-page");
            // The sequences 1 and 2 fix the expected order, event-one then event-two.
            Relate(item, Add(ZALTEREX_Event.Category, "event-one"), ZALTEREX_Event.Category, 0, 1);
            Relate(item, Add(ZALTEREX_Event.Category, "event-two"), ZALTEREX_Event.Category, 0, 2);
            var json = Json("/api/events/getrelated?category=" + ZALTEREX_Event.Category + "&id=" + item);
            Assert.Equal(new[] { "event-one", "event-two" }, json.Select(e => (string)e["cms_name"]));
        }

        [Fact]
        public void LiveStream_answers_the_stream_of_its_id()
        {
            // LiveStream replies keep the column names as keys: LinkLine, Title, and StringData1
            // as PreSlate.
            int id = Add(LiveStream.Category, "live-now", "Title, StringData1", "Live Now", "pre-slate.jpg");
            var json = Json("/api/livestream/getbyid?id=" + id);
            Assert.Equal("live-now", (string)json["LinkLine"]);
            Assert.Equal("Live Now", (string)json["Title"]);
            Assert.Equal("pre-slate.jpg", (string)json["PreSlate"]);
        }

        [Fact]
        public void MagazineHomePage_answers_the_page_with_its_promos_and_carousel()
        {
            int home = Add(MagazineHomePage.Category, "mag-home", "Headline", "Magazine Home");
            // The promo is related in slot 3 and must fill Preview_Promo. The article is related
            // in slot 1 and must appear in Top_Articles_Carousel, with LargeSubhead shown as
            // link_headline.
            Relate(home, Add(Promo.Category, "preview-promo"), Promo.Category, 3);
            Relate(home, Add(Articles.Category, "carousel-article", "LargeSubhead", "Carousel Article"), Articles.Category, 1);
            var json = Json("/api/magazinehomepage/getfull?id=" + home + "&website_id=1&page=1&take=5");
            Assert.Equal("Magazine Home", (string)json["display_name_headline"]);
            Assert.Equal("preview-promo", (string)json["Preview_Promo"]["cms_name"]);
            Assert.Equal("Carousel Article", (string)json["Top_Articles_Carousel"].Single()["link_headline"]);
        }

        [Fact]
        public void MagazineIssue_search_answers_the_published_issues_holding_every_word()
        {
            string word = "issue" + Unique();
            // Only spring-issue holds both the unique word and spring inside a live publish
            // window. fall-issue lacks spring, and old-issue's window has already closed. The
            // query's lowercase spring still matches the keyword Spring.
            Add(MagazineIssue.Category, "spring-issue", "Keywords, StringData8, StartPublishDate, EndPublishDate, intData3", word + " Bass Spring", "Spring", "2020-01-01", "2099-01-01", 2024);
            Add(MagazineIssue.Category, "fall-issue", "Keywords, StartPublishDate, EndPublishDate", word + " Bass Fall", "2020-01-01", "2099-01-01");
            Add(MagazineIssue.Category, "old-issue", "Keywords, StartPublishDate, EndPublishDate", word + " Bass Spring", "2020-01-01", "2021-01-01");
            var json = Json("/api/magazineissue/getbysearch?query=" + word + "%20spring");
            // total counts only matches. StringData8 comes back as issue_title and intData3 as
            // issue_year.
            Assert.Equal(1, (int)json["total"]);
            Assert.Equal("spring-issue", (string)json["_magIssueList"].Single()["cms_name"]);
            Assert.Equal("Spring", (string)json["_magIssueList"].Single()["issue_title"]);
            Assert.Equal(2024, (int)json["_magIssueList"].Single()["issue_year"]);
        }

        [Fact]
        public void NetworkHomePage_answers_the_page_with_its_promos_by_day()
        {
            int home = Add(NetworkHomePage.Category, "network-home");
            // Slot 12 must fill the Monday list and slot 4 the podcast list. The Tuesday list must
            // still be present, but empty.
            Relate(home, Add(Promo.Category, "monday-promo"), Promo.Category, 12);
            Relate(home, Add(Promo.Category, "podcast-promo"), Promo.Category, 4);
            var json = Json("/api/networkhomepage/getfull?id=" + home + "&website_id=1&page=1&take=5");
            Assert.Equal("network-home", (string)json["cms_name"]);
            Assert.Equal("monday-promo", (string)json["popular_show_promo_mon_list"].Single()["cms_name"]);
            Assert.Empty(json["popular_show_promo_tue_list"]);
            Assert.Equal("podcast-promo", (string)json["podcast_promo_list"].Single()["cms_name"]);
        }

        [Fact]
        public void PortalHomePage_answers_the_page_with_its_top_and_latest_articles()
        {
            // StringData10 names Related_Sequence. Top articles, in slot 3, must therefore follow
            // their sequence, so Top A, at sequence 1, comes first even though it is added second.
            // Slot 4 fills Latest_Articles.
            int home = Add(PortalHomePage.Category, "portal-home", "StringData10", "Related_Sequence");
            Relate(home, Add(Articles.Category, "top-b", "LargeSubhead", "Top B"), Articles.Category, 3, 2);
            Relate(home, Add(Articles.Category, "top-a", "LargeSubhead", "Top A"), Articles.Category, 3, 1);
            Relate(home, Add(Articles.Category, "latest", "LargeSubhead", "Latest"), Articles.Category, 4);
            var json = Json("/api/portalhomepage/getfull?id=" + home + "&website_id=1&page=1&take=5");
            Assert.Equal("portal-home", (string)json["cms_name"]);
            Assert.Equal(new[] { "Top A", "Top B" }, json["Top_Articles"].Select(a => (string)a["link_headline"]));
            Assert.Equal("Latest", (string)json["Latest_Articles"].Single()["link_headline"]);
        }

        [Fact]
        public void Menu_answers_a_websites_menus_two_levels_deep()
        {
            int website = Add(Website.Category, "menu-site");
            int menu = Add(Menu.Category, "main-menu");
            int item = Add(MenuItems.Category, "fishing-item");
            int sub = Add(Menu.Category, "fishing-sub-menu");
            // Builds website, menu, item, sub menu, item. The reply must nest the sub menu under
            // the item as menu, with that menu's own items inside it.
            Relate(website, menu, Menu.Category);
            Relate(menu, item, MenuItems.Category);
            Relate(item, sub, Menu.Category);
            Relate(sub, Add(MenuItems.Category, "bass-item"), MenuItems.Category);
            var json = Json("/api/menu/getmenusforwebsite?website_id=" + website + "&start=0&take=0").Single();
            Assert.Equal("main-menu", (string)json["cms_name"]);
            var first = json["ArrayOfMenuItems"].Single();
            Assert.Equal("fishing-item", (string)first["cms_name"]);
            Assert.Equal("fishing-sub-menu", (string)first["menu"]["cms_name"]);
            Assert.Equal("bass-item", (string)first["menu"]["ArrayOfMenuItems"].Single()["cms_name"]);
        }

        [Fact]
        public void Personality_answers_the_host_of_the_website_with_photos_shows_and_videos()
        {
            int website = Unique();
            // intData2 ties the host to the website. The last assertion asks with a different
            // website id and expects FAILED.
            int host = Add(Personality_Host.Category, "host-jane", "Headline, intData2", "Jane", website);
            Relate(host, Add(Photo.Category, "jane-photo"), Photo.Category, 3);
            // The show is the content side and the host is the related side, so show_list must be
            // found by looking from the show to the host.
            Relate(Add(Show.Category, "jane-show", "Title", "Jane's Show"), host, Personality_Host.Category, 3);
            Relate(host, Add(Video.Category, "jane-video"), Video.Category);
            int blog = Add(ListingPage.Category, "jane-blog", "PhotoCaption", "RelatedItems"), blogTwo = Add(ListingPage.Category, "jane-blog-two", "PhotoCaption", "RelatedItems");
            // Both blog pages use the RelatedItems listing type in PhotoCaption. Slot 12 must fill
            // blog_listing_page and blog_listing, while slot 13 must appear in listings with its
            // own listing_set.
            Relate(host, blog, ListingPage.Category, 12);
            Relate(host, blogTwo, ListingPage.Category, 13);
            Relate(blog, Add(Articles.Category, "jane-post", "LargeSubhead", "Jane Post"), Articles.Category);
            Relate(blogTwo, Add(Articles.Category, "jane-post-two", "LargeSubhead", "Jane Post Two"), Articles.Category);
            var json = Json("/api/personality/getbyid?personality_id=" + host + "&website_id=" + website);
            Assert.Equal("host-jane", (string)json["cms_name"]);
            Assert.Equal("jane-photo", (string)json["photos"].Single()["cms_name"]);
            Assert.Equal("Jane's Show", (string)json["show_list"].Single()["Title"]);
            Assert.Equal("jane-video", (string)json["video_list"].Single()["cms_name"]);
            Assert.Equal("jane-blog", (string)json["blog_listing_page"]["cms_name"]);
            Assert.Equal("Jane Post", (string)json["blog_listing"].Single()["link_headline"]);
            Assert.Equal("jane-blog-two", (string)json["listings"].Single()["cms_name"]);
            Assert.Equal("Jane Post Two", (string)json["listings"].Single()["listing_set"]["article_listing"].Single()["link_headline"]);
            Assert.Equal("FAILED", (string)Json("/api/personality/getbyid?personality_id=" + host + "&website_id=" + (website + 1))["cms_name"]);
        }

        [Fact]
        public void Photo_search_answers_the_published_photos_holding_every_word()
        {
            string word = "photo" + Unique();
            // Only red-boat holds both the unique word and boat. Headline comes back as title,
            // PhotoUrl as thumbnail and PhotoUrl1 as hero.
            Add(Photo.Category, "red-boat", "Headline, Keywords, PhotoUrl, PhotoUrl1, StartPublishDate, EndPublishDate", "Red Boat", word + " boat red", "/thumb.jpg", "/hero.jpg", "2020-01-01", "2099-01-01");
            Add(Photo.Category, "red-car", "Keywords, StartPublishDate, EndPublishDate", word + " car red", "2020-01-01", "2099-01-01");
            var json = Json("/api/photo/getbysearch?query=" + word + "%20boat");
            var photo = json["photo"].Single();
            Assert.Equal("Red Boat", (string)photo["title"]);
            Assert.Equal("/thumb.jpg", (string)photo["thumbnail"]);
            Assert.Equal("/hero.jpg", (string)photo["hero"]);
        }

        [Fact]
        public void PodCast_answers_the_podcast_with_its_show_hosts_and_video()
        {
            int show = Add(Show.Category, "pod-show", "Title", "Pod Show");
            // intData1 holds the show's row ID and must resolve to podcast_show. intData4 comes
            // back as episode_number and URL as media_url.
            int podcast = Add(PodCast.Category, "pod-episode", "URL, intData1, intData4", "http://127.0.0.1/a.mp3", show, 7);
            // The host is related in slot 1 and must fill personality_list. The video is related
            // in slot 2 and must fill podcast_video as a single object.
            Relate(podcast, Add(Personality_Host.Category, "pod-host"), Personality_Host.Category, 1);
            Relate(podcast, Add(Video.Category, "pod-video"), Video.Category, 2);
            var json = Json("/api/podcast/get?id=" + podcast);
            Assert.Equal("http://127.0.0.1/a.mp3", (string)json["media_url"]);
            Assert.Equal(7, (int)json["episode_number"]);
            Assert.Equal("Pod Show", (string)json["podcast_show"]["Title"]);
            Assert.Equal("pod-host", (string)json["personality_list"].Single()["cms_name"]);
            Assert.Equal("pod-video", (string)json["podcast_video"]["cms_name"]);
        }

        /// <summary>
        /// Premium content lives in its own tables, not in stories. It writes one series with three
        /// episodes, two of them free, and hands back the series id both through id and as the
        /// return value.
        /// </summary>
        int PremiumSeries(out int id)
        {
            id = Convert.ToInt32(site.Sql("INSERT INTO PremiumSeries (Title, Description) VALUES ('Bass Pro', 'All seasons'); SELECT SCOPE_IDENTITY()").Rows[0][0]);
            site.Sql("INSERT INTO PremiumEpisode (SeriesId, Title, SeasonNumber, EpisodeNumber, IsFree) VALUES (@s, 'S2E9', 2, 9, 1), (@s, 'S3E2', 3, 2, 1), (@s, 'S3E5', 3, 5, 0)", "@s", id);
            return id;
        }

        [Fact]
        public void PremiumEpisode_answers_the_latest_free_episode_of_a_series()
        {
            // The free episodes are S2E9 and S3E2. S3E5 is later but not free, so the latest free
            // episode by season and then episode is S3E2.
            PremiumSeries(out int series);
            var json = Json("/api/premiumepisode/getlatestfreepremiumepisode?seriesId=" + series);
            Assert.Equal("S3E2", (string)json["Title"]);
            Assert.True((bool)json["IsFree"]);
        }

        [Fact]
        public void PremiumSeries_answers_the_series_and_its_seasons()
        {
            PremiumSeries(out int series);
            Assert.Equal("Bass Pro", (string)Json("/api/premiumseries/get?id=" + series)["Title"]);
            // Three episodes span two distinct seasons, 2 and 3. The reply is sorted before the
            // comparison because the test does not fix its order.
            Assert.Equal(new[] { 2, 3 }, Json("/api/premiumseries/getpremiumseriesseasons?seriesid=" + series).Select(s => (int)s).OrderBy(s => s));
        }

        [Fact]
        public void Product_search_answers_the_published_products_holding_every_word()
        {
            string word = "gear" + Unique();
            // Only rod-x holds both the unique word and rod. Title comes back as product_name and
            // StringData4 as model_number.
            Add(Product.Category, "rod-x", "Title, Keywords, StringData4, StartPublishDate, EndPublishDate", "Rod X", word + " rod carbon", "RX-1", "2020-01-01", "2099-01-01");
            Add(Product.Category, "reel-y", "Keywords, StartPublishDate, EndPublishDate", word + " reel carbon", "2020-01-01", "2099-01-01");
            var json = Json("/api/product/getbysearch?query=" + word + "%20rod");
            Assert.Equal(1, (int)json["total"]);
            Assert.Equal("Rod X", (string)json["productList"].Single()["product_name"]);
            Assert.Equal("RX-1", (string)json["productList"].Single()["model_number"]);
        }

        [Fact]
        public void Product_related_answers_the_page_of_related_products_asked_for()
        {
            int vendor = Add(Vendor.Category, "paged-vendor");
            // The products sit at sequences 1 to 3. With start=1 and take=1 the expected answer is
            // paged-rod-2, so start skips one row here.
            for (int i = 1; i <= 3; i++) Relate(vendor, Add(Product.Category, "paged-rod-" + i), Product.Category, 0, i);
            var json = Json("/api/product/getrelated?category=" + Product.Category + "&id=" + vendor + "&start=1&take=1");
            Assert.Equal(new[] { "paged-rod-2" }, json.Select(p => (string)p["cms_name"]));
        }

        [Fact]
        public void ProgramBlock_answers_a_websites_blocks_of_a_weekday_with_their_sponsors()
        {
            int website = Unique();
            // Adds a Mondays programming row for the website alongside the blocks. Of the two
            // blocks, only the one whose StringData4 names Mondays may answer dow=Monday.
            Add(ProgrammingInfo.Category, "monday-info", "intData2, StringData9, Date1, Date2", website, "Mondays", "2024-01-01 20:00", "2024-01-01 23:00");
            int block = Add(ProgramBlock.Category, "monday-block", "Title, intData2, StringData4", "Monday Night", website, "Mondays");
            Add(ProgramBlock.Category, "tuesday-block", "intData2, StringData4", website, "Tuesdays");
            // The sponsor is related in slot 1 and keeps the column name LinkLine as its key.
            Relate(block, Add(Sponsor.Category, "block-sponsor"), Sponsor.Category, 1);
            var json = Json("/api/programblock/getbywebsiteiddayofweek?websiteID=" + website + "&dow=Monday").Single();
            Assert.Equal("Monday Night", (string)json["Title"]);
            Assert.Equal("block-sponsor", (string)json["sponsor_list"].Single()["LinkLine"]);
        }

        [Fact]
        public void Promo_search_answers_the_published_promos_oldest_first()
        {
            string word = "promo" + Unique();
            // All three promos hold the unique word. future-promo's start date lies ahead, so it
            // must be left out, and the remaining two come back by start date, earliest first.
            Add(Promo.Category, "later-promo", "Headline, Keywords, StartPublishDate, EndPublishDate", "Later", word, "2021-01-01", "2099-01-01");
            Add(Promo.Category, "earlier-promo", "Headline, Keywords, StartPublishDate, EndPublishDate", "Earlier", word, "2020-01-01", "2099-01-01");
            Add(Promo.Category, "future-promo", "Headline, Keywords, StartPublishDate, EndPublishDate", "Future", word, "2098-01-01", "2099-01-01");
            var json = Json("/api/promo/getbysearch?query=" + word);
            Assert.Equal(new[] { "Earlier", "Later" }, json["promo"].Select(p => (string)p["display_name_headline"]));
        }

        [Fact]
        public void Vendor_answers_the_vendor_with_its_products()
        {
            int vendor = Add(Vendor.Category, "vendor-a", "Headline", "Vendor A");
            // The related product's Title must come back as product_name inside product_list.
            Relate(vendor, Add(Product.Category, "rod-z", "Title", "Rod Z"), Product.Category);
            var json = Json("/api/vendor/get?id=" + vendor);
            Assert.Equal("vendor-a", (string)json["cms_name"]);
            Assert.Equal("Rod Z", (string)json["product_list"].Single()["product_name"]);
        }

        /// <summary>
        /// One MON entry with showID 7. The schedule tests read its episode title and show id back
        /// from the endpoints.
        /// </summary>
        const string ScheduleJson = "[{\"SeriesTitle\":\"Bass Show\",\"EpisodeTitle\":\"Lake Day\",\"DOW\":\"MON\",\"rdate\":\"2024-01-01\",\"rtime\":\"20:00\",\"showID\":7}]";

        /// <summary>A website whose settings group holds the given schedule settings (and the cache settings every group has).</summary>
        int ScheduleWebsite(params string[] keyValues)
        {
            // A unique group name keeps these settings apart from every other website's. The
            // website row points at the group through Association.
            string group = "schedule-" + Unique();
            int website = Add(Website.Category, "schedule-site", "Association", group);
            // The pairs are flattened as key, value, key, value, and the three cache keys are
            // always appended with a value of 1. Called with one pair, it writes four rows; called
            // with none, it writes only the cache rows.
            var all = keyValues.Concat(new[] { "Query_Data_Cache_In_Seconds", "1", "Page_Output_Cache_In_Seconds", "1", "Long_Page_Output_Cache_In_Seconds", "1" }).ToArray();
            for (int i = 0; i < all.Length; i += 2)
                site.Sql("INSERT INTO GroupSettings ([Key], [Value], [Group]) VALUES (@k, @v, @g)", "@k", all[i], "@v", all[i + 1], "@g", group);
            return website;
        }

        [Fact]
        public void Schedule_answers_the_days_schedule_from_the_websites_schedule_file()
        {
            // The settings point schedule_url at the feed's schedule.json, while the request's
            // scheduleFeedURL names a different path. The expected episode comes from the feed
            // named in the settings.
            string feed = Site.Feed("/schedule.json", ScheduleJson);
            int website = ScheduleWebsite("schedule_file_path", System.IO.Path.GetTempPath(), "schedule_url", feed + "schedule.json");
            var json = Json("/api/schedule/getschedulelist?websiteID=" + website + "&scheduleFeedURL=" + feed + "none&page=1&take=10&day=MON").Single();
            Assert.Equal("Lake Day", (string)json["EpisodeTitle"]);
            Assert.Equal(7, (int)json["showID"]);
        }

        [Fact]
        public void Schedule_of_a_website_whose_settings_lack_the_page_output_cache_answers_the_days_schedule()
        {
            string feed = Site.Feed("/schedule.json", ScheduleJson);
            int website = ScheduleWebsite("schedule_file_path", System.IO.Path.GetTempPath(), "schedule_url", feed + "schedule.json");
            // The leading % in LIKE matches both Page_Output_Cache_In_Seconds and
            // Long_Page_Output_Cache_In_Seconds. Both rows are removed, and the group is found
            // through the website's Association.
            site.Sql("DELETE FROM GroupSettings WHERE [Key] LIKE '%Page_Output_Cache_In_Seconds' AND [Group] = (SELECT Association FROM stories WHERE ID = @w)", "@w", website);
            var json = Json("/api/schedule/getschedulelist?websiteID=" + website + "&scheduleFeedURL=" + feed + "none&page=1&take=10&day=MON").Single();
            Assert.Equal("Lake Day", (string)json["EpisodeTitle"]);
        }

        [Fact]
        public void Schedule_whose_fetched_text_is_no_json_fetches_it_again_on_the_next_call()
        {
            // The settings' schedule_url names a different path, so each call's scheduleFeedURL
            // decides what gets fetched.
            int website = ScheduleWebsite("schedule_file_path", System.IO.Path.GetTempPath(), "schedule_url", Site.Feed("/schedule.json", "") + "none");
            string path = "/api/schedule/getschedulelist?websiteID=" + website + "&page=1&take=10&day=MON&scheduleFeedURL=";
            // The first call fetches an HTML error page and must answer an empty list. The second
            // call, on the same website and day, must fetch again and return the episode, so the
            // bad text is not reused.
            Assert.Empty(Json(path + Site.Feed("/error", "<html>Service unavailable</html>") + "error"));
            Assert.Equal("Lake Day", (string)Json(path + Site.Feed("/schedule.json", ScheduleJson) + "schedule.json").Single()["EpisodeTitle"]);
        }

        [Fact]
        public void Shows_count_related_to_a_listing_counts_the_shows_of_every_page()
        {
            // Three shows are tied to the website and the listing. With take=2 the count must
            // still be 3, so paging does not limit the count.
            int website = Unique(), listing = Add(ListingPage.Category, "counted-listing");
            for (int i = 1; i <= 3; i++) Relate(listing, Add(Show.Category, "counted-show-" + i, "intData2", website), Show.Category, 0, i);
            Assert.Equal(3, (int)Json("/api/shows/getshowcountrelatedtolisting?website=" + website + "&listingID=" + listing + "&page=1&take=2"));
        }

        [Fact]
        public void Show_of_a_network_website_without_schedule_settings_answers_the_show()
        {
            // This website has only the cache settings, so no schedule keys exist. The show must
            // still come back by id.
            int website = ScheduleWebsite();
            int show = Add(Show.Category, "unscheduled-show", "Title, intData2", "Unscheduled Show", website);
            var json = Json("/api/shows/getbyidandnetworkwebsite?showid=" + show + "&networkwebsiteid=" + website + "&website_schedule_rss=none&showwebsiteid=" + website);
            Assert.Equal("Unscheduled Show", (string)json["Title"]);
        }

        [Fact]
        public void ResetSchedule_reads_the_days_feed_keeps_a_copy_and_sets_the_air_time()
        {
            // The copy path is unique per run, so the file read at the end was written by this
            // call.
            string copy = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "syrovia-schedule-" + Unique() + ".json");
            string feed = Site.Feed("/MON", ScheduleJson);
            // The reset endpoint reads the resetschedule_url and resetschedule_feed_baseURL
            // settings. The request's scheduleFeedURL is none.
            int website = ScheduleWebsite("schedule_file_path", copy, "resetschedule_url", feed, "resetschedule_feed_baseURL", feed);
            var json = Json("/api/resetschedule/getschedulelist?websiteID=" + website + "&scheduleFeedURL=none&page=1&take=10&day=MON").Single();
            Assert.Equal("Lake Day", (string)json["EpisodeTitle"]);
            // The air time must combine the entry's rdate and rtime into one DateTime.
            Assert.Equal(new DateTime(2024, 1, 1, 20, 0, 0), (DateTime)json["airdatestarttime"]);
            Assert.Contains("Lake Day", System.IO.File.ReadAllText(copy));
        }

        [Fact]
        public void Shows_answers_the_show_of_the_website_with_its_related_content()
        {
            int website = Add(Website.Category, "show-site");
            int show = Add(Show.Category, "bass-show", "Title, intData2", "Bass Show", website);
            // The genre is related in slot 0, the host in slot 3 and the episode in slot 7. Each
            // must land in its own list.
            Relate(show, Add(Genre.Category, "fishing-genre"), Genre.Category, 0);
            Relate(show, Add(Personality_Host.Category, "show-host"), Personality_Host.Category, 3);
            Relate(show, Add(Episode.Category, "show-episode"), Episode.Category, 7);
            var json = Json("/api/shows/getbyid?showid=" + show + "&websiteid=" + website);
            Assert.Equal("Bass Show", (string)json["Title"]);
            Assert.Equal("fishing-genre", (string)json["genre_list"].Single()["cms_name"]);
            Assert.Equal("show-host", (string)json["personality_list"].Single()["cms_name"]);
            Assert.Equal("show-episode", (string)json["episode_list"].Single()["cms_name"]);
        }

        [Fact]
        public void Video_answers_the_video_with_its_genres_and_article()
        {
            int video = Add(Video.Category, "video-one", "Headline", "Video One");
            // The genre is related in slot 2 and must fill genre_list. The article is related in
            // slot 8 and must fill related_article. subgenre_list must be null or absent, not an
            // empty list.
            Relate(video, Add(Genre.Category, "video-genre"), Genre.Category, 2);
            Relate(video, Add(Articles.Category, "video-article"), Articles.Category, 8);
            var json = Json("/api/video/getbyid?id=" + video);
            Assert.Equal("Video One", (string)json["display_name_headline"]);
            Assert.Equal("video-genre", (string)json["genre_list"].Single()["cms_name"]);
            Assert.Equal("video-article", (string)json["related_article"]["cms_name"]);
            Assert.Null((string)json["subgenre_list"]);
        }

        [Theory]
        [InlineData("network")]
        [InlineData("portal")]
        public void RecentVideos_answers_a_page_with_the_count_over_all_pages(string type)
        {
            int website = Unique();
            // Three videos are tied to the website by intData2, with publish dates a day apart.
            for (int i = 1; i <= 3; i++) Add(Video.Category, "recent-video-" + i, "intData2, StartPublishDate", website, "2024-05-0" + i);
            // This GET carries a JSON body with the website id and type, while paging stays in the
            // query string. Both website types must give the same answer.
            var request = new HttpRequestMessage(HttpMethod.Get, "/api/video/getrecentvideos?take=2&page=1")
                { Content = new StringContent("{\"id\":" + website + ",\"website_type\":\"" + type + "\"}", Encoding.UTF8, "application/json") };
            var json = JArray.Parse(site.Http.SendAsync(request).Result.Content.ReadAsStringAsync().Result);
            Assert.Equal(new[] { "recent-video-3", "recent-video-2" }, json.Select(v => (string)v["cms_name"]));
            // The page holds two videos, newest first. Each carries total_row_count, which counts
            // all three.
            Assert.Equal(3, (int)json[0]["total_row_count"]);
        }

        [Theory]
        [InlineData("/api/nosuch/get?id=1", 404)]                          // no such controller
        [InlineData("/api/article/nosuch?article_id=1", 404)]              // no such action
        [InlineData("/api/article/getbyid", 404)]                          // the id left out
        [InlineData("/api/livestream/get?id=1", 404)]                      // the action answers only to its ActionName, GetById
        [InlineData("/api/article/getbyid?article_id=abc", 400)]           // an id that is no number
        [InlineData("/api/menu/related/abc/1/local-api-token", 400)]       // the same through an attribute route
        [InlineData("/api/AdminController/copytoproduction", 405)]         // a POST action asked by GET
        public void Requests_the_api_cannot_serve_answer_their_status(string path, int status)
        {
            // Uses site.Get, not Json, because these replies are judged only by their status and
            // are not read as JSON.
            Assert.Equal((HttpStatusCode)status, site.Get(path).StatusCode);
        }

        [Theory]
        [InlineData("/api/article/getbyid?article_id={0}", "cms_name", "An article was not returned.")]
        [InlineData("/api/gallery/getbyid?gallery_id={0}", "cms_name", "Object reference not set to an instance of an object")]
        [InlineData("/api/listingpage/getfull?page=1&take=1&id={0}", "cms_name", "Content was not returned for listingID={0}.")]
        [InlineData("/api/magazinehomepage/getfull?website_id=1&page=1&take=1&id={0}", "cms_name", "Content was not returned.")]
        [InlineData("/api/networkhomepage/getfull?website_id=1&page=1&take=1&id={0}", "cms_name", "Content was not returned.")]
        [InlineData("/api/premiumseries/get?id={0}", "Title", "A PremiumSeries was not returned.")]
        [InlineData("/api/programblock/get?id={0}", "LinkLine", "A program block was not returned.")]
        public void A_missing_id_answers_the_FAILED_placeholder_with_the_reason(string path, string field, string reason)
        {
            // Subtracting from int.MaxValue gives an id far above any inserted identity, so no row
            // is expected to have it. {0} in the path and in the reason are both filled with this
            // id.
            int missing = int.MaxValue - Unique();
            var json = Json(string.Format(path, missing));
            Assert.Equal("FAILED", (string)json[field]);
            // Endpoints put the reason under different keys. The JObject indexer yields null for a
            // key that is absent, so ?? takes the first key that is present.
            Assert.Equal("Exception: " + string.Format(reason, missing), (string)(json["cms_description"] ?? json["Description"] ?? json["CmsDescription"]));
        }

        [Theory]
        [InlineData("/api/photo/getrelated?category=200&id={0}", "No related photos were returned.")]
        [InlineData("/api/episode/getrelated?id={0}", "No related articles were returned.")]
        [InlineData("/api/video/getrelated?category=202&id={0}", "No related videos were returned.")]
        [InlineData("/api/menu/getmenusforwebsite?start=0&take=0&website_id={0}", "No related menu items were returned.")]
        public void An_item_with_nothing_related_answers_a_single_FAILED_entry(string path, string reason)
        {
            // A fresh website row has nothing related to it, so each list endpoint must answer a
            // one-element list holding the FAILED entry.
            int item = Add(Website.Category, "lonely-item");
            var json = Json(string.Format(path, item)).Single();
            Assert.Equal("FAILED", (string)json["cms_name"]);
            Assert.Equal("Exception: " + reason, (string)json["cms_description"]);
        }

        [Fact]
        public void Menu_related_answers_only_to_the_api_token()
        {
            // The token is the last segment of the attribute route, after the related category and
            // the menu id.
            int menu = Add(Menu.Category, "token-menu");
            Relate(menu, Add(MenuItems.Category, "token-item"), MenuItems.Category);
            string path = "/api/menu/related/" + MenuItems.Category + "/" + menu;
            Assert.Equal("token-item", (string)Json(path + "/local-api-token").Single()["cms_name"]);
            // no token, a wrong one, the right one in other case, and the Galtario token while GaltarioActive is 0
            foreach (string token in new[] { "", "/wrong-token", "/LOCAL-API-TOKEN", "/local-galtario-token" })
                Assert.Equal("Exception: Token mismatch or token not present.", (string)Json(path + token).Single()["cms_description"]);
        }
    }
}
