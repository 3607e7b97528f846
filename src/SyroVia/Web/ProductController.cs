/*
 * Web API endpoints for products: a keyword search, a lookup by id and a related list, each
 * forwarding to ProductControllerService. Get and GetRelated report failures as products whose
 * cms_name is "FAILED". GetBySearch has no try block and returns whatever the service gives, which
 * is null when the service caught an exception.
 */
using System;
using System.Linq;
using System.Web.Http;
using Elsavel;
using Elsavel.Data;

namespace SyroVia.Web
{
    /// <summary>
    /// Has all products items.
    /// </summary>
    public class ProductController : BaseController
    {
        private ILog log = LogFactory.Create();

        /// <summary>
        /// Passes the query straight to the service. A null result from the service is returned to
        /// the caller unchanged.
        /// </summary>
        public products GetBySearch(string query)
        {
            products products = new products();
            var productService = new ProductControllerService();
            products = productService.SearchProductByKeyword(query);

            return products;
        }
        /// <summary>
        /// Get a product based on the ID.
        /// </summary>
        /// <example>GET /api/product/:id</example>
        public Product Get(int id)
        {
            try
            {
                var product = new Product();
                var productService = new ProductControllerService();
                product = productService.GetProductById(id);

                // A null product is raised as an exception so that the catch block returns the
                // standard failed product.
                if (product == null)
                {
                    throw new Exception("A vendor was not returned.");
                }

                return product;

            }
            catch (Exception e)
            {
                log.Exception(e, "Promo Error");
                var product = new Product();
                product.cms_name = "FAILED";
                product.cms_description = "Exception: " + e.Message;
                return product;
            }
        }
        /// <summary>
        /// Get related products.
        /// </summary>
        public System.Collections.Generic.List<Product> GetRelated(int category, int id, int start = 0, int take = 0)
        {
            try
            {
                System.Collections.Generic.List<Product> products = new System.Collections.Generic.List<Product>();
                var productService = new ProductControllerService();
                // The -1 is the sub-content type (every slot); the service reads the related items
                // of Product.Category, so the category argument is not passed on.
                products = productService.GetRelatedContent(id, -1);
                // Paging is applied here after the service returns. For example, start 5 and take
                // 10 on 40 products returns the 6th through 15th. A value of zero or less skips
                // that step.
                if (start > 0) products = products.Skip(start).ToList();
                if (take > 0) products = products.Take(take).ToList();

                // An empty result is treated as failure, so paging past the end returns a one-item
                // list holding a FAILED product.
                if (products == null || products.Count == 0)
                {
                    throw new Exception("No related promos were returned.");
                }

                return products;

            }
            catch (Exception e)
            {
                log.Exception(e, "Related Promo Error");
                var product = new Product();
                System.Collections.Generic.List<Product> products = new System.Collections.Generic.List<Product>();
                product.cms_name = "FAILED";
                product.cms_description = "Exception: " + e.Message;
                products.Add(product);
                return products;
            }
        }
    }
}
