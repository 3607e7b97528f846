/*
 * Binds the repeater to the items of the menu a host assigns to SocialMenu, on a first load only.
 * On that load it also marks the response as publicly cacheable for 4800 seconds, and it takes the
 * page's own story id if none was set.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Elsavel;
using Elsavel.Data;

namespace SyroVia.Controls
{
    public partial class SocialMenuControl : BaseUserControl
    {
        #region Variables

        /// <summary>
        /// A value of 0 means no story id was set; OnLoad then copies the page's story id in.
        /// </summary>
        private int _StoryID_To_Use = 0;
        private string _MainActive = "";

        /// <summary>
        /// Set by the host before the load phase; while it is null, nothing is bound.
        /// </summary>
        public Elsavel.Data.Menu SocialMenu { set; get; }

        public int StoryID_To_Use
        {
            get
            {
                return _StoryID_To_Use;
            }
            set
            {
                _StoryID_To_Use = value;
            }
        }
        /// <summary>
        /// Stored and returned as given; nothing in this control reads it.
        /// </summary>
        public string MainActive
        {
            get
            {
                return _MainActive;
            }
            set
            {
                _MainActive = value;
            }
        }

        #endregion

        /// <summary>
        /// On a postback only base.OnLoad runs here; the cache settings and the menu binding do
        /// not.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);
                if (!IsPostBack)
                {
                    var basePage = this.BasePage;

                    Response.Cache.SetExpires(DateTime.Now.AddSeconds(4800));
                    Response.Cache.SetCacheability(HttpCacheability.Public);
                    Response.Cache.SetValidUntilExpires(true);
                    if (StoryID_To_Use == 0)
                        StoryID_To_Use = basePage.storyID;

                    if (SocialMenu != null)
                    {
                        // A null or empty ArrayOfMenuItems (a menu with id 0 has none) leaves the
                        // repeater unbound.
                        if (SocialMenu.ArrayOfMenuItems != null && SocialMenu.ArrayOfMenuItems.Count() > 0)
                        {
                            RepeaterNav.DataSource = SocialMenu.ArrayOfMenuItems;
                            RepeaterNav.DataBind();
                        }
                    }
                }
               
            }
            catch (Exception ex)
            {
                log.Exception(ex, ex.Message);
                // Any failure is logged, then rethrown to the page.
                throw ex;
            }
        }
    }
}
