/*
 * Holds one block of a program schedule as plain settable properties: CMS text, hero images for
 * the detail and listing views, the weekly start and end, menus, ad tags, sponsors and videos. It
 * has no methods.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Collections.Generic;

namespace Elsavel.Data
{
    public class ProgramBlock
    {
        /// <summary>
        /// Fixed number 316 returned from a static getter.
        /// </summary>
        public static int Category { get { return 316; } }

        public int ID { get; set; }
        public int website { get; set; }
        public string Filename { get; set; }
        public string Keywords { get; set; }
        public string LinkLine { get; set; }
        public string CmsDescription { get; set; }
        public string Headline { get; set; }
        public string Title { get; set; }
        public string SubTitle { get; set; }
        public string Teaser { get; set; }
        public string DetailHeroImageUrl { get; set; }
        public string DetailHeroImageURLCaption { get; set; }
        public string ListingHeroImageUrl { get; set; }
        public string ListingHeroImageUrlCaption { get; set; }
        public string FriendlyUrl { get; set; }
        public string Story { get; set; }
        /// <summary>
        /// Each end of the block is a weekday string plus a DateTime time, read as a pair; no code
        /// here ties the two fields together.
        /// </summary>
        public string StartDayOfWeek { get; set; }
        public DateTime StartTime { get; set; }
        public string EndDayOfWeek { get; set; }
        public DateTime EndTime { get; set; }
        public MenuItems main_menu_item { get; set; }
        public Menu sub_menu { get; set; }
        public List<AdTagsDisplay> ad_tag_list { get; set; }
        public List<Sponsor> sponsor_list { get; set; }
        public List<Video> videoList { get; set; }
        public List<AdTagsVideo> videoad_tag_list { get; set; }
        /// <summary>
        /// Names here are PascalCase, unlike the sibling classes, and IS_Active is still an int
        /// flag rather than a bool.
        /// </summary>
        public int IS_Active { get; set; }
        public DateTime StartPublishDate { get; set; }
        public DateTime EndPublishDate { get; set; }
        public DateTime CreateDate { get; set; }
        public DateTime ModifyDate { get; set; }
    }
}
