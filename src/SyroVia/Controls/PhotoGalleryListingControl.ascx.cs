/*
 * Shows the photos of one gallery in two views fed by the same list: a main grid repeater and a
 * pager repeater. The parent sets photoGalleryList (and GalleryUrl, which is not read here).
 * OnLoad loads the gallery's related image records from db, binds both repeaters, and hides the
 * panel when the gallery is missing or has no photos.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Elsavel.Data;

namespace SyroVia.Controls
{
    public class PhotoGalleryListingControl : BaseUserControl
    {
        protected Panel PhotoControlPanel;
        protected Repeater PhotoRepeater;
        protected Repeater PhotoPagerRepeater;

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);
                BasePage basePage = this.BasePage;

                //Excute your code here
                Response.Cache.SetExpires(DateTime.Now.AddSeconds(4800));
                Response.Cache.SetCacheability(HttpCacheability.Public);
                Response.Cache.SetValidUntilExpires(true);

                // The panel is hidden when no gallery was passed in, or when cms_name exactly
                // matches "FAiLED". The comparison is case-sensitive.
                if (photoGalleryList == null || photoGalleryList.cms_name == "FAiLED")
                {
                    PhotoControlPanel.Visible = false;
                }
                else
                {
                    // Gets the records related to this gallery's id in the Photo category, limited
                    // to the Image subcategory, and turns the returned table into a photo list.
                    var galleryPhotos = Elsavel.Data.DataTableExtensionsPhoto.ToPhotos(db.GetRelated(Elsavel.Data.Photo.Category, photoGalleryList.id, (int)Elsavel.Data.Photo.SubCategories.Image));

                    // main photo grid
                    PhotoRepeater.DataSource = galleryPhotos;
                    PhotoRepeater.DataBind();

                    PhotoPagerRepeater.DataSource = galleryPhotos;
                    // Both repeaters share one list, so the pager has exactly one entry per grid
                    // photo.
                    PhotoPagerRepeater.DataBind();


                    // This check runs after binding, so an empty gallery still binds both
                    // repeaters and is then hidden as a whole.
                    if (galleryPhotos == null || galleryPhotos.Count == 0)
                    {
                        PhotoControlPanel.Visible = false;
                    }
                }
            }
            catch (Exception ex)
            {
                this.log.Exception(ex, ex.Message);
            }
        }

        /// <summary>
        /// Declared after OnLoad but must be set by the parent before OnLoad runs.
        /// </summary>
        public Gallery photoGalleryList { get; set; }
        public string GalleryUrl { get; set; }

    }
}
