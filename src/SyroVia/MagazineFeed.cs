/*
 * A plain data holder of eleven string properties with no behaviour or checks, so every value,
 * whatever its name suggests, stays as text and any conversion is left to the code that reads it.
 */
namespace SyroVia
{
    public class MagazineFeed
    {
        public string num { get; set; }
        public string code { get; set; }
        public string category { get; set; }
        public string genre { get; set; }
        public string title { get; set; }
        public string current { get; set; }
        public string pubcode { get; set; }
        public string website { get; set; }
        public string blurb { get; set; }
        public string suburl { get; set; }
        public string cover { get; set; }
    }
}
