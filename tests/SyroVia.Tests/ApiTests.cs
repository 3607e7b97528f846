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
        readonly Site site;
        public ApiTests(Site site) { this.site = site; }

        static int unique = new Random().Next(100000, 900000);
        /// <summary>A number no other test uses (website ids, content types, angler ids ...).</summary>
        static int Unique() => System.Threading.Interlocked.Increment(ref unique);

        /// <summary>A stories row of the given type with LinkLine (cms_name) name; cols names further columns, given in values.</summary>
        int Add(int category, string name, string cols = null, params object[] values)
        {
            var names = string.IsNullOrEmpty(cols) ? new string[0] : cols.Split(',').Select(c => c.Trim()).ToArray();
            var args = new object[] { "@c", category, "@n", name }.Concat(names.SelectMany((c, i) => new[] { "@p" + i, values[i] })).ToArray();
            string sql = "INSERT INTO stories (Category, LinkLine" + string.Concat(names.Select(c => ", " + c)) + ") VALUES (@c, @n"
                + string.Concat(names.Select((c, i) => ", @p" + i)) + "); SELECT SCOPE_IDENTITY()";
            return Convert.ToInt32(site.Sql(sql, args).Rows[0][0]);
        }

        /// <summary>Relates the item related (of type category) to the item content, in the slot sub.</summary>
        void Relate(int content, int related, int category, int sub = 0, int sequence = 0) =>
            site.Sql("INSERT INTO RelatedContent (ContentID, RelatedID, ContentType, SubContentType, Sequence) VALUES (@c, @r, @t, @s, @q)",
                "@c", content, "@r", related, "@t", category, "@s", sub, "@q", sequence);

        JToken Json(string path) => JToken.Parse(site.GetText(path));

        [Fact]
        public void Website_answers_the_row_of_its_id()
        {
            int id = site.Sql("INSERT INTO stories (Category, linkline, headline, subtitle, stringdata1) VALUES (@c, 'syrovia', 'SyroVia Network', 'portal', 'the network'); SELECT SCOPE_IDENTITY()",
                "@c", Elsavel.Data.Website.Category).Rows[0][0] is var v ? System.Convert.ToInt32(v) : 0;
            var websites = JArray.Parse(site.GetText("/api/website/get?website_id=" + id));
            Assert.Equal("SyroVia Network", (string)websites[0]["display_name_headline"]);
            Assert.Equal("syrovia", (string)websites[0]["cms_name"]);
        }

        [Fact]
        public void Admin_copies_a_row_to_production()
        {
            int id = Add(Articles.Category, "copy-me", "Headline", "Copied Article");
            var response = site.Http.PostAsync("/api/AdminController/copytoproduction",
                new StringContent("{\"id\":" + id + "}", Encoding.UTF8, "application/json")).Result;
            Assert.True(response.IsSuccessStatusCode, response.Content.ReadAsStringAsync().Result);
            var rows = site.Sql("SELECT Headline FROM stories WHERE ID = @id", "@id", id);
            Assert.Equal("Copied Article", (string)Assert.Single(rows.Rows.Cast<System.Data.DataRow>())[0]);
        }

        [Fact]
        public void AnglerStatistics_answers_the_anglers_record_with_its_events_by_place()
        {
            int angler = Unique();
            int stats = Add(ZALTEREX_Angler_Statistics.Category, "angler-stats", "intData1", angler);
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
            for (int i = 1; i <= 3; i++) Add(Articles.Category, "listed-" + i, "LargeSubhead, intData8, StartPublishDate", "Listed " + i, type, "2024-01-0" + i);
            string path = "/api/articlelisting/get?article_content_type=" + type + "&article_content_sub_type=0&take=2&page=";
            Assert.Equal(new[] { "Listed 3", "Listed 2" }, Json(path + 1).Select(a => (string)a["link_headline"]));
            Assert.Equal(new[] { "Listed 1" }, Json(path + 2).Select(a => (string)a["link_headline"]));
        }

        [Fact]
        public void ArticleContentType_lists_the_websites_types_with_their_listing_pages()
        {
            int website = Unique();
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
            var json = Json("/api/articlemediatype/getrelated?website_id=" + website + "&category=" + ArticleMediaType.Category + "&order_by=headline");
            Assert.Equal(new[] { "Audio", "Video" }, json.Select(t => (string)t["display_name_headline"]));
        }

        [Fact]
        public void ArticleSubContentType_lists_the_websites_sub_types_with_listing_page_menu_and_topics()
        {
            int website = Unique();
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
            int topic = Add(ArticleSubContentTypeTopic.Category, "lure-topic", "intData2", website);
            Relate(topic, Add(ListingPage.Category, "lure-page"), ListingPage.Category);
            var json = Json("/api/articlesubcontenttypetopictopic/getrelated?website_id=" + website + "&category=" + ArticleSubContentTypeTopic.Category).Single();
            Assert.Equal("lure-topic", (string)json["cms_name"]);
            Assert.Equal("lure-page", (string)json["listing_page"]["cms_name"]);
        }

        [Fact]
        public void AutoLinkText_answers_the_links_whose_phrase_an_article_holds()
        {
            string phrase = "zebra-jig-" + Unique();
            int article = Add(Articles.Category, "jig-article", "Story", "Try the " + phrase + " at dawn");
            Add(AutoTextLink.Category, "jig-link", "Headline, URL", phrase, "http://127.0.0.1/jig");
            var json = Json("/api/autolinktext/getautolinktextforarticle?articleID=" + article).Single();
            Assert.Equal(phrase, (string)json["keyword_or_phrase"]);
            Assert.Equal("http://127.0.0.1/jig", (string)json["url"]);
            Assert.Equal(article, (int)Json("/api/autolinktext/getarticleswithautolinktext?phrase=" + phrase).Single()["id"]);
        }

        [Fact]
        public void ChannelFinder_answers_the_providers_of_a_zip_code()
        {
            string zip = Unique().ToString();
            System.IO.File.AppendAllText(site.K2Providers, zip + "\tDish Network\tactive\t151\t951\twww.dish.com\n");
            var json = Json("/api/channelfinder/get?network=belvitro&zipCode=" + zip);
            Assert.Equal("SUCCESS", (string)json["K2STATUS"]);
            var provider = json["PROVIDER"].Single();
            Assert.Equal("Dish Network", (string)provider["NAME"]);
            Assert.Equal("151", (string)provider["CHANNEL"]);
            Assert.Equal("NOT-APPROVED-CLIENT", (string)Json("/api/channelfinder/get?network=nosuch&zipCode=" + zip)["STATUSMESSAGE"]);
        }

        [Fact]
        public void ChannelRequest_forwards_the_viewers_request()
        {
            string path = "/api/channelrequest/get?network=welrivio&K2UserId=&firstName=Ann&lastName=Lee&zip=33012&provider=Dish&optin=1&source=web"
                + "&crisis=0&city=Miami&state=FL&emailAddress=";
            Assert.Equal("SUCCESS", (string)Json(path + "ann@127.0.0.1")["K2STATUS"]);
            Assert.Equal("FAIL", (string)Json(path)["K2STATUS"]);
        }

        [Fact]
        public void ContentPage_answers_the_page_with_its_menu_and_promo()
        {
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
            Assert.Equal("127.0.0.1", (string)Json("/api/getclientip")["ip"]);
            var request = new HttpRequestMessage(HttpMethod.Get, "/api/getclientip");
            request.Headers.Add("X-Forwarded-For", "203.0.113.7, 10.0.0.1");
            Assert.Equal("203.0.113.7", (string)JToken.Parse(site.Http.SendAsync(request).Result.Content.ReadAsStringAsync().Result)["ip"]);
        }
    }
}
