/*
 * Serves vendor requests by passing them to VendorControllerService; a single vendor is returned
 * with its related products loaded from relation slot 0. Get and GetRelated log any exception and
 * return a placeholder vendor, or a one-element list of one, with cms_name "FAILED" and the
 * exception message in cms_description. GetBySearch passes the service result and any exception
 * straight through.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Http;
using System.Web.Mvc;
using Elsavel;
using Elsavel.Data;

namespace SyroVia.Web
{
    public class VendorController : BaseController
    {
        private ILog log = LogFactory.Create();
        public vendors GetBySearch(string query)
        {
            VendorControllerService s = new VendorControllerService();
            return s.SearchVendorsByKeyword(query);
        }
        public Elsavel.Data.Vendor Get(int id)
        {
            try
            {
                var prog = new Elsavel.Data.Vendor();
                var s = new VendorControllerService();
                prog = s.GetVendorById(id);
                // Products are loaded only for a found vendor with a positive id; the null check
                // below then turns a missing vendor into the FAILED placeholder.
                if (prog != null && prog.id > 0)
                    prog.product_list = db.GetRelated(Elsavel.Data.Product.Category, prog.id, 0).ToProducts();

                    if (prog == null)
                {
                    throw new Exception("A vendor was not returned.");
                }
                return prog;
            }
            catch (Exception ex)
            {
                log.Exception(ex, "Promo Error");
                var prog = new Elsavel.Data.Vendor(); 
                prog.cms_name = "FAILED";
                prog.cms_description = "Exception: " + ex.Message;
                return prog;
            }
        }
        public List<Elsavel.Data.Vendor> GetRelated(int category, int id, int start = 0, int take = 0)
        {
            try
            {
                var promos = new List<Elsavel.Data.Vendor>();
                var s = new VendorControllerService();
                promos = s.GetRelatedContent(id);

                // An empty related list is treated as a failure, so callers get the one-element
                // FAILED list rather than an empty one.
                if (promos == null || promos.Count == 0)
                {
                    throw new Exception("No related promos were returned.");
                }

                return promos;
            }
            catch (Exception ex)
            {
                log.Exception(ex, "Related Promo Error");
                var prog = new Elsavel.Data.Vendor();
                var l = new List<Elsavel.Data.Vendor>();
                prog.cms_name = "FAILED";
                prog.cms_description = "Exception: " + ex.Message;
                l.Add(prog);
                return l;
            }
        }
    }
}
