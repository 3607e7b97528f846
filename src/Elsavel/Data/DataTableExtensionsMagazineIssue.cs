/*
 * Maps DataTable rows onto MagazineIssue objects, the widest mapping here, with the list and
 * first-row helpers passing each row to the DataRow overload. Columns are read without presence
 * checks, so the query must return all of them or the row indexer throws ArgumentException. Many
 * generic columns are repurposed: address, city and state fields carry button labels and URLs, and
 * most of the StringData range holds four article slots.
 */
using System.Collections.Generic;
using System.Data;

namespace Elsavel.Data
{
    /// <summary>
    /// MagazineIssue Conversions: 
    /// DataTable to MagazineIssue List<MagazineIssue>
    /// DataTable to MagazineIssue
    /// DataRow to MagazineIssue
    /// </summary>
    public static class DataTableExtensionsMagazineIssue
    {
        /// <summary>
        /// Returns one MagazineIssue per row, in row order. An empty table yields an empty list.
        /// </summary>
        public static List<MagazineIssue> ToMagazineIssues(this DataTable table)
        {
            List<MagazineIssue> list = new List<MagazineIssue>();
            foreach (DataRow row in table.Rows)
                list.Add(row.ToMagazineIssue());
            return list;
        }

        /// <summary>
        /// Returns null for an empty table; otherwise only row 0 is mapped.
        /// </summary>
        public static MagazineIssue ToMagazineIssue(this DataTable table)
        {
            if(table.Rows.Count==0)
                return null;
            else
                return table.Rows[0].ToMagazineIssue();
        }

        public static MagazineIssue ToMagazineIssue(this DataRow row)
        {
            MagazineIssue obj = new MagazineIssue();

            obj.id = row["id"].ToInt();
            
            obj.website = row["intData2"].ToInt();
            obj.cms_name = row["LinkLine"].ToString();
            obj.cms_description = row["StringData1"].ToString();
            obj.keywords = row["Keywords"].ToString();
            obj.display_name_headline = row["Headline"].ToString();
            obj.sub_title = row["SubTitle"].ToString();
            obj.teaser = row["Largesubhead1"].ToString();
            // The hero image and its caption come from PhotoUrl1 and PhotoCaption1, while PhotoUrl
            // with no suffix later becomes issue_cover_image.
            obj.hero_image_url = row["PhotoUrl1"].ToString();
            obj.photo_caption = row["PhotoCaption1"].ToString();
            obj.byline = row["Byline"].ToString();
            // Date1 gives the posted date, and intData1 is stored separately in
            // display_posted_date as ToInt returns it.
            obj.posted_date_ = row["Date1"].ToDate();
            obj.display_posted_date = row["intData1"].ToInt();
            obj.story = row["Story"].ToString();
            obj.friendly_url = row["Filename"].ToString();
            obj.link_headline = row["LargeSubhead"].ToString();
            obj.page_title = row["Title"].ToString();
            obj.meta_description = row["StringData2"].ToString();
            obj.meta_keywords = row["StringData4"].ToString();
            obj.publication_code = row["StringData5"].ToString();
            obj.issue_code = row["StringData6"].ToString();
            obj.issue_title = row["StringData7"].ToString();
            obj.issue_year = row["intData3"].ToInt();
            obj.on_sale_date = row["Date2"].ToDate();
            obj.issue_cover_image = row["PhotoUrl"].ToString();
            // Button pairs are read as label then URL: Owner/Author, Address1/Address2, City/State
            // and SmallSubhead1/ColumnistPhoto.
            obj.button_1_label = row["Owner"].ToString();
            obj.button_1_url = row["Author"].ToString();
            obj.button_2_label = row["Address1"].ToString();
            obj.button_2_url = row["Address2"].ToString();
            obj.button_3_label = row["City"].ToString();
            obj.button_3_url = row["State"].ToString();
            obj.button_4_label = row["SmallSubhead1"].ToString();
            obj.button_4_url = row["ColumnistPhoto"].ToString();
            // Each text link pairs a caption column with a photo URL column: PhotoCaption2 with
            // PhotoUrl2, and PhotoCaption3 with PhotoUrl3.
            obj.link_1_label = row["PhotoCaption2"].ToString();
            obj.link_1_url = row["PhotoUrl2"].ToString();
            obj.link_2_label = row["PhotoCaption3"].ToString();
            obj.link_2_url = row["PhotoUrl3"].ToString();
            // intData4 fills damid, while the Gallery mapper reads the same column into
            // is_photopack.
            obj.damid = row["intData4"].ToInt();
            // The article slots take headline, teaser and image in turn from StringData8 upward,
            // so slot n starts at StringData(5+3n). For example, slot 3 uses 14, 15 and 16.
            obj.issue_article_headline1 = row["StringData8"].ToString();
            obj.issue_article_teaser1 = row["StringData9"].ToString();
            obj.issue_article_image1 = row["StringData10"].ToString();
            obj.issue_article_headline2 = row["StringData11"].ToString();
            obj.issue_article_teaser2 = row["StringData12"].ToString();
            obj.issue_article_image2 = row["StringData13"].ToString();
            obj.issue_article_headline3 = row["StringData14"].ToString();
            obj.issue_article_teaser3 = row["StringData15"].ToString();
            obj.issue_article_image3 = row["StringData16"].ToString();
            obj.issue_article_headline4 = row["StringData17"].ToString();
            obj.issue_article_teaser4 = row["StringData18"].ToString();
            // The fourth image is the exception: it reads StringData3, outside the StringData8–18
            // run.
            obj.issue_article_image4 = row["StringData3"].ToString();
            // javascript comes from SmallSubhead here. StringData11, the javascript source in
            // other mappers, holds the second article headline in this mapping.
            obj.javascript = row["SmallSubhead"].ToString();
            obj.is_active = row["Archived"].ToInt();
            obj.startpublishdate = row["StartPublishDate"].ToDate();
            obj.endpublishdate = row["EndPublishDate"].ToDate();
            obj.createdate = row["CreateDate"].ToDate();
            obj.modifydate = row["ModifyDate"].ToDate();

            return obj;
        }
    }
}
