/*
 * Sets public output-cache headers for 4800 seconds on every load, postbacks included. It also
 * fills in the story id from the page when the host left it at 0. Genre and SubGenre are settable
 * properties that this code does not read.
 */
using log4net;
using Newtonsoft.Json;
using SyroVia.Web;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Elsavel;
using Elsavel.Data;


namespace SyroVia.Controls
{
    public partial class SubGenreListingControl : BaseUserControl
    {
        #region Variables

        private int _StoryID_To_Use = 0;

        public Genre Genre { set; get; }
        public SubGenre SubGenre { set; get; }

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

        #endregion

        protected override void OnLoad(EventArgs e)
        {

            try
            {
                base.OnLoad(e);
                var basePage = this.BasePage;

                Response.Cache.SetExpires(DateTime.Now.AddSeconds(4800));
                Response.Cache.SetCacheability(HttpCacheability.Public);
                Response.Cache.SetValidUntilExpires(true);


                // A value of 0 means unset, so the page's story id replaces it.
                if (StoryID_To_Use == 0)
                    StoryID_To_Use = basePage.storyID;
            }
            catch (Exception ex)
            {
                log.Exception(ex, ex.Message);
                // Failures are logged and then rethrown to the page.
                throw ex;
            }
        }
    }
}
