/*
 * Runs product lookups against the database. These are a keyword search through a stored procedure
 * that can return article and navigation tables, a single product by id, and a related-products
 * list with in-memory paging.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Elsavel.Data;

namespace SyroVia.Web
{
    public class ProductControllerService
    {
        public products SearchProductByKeyword(string query)
        {
            try
            {
                products produtlisting = new products();

                // The search connects with the content connection string and type from
                // Core.Settings. The other methods use the default Database constructor.
                Database db = new Database(Core.Settings.connection_string.ContentConnectionString(), Core.Settings.connection_string.ContentConnectionStringType());

                // A null query is sent as an empty string. Tables in the result set are then
                // looked up by name.
                System.Data.DataSet data = db.Query(" Exec SearchProductByKeyword @Query"
                        , new
                        {
                            Query = query ?? string.Empty
                        }).GetDataSet2();

                if (data.Tables.Contains("articles"))
                {
                    produtlisting.articles = data.Tables["articles"].ToArticleListings();

                    // The navigation table is read only when an articles table exists. ToPagers
                    // receives the converted articles and the query to build the pager.
                    if (data.Tables.Contains("Navigation"))
                    {
                        Pager pager = new Pager();

                        pager = data.Tables["Navigation"].ToPagers(produtlisting.articles, query);

                        produtlisting.pager = pager;
                    }
                }

                return produtlisting;
            }
            catch (Exception)
            {
                // Any exception, including a missing table, yields null rather than an empty
                // products object.
                return null;
            }
        }
        /// <summary>
        /// Return Product with a query by id.
        /// </summary>
        /// <param name="id">Product Id</param>
        /// <returns>Returns products </returns>
        public Product GetProductById(int id)
        {
            Product product = new Product();
            Database db = new Database();
            product = db.Get(id).ToProduct();

            return product;
        }

        /// <summary>
        /// Return related Products through sproc call.
        /// </summary>
        /// <returns>Returns result in a Product list.</returns>
        public List<Product> GetRelatedContent(int id, int start = 0, int take = 0)
        {
            List<Product> Products = new List<Product>();
            Database db = new Database();


            // The procedure receives the id as @CategoryId, with fixed values of -1 for
            // @Subcontent and 12000 for @RecentOffset. The start and take arguments are applied
            // afterwards in memory, not in SQL.
            System.Data.DataSet data = db.Query("Exec GetRelatedByCategoryIdByOffset @CategoryId, @Subcontent, @RecentOffset"
                        , new
                        {
                            CategoryId = id,
                            Subcontent = -1,
                            RecentOffset = 12000,
                            Start = 0
                        }).GetDataSet2();

            if (data.Tables.Count > 0)
            {
                Products = data.Tables[0].ToProducts();
                // With take greater than 0, the list is skipped by start and then cut to take, so
                // start 2 and take 3 on 10 products gives the 3rd to 5th. With take 0, everything
                // after start is returned. If no table comes back, the empty list is returned.
                Products = (take > 0 ? Products.Skip(start).Take(take) : Products.Skip(start)).ToList();
            }


            return Products;
        }
    }
}
