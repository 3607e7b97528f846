/*
 * Defines the PressRelease record and the mapper that builds it from query rows. The class holds
 * one press release's fields plus a fixed Category number. DataTableExtensionsPressRelease fills
 * instances by reading named columns of a row, and its list and single-item table overloads are
 * built on that row overload. Every named column must be present, since each one is indexed
 * without a check.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Data;

namespace Elsavel.Data
{
    public class PressRelease
    {
        /// <summary>
        /// The getter returns the same constant on every read and is static, so it is read as
        /// PressRelease.Category rather than from an instance.
        /// </summary>
        public static int Category { get { return 318; } }
        public int id { get; set; }
        public int website { get; set; }
        public string cms_name { get; set; }
        public string cms_description { get; set; }
        public string keywords { get; set; }
        public string display_name_headline { get; set; }
        public string template_filename { get; set; }
        public string sub_title { get; set; }
        public string meta_title { get; set; }
        public string meta_description { get; set; }
        public string friendly_url { get; set; }
        public string link_headline { get; set; }
        public string teaser { get; set; }
        public DateTime posted_date_ { get; set; }
        public int display_posted_date { get; set; }
        public string byline { get; set; }
        public string story { get; set; }
        public int is_active { get; set; }
        public DateTime startpublishdate { get; set; }
        public DateTime endpublishdate { get; set; }
        public DateTime createdate { get; set; }
        public DateTime modifydate { get; set; }
    }

    public static class DataTableExtensionsPressRelease
    {
        /// <summary>
        /// Keeps table order; an empty table gives an empty list.
        /// </summary>
        public static List<PressRelease> ToPressReleases(this DataTable table)
        {
            List<PressRelease> list = new List<PressRelease>();
            foreach (DataRow row in table.Rows)
            {
                list.Add(row.ToPressRelease());
            }
            return list;
        }

        /// <summary>
        /// Returns null for an empty table and otherwise maps only the first row.
        /// </summary>
        public static PressRelease ToPressRelease(this DataTable table)
        {
            if (table.Rows.Count == 0)
                return null;

            return table.Rows[0].ToPressRelease();
        }

        /// <summary>
        /// A missing column makes the indexer throw ArgumentException, which fails this row and,
        /// through ToPressReleases, the whole list.
        /// </summary>
        public static PressRelease ToPressRelease(this DataRow row)
        {
            var item = new PressRelease();
            item.id = row["id"].ToInt();
            item.website = row["intData2"].ToInt();
            item.cms_name = row["LinkLine"].ToString();
            item.cms_description = row["StringData1"].ToString();
            item.keywords = row["Keywords"].ToString();
            item.display_name_headline = row["Headline"].ToString();
            item.template_filename = row["StringData9"].ToString();
            item.sub_title = row["SubTitle"].ToString();
            item.meta_title = row["Title"].ToString();
            item.meta_description = row["StringData2"].ToString();
            // friendly_url comes from Filename, link_headline from LargeSubhead and teaser from
            // Largesubhead1; the mixed spellings still find their columns through the indexer's
            // case-insensitive lookup.
            item.friendly_url = row["Filename"].ToString();
            item.link_headline = row["LargeSubhead"].ToString();
            item.teaser = row["Largesubhead1"].ToString();
            // Date1 supplies posted_date_ and intData3 supplies the display_posted_date integer;
            // both go through the shared ToDate and ToInt conversions.
            item.posted_date_ = row["Date1"].ToDate();
            item.display_posted_date = row["intData3"].ToInt();
            item.byline = row["Byline"].ToString();
            item.story = row["Story"].ToString();
            item.is_active = row["Archived"].ToInt();
            item.startpublishdate = row["StartPublishDate"].ToDate();
            item.endpublishdate = row["EndPublishDate"].ToDate();
            item.createdate = row["CreateDate"].ToDate();
            item.modifydate = row["ModifyDate"].ToDate();
            return item;
        }
    }
}
