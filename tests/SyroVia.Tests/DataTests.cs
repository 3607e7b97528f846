/*
 * Calls the data layer directly, without HTTP. Rows go in through site.Sql or site.AddStory and
 * come back through Database, the mapper extensions and the service classes that pages use. The
 * tests cover lookups by id and by relation, schedule filtering by day and how SQL errors surface.
 * They also cover mapper defaults for odd column values, 64-bit parsing, and how block episodes
 * find their series.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Elsavel.Data;
using Xunit;

namespace SyroVia.Tests
{
    /// <summary>The data layer as the pages call it: Database through Mono's SqlClient and the SQL Server stand-in, and its mappers' rules.</summary>
    [Collection("site")]
    public class DataTests
    {
        readonly Site site;
        public DataTests(Site site) { this.site = site; }

        /// <summary>
        /// Inserts a stories row whose linkline is copied into Headline and returns the new id from
        /// SCOPE_IDENTITY in the same batch.
        /// </summary>
        int Add(int category, string linkline) =>
            Convert.ToInt32(site.Sql("INSERT INTO stories (Category, LinkLine, Headline) VALUES (@c, @l, @l); SELECT SCOPE_IDENTITY()", "@c", category, "@l", linkline).Rows[0][0]);

        [Fact]
        public void Get_and_GetRelated_answer_the_rows_put_in()
        {
            int website = Add(Website.Category, "data-site"), menu = Add(Menu.Category, "data-menu");
            // The menu is related with SubContentType 1, so GetRelated with sub 1 finds it and sub
            // 2 finds nothing.
            site.Sql("INSERT INTO RelatedContent (ContentID, RelatedID, ContentType, SubContentType, Sequence) VALUES (@w, @m, @c, 1, 0)", "@w", website, "@m", menu, "@c", Menu.Category);
            var db = new Database();
            // cms_name must come back as the value given to both LinkLine and Headline.
            Assert.Equal("data-site", db.Get(website).ToWebsite().cms_name);
            Assert.Equal(menu, Convert.ToInt32(db.GetRelated(Menu.Category, website, 1).Rows[0]["ID"]));
            Assert.Equal(0, db.GetRelated(Menu.Category, website, 2).Rows.Count);
        }

        [Fact]
        public void The_schedule_builds_daily_program_blocks_of_that_day_only()
        {
            int website = Add(Website.Category, "blocks-site");
            // The two blocks share a website and differ only in StringData4. Asking for "Mondays"
            // must return only the Monday block's ID.
            int monday = site.AddStory(ProgramBlock.Category, "monday-block", "intData2, StringData4", website, "Mondays");
            site.AddStory(ProgramBlock.Category, "tuesday-block", "intData2, StringData4", website, "Tuesdays");
            var blocks = new SyroVia.compass_database.database().get_daily_program_blocks("Mondays", website);
            Assert.Equal(new[] { monday }, blocks.ConvertAll(b => b.ID).ToArray());
        }

        [Fact]
        public void A_wrong_procedure_or_bad_sql_comes_back_as_SqlException()
        {
            var db = new Database();
            // Both a missing stored procedure and a query on an unknown column must surface as
            // SqlException, with the server's message kept.
            Assert.Contains("Could not find stored procedure 'no_such_procedure'", Assert.Throws<SqlException>(() => db.Sproc("no_such_procedure").GetTable()).Message);
            Assert.Contains("no such column: no_such_column", Assert.Throws<SqlException>(() => db.Query("SELECT no_such_column FROM stories").GetTable()).Message);
        }

        [Fact]
        public void Mappers_default_missing_null_and_wrongly_typed_columns()
        {
            var table = new DataTable();
            // Columns typed object accept any value. Row 0 is all DBNull and row 1 has a
            // non-numeric id.
            table.Columns.Add("id", typeof(object));
            table.Columns.Add("linkline", typeof(object));
            table.Rows.Add(DBNull.Value, DBNull.Value);
            table.Rows.Add("not a number", "site");
            var websites = table.ToWebsites();
            // id falls back to 0 for both null and non-numeric values. cms_name falls back to an
            // empty string, while website_type, absent from the table, stays null.
            Assert.Equal(new[] { 0, 0 }, new[] { websites[0].id, websites[1].id });
            Assert.Equal("", websites[0].cms_name);
            Assert.Null(websites[0].website_type);
            // An empty table maps to null for a single website and to an empty list for listings.
            // The website-shaped table given to ToArticleListings throws ArgumentException.
            Assert.Null(new DataTable().ToWebsite());
            Assert.Empty(new DataTable().ToArticleListings());
            Assert.Throws<ArgumentException>(() => table.ToArticleListings());
        }

        [Fact]
        public void ToLong_keeps_every_digit_of_a_stored_64_bit_value()
        {
            // 9007199254740993 is 2^53 + 1, the first integer a double cannot hold exactly.
            // Parsing through a double would round it to ...992, so an unchanged string proves the
            // value was parsed as a long.
            Assert.Equal("9007199254740993", Elsavel.ObjectExtensions.ToLong("9007199254740993").ToString());
        }

        [Fact]
        public void Block_episodes_take_the_series_of_the_show_their_schedule_title_names_once()
        {
            int website = Add(Website.Category, "block-site");
            string airing = "Block Airing " + website, series = "Block Series " + website;
            site.AddStory(Show.Category, "block-airing", "Title, intData2", airing, website);
            // The series row names the airing title in StringData14 and exists on this website and
            // on website 1. A lookup that matched both would return the series title twice.
            foreach (int w in new[] { website, 1 }) site.AddStory(Show.Category, "block-series", "Title, StringData14, intData2", series, airing, w);
            DateTime at = DateTime.Today.AddDays(1).AddHours(20);
            // Tomorrow at 20:00, inside the one-hour window passed to get_block_episodes below.
            site.Sql("INSERT INTO Schedule (sch_ID, websiteID, sch_Date, sch_StartTime, sch_ShowTitle, sch_EpisodeTitle) VALUES (@i, @w, @d, '20:00:00', @s, 'Dawn')",
                "@i", "block-" + website, "@w", website, "@d", at.ToString("yyyy-MM-dd"), "@s", airing);
            var episodes = new SyroVia.episodes_service().get_block_episodes(website, at, at.AddHours(1)).FindAll(e => e.ScheduleTitle == airing);
            Assert.Equal(new[] { series }, episodes.ConvertAll(e => e.SeriesTitle).ToArray());
        }
    }
}
