/*
 * Sets up URL routing once the web application starts. The Web API configuration runs first, and
 * then a fixed table of page routes maps friendly URLs onto .aspx pages. ASP.NET tries routes in
 * the order they were added and uses the first pattern that fits. So any routes the Web API step
 * adds go ahead of every page route, and among the page routes an earlier pattern hides a later
 * one of the same shape. No page route has defaults or constraints, so every {placeholder} is a
 * required segment and a URL must have exactly that route's number of segments to match.
 */
using System;
using System.Web;
using System.Web.Http;
using System.Web.Routing;

namespace SyroVia
{
    /// <summary>
    /// The site's start: the page routes that the pages read through RouteData and that the code's own links use,
    /// then the Web API routes.
    /// </summary>
    public class Global : HttpApplication
    {
        /// <summary>
        /// Runs once per application start. The two calls must stay in this order so that whatever
        /// the Web API registration adds to RouteTable.Routes comes before the page routes.
        /// </summary>
        protected void Application_Start(object sender, EventArgs e)
        {
            GlobalConfiguration.Configure(EvleTra.Web.WebApiConfig.Register);
            RegisterRoutes(RouteTable.Routes);
        }

        /// <summary>
        /// Application_Start passes in the global RouteTable.Routes. Route names (the first
        /// argument) must be unique within the collection, since adding a second route under an
        /// existing name throws. They are also the keys that link generation, such as GetRouteUrl,
        /// looks routes up by.
        /// </summary>
        public static void RegisterRoutes(RouteCollection routes)
        {
            routes.MapPageRoute("listing-video", "listing/video/{name}/{id}", "~/VideoListing.aspx");
            routes.MapPageRoute("listing", "listing/{name}/{id}", "~/Listing.aspx");
            routes.MapPageRoute("videodetail", "videodetail/{name}/{listingid}/{id}", "~/VideoDetail.aspx");
            routes.MapPageRoute("videosbygenre", "videosbygenre/{id}", "~/VideosByGenre.aspx");
            // Hyphenated placeholders such as {video-id} are read back from RouteData.Values under
            // the same hyphenated key.
            routes.MapPageRoute("show-video", "show/{name}/videos/{id}/{season}/{video-id}", "~/ShowVideoDetail.aspx");
            routes.MapPageRoute("show-videos", "show/{name}/videos/{id}", "~/showvideolisting.aspx");
            routes.MapPageRoute("show-photos", "show/{name}/photos/{id}", "~/showphotos.aspx");
            routes.MapPageRoute("show-hosts", "show/{name}/hosts/{id}", "~/showhosts.aspx");
            routes.MapPageRoute("show-about", "show/{name}/about/{id}", "~/ShowAbout.aspx");
            routes.MapPageRoute("show", "show/{name}/{id}", "~/show.aspx");
            routes.MapPageRoute("showepisodelisting", "showepisodelisting/{name}/{id}/{season}", "~/ShowEpisodeListing.aspx");
            // With no defaults, an optional season takes two routes to the same page.
            // "showepisodelisting/abc/7/2" fills season, while "showepisodelisting/abc/7" leaves
            // it absent from RouteData.
            routes.MapPageRoute("showepisodelisting-show", "showepisodelisting/{name}/{id}", "~/ShowEpisodeListing.aspx");
            routes.MapPageRoute("showepisode", "showepisode/{name}/videos/{id}/{season}/{video-id}", "~/showepisodedetail.aspx");
            routes.MapPageRoute("watchall", "watchall/{id}", "~/WatchAll.aspx");
            routes.MapPageRoute("editorial", "editorial/{name}/{id}", "~/editorial.aspx");
            routes.MapPageRoute("magazine-issue", "magazine-issue/{name}/{id}", "~/magzineissuedetail.aspx");
            routes.MapPageRoute("onlineexclusive-video", "onlineexclusive/{name}/videos/{id}/{season}/{video-id}", "~/OnlineExclusiveDetail.aspx");
            routes.MapPageRoute("onlineexclusive-season", "onlineexclusive/{name}/videos/{id}/{season}", "~/OnlineExclusiveDetail.aspx");
            // Order matters here. "onlineexclusive/abc/videos/7" has four segments and fits both
            // this pattern and the next one (name=abc, id=videos, season=7). Because this route is
            // added first it wins, so the literal "videos" is never taken as an id.
            routes.MapPageRoute("onlineexclusive-videos", "onlineexclusive/{name}/videos/{id}", "~/OnlineExclusiveDetail.aspx");
            routes.MapPageRoute("onlineexclusive", "onlineexclusive/{name}/{id}/{season}", "~/OnlineExclusive.aspx");
            routes.MapPageRoute("onlineexclusive-show", "onlineexclusive/{name}/{id}", "~/OnlineExclusive.aspx");
            routes.MapPageRoute("onlineexclusivepremium-video", "onlineexclusivepremium/{name}/videos/{id}/{season}/{video-id}", "~/OnlineExclusivePremiumDetail.aspx");
            routes.MapPageRoute("onlineexclusivepremium", "onlineexclusivepremium/{name}/{id}/{season}", "~/OnlineExclusivePremium.aspx");
            routes.MapPageRoute("onlineexclusiveepisodelisting", "onlineexclusiveepisodelisting/{name}/{id}/{season}", "~/OnlineExclusiveEpisodeListing.aspx");
            routes.MapPageRoute("onlineexclusiveepisodelisting-show", "onlineexclusiveepisodelisting/{name}/{id}", "~/OnlineExclusiveEpisodeListing.aspx");
            routes.MapPageRoute("onlineexclusivehosts", "onlineexclusivehosts/{name}/{id}", "~/onlineexclusivehosts.aspx");
            routes.MapPageRoute("onlineexclusivesponsors", "onlineexclusivesponsors/{name}/{id}/{content-id}", "~/OnlineExclusiveSponsors.aspx");
            routes.MapPageRoute("live", "live/{name}/{listingid}/{vid}", "~/Live.aspx");
            routes.MapPageRoute("event", "event/{id}", "~/Event.aspx");
            routes.MapPageRoute("watchlisting", "watchlisting/{name}/{id}", "~/WatchListing.aspx");
            routes.MapPageRoute("showlisting", "showlisting/{id}", "~/ShowListing.aspx");
            routes.MapPageRoute("programblock", "programblock/{id}", "~/ProgramBlockDetail.aspx");
            routes.MapPageRoute("schedule", "schedule/{id}", "~/Schedule.aspx");
            routes.MapPageRoute("ampeditorial", "ampeditorial/{name}/{id}", "~/Editorial_Single.aspx");
            routes.MapPageRoute("article", "article/{id}", "~/Article.aspx");
            routes.MapPageRoute("magazine-listing", "magazine-listing/{id}", "~/magazinesubscribelisting.aspx");
            routes.MapPageRoute("micro-schedule", "micro/{name}/schedule/{id}/{schedule-id}", "~/MicroSiteSchedule.aspx");
            routes.MapPageRoute("channelfinder", "channelfinder/{id}", "~/ChannelFinder.aspx");
        }
    }
}
