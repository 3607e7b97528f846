/*
 * Gathers string helpers for splicing and replacing text, removing HTML tags, entities and
 * bracketed shortcodes, and cutting text to a length. It also has list helpers that remove, find
 * duplicates and join items, plus parsing of a colon-separated time and escaping for JSON. Most
 * helpers are pure functions of their arguments. The exceptions are the shared precompiled
 * DigitsOnly regex, read by ToDigitsOnly, and RemoveAll, which changes the list it is given.
 * Several methods reuse each other, such as TruncateTeaser calling Last and ToTime calling ToInt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Elsavel
{
	public static class StringExtensions
	{
		/// <summary>
		/// Matches every non-digit character, so replacing matches with empty keeps only digits; \d
		/// in .NET also matches non-ASCII Unicode digits.
		/// </summary>
		private static readonly Regex DigitsOnly = new Regex(@"[^\d]");

        public static string Replace(this string s, int index, int length, string replacement)
        {
            var builder = new StringBuilder();
            // index and length must lie within s, or Substring throws; "abcdef".Replace(1, 2,
            // "XY") gives "a" + "XY" + "def" = "aXYdef".
            var firstHalf = s.Substring(0, index);
            builder.Append(firstHalf);
            builder.Append(replacement);
            var secondHalf = s.Substring(index + length);
            builder.Append(secondHalf);

            return builder.ToString();
        }

        public static string ReplaceFirst(this string s, string search, string replace)
        {
            // IndexOf(string) compares using the current culture; only the first occurrence is
            // replaced, so "a-b-c" with "-" and "+" gives "a+b-c".
            var index = s.IndexOf(search);
            if (index < 0)
            {
                return s;
            }

            return s.Substring(0, index) + replace + s.Substring(index + search.Length);
        }

        public static string StripTagsCharArray(this string source)
		{
			// The output never exceeds the input, so an array of the input's length is enough and
			// the string is built from the filled prefix only.
			var array = new char[source.Length];
			var arrayIndex = 0;
			var inside = false;

			for (var i = 0; i < source.Length; i++)
			{
				var let = source[i];

				// Brackets are never kept; text after an unclosed '<' is dropped, and a stray '>'
				// only ends the inside state, so "a<b>c" gives "ac".
				if (let == '<')
				{
					inside = true;
					continue;
				}
				if (let == '>')
				{
					inside = false;
					continue;
				}
				if (!inside)
				{
					array[arrayIndex] = let;
					arrayIndex++;
				}
			}
			return new string(array, 0, arrayIndex);
		}

        public static string StripCuteEditor(this string input)
        {
            string stupidCuteEditorStyle = @"<style type=""text/css"" isprelink=""true"">@import url(http://203.0.113.10/Admin/CuteEditor_Files/Style/SyntaxHighlighter.css);</style>";
            string stupidCuteEditorStyle2 = @"<style type=""text/css"" isprelink=""true"">@import url(http://admin.legacy.example/Admin/CuteEditor_Files/Style/SyntaxHighlighter.css);</style>";
            string stupidCuteEditorStyle3 = @"<style type=""text/css"" isprelink=""true"">@import url(https://admin.example/Admin/CuteEditor_Files/Style/SyntaxHighlighter.css);</style>";

            string newEditorStyle = @"<style type=""text/css"" isprelink=""true"">@import url(https://cdn.example/compass/CuteEditor_Files/SyntaxHighlighter.css);</style>";
            string newEditorStyle2 = @"<link href=""https://cdn.example/compass/CuteEditor_Files/SyntaxHighlighter.css"" rel=""stylesheet"" type=""text/css"">";

            string ridiculousStupidNameSpecialEffectsOnlyITCouldHaveCausedThisForAStyleSheetToLoseRenderingOnlyAfterFirst10LoadsOnTheme = @"<style type=""text/css"" isprelink=""true"">@import url(https://admin.example/Admin/CuteEditor_Files/Style/SyntaxHighlighter.css);</style<https://admin.example/Admin/CuteEditor_Files/Style/SyntaxHighlighter.css);%3c/style>>";
            string stupidCuteEditorImport = @"<style>@import url(http://admin.legacy.example/Admin/CuteEditor_Files/Style/SyntaxHighlighter.css);</style>";
            // Each fragment is removed only on an exact, case-sensitive match, so any change in
            // spacing or attribute order leaves it in place.
            input = input.Replace(stupidCuteEditorStyle, "");
            input = input.Replace(stupidCuteEditorStyle2, "");
            input = input.Replace(stupidCuteEditorStyle3, "");
            input = input.Replace(newEditorStyle, "");
            input = input.Replace(newEditorStyle2, "");
            input = input.Replace(ridiculousStupidNameSpecialEffectsOnlyITCouldHaveCausedThisForAStyleSheetToLoseRenderingOnlyAfterFirst10LoadsOnTheme, "");
            input = input.Replace(stupidCuteEditorImport, "");
            return input;
        }

        public static string ReplaceHttpWithSlashSlash(this string input)
        {
            //Switching to the new magazine domain from the old one
            input = input.Replace("www.old-magazine.example", "www.new-magazine.example");
            input = input.Replace("http://", "//");
            return input;
        }

        /// <summary>
        /// The lazy .*? removes each tag separately instead of everything between the first '&lt;'
        /// and the last '&gt;'; '.' does not match newlines, so a tag split across lines is kept.
        /// </summary>
        public static string StripHTML(this string input) => Regex.Replace(input, "<.*?>", String.Empty);

		/// <summary>
		/// Also removes character entities such as &amp;amp; along with the tags.
		/// </summary>
		public static string StripHtmlTags(this string source) => Regex.Replace(source, "<.*?>|&.*?;", string.Empty);

		public static string StripShortcodeTags(this string source)
		{
			var array = new char[source.Length];
			var arrayIndex = 0;
			var inside = false;

			for (var i = 0; i < source.Length; i++)
			{
				var let = source[i];

				// Works like StripTagsCharArray but on square brackets, so "a[b]c" gives "ac".
				if (let == '[')
				{
					inside = true;
					continue;
				}
				if (let == ']')
				{
					inside = false;
					continue;
				}
				if (!inside)
				{
					array[arrayIndex] = let;
					arrayIndex++;
				}
			}
			return new string(array, 0, arrayIndex);
		}

		public static string TruncateTeaser(this string value, int maxLength)
		{

			if (value.Length > maxLength)
			{
				// Cuts at maxLength and then backs up to the last space: "one two three" with
				// maxLength 9 gives "one two t", then "one two", then "one two...".
				var tmpValue = value.Substring(0, maxLength);
				var lastSpace = tmpValue.LastIndexOf(' ');

				// With no space in the cut text, lastSpace becomes 0 and the result is just "...".
				if (lastSpace == -1)
				{
					lastSpace = 0;
				}
				var returnValue = tmpValue.Substring(0, lastSpace);
				var lastChar = returnValue.Last(1);
				// If the word break leaves a trailing comma, the cut moves back to the last comma:
				// "red, blue" with maxLength 7 gives "red," and then "red...".
				if (lastChar.Contains(","))
				{
					lastSpace = tmpValue.LastIndexOf(',');

					if (lastSpace == -1)
					{
						lastSpace = 0;
					}
					returnValue = tmpValue.Substring(0, lastSpace);
				}

				// The ellipsis is added after cutting, so the result can be longer than maxLength.
				returnValue += "...";

				return returnValue;
			}

			return value;
        }

        /// <summary>
        /// Null and empty strings are returned as they are; longer strings are cut hard, with no
        /// ellipsis.
        /// </summary>
        public static string Truncate(this string value, int maxLength) => string.IsNullOrEmpty(value) ? 
			value : 
			(value.Length <= maxLength ? value : value.Substring(0, maxLength));

        /// <summary>
        /// The inputs fill {0}, {1} and so on; a placeholder index beyond the inputs makes
        /// string.Format throw.
        /// </summary>
        public static string Plug(this string format, params object[] inputs) => string.Format(format, inputs);

		public static string Last(this string value, int numberChars) => 
			value.Length <= numberChars ? value : value.Substring(value.Length - numberChars);

		public static bool IsBetween(this int value, int lowerRange, int upperRange) => 
			value >= lowerRange && value <= upperRange;

		#region Lists and collection related
		/// <summary>
		/// Splits a string by a delimiter.
		/// </summary>
		/// <param name="input">The string to split.</param>
		/// <param name="delimiter">The delimiter to split by.</param>
		/// <returns></returns>
		public static string[] Split(this string input, char delimiter) => input.Split(new[] { delimiter });

        public static string ToDigitsOnly(this string value)
        {
            // "(555) 010-2000" becomes "5550102000".
            return DigitsOnly.Replace(value, "");
        }

        /// <summary>
        /// Splits a string by a delimiter.
        /// </summary>
        /// <param name="input">The string to split.</param>
        /// <param name="delimiter">The delimiter to split by.</param>
        /// <returns></returns>
        public static string[] Split(this string input, string delimiter) => input.Split(new[] { delimiter }, StringSplitOptions.None);

        /// <summary>
        /// Removes all items from the list which have the specified value.
        /// </summary>
        /// <param name="list">List to apply changes too</param>
        /// <param name="value">Value to remove</param>
        /// <param name="caseSensitive"></param>
        /// <returns></returns>
        public static int RemoveAll(this List<string> list, string value, bool caseSensitive)
		{
			// The case-sensitive path uses ordinal string equality through List.RemoveAll.
			if (caseSensitive)
				return list.RemoveAll(i => i == value);

			var numberRemoved = 0;

			// Walks backward so that RemoveAt does not shift items that have not been checked yet.
			for (var i = list.Count - 1; i >= 0; i--)
			{
				if (string.Equals(list[i], value, StringComparison.OrdinalIgnoreCase))
				{
					list.RemoveAt(i);
					numberRemoved++;
				}
			}

			return numberRemoved;
		}

		public static List<T> Duplicates<T>(this List<T> list, Func<T,T,bool> comparison)
		{
			var duplicates = new List<T>();
			// For each item, the first later match is added and the search for that item stops;
			// with [a, b, a, a], i=0 adds the a at 2 and i=2 adds the a at 3, so a value seen k
			// times appears k−1 times.
			for (var i = 0; i < list.Count - 1; i++)
				for (var j = i + 1; j < list.Count; j++)
				{
					if (i == j)
						continue;

					if (comparison(list[i], list[j]))
					{
						duplicates.Add(list[j]);
						break;
					}
				}

			return duplicates;
		}

		public static string Delimit(this System.Collections.IList list, string delimiter, string conjunction = "")
		{
			var value = "";

			// Items are joined by delimiter, and the last two by conjunction when one is given:
			// [x, y, z] with ", " and " and " gives "x, y and z". Two items give "x and y", and
			// one or zero items give "x" or "".
			for (var i = 0; i < list.Count; i++)
			{
				value += list[i];
				if (i < list.Count - 2)
					value += delimiter;

				if (i == list.Count - 2)
					value += (conjunction == "" ? delimiter : conjunction);
			}

			return value;
		}
		#endregion

		#region Date and time related

		/// <summary>
		/// Gets the indexes of a character in a string.
		/// </summary>
		/// <param name="value">String to examine</param>
		/// <param name="character">Character to find</param>
		/// <returns></returns>
		public static List<int> IndexesOf(this string value, char character)
		{
			var index = new List<int>();

			// Every position is recorded, so "a-b-c" with '-' gives [1, 3].
			for (var i = 0; i < value.Length; i++)
				if (value[i] == character)
					index.Add(i);

			return index;
		}

		/// <summary>
		/// Converts a string value to a System.TimeSpan Object. The string must be in the format of xx:xx:xx.xxx
		/// All sections of information are optional and the system will assume 0 for any piece missing.
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static TimeSpan ToTime(this string value)
		{
			var timeWithoutMilliSeconds = value;
			var milliSeconds = 0;
			// Text after the first '.' is the fraction, padded on the right to three digits, so
			// ".5" becomes 500 ms; longer fractions are used as they are, so ".1234" adds 1234 ms.
			if (value.IndexOf('.') > -1)
			{
				var milliSecondsString = value.Substring(value.IndexOf('.') + 1);
				if (milliSecondsString.Length < 3) milliSecondsString = milliSecondsString + "0";
				if (milliSecondsString.Length < 3) milliSecondsString = milliSecondsString + "0";
				if (milliSecondsString.Length < 3) milliSecondsString = milliSecondsString + "0";
				milliSeconds = milliSecondsString.ToInt();
				timeWithoutMilliSeconds = value.Remove(value.IndexOf('.'));
			}

				// Three parts are hours, minutes and seconds, two are minutes and seconds, and one
				// is seconds; "1:02:03.5" gives 1 h 2 min 3.5 s. Non-numeric parts count as 0
				// through ToInt, and an empty string gives zero.
				var split = timeWithoutMilliSeconds.Split(':');
			if(split.Length == 3)
				return new TimeSpan(split[0].ToInt(), split[1].ToInt(), split[2].ToInt()).Add(new TimeSpan(0,0,0,0, milliSeconds));
			if(split.Length == 2)
				return new TimeSpan(0, split[0].ToInt(), split[1].ToInt()).Add(new TimeSpan(0, 0, 0, 0, milliSeconds));
			if(split.Length == 1)
				return new TimeSpan(0, 0, split[0].ToInt()).Add(new TimeSpan(0, 0, 0, 0, milliSeconds));

			// Reached only with four or more colon-separated parts.
			throw new FormatException("Time conversion failed. String input format invalid. Format must be hh:mm:ss");
		}

		#endregion

		#region JSON Related

		public static string EscapeStringValue(this string value)
		{
			var builder = new StringBuilder(value.Length);
			foreach (char c in value)
			{
				// Only '/', '\\' and '"' get a backslash, so a"b becomes a\"b; control characters
				// such as newlines pass through unchanged.
				switch (c)
				{
					case '/':
						builder.AppendFormat("{0}{1}", '\\','/');
						break;
					case '\\':
						builder.AppendFormat("{0}{0}", '\\');
						break;
					case '\"':
						builder.AppendFormat("{0}{1}", '\\', '\"');
						break;
					default:
						builder.Append(c);
						break;
				}
			}

			return builder.ToString();
		}

		public static List<int> AllIndexesOf(this string str, string value)
		{
			// An empty search string would match at every position without advancing, so it is
			// rejected.
			if (String.IsNullOrEmpty(value))
				throw new ArgumentException("the string to find may not be empty", "value");
			List<int> indexes = new List<int>();
			// Each search resumes after the previous match, so matches never overlap: "aaaa" with
			// "aa" gives [0, 2]. IndexOf here compares using the current culture.
			for (int index = 0; ; index += value.Length)
			{
				index = str.IndexOf(value, index);
				if (index == -1)
					return indexes;
				indexes.Add(index);
			}
		}
		#endregion
	}
}
