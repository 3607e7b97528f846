/*
 * Holds one video category record as filled by the row mapper, plus a fixed Category number for
 * the type.
 */
using System;

namespace Elsavel.Data {
	public class VideoCategory {
		/// <summary>
		/// This is static, so it is the same 128 for every instance and is never filled from a row.
		/// </summary>
		public static int Category { get { return 128; } }
		public int id { get; set; }
		public int website { get; set; }
		public string cms_name { get; set; }
		public string cms_description { get; set; }
		public string keywords { get; set; }
		public string display_name_headline { get; set; }
		public string page_title { get; set; }
		public int is_active { get; set; }
		public DateTime startpublishdate { get; set; }
		public DateTime endpublishdate { get; set; }
		public DateTime createdate { get; set; }
		public DateTime modifydate { get; set; }
	}
}
