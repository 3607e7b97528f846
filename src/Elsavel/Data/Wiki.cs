/*
 * Holds one wiki entry as filled by the row mapper: display and meta text, url, story body,
 * activity flag and publishing dates.
 */
using System;

namespace Elsavel.Data {
	public class Wiki {
		/// <summary>
		/// Fixed at 120 for the type, not per instance.
		/// </summary>
		public static int Category { get { return 120; } }
		public int id { get; set; }
		public int website { get; set; }
		public string cms_name { get; set; }
		public string cms_description { get; set; }
		public string keywords { get; set; }
		public string display_name_headline { get; set; }
		public string page_title { get; set; }
		public string sub_title { get; set; }
		public string meta_description { get; set; }
		public string url { get; set; }
		/// <summary>
		/// Full text from the Story column; it is empty rather than null when that column holds
		/// DBNull.
		/// </summary>
		public string story { get; set; }
		public int is_active { get; set; }
		public DateTime startpublishdate { get; set; }
		public DateTime endpublishdate { get; set; }
		public DateTime createdate { get; set; }
		public DateTime modifydate { get; set; }
	}
}
