/*
 * Wraps the current HTTP context's ASP.NET cache as an ICache; every stored entry gets an absolute
 * expiration, one minute ahead when none is given, and no sliding renewal.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Caching;
using System.Web.UI.WebControls;

namespace Elsavel
{
    public class AspNetCache : ICache
    {
        private Cache _c;
        /// <summary>
        /// Fetched on first use and kept, so that first call needs HttpContext.Current to be set.
        /// </summary>
        private Cache c
        {
            get
            {
                if (_c == null) _c = HttpContext.Current.Cache;
                return _c;
            }
        }
        public object Get(string key)
        {
            return c.Get(key);
        }
        public void Set(string key, object value, DateTime? expiration = null)
        {
            DateTime exp = DateTime.Now.AddMinutes(1);
            if (expiration.HasValue) exp = expiration.Value;
            c.Insert(key, value, null, exp, System.Web.Caching.Cache.NoSlidingExpiration);
        }
        public void Remove(string key)
        {
            c.Remove(key);
        }
    }
}
