/*
 * A plain data holder of eight string properties and no logic, so every value, identifiers
 * included, stays unparsed text for its readers.
 */
namespace SyroVia
{
    public class PremiumMagazineFeed
    {
        public string ID { get; set; }
        public string family { get; set; }
        public string issueid { get; set; }
        public string cover { get; set; }
        public string imoyear { get; set; }
        public string ReleaseDigital { get; set; }
        public string coverimg { get; set; }
        public string twxpath { get; set; }
    }
}
