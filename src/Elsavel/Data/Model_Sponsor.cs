/*
 * Describes a sponsor record and maps query rows onto it. The Sponsor class uses PascalCase
 * properties, and DataTableExtensionsSponsor fills them. The row overload reads each column by
 * name, and the list and first-row overloads call it for every row or for Rows[0] only.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Data;

namespace Elsavel.Data
{
    public class Sponsor
    {
        /// <summary>
        /// The static getter returns one fixed number for all sponsors.
        /// </summary>
        public static int Category { get { return 310; } }
        public int ID { get; set; }
        public int Website { get; set; }
        public string Filename { get; set; }
        public string Keywords { get; set; }
        public string LinkLine { get; set; }
        public string CmsDescription { get; set; }
        public string MetaDescription { get; set; }
        public string SponsorName { get; set; }
        public string Description { get; set; }
        public string ImageUrl_Large { get; set; }
        public string ImageUrl_Small { get; set; }
        public string PhotoCaption { get; set; }
        public string FriendlyUrl { get; set; }
        public string LinkUrl { get; set; }
        public string LinkTarget { get; set; }
        public string FacebookUrl { get; set; }
        public string TwitterUrl { get; set; }
        public string Sponsor_Type { get; set; }
        public int IS_Active { get; set; }
        public DateTime StartPublishDate { get; set; }
        public DateTime EndPublishDate { get; set; }
        public DateTime CreateDate { get; set; }
        public DateTime ModifyDate { get; set; }
    }

    public static class DataTableExtensionsSponsor
    {
        /// <summary>
        /// An empty table gives an empty list; rows keep their table order.
        /// </summary>
        public static List<Sponsor> ToSponsors(this DataTable table)
        {
            List<Sponsor> list = new List<Sponsor>();
            foreach (DataRow row in table.Rows)
            {
                list.Add(row.ToSponsor());
            }
            return list;
        }

        /// <summary>
        /// Returns null when there are no rows and ignores every row after the first.
        /// </summary>
        public static Sponsor ToSponsor(this DataTable table)
        {
            if (table.Rows.Count == 0)
                return null;

            return table.Rows[0].ToSponsor();
        }

        /// <summary>
        /// All 23 columns named here must be in the result or the indexer throws. SponsorName comes
        /// from Title and MetaDescription from Byline. StringData2 through StringData7 hold, in
        /// order, the description, link URL, link target, Facebook URL, Twitter URL and sponsor
        /// type.
        /// </summary>
        public static Sponsor ToSponsor(this DataRow row)
        {
            var item = new Sponsor();
            item.ID = row["id"].ToInt();
            item.Website = row["intData2"].ToInt();
            item.Filename = row["Filename"].ToString();
            item.Keywords = row["Keywords"].ToString();
            item.LinkLine = row["LinkLine"].ToString();
            item.CmsDescription = row["StringData1"].ToString();
            item.MetaDescription = row["Byline"].ToString();
            item.SponsorName = row["Title"].ToString();
            item.Description = row["StringData2"].ToString();
            // PhotoUrl is the large image and PhotoUrl1 the small one; both share the single
            // PhotoCaption column.
            item.ImageUrl_Large = row["PhotoUrl"].ToString();
            item.ImageUrl_Small = row["PhotoUrl1"].ToString();
            item.PhotoCaption = row["PhotoCaption"].ToString();
            item.FriendlyUrl = row["URL"].ToString();
            item.LinkUrl = row["StringData3"].ToString();
            item.LinkTarget = row["StringData4"].ToString();
            item.FacebookUrl = row["StringData5"].ToString();
            item.TwitterUrl = row["StringData6"].ToString();
            item.Sponsor_Type = row["StringData7"].ToString();
            item.IS_Active = row["Archived"].ToInt();
            item.StartPublishDate = row["StartPublishDate"].ToDate();
            item.EndPublishDate = row["EndPublishDate"].ToDate();
            item.CreateDate = row["CreateDate"].ToDate();
            item.ModifyDate = row["ModifyDate"].ToDate();
            return item;
        }
    }
}
