/*
 * Stores an object's public instance fields and read-write properties as named string values in
 * one HTTP cookie, and rebuilds an object from the request cookie of the same name. save adds the
 * cookie to the response, while get and remove read the request, so get sees a saved value only on
 * a later request. remove answers an existing cookie with an already-expired one of the same name.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Web;

namespace Elsavel
{
    public class cookie<t>
    {

        string name;
        public cookie(string name)
        {
            this.name = name;
        }

        public void save<T>(T obj, DateTime expires)
        {
            HttpCookie c = new HttpCookie(name);
            c.Expires = expires;
            foreach (var f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                var value = f.GetValue(obj);
                c[f.Name] = value == null ? null : value.ToString();
            }

            var properties = typeof(T).GetProperties(BindingFlags.Instance | BindingFlags.Public).Where(p => p.CanRead && p.CanWrite);
            foreach (var p in properties)
            {
                var value = p.GetValue(obj, null);
                c[p.Name] = value == null ? null : value.ToString();
            }
            HttpContext.Current.Response.Cookies.Add(c);
        }

        public T get<T>()
        {
            // The object is constructed before the cookie check, so T needs a public parameterless
            // constructor even when the cookie is missing and default(T) is returned.
            T obj = (T)typeof(T).GetConstructor(Type.EmptyTypes).Invoke(null);
            HttpCookie c = HttpContext.Current.Request.Cookies.Get(name);
            if (c == null)
                return default(T);

            foreach (var f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public))
                f.SetValue(obj, Convert.ChangeType(c[f.Name], f.FieldType));
            var properties = typeof(T).GetProperties(BindingFlags.Instance | BindingFlags.Public).Where(p => p.CanRead && p.CanWrite);
            foreach (var p in properties)
                p.SetValue(obj, Convert.ChangeType(c[p.Name], p.PropertyType), null);
            return obj;
        }
        public void remove()
        {
            HttpCookie c = HttpContext.Current.Request.Cookies.Get(name);
            if (c == null)
                return;
            HttpCookie del = new HttpCookie(name);
            del.Expires = DateTime.Now.AddDays(-1);
            HttpContext.Current.Response.Cookies.Add(del);
        }
    }
}
