/*
 * Drives the running site over HTTP and its database to test the sister sites' schedule feeds and
 * the transcoding callback handlers. Each schedule test seeds rows through site.Sql, or writes a
 * JSON feed file into the web root. It then fetches a feed page, parses the JSON array and checks
 * each entry with AssertAiring. Every airing that should be listed sits at 20:00 tomorrow, so the
 * dow parameter picks that weekday. Each test uses its own website id or a fresh GUID, so rows
 * left by other tests on the shared site can't match. The callback tests post bodies built by
 * Callback, then read back the access log row, the callback row and its joined video row.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json.Linq;
using Xunit;

namespace SyroVia.Tests
{
    /// <summary>The sister sites' schedule feeds (BelviTro, DalmeDex, WelriVio) and EvleTra's Akamai transcoding callbacks.</summary>
    [Collection("site")]
    public class SisterSiteTests
    {
        /// <summary>
        /// The fixture shared by every class in the "site" collection, so the database is shared
        /// too and tests must keep their rows apart.
        /// </summary>
        readonly Site site;
        public SisterSiteTests(Site site) { this.site = site; }

        /// <summary>
        /// Invariant culture keeps day names and the AM/PM designator in English whatever the
        /// machine's culture is.
        /// </summary>
        static readonly CultureInfo En = CultureInfo.InvariantCulture;
        /// <summary>
        /// Computed once, so every test and every expected value uses the same instant; the 20:00
        /// hour is what AssertAiring expects as AirTime.
        /// </summary>
        static readonly DateTime Tomorrow = DateTime.Today.AddDays(1).AddHours(20);
        /// <summary>
        /// The abbreviated English weekday, such as "Tue", that every feed page receives as its dow
        /// parameter.
        /// </summary>
        static readonly string Dow = Tomorrow.ToString("ddd", En);

        /// <summary>
        /// Appends SCOPE_IDENTITY to the insert in one batch and converts the first cell of the
        /// first row to int, giving the new row's id.
        /// </summary>
        int Id(string sql, params object[] args) => Convert.ToInt32(site.Sql(sql + "; SELECT SCOPE_IDENTITY()", args).Rows[0][0]);

        /// <summary>A show of the site: title and schedule title, a listing image with spaces around it, its links.</summary>
        int Show(int website, string title) => Id("INSERT INTO stories (Category, intData2, Title, StringData14, PhotoUrl2, StringData9, URL) " +
            "VALUES (306, @w, @t, @t, ' /img/' || @t || '.jpg ', '/show/' || @t, @t)", "@w", website, "@t", title);

        /// <summary>
        /// Stores the date, weekday and HH:mm:ss time of at in separate columns under a fresh GUID
        /// id, with the episode title also used as the description; first fills sch_IsFirstAiring,
        /// which the feeds report as IsNewEpisode.
        /// </summary>
        void Airing(int website, DateTime at, string show, string episode, bool first = true) => site.Sql("INSERT INTO Schedule (sch_ID, websiteID, sch_Date, " +
            "sch_DayOfWeek, sch_StartTime, sch_ShowTitle, sch_EpisodeTitle, sch_Description, sch_IsFirstAiring) VALUES (@id, @w, @d, @dow, @t, @s, @e, @e, @f)",
            "@id", Guid.NewGuid().ToString("N"), "@w", website, "@d", at.ToString("yyyy-MM-dd"), "@dow", at.ToString("ddd", En),
            "@t", at.ToString("HH:mm:ss"), "@s", show, "@e", episode, "@f", first);

        /// <summary>
        /// Fails the test if the page's text isn't a JSON array.
        /// </summary>
        JArray Feed(string path) => JArray.Parse(site.GetText(path));

        /// <summary>
        /// For a Tuesday tomorrow, the checks expect DOW "TUESDAYS", src "Tue" plus the MM/dd/yyyy
        /// date, and AirTime "20:00:00PM", the 24-hour time with a PM suffix.
        /// </summary>
        static void AssertAiring(JToken e, int showId, string title, string episode)
        {
            Assert.Equal(showId, (int)e["showID"]);
            Assert.Equal(title, (string)e["ScheduleTitle"]);
            Assert.Equal(title, (string)e["SeriesTitle"]);
            Assert.Equal(episode, (string)e["EpisodeTitle"]);
            Assert.Equal("/img/" + title + ".jpg", (string)e["ListingHeroImageUrl"]);
            Assert.Equal("/show/" + title, (string)e["LinkUrl"]);
            Assert.Equal(Tomorrow.ToString("dddd", En).ToUpperInvariant() + "S", (string)e["DOW"]);
            Assert.Equal(Tomorrow.ToString("ddd MM/dd/yyyy", En), (string)e["src"]);
            Assert.Equal("20:00:00PM", (string)e["AirTime"]);
        }

        /// <summary>Airings of the site on tomorrow's weekday: tomorrow's, last week's, one of an unknown show; and one of the day after.</summary>
        int Week(int website, string title)
        {
            int show = Show(website, title);
            Airing(website, Tomorrow, title, "Bass at dawn");
            // Same weekday as tomorrow but a past date, so a feed that filtered by weekday alone
            // would wrongly list it.
            Airing(website, Tomorrow.AddDays(-7), title, "Last week");
            // Same day, but no stories row matches this show title, so only a join to known shows
            // drops it.
            Airing(website, Tomorrow.AddMinutes(30), "No such show " + website, "Unknown");
            Airing(website, Tomorrow.AddDays(1), title, "Other day");
            return show;
        }

        [Fact]
        public void BelviTro_ResetRSS_lists_the_days_coming_airings_of_known_shows()
        {
            int show = Week(9101, "Belvi-Fishing");
            // Assert.Single proves just one of Week's four airings survives the feed's filters.
            var feed = Feed("/BelviTro/ResetRSS.aspx?type=schedule_feed&output=json_new&websiteid=9101&dow=" + Dow);
            AssertAiring(Assert.Single(feed), show, "Belvi-Fishing", "Bass at dawn");
        }

        [Fact]
        public void DalmeDex_resetschedulerss_lists_the_days_coming_airings_of_known_shows_first_airings_as_new()
        {
            int show = Week(9102, "Dalme-Hunting");
            // A repeat an hour later; the expected list puts it after the 20:00 airing.
            Airing(9102, Tomorrow.AddHours(1), "Dalme-Hunting", "Repeat", first: false);
            var feed = Feed("/DalmeDex/resetschedulerss.aspx?websiteid=9102&dow=" + Dow);
            AssertAiring(feed[0], show, "Dalme-Hunting", "Bass at dawn");
            // Adding a JToken to a string uses its text, so each entry becomes, for example, "Bass
            // at dawn YES".
            Assert.Equal(new[] { "Bass at dawn YES", "Repeat NO" }, feed.Select(e => e["EpisodeTitle"] + " " + e["IsNewEpisode"]));
        }

        [Fact]
        public void DalmeDex_scheduleRSS_lists_the_airings_and_keeps_them_cached()
        {
            int show = Week(9103, "Dalme-Outdoors");
            string path = "/DalmeDex/scheduleRSS.aspx?websiteid=9103&dow=" + Dow;
            // The first fetch of scheduleRSS fills its cache.
            AssertAiring(Assert.Single(Feed(path)), show, "Dalme-Outdoors", "Bass at dawn");
            Airing(9103, Tomorrow.AddHours(1), "Dalme-Outdoors", "Late show");
            // The airing added since is missing, so the page served its cached result.
            Assert.Single(Feed(path));
            // The reset page reads the fresh rows and sees both airings.
            Assert.Equal(2, Feed("/DalmeDex/resetschedulerss.aspx?websiteid=9103&dow=" + Dow).Count);
        }

        [Theory]
        [InlineData("/BelviTro/ResetRSS.aspx?type=schedule_feed&output=json_new&websiteid=9109&dow=")]
        [InlineData("/DalmeDex/resetschedulerss.aspx?websiteid=9109&dow=")]
        [InlineData("/DalmeDex/scheduleRSS.aspx?websiteid=9109&dow=")]
        public void Schedule_feed_of_a_day_without_airings_is_an_empty_list(string path)
        {
            // The only airing is on the day after, so tomorrow's weekday has none; comparing the
            // raw text "[]" checks the exact body.
            Airing(9109, Tomorrow.AddDays(1), "Nothing-Tomorrow", "Other day");
            Assert.Equal("[]", site.GetText(path + Dow));
        }

        /// <summary>A WelriVio site whose settings group names the schedule feed at url; returns the site's id.</summary>
        int WelriSite(string key, string url)
        {
            // A fresh group per call keeps this setting apart from those of other tests.
            string group = "welrivio-" + Guid.NewGuid().ToString("N");
            site.Sql("INSERT INTO GroupSettings ([Key], [Value], [Group]) VALUES (@k, @v, @g)", "@k", key, "@v", url, "@g", group);
            // The site is a category 100 story whose Association names the group; its id is passed
            // as websiteid.
            return Id("INSERT INTO stories (Category, Headline, SubTitle, Association) VALUES (100, 'WelriVio', 'network', @g)", "@g", group);
        }

        /// <summary>
        /// Builds one entry in the remote feed's shape, with every value a string; src looks like
        /// "Tue 8:00PM", and the description's double quotes are expected back as single quotes.
        /// </summary>
        static JObject FeedEntry(string show, DateTime at, string episode, string newweek) => new JObject {
            ["SeriesTitle"] = show, ["SeriesID"] = "0", ["EpisodeTitle"] = episode, ["EpisodeDescription"] = "A \"big\" one",
            ["src"] = at.ToString("ddd h:mmtt", En), ["rdate"] = at.ToString("MM/dd/yyyy", En), ["rtime"] = at.ToString("HH:mm:ss"), ["newweek"] = newweek };

        /// <summary>Serves the feed from a file in the web root while body runs, as the site's settings would name it.</summary>
        void WithFeed(Action<string, string> body)
        {
            // A random file under the web root, which the site serves at Site.Address plus its
            // name; the finally deletes it even when body fails an assertion.
            string name = "welrivio-feed-" + Guid.NewGuid().ToString("N") + ".json", file = Path.Combine(Site.Root, "src/SyroVia", name);
            try { body(file, Site.Address + "/" + name); } finally { File.Delete(file); }
        }

        /// <summary>
        /// Only the first entry has tomorrow's date, and its newweek equals that date; two others
        /// share the weekday in other weeks, one is the day after, and the last names no known
        /// show.
        /// </summary>
        static JArray WelriWeek(string title) => new JArray(
            FeedEntry(title, Tomorrow, "Bass at dawn", Tomorrow.ToString("yyyyMMdd")),
            FeedEntry(title, Tomorrow.AddDays(-7), "Last week", "20200101"),
            FeedEntry(title, Tomorrow.AddDays(7), "Next week", "20200101"),
            FeedEntry(title, Tomorrow.AddDays(1), "Other day", "20200101"),
            FeedEntry("No such show", Tomorrow, "Unknown", "20200101"));

        [Fact]
        public void WelriVio_resetschedulerss_lists_this_weeks_airings_of_the_feed_its_settings_name()
        {
            WithFeed((file, url) =>
            {
                // The show must belong to the new site, or the feed's entries match no known show.
                int website = WelriSite("schedule_json_url", url), show = Show(website, "Welri-Fishing");
                File.WriteAllText(file, WelriWeek("Welri-Fishing").ToString());
                var e = Assert.Single(Feed("/WelriVio/resetschedulerss.aspx?websiteid=" + website + "&dow=" + Dow));
                AssertAiring(e, show, "Welri-Fishing", "Bass at dawn");
                // A newweek equal to the airing's yyyyMMdd date is reported as a new episode.
                Assert.Equal("YES", (string)e["IsNewEpisode"]);
                // The double quotes built by FeedEntry come back as single quotes.
                Assert.Equal("A 'big' one", (string)e["EpisodeDescription"]);
            });
        }

        [Fact]
        public void WelriVio_schedulerss_lists_this_weeks_airings_and_keeps_them_cached()
        {
            WithFeed((file, url) =>
            {
                int website = WelriSite("schedule_json_url", url), show = Show(website, "Welri-Boats");
                var feed = WelriWeek("Welri-Boats");
                File.WriteAllText(file, feed.ToString());
                string path = "/WelriVio/schedulerss.aspx?websiteid=" + website + "&dow=" + Dow;
                AssertAiring(Assert.Single(Feed(path)), show, "Welri-Boats", "Bass at dawn");
                // Adds an airing an hour later on the same day to the feed file.
                feed.Add(FeedEntry("Welri-Boats", Tomorrow.AddHours(1), "Late show", "20200101"));
                File.WriteAllText(file, feed.ToString());
                // schedulerss still returns one entry, so it served its cached result.
                Assert.Single(Feed(path));
                // resetschedulerss re-reads the file and lists both airings.
                Assert.Equal(2, Feed("/WelriVio/resetschedulerss.aspx?websiteid=" + website + "&dow=" + Dow).Count);
            });
        }

        [Theory]
        [InlineData("schedulerss.aspx")]
        [InlineData("resetschedulerss.aspx")]
        public void WelriVio_schedule_feeds_keep_the_feeds_accents_and_quotes(string page)
        {
            WithFeed((file, url) =>
            {
                // The accented title and quoted episode must pass through both pages unchanged.
                int website = WelriSite("schedule_json_url", url), show = Show(website, "Welri-P\u00eache");
                File.WriteAllText(file, new JArray(FeedEntry("Welri-P\u00eache", Tomorrow, "Trout \"rainbow\"", Tomorrow.ToString("yyyyMMdd"))).ToString());
                AssertAiring(Assert.Single(Feed("/WelriVio/" + page + "?websiteid=" + website + "&dow=" + Dow)), show, "Welri-P\u00eache", "Trout \"rainbow\"");
            });
        }

        [Theory]
        [InlineData("resetschedulerss.aspx", "schedule_json_url")]
        [InlineData("resetschedulerss.aspx", "other_setting")]
        [InlineData("schedulerss.aspx", "schedule_json_url")]
        [InlineData("schedulerss.aspx", "other_setting")]
        public void WelriVio_feed_without_a_reachable_schedule_url_is_an_empty_list(string page, string key)
        {
            // The url names a file that is never written; with other_setting the group has no
            // schedule_json_url key at all.
            int website = WelriSite(key, Site.Address + "/no-such-feed-" + Guid.NewGuid().ToString("N") + ".json");
            Assert.Equal("[]", site.GetText("/WelriVio/" + page + "?websiteid=" + website + "&dow=" + Dow));
        }

        /// <summary>
        /// Only "completed" gets two derivatives and zero error and result codes; any other status
        /// gets an empty derivatives list. The handlers are expected to build stream and thumbnail
        /// urls from deliveryBaseURL.
        /// </summary>
        static string Callback(string status, string collection, string file) => new JObject {
            ["action"] = "transcode", ["collectionName"] = collection, ["deliveryBaseURL"] = "2024/05/" + file + "_,720,1500,k.mp4",
            ["derivatives"] = status != "completed" ? new JArray() : new JArray(
                new JObject { ["audioBitRateKbps"] = "128", ["frameHeight"] = "720", ["frameWidth"] = "1280", ["path"] = file + "_1500k.mp4", ["videoBitRateKbps"] = "1500" },
                new JObject { ["audioBitRateKbps"] = "96", ["frameHeight"] = "360", ["frameWidth"] = "640", ["path"] = file + "_720k.mp4", ["videoBitRateKbps"] = "720" }),
            ["errorCode"] = status == "completed" ? "0" : "1001", ["foreignID"] = "", ["libraryID"] = "17", ["libraryName"] = "Web", ["mediaId"] = "m-" + file,
            ["objectId"] = "o-" + file, ["resultCode"] = status == "completed" ? "0" : "1", ["resultDescription"] = status, ["sourceFileName"] = file + ".mp4",
            ["sourceLengthSeconds"] = "95", ["status"] = status, ["transcodingJobId"] = "j-" + file, ["watchFolderId"] = "5", ["workspaceId"] = "3" }.ToString();

        /// <summary>
        /// Blocks on .Result, posting raw JSON to the EvleTra admin handler.
        /// </summary>
        HttpResponseMessage Post(string handler, string body) =>
            site.Http.PostAsync("/EvleTra/admin/" + handler + ".ashx", new StringContent(body, Encoding.UTF8, "application/json")).Result;

        /// <summary>The akamai_callback row of the source file (asserting there is one) joined with its video row, if any.</summary>
        System.Data.DataRow CallbackRow(string file) => Assert.Single(site.Sql("SELECT c.id, c.status, c.collectionName, c.sourceLengthSeconds, " +
            "(SELECT COUNT(*) FROM akamai_derivatives d WHERE d.akamai_callback_id = c.id) AS derivatives, v.ID AS video, v.URL, v.StringData3, " +
            "v.PhotoUrl1, v.intData6, v.Archived FROM akamai_callback c LEFT JOIN stories v ON v.Category = 202 AND v.StringData11 = CAST(c.id AS TEXT) " +
            "WHERE c.sourceFileName = @f", "@f", file + ".mp4").Rows.Cast<System.Data.DataRow>());

        [Theory]
        [InlineData("AkamaiVideoToCompass", "Web Transcoding", "https://website-vh.cdn.example/i/Website/delivery/", "https://webimages.cdn.example/Website/")]
        [InlineData("AkamaiVideoToCompass", "ELRENOR Web Transcoding", "https://hls-vh.cdn.example/i/delivery/", "https://media.cdn.example/")]
        [InlineData("AkamaiVideoToCompassPremium", "Web Transcoding", "https://premium.cdn.example/delivery/", "https://images-premium.cdn.example/")]
        public void Akamai_completed_callback_writes_the_callback_and_an_inactive_video(string handler, string collection, string hls, string images)
        {
            // A fresh file name lets CallbackRow find this test's row by sourceFileName.
            string file = "clip" + Guid.NewGuid().ToString("N"), body = Callback("completed", collection, file);
            var response = Post(handler, body);
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            // The raw body is logged once in akamai_access, with an IP value starting with "POST".
            Assert.Single(site.Sql("SELECT id FROM akamai_access WHERE Info = @b AND IP LIKE 'POST%'", "@b", body).Rows.Cast<System.Data.DataRow>());
            var row = CallbackRow(file);
            Assert.Equal("completed", row["status"]);
            Assert.Equal(collection, row["collectionName"]);
            Assert.Equal(95, Convert.ToInt32(row["sourceLengthSeconds"]));
            Assert.Equal(2, Convert.ToInt32(row["derivatives"]));
            Assert.Equal(file + ".mp4", row["URL"]);
            // Expected stream url: the collection's base, the delivery path, then
            // ".csmil/master.m3u8".
            Assert.Equal(hls + "2024/05/" + file + "_,720,1500,k.mp4.csmil/master.m3u8", row["StringData3"]);
            // Expected thumbnail: the images base, "Thumbnails/", the delivery directory and the
            // source name with a fixed size and time suffix.
            Assert.Equal(images + "Thumbnails/2024/05/" + file + "_400x224_00h.00m.07s.jpg", row["PhotoUrl1"]);
            // The video row exists but is not archived.
            Assert.Equal(0, Convert.ToInt32(row["Archived"]));
            // A NULL intData6 counts as 0; only the Premium handler is expected to set it.
            Assert.Equal(handler.EndsWith("Premium") ? 392217 : 0, row["intData6"] is DBNull ? 0 : Convert.ToInt32(row["intData6"]));
        }

        [Theory]
        [InlineData("AkamaiVideoToCompass")]
        [InlineData("AkamaiVideoToCompassPremium")]
        public void Akamai_failed_callback_writes_no_video_and_a_body_not_json_is_logged_then_refused(string handler)
        {
            string file = "failed" + Guid.NewGuid().ToString("N");
            Assert.Equal(HttpStatusCode.OK, Post(handler, Callback("failed", "Web Transcoding", file)).StatusCode);
            var row = CallbackRow(file);
            Assert.Equal("failed", row["status"]);
            // A failed transcode leaves the LEFT JOIN without a video row.
            Assert.IsType<DBNull>(row["video"]);
            // a notice without a derivatives list, as a queued or failed transcode may send
            string queued = "queued" + Guid.NewGuid().ToString("N");
            var notice = JObject.Parse(Callback("failed", "Web Transcoding", queued));
            // Without the derivatives key, the handler must still store the callback.
            notice.Remove("derivatives");
            Assert.Equal(HttpStatusCode.OK, Post(handler, notice.ToString()).StatusCode);
            Assert.Equal("failed", CallbackRow(queued)["status"]);

            // Form-style text that JSON parsing rejects.
            string junk = "status=completed&file=" + file;
            // The handler answers 500 yet still logs the body in akamai_access, and no callback
            // row stores it as data_dump.
            Assert.Equal(HttpStatusCode.InternalServerError, Post(handler, junk).StatusCode);
            Assert.Single(site.Sql("SELECT id FROM akamai_access WHERE Info = @b", "@b", junk).Rows.Cast<System.Data.DataRow>());
            Assert.Empty(site.Sql("SELECT id FROM akamai_callback WHERE data_dump = @b", "@b", junk).Rows);
        }

        [Fact]
        public void AkamaiFormTest_posts_the_notification_it_is_given_to_the_premium_handler()
        {
            string file = "form" + Guid.NewGuid().ToString("N");
            // Captures the form's action (relative to the parent directory), the textarea's name
            // and the textarea's content.
            var form = System.Text.RegularExpressions.Regex.Match(site.GetText("/Admin/AkamaiFormTest.aspx"),
                "<form method=\"post\" action=\"\\.\\./([^\"]+)\" enctype=\"text/plain\"><textarea name=\"([^\"]+)\">([^<]+)</textarea>");
            // Decodes the textarea's entities and fills its empty status and sourceFileName so
            // CallbackRow finds the row; both Replace calls need the exact `"key": ""` spacing.
            string text = WebUtility.HtmlDecode(form.Groups[3].Value).Replace("\"status\": \"\"", "\"status\": \"failed\"").Replace("\"sourceFileName\": \"\"", "\"sourceFileName\": \"" + file + ".mp4\"");
            // a browser sends a text/plain form as name=value and a line break
            var sent = site.Http.PostAsync("/" + form.Groups[1].Value, new StringContent(WebUtility.HtmlDecode(form.Groups[2].Value) + "=" + text + "\r\n", Encoding.UTF8, "text/plain")).Result;
            Assert.Equal(HttpStatusCode.OK, sent.StatusCode);
            // The handler named by the form's action stored the notification.
            Assert.Equal("failed", CallbackRow(file)["status"]);
        }
    }
}
