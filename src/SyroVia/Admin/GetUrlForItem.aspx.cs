/*
 * Page that returns, as a JSON array, the editorial URL for one story id. GetCompassItem runs a
 * query that joins the story to the Stories row named by its intData2. The query builds a slug and
 * the full URL in SQL, and the rows are mapped to CompassItem objects through ToCompassItems.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Elsavel;
using Elsavel.Data;
using System.Web.Script.Serialization;


namespace SyroVia.Admin
{
    public partial class GetUrlForItem : Page
    {
        public string category;
        public int id;

        protected void Page_Load(object sender, EventArgs e)
        {
            
            category = Request.QueryString["category"].ToStringOr("");
            id = Request.QueryString["id"].ToInt();
            // Without a positive id nothing is written, and the response body stays empty.
            if (id > 0)
            {
                List<CompassItem> items = GetCompassItem(id);


                JavaScriptSerializer ser = new JavaScriptSerializer();
                Response.Write(ser.Serialize(items));
            }
        }

        public List<CompassItem> GetCompassItem(int id)
        {
            var db = new Database(global::System.Configuration.ConfigurationManager.AppSettings["CompassConnectionStringASPNET"]);
            var sp = new Sproc("get_photogallery_photopacks_users");
            var sql = @"
                 select compass_id
                    , linkline, [friendly_url], website_url, website_id
	                ,'https://'+website_url+'/editorial/'+[friendly_url]+'/'+cast(compass_id as varchar) compass_item_url
	            from
	            (
	                select a.id compass_id, a.linkline, 
                        [friendly_url] = CASE
                                            WHEN a.[filename]='' 
                                              THEN replace(replace(replace(replace(replace(replace(replace(replace(rtrim(lower(a.largesubhead)),' ','-'),'...',''),'''',''),':',''),'?',''),'!',''),'#',''),'.','')
                                            ELSE a.[filename]
	                                        END
                    , w.url website_url
                    , w.id website_id
	
                 from stories a        
                 inner join stories w on a.intData2=w.id and w.category=100 where a.id= @id )x
            ";


            return db.Query(sql)
                                    .Parameter("@id", id)
                                    .GetTable()
                                    .ToCompassItems();
        }
    }

}
