/*
 * Maps rows of the generic content table to ContentPage records. The SEO fields, posting and
 * byline fields, the body text, the CSS body tag and top and bottom script blocks are each taken
 * from a generic column. The list and single-record methods on DataTable both delegate to the
 * DataRow mapper. Every mapped column is read without a presence check, so the query must select
 * all twenty-six of them.
 */
using System.Collections.Generic;
using System.Web;
using System.Data;
using System.Data.SqlClient;

namespace Elsavel.Data
{
    public static class DataTableExtensionsContentPage
    {
        public static List<ContentPage> ToContentPages(this DataTable table)
        {
            List<ContentPage> items = new List<ContentPage>();
            foreach (DataRow row in table.Rows) items.Add(row.ToContentPage());
            return items;
        }

        public static ContentPage ToContentPage(this DataTable table)
        {
            // Null for an empty table. Only the first row is mapped.
            if (table.Rows.Count == 0) return null; else return table.Rows[0].ToContentPage();
        }

        public static ContentPage ToContentPage(this DataRow row)
        {
            ContentPage item = new ContentPage();
            item.id = row["id"].ToInt();
            item.website = row["intData2"].ToInt();
            item.cms_name = row["LinkLine"].ToString();
            item.cms_description = row["StringData1"].ToString();
            item.keywords = row["Keywords"].ToString();
            item.display_name_headline = row["Headline"].ToString();
            // The template file name is read from StringData9 and the friendly URL from Filename,
            // so the two file-like columns hold different things.
            item.template_filename = row["StringData9"].ToString();
            item.sub_title = row["SubTitle"].ToString();
            item.meta_title = row["Title"].ToString();
            item.meta_description = row["StringData2"].ToString();
            item.friendly_url = row["Filename"].ToString();
            item.link_headline = row["LargeSubhead"].ToString();
            item.teaser = row["Largesubhead1"].ToString();
            // The posted date comes from Date1 through ToDate, and display_posted_date comes from
            // intData3 as an int.
            item.posted_date_ = row["Date1"].ToDate();
            item.display_posted_date = row["intData3"].ToInt();
            item.byline = row["Byline"].ToString();
            item.website_content_source = row["Owner"].ToString();
            item.story = row["Story"].ToString();
            // The CSS body tag is stored in the Country column.
            item.css_body_tag = row["Country"].ToString();
            // The script blocks for the top and bottom of the page are held in StringData11 and
            // StringData12.
            item.javascripttop = row["StringData11"].ToString();
            item.javascriptbottom = row["StringData12"].ToString();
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
