// Stand-in for the classic ASP part of Compass, which signed editors in and which can't be had. The site serves it
// (web.config <httpHandlers>) at the two addresses that compass_base_page relies on:
//   /Admin/  a sign-in form (fields userid, password). A user of the Compass users table (the rows compass_user_manager
//            writes) with that user id and password gets a new classic ASP session: an ASPSESSIONID... cookie.
//   /Admin/Authentication/asp2netbridge.asp?q=NAME  answers that session's value NAME (validuser: 1, userid: the user's id,
//            firstname, lastname) for the session whose ASPSESSIONID... cookie the request carries; anything else gets "".
// Sessions live in memory for the life of the site's AppDomain.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Configuration;
using System.Data.SqlClient;
using System.Linq;
using System.Security.Cryptography;
using System.Web;

namespace CompassSignIn
{
    public static class AspSessions
    {
        internal static readonly ConcurrentDictionary<string, Dictionary<string, string>> All = new ConcurrentDictionary<string, Dictionary<string, string>>();

        internal static string Letters(int n)
        {
            var b = new byte[n];
            using (var r = RandomNumberGenerator.Create()) r.GetBytes(b);
            return new string(b.Select(x => (char)('A' + x % 26)).ToArray());
        }

        internal static Dictionary<string, string> Of(HttpRequest q) =>
            q.Cookies.AllKeys.Where(k => k != null && k.StartsWith("ASPSESSIONID"))
                .Select(k => All.TryGetValue(k + "=" + q.Cookies[k].Value, out var s) ? s : null).FirstOrDefault(s => s != null);
    }

    public class SignIn : IHttpHandler
    {
        public bool IsReusable => true;

        public void ProcessRequest(HttpContext c)
        {
            string user = c.Request.Form["userid"], password = c.Request.Form["password"], note = "";
            if (c.Request.HttpMethod == "POST")
            {
                Dictionary<string, string> s = null;
                using (var cn = new SqlConnection(ConfigurationManager.AppSettings["CompassConnectionStringASPNET"]))
                using (var cm = new SqlCommand("select ID, userid, firstname, lastname from users where userid = @userid and password = @password", cn))
                {
                    cm.Parameters.AddWithValue("@userid", user ?? "");
                    cm.Parameters.AddWithValue("@password", password ?? "");
                    cn.Open();
                    using (var r = cm.ExecuteReader())
                        if (!string.IsNullOrEmpty(user) && !string.IsNullOrEmpty(password) && r.Read())
                            s = new Dictionary<string, string> { ["validuser"] = "1", ["userid"] = r[0].ToString(), ["username"] = r[1].ToString(),
                                ["firstname"] = r[2].ToString(), ["lastname"] = r[3].ToString() };
                }
                if (s != null)
                {
                    string name = "ASPSESSIONID" + AspSessions.Letters(8), value = AspSessions.Letters(24);
                    AspSessions.All[name + "=" + value] = s;
                    c.Response.Cookies.Add(new HttpCookie(name, value) { Path = "/" });
                    note = "Signed in as " + HttpUtility.HtmlEncode(user) + ".";
                }
                else note = "Sign-in refused.";
            }
            c.Response.ContentType = "text/html";
            c.Response.Write("<html><body><form method=\"post\" action=\"/Admin/\"><p>" + note + "</p>User ID <input name=\"userid\"/> Password <input name=\"password\" type=\"password\"/> <input type=\"submit\" value=\"Sign in\"/></form></body></html>");
        }
    }

    public class Bridge : IHttpHandler
    {
        public bool IsReusable => true;

        public void ProcessRequest(HttpContext c)
        {
            var s = AspSessions.Of(c.Request);
            c.Response.ContentType = "text/html";
            c.Response.Write(s != null && s.TryGetValue(c.Request.QueryString["q"] ?? "", out var v) ? v : "");
        }
    }
}
