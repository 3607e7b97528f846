/*
 * Maps rows of the generic content table to Email records that hold address lists, a subject,
 * placeholders and HTML and text bodies, each stored in a generic column. The DataTable overloads
 * delegate to the DataRow mapper. One maps each row into a list, and the other maps the first row
 * or returns null for an empty table. Every one of the twenty-three mapped columns must be in the
 * result set, because none is checked before it is read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Data;
using System.Data.SqlClient;

namespace Elsavel.Data
{
    public class Email
    {
        /// <summary>
        /// Fixed number that belongs to the type. The mapper does not read or set it.
        /// </summary>
        public static int Category { get { return 118; } }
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
        public string key_ { get; set; }
        public string to { get; set; }
        public string from { get; set; }
        public string cc { get; set; }
        public string bcc { get; set; }
        public string subject { get; set; }
        public string placeholders { get; set; }
        public string html_body { get; set; }
        public string text_body { get; set; }
        public int is_active { get; set; }
        public DateTime startpublishdate { get; set; }
        public DateTime endpublishdate { get; set; }
        public DateTime createdate { get; set; }
        public DateTime modifydate { get; set; }
    }

    public static class DataTableExtensionsEmail
    {
        public static List<Email> ToEmails(this DataTable table)
        {
            List<Email> items = new List<Email>();
            // One record per row, in order. An empty table gives an empty list.
            foreach (DataRow row in table.Rows) items.Add(row.ToEmail());
            return items;
        }

        public static Email ToEmail(this DataTable table)
        {
            // Returns null for no rows and ignores any row after the first.
            if (table.Rows.Count == 0) return null; else return table.Rows[0].ToEmail();
        }

        public static Email ToEmail(this DataRow row)
        {
            Email item = new Email();
            item.id = row["id"].ToInt();
            item.website = row["intData2"].ToInt();
            item.cms_name = row["LinkLine"].ToString();
            item.cms_description = row["StringData1"].ToString();
            item.keywords = row["Keywords"].ToString();
            item.display_name_headline = row["Headline"].ToString();
            item.page_title = row["Title"].ToString();
            item.sub_title = row["SubTitle"].ToString();
            item.meta_description = row["StringData2"].ToString();
            item.url = row["URL"].ToString();
            // key_ is read from the Association column.
            item.key_ = row["Association"].ToString();
            // The to, from, cc and bcc addresses sit in StringData4 to StringData7, and the
            // subject in StringData8.
            item.to = row["StringData4"].ToString();
            item.from = row["StringData5"].ToString();
            item.cc = row["StringData6"].ToString();
            item.bcc = row["StringData7"].ToString();
            item.subject = row["StringData8"].ToString();
            // The columns are not in numeric order here. Placeholders come from StringData11, the
            // HTML body from StringData9 and the text body from StringData12.
            item.placeholders = row["StringData11"].ToString();
            item.html_body = row["StringData9"].ToString();
            item.text_body = row["StringData12"].ToString();
            // Archived is copied into is_active as stored.
            item.is_active = row["Archived"].ToInt();
            item.startpublishdate = row["StartPublishDate"].ToDate();
            item.endpublishdate = row["EndPublishDate"].ToDate();
            item.createdate = row["CreateDate"].ToDate();
            item.modifydate = row["ModifyDate"].ToDate();

            return item;
        }
    }
}
