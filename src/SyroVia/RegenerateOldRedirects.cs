/*
 * Builds a rewriteMaps XML block that maps old site-relative URLs to new URLs for the site named
 * by the WebsiteId app setting, and saves it as oldRedirects.config. Page_Load reads redirect rows
 * from redirects_new and normalises each pair. It keeps only plain path keys, then writes the file
 * to the folder held in the site's redirectsFileLocation group setting. The file is rewritten in
 * full on every request.
 */
using System;
using System.Collections.Generic;

using System.Linq;
using System.Configuration;


using Elsavel;
using Elsavel.Data;
using System.Web.UI.HtmlControls;

using Microsoft.Win32;
using System.Data;
using System.IO;
using System.ServiceModel;

using SyroVia.Web;

namespace SyroVia
{
	public class RegenerateOldRedirects : System.Web.UI.Page
	{
		public int i;
		public int x;
		public string website;
		protected HtmlForm form1;

		protected void Page_Load(object sender, EventArgs e)
		{
			// Any value other than "no" (compared case-insensitively) includes editorial rows; a
			// missing parameter counts as "yes".
			string editorial = Request.QueryString["editorial"];
			if (editorial == null) editorial = "yes";

			int websiteID = ObjectExtensions.ToInt(System.Configuration.ConfigurationManager.AppSettings["WebsiteId"], 0);
			Database db = new Database(); Website website = DataTableExtensionsWebsite.ToWebsite(db.Get(websiteID));
			string baseurl = "//" + website.url;
			this.website = website.display_name_headline;

			DataTable dt = new DataTable();
			// These two site IDs always exclude editorial rows, whatever the query string says.
			if (websiteID == 1262 || websiteID == 1263)
				editorial = "no";

			if (editorial.ToLowerInvariant() == "no")
				dt = db.Query(StringExtensions.Plug("select * from redirects_new where websiteid='{0}' and newtemplate != 'editorial' order by id", website.id)).GetTable();
			else
				dt = db.Query(StringExtensions.Plug("select * from redirects_new where websiteid='{0}' order by id", website.id)).GetTable();

			string output = StringExtensions.Plug(@"<!-- {0} regenerated on {1} - reviewed {2} records for redirects-->
<rewriteMaps>
  <rewriteMap name=""oldRedirects"">", website.display_name_headline, DateTime.Now, dt.Rows.Count);

			foreach (DataRow dr in dt.Rows)
			{
				i++;
				string newcompassid = dr["newcompassid"].ToStringOrNull();
				string newurl = dr["newurl"].ToStringOrNull();
				string oldurl = dr["oldurl"].ToStringOrNull();
				string template = dr["newtemplate"].ToStringOrNull();
				string redirectSource = dr["redirect_source"].ToStringOrNull();

				template = "~/" + template + ".aspx";

				if (oldurl.ToStringOrNull() != null)
				{
					//Check to see if the old url has the base url, and remove it.
					oldurl = oldurl.Replace(baseurl, "");
					// The host is stripped both with and without the leading "//", then one
					// leading "~" and one leading "/" are dropped, so "//{url}/old-page" ends as
					// "old-page".
					oldurl = oldurl.Replace(website.url, "");
					if (oldurl.StartsWith("~")) oldurl = oldurl.Substring(1);
					if (oldurl.StartsWith("/")) oldurl = oldurl.Substring(1);

					if (newurl != null && newurl.Length > 0)
					{
						// A new URL that neither starts with "/" nor contains "http" is made
						// root-relative, e.g. "news/item" becomes "/news/item".
						if (newurl[0].ToStringOrNull() != "/" && !newurl.Contains("http"))
						{
							if (!newurl.StartsWith("/"))
							{
								newurl = "/" + newurl;
							}
						}
					}
				}

				string forwardSlash = "";

				if (oldurl != null && newurl != null && oldurl != "/" && oldurl.Trim() != "")
				{
					// Keys with a query string are left out, and so are keys that still start with
					// "/" or "~" after the single strip above, such as "//x".
					if (
						(!oldurl.Contains("?")) &&
						(!oldurl.Contains("&")) &&
						(!oldurl.StartsWith("/")) &&
						(!oldurl.StartsWith("~")))
					{
						x++;
						// SecurityElement.Escape turns &, <, >, quotes and apostrophes into XML
						// entities so the attributes stay well formed.
						output += StringExtensions.Plug(@"<add key=""{0}"" value=""{1}"" />", System.Security.SecurityElement.Escape(oldurl.Trim()), System.Security.SecurityElement.Escape(forwardSlash + newurl.Trim()));
					}
				}
			}
			output += "</rewriteMap></rewriteMaps>";

			List<GroupSetting> groupSettings = new List<GroupSetting>();
			WebsiteController c = new WebsiteController();
			string siteKey = website.settings_key;
			groupSettings = DataTableExtensions.ToGroupSettings(db.Query(StringExtensions.Plug("select * from groupsettings where [group]='{0}' and [key]='redirectsFileLocation'", SqlText(siteKey))).GetTable());
			// The setting must exist, or FirstOrDefault returns null and .Value throws before any
			// file is written. Its value is joined to the file name with no separator, so it must
			// end with one.
			string n = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "redirectsFileLocation".ToUpper()).Value.ToString();

			try
			{
				// An existing file is overwritten (append is false) and any error while writing it
				// is discarded; errors creating a new file reach only the console through the
				// outer catch.
				if (File.Exists(n + "oldRedirects.config"))
				{
					try
					{
						using (System.IO.StreamWriter outputFile = new StreamWriter(n.ToString() + "oldRedirects.config".ToString(), false))
						{
							outputFile.Write(output);
							outputFile.Close();
							outputFile.Dispose();
						}
					}
					catch
					{

					}
				}
				else
				{
					// Create a file to write to.
					using (StreamWriter outputFile = File.CreateText(n.ToString() + "oldRedirects.config".ToString()))
					{
						outputFile.Write(output);
						outputFile.Close();
						outputFile.Dispose();
					}
				}
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex.ToString());
			}
			finally
			{
			}
		}

		/// <summary>
		/// Doubles apostrophes so the value can sit inside a quoted SQL literal, e.g. "o'neil"
		/// becomes "o''neil"; null stays null.
		/// </summary>
		private static string SqlText(string value)
		{
			return value == null ? null : value.Replace("'", "''");
		}
	}
}
