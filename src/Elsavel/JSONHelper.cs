/*
 * Serializes any object to a JSON string with the framework JavaScriptSerializer, optionally with
 * a caller-chosen nesting limit.
 */
using System.Web.Script.Serialization;

namespace Elsavel
{
    public static class JSONHelper
    {
        public static string ToJSON(this object obj)
        {
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            return serializer.Serialize(obj);
        }
        public static string ToJSON(this object obj, int recursionDepth)
        {
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            // Object graphs nested deeper than this limit make Serialize throw instead of
            // returning text.
            serializer.RecursionLimit = recursionDepth;
            return serializer.Serialize(obj);
        }
    }
}
