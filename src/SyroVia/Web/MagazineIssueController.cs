/*
 * Serves magazine issue requests by passing lookups to MagazineIssueControllerService and, for a
 * single issue, filling its menus, ad tags and articles from related content. Get and GetRelated
 * never throw. A missing issue, an empty related list or any other exception is logged and turned
 * into a placeholder issue. That placeholder has cms_name "FAILED" and carries the exception
 * message in cms_description, so callers must test cms_name rather than null. GetBySearch has no
 * such guard.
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
    public class MagazineIssueController : BaseController
    {
        private ILog log = LogFactory.Create();
        /// <summary>
        /// Returns the service's single-page search result unchanged; the service turns the query
        /// into at most five keyword filters.
        /// </summary>
        public magIssues GetBySearch(string query)
        {
            magIssues test = new magIssues();
            MagazineIssueControllerService s = new MagazineIssueControllerService();
            test = s.SearchMagazineIssuesByKeyword(query);
            return test;
        }
        public Elsavel.Data.MagazineIssue Get(int id)
        {
            try
            {
                var prog = new Elsavel.Data.MagazineIssue();
                var s = new MagazineIssueControllerService();
                prog = s.GetMagazineIssueById(id);
                // Related content is loaded only for a found issue with a positive id; the last
                // argument picks the relation slot, 0 through 5, one per property.
                if (prog != null && prog.id > 0)
                {
                    prog.main_menu_item = db.GetRelated(Elsavel.Data.MenuItems.Category, prog.id, 0).ToMenuItems();
                    prog.sub_menu = db.GetRelated(Elsavel.Data.Menu.Category, prog.id, 1).ToMenu();
                    prog.tertiary_menu = db.GetRelated(Elsavel.Data.Menu.Category, prog.id, 2).ToMenu();
                    prog.fourth_menu = db.GetRelated(Elsavel.Data.Menu.Category, prog.id, 3).ToMenu();
                    prog.ad_tag_list = db.GetRelated(Elsavel.Data.AdTagsDisplay.Category, prog.id, 4).ToAdTagsDisplays();
                    prog.related_article = db.GetRelated(Elsavel.Data.Articles.Category, prog.id, 5).ToArticles();
                }

                // A null issue is turned into an exception so it reaches the same FAILED
                // placeholder path as a lookup error.
                if (prog == null)
                {
                    throw new Exception("A magazine issue was not returned.");
                }
                return prog;
            }
            catch (Exception ex)
            {
                log.Exception(ex, "Magazine Issue Error");
                var prog = new Elsavel.Data.MagazineIssue();
                prog.cms_name = "FAILED";
                prog.cms_description = "Exception: " + ex.Message;
                return prog;
            }
        }
        public List<Elsavel.Data.MagazineIssue> GetRelated(int category, int id, int start = 0, int take = 0)
        {
            try
            {
                var promos = new List<Elsavel.Data.MagazineIssue>();
                var s = new MagazineIssueControllerService();
                promos = s.GetRelatedContent(id);

                // An empty related list is treated as a failure, so callers receive a one-element
                // list holding the FAILED placeholder instead of an empty list.
                if (promos == null || promos.Count == 0)
                {
                    throw new Exception("No related promos were returned.");
                }

                return promos;
            }
            catch (Exception ex)
            {
                log.Exception(ex, "Related Promo Error");

                var prog = new Elsavel.Data.MagazineIssue();
                var l = new List<Elsavel.Data.MagazineIssue>();
                prog.cms_name = "FAILED";
                prog.cms_description = "Exception: " + ex.Message;
                l.Add(prog);
                return l;
            }
        }
    }
}
