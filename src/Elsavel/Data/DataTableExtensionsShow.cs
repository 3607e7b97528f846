/*
 * Converts query results into Show objects. ToShows maps each row in order. The table overload of
 * ToShow returns the first row's Show, or null for an empty table. The DataRow overload maps a
 * column only when the table has it and leaves absent ones at their defaults. Show fields sit in
 * generic columns: text in stringdata and photourl slots, numbers in intdata slots, and dates in
 * their own named columns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Data;

namespace Elsavel.Data
{
    public static class DataTableExtensionsShow
    {
        /// <summary>
        /// An empty table returns an empty list; a null table fails on the Rows access.
        /// </summary>
        public static List<Show> ToShows(this DataTable table)
        {
            List<Show> list = new List<Show>();
            foreach (DataRow row in table.Rows)
            {
                list.Add(row.ToShow());
            }
            return list;
        }

        /// <summary>
        /// Any rows after the first are ignored, so which Show comes back depends on the order of
        /// the query's rows.
        /// </summary>
        public static Show ToShow(this DataTable table)
        {
            if (table.Rows.Count == 0)
                return null;

            return table.Rows[0].ToShow();
        }

        public static Show ToShow(this DataRow row)
        {
            var item = new Show();

            // Each guard lets partial selects work: a query naming only id and title yields a Show
            // with ID and Title set and every other property left at its default.
            if (row.Table.Columns.Contains("id"))
                item.ID = row["id"].ToInt();

            if (row.Table.Columns.Contains("intdata2"))
                item.website = row["intdata2"].ToInt();

            if (row.Table.Columns.Contains("filename"))
                item.Filename = row["filename"].ToString();

            if (row.Table.Columns.Contains("keywords"))
                item.Keywords = row["keywords"].ToString();

            if (row.Table.Columns.Contains("linkline"))
                item.LinkLine = row["linkline"].ToString();

            if (row.Table.Columns.Contains("stringdata1"))
                item.CmsDescription = row["stringdata1"].ToString();

            // MetaDescription is read from byline, and Teaser and Description from stringdata2 and
            // stringdata3.
            if (row.Table.Columns.Contains("byline"))
                item.MetaDescription = row["byline"].ToString();

            if (row.Table.Columns.Contains("title"))
                item.Title = row["title"].ToString();

            if (row.Table.Columns.Contains("stringdata2"))
                item.Teaser = row["stringdata2"].ToString();

            if (row.Table.Columns.Contains("stringdata3"))
                item.Description = row["stringdata3"].ToString();

            // photourl1 holds the detail hero image and photourl the listing hero image, the
            // reverse of the ProgramBlock mapper's use of PhotoUrl and PhotoUrl1, so check which
            // slot a query fills before changing either.
            if (row.Table.Columns.Contains("photourl1"))
                item.DetailHeroImageUrl = row["photourl1"].ToString();

            if (row.Table.Columns.Contains("photourl"))
            {
                item.ListingHeroImageUrl = row["photourl"].ToString();
            }

            if (row.Table.Columns.Contains("photourl2"))
            {
                item.ListingImageUrl = row["photourl2"].ToString();
            }

            if (row.Table.Columns.Contains("photourl3"))
            {
                item.ListingImageHoverUrl = row["photourl3"].ToString();
            }

            // The dvd thumbnail reads stringdata4, a text slot rather than one of the photourl
            // columns.
            if (row.Table.Columns.Contains("stringdata4"))
            {
                item.dvd_thumbnail_image_url = row["stringdata4"].ToString();
            }

            if (row.Table.Columns.Contains("url"))
                item.FriendlyUrl = row["url"].ToString();

            if (row.Table.Columns.Contains("stringdata9"))
                item.LinkUrl = row["stringdata9"].ToString();

            if (row.Table.Columns.Contains("stringdata7"))
                item.FacebookUrl = row["stringdata7"].ToString();

            if (row.Table.Columns.Contains("stringdata8"))
                item.TwitterUrl = row["stringdata8"].ToString();

            if (row.Table.Columns.Contains("stringdata10"))
                item.Year = row["stringdata10"].ToString();

            if (row.Table.Columns.Contains("stringdata12"))
                item.Show_Event = row["stringdata12"].ToString();

            if (row.Table.Columns.Contains("stringdata13"))
                item.Javascript = row["stringdata13"].ToString();

            if (row.Table.Columns.Contains("stringdata14"))
                item.ScheduleTitle = row["stringdata14"].ToString();

            // Sort_by_Title is read from the author column, not from title.
            if (row.Table.Columns.Contains("author"))
                item.Sort_by_Title = row["author"].ToString();

            if (row.Table.Columns.Contains("story"))
                item.Story = row["story"].ToString();

            // Three integer slots carry different fields: intdata3 goes to Is_Online_Exclusive,
            // intdata1 to PremiumSeriesId, and intdata2, above, to website.
            if (row.Table.Columns.Contains("intdata3"))
                item.Is_Online_Exclusive = row["intdata3"].ToInt();

            // The archived value is copied unchanged into IS_Active.
            if (row.Table.Columns.Contains("archived"))
                item.IS_Active = row["archived"].ToInt();

            if (row.Table.Columns.Contains("intdata1"))
                item.PremiumSeriesId = row["intdata1"].ToInt();

            if (row.Table.Columns.Contains("startpublishdate"))
                item.StartPublishDate = row["startpublishdate"].ToDate();

            if (row.Table.Columns.Contains("endpublishdate"))
                item.EndPublishDate = row["endpublishdate"].ToDate();

            if (row.Table.Columns.Contains("createdate"))
                item.CreateDate = row["createdate"].ToDate();

            if (row.Table.Columns.Contains("modifydate"))
                item.ModifyDate = row["modifydate"].ToDate();

            return item;
        }
    }
}
