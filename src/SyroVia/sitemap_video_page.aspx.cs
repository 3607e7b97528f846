/*
 * Collects video sitemap entries each time the page loads. It looks up the configured website and
 * URL scheme, reads rows from get_sitemap_urls_videos, and repairs page URLs whose friendly-name
 * segment is empty or holds punctuation. Relative URLs are then made absolute against baseUrl. A
 * node with a video object goes into sitemap_nodes only when the row supplies a content URL,
 * thumbnail, title and description. sitemap_urls is not filled here.
 */
using System;
using System.Collections.Generic;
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
using System.Text.RegularExpressions;

namespace SyroVia
{
    public partial class sitemap_video_page : System.Web.UI.Page
    {
        public List<string> sitemap_urls = new List<string>();
        public List<sitemap_node> sitemap_nodes = new List<sitemap_node>();
        public List<string> sitemap_urls_articles = new List<string>();

        /// <summary>
        /// Scheme plus host from the http_status setting, put in front of relative video URLs.
        /// </summary>
        public string baseUrl;

        protected void Page_Load(object sender, EventArgs e)
        {
            int intWebsite = ConfigurationManager.AppSettings["WebsiteId"].ToInt(0);

            Database database = new Database();
            Website siteGroup = database.Get(intWebsite).ToWebsite();

            string strSettingGroup = "GroupSettings" + intWebsite;

            GroupSettings groupSettings = new GroupSettings();
            List<GroupSetting> Gsettings = groupSettings.GetByGroup(siteGroup.settings_key);

            // Same lookup as the main sitemap: the first http_status key, matched ignoring case,
            // with "http" when it is missing.
            GroupSetting groupSetting = Gsettings.FirstOrDefault(f => f.Key.ToUpper() == "http_status".ToUpper());
            string protocol = (groupSetting == null) ? "http" : groupSetting.Value.ToString();

            baseUrl = protocol + "://" + siteGroup.url;


            Helper hlpr = new Helper();

            DataTable videoTable = database.Sproc("get_sitemap_urls_videos")
                .Parameter("@websiteID", intWebsite)
                .GetTable();

            // Columns used: 1 title, 3 thumbnail, 4 page URL, 7 content URL, 8 description, 9
            // friendly URL.
            foreach (DataRow dr in videoTable.Rows)
            {
                string urlString = dr[4].ToStringOrNull();

                if (urlString.Length > 0)
                {
                    #region verify no invalid URL's due to character replacemnts
                    

                    // With no friendly URL the page URL has a "//" where the slug belongs. The
                    // scheme is taken off first so its own "//" is not replaced too, and is put
                    // back afterwards.
                    if (dr[9] == DBNull.Value || dr[9].ToString().Length == 0)
                    {
                        bool hasHttp = false;
                        bool hasHttps = false;
                        if (urlString.Contains("http://"))
                        {
                            urlString = urlString.Replace("http://", "");
                            hasHttp = true;
                        }
                        if (urlString.Contains("https://"))
                        {
                            urlString = urlString.Replace("https://", "");
                            hasHttps = true;
                        }
                        //fix empty friendly url

                        string cleanUrl = hlpr.CleanUpFriendlyURL(dr[9].ToString(), dr[1].ToString());
                        urlString = urlString.Replace("//", "/{0}/".Plug(cleanUrl));
                        urlString = (hasHttp) ? "http://" + urlString 
                                       : (hasHttps) ? "https://" + urlString 
                                                    : urlString;
                    }

                    // A stored friendly URL containing spaces, quotes, slashes or other listed
                    // punctuation is replaced in the page URL by its cleaned form. For example,
                    // "Game Day: Recap" gives way to the slug CleanUpFriendlyURL makes from it.
                    if (dr[9] != DBNull.Value && dr[9].ToString().Length > 0)
                    {
                        string pattern = "[' ,&:?/\".; !()“”]";
                        Regex regex = new Regex(pattern);
                        if (regex.IsMatch(dr[9].ToString()))
                        {
                            string cleanUrl = hlpr.CleanUpFriendlyURL(dr[9].ToString(), dr[1].ToString());
                            //fix friendly url
                            urlString = urlString.Replace(dr[9].ToString(), cleanUrl);
                        }
                    }
                    #endregion
                    // From here the URL is made absolute as in the main sitemap: a leading slash,
                    // then baseUrl unless it contains "http", then "http:" switched to "https:" on
                    // https sites.
                    if (urlString[0].ToStringOrNull() != "/" && !urlString.Contains("http"))
                    {
                        urlString = "/" + urlString;
                    }

                    if (!urlString.Contains("http"))
                    {
                        urlString = baseUrl + urlString;
                    }

                    if (protocol == "https")
                    {
                        urlString = urlString.Replace("http:", "https:");
                    }

                    sitemap_node node = new sitemap_node();
                    sitemap_video_obj video_node = new sitemap_video_obj();

                    string thumbnail_loc_value = dr[3].ToStringOrNull();
                    string title_loc_value = dr[1].ToStringOrNull();
                    // The description falls back to the title when column 8 is null or empty.
                    string description_loc_value = (dr[8] != DBNull.Value && dr[8].ToString() != "") ? dr[8].ToStringOrNull() : dr[1].ToStringOrNull();
                    string content_loc_value = dr[7].ToStringOrNull();

                    // Rows without a content URL add no node.
                    if (!string.IsNullOrEmpty(content_loc_value))
                    {
                        video_node.content_loc = content_loc_value;

                        if (thumbnail_loc_value.Length > 0)
                        {
                            video_node.thumbnail_loc = thumbnail_loc_value;
                        }
                        if (title_loc_value.Length > 0)
                        {
                            video_node.title = title_loc_value;
                        }
                        if (description_loc_value.Length > 0)
                        {
                            video_node.description = description_loc_value;
                        }
                        else
                        {
                            if(title_loc_value.Length > 0)
                            {
                                video_node.description = title_loc_value;
                            }
                        }

                        // All four fields must be set, so a row with an empty thumbnail or an
                        // empty title is left out.
                        if (video_node.content_loc != null && video_node.thumbnail_loc != null && video_node.title != null && video_node.description != null)
                        {
                            node.video = video_node;
                            node.loc = HttpUtility.HtmlEncode(urlString);
                            sitemap_nodes.Add(node);
                        }
                    }
                }
            }
        }
    }
}
