using Elsavel;
using Elsavel.Data;
using System;
using System.Linq;
using System.Web.UI.WebControls;
using System.Web;

namespace SyroVia.Controls
{
    /// <summary>
    /// Important note to developers: This user control Magazine Homepage Colummn: Best Places (Magazine/Promos) Page is
    /// inherited from BaseUserControl.
    /// </summary>
    public partial class HomePageBestPlaces : BaseUserControl
    {
        #region public attributes
        /// <summary>
        /// Promo shown in the Best Places panel.
        /// </summary>
        public Elsavel.Data.Promo HomePageBestPlacesPromo
        {
            get;
            set;
        }

       

        public string WebsiteType { get; set; }

        #endregion

        /// <summary>
        /// The public cache headers are set on every request, including postbacks, before the
        /// visibility check.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            Response.Cache.SetExpires(DateTime.Now.AddSeconds(4800));
            Response.Cache.SetCacheability(System.Web.HttpCacheability.Public);
            Response.Cache.SetValidUntilExpires(true);
            if (!Page.IsPostBack)
            {
                // WebsiteType is dereferenced without a null check, so the parent must set it
                // whenever a promo is assigned.
                if (HomePageBestPlacesPromo != null && WebsiteType.ToLowerInvariant() == "magazine")
                {
                    // The panel is shown only for the "magazine" site type (case-insensitive) and
                    // only when a promo is present.
                    MagazineBestPlacesPromo_Panel.Visible = true;
                }
            }
        }


    }
}
