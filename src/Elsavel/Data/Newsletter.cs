/*
 * Defines the Newsletter data shape and its mapping from content-table rows. The row overload
 * fills every property from a fixed column, taking StringData2 through StringData15 in sequence
 * for the logo, template, hero button, three site links, CSS, footer and header. The list and
 * first-row overloads reuse it. Category is a static constant and is not read from any row.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace Elsavel.Data {
	public class Newsletter {
		/// <summary>
		/// Category is fixed at 322 for the type and shared by all instances; no row value affects
		/// it.
		/// </summary>
		public static int Category { get { return 322; } }
		public int id { get; set; }
		public int website { get; set; }
		public string cms_name { get; set; }
		public string cms_description { get; set; }
		public string keywords { get; set; }
		public string Title { get; set; }
		public string WebsiteLogoSrc { get; set; }
		public string Template { get; set; }
		public string HeroButtonURL { get; set; }
		public string HeroButtonText { get; set; }
		public string HeroButtonImageSrc { get; set; }
		public string Site1LinkURL { get; set; }
		public string Site1LinkImageSrc { get; set; }
		public string Site2LinkURL { get; set; }
		public string Site2LinkImageSrc { get; set; }
		public string Site3LinkURL { get; set; }
		public string Site3LinkImageSrc { get; set; }
		public string CSS { get; set; }
		public string Footer { get; set; }
		public string Header { get; set; }
		public DateTime startpublishdate { get; set; }
		public DateTime endpublishdate { get; set; }
		public DateTime createdate { get; set; }
		public DateTime modifydate { get; set; }
		/// <summary>
		/// Archived keeps its column name here, whereas other content types expose the same column
		/// as is_active.
		/// </summary>
		public int Archived { get; set; }
	}
}

namespace Elsavel.Data {
	public static class DataTableExtensionsNewsletter {
		public static List<Newsletter> ToNewsletters(this DataTable table) {
			List<Newsletter> items = new List<Newsletter>();

			foreach (DataRow row in table.Rows) {
				items.Add(row.ToNewsletter());
			}

			return items;
		}

		/// <summary>
		/// An empty table yields null, and rows after the first are ignored.
		/// </summary>
		public static Newsletter ToNewsletter(this DataTable table) {
			if (table.Rows.Count > 0) {
				return (table.Rows[0].ToNewsletter());
			} else {
				return null;
			}
		}

		public static Newsletter ToNewsletter(this DataRow row) {
			Newsletter item = new Newsletter();

				/* mapping for Content table */
				item.id = ObjectExtensions.ToInt(row["id"], 0);
				item.website = ObjectExtensions.ToInt(row["intData2"], 0);
				item.cms_name = row["LinkLine"].ToString();
				item.cms_description = row["StringData1"].ToString();
				item.keywords = row["Keywords"].ToString();
				item.Title = row["Title"].ToString();
				item.WebsiteLogoSrc = row["StringData2"].ToString();
				item.Template = row["StringData3"].ToString();
				// The hero button uses three consecutive columns: StringData4 for the URL,
				// StringData5 for the text and StringData6 for the image.
				item.HeroButtonURL = row["StringData4"].ToString();
				item.HeroButtonText = row["StringData5"].ToString();
				item.HeroButtonImageSrc = row["StringData6"].ToString();
				// Each site link pairs a URL and an image in adjacent columns: site 1 uses
				// StringData7/8, site 2 uses StringData9/10 and site 3 uses StringData11/12.
				item.Site1LinkURL = row["StringData7"].ToString();
				item.Site1LinkImageSrc = row["StringData8"].ToString();
				item.Site2LinkURL = row["StringData9"].ToString();
				item.Site2LinkImageSrc = row["StringData10"].ToString();
				item.Site3LinkURL = row["StringData11"].ToString();
				item.Site3LinkImageSrc = row["StringData12"].ToString();
				item.CSS = row["StringData13"].ToString();
				item.Footer = row["StringData14"].ToString();
				item.Header = row["StringData15"].ToString();
				item.startpublishdate = ObjectExtensions.ToDate(row["StartPublishDate"]);
				item.endpublishdate = ObjectExtensions.ToDate(row["EndPublishDate"]);
				item.createdate = ObjectExtensions.ToDate(row["CreateDate"]);
				item.modifydate = ObjectExtensions.ToDate(row["ModifyDate"]);
				// Archived is converted with ToInt, with 0 as the fallback, and stored under its
				// own name.
				item.Archived = ObjectExtensions.ToInt(row["Archived"], 0);

			return item;
		}
	}
}
