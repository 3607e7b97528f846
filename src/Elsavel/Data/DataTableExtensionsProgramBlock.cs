/*
 * Builds ProgramBlock objects from query rows. The list overload and the single-item table
 * overload both hand rows to the DataRow overload, which reads a fixed set of columns by name.
 * Unlike a mapper that checks for each column first, this one needs every column it names to be
 * present, so the query feeding it must select all of them.
 */
using System.Collections.Generic;
using System.Web;
using System.Data;

namespace Elsavel.Data
{
    public static class DataTableExtensionsProgramBlock
    {
        public static List<ProgramBlock> ToProgramBlocks(this DataTable table)
        {
            var list = new List<ProgramBlock>();
            foreach (DataRow row in table.Rows)
            {
                list.Add(row.ToProgramBlock());
            }
            return list;
        }

        /// <summary>
        /// Returns null when the table is empty and otherwise maps only the first row.
        /// </summary>
        public static ProgramBlock ToProgramBlock(this DataTable table)
        {
            if (table.Rows.Count == 0)
                return null;

            return table.Rows[0].ToProgramBlock();
        }

        /// <summary>
        /// Indexing a column name the table lacks throws ArgumentException, so one absent column
        /// fails this row and, through ToProgramBlocks, the whole list.
        /// </summary>
        public static ProgramBlock ToProgramBlock(this DataRow row)
        {
            var item = new ProgramBlock();
            item.ID = row["id"].ToInt();
            item.website = row["intData2"].ToInt();
            item.Filename = row["Filename"].ToString();
            item.Keywords = row["Keywords"].ToString();
            item.LinkLine = row["LinkLine"].ToString();
            item.CmsDescription = row["StringData1"].ToString();
            item.Headline = row["Headline"].ToString();
            item.Title = row["Title"].ToString();
            item.SubTitle = row["SubTitle"].ToString();
            item.Teaser = row["StringData3"].ToString();
            // PhotoUrl feeds the detail hero image and PhotoUrl1 the listing hero image, each
            // paired with its own caption column.
            item.DetailHeroImageUrl = row["PhotoUrl"].ToString();
            item.DetailHeroImageURLCaption = row["PhotoCaption"].ToString();
            item.ListingHeroImageUrl = row["PhotoUrl1"].ToString();
            item.ListingHeroImageUrlCaption = row["PhotoCaption1"].ToString();
            item.FriendlyUrl = row["URL"].ToString();
            item.Story = row["Story"].ToString();
            // The times come from Date1 and Date2, while the matching days of the week are kept
            // separately as text in StringData4 and StringData5.
            item.StartDayOfWeek = row["StringData4"].ToString();
            item.StartTime = row["Date1"].ToDate();
            item.EndDayOfWeek = row["StringData5"].ToString();
            item.EndTime = row["Date2"].ToDate();
            item.IS_Active = row["Archived"].ToInt();
            item.StartPublishDate = row["StartPublishDate"].ToDate();
            item.EndPublishDate = row["EndPublishDate"].ToDate();
            item.CreateDate = row["CreateDate"].ToDate();
            item.ModifyDate = row["ModifyDate"].ToDate();
            return item;
        }
    }
}
