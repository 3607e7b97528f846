/*
 * Reads or rewrites a Uri's query string by parsing it into a NameValueCollection. The rewriting
 * methods return only the absolute path plus query, so scheme, host and fragment are dropped.
 */
using System;
using System.Web;
using System.Linq;

using System.Collections.Generic;
using System.Collections.Specialized;

namespace Elsavel
{
    public static class UriExtensions
    {
        public static bool ContainsQueryString(this Uri uri, string queryStringName)
        {
            NameValueCollection query = HttpUtility.ParseQueryString(uri.Query);
            return query.AllKeys.Contains(queryStringName);
        }

        public static string SetQueryString(this Uri uri, string name, string value)
        {
            NameValueCollection newQueryString = HttpUtility.ParseQueryString(uri.Query);
            // Set replaces every existing value for the name, or adds it if absent;
            // "/list?page=2&q=x" with page set to 5 yields "/list?page=5&q=x".
            newQueryString.Set(name, value);
            return uri.AbsolutePath + "?" + newQueryString.ToString();
        }

        public static string RemoveQueryString(this Uri uri, string name)
        {
            NameValueCollection newQueryString = HttpUtility.ParseQueryString(uri.Query);
            newQueryString.Remove(name);
            string path = uri.AbsolutePath;
            // The '?' is added only if parameters remain, so removing the only parameter from
            // "/list?page=2" yields "/list".
            if (newQueryString.Count > 0)
                path += "?" + newQueryString.ToString();
            return path;
        }
    }
}
