/*
 * Binds a ready-made list of photos, passed in by the parent, to a single repeater on the first
 * request. It hides the panel when the list is null or empty. showID and galleryID are stored for
 * the parent and not read here. The page is made publicly cacheable, and the load time is logged
 * as debug output.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Elsavel.Data;

namespace SyroVia.Controls
{
    public class PhotoListingControl : BaseUserControl
    {
        protected Panel PhotoControlPanel;
        protected Repeater PhotoRepeater;

        /// <summary>
        /// Bound as given: no filtering or reordering happens here.
        /// </summary>
        public List<Photo> photoList { get; set; }
        public int showID { get; set; }
        public int galleryID { get; set; }

        protected override void OnLoad(EventArgs e)
        {
            // Postbacks skip all of this, including base.OnLoad and the timing.
            if (!IsPostBack)
            {
                var stopwatch = Stopwatch.StartNew();
                try
                {
                    base.OnLoad(e);
                    BasePage basePage = this.BasePage;

                    //Excute your code here
                    Response.Cache.SetExpires(DateTime.Now.AddSeconds(4800));
                    Response.Cache.SetCacheability(HttpCacheability.Public);
                    Response.Cache.SetValidUntilExpires(true);

                    // Both null and zero items hide the panel, so no repeater binding happens.
                    if (photoList == null || photoList.Count == 0)
                    {
                        PhotoControlPanel.Visible = false;
                    }
                    else
                    {
                        PhotoRepeater.DataSource = photoList;
                        PhotoRepeater.DataBind();
                    }
                }
                catch (Exception ex)
                {
                    // Errors are logged and not rethrown, so timing is still reported.
                    this.log.Exception(ex, ex.Message);
                }
                stopwatch.Stop();
                var ElapsedTicks = stopwatch.ElapsedTicks;
                // Elapsed ticks are raw Stopwatch ticks, not milliseconds. They are only written
                // in DEBUG builds.
                Debug.WriteLine("photlistingcontrol_OnLoad=" + ElapsedTicks.ToString());
            }
        }
    }
}
