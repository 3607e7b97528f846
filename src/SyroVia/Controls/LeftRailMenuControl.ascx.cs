/*
 * Binds a caller-supplied left-rail menu to a repeater. On the first load of a page only, it sets
 * public caching. When LeftMenu has at least one item, its item array becomes the repeater's data
 * source. Errors are logged and rethrown.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Elsavel.Data;
using System.Net.Http;
using System.Net.Http.Headers;
using ImageProcessor;
using ImageProcessor.Imaging;
using ImageProcessor.Imaging.Formats;
using SyroVia.Web;
using Elsavel;

namespace SyroVia.Controls
{
    public partial class LeftRailMenuControl : BaseUserControl
    {
        ///////////////////////////////////////////////////////////////////
        ///////////////////////////////////////////////////////////////////
        ///// Properties
        ///////////////////////////////////////////////////////////////////
        ///////////////////////////////////////////////////////////////////

        public Elsavel.Data.Menu LeftMenu { get; set; }

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                if (!IsPostBack)
                {
                    base.OnLoad(e);

                    BasePage thisPage = BasePage;

                    Response.Cache.SetExpires(DateTime.Now.AddSeconds(4800));
                    Response.Cache.SetCacheability(System.Web.HttpCacheability.Public);
                    Response.Cache.SetValidUntilExpires(true);

                    // LeftMenu is not looked up anywhere else. If the caller leaves it null or
                    // without items, the repeater is never bound and renders no rows.
                    if (LeftMenu != null)
                    {
                        if (LeftMenu.ArrayOfMenuItems.Count() > 0)
                        {
                            LeftRailMenuRepeater.DataSource = LeftMenu.ArrayOfMenuItems;
                            LeftRailMenuRepeater.DataBind();
                        }
                    }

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
