/*
 * Serves article content type lookups without ever throwing to the caller. Each method asks
 * ArticleContentTypeService for data and treats a null result as an error; the list methods also
 * treat an empty result as an error. On any exception the method logs it under "Content Type
 * Error" and returns a placeholder that carries "FAILED" and the exception message. The list
 * methods pass the website, category and order_by values to the service.
 */
using System;
using System.Collections.Generic;
using System.Web.Http;
using Elsavel;
using Elsavel.Data;
using static Elsavel.DataTableExtensions;
using static Elsavel.DateTimeExtensions;
using static Elsavel.ObjectExtensions;
using static Elsavel.StringExtensions;

namespace SyroVia.Web
{
   public class ArticleContentTypeController : BaseController
   {
        public ArticleContentType GetById(int content_id){
           try {
                    var returnItem = new ArticleContentType();
                    var service = new ArticleContentTypeService();
                    returnItem = service.GetArticleContentTypeById(content_id);
                    // A null result is raised as an exception so the catch block builds the FAILED
                    // placeholder.
                    if (returnItem == null) {throw new Exception("No Article Content Type was returned.");}
                    return returnItem;
        }
        catch (Exception ex) {
            log.Exception(ex, "Content Type Error");
            var errorMsg = new  ArticleContentType();
            errorMsg.cms_name = "FAILED";
            errorMsg.cms_description = "Exception: " + ex.Message;
            return errorMsg;
        }}

		public List<ArticleContentType> GetRelated(int website_id, int category, string order_by = null, int start = 0, int take = 0){
			try {
                var returnItem = new List<ArticleContentType>();
                var service = new ArticleContentTypeService();
                returnItem = service.GetArticleContentType(website_id, category, order_by);
                // An empty list counts as an error too, so the caller receives either data or a
                // list holding one FAILED item, never an empty list.
                if (returnItem == null || returnItem.Count == 0 ) {throw new Exception("No Article Content Type was returned.");}                return returnItem;
            }
            catch (Exception ex) {
                log.Exception(ex, "Content Type Error");
                var errorMsg = new  ArticleContentType();
                var errorReturn = new List<ArticleContentType>();
                errorMsg.cms_name = "FAILED";
                errorMsg.cms_description = "Exception: " + ex.Message;
                // The placeholder goes back wrapped in a one-item list, so callers must check the
                // first item's cms_name to tell a failure from real data.
                errorReturn.Add(errorMsg);
                return errorReturn;
            }
		}

		public List<ArticleContentItem> GetRelatedList(int website_id, int category, string order_by = null, int start = 0, int take = 0){
			try {
                var returnItem = new List<ArticleContentItem>();
                var service = new ArticleContentTypeService();
                returnItem = service.GetArticleContentTypeList(website_id, category, order_by);
                if (returnItem == null || returnItem.Count == 0 ) {throw new Exception("No Article Content Type was returned.");}                return returnItem;
            }
            catch (Exception ex) {
                log.Exception(ex, "Content Type Error");
                var errorMsg = new  ArticleContentItem();
                var errorReturn = new List<ArticleContentItem>();
                // ArticleContentItem gets the marker and the message in one field, for example
                // "FAILED - Exception: " followed by the message text.
                errorMsg.article_content_name = "FAILED - Exception: " + ex.Message;
                errorReturn.Add(errorMsg);
                return errorReturn;
            }
		}

     
   }
}
