/*
 * Builds sitemap data each time the page loads. It looks up the configured website and takes the
 * URL scheme from its group settings. It then reads sitemap rows from a stored procedure and turns
 * each into an absolute address. Network sites drop external links and expand show templates once
 * per show. Other site types keep most rows and expand only show links that carry a numeric ID.
 * Magazine, premium magazine and microsite sites then add article entries with modified dates and
 * optional image data, all collected in the public sitemap_urls and sitemap_nodes lists.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Net.Http;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using Elsavel;

using SyroVia.Web;
using Elsavel.Data;

namespace SyroVia
{
    public partial class sitemap : System.Web.UI.Page
    {
        /// <summary>
        /// Page_Load puts each address into sitemap_urls and the same address, with an optional
        /// date and image, into sitemap_nodes. Every add goes to both lists together, so they stay
        /// the same length and order.
        /// </summary>
        public List<string> sitemap_urls = new List<string>();
        public List<sitemap_node> sitemap_nodes = new List<sitemap_node>();
        public List<string> sitemap_urls_articles = new List<string>();

        public string baseUrl;

        protected void Page_Load(object sender, EventArgs e)
        {
            // The website ID comes from the WebsiteId app setting, and every lookup and stored
            // procedure below is keyed on it.
            int intWebsite = ConfigurationManager.AppSettings["WebsiteId"].ToInt(0);

            Database database = new Database();
            Website siteGroup = database.Get(intWebsite).ToWebsite();
            // These defaults are created first so both home-page variables hold an object
            // whichever branch runs below.
            MagazineHomePage hpage = new MagazineHomePage();
            MagazineHomePageController hpageController = new MagazineHomePageController();
            MagazineHomePage fullHomePage = new MagazineHomePage();

            NetworkHomePage nHomePage = new NetworkHomePage();
            NetworkHomePageController nHomePageController = new NetworkHomePageController();
            NetworkHomePage fullNHomePage = new NetworkHomePage();

            // website_type is compared in lower case, so "Magazine" also takes this branch. Any
            // other type, not only "network", takes the else branch.
            if (siteGroup.website_type.ToLowerInvariant() == "magazine")
            {
                hpage = database.GetRelated(326, siteGroup.id, 10).ToMagazineHomePage();
                // GetFull expands the related home-page record for this website. The network
                // branch keeps its related record as it is.
                fullHomePage = hpageController.GetFull(hpage.id, siteGroup.id, 1, 99);
            }
            else
            {
                nHomePage = database.GetRelated(326, siteGroup.id, 10).ToNetworkHomePage();
                fullNHomePage = nHomePage;
            }

            string strSettingGroup = "GroupSettings" + intWebsite;
            GroupSettings groupSettings = new GroupSettings();
            // Settings are found by the site's settings_key, not by the numeric website ID.
            List<GroupSetting> Gsettings = groupSettings.GetByGroup(siteGroup.settings_key);

            // Keys are compared upper-cased, so "HTTP_STATUS" or "Http_Status" also match, and the
            // first match wins.
            GroupSetting groupSetting = Gsettings.FirstOrDefault(f => f.Key.ToUpper() == "http_status".ToUpper());
            // Without that setting the scheme is "http". Otherwise the setting's value is used as
            // is, and later steps test it for exactly "https".
            string protocol = (groupSetting == null) ? "http" : groupSetting.Value.ToString();

            baseUrl = protocol + "://" + siteGroup.url;

            // Network sites read a separate URL procedure; every other type, magazines included,
            // uses get_sitemap_urls.
            string sproc = "get_sitemap_urls";
            if (siteGroup.website_type.ToLowerInvariant() == "network") sproc = "get_sitemap_urls_networks";

            DataTable siteTable = database.Sproc(sproc)
                .Parameter("@websiteID", intWebsite)
                .GetTable();

            // Each row is first made absolute. Network rows are then filtered and show-expanded;
            // other rows are added and then show-expanded. A continue at this level drops whatever
            // work is left for the row.
            foreach (DataRow dr in siteTable.Rows)
            {
                // Marks that an entry for this row or show was already written, so the plain
                // template or row URL is not added a second time.
                bool blnDone = false;
                // Column 3 of each row holds the URL used below.
                string urlString = dr[3].ToStringOrNull();

                // Rows with an empty URL add nothing.
                if (urlString.Length > 0)
                {
                    // Relative paths get a leading slash, so "about" becomes "/about". A URL
                    // containing "http" anywhere counts as absolute and is left alone.
                    if (urlString[0].ToStringOrNull() != "/" && !urlString.Contains("http"))
                    {
                        urlString = "/" + urlString;
                    }

                    if (!urlString.Contains("http") && !urlString.StartsWith("//"))
                    {
                        urlString = baseUrl + urlString;
                    }

                    // On https sites every "http:" in the string, even in URLs that were already
                    // absolute, becomes "https:".
                    if (protocol == "https")
                    {
                        urlString = urlString.Replace("http:", "https:");
                    }

                    // Rows on this host are dropped for every site type before either branch runs.
                    if (urlString.Contains($"securesubs.media-group.example"))
                    {
                        continue;
                    }

                    // Network sites keep only URLs that pass the exclusion test below; an excluded
                    // row adds nothing at all.
                    if (siteGroup.website_type.ToLowerInvariant() == "network")
                    {
                        // A URL is left out in three cases. It contains any of the listed social,
                        // corporate or media hosts, or it exactly equals one of the listed channel
                        // or partner home pages built with the current protocol. It is also left
                        // out when it is a content link on another channel's domain while this
                        // site's url is a different host. The equality checks match only with the
                        // same scheme and the same trailing "/" or "#".
                        if (!urlString.Contains("www.facebook.com/")
                            && !urlString.Contains($"www.instagram.com/")
                            && !urlString.Contains($"www.twitter.com/")
                            && !urlString.Contains($"twitter.com/")
                            && !urlString.Contains($"www.youtube.com/")
                            && !urlString.Contains($"www.pinterest.com/")
                            && !urlString.Contains($"www.corporate.example/")
                            && !urlString.Contains($"//media.network-cdn.example/")
                            && !(urlString == $"{protocol}://www.channel-one.example/")
                            && !(urlString == $"{protocol}://www.channel-two.example/")
                            && !(urlString == $"{protocol}://www.channel-three.example/")
                            && !(urlString == $"https://app.streaming-service.example/")
                            && !(urlString == $"{protocol}://www.league-site.example/")
                            && !(urlString == $"{protocol}://www.channel-four.example/blog/")
                            && !(urlString == $"{protocol}://www.partner-site.example/")
                            && !(urlString == $"{protocol}://www.channel-three.example/#")
                            && !(urlString == $"{protocol}://www.channel-two.example/#")
                            && !(urlString == $"{protocol}://www.channel-one.example/#")
                            && !urlString.Contains($"partners.corporate.example")
                            && !urlString.Contains($"www.campaign-site.example")
                            && !urlString.Contains($"media.network-cdn.example")
                            && !urlString.Contains($"partners.corporate.example")
                            && !urlString.Contains($"corporate.example")
                            && !(urlString.Contains($"//www.channel-three.example/content") && siteGroup.url != $"www.channel-three.example")
                            && !(urlString.Contains($"//www.channel-two.example/content") && siteGroup.url != $"www.channel-two.example")
                            && !(urlString.Contains($"//www.channel-one.example/content") && siteGroup.url != $"www.channel-one.example"))
                        {
                            // A template containing "show/" is never listed itself; it is expanded
                            // once for each show that ShowsController returns for this website.
                            if (urlString.ToLowerInvariant().Contains("show/"))
                            {
                                ShowsController sController = new ShowsController();
                                // The show list is fetched again for each matching template row.
                                List<Elsavel.Data.Show> AllShows = sController.GetShows(intWebsite, 0, 1, 1000, 0, "");
                                string SpecificShow = urlString;
                                // Reset once before the show loop, not per show. Once the videos
                                // branch sets it, the plain template entry stays suppressed for
                                // the rest of that template's shows.
                                blnDone = false;

                                foreach (Elsavel.Data.Show eachShow in AllShows)
                                {
                                    Helper Hlpr = new Helper();
                                    // The show's slug comes from CleanUpFriendlyURL applied to its
                                    // FriendlyUrl and Title.
                                    string strFriendLyURL = Hlpr.CleanUpFriendlyURL(eachShow.FriendlyUrl, eachShow.Title);
                                    SpecificShow = urlString.Replace("{showname}", strFriendLyURL).Replace("{id}", eachShow.ID.ToString());

                                    // The keyword checks run in order and the first match wins, so
                                    // a URL containing both "livecam" and "videos" counts only as
                                    // a live-cam page. Each branch loads the show's related items,
                                    // and continue moves on to the next show when there are none.
                                    if (urlString.ToLowerInvariant().Contains("livecam"))
                                    {
                                        LiveStreamService liveStreamService = new LiveStreamService();
                                        eachShow.live_stream_list = liveStreamService.GetRelatedContent(LiveStream.Category, eachShow.ID);

                                        // A show with no live streams gets no live-cam entry.
                                        if (eachShow.live_stream_list == null || eachShow.live_stream_list.Count == 0)
                                        { continue; }
                                    }
                                    else if (urlString.ToLowerInvariant().Contains("photos"))
                                    {
                                        GalleryController galleryController = new GalleryController();
                                        eachShow.gallery_list = galleryController.GetRelated(Gallery.Category, eachShow.ID, 0, 0);

                                        // A first item whose cms_name is "FAILED" is treated like
                                        // a null or empty list, and the show is skipped.
                                        if (eachShow.gallery_list == null || eachShow.gallery_list.Count == 0 || eachShow.gallery_list[0].cms_name == "FAILED")
                                        { continue; }
                                    }
                                    else if (urlString.ToLowerInvariant().Contains("videos"))
                                    {
                                        VideoController videoController = new VideoController();
                                        eachShow.video_list = videoController.GetRelated(Video.Category, eachShow.ID, 0, 0);

                                        // Same skip rule as galleries: a null list, an empty list
                                        // or a "FAILED" first item.
                                        if (eachShow.video_list == null || eachShow.video_list.Count == 0 || eachShow.video_list[0].cms_name == "FAILED")
                                        { continue; }

                                        // Video templates are listed as one entry per video rather
                                        // than one per show, each dated with the video's modify
                                        // date as yyyy-MM-dd.
                                        foreach (Video vid in eachShow.video_list)
                                        {
                                            string strFriendLyURLVideo = Hlpr.CleanUpFriendlyURL(vid.friendly_url, vid.display_name_headline);

                                            // Example: show page ".../show/<slug>/42/videos" and
                                            // video 901 give ".../show/<slug>/42/videos/<video
                                            // slug>/901", HTML-encoded.
                                            sitemap_urls.Add(HttpUtility.HtmlEncode(SpecificShow + "/" + strFriendLyURLVideo + "/" + vid.id));

                                            sitemap_node video_node = new sitemap_node();
                                            video_node.loc = HttpUtility.HtmlEncode(SpecificShow + "/" + strFriendLyURLVideo + "/" + vid.id);
                                            video_node.last_modified = vid.modifydate.ToString("yyyy-MM-dd");
                                            sitemap_nodes.Add(video_node);
                                        }

                                        // Keeps the show-level videos URL itself out of the
                                        // sitemap for this show and the ones after it.
                                        blnDone = true;
                                    }
                                    else if (urlString.ToLowerInvariant().Contains("hosts"))
                                    {
                                        PersonalityController personalityController = new PersonalityController();
                                        eachShow.personality_list = personalityController.GetRelated(Personality_Host.Category, eachShow.ID, 0, 0);

                                        // Hosts follow the same rule: a null list, an empty list
                                        // or a "FAILED" first item skips the show.
                                        if (eachShow.personality_list == null || eachShow.personality_list.Count == 0 || eachShow.personality_list[0].cms_name == "FAILED")
                                        { continue; }
                                    }
                                    else if (urlString.ToLowerInvariant().Contains("podcast"))
                                    {
                                        PodCastController podcastController = new PodCastController();
                                        eachShow.podcast_list = podcastController.GetRelated(PodCast.Category, eachShow.ID, 0);

                                        // Podcasts skip the show under the same null, empty or
                                        // "FAILED" rule.
                                        if (eachShow.podcast_list == null || eachShow.podcast_list.Count == 0 || eachShow.podcast_list[0].cms_name == "FAILED")
                                        { continue; }
                                    }
                                    else if (urlString.ToLowerInvariant().Contains("content-id"))
                                    {
                                        // {content-id} is filled with the ID of the show's first
                                        // related content page in the sponsor or social group, and
                                        // a show with no such page is skipped. A URL with
                                        // "content-id" but neither keyword keeps the placeholder
                                        // as it is.
                                        if (urlString.ToLowerInvariant().Contains("sponsor"))
                                        {
                                            eachShow.sponsor_list = database.GetRelated(ContentPage.Category, eachShow.ID, 9).ToContentPages();
                                            if (eachShow.sponsor_list != null && eachShow.sponsor_list.Count > 0)
                                            {
                                                SpecificShow = SpecificShow.Replace("{content-id}", eachShow.sponsor_list[0].id.ToString());
                                            }
                                            else { continue; }
                                        }
                                        // This test does not depend on the sponsor one. A URL
                                        // naming both has its placeholder filled with the sponsor
                                        // ID first, yet a show without social pages is still
                                        // skipped here.
                                        if (urlString.ToLowerInvariant().Contains("social"))
                                        {
                                            eachShow.social_list = database.GetRelated(ContentPage.Category, eachShow.ID, 11).ToContentPages();
                                            if (eachShow.social_list != null && eachShow.social_list.Count > 0)
                                            {
                                                SpecificShow = SpecificShow.Replace("{content-id}", eachShow.social_list[0].id.ToString());
                                            }
                                            else { continue; }
                                        }
                                    }

                                    // Adds the expanded URL for each show that passed its branch
                                    // check. A template with no keyword match adds one entry per
                                    // show, with only {showname} and {id} filled.
                                    if (!blnDone)
                                    {
                                        sitemap_urls.Add(HttpUtility.HtmlEncode(SpecificShow));

                                        sitemap_node node = new sitemap_node();
                                        node.loc = HttpUtility.HtmlEncode(SpecificShow);
                                        sitemap_nodes.Add(node);
                                    }
                                }
                            }
                            else
                            {
                                // Network URLs without "show/" are added as they are,
                                // HTML-encoded.
                                sitemap_urls.Add(HttpUtility.HtmlEncode(urlString));

                                sitemap_node node = new sitemap_node();
                                node.loc = HttpUtility.HtmlEncode(urlString);
                                sitemap_nodes.Add(node);
                            }
                        }
                    }
                    else
                    {
                        // This node holds the row's own entry. The show expansion further down
                        // creates new nodes for its entries.
                        sitemap_node node = new sitemap_node();

                        if (protocol == "https")
                        {
                            urlString = urlString.Replace("http:", "https:");
                        }
                        // Social, app store, subscription and corporate links are left out, and so
                        // are show templates, which the show expansion below fills in. That
                        // expansion still runs for all of them.
                        if (!urlString.Contains("https://www.facebook.com/") &&
                            !urlString.Contains("https://www.instagram.com/") &&
                            !urlString.Contains("https://www.twitter.com/") &&
                            !urlString.Contains("https://twitter.com/") &&
                            !urlString.Contains("https://www.youtube.com/") &&
                            !urlString.Contains("https://www.pinterest.com/") &&
                            !urlString.Contains("https://subscribe.print-title.example/?pkey=IBQ4") &&
                            !urlString.Contains("https://www.marketplace-site.example/") &&
                            !urlString.Contains("https://www.corporate.example/") &&
                            !urlString.Contains("https://itunes.apple.com/") &&
                            !urlString.Contains("apps.apple.com/") &&
                            !urlString.Contains("apps.apple.com") &&
                            !urlString.Contains("https://www.corporate.example/advertise/") &&
                            !(urlString.Contains("show") && urlString.Contains("{"))

                            )
                        {

                            // This entry stores the plain URL; the expanded show entries further
                            // down are HTML-encoded.
                            sitemap_urls.Add(urlString);
                            node.loc = urlString;
                            sitemap_nodes.Add(node);
                            // Stops the show expansion below from adding the same URL again when
                            // the row had no placeholders to fill.
                            blnDone = true;
                        }

                        // Any URL containing "show", not only "show/", is searched for a show ID
                        // in its own path. Only that one show is expanded, unlike the network
                        // branch, which walks every show.
                        if (urlString.Contains("show"))
                        {
                            int intID = 0;
                            string idSegment = "";
                            string[] arr1 = urlString.Split("/");
                            if (arr1.Length > 5)
                            {
                                idSegment = arr1[5];
                                if (idSegment.ToInt(0) > 0) intID = idSegment.ToInt(0);
                                else
                                {
                                    if (arr1.Length > 6)
                                    {
                                        idSegment = arr1[6];
                                        if (idSegment.ToInt(0) > 0) intID = idSegment.ToInt(0);
                                    }
                                }
                            }

                            // Without a positive ID no show is loaded, and the row adds only its
                            // own entry, if it passed the filter above.
                            if (intID > 0)
                            {
                                // When ToShow gives null, nothing more is added for this row.
                                var showContent = database.Get(intID).ToShow();

                                string specificShow = urlString;

                                if (showContent != null)
                                {
                                    Helper Hlpr = new Helper();
                                    string strFriendLyURL = Hlpr.CleanUpFriendlyURL(showContent.FriendlyUrl, showContent.Title);
                                    specificShow = urlString.Replace("{showname}", strFriendLyURL).Replace("{id}", showContent.ID.ToString());

                                    // Same keyword order and skip rules as the network expansion.
                                    // Here, though, continue leaves the whole row, not one show,
                                    // and any row entry already added stays in the lists.
                                    if (urlString.ToLowerInvariant().Contains("livecam"))
                                    {
                                        LiveStreamService liveStreamService = new LiveStreamService();
                                        showContent.live_stream_list = liveStreamService.GetRelatedContent(LiveStream.Category, showContent.ID);

                                        if (showContent.live_stream_list == null || showContent.live_stream_list.Count == 0)
                                        { continue; }
                                    }
                                    else if (urlString.ToLowerInvariant().Contains("photos"))
                                    {
                                        GalleryController galleryController = new GalleryController();
                                        showContent.gallery_list = galleryController.GetRelated(Gallery.Category, showContent.ID, 0, 0);

                                        if (showContent.gallery_list == null || showContent.gallery_list.Count == 0 || showContent.gallery_list[0].cms_name == "FAILED")
                                        { continue; }
                                    }
                                    else if (urlString.ToLowerInvariant().Contains("videos"))
                                    {
                                        VideoController videoController = new VideoController();
                                        showContent.video_list = videoController.GetRelated(Video.Category, showContent.ID, 0, 0);

                                        if (showContent.video_list == null || showContent.video_list.Count == 0 || showContent.video_list[0].cms_name == "FAILED")
                                        { continue; }

                                        foreach (Video vid in showContent.video_list)
                                        {
                                            string strFriendLyURLVideo = Hlpr.CleanUpFriendlyURL(vid.friendly_url, vid.display_name_headline);
                                            
                                            sitemap_urls.Add(HttpUtility.HtmlEncode(specificShow + "/" + strFriendLyURLVideo + "/" + vid.id));

                                            // A new node for each video, so the row entry already
                                            // in sitemap_nodes is left unchanged.
                                            node = new sitemap_node();
                                            node.loc = HttpUtility.HtmlEncode(specificShow + "/" + strFriendLyURLVideo + "/" + vid.id);
                                            node.last_modified = vid.modifydate.ToString("yyyy-MM-dd");
                                            sitemap_nodes.Add(node);
                                        }

                                        // Suppresses the show-level entry once the per-video
                                        // entries are written.
                                        blnDone = true;
                                    }
                                    else if (urlString.ToLowerInvariant().Contains("hosts"))
                                    {
                                        PersonalityController personalityController = new PersonalityController();
                                        showContent.personality_list = personalityController.GetRelated(Personality_Host.Category, showContent.ID, 0, 0);

                                        if (showContent.personality_list == null || showContent.personality_list.Count == 0 || showContent.personality_list[0].cms_name == "FAILED")
                                        { continue; }
                                    }
                                    else if (urlString.ToLowerInvariant().Contains("podcast"))
                                    {
                                        PodCastController podcastController = new PodCastController();
                                        showContent.podcast_list = podcastController.GetRelated(PodCast.Category, showContent.ID, 0);

                                        if (showContent.podcast_list == null || showContent.podcast_list.Count == 0 || showContent.podcast_list[0].cms_name == "FAILED")
                                        { continue; }
                                    }
                                    else if (urlString.ToLowerInvariant().Contains("content-id"))
                                    {
                                        // Sponsor and social pages fill {content-id} as in the
                                        // network branch, and continue here drops the rest of the
                                        // row.
                                        if (urlString.ToLowerInvariant().Contains("sponsor"))
                                        {
                                            showContent.sponsor_list = database.GetRelated(ContentPage.Category, showContent.ID, 9).ToContentPages();
                                            if (showContent.sponsor_list != null && showContent.sponsor_list.Count > 0)
                                            {
                                                specificShow = specificShow.Replace("{content-id}", showContent.sponsor_list[0].id.ToString());
                                            }
                                            else { continue; }
                                        }
                                        if (urlString.ToLowerInvariant().Contains("social"))
                                        {
                                            showContent.social_list = database.GetRelated(ContentPage.Category, showContent.ID, 11).ToContentPages();
                                            if (showContent.social_list != null && showContent.social_list.Count > 0)
                                            {
                                                specificShow = specificShow.Replace("{content-id}", showContent.social_list[0].id.ToString());
                                            }
                                            else { continue; }
                                        }
                                    }

                                    // The expanded URL is added only when the row's own URL was
                                    // not, i.e. when the row had a "{" placeholder or failed the
                                    // filter above.
                                    if (!blnDone)
                                    {
                                        sitemap_urls.Add(HttpUtility.HtmlEncode(specificShow));

                                        node = new sitemap_node();
                                        node.loc = HttpUtility.HtmlEncode(specificShow);
                                        sitemap_nodes.Add(node);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Articles are added only for these three site types and only after all sitemap rows,
            // so they come last in both lists.
            if (siteGroup.website_type.ToLowerInvariant() == "magazine" || siteGroup.website_type.ToLowerInvariant() == "magazinepremium" || siteGroup.website_type.ToLowerInvariant() == "microsite")
            {
                // Columns used here: 0 ID, 1 title, 2 alt text, 3 URL, 5 image, 6 caption, 7 image
                // title, 8 modified date.
                DataTable contentTable = database.Sproc("get_sitemap_urls_articles")
                    .Parameter("@websiteID", intWebsite)
                    .GetTable();

                Helper hlpr = new Helper();

                foreach (DataRow dr in contentTable.Rows)
                {
                    string urlString = dr[3].ToStringOrNull();
                    // An editorial URL with an empty slug segment is rebuilt from the title and
                    // ID. Example: title "Spring Menu" and ID 812 give "/editorial/<slug>/812".
                    if (urlString.Contains("/editorial//"))
                    {
                        urlString = "/editorial/" + hlpr.CleanUpFriendlyURL("", dr[1].ToStringOrNull()) + "/" + dr[0].ToStringOrNull();
                    }
                    // CleanUpURL runs on every article URL, whether rebuilt or not, before the
                    // emptiness check.
                    urlString = hlpr.CleanUpURL(urlString);
                    if (urlString.Length > 0)
                    {
                        if (urlString[0].ToStringOrNull() != "/" && !urlString.Contains("http"))
                        {
                            urlString = "/" + urlString;
                        }

                        // Unlike the row loop, there is no exception for "//" here, so any URL
                        // without "http" gets baseUrl in front.
                        if (!urlString.Contains("http"))
                        {
                            urlString = baseUrl + urlString;
                        }

                        if (protocol == "https")
                        {
                            urlString = urlString.Replace("http:", "https:");
                        }

                        sitemap_urls.Add(HttpUtility.HtmlEncode(urlString));

                        sitemap_node node = new sitemap_node();
                        sitemap_image siteImage = new sitemap_image();

                        // Each column is copied to a string with control characters stripped, so
                        // titles and captions reach the sitemap without them. Null columns stay
                        // null.
                        string[] arrData = new string[dr.ItemArray.Length];

                        for (int i = 0; i < dr.ItemArray.Length; i++)
                        {
                            arrData[i] = dr[i].ToStringOrNull();
                            if(arrData[i] != null) arrData[i] = new String(arrData[i].Where(c => !Char.IsControl(c)).ToArray());
                        }

                        string titleValue = arrData[1].ToStringOrNull();
                        string altValue = arrData[2].ToStringOrNull();
                        string imageValue = arrData[5].ToStringOrNull();
                        string imageCaptionValue = arrData[6].ToStringOrNull();
                        string imageTitleValue = arrData[7].ToStringOrNull();

                        DateTime modifiedDate = arrData[8].ToDate();

                        int startIndx = 0;
                        int endIndx = 0;

                        string imgNameTicker = "";
                        string imgNameTickerEncoded = "";
                        
                        // Image data is attached only when the image value is non-empty and ends
                        // up containing "http".
                        if (imageValue != null && imageValue.Length > 0)
                        {
                            if (!imageValue.Contains("http") && imageValue.Contains("//"))
                            {
                                imageValue = protocol + ":" + imageValue;
                            }
                            // Images on the site's own host move to photo_base_url when one is
                            // set, and are then switched to https. The host match ignores case.
                            if (imageValue.ToLowerInvariant().Contains(siteGroup.url.ToLowerInvariant()) && siteGroup.photo_base_url != null && siteGroup.photo_base_url != "")
                                imageValue = imageValue.Replace(siteGroup.url, siteGroup.photo_base_url).Replace("http://", "https://");

                            if (imageValue.Contains("http"))
                            {
                                //image name
                                startIndx = imageValue.LastIndexOf("/");
                                endIndx = imageValue.Length;

                                // Only the file name after the last "/" is URL-encoded, so "my
                                // photo.jpg" becomes "my+photo.jpg" and the rest of the path stays
                                // as it was.
                                imgNameTicker = imageValue.Substring(startIndx + 1);
                                imgNameTickerEncoded = HttpUtility.UrlEncode(imgNameTicker);
                                siteImage.loc = imageValue.Replace(imgNameTicker, imgNameTickerEncoded);
                                
                                // The caption is the image caption if there is one, otherwise the
                                // article's alt text; with neither, it stays unset.
                                if (imageCaptionValue != null && imageCaptionValue.Length > 0)
                                {
                                    siteImage.caption = imageCaptionValue;
                                }
                                else
                                {
                                    if (altValue != null && altValue.Length > 0)
                                    {
                                        siteImage.caption = altValue;
                                    }
                                }

                                // The title is the image title if there is one, otherwise the
                                // article title.
                                if (imageTitleValue != null && imageTitleValue.Length > 0)
                                {
                                    siteImage.title = imageTitleValue;
                                }
                                else
                                {
                                    if (titleValue != null && titleValue.Length > 0)
                                    {
                                        siteImage.title = titleValue;
                                    }
                                }
                                node.image = siteImage;
                            }
                        }


                        node.loc = HttpUtility.HtmlEncode(urlString);
                        // The date comes from column 8 and is written as yyyy-MM-dd.
                        node.last_modified = modifiedDate.ToString("yyyy-MM-dd");
                        sitemap_nodes.Add(node);
                    }
                }
            }
        }
    }
}
