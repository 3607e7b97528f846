/*
 * Holds a promo and a story ID. On a first load it marks the response publicly cacheable for 4800
 * seconds and, if no story ID was assigned, takes the host page's storyID. Exceptions are logged
 * and rethrown.
 */
using Elsavel;
using Elsavel.Data;
using System;


namespace SyroVia.Controls
{
    public class WarMode: BaseUserControl
    {

        public int StoryID_To_Use
        {
            get { return _StoryID_To_Use; }
            set { _StoryID_To_Use = value; }
        }

        private int _StoryID_To_Use = 0;

        public Elsavel.Data.Promo WarModePromo
        {
            get;
            set;
        }

        
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);
                if (!IsPostBack)
                {
                    var page = BasePage;
                    Response.Cache.SetExpires(DateTime.Now.AddSeconds(4800));
                    Response.Cache.SetCacheability(System.Web.HttpCacheability.Public);
                    Response.Cache.SetValidUntilExpires(true);

                    // Zero means unset, so an ID assigned before load takes precedence over the
                    // page's.
                    if (StoryID_To_Use == 0)
                        StoryID_To_Use = page.storyID;

                }
            }
            catch (Exception ex)
            {
                log.Exception(ex, ex.Message);
                throw ex;
            }
        }

    }
}
