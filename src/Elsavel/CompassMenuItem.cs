/*
 * Reads and edits menu items stored as rows of the stories table. Each item is tied to its menu
 * row through a relatedcontent link row. CompassMenuItemRepository holds all the SQL: its reads
 * join the menu row, the link row and the item row, and rename the columns to CompassMenuItem's
 * property names. Update writes those properties back to the same columns.
 * CompassMenuItemController takes a PUT body and hands it to Update, and CompassMenuItems passes
 * GetByWebsite through. Every repository builds its Database from the
 * CompassConnectionStringASPNET app setting when it is created.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net.Http;
using System.Web;
using System.Web.Http;
using System.Web.UI.WebControls;
using Elsavel.Data;
using System.Configuration;


namespace Elsavel
{
    /// <summary>
    /// Property names match the aliases in the repository's SELECTs: headline comes back as
    /// alttext, byline as cssclass, columnistphoto as targetwindow and menu.intdata2 as WebsiteId.
    /// Update writes these same properties into the same columns, so renaming one means changing
    /// every query alias and the UPDATE as well.
    /// </summary>
    public class CompassMenuItem
    {
        public int WebsiteId { get; set; }
        public int MenuId { get; set; }
        /// <summary>
        /// Id of the item's own stories row, taken from rmi.relatedid. Update uses it to pick the
        /// row whose text fields change.
        /// </summary>
        public int CompassMenuItemId { get; set; }
        /// <summary>
        /// Id of the relatedcontent row that links this item to its menu, not the id of the item
        /// itself. Update uses it to set sequence, so it must come from the same read as
        /// CompassMenuItemId.
        /// </summary>
        public int relatedcontent_id { get; set; }

        public string MenuCMSName { get; set; }
        public string alttext { get; set; }
        public string title { get; set; }
        public string url { get; set; }
        public string cssclass { get; set; }
        public string targetwindow { get; set; }
       

        /// <summary>
        /// Stored on the link row, so the same item can have a different sequence in each menu that
        /// links it.
        /// </summary>
        public int sequence { get; set; }


    }
    public class CompassMenuItemUpdateMessage : CompassMenuItem
    {
        public string OldKey { get; set; }
    }
    public class CompassMenuItemController : ApiController
    {
        #region Public Method 

        /// <summary>
        /// Runs both UPDATE statements for the message and, when Update returns, answers with an
        /// empty string. An exception from the repository propagates to Web API instead.
        /// </summary>
        public string Put([FromBody] CompassMenuItemUpdateMessage setting)
        {
            var responseMessage = "";
            repository.Update(setting);
            return responseMessage;
        }

        #endregion

        #region Private Field 

        /// <summary>
        /// Web API builds a controller for each request, so each request gets its own repository
        /// and Database.
        /// </summary>
        private CompassMenuItemRepository repository = new CompassMenuItemRepository();

        #endregion
    }
    public class CompassMenuItemRepository
    {
        private Database db;

        private string CompassConnectionStringASPNET = ConfigurationManager.AppSettings["CompassConnectionStringASPNET"];

        public CompassMenuItemRepository()
        {
            db = new Database(ConfigurationManager.AppSettings["CompassConnectionStringASPNET"]);
        }

        /// <summary>
        /// Lists category 100 rows of stories as id and linkline pairs, sorted by linkline. The
        /// distinct drops duplicate pairs.
        /// </summary>
        public DataTable GetWebsites()
        {
            var query = @"select distinct 
                id, linkline
                from stories 
                where category=100 order by linkline";
            return this.db.Query(query).GetTable();
        }
        /// <summary>
        /// The inner joins mean that a menu with no linked items, or an id that is not a category
        /// 102 row, yields no rows. Example: menu 7 links item 31 at sequence 2 and item 30 at
        /// sequence 1, so item 30 comes first.
        /// </summary>
        public  List<CompassMenuItem> GetMenuItemsByMenuID(int MenuId)
        {
            var query = @"select menu.intdata2 WebsiteId
            , menu.id MenuId
            , menu.linkline MenuCMSName
            , rmi.relatedid CompassMenuItemId
            , rmi.[sequence]
,rmi.id relatedcontent_id
            ,CompassMenuItem.linkline
            , CompassMenuItem.headline as alttext,
            CompassMenuItem.title
            , CompassMenuItem.url
            , CompassMenuItem.byline as cssclass
            , CompassMenuItem.columnistphoto as targetwindow
from stories menu
inner join relatedcontent rmi on menu.id=rmi.contentid and rmi.[ContentType] =104
inner join stories CompassMenuItem on CompassMenuItem.id=rmi.relatedid
where menu.category=102 and menu.id = @MenuId
order by menu.id, rmi.sequence";
            return this.db.Query(query)
                .Parameter("@MenuId", MenuId)
                .GetTable().ToCompassMenuItems();
        }
        /// <summary>
        /// Sends both statements in one batch. The first updates the item's stories row by
        /// CompassMenuItemId and stamps ModifyDate, and the second sets sequence on the link row by
        /// relatedcontent_id. The int returned is whatever Execute reports for that batch.
        /// </summary>
        public int Update(CompassMenuItem item)
        {
            var query = @"UPDATE stories Set [headline] = @alttext, [title] = @title, [url] = @url, [byline] = @cssclass,
                columnistphoto = @targetwindow, [ModifyDate] = GetDate()
            Where [id] = @CompassMenuItemId;
            UPDATE RelatedContent Set [sequence] = @sequence Where [id] = @relatedcontent_id";
            return this.db.Query(query)
                .Parameter("@CompassMenuItemId", item.CompassMenuItemId)
                .Parameter("@alttext", item.alttext)
                .Parameter("@title", item.title)
                .Parameter("@url", item.url)
                .Parameter("@cssclass", item.cssclass)
                .Parameter("@targetwindow", item.targetwindow)
                .Parameter("@sequence", item.sequence)
                .Parameter("@relatedcontent_id", item.relatedcontent_id)
                .Execute();
        }
        /// <summary>
        /// Matches on the item id, so an item linked from several menus gives one row per menu,
        /// ordered by menu id. Which of those rows becomes the result is left to ToCompassMenuItem.
        /// </summary>
        public CompassMenuItem Get(int CompassMenuItemID)
        {
            var query = @"select menu.intdata2 WebsiteId
            ,  menu.id MenuId
            , menu.linkline MenuCMSName
            , rmi.relatedid CompassMenuItemId
            , rmi.[sequence]
,rmi.id relatedcontent_id
            ,CompassMenuItem.linkline
            , CompassMenuItem.headline as alttext,
            CompassMenuItem.title
            , CompassMenuItem.url
            , CompassMenuItem.byline as cssclass
            , CompassMenuItem.columnistphoto as targetwindow
from stories menu
inner join relatedcontent rmi on menu.id=rmi.contentid and rmi.[ContentType] =104
inner join stories CompassMenuItem on CompassMenuItem.id=rmi.relatedid
where menu.category=102 and CompassMenuItem.id = @CompassMenuItemID
order by menu.id, rmi.sequence ";
            return this.db.Query(query)
                .Parameter("@CompassMenuItemID", CompassMenuItemID)
                .GetTable().ToCompassMenuItem();
        }
        /// <summary>
        /// Returns the raw rows for every item of every category 102 menu whose intdata2 equals the
        /// website id. Rows are grouped by menu id, then ordered by sequence: menus 7 and 9 with
        /// two items each give (7,1), (7,2), (9,1), (9,2).
        /// </summary>
        public DataTable GetByWebsite(int WebsiteID)
        {
            var query = @"select menu.intdata2 WebsiteId
            , menu.id MenuId
            , menu.linkline MenuCMSName
            , rmi.relatedid CompassMenuItemId
            , rmi.[sequence]
,rmi.id relatedcontent_id
            ,CompassMenuItem.linkline
            , CompassMenuItem.headline as alttext,
            CompassMenuItem.title
            , CompassMenuItem.url
            , CompassMenuItem.byline as cssclass
            , CompassMenuItem.columnistphoto as targetwindow
from stories menu
inner join relatedcontent rmi on menu.id=rmi.contentid and rmi.[ContentType] =104
inner join stories CompassMenuItem on CompassMenuItem.id=rmi.relatedid
where menu.category=102 and menu.intdata2=@WebsiteId
order by menu.id, rmi.sequence ";
            return this.db.Query(query)
                .Parameter("@WebsiteId", WebsiteID)
                .GetTable();
        }

        /// <summary>
        /// The distinct covers only the menu id and name, so each menu appears once however many
        /// items it has. Menus with no linked items drop out because of the inner joins.
        /// </summary>
        public DataTable GetMenuByWebsite(int WebsiteID)
        {
            var query = @"select distinct menu.intdata2 WebsiteId
            , menu.id MenuId
            , menu.linkline MenuCMSName
            
from stories menu
inner join relatedcontent rmi on menu.id=rmi.contentid and rmi.[ContentType] =104
inner join stories CompassMenuItem on CompassMenuItem.id=rmi.relatedid
where menu.category=102 and menu.intdata2=@WebsiteId
order by menu.intdata2 
            , menu.id 
            , menu.linkline  ";
            return this.db.Query(query)
                .Parameter("@WebsiteId", WebsiteID)
                .GetTable();
        }

    }
    public class CompassMenuItems
    {
        #region Public Method 

        public CompassMenuItems()
        {
            this.cache = new AspNetCache();
            this.repository = new CompassMenuItemRepository();
        }

        #endregion

        #region Private Field 

        private ICache cache;
        private CompassMenuItemRepository repository;

        #endregion

        #region Public Method 

        /// <summary>
        /// Goes to the database on every call and returns the rows exactly as the repository gives
        /// them.
        /// </summary>
        public DataTable GetByWebsite(int websiteid)
        {
            return repository.GetByWebsite(websiteid);
        }

        #endregion

    }
}
