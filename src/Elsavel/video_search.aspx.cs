/*
 * Page built on compass_base_page whose OnLoad only defers to the base class; its one query
 * returns distinct id and linkline pairs from stories in category 138 whose intdata2 equals the
 * given website id, bound as the @WebsiteId parameter.
 */
using Elsavel.Admin.Authentication;
using Elsavel.Data;
using SyroVia.Controls;
using System;
using System.Data;

namespace Elsavel
{
    public partial class video_search : compass_base_page
    {
        public int WebsiteId { get; set; }
        public int ArticleContentId { get; set; }
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }
        #region public DataTable GetArticleContentTypesByWebsite(int WebsiteID)
        public DataTable GetArticleContentTypesByWebsite(int WebsiteID)
        {
            Data.Database db = new Data.Database(System.Configuration.ConfigurationManager.AppSettings["CompassConnectionStringASPNET"]);

            string sql = @"select distinct 
                id, linkline
                from stories 
                where category=138
and intdata2=@WebsiteId";
            return db.Query(sql).Parameter("@WebsiteId", WebsiteID).GetTable();
        }
        #endregion 
    }
}
