using System;
using System.Net;
using System.IO;
using System.Web;
using System.Text;
using System.Runtime.CompilerServices;
using Elsavel;

namespace SyroVia
{
    /// <summary>
    /// Contains extensions to various classes that provide additional functionality.
    /// </summary>
    public static class Extensions
    {
        /// <summary>
        /// Configures a request to post XML.
        /// </summary>
        /// <param name="request">A web request.</param>
        /// <param name="xml">An XML string to post.</param>
        /// <returns>The configured web request.</returns>
        public static WebRequest PostXml(this WebRequest request, string xml)
        {
            // The body is encoded as UTF-8, and ContentLength is taken from the byte count. For
            // non-ASCII text the byte count is larger than the character count.
            var bytes = Encoding.UTF8.GetBytes(xml);

            request.Method = "POST";
            request.ContentType = "application/xml";
            // ContentLength must be set before GetRequestStream. Once the stream is open, headers
            // can no longer be changed.
            request.ContentLength = bytes.Length;

            // Disposing the stream completes the body. The response can only be read after this
            // point.
            using (var stream = request.GetRequestStream())
            {
                stream.Write(bytes, 0, bytes.Length);
            }

            return request;
        }

        /// <summary>
        /// Gets a response and then reads to the end of it.
        /// </summary>
        /// <param name="request">A web request.</param>
        /// <returns>The response to the given request.</returns>
        public static string ReadToEnd(this WebRequest request)
        {
            string responseValue = null;

            // GetResponse throws WebException on non-success HTTP status codes, so no body is
            // returned for those.
            using (WebResponse responseObject = request.GetResponse())
            {
                // The cast assumes an HTTP response; any other WebResponse type throws
                // InvalidCastException. The description is read but not used.
                string responseDescription = ((HttpWebResponse)responseObject).StatusDescription;

                using (Stream responseStream = responseObject.GetResponseStream())
                {
                    using (var responseReader = new StreamReader(responseStream))
                    {
                        responseValue = responseReader.ReadToEnd();
                        responseReader.Close();
                    }

                    responseStream.Flush();
                    responseStream.Close();
                }

                responseObject.Close();
            }

            // Abort after reading releases the connection held by the request.
            request.Abort();

            return responseValue;
        }

        /// <summary>
        /// Attempts to get the X-Forwarded-For HTTP header value. If it was not found, returns the REMOTE_ADDR
        /// server variable.
        /// </summary>
        /// <param name="request">An HTTP request.</param>
        /// <returns>A string containing the IP address of the connecting device.</returns>
        public static string IPAddress(this HttpRequest request)
        {
            // A proxy may supply a comma-separated chain. Only the first entry is taken, and it is
            // not trimmed.
            string ipAddress = request.ServerVariables["HTTP_X_FORWARDED_FOR"];

            if (!string.IsNullOrEmpty(ipAddress))
                return ipAddress.Split(',')[0];

            // Without the forwarded header, the address is that of the direct peer, which may be a
            // proxy.
            return request.ServerVariables["REMOTE_ADDR"];
        }

        /// <summary>
        /// Compares the objects and returns a return value if there is a match.  Otherwise returns a default value.
        /// </summary>
        /// <typeparam name="InputT">This generic parameter is used to strongly type the parameters.</typeparam>
        /// <typeparam name="ReturnT">This generic parameter is used to strongly type the parameters.</typeparam>
        /// <param name="value">The value being compared and returned depending on the comparison result.</param>
        /// <param name="input">The value value being used in the comparison.</param>
        /// <param name="returnValue">The returned value if the comparison returns true.</param>
        /// <param name="parameters">
        /// The comparisons and returns follow a repeating pattern, until a final optional Default value can be provided.
        /// Between each value you provide, there is a comparison and then a return value.  The last optional value
        /// but only if an uneven number of parameters have been given, can be a Default value that is returned.
        /// 
        ///		EX:
        ///			int value = 3;
        ///			value.IfEqualReturn<int,string>( 2, "Yes", "Maybe", "No" );
        ///				Result "Maybe"
        /// </param>
        /// <returns>Returns the matched comparison result, or the last odd parameter as the default.</returns>
        public static ReturnT IfEqualReturn<InputT, ReturnT>
            (this object value, InputT input, ReturnT returnValue, params object[] parameters)
        {
            // value is cast to InputT, so a value of another type throws InvalidCastException
            // before any pair is checked.
            if (input.Equals((InputT)(value)))
                return returnValue;

            // The parameters are walked in pairs of comparison then result. Example: with value 3
            // and parameters (3, "x", "y"), index 0 matches and "x" is returned. With value 5,
            // index 2 is the lone last item and "y" is returned as the default.
            for (int ii = 0; ii < parameters.Length; ii += 2)
            {
                if (parameters.Length % 2 != 0 && parameters.Length - 1 == ii)//This is a default value that if the number of parameters are uneven, is the last line.
                    return (ReturnT)parameters[ii];

                // These comparisons use object.Equals, so a boxed int never equals a long or a
                // string with the same digits.
                if (value.Equals(parameters[ii]))
                    return (ReturnT)parameters[ii + 1];
            }

            // An even count with no match returns default(ReturnT), which is null for reference
            // types.
            return default(ReturnT);
        }
        /// <summary>
        /// Call this method for all story text copy.
        /// It will convert special characters to non special characters.
        /// This is important because if the CP word processing software
        /// is used to write a story; then it is imported into a web site,
        /// wierd characters appear.  This method will correct that.
        /// </summary>
        /// <param name="story"></param>
        /// <returns></returns>
        public static string ToNonSpecialCharacters(this string story)
        {
            // A null story is treated as empty, so the method never returns null.
            if (story == null)
            {
                story = "";
            }
            string repl = story;

            // Each check uses IndexOf >= 0, so a sequence found at any position, including 0, is
            // replaced.
            if (repl.IndexOf("â€™") >= 0)
            {
                repl = repl.Replace("â€™", "&apos;").Trim();
            }

            // Replacements run in this order. Longer multi-character sequences must be handled
            // before the shorter sequences that are their prefixes, which are removed further
            // down.
            if (repl.IndexOf("â€\u009D") >= 0)
            {
                repl = repl.Replace("â€\u009D", " &apos;");
            }
            if (repl.IndexOf("â€\\u009d") >= 0)
            {
                repl = repl.Replace("â€\\u009d", " &apos;");
            }
            if (repl.IndexOf("Â") >= 0)
            {
                repl = repl.Replace("Â", "&#194;");
            }
            if (repl.IndexOf("Ã¶") >= 0)
            {
                repl = repl.Replace("Ã¶", "&Ouml;");
            }
            if (repl.IndexOf("&#195;&#175;") >= 0)
            {
                repl = repl.Replace("&#195;&#175;", "&iuml;");
            }
            if (repl.IndexOf("â€“") >= 0)
            {
                repl = repl.Replace("â€“", " &mdash; ");
            }
            if (repl.IndexOf("â€”") >= 0)
            {
                repl = repl.Replace("â€”", " &mdash; ");
            }
            if (repl.IndexOf("&#226;&#8364;&#8221;") >= 0)
            {
                repl = repl.Replace("&#226;&#8364;&#8221;", " &mdash; ");
            }
            if (repl.IndexOf("Â®") >= 0)
            {
                repl = repl.Replace("Â®", "&reg;");
            }
            if (repl.IndexOf("â„¢") >= 0)
            {
                repl = repl.Replace("â„¢", "&trade;");
            }
            // Empty paragraphs are dropped entirely rather than converted.
            if (repl.IndexOf("<p>&nbsp;</p>") >= 0)
            {
                repl = repl.Replace("<p>&nbsp;</p>", "");
            }
            if (repl.IndexOf("Ã©") >= 0)
            {
                repl = repl.Replace("Ã©", "&eacute;");
            }
            if (repl.IndexOf("&#226;&#8364;&#8482;") >= 0)
            {
                repl = repl.Replace("&#226;&#8364;&#8482;", "&apos;");
            }

            if (repl.IndexOf("&#226;&#8364;\u009D") >= 0 || repl.IndexOf("â€\u009D") >= 0)
            {
                repl = repl.Replace("&#226;&#8364;\u009D", "");
            }
            if (repl.IndexOf("â€˜b") >= 0)
            {
                repl = repl.Replace("â€˜b", "&apos;b");
            }
            if (repl.IndexOf("â€œ") >= 0)
            {
                repl = repl.Replace("â€œ", "&apos;");
            }
            if (repl.IndexOf("â€˜") >= 0)
            {
                repl = repl.Replace("â€˜", "&apos;");
            }
            if (repl.IndexOf("â€") >= 0)
            {
                if (repl.IndexOf("™") >= 0)
                    repl = repl.Replace("™", "");
                repl = repl.Replace("â€", "&apos;");
            }
            if (repl.IndexOf("21â'„2") >= 0)
            {
                repl = repl.Replace("21â'„2", "2 1/2");
            }
            // Removing a lone "â" here deletes that character from any sequence not already
            // replaced above, so it runs after every sequence that starts with it.
            if (repl.IndexOf("â") >= 0)
            {
                repl = repl.Replace("â", "");
            }
            if (repl.IndexOf("&#194;&nbsp;") >= 0)
            {
                repl = repl.Replace("&#194;&nbsp;", " ");
            }
            // The "&#194;" entity inserted earlier is removed here; the combination with &nbsp; is
            // handled first so that pair becomes a single space.
            if (repl.IndexOf("&#194;") >= 0)
            {
                repl = repl.Replace("&#194;", "");
            }
            if (repl.IndexOf("&apos;™") >= 0)
            {
                repl = repl.Replace("&apos;™", "&apos;");
            }
            if (repl.IndexOf("\\'") >= 0)
            {
                repl = repl.Replace("\\'", "&apos;");
            }
            return repl;
        }     
        /// <summary>
        /// Keeps ASCII letters, digits, dots, underscores and hyphens, and turns each space into a
        /// hyphen. Example: "Big Bass! 2" becomes "Big-Bass-2". All other characters, including
        /// accented letters, are dropped. A null string throws.
        /// </summary>
        public static string KeepLettersNumbersDotsDashesUnderscores(this string str)
        {
            StringBuilder retVal = new StringBuilder();
            foreach (char c in str)
            {
                // Runs of spaces are not collapsed: "a  b" becomes "a--b".
                if ( ( ( c >= '0' && c <= '9' ) || ( c >= 'A' && c <= 'Z' ) || ( c >= 'a' && c <= 'z' ) || c == '.' || c == '_' || c == '-' || c == ' ' ) )
                {
                    if (c == ' ')
                    {
                        retVal.Append("-");
                    }
                    else
                    {
                        retVal.Append(c);
                    }
                }
            }
            return retVal.ToString();
        }
        /// <summary>
        /// Translates a duration from string format to total seconds.
        /// </summary>
        /// <param name="Duration">Duration in string format.</param>
        /// <returns>An int containing total seconds of duration.</returns>
        public static int ToSecondys(this string Duration)
        {
            int retval = 0;

            // IsSet is checked first so that a null string never reaches TimeSpan.Parse.
            if (Duration.IsSet() && Duration != "")
            {
                try
                {
                    // Fractional seconds are converted through ToInt. Example: "01:30:00" gives
                    // 5400 seconds.
                    retval = TimeSpan.Parse(Duration).TotalSeconds.ToInt(0);
                }
                catch (Exception)
                {
                    // A string that cannot be parsed yields 0, so 0 can mean either empty or
                    // invalid input.
                    retval = 0;
                }
            }
            return retval;
        }
        /// <summary>
        /// Depth-first search starting at baseControl. The first control whose ID matches is
        /// returned, or null if none matches.
        /// </summary>
        public static System.Web.UI.Control FindControlInControl(string controlName, System.Web.UI.Control baseControl)
        {
            if (baseControl.ID == controlName) 
            {
                //Found the control name.
                return baseControl;
            }
            else
            {
                //Not found in the basecontrol.  Go through the list of controls to find the control we are
                //looking for.
                foreach (System.Web.UI.Control ctr in baseControl.Controls)
                {
                    // Each child subtree is fully searched before the next sibling.
                    System.Web.UI.Control newCtr = FindControlInControl(controlName, ctr);
                    if (newCtr != null)
                        return newCtr;
                }
                
                return null;
            }
        }
    }
}
