/*
 * Fills public fields for a buy-now box from the first product attached to the article: a
 * thumbnail, the product name, a tracked product URL, and the vendor found through
 * ProductControllerService. With no article or no products it returns and the fields stay unset;
 * exceptions are logged and rethrown.
 */
using Elsavel.Data;

namespace SyroVia.Controls
{
    using System;
    using System.Web;

    using Elsavel;

	using log4net;

    using SyroVia.Web;

    public class ProductBuyNowControl : BaseUserControl
	{
		public Articles _article { get; set; }

		public string thumbnailimageurl;
		public string productName;
		public string productVendor;
		public string vendorURL;
		public string productURL;

		protected override void OnLoad(EventArgs e)
		{
			try
			{
				base.OnLoad(e);
				var page = this.BasePage;

				Response.Cache.SetExpires(DateTime.Now.AddSeconds(4800));
				Response.Cache.SetCacheability(HttpCacheability.Public);
				Response.Cache.SetValidUntilExpires(true);

				if (_article != null && _article.product_list != null && _article.product_list.Count > 0)
				{
					var product = _article.product_list[0];

					// The large thumbnail is used when it is non-empty, otherwise the hero image;
					// if both are empty, thumbnailimageurl stays null.
					if (_article.hero_photo.large_thumbnail_image_url != "")
						thumbnailimageurl = _article.hero_photo.large_thumbnail_image_url;
					else if (_article.hero_photo.large_thumbnail_image_url != "")
						thumbnailimageurl = _article.hero_photo.large_thumbnail_image_url;
					else if (_article.hero_photo.hero_image_url != "")
						thumbnailimageurl = _article.hero_photo.hero_image_url;

					productName = product.product_name;
					// Example: a site url value S gives the product URL followed by
					// "?utm_source=S&utm_medium=in-page-link&utm_campaign=check-prices-btn".
					productURL = product.url + "?utm_source=" + page.website.url + "&utm_medium=in-page-link&utm_campaign=check-prices-btn";

					Vendor vendor = new Vendor();
					ProductControllerService productservice = new ProductControllerService();
					// The vendor is looked up in reverse from the product id; a null result leaves
					// vendorURL and productVendor unset.
					vendor = productservice.GetReverseRelatedContent(product.id, -1);
					
					if (vendor != null)
					{
						vendorURL = vendor.vendor_website;
						productVendor = vendor.vendor_name;
					}
					
				}
				else
				{
					return;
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
