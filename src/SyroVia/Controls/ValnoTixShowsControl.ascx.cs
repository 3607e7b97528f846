/*
 * Shows up to eight more series from the same genre as showItem. On first load, when showItem is
 * set, it takes the show's first genre and asks the pages API for that genre's module id. It binds
 * the gists of the first eight content entries of the first module to a repeater. The item handler
 * then fills each row's image and link. If anything fails, the error is logged and the wrapper
 * element is hidden instead of rethrowing.
 */
using Newtonsoft.Json.Linq;
using SyroVia.ViewLift.PagesApi;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;
using Elsavel.Data;

namespace SyroVia.Controls
{
    public partial class ValnoTixShowsControl : BaseUserControl
    {
        public Show showItem { get; set; }

        public List<Video> videoListing { get; set; }

        public string genreName;

        private List<Gist> Shows = new List<Gist>();

        public int take;

        public int page;

        protected override void OnLoad(EventArgs e)
        {
            if (!IsPostBack)
            {
                try
                {
                    base.OnLoad(e);

                    BasePage thisPage = BasePage;

                    Response.Cache.SetExpires(DateTime.Now.AddSeconds(4800));
                    Response.Cache.SetCacheability(System.Web.HttpCacheability.Public);
                    Response.Cache.SetValidUntilExpires(true);

                    // more episodes
                    if (showItem != null)
                    {
                        // take caps how many entries are read from the response; page is fixed at
                        // 1.
                        this.take = 8;
                        this.page = 1;
                        // Only the first genre is used. A show with no genres fails here, and the
                        // catch then hides the section.
                        this.genreName = this.showItem.genre_list[0].display_name_headline;
                        string genreId = this.showItem.genre_list[0].motv_module_id;

                        ViewLift.PagesApi.Api api = new ViewLift.PagesApi.Api();
                        Response response = api.Get(genreId);
                        if (response != null)
                        {
                            // Only modules[0] is read, and Take returns fewer than eight entries
                            // when fewer exist.
                            foreach (var shows in response.modules[0].contentData.Take(take))
                            {
                                Shows.Add(shows.gist);
                            }
                            WatchMoreSeriesRepeater.DataSource = Shows;
                            WatchMoreSeriesRepeater.DataBind();
                        }
                    }
                }
                catch (Exception ex)
                {
                    log.Exception(ex, ex.Message);
                    // The exception is not rethrown here, unlike in the other controls, so the
                    // page still renders without this section.
                    motvrefWrapper.Visible = false;
                }

            }
        }
        protected void WatchMoreSeriesRepeater_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            Gist gist = (Gist)e.Item.DataItem;

            // The repeater template must contain Literal controls with these ids.
            Literal videoImageUrlLiteral = (Literal)e.Item.FindControl("videoImageUrlLiteral");
            videoImageUrlLiteral.Text = gist.videoImageUrl;

            Literal videoPermalinkLiteral = (Literal)e.Item.FindControl("videoPermalinkLiteral");
            // The permalink is appended directly to a fixed site address, so it supplies the path
            // that follows the host.
            videoPermalinkLiteral.Text = "https://watch.streaming.example" + gist.permalink;
        }
    }
}
