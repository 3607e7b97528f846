/*
 * Serves program block requests, assembling each block from its stored row plus related ad tags,
 * menus, sponsors and videos, and builds a day's schedule for a website. GetByWebsiteIdDayOfWeek
 * looks up the day's programming info and takes the website's blocks from GetProgramBlocks. It
 * keeps the blocks starting on that day and reloads each through Get. Every public method catches
 * all exceptions, logs them and returns a placeholder block, alone or in a one-element list. That
 * placeholder has LinkLine "FAILED" and the exception message in CmsDescription, which is how
 * callers and the schedule loop detect failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Http;
using System.Web.Mvc;
using Elsavel;
using Elsavel.Data;

namespace SyroVia.Web
{
    public class ProgramBlockController : BaseController
    {
        private ILog log = LogFactory.Create();
        public ProgramBlock Get(int id)
        {
            try
            {
                var prog = new ProgramBlock();
                var s = new ProgramBlockControllerService();
                prog = s.GetProgramBlockById(id);

                // A null block is turned into an exception so it follows the FAILED placeholder
                // path.
                if (prog == null)
                {
                    throw new Exception("A program block was not returned.");
                }
                // Ad tags and menus are looked up by the id passed in; each is assigned only when
                // the service returns non-null, otherwise the block keeps its loaded value.
                var adTagService = new AdTagDisplayService();
                var adTags = adTagService.GetAdTagsRelatedToContent(id);

                if (adTags != null)
                {
                    prog.ad_tag_list = adTags;
                }

                var menuService = new MenuService();
                var MainMenu = menuService.GetMenuItemsRelatedToContent(id, 17);
                if (MainMenu != null)
                {
                    prog.main_menu_item = MainMenu;
                }
                // A fresh MenuService is used for the sub menu; only the first menu of the
                // returned list is kept, and an empty list leaves sub_menu untouched.
                menuService = new MenuService();
                var headMenu = menuService.GetMenuAndChildrenRelatedToContent(id, 8);
                var SubMenu = headMenu.FirstOrDefault();
                if (SubMenu != null)
                {
                    prog.sub_menu = SubMenu;
                    prog.sub_menu.child_menu_items = SubMenu.child_menu_items;
                }
                // Sponsors and videos come straight from related content in slots 1 and 4; the
                // videos pass through ToVideosPremiumFilter.
                prog.sponsor_list = db.GetRelated(Elsavel.Data.Sponsor.Category, id, 1).ToSponsors();
                prog.videoList = db.GetRelated(Elsavel.Data.Video.Category, id, 4).ToVideosPremiumFilter();
                return prog;
            }
            catch (Exception ex)
            {
                log.Exception(ex, "ProgramBlock Error");
                var prog = new ProgramBlock();
                prog.LinkLine = "FAILED";
                prog.CmsDescription = "Exception: " + ex.Message;

                return prog;
            }
        }

        public List<ProgramBlock> GetProgramBlocks(int category, int websiteID)
        {
            try
            {
                    var progBlocks = new List<ProgramBlock>();
                    var s = new ProgramBlockControllerService();
                    progBlocks = s.GetProgramBlocks(websiteID, category);
                    // An empty list is reported as a failure, so this method never returns an
                    // empty list: callers get either blocks or the one FAILED placeholder.
                    if (progBlocks == null || progBlocks.Count == 0)
                    {
                        throw new Exception("No related program blocks were returned.");
                    }

                    return progBlocks;
            }
            catch (Exception ex)
            {
                log.Exception(ex, "Related ProgramBlock Error");

                var prog = new ProgramBlock();
                var l = new List<ProgramBlock>();
                prog.LinkLine = "FAILED";
                prog.CmsDescription = "Exception: " + ex.Message;
                l.Add(prog);
                return l;
            }
        }
        public List<ProgramBlock> GetByWebsiteIdDayOfWeek(int websiteID, string dow)
        {
            try
            {
                //Get today's show's Programming Info Data
                string day = dow + "s";
                // The day name gets an "s" suffix before matching, so "Monday" is looked up as
                // "Mondays" in stringdata9; quotes in it are doubled, and websiteID is an int, so
                // its text is only digits.
                ProgrammingInfo progInfoData = db.Query("select * from stories where category=" + ProgrammingInfo.Category + " and intdata2=" + websiteID + " and stringdata9='" + day.Replace("'", "''") + "'").GetTable().ToProgrammingInfo();

                //Get Start and End Time
                DateTime startTime = progInfoData.StartTime.AddHours(1);
                DateTime endTime = progInfoData.EndTime.AddHours(1);

                var programBlocks = new List<ProgramBlock>();
                // The filter below compares StartDayOfWeek with the same suffixed day ignoring
                // case, so a block stored as "MONDAYS" matches a dow of "monday".
                var todaysBlocks = new List<ProgramBlock>();

                //Get list of all programming blocks with this website ID
                todaysBlocks = GetProgramBlocks(ProgramBlock.Category, websiteID);

                //Filter List of Today's Program Blocks
                todaysBlocks = todaysBlocks.FindAll(pb => pb.StartDayOfWeek.ToLowerInvariant() == day.ToLowerInvariant());

                //Loop thru List of Today's Program Blocks and add their children data into ProgramBlock.cs
                foreach (var pb in todaysBlocks)
                {
                    // Each matching block is reloaded through Get to attach its related data;
                    // blocks whose load failed come back with LinkLine "FAILED" and are dropped,
                    // so one bad block does not fail the whole day.
                    var addTo = Get(pb.ID);
                    if (addTo.LinkLine != "FAILED")
                        programBlocks.Add(addTo);
                }
                
                return programBlocks;
            }
            catch (Exception ex)
            {
                log.Exception(ex, "Get ProgramBlock By Website and Day Of Week Error");

                var prog = new ProgramBlock();
                var l = new List<ProgramBlock>();
                prog.LinkLine = "FAILED";
                prog.CmsDescription = "Exception: " + ex.Message;
                l.Add(prog);
                return l;
            }
        }

        public List<ProgramBlock> GetRelated(int category, int id, int start = 0, int take = 0)
        {
            try
            {
                var progBlocks = new List<ProgramBlock>();
                var s = new ProgramBlockControllerService();
                progBlocks = s.GetRelatedContent(id);

                // As in GetProgramBlocks, an empty related list becomes the one-element FAILED
                // list.
                if (progBlocks == null || progBlocks.Count == 0)
                {
                    throw new Exception("No related program blocks were returned.");
                }

                return progBlocks;
            }
            catch (Exception ex)
            {
                log.Exception(ex, "Related ProgramBlock Error");
                var prog = new ProgramBlock();
                var l = new List<ProgramBlock>();
                prog.LinkLine = "FAILED";
                prog.CmsDescription = "Exception: " + ex.Message;
                l.Add(prog);
                return l;
            }
        }
    }
}
