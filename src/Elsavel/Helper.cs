/*
 * Builds the site's slug-style paths for articles, magazine issues, listing pages, shows and
 * videos, each running its text through CleanUpFriendlyURL, which either filters and URL-encodes a
 * stored slug or derives one from a title. The remaining Helper members fill ad-tag placeholders,
 * read related rows through Database, and fill submenu and tertiary-menu controls from a listing
 * page or from a video's genre listings. They also create folders, copy a story row into a history
 * table and fetch a URL over HTTP. Log4NetLog adapts log4net to ILog, and LogFactory hands out one
 * shared instance. Pager works out page count and left/right flags for a page, and Pager7 turns
 * each GoTo into a list of previous, page, gap and next elements.
 */
using log4net;
using SyroVia;
using SyroVia.Controls;
using SyroVia.Web;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Runtime.Remoting.Messaging;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Configuration;
using System.Web.Management;
using System.Web.Script.Serialization;
using System.Web.UI;
using Elsavel.Data;

namespace Elsavel
{
    /// <summary>
    /// Has no fields, so the new Helper instances that some methods create for themselves behave
    /// exactly like this one.
    /// </summary>
    public class Helper
    {
        /// <summary>
        /// Joins byline and posted date as "Byline - Mar 5". A null or empty byline with
        /// display_posted_date 1 gives just "Mar 5". Any other display_posted_date gives only the
        /// byline, or "" if that is blank too. The month name follows the current culture.
        /// </summary>
        public string SetUpBylineAndPostedDate(ArticleListing a)
        {
            string strFinal = "";
            bool hasByline = false;
            if (a.byline != null && a.byline != "")
            {
                strFinal = a.byline;
                hasByline = true;
            }
            if (a.display_posted_date == 1)
            {
                DateTime pd = a.posted_date_;
                if (hasByline)
                {
                    strFinal += " - ";
                }

                strFinal += a.posted_date_.ToString("MMM d");
            }

            return strFinal;
        }

        /// <summary>
        /// Never returns null: a null or empty byline becomes "".
        /// </summary>
        public string SetUpBylineOnly(ArticleListing a)
        {
            string strFinal = "";
            if (a.byline != null && a.byline != "")
            {
                strFinal = a.byline;
            }

            return strFinal;
        }

        /// <summary>
        /// Produces "/editorial/{slug}/{id}"; with a blank friendly_url and link_headline "Q&amp;A:
        /// Tips", the slug becomes "q-a-tips", giving "/editorial/q-a-tips/42" for id 42.
        /// </summary>
        public string GenerateEditorialFriendlyURL(ArticleListing al)
        {
            string sURL = "/editorial/";

            string friendlyurlstring = CleanUpFriendlyURL(al.friendly_url, al.link_headline);
            string articleID = al.id.ToString();
            sURL = sURL + friendlyurlstring + "/" + articleID;
            return sURL;
        }

        /// <summary>
        /// Same shape as the editorial path under "/magazine-issue/", with the issue's own
        /// friendly_url, headline and id.
        /// </summary>
        public string GenerateMagIssueFriendlyURL(MagazineIssue issue)
        {
            string sURL = "/magazine-issue/";

            string friendlyurlstring = CleanUpFriendlyURL(issue.friendly_url, issue.link_headline);
            string issueID = issue.id.ToString();
            sURL = sURL + friendlyurlstring + "/" + issueID;
            return sURL;
        }

        /// <summary>
        /// Null fields are swapped for "not-set" and "hl-not-set" before cleaning, so
        /// CleanUpFriendlyURL always receives strings. Because "not-set" is not blank, a null
        /// friendly_url makes the slug come from "not-set" rather than from the headline.
        /// </summary>
        public string GenerateListingFriendlyURL(ListingPage lp)
        {
            string sURL = "/listing/";

            string friendlyUrl = "not-set";
            string headline = "hl-not-set";
            if (lp.friendly_url != null)
            {
                friendlyUrl = lp.friendly_url;
            }
            if (lp.link_headline != null)
            {
                headline = lp.link_headline;
            }

            string friendlyurlstring = CleanUpFriendlyURL(friendlyUrl, headline);
            string listingPageID = lp.id.ToString();
            sURL = sURL + friendlyurlstring + "/" + listingPageID;
            return sURL;
        }

        /// <summary>
        /// Chooses the listing page for the article's category, with the sub content type taking
        /// priority over the content type. If both are 0 or less, lp stays a fresh ListingPage, and
        /// the pill is built from its unset fields.
        /// </summary>
        public Pill GetPillTextAndLink(ArticleListing al)
        {
            Database db = new Database();

            Pill pi = new Pill();
            ListingPage lp = new ListingPage();
            Helper hp = new Helper();

            if (al.article_sub_content_type > 0)
            {
                // Looks up the listing page related to the sub content type id; the same lookup
                // follows for the content type.
                lp = db.GetRelated(Elsavel.Data.ListingPage.Category, al.article_sub_content_type, -1).ToListingPage();
            }
            else if (al.article_content_type > 0)
            {
                lp = db.GetRelated(Elsavel.Data.ListingPage.Category, al.article_content_type, -1).ToListingPage();
            }

            string sURL = hp.GenerateListingFriendlyURL(lp);
            pi.DisplayText = lp.link_headline;
            pi.LinkUrl = sURL;

            return pi;

        }

        /// <summary>
        /// Only the first subgenre topic is used. With no topics, the pill comes back with
        /// DisplayText and LinkUrl unset. LinkUrl here is the bare cleaned slug, not a "/listing/"
        /// path.
        /// </summary>
        public Pill GetVideoPillTextAndLink(Video vid)
        {
            Pill pi = new Pill();
            Helper hp = new Helper();

            if (vid.subgenretopic_list != null && vid.subgenretopic_list.Count > 0)
            {
                // get the link from the category in the url
                string sURL = hp.CleanUpFriendlyURL(vid.subgenretopic_list[0].url, vid.subgenretopic_list[0].display_name_headline);

                pi.DisplayText = vid.subgenretopic_list[0].display_name_headline;
                pi.LinkUrl = sURL;
            }

            return pi;

        }

        /// <summary>
        /// Produces "/show/{slug}/{ID}", e.g. "/show/my-show/7".
        /// </summary>
        public string GenerateShowFriendlyURL(Elsavel.Data.Show sh)
        {
            string sURL = "/show/";

            string friendlyurlstring = CleanUpFriendlyURL(sh.FriendlyUrl, sh.Title);
            string showID = sh.ID.ToString();
            sURL = sURL + friendlyurlstring + "/" + showID;
            return sURL;
        }

        /// <summary>
        /// Places the ID after a "videos" segment, e.g. "/show/my-show/videos/7".
        /// </summary>
        public string GenerateShowVideoFriendlyURL(Elsavel.Data.Show sh)
        {
            string sURL = "/show/";

            string friendlyurlstring = CleanUpFriendlyURL(sh.FriendlyUrl, sh.Title);
            string showID = sh.ID.ToString();
            sURL = sURL + friendlyurlstring + "/videos/" + showID;
            return sURL;
        }

        /// <summary>
        /// Carries no ID and ends with a slash, e.g. "/show/my-show/".
        /// </summary>
        public string GenerateBaseShowFriendlyURL(Elsavel.Data.Show sh)
        {
            string sURL = "/show/";

            string friendlyurlstring = CleanUpFriendlyURL(sh.FriendlyUrl, sh.Title);
            sURL = sURL + friendlyurlstring + "/";
            return sURL;
        }

        /// <summary>
        /// Puts the slug and ID into the {0} and {1} slots, e.g. "/onlineexclusive/my-show/7".
        /// </summary>
        public string GenerateOnlineExclusiveNetworkFriendlyURL(Elsavel.Data.Show sh)
        {
            string _title = CleanUpFriendlyURL(sh.FriendlyUrl, sh.Title);
            string showID = sh.ID.ToString();

            return "/onlineexclusive/{0}/{1}".Plug(_title, showID);
        }

        public string GenerateOnlineExclusivePremiumFriendlyURL(Elsavel.Data.Show sh)
        {
            string _title = CleanUpFriendlyURL(sh.FriendlyUrl, sh.Title);
            string showID = sh.ID.ToString();
            return "/onlineexclusivepremium/{0}/{1}".Plug(_title, showID);
        }

        /// <summary>
        /// Combines show and video parts, e.g.
        /// "/onlineexclusivepremium/my-show/7/videos/my-clip/99"; each slug is cleaned on its own.
        /// </summary>
        public string GenerateOnlineExclusivePremiumFriendlyVideoURL(Elsavel.Data.Show sh, Elsavel.Data.Video vid)
        {
            string _title = CleanUpFriendlyURL(sh.FriendlyUrl, sh.Title);
            string showID = sh.ID.ToString();
            string vidFriendly = CleanUpFriendlyURL(vid.friendly_url, vid.link_headline);
            string vidID = vid.id.ToString();
            return "/onlineexclusivepremium/{0}/videos/{1}/{2}/{3}".Plug(_title, showID, vidFriendly, vidID);
        }

        /// <summary>
        /// Lowercases and then removes apostrophes, question marks, dots, semicolons, exclamation
        /// marks and curly quotes. Spaces, commas, ampersands, colons and straight double quotes
        /// become dashes. Unlike CleanUpFriendlyURL, it leaves "/" and parentheses in place.
        /// </summary>
        public string CleanUpURL(string url)
        {
            string finalUrl = "";

            // full url helper would fail if "/" was in the text
            string tempUrl = url;
            tempUrl = url.ToLower()
                    .Replace("'", "")
                    .Replace(" ", "-")
                    .Replace(",", "-")
                    .Replace("&", "-")
                    .Replace(":", "-")
                    .Replace("?", "")
                ;

            tempUrl = tempUrl.Replace('"', '-')
                            .Replace(".", "")
                            .Replace(";", "")
                            .Replace("!", "")
                            .Replace("“", "")
                            .Replace("”", "")
                ;

            // Collapses doubled dashes, e.g. "Q&A: Tips" becomes "q-a:-tips", then "q-a--tips",
            // and ends as "q-a-tips".
            int count1 = tempUrl.AllIndexesOf("--").Count;
            if (count1 > 0)
            {
                tempUrl = tempUrl.Replace("--", "-");
                count1 = tempUrl.AllIndexesOf("--").Count;
                if (count1 > 0)
                {
                    CleanUpFriendlyURL("", tempUrl);
                }
            }

            return tempUrl;
        }

        /// <summary>
        /// A friendly URL string with any non-whitespace text wins: it is filtered and URL-encoded,
        /// and the title is ignored. Otherwise the slug is built from the title with the same rules
        /// as CleanUpURL, plus "/" turned into a dash and parentheses removed.
        /// </summary>
        public string CleanUpFriendlyURL(string friendlyurlstring, string title)
        {
            string finalUrl = "";

            // The filter runs on the raw argument before the blank test, so its result is only
            // kept in the else branch.
            finalUrl = friendlyurlstring.KeepLettersNumbersDotsDashesUnderscores();
            // if there is not a friendlyurl string use the title instead
            if (string.IsNullOrEmpty((friendlyurlstring)) || string.IsNullOrWhiteSpace(friendlyurlstring))
            {
                // title must not be null whenever friendlyurlstring is blank, because ToLower is
                // called on it.
                finalUrl = title.ToLower()
                    .Replace("'", "")
                    .Replace(" ", "-")
                    .Replace(",", "-")
                    .Replace("&", "-")
                    .Replace(":", "-")
                    .Replace("?", "")
                    .Replace("/", "-")
                ;

                finalUrl = finalUrl.Replace('"', '-')
                                .Replace(".", "")
                                .Replace(";", "")
                                .Replace("!", "")
                                .Replace("(", "")
                                .Replace(")", "")
                                .Replace("“", "")
                                .Replace("”", "")
                    ;

                // Recurses with an empty friendly string until no "--" is left. For example, "Rock
                // & Roll" becomes "rock---roll", then "rock--roll", and the recursive pass returns
                // "rock-roll". Each pass shortens the text, so the recursion ends.
                int count1 = finalUrl.AllIndexesOf("--").Count;
                if (count1 > 0)
                {
                    finalUrl = finalUrl.Replace("--", "-");
                    count1 = finalUrl.AllIndexesOf("--").Count;
                    if (count1 > 0)
                    {
                        finalUrl = CleanUpFriendlyURL("", finalUrl);
                    }
                }

            }
            else
            {
               // Only the stored-slug path is URL-encoded; title-derived slugs are returned as
               // cleaned.
               finalUrl = HttpUtility.UrlEncode(finalUrl);
            }

            return finalUrl;
        }

        /// <summary>
        /// Returns seven upper-case short weekday names starting with today, e.g. on a Wednesday
        /// "WED", "THU" … "TUE", in the current culture's abbreviations.
        /// </summary>
        public List<string> GetWeekDayList()
        {

            List<string> wdl = new List<string>();

            for (int i = 0; i < 7; i++)
            {
                // Round-trips today's date through its short string form before adding i days; the
                // clock is re-read on every pass.
                string dateToday = DateTime.Now.ToShortDateString();
                DateTime dt1 = dateToday.ToDate().AddDays(i);
                string wd = dt1.ToString("ddd");
                wdl.Add(wd.ToUpper());
            }

            return wdl;
        }

        /// <summary>
        /// Each Replace* method swaps one double-brace placeholder in the ad-tag text. If the
        /// placeholder is absent, the text comes back unchanged.
        /// </summary>
        public string ReplaceAdTagDynamicArticleIdString(string orig_AdTagDFP, string article_id_string)
        {
            return orig_AdTagDFP.Replace("{{article_id_dynamic}}", article_id_string);
        }

        /// <summary>
        /// Sets adtagDFP to its text with {{sect_value_dynamic}} filled in, so adtag.adtagDFP must
        /// not be null.
        /// </summary>
        public AdTagsDisplay ReplaceAdTagDynamicSection(AdTagsDisplay adtag, string dynamic_sections)
        {
            AdTagsDisplay displayAdTag = adtag;

            displayAdTag.adtagDFP = adtag.adtagDFP.Replace("{{sect_value_dynamic}}", dynamic_sections);

            return displayAdTag;
        }

        public string ReplaceAdTagDynamicSectionString(string orig_AdTagDFP, string dynamic_sections)
        {
            return orig_AdTagDFP.Replace("{{sect_value_dynamic}}", dynamic_sections);
        }

        /// <summary>
        /// Fills {{show_value_dynamic}} despite the dynamic_sections parameter name.
        /// </summary>
        public string ReplaceAdTagDynamicShowString(string orig_AdTagDFP, string dynamic_sections)
        {
            return orig_AdTagDFP.Replace("{{show_value_dynamic}}", dynamic_sections);
        }

        /// <summary>
        /// Object form of the show fill: adtagDFP gets {{show_value_dynamic}} replaced.
        /// </summary>
        public AdTagsDisplay ReplaceAdTagDynamicShow(AdTagsDisplay adtag, string dynamic_sections)
        {
            AdTagsDisplay displayAdTag = adtag;

            displayAdTag.adtagDFP = adtag.adtagDFP.Replace("{{show_value_dynamic}}", dynamic_sections);

            return displayAdTag;
        }

        /// <summary>
        /// Object form that fills {{camp_value_dynamic}} in adtagDFP.
        /// </summary>
        public AdTagsDisplay ReplaceAdTagDynamicCamp(AdTagsDisplay adtag, string dynamic_sections)
        {
            AdTagsDisplay displayAdTag = adtag;

            displayAdTag.adtagDFP = adtag.adtagDFP.Replace("{{camp_value_dynamic}}", dynamic_sections);

            return displayAdTag;
        }

        public string ReplaceAdTagDynamicCampString(string orig_AdTagDFP, string dynamic_sections)
        {
            return orig_AdTagDFP.Replace("{{camp_value_dynamic}}", dynamic_sections);
        }

        /// <summary>
        /// Every row overwrites URL, so the last row's URL wins, and "" comes back when there are
        /// no rows. A DBNull value turns into an empty string through ToString.
        /// </summary>
        public string getAdTagUrl(int category, int id, DateTime expiration)
        {
            Database db = new Database();

            DataTable dt = db.GetRelatedCached(category, id, expiration);

            string URL = "";

            foreach (DataRow row in dt.Rows)
            {
                if (row["URL"].ToString() != null)
                {
                    URL = row["URL"].ToString();
                }
            }

            return URL;
        }

        /// <summary>
        /// Same pattern as getAdTagUrl for the ID column: the last row wins, and 0 comes back when
        /// there are no rows.
        /// </summary>
        public int getVideoAdTagID(int category, int id, DateTime expiration)
        {
            Database db = new Database();

            DataTable dt = db.GetRelatedCached(category, id, expiration);

            int ID = 0;

            foreach (DataRow row in dt.Rows)
            {
                if (row["ID"].ToString() != null)
                {
                    ID = row["ID"].ToInt();
                }
            }

            return ID;
        }

        /// <summary>
        /// Only teasers of 95 or more characters are cut, at the first space found at or after
        /// index 95. For a 120-character teaser with spaces at 93 and 101, the first 101 characters
        /// come back. A teaser of exactly 95 characters, or one with no later space, is returned
        /// whole, and a null teaser stays null.
        /// </summary>
        public string TruncateTeaser(ArticleListing a)
        {
            if (a.teaser != null && a.teaser.Length >= 95)
            {
                if (a.teaser.IndexOf(" ", 95) > 0)
                {
                    //Take the truncated string
                    return a.teaser.Substring(0, a.teaser.IndexOf(" ", 95)); ;
                }
                else
                {
                    return a.teaser;
                }
            }
            else
            {
                return a.teaser;
            }

        }

        /// <summary>
        /// Reads the customErrors section and returns the redirect for status 404. The config must
        /// contain a 404 error entry, or the Redirect read fails.
        /// </summary>
        public string GetRedirect404Path()
        {
            var section = (CustomErrorsSection)System.Configuration.ConfigurationManager.GetSection("system.web/customErrors");

            return section.Errors.Get("404").Redirect;
        }

        /// <summary>
        /// Splits on single spaces and keeps at most the first five pieces, in order. Repeated
        /// spaces yield empty strings that count toward the five, e.g. "red  car" gives "red", "",
        /// "car". A null argument throws.
        /// </summary>
        public List<string> getSearchTerms(string _search_terms)
        {
            List<string> terms = new List<string>();

            string[] sterms = _search_terms.Split(' ');
            int count = 0;
            string term1;
            string term2;
            string term3;
            string term4;
            string term5 = "";
            foreach (string t in sterms)
            {
                if (count == 0)
                {
                    term1 = sterms[0];
                    terms.Add(term1);
                }
                else if (count == 1)
                {
                    term2 = sterms[1];
                    terms.Add(term2);
                }
                else if (count == 2)
                {
                    term3 = sterms[2];
                    terms.Add(term3);
                }
                else if (count == 3)
                {
                    term4 = sterms[3];
                    terms.Add(term4);
                }
                else if (count == 4)
                {
                    term5 = sterms[4];
                    terms.Add(term5);
                }

                count++;
            }

            return terms;

        }

        /// <summary>
        /// Returns the inner content of each anchor, not its href. Only lower-case "&lt;a " tags
        /// with an attribute match, and "." does not cross newlines, so anchors whose content spans
        /// lines are skipped. The lazy match stops at the first "&lt;/a&gt;".
        /// </summary>
        public List<string> GetHyperLinksInString(string story)
        {
            List<string> links = new List<string>();
            List<string> list = Regex.Matches(story, "<a [^>]*>(.*?)</a>")
                     .Cast<Match>()
                     .Select(m => m.Groups[1].Value)
                     .ToList();

            foreach (string link in list)
            {
                links.Add(link);
            }
            return links;
        }

        /// <summary>
        /// Formats the start publish date as "MMM d". When the video has a positive website id and
        /// the controller returns an array, the first site's name is prefixed, e.g. "SiteName - Mar
        /// 5".
        /// </summary>
        public string FormatVideoDate(Video v)
        {
            string display_date = "";
            string display_website = "";

            string sPubDate = v.startpublishdate.ToString("MMM d");
            display_date = sPubDate;

            WebsiteController kaptureWC = new WebsiteController();
            if (v.website > 0)
            {
                Website[] websites = kaptureWC.Get(v.website);

                if (websites != null)
                {
                    display_website = websites[0].display_name_headline;

                    display_date = display_website + " - " + display_date;
                }
            }

            return display_date;
        }

        public string FormatEditorialLink(ArticleListing a)
        {
            Helper h = new Helper();
            return h.GenerateEditorialFriendlyURL(a);
        }

        public string FormatByline(ArticleListing a)
        {
            Helper h = new Helper();
            return h.SetUpBylineAndPostedDate(a);
        }

        /// <summary>
        /// Returns only the cleaned slug, with no leading path.
        /// </summary>
        public string FormatVideoLink(Video v)
        {
            Helper h = new Helper();

            return h.CleanUpFriendlyURL(v.friendly_url, v.display_name_headline);
        }

        /// <summary>
        /// Requires genre_list to hold at least one entry and returns the first one's link_url.
        /// </summary>
        public string FormatVideoGenre(Video v)
        {
            return v.genre_list[0].link_url;
        }

        /// <summary>
        /// The base and folder are joined with no separator, so CDNBaseUrl must end with one.
        /// Returns true when the folder is created or already exists, and false when creation
        /// throws; each outcome is written to the console.
        /// </summary>
        public bool CreateCDNFolder(string CDNBaseUrl, string foldername)
        {
            string path = CDNBaseUrl + foldername;
            if (!Directory.Exists(path))
            {

                try
                {
                    // Create the folder.
                    Directory.CreateDirectory(path);

                    Console.WriteLine("Path to my file: {0}\n", path);

                    return true;
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Cannot create folder: {0}\n", path);
                    return false;
                }


            }
            else
            {
                Console.WriteLine("File \"{0}\" already exists.", path);
                return true;
            }
        }

        /// <summary>
        /// Same checks as CreateCDNFolder, but returns the outcome message. Every branch assigns
        /// successMsg, so the initial text is never returned.
        /// </summary>
        public string CreateCDNFolderSuccess(string CDNBaseUrl, string foldername)
        {
            string path = CDNBaseUrl + foldername;
            string successMsg = "nothing to see here";
            if (!Directory.Exists(path))
            {

                try
                {
                    // Create the folder.
                    Directory.CreateDirectory(path);

                    successMsg = "Path to my file: {0}\n".Plug(path);
                }
                catch (Exception ex)
                {
                    successMsg = "Cannot create folder: {0}\n".Plug(path);
                }
            }
            else
            {
                successMsg = "File \"{0}\" already exists.".Plug(path);
            }

            return successMsg;
        }

        /// <summary>
        /// Runs get_article_contenttypes for the article and returns each row's contenttype in row
        /// order; with no rows the list is empty.
        /// </summary>
        public List<int> GetArticleContentTypes(int articleID)
        {
            Database db = new Database();

            List<int> ct = new List<int>();

            DataTable dt = db.Sproc("get_article_contenttypes")
                .Parameter("@id", articleID)
                .GetTable();

            foreach (DataRow dr in dt.Rows)
            {
                ct.Add(dr["contenttype"].ToInt());
            }

            return ct;
        }

        /// <summary>
        /// Reads the same contenttype column name from get_article_subcontenttypes.
        /// </summary>
        public List<int> GetArticleSubContentTypes(int articleID)
        {
            Database db = new Database();

            List<int> ct = new List<int>();

            DataTable dt = db.Sproc("get_article_subcontenttypes")
                .Parameter("@id", articleID)
                .GetTable();

            foreach (DataRow dr in dt.Rows)
            {
                ct.Add(dr["contenttype"].ToInt());
            }

            return ct;
        }

        /// <summary>
        /// Copies the current stories row for compassID into compass_transaction_history, tagged
        /// with user, action, revision and the current time. Only update_from, update_to and delete
        /// compute a revision: the table's highest revision for this story plus .001, e.g. 1.002
        /// becomes 1.003. A maximum of 0 stays 0, and other actions store 0.
        /// </summary>
        public int Insert_Compass_History(int compassID, int compass_user_id, string action)
        {
            Database db = new Database();
            int ID = -1;
            double rev = 0.0;
            string sql = "";
            if (action == "update_from" || action == "update_to" || action == "delete")
            {
                sql = "select max(revision) as rev from compass_transaction_history where compassid=" + compassID.ToString();
                rev = db.Query(sql).GetTable().Rows[0]["rev"].ToDouble();
                if (rev > 0) rev = rev + .001;
            }
            // The insert column list and the SELECT list must stay aligned one-to-one. The story's
            // id fills compassID, and sentForIndexing is set to null.
            sql = "insert into compass_transaction_history(userid, action, revision, transdate, sentForIndexing,[compassID],[Category],[Filename],[LinkLine],[Headline],[Byline],[ColumnistPhoto],[PhotoUrl],[PhotoCaption],[PhotoHeight],[PhotoWidth],[Largesubhead1],[LargeSubhead],[PhotoUrl1],[SmallSubhead1],[SmallSubhead],[PhotoCaption1],[PhotoHeight1],[PhotoWidth1],[PhotoUrl2],[PhotoCaption2],[PhotoHeight2],[PhotoWidth2],[PhotoUrl3],[PhotoCaption3],[PhotoHeight3],[PhotoWidth3],[Title],[SubTitle],[Keywords],[StringData1],[Date1],[Date2],[Date3],[Date4],[Date5],[Date6],[Date7],[Date8],[StringData2],[StringData3],[StringData4],[StringData5],[StringData6],[StringData7],[Author],[Owner],[Address1],[Address2],[City],[State],[Zipcode],[Country],[Phone],[URL],[intData1],[StringData8],[StringData9],[RealData1],[StringData10],[StringData11],[StringData12],[StringData13],[StringData14],[StringData15],[StringData16],[StringData17],[intData2],[intData3],[intData4],[intdata5],[intdata6],[intData7],[intData8],[realData2],[intData9],[StringData18],[intData10],[Story],[Sequence],[Association],[CreateDate],[ModifyDate],[expireDate],[Active],[Archived],[Locked],[LockedBY],[lastlockdate],[StartPublishDate],[EndPublishDate],[realData3],[reaDaat4],[realData5],[realData6],[realData7],[orig_id])" +
                " SELECT " + compass_user_id.ToString() + ", @action," +
            rev.ToString() +
            @", getdate(), null,
            id, [Category],[Filename],[LinkLine],[Headline],[Byline],[ColumnistPhoto],[PhotoUrl],[PhotoCaption],[PhotoHeight],[PhotoWidth],[Largesubhead1],[LargeSubhead],[PhotoUrl1],[SmallSubhead1],[SmallSubhead],[PhotoCaption1],[PhotoHeight1],[PhotoWidth1],[PhotoUrl2],[PhotoCaption2],[PhotoHeight2],[PhotoWidth2],[PhotoUrl3],[PhotoCaption3],[PhotoHeight3],[PhotoWidth3],[Title],[SubTitle],[Keywords],[StringData1],[Date1],[Date2],[Date3],[Date4],[Date5],[Date6],[Date7],[Date8],[StringData2],[StringData3],[StringData4],[StringData5],[StringData6],[StringData7],[Author],[Owner],[Address1],[Address2],[City],[State],[Zipcode],[Country],[Phone],[URL],[intData1],[StringData8],[StringData9],[RealData1],[StringData10],[StringData11],[StringData12],[StringData13],[StringData14],[StringData15],[StringData16],[StringData17],[intData2],[intData3],[intData4],[intdata5],[intdata6],[intData7],[intData8],[realData2],[intData9],[StringData18],[intData10],[Story],[Sequence],[Association],[CreateDate],[ModifyDate],[expireDate],[Active],[Archived],[Locked],[LockedBY],[lastlockdate],[StartPublishDate],[EndPublishDate],[realData3],[reaDaat4],[realData5],[realData6],[realData7],[orig_id]
            from stories where id=" + compassID;
            // action goes in as a parameter, with null stored as an empty string; the method
            // returns whatever Execute reports.
            ID = db.Query(sql).Parameter("@action", action ?? "").Execute();
            return ID;
        }

        /// <summary>
        /// Converts the first comma-separated piece, e.g. "12,34" gives 12. Because the test is
        /// IndexOf &gt; 0, a string starting with a comma such as ",5" is converted whole.
        /// </summary>
        public int GetIntFromStringorCommaDelimitedString(string _s)
        {
            int finalint = 0;
            if (_s.IndexOf(",") > 0)
            {
                string[] spl = _s.Split(",");

                finalint = spl[0].ToInt();
            }
            else
            {
                finalint = _s.ToInt();
            }

            return finalint;
        }

        /// <summary>
        /// A listing page whose cms_name is not "FAILED" supplies its own submenu: the child items
        /// are loaded by the submenu id, and the submenu name becomes the active label. Otherwise
        /// _videoItem must be non-null: its first subgenre leads through a reverse relation to a
        /// listing page. That page is loaded in full, and its submenu fills the control when it has
        /// child items.
        /// </summary>
        public void SetupSubmenuBreadcrumb(SyroVia.Controls.SubMenuBreadcrumb _SubmenuBreadcrumbControl, ListingPage _listingPage, Video _videoItem = null, string _ActiveMenu = "")
        {
            Database db = new Database();
            SyroVia.Web.ListingPageController lpc = new SyroVia.Web.ListingPageController();
            ListingPage listingfromvideotopic = new ListingPage();
            ListingPage listingfromvideosubgenre = new ListingPage();

            if (_listingPage != null && _listingPage.cms_name != "FAILED")
            {
                if (_listingPage.sub_menu != null)
                {
                    // select * from menu_items where menu_item_parent = _SubMenuID
                    List<MenuItems> tempMen = db.GetRelated(MenuItems.Category, _listingPage.sub_menu.id, -1).ToMenuItemss();

                    _SubmenuBreadcrumbControl.SubActive = _listingPage.sub_menu.display_name_headline;
                    _SubmenuBreadcrumbControl.SubMenuItems = tempMen;
                }
            }
            else
            {
                //check the topics category

                if (_videoItem.subgenre_list != null && _videoItem.subgenre_list.Count > 0)
                {
                    SubGenre sg = _videoItem.subgenre_list[0];
                    // get the listing page based on the id

                    ListingPage lpTopic = db.GetReverseRelated(ListingPage.Category, SubGenre.Category, sg.id, 31).ToListingPage();

                    if (lpTopic != null)
                        listingfromvideosubgenre = lpc.GetFull(lpTopic.id, 1, 1, "", 0);
                }
                if (_videoItem.subgenretopic_list != null && _videoItem.subgenretopic_list.Count > 0)
                {
                    SubGenreTopic sgt = _videoItem.subgenretopic_list[0];
                    // get the listing page based on the id
                    ListingPage lpTopic1 = db.GetReverseRelated(ListingPage.Category, SubGenreTopic.Category, sgt.id, 32).ToListingPage();

                    if (lpTopic1 != null)
                        listingfromvideotopic = lpc.GetFull(lpTopic1.id, 1, 1, "", 0);

                }

                // This variable starts as a new ListingPage, so it is only null here if GetFull
                // returned null.
                if (listingfromvideosubgenre != null)
                {
                    if (listingfromvideosubgenre.sub_menu != null && listingfromvideosubgenre.sub_menu.child_menu_items.Count > 0)
                    {
                        _SubmenuBreadcrumbControl.SubActive = listingfromvideosubgenre.sub_menu.display_name_headline;
                        _SubmenuBreadcrumbControl.SubMenuItems = listingfromvideosubgenre.sub_menu.child_menu_items;
                    }
                }

            }
        }

        /// <summary>
        /// A usable listing page supplies its tertiary items and submenu directly, with active
        /// labels taken from the arguments. For a video, the topic listing's tertiary menu is used
        /// when both it and the subgenre listing's submenu exist. When the topic listing has no
        /// tertiary menu, a fallback runs instead; when the tertiary menu exists but the subgenre
        /// submenu does not, nothing is set.
        /// </summary>
        public void SetupTertiartyMenu(SyroVia.Controls.TertiaryMenuControl _TertiarymenuControl, ListingPage _listingPage, Video _videoItem = null, string _ActiveSubMenuItem = "", string _ActiveTertMenuItem = "")
        {
            Database db = new Database();
            SyroVia.Web.MenuService ms = new SyroVia.Web.MenuService();
            ListingPage listingfromvideotopic = new ListingPage();
            ListingPage listingfromvideosubgenre = new ListingPage();
            SyroVia.Web.ListingPageController lpc = new SyroVia.Web.ListingPageController();
            
            if (_listingPage != null && _listingPage.cms_name != "FAILED")
            {
                if (_listingPage.tertiary_menu != null)
                {
                    List<MenuItems> tempMen = db.GetRelated(MenuItems.Category, _listingPage.tertiary_menu.id, -1).ToMenuItemss();

                    _TertiarymenuControl.MenuItems = tempMen;
                    _TertiarymenuControl.SubActive = _ActiveSubMenuItem;
                    _TertiarymenuControl.SubMenu = _listingPage.sub_menu;
                    _TertiarymenuControl.TertActive = _ActiveTertMenuItem;
                }
            }
            else
            {
                //check the topics category

                if (_videoItem.subgenre_list != null && _videoItem.subgenre_list.Count > 0)
                {
                    SubGenre sg = _videoItem.subgenre_list[0];
                    // get the listing page based on the id

                    ListingPage lpTopic = db.GetReverseRelated(ListingPage.Category, SubGenre.Category, sg.id, 31).ToListingPage();
                    if (lpTopic != null)
                        listingfromvideosubgenre = lpc.GetFull(lpTopic.id, 1, 1, "", 0);
                }
                if (_videoItem.subgenretopic_list != null && _videoItem.subgenretopic_list.Count > 0)
                {
                    SubGenreTopic sgt = _videoItem.subgenretopic_list[0];
                    // get the listing page based on the id
                    ListingPage lpTopic1 = db.GetReverseRelated(ListingPage.Category, SubGenreTopic.Category, sgt.id, 32).ToListingPage();
                    if (lpTopic1 != null)
                        listingfromvideotopic = lpc.GetFull(lpTopic1.id, 1, 1, "", 0);
                    // now take the menu information from the listing page


                }

                // The topic listing supplies the tertiary items and the tertiary menu's name as
                // the active label, while the subgenre listing supplies the submenu.
                if (listingfromvideotopic != null && listingfromvideotopic.tertiary_menu != null)
                {
                    if (listingfromvideotopic.tertiary_menu != null && listingfromvideosubgenre.sub_menu != null)
                    {
                        _TertiarymenuControl.MenuItems = listingfromvideotopic.tertiary_menu.child_menu_items;
                        _TertiarymenuControl.SubActive = _ActiveSubMenuItem;
                        _TertiarymenuControl.TertActive = listingfromvideotopic.tertiary_menu.display_name_headline;
                        _TertiarymenuControl.SubMenu = listingfromvideosubgenre.sub_menu;
                    }
                }
                else
                {
                    // the vide didn't have the listing control in the template, so we need to get find where the video is listed and add that as the fourth menus
                    if(listingfromvideosubgenre != null && listingfromvideosubgenre.sub_menu != null)
                    {
                        // Fallback that follows the subgenre submenu's first item to the listing
                        // page it links to and takes that page's tertiary menu. The subgenre
                        // listing's name is marked as the fourth-level active item.
                        if (listingfromvideosubgenre.sub_menu.child_menu_items != null && listingfromvideosubgenre.sub_menu.child_menu_items.Count > 0)
                        {
                            MenuItems _mi = listingfromvideosubgenre.sub_menu.child_menu_items[0];
                            // The id is the text after the last slash, e.g. "/listing/drama/57"
                            // gives 57. A URL with no slash is converted whole, since -1 + 1 is 0.
                            int _listingpageid = _mi.url.Substring(_mi.url.LastIndexOf("/") + 1).ToInt();
                            if (_listingpageid > 0)
                            {
                                ListingPage lpTopic1 = lpc.GetFull(_listingpageid, 1, 9, "", 0);
                                Menu _ter = lpTopic1.tertiary_menu;
                                if (_ter != null)
                                {
                                    _TertiarymenuControl.MenuItems = _ter.child_menu_items;
                                    _TertiarymenuControl.SubActive = _ActiveSubMenuItem;
                                    _TertiarymenuControl.TertActive = _ter.display_name_headline;
                                    _TertiarymenuControl.FourthActive = listingfromvideosubgenre.display_name_headline;
                                }

                            }
                        }
                    }
                   
                }
            }
        }

        /// <summary>
        /// Falls back to the hero image when the large thumbnail is null or empty; the hero URL may
        /// itself be empty.
        /// </summary>
        public string MissingThumbnailCheck(ArticleListing ritem)
        {
            string img = ritem.large_thumbnail_image_url;

            if (img != null)
            {
                if (img.Length == 0)
                    img = ritem.hero_image_url;
            }
            else
                img = ritem.hero_image_url;

            return img;
        }

        /// <summary>
        /// Null, empty, non-numeric or out-of-range input all give 0, since TryParse leaves 0 on
        /// failure.
        /// </summary>
        public static int getIntOrZero(string StringIn)
        {

            int returnInt = 0;

            bool result = Int32.TryParse(Convert.ToString(StringIn), out returnInt);
            return returnInt;

        }


        /// <summary>
        /// Only the exact string "POST" sends a body: PostData is encoded as UTF-8 form data.
        /// Failures, including non-success HTTP statuses that GetResponse raises as WebException,
        /// are returned as "&lt;exception&gt;…&lt;/exception&gt;" text rather than thrown, so
        /// callers must check for that prefix.
        /// </summary>
        public static string GetResponseAsString(string Url, string Method, string PostData)
        {
            //Calls a web page with the given GET or POST method and returns the response as a string

            try
            {
                // Create the request
                var Request = (HttpWebRequest)WebRequest.Create(Url);

                Request.AllowAutoRedirect = true;
                // Timeout is in milliseconds, so 180000 allows three minutes.
                Request.Timeout = 180000;
                Request.UserAgent = "Mozilla/4.0 (compatible; MSIE 5.01; Windows NT 5.0)";
                Request.PreAuthenticate = true;
                // The process's own Windows credentials answer any authentication challenge.
                Request.Credentials = CredentialCache.DefaultCredentials;

                Request.Method = Method;

                if (Method == "POST")
                {
                    var PostDataBytes = Encoding.UTF8.GetBytes(PostData);
                    Request.ContentType = "application/x-www-form-urlencoded";
                    Request.ContentLength = PostDataBytes.Length;

                    var PostStream = Request.GetRequestStream();

                    // Write Post data

                    PostStream.Write(PostDataBytes, 0, PostDataBytes.Length);
                    PostStream.Close();
                }

                // Get the response

                using (var Response = (HttpWebResponse)Request.GetResponse())
                {
                    using (var ResponseStream = Response.GetResponseStream())
                    {
                        // The body is decoded as UTF-8 whatever charset the server declares.
                        using (var ResponseReader = new StreamReader(ResponseStream, Encoding.UTF8))
                        {
                            return ResponseReader.ReadToEnd();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                return "<exception>" + ex.ToString() + "</exception>";
            }

        }

    }

    /// <summary>
    /// Debug also writes to the debugger output. Exception logs at error level as message, "||",
    /// then the full exception text, e.g. "save failed||System.IO.IOException: …".
    /// </summary>
    public class Log4NetLog : ILog
    {
        /// <summary>
        /// One log4net logger, named after this type, is shared by every instance.
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(Log4NetLog));

        public void Debug(string message)
        {
            System.Diagnostics.Debug.WriteLine(message);
            log.Debug(message);
        }

        public void Info(string message)
        {
            log.Info(message);
        }

        public void Warn(string message)
        {
            log.Warn(message);
        }

        public void Error(string message)
        {
            log.Error(message);
        }
        public void Exception(Exception ex, string message = "")
        {
            log.Error(message + "||" + ex.ToString());
        }
    }
    /// <summary>
    /// The first Create call builds the Log4NetLog, and later calls return that same object.
    /// </summary>
    public static class LogFactory
    {
        private static ILog log;

        public static ILog Create()
        {
            if (log == null)
                log = new Log4NetLog();

            return log;
        }
    }

    /// <summary>
    /// PageCount is the rounded-up quotient, e.g. 45 items with a take of 10 gives 5 pages.
    /// CurrentPage stays 0 until GoTo is called.
    /// </summary>
    public class Pager
    {
        public int ItemCount { get; private set; }
        public int Take { get; private set; }
        public int PageCount { get; private set; }
        public int CurrentPage { get; private set; }
        public bool CanGoLeft { get; private set; }
        public bool CanGoRight { get; private set; }

        public Pager(int itemCount, int take)
        {
            ItemCount = itemCount;
            Take = take;
            PageCount = (int)Math.Ceiling((double)ItemCount / Take);
        }
        /// <summary>
        /// Pages above PageCount throw. CanGoLeft is true from page 2 on, and CanGoRight is true on
        /// every page before the last.
        /// </summary>
        public virtual void GoTo(int page)
        {
            if (page > PageCount)
                throw new Exception("Paging: Cannot go to page greater than page count.");

            CurrentPage = page;
            CanGoLeft = page > 1;
            CanGoRight = page < PageCount;
        }
    }

    /// <summary>
    /// Each GoTo rebuilds Elements from scratch: an optional Previous, then an optional "1 …" lead,
    /// a window of up to five pages, an optional "… last" tail, and an optional Next.
    /// </summary>
    public class Pager7 : Pager
    {
        public List<Element> Elements { get; private set; }
        public Pager7(int itemCount, int take) : base(itemCount, take)
        {
            Elements = new List<Element>();
        }
        public override void GoTo(int page)
        {
            base.GoTo(page);
            Elements.Clear();

            if (CanGoLeft) Elements.Add(new NavigationElement("Previous"));
            // The "1 …" lead appears only for windows that do not start at 1, i.e. page 5 or later
            // with more than six pages.
            if (CurrentPage > 4 && PageCount > 6)
            {
                Elements.Add(new PageElement("1"));
                Elements.Add(new GapElement());
            }

            // For 20 pages, page 3 shows 1–5, page 10 shows 8–12, and page 19 shows 16–20. With
            // six or fewer pages, pages from 5 on start at 1 and run to the last page, e.g. page 5
            // of 6 shows 1–6.
            int start = 1;
            if (CurrentPage <= 4)
                start = 1;
            else if (PageCount <= 6)
                start = 1;
            else if (CurrentPage >= PageCount - 1)
                start = PageCount - 4;
            else
                start = CurrentPage - 2;

            int finish = 1;
            if (CurrentPage <= 4)
                if (PageCount <= 6)
                    finish = PageCount;
                else
                    finish = 5;

            else if (CurrentPage + 2 > PageCount)
                finish = PageCount;
            else
                finish = CurrentPage + 2;



            // Marks the requested page as current within the window.
            for (int i = start; i <= finish; i++)
            {
                var p = new PageElement(i.ToString());
                if (page == i)
                    p.IsCurrentPage = true;

                Elements.Add(p);
            }
            // The last page is appended when the window stops short of it. A gap comes first only
            // if more than one page is hidden, e.g. a finish of 18 of 20 gives "… 20", while 19
            // gives just "20".
            if (finish < PageCount && PageCount > 6)
            {
                if (finish < PageCount - 1)
                    Elements.Add(new GapElement());
                Elements.Add(new PageElement(PageCount.ToString()));
            }
            if (CanGoRight) Elements.Add(new NavigationElement("Next"));

            Debug.Write("\n");
            foreach (var p in Elements)
                Debug.Write(p);
        }
    }
}
