/*
 * Maps DataTable rows onto Vendor objects, either every row into a list or the first row alone,
 * and both use the single-row mapper.
 */
using System.Data;
using System.Collections.Generic;

namespace Elsavel.Data {
	public static class DataTableExtensionsVendor {
		public static List<Vendor> ToVendors(this DataTable table) {

			List<Vendor> vendors = new List<Vendor>();
			foreach(DataRow row in table.Rows)
				vendors.Add(ToVendor(row));

			return vendors;
		}
		public static Vendor ToVendor(this DataTable table) {
			// An empty table yields null; any rows after the first are ignored.
			if(table.Rows.Count == 0)
				return null;
			else
				return ToVendor(table.Rows[0]);
		}

		public static Vendor ToVendor(this DataRow row) {
			Vendor vendor = new Vendor();
			vendor.id = row["id"].ToInt();
			vendor.website = row["intData2"].ToInt();
			vendor.cms_name = row["LinkLine"].ToString();
			vendor.cms_description = row["StringData1"].ToString();
			vendor.keywords = row["Keywords"].ToString();
			// vendor_name and vendor_website come from the shared Headline and SubTitle columns;
			// as with the other columns, a missing one throws and DBNull text becomes an empty
			// string.
			vendor.vendor_name = row["Headline"].ToString();
			vendor.vendor_website = row["SubTitle"].ToString();
			vendor.is_active = row["Archived"].ToInt();
			vendor.startpublishdate = row["StartPublishDate"].ToDate();
			vendor.endpublishdate = row["EndPublishDate"].ToDate();
			vendor.createdate = row["CreateDate"].ToDate();
			vendor.modifydate = row["ModifyDate"].ToDate();

			return vendor;
		}
	}
}
