/*
 * Pairs a piece of display text with the URL it links to.
 */
namespace Elsavel.Data
{
    public class Pill
    {
        public string DisplayText { get; set; }
        public string LinkUrl { get; set; }
    }
}
