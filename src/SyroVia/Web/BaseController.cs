/*
 * Base class for the API controllers, giving each instance a logger, a Database, a cache and
 * paging defaults. Its helpers cover token checking, generic fetches that build a call expression
 * from a type name and compile it at run time, stored-procedure listing queries, and
 * group-settings lookup. GetGroupSettings writes the instance fields grpCacheKey and
 * groupSettings, so they hold the values from the latest call on that controller instance.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Web.Http;

using System.Collections.Generic;
using System.Collections;
using System.Data;
using System.Reflection;

using Elsavel;
using Elsavel.Data;
using Microsoft.CSharp;
using System.CodeDom.Compiler;
using System.Xml;
using System.Configuration;
using System.Text;

namespace SyroVia.Web
{
    public class BaseController : ApiController
    {
        #region Properties

        /// <summary>
        /// These initializers run for every controller instance, and Web API creates one controller
        /// per request. Apart from what goes into the cache, nothing here is shared between
        /// requests.
        /// </summary>
        public ILog log = LogFactory.Create();
        public Database db = new Database();
        /// <summary>
        /// Paging defaults for derived controllers. The listing helpers below take their own take
        /// and page arguments instead.
        /// </summary>
        public int take = 99;
        public int page = 1;
        /// <summary>
        /// Filled by GetGroupSettings, either from the cache or from the database.
        /// </summary>
        protected List<GroupSetting> groupSettings;
        public ICache _cache = new AspNetCache();

        #region Cache
        /// <summary>
        /// Holds the key from the last GetGroupSettings call, e.g. "GroupSettings12" for website
        /// 12.
        /// </summary>
        public string grpCacheKey;
        #endregion
        #endregion Properties

        #region Methods

        #region Security

        /// <summary>
        /// Returns true for the main ApiToken, or for GaltarioToken only while GaltarioActive is
        /// exactly "1".
        /// </summary>
        protected bool ValidToken(string token)
        {
            if (string.IsNullOrEmpty(token))
                return false;

            // && binds tighter than ||, so the GaltarioActive flag gates only the Galtario token,
            // never ApiToken. An empty token is rejected earlier, so an unset setting cannot match
            // it.
            return token == ConfigurationManager.AppSettings["ApiToken"] || token == ConfigurationManager.AppSettings["GaltarioToken"] && ConfigurationManager.AppSettings["GaltarioActive"] == "1";
        }

        #endregion Security

        #region Data

        /// <summary>
        /// Only the runtime type name of t is used, not its data. For t of type Foo and id 7 the
        /// evaluated text is "db.Get(7).ToFoo()", so a ToFoo conversion must be reachable from
        /// Elsavel.Data, or compilation fails with InvalidExpressionException. The db in that text
        /// is the compiled class's own Database, not this controller's.
        /// </summary>
        protected T GetById<T>(T t, int id) where T : class, new()
        {
            string typeName = t.GetType().Name;
            Database db = new Database();

            object data = null;

            data = Eval("db.Get(" + id + ").To" + typeName + "()");

            //Check for errors.
            if (data == null)
            {
                throw new Exception("No Data was returned.");
            }

            // ChangeType hands the object back unchanged when its runtime type is exactly T. Any
            // other type that is not IConvertible raises InvalidCastException.
            return (T)Convert.ChangeType(data, typeof(T));
        }

        /// <summary>
        /// T is the list type, not the element type. For T = List&lt;Foo&gt;, category 3 and id 7
        /// the text becomes "db.GetRelated(3,7).ToFoos()", so the plural conversion must exist and
        /// T must have a generic argument. Count is read through ICollection, which List&lt;&gt;
        /// implements.
        /// </summary>
        protected T GetRelated<T>(T t, int category, int id) where T : class, new()
        {
            //generic types
            Type myType = typeof(T);
            string className = myType.GetGenericArguments()[0].Name;

            object data = null;

            data = Eval("db.GetRelated(" + category + "," + id + ").To" + className + "s()");

            PropertyInfo property = typeof(ICollection).GetProperty("Count");
            int count = (int)property.GetValue(data, null);
            //Check for errors.
            if (data == null || count == 0)
            {
                throw new Exception("No Data was returned.");
            }

            return (T)Convert.ChangeType(data, typeof(T));
        }
        
        public DataTable GetByRelatedToItemRelatedToListing(int category_id_needed, int category_id_item, int listing_page_id, int take, int page, string type)
        {
            DataTable dt = new DataTable();
            Database db = new Database();

            // The comparison is exact and case-sensitive. "hero" selects get_ListingWithHero;
            // anything else, including "Hero" or null, selects get_Listing. Both run in mode
            // "RelatedToItemRelatedToListing".
            if (type == "hero")
            {
                dt = db.Sproc("get_ListingWithHero")
                .Parameter("@category_id_needed", category_id_needed)
                .Parameter("@category_id_item", category_id_item)
                .Parameter("@listing_page_id", listing_page_id)
                .Parameter("@take", take)
                .Parameter("@page", page)
                .Parameter("@mode", "RelatedToItemRelatedToListing")
                .GetTable();

            }
            else
            {
                dt = db.Sproc("get_Listing")
               .Parameter("@category_id_needed", category_id_needed)
               .Parameter("@category_id_item", category_id_item)
               .Parameter("@listing_page_id", listing_page_id)
               .Parameter("@take", take)
               .Parameter("@page", page)
               .Parameter("@mode", "RelatedToItemRelatedToListing")
               .GetTable();
            }
            return dt;
        }

        /// <summary>
        /// This overload forwards a caller-chosen mode to the _mode variants of the same two
        /// procedures. It picks between them with the same exact "hero" test.
        /// </summary>
        public DataTable GetByRelatedToItemRelatedToListing(int category_id_needed, int category_id_item, int listing_page_id, string mode, int take, int page, string type)
        {
            DataTable dt = new DataTable();
            Database db = new Database();

            if (type == "hero")
            {
                dt = db.Sproc("get_ListingWithHero_mode")
                .Parameter("@category_id_needed", category_id_needed)
                .Parameter("@category_id_item", category_id_item)
                .Parameter("@listing_page_id", listing_page_id)
                .Parameter("@take", take)
                .Parameter("@page", page)
                .Parameter("@mode", mode)
                .GetTable();

            }
            else
            {
                dt = db.Sproc("get_Listing_mode")
               .Parameter("@category_id_needed", category_id_needed)
               .Parameter("@category_id_item", category_id_item)
               .Parameter("@listing_page_id", listing_page_id)
               .Parameter("@take", take)
               .Parameter("@page", page)
               .Parameter("@mode", mode)
               .GetTable();
            }

            return dt;
        }

        public DataTable GetRelatedWithHero(int category_id_needed, int listing_page_id, int take, int page)
        {
            DataTable dt = new DataTable();
            Database db = new Database();

            dt = db.Sproc("get_ListingWithHero")
              .Parameter("@category_id_needed", category_id_needed)
              .Parameter("@listing_page_id", listing_page_id)
              .Parameter("@take", take)
              .Parameter("@page", page)
              .Parameter("@mode", "RelatedItem")
              .GetTable();

            return dt;
        }
        #endregion Data

        #region String to Code
        /// <summary>
        /// Wraps the expression in a generated class that has a public Database field named db and
        /// an EvalCode method returning the expression. That source is compiled in memory against
        /// System, System.Xml, System.Data and the Elsavel.Data assembly, then the class is created
        /// and EvalCode is invoked by reflection. Every call compiles and loads a new assembly.
        /// </summary>
        private object Eval(string sExpression)
        {
            CSharpCodeProvider codeProvider = new CSharpCodeProvider();
            CompilerParameters cParams = new CompilerParameters();
            cParams.ReferencedAssemblies.Add("System.dll");
            cParams.ReferencedAssemblies.Add("System.Xml.dll");
            cParams.ReferencedAssemblies.Add("System.Data.dll");
            cParams.ReferencedAssemblies.Add(typeof(Elsavel.Data.Database).Assembly.Location);
            cParams.CompilerOptions = "/t:library";
            cParams.GenerateInMemory = true;

            StringBuilder sb = new StringBuilder("");
            sb.Append("using System;\n");
            sb.Append("using System.Xml;\n");
            sb.Append("using System.Data;\n");
            sb.Append("using Elsavel.Data;\n");

            sb.Append("namespace CSCodeEvaler{ \n");
            sb.Append("public class CSCodeEvaler{ \n");
            sb.Append("public Database db = new Database();\n");
            sb.Append("public object EvalCode(){\n");
            sb.Append("return " + sExpression + "; \n");
            sb.Append("} \n");
            sb.Append("} \n");
            sb.Append("}\n");

            CompilerResults cr = codeProvider.CompileAssemblyFromSource(cParams, sb.ToString());
            if (cr.Errors.Count > 0)
            {
                // Reports only the first compiler error, together with the expression, so the
                // unresolved type or method name shows in the message.
                throw new InvalidExpressionException(string.Format("Error ({0}) evaluating: {1}", cr.Errors[0].ErrorText, sExpression));
            }

            System.Reflection.Assembly a = cr.CompiledAssembly;
            object o = a.CreateInstance("CSCodeEvaler.CSCodeEvaler");

            Type t = o.GetType();
            MethodInfo mi = t.GetMethod("EvalCode");

            return mi.Invoke(o, null);
        }
        #endregion String to Code
        #region Settings
        /// <summary>
        /// Settings are cached per website under "GroupSettings" plus the id. The website record is
        /// looked up on every call, from the cache key "api/website/full/{id}" or else through
        /// WebsiteController.GetFull. Its settings_key selects the settings group whenever settings
        /// must be loaded.
        /// </summary>
        protected List<GroupSetting> GetGroupSettings(int websiteID)
        {
            grpCacheKey = "GroupSettings" + websiteID;

            //First see if cahced, if so no reason to requery DB
            groupSettings = (List<GroupSetting>)_cache.Get(grpCacheKey);

            string websiteKeyCache = string.Format("api/website/full/{0}", websiteID);
            //check if cached otherwise goto request web or webservice
            Website webSite = (Website)_cache.Get(websiteKeyCache);

            if (webSite == null)
            {
                WebsiteController webController = new WebsiteController();
                webSite = webController.GetFull(websiteID)[0];
            }

            if (groupSettings == null)
            {

                GroupSettings gr = new GroupSettings();
                groupSettings = gr.GetByGroup(webSite.settings_key);
                // An empty settings list is not cached, so each call for that website queries
                // again until settings exist.
                if (groupSettings.Count > 0)
                {
                    // The 300 default covers a missing key and a value that cannot be parsed.
                    int cacheSeconds = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "Query_Data_Cache_In_Seconds".ToUpper())?.Value.ToInt(300) ?? 300;

                    _cache.Set(grpCacheKey, groupSettings, DateTime.UtcNow.AddSeconds(cacheSeconds));
                }
            }

            /*Standard and Long Cahcing section*/
            GroupSetting standardPageOutputCache = null, longPageOutputCache = null;
            if (groupSettings.Count > 0)
            {
                standardPageOutputCache = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "Page_Output_Cache_In_Seconds".ToUpper());
                int standardPageOutputCacheSeconds = standardPageOutputCache?.Value.ToInt(300) ?? 300;
                longPageOutputCache = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "Long_Page_Output_Cache_In_Seconds".ToUpper());
                int standardQuerySeconds = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "Query_Data_Cache_In_Seconds".ToUpper())?.Value.ToInt(300) ?? 300;
                int longPageOutputCacheSeconds = longPageOutputCache?.Value.ToInt(300) ?? 300;
            }

            return groupSettings;
        }
        #endregion Settings

        #endregion Methods
    }
}
