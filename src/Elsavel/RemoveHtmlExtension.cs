using System.Text.RegularExpressions;

namespace Elsavel
{
    /// <summary>RemoveHtml, which the editorial pages call on caption text: the text with its HTML tags taken out.</summary>
    public static class RemoveHtmlExtension
    {
        public static string RemoveHtml(this string value) => value == null ? null : Regex.Replace(value, "<.*?>", string.Empty);
    }
}
