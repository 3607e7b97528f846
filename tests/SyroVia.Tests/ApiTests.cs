using Newtonsoft.Json.Linq;
using Xunit;

namespace SyroVia.Tests
{
    /// <summary>The JSON API, called as a client calls it, against rows put into the site's database.</summary>
    [Collection("site")]
    public class ApiTests
    {
        readonly Site site;
        public ApiTests(Site site) { this.site = site; }

        [Fact]
        public void Website_answers_the_row_of_its_id()
        {
            int id = site.Sql("INSERT INTO stories (Category, linkline, headline, subtitle, stringdata1) VALUES (@c, 'syrovia', 'SyroVia Network', 'portal', 'the network'); SELECT SCOPE_IDENTITY()",
                "@c", Elsavel.Data.Website.Category).Rows[0][0] is var v ? System.Convert.ToInt32(v) : 0;
            var websites = JArray.Parse(site.GetText("/api/website/get?website_id=" + id));
            Assert.Equal("SyroVia Network", (string)websites[0]["display_name_headline"]);
            Assert.Equal("syrovia", (string)websites[0]["cms_name"]);
        }
    }
}
