using System.Collections.Generic;
using System.Data;

namespace Elsavel.Data
{
    /// <summary>
    /// Event Conversions: 
    /// DataTable to Event List<Event>
    /// DataTable to Event
    /// DataRow to Event
    /// </summary>
    public static class DataTableExtensionsEvent
    {
        /// <summary>
        /// Returns one Event per row, in row order. Zero rows give an empty list.
        /// </summary>
        public static List<Event> ToEvents(this DataTable table)
        {
            List<Event> list = new List<Event>();
            foreach (DataRow row in table.Rows)
                list.Add(row.ToEvent());
            return list;
        }

        /// <summary>
        /// Returns null for an empty table; otherwise only row 0 is mapped.
        /// </summary>
        public static Event ToEvent(this DataTable table)
        {
            if(table.Rows.Count==0)
                return null;
            else
                return table.Rows[0].ToEvent();
        }

        public static Event ToEvent(this DataRow row)
        {
            Event obj = new Event();

            // Event exposes ID in upper case, unlike the id property of most sibling types, but it
            // reads the same id column.
            obj.ID = row["id"].ToInt();            
            obj.website = row["intData2"].ToInt();
            obj.cms_name = row["LinkLine"].ToString();
            obj.cms_description = row["StringData1"].ToString();
            obj.keywords = row["Keywords"].ToString();
            obj.display_name_headline = row["Headline"].ToString();
            obj.template_filename = row["StringData9"].ToString();
            obj.sub_title = row["SubTitle"].ToString();
            obj.meta_title = row["Title"].ToString();
            obj.meta_description = row["StringData2"].ToString();
            obj.friendly_url = row["Filename"].ToString();
            obj.link_headline = row["LargeSubhead"].ToString();
            obj.teaser = row["Largesubhead1"].ToString();
            // The generic columns take different meanings per type: SmallSubhead becomes
            // listing_type here, and StringData10 becomes listing_order.
            obj.listing_type = row["SmallSubhead"].ToString();
            obj.listing_order = row["StringData10"].ToString();
            obj.event_start_date = row["Date1"].ToDate();
            obj.event_end_date = row["Date2"].ToDate();
            obj.javascript = row["StringData11"].ToString();
            // The three images come from PhotoUrl, PhotoUrl1 and PhotoUrl2, in that order: large
            // thumbnail, small thumbnail, then logo.
            obj.large_thumbnail_image_url = row["PhotoUrl"].ToString();
            obj.small_thumbnail_image_url = row["PhotoUrl1"].ToString();
            obj.photo_caption = row["PhotoCaption"].ToString();
            obj.event_logo = row["PhotoUrl2"].ToString();
            obj.schedule_title = row["SmallSubhead1"].ToString();
            obj.story = row["Story"].ToString();
            obj.is_active = row["Archived"].ToInt();
            obj.startpublishdate = row["StartPublishDate"].ToDate();
            obj.endpublishdate = row["EndPublishDate"].ToDate();
            obj.createdate = row["CreateDate"].ToDate();
            obj.modifydate = row["ModifyDate"].ToDate();

            return obj;
        }
    }
}
