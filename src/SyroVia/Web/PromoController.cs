/*
 * Handles promo lookups the same way the photo controller handles photos. GetBySearch forwards to
 * PromoControllerService.SearchPromosByKeyword with no error handling. Get and GetRelated log any
 * failure and return a Promo or a list whose cms_name is "FAILED", with the exception message in
 * cms_description.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elsavel;
using Elsavel.Data;

namespace SyroVia.Web
{
    public class PromoController : BaseController
    {
        /// <summary>
        /// Logger used by the catch blocks to record the exception before the FAILED marker is
        /// built.
        /// </summary>
        private ILog log = LogFactory.Create();

        public promos GetBySearch(string query)
        {
            promos ph = new promos();
            PromoControllerService pc = new PromoControllerService();
            ph = pc.SearchPromosByKeyword(query);
            return ph;
        }

        /// <summary>
        /// Gets SparkPromo from the unique ID.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public Promo Get(int id)
        {
            try
            {

                Promo data = new Promo();
                PromoControllerService pcs = new PromoControllerService();
                data = pcs.GetPromoById(id);

                // A null promo is turned into an exception so the FAILED marker path handles it
                // too.
                if (data == null)
                {
                    throw new Exception("A promo was not returned.");
                }

                return new PromoControllerService().GetPromoById(id);
            }
            catch (Exception e)
            {
                log.Exception(e, "Promo Error");
                Promo data = new Promo();
                data.cms_name = "FAILED";
                data.cms_description = "Exception: " + e.Message;
                return data;
            }
        }

        /// <summary>
        /// Gets all the related SparkPromos based on the Category and ID
        /// </summary>
        /// <param name="category"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public List<Promo> GetRelated(int category, int id, int start = 0, int take = 0)
        {
            try
            {
                List<Promo> data = new List<Promo>();

                PromoControllerService pcs = new PromoControllerService();

                data = pcs.GetRelatedContent(id, -1);

                if (data == null || data.Count == 0)
                {
                    throw new Exception("No related promos were returned.");
                }
                return data;


            }
            catch (Exception e)
            {
                log.Exception(e, "Related Promo Error");
                Promo errorReturn = new Promo();
                List<Promo> errorReturnList = new List<Promo>();
                errorReturn.cms_name = "FAILED";
                errorReturn.cms_description = "Exception: " + e.Message;

                errorReturnList.Add(errorReturn);

                return errorReturnList;
            }
        }

    }
}
