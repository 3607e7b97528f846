/*
 * Turns stored article HTML into markup for the page, and builds article links and bylines.
 * CleanUpShortCodes runs a fixed chain over the story text: it expands shortcodes, collapses
 * repeated line breaks, and swaps video markers for player markup. It also handles galleries and,
 * for one website, YouTube links, then unwraps figcaptions and finally rewrites image and page
 * URLs through ReplaceEmbeddedImageURLS and ReplaceOldUnsecuredURLS. Video lookups go through
 * getCompassVideo or getCompassVideoByBrightcoveID. When a video has no stream URL, these put a
 * fixed comment string in friendly_url, and ReplaceBrightCoveUrl tests for that same string.
 * FormatByline reads the shared _gsList settings.
 */
using Google.Apis.Auth.OAuth2;
using Google.Apis.Services;
using Google.Apis.Indexing.v3;
using Google.Apis.Indexing.v3.Data;
using Newtonsoft.Json;
using log4net;
using SyroVia.Controls;
using SyroVia.Web;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Configuration;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.Script.Serialization;
using System.Xml.Serialization;
using Elsavel;
using Elsavel.Data;
using Newtonsoft.Json.Linq;
using System.Security.Cryptography;
using System.Drawing.Drawing2D;
using MySqlConnector;
using System.Security.Authentication;
using ImageProcessor;
using ImageProcessor.Imaging;
using ImageProcessor.Imaging.Formats;
using System.CodeDom;
using System.Web.UI.WebControls.Expressions;
using System.Collections.Concurrent;
using Color = System.Drawing.Color;
using log4net.Layout;
using System.Runtime.CompilerServices;

namespace SyroVia
{
    public partial class Editorial_Preview : BasePage
    {
        /// <summary>
        /// Each step works on the text the previous step produced, so order matters: shortcodes are
        /// expanded before break runs are collapsed, and URL rewriting runs last over everything
        /// the earlier steps inserted. ByPassAds starts false and Autoplay true, and only the
        /// Akamai block can change them. The result carries the rewritten HTML plus the video flags
        /// and VideoToPlay back to the caller.
        /// </summary>
        public static ArticleStringAndVideoExists CleanUpShortCodes(
            string story, int articleID, string type, int websiteID, VideoPlayer vp,
            string AkamaiBeacon, VideoPlayerJSControl _VideoPlayerJSControl, string website_url, bool _isGalleryFullpage,
            HtmlGenericControl hero_photo_control, bool showVideoIframe,
            string http_https = "https", string videoMPfilepath = "")
        {
            ArticleStringAndVideoExists a = new ArticleStringAndVideoExists();
            a.ByPassAds = false;
            a.Autoplay = true;
            var story_inVariable = story;
            // Inline posts, polls and PollDaddy embeds are each expanded only when their marker
            // appears in the text.
            if (story_inVariable.IndexOf("[inline-post") > 0)
            {
                story_inVariable = ReplaceInlinepostShortcode(story_inVariable);

            }

            if (story_inVariable.IndexOf("[sv-polls pollpost") > 0)
            {
                story_inVariable = ReplaceSCPollShortcode(story_inVariable);

            }

            if (story_inVariable.IndexOf("[polldaddy") > 0)
            {
                story_inVariable = ReplacePollDaddyShortcode(story_inVariable);

            }

            if (story_inVariable.IndexOf("&#34;") > 0)
            {
                // Only the two-character sequence &#34;' (entity followed by a single quote)
                // becomes a double quote. A bare &#34; passes the guard but is left unchanged by
                // this Replace.
                story_inVariable = story_inVariable.Replace("&#34;'", "\"");
            }

            // Each run of breaks is replaced at most twice. String.Replace scans left to right
            // without overlap, so four "<br />" in a row become three on the first pass and two on
            // the second.
            if (story_inVariable.IndexOf("<br /><br /><br />") > 0)
            {
                story_inVariable = story_inVariable.Replace("<br /><br /><br />", "<br /><br />");
                if (story_inVariable.IndexOf("<br /><br /><br />") > 0)
                    story_inVariable = story_inVariable.Replace("<br /><br /><br />", "<br /><br />");

            }

            // Two double breaks separated only by a line ending become a single double break.
            // Carriage return, line feed and both together are separate patterns because Replace
            // matches text literally.
            if (story_inVariable.IndexOf("<br /><br />\r<br /><br />") > 0)
            {
                story_inVariable = story_inVariable.Replace("<br /><br />\r<br /><br />", "<br /><br />");
                if (story_inVariable.IndexOf("<br /><br />\r<br /><br />") > 0)
                    story_inVariable = story_inVariable.Replace("<br /><br />\r<br /><br />", "<br /><br />");

            }

            if (story_inVariable.IndexOf("<br /><br />\n<br /><br />") > 0)
            {
                story_inVariable = story_inVariable.Replace("<br /><br />\n<br /><br />", "<br /><br />");
                if (story_inVariable.IndexOf("<br /><br />\n<br /><br />") > 0)
                    story_inVariable = story_inVariable.Replace("<br /><br />\n<br /><br />", "<br /><br />");

            }

            if (story_inVariable.IndexOf("<br /><br />\r\n<br /><br />") > 0)
            {
                story_inVariable = story_inVariable.Replace("<br /><br />\r\n<br /><br />", "<br /><br />");
                if (story_inVariable.IndexOf("<br /><br />\r\n<br /><br />") > 0)
                    story_inVariable = story_inVariable.Replace("<br /><br />\r\n<br /><br />", "<br /><br />");

            }

            // A single break on each side of a line ending is joined into two adjacent breaks,
            // which drops the line ending between them.
            if (story_inVariable.IndexOf("<br />\r\n<br />") > 0)
            {
                story_inVariable = story_inVariable.Replace("<br />\r\n<br />", "<br /><br />");
                if (story_inVariable.IndexOf("<br />\r\n<br />") > 0)
                    story_inVariable = story_inVariable.Replace("<br />\r\n<br />", "<br /><br />");

            }

            if (story_inVariable.IndexOf("<br />\n<br />") > 0)
            {
                story_inVariable = story_inVariable.Replace("<br />\n<br />", "<br /><br />");
                if (story_inVariable.IndexOf("<br />\n<br />") > 0)
                    story_inVariable = story_inVariable.Replace("<br />\n<br />", "<br /><br />");

            }

            if (story_inVariable.IndexOf("<br />\r<br />") > 0)
            {
                story_inVariable = story_inVariable.Replace("<br />\r<br />", "<br /><br />");
                if (story_inVariable.IndexOf("<br />\r<br />") > 0)
                    story_inVariable = story_inVariable.Replace("<br />\r<br />", "<br /><br />");

            }

            // The same steps repeat for the "<br/>" spelling. A pattern matches only where one
            // spelling is used throughout it.
            if (story_inVariable.IndexOf("<br/><br/><br/>") > 0)
            {
                story_inVariable = story_inVariable.Replace("<br/><br/><br/>", "<br/><br/>");
                if (story_inVariable.IndexOf("<br/><br/><br/>") > 0)
                    story_inVariable = story_inVariable.Replace("<br/><br/><br/>", "<br/><br/>");

            }

            if (story_inVariable.IndexOf("<br/><br/>\r<br/><br/>") > 0)
            {
                story_inVariable = story_inVariable.Replace("<br/><br/>\r<br/><br/>", "<br/><br/>");
                if (story_inVariable.IndexOf("<br/><br/>\r<br/><br/>") > 0)
                    story_inVariable = story_inVariable.Replace("<br/><br/>\r<br/><br/>", "<br/><br/>");

            }

            if (story_inVariable.IndexOf("<br/><br/>\n<br/><br/>") > 0)
            {
                story_inVariable = story_inVariable.Replace("<br/><br/>\n<br/><br/>", "<br/><br/>");
                if (story_inVariable.IndexOf("<br/><br/>\n<br/><br/>") > 0)
                    story_inVariable = story_inVariable.Replace("<br/><br/>\n<br/><br/>", "<br/><br/>");

            }

            if (story_inVariable.IndexOf("<br/><br/>\r\n<br/><br/>") > 0)
            {
                story_inVariable = story_inVariable.Replace("<br/><br/>\r\n<br/><br/>", "<br/><br/>");
                if (story_inVariable.IndexOf("<br/><br/>\r\n<br/><br/>") > 0)
                    story_inVariable = story_inVariable.Replace("<br/><br/>\r\n<br/><br/>", "<br/><br/>");

            }

            if (story_inVariable.IndexOf("<br/>\r\n<br/>") > 0)
            {
                story_inVariable = story_inVariable.Replace("<br/>\r\n<br/>", "<br/><br/>");
                if (story_inVariable.IndexOf("<br/>\r\n<br/>") > 0)
                    story_inVariable = story_inVariable.Replace("<br/>\r\n<br/>", "<br/><br/>");

            }

            if (story_inVariable.IndexOf("<br/>\n<br/>") > 0)
            {
                story_inVariable = story_inVariable.Replace("<br/>\n<br/>", "<br/><br/>");
                if (story_inVariable.IndexOf("<br/>\n<br/>") > 0)
                    story_inVariable = story_inVariable.Replace("<br/>\n<br/>", "<br/><br/>");

            }

            if (story_inVariable.IndexOf("<br/>\r<br/>") > 0)
            {
                story_inVariable = story_inVariable.Replace("<br/>\r<br/>", "<br/><br/>");
                if (story_inVariable.IndexOf("<br/>\r<br/>") > 0)
                    story_inVariable = story_inVariable.Replace("<br/>\r<br/>", "<br/><br/>");

            }
            
            // Captions and empty paragraphs are processed on every call, with no marker check
            // first.
            story_inVariable = ReplaceCaptionShortcode(story_inVariable);

            story_inVariable = RemoveemptyPTags(story_inVariable);

            // Unlike the other checks, this one also accepts the marker at position zero. The
            // Akamai block is not part of the else-if chain below, so one story can pass through
            // it and through one of the later video branches as well.
            if (story_inVariable.IndexOf("[akamaiplayer video-id=") > -1)
            {
                // The rewritten text is always taken, but the video and flags are copied into the
                // result only for type "regular".
                VideoStringAndExists ls = ReplaceAkamaiShortcode(story_inVariable, type, showVideoIframe);
                story_inVariable = ls.VideoHTMLString;
                Editorial _base = new Editorial();
                if (ls.AkamaiVideoExists && type == "regular")
                {
                    a.VideoToPlay = ls.VideoToPlay;
                    a.AkamaiVideoExists = true;
                    // The ad and autoplay switches are looked for in the original story, not the
                    // rewritten text, so they are found whatever the replacement did to that text.
                    if (story.IndexOf("BypassVideoAds=true") > 0)
                    {
                        a.ByPassAds = true;
                    }
                    if (story.IndexOf("AutoplayVideo=false") > 0)
                    {
                        a.Autoplay = false;
                    }
                }
            }
            // Only the first matching branch of this chain runs. The quoted bcplayer form must be
            // tested first, because any text containing "[bcplayer id=\"" also contains "[bcplayer
            // id=" and would otherwise go to the no-quotes handler. A video found here for type
            // "regular" overwrites any VideoToPlay the Akamai block set.
            if (story_inVariable.IndexOf("[bcplayer id=\"") > 0)
            {
                VideoStringAndExists ls = ReplaceBrightCoveShortcode(story_inVariable, type, showVideoIframe);
                story_inVariable = ls.VideoHTMLString;
                Editorial _base = new Editorial();
                if (ls.AkamaiVideoExists && type == "regular")
                {
                    a.VideoToPlay = ls.VideoToPlay;
                    a.AkamaiVideoExists = true;

                }
            }
            else if (story_inVariable.IndexOf("[bcplayer id=") > 0)
            {
                VideoStringAndExists ls = ReplaceBrightCoveShortcodeNoQuotes(story_inVariable, type, showVideoIframe);
                story_inVariable = ls.VideoHTMLString;
                Editorial _base = new Editorial();
                if (ls.AkamaiVideoExists && type == "regular")
                {
                    a.VideoToPlay = ls.VideoToPlay;
                    a.AkamaiVideoExists = true;

                }
            }
            else if (story_inVariable.IndexOf("[bcplayerfish id=") > 0)
            {
                VideoStringAndExists ls = ReplaceBrightCoveShortcodeFish(story_inVariable, type, showVideoIframe);
                story_inVariable = ls.VideoHTMLString;
                Editorial _base = new Editorial();
                if (ls.AkamaiVideoExists && type == "regular")
                {
                    a.VideoToPlay = ls.VideoToPlay;
                    a.AkamaiVideoExists = true;

                }
            }
            else if (story_inVariable.IndexOf("[bc_video akamai_id=") > 0)
            {
                // The position is taken before replacement, because the replacement changes the
                // text. A shortcode starting within the first 500 characters, say at index 120,
                // hides the hero photo; one at index 800 leaves it visible.
                int scIndex = story_inVariable.IndexOf("[bc_video akamai_id=");
                VideoStringAndExists ls = ReplaceBrightCoveAkamaiShortcode(story_inVariable, type, showVideoIframe);
                story_inVariable = ls.VideoHTMLString;
                Editorial _base = new Editorial();
                if (ls.AkamaiVideoExists && type == "regular")
                {
                    a.VideoToPlay = ls.VideoToPlay;
                    a.AkamaiVideoExists = true;
                    if (scIndex > 0 && scIndex < 500)
                    {
                        hero_photo_control.Visible = false;
                    }
                }
            }
            else if (story_inVariable.IndexOf("http://brightcove=") > 0)
            {
                // The plain and fishing URL forms share one handler. The marker passed in picks
                // the regular expression it uses.
                VideoStringAndExists ls = ReplaceBrightCoveUrl(story_inVariable, "http://brightcove=", type, showVideoIframe);
                story_inVariable = ls.VideoHTMLString;
                Editorial _base = new Editorial();
                if (ls.AkamaiVideoExists && type == "regular")
                {
                    a.VideoToPlay = ls.VideoToPlay;
                    a.AkamaiVideoExists = true;

                }
            }
            else if (story_inVariable.IndexOf("http://brightcovefishing=") > 0)
            {
                VideoStringAndExists ls = ReplaceBrightCoveUrl(story_inVariable, "http://brightcovefishing=", type, showVideoIframe);
                story_inVariable = ls.VideoHTMLString;
                Editorial _base = new Editorial();
                if (ls.AkamaiVideoExists && type == "regular")
                {
                    a.VideoToPlay = ls.VideoToPlay;
                    a.AkamaiVideoExists = true;
                }
            }
            else if (story_inVariable.IndexOf("/video_iframe.aspx?") > 0)
            {
                VideoStringAndExists ls = new VideoStringAndExists();
                ls.VideoHTMLString = story_inVariable;
                ls.AkamaiVideoExists = false;
                ls.iFrameVideoExists = true;
                Video otherVideo = new Video();
                string Path = "";
                // iframeIndex is the start of the "<iframe " tag that opens before the player
                // path, found by searching backwards from the path. iframeEndTagIndex is the first
                // closing tag after the path.
                int iframeIndex = story_inVariable.LastIndexOf("<iframe ", story_inVariable.IndexOf("/video_iframe.aspx?"));
                int iframeEndTagIndex = story_inVariable.IndexOf("</iframe>", story_inVariable.IndexOf("/video_iframe.aspx?"));
                // This takes the text from the iframe path up to the first "</iframe>" that
                // follows the path.
                string iframeString = story_inVariable.Substring(story_inVariable.IndexOf("/video_iframe.aspx?"),
                                                                        story_inVariable.IndexOf("</iframe>", story_inVariable.IndexOf("/video_iframe.aspx?")) -
                                                                        story_inVariable.IndexOf(
                                                                            "/video_iframe.aspx?"));
                // The id is the text between "vid=" and the next "&", quote, space or ">" after
                // it, or the end of the iframe string. For
                // "/video_iframe.aspx?vid=123&x=1" the start is the index of "vid=" plus 4, and
                // the result is "123". A non-numeric id becomes 0 via ToInt.
                int vidStart = iframeString.IndexOf("vid=") + 4;
                int vidEnd = iframeString.IndexOfAny(new[] { '&', '"', '\'', ' ', '>' }, vidStart);
                string iframeVideoIdString = iframeString.Substring(vidStart,
                                                                         (vidEnd < 0 ? iframeString.Length : vidEnd) -
                                                                         vidStart);
                VideoController _VideoController = new VideoController();
                otherVideo = _VideoController.Get(ObjectExtensions.ToInt(iframeVideoIdString, 0));
                // A video counts as loaded when Get returns one whose cms_name is not "FAILED";
                // otherwise the else branch removes the embed.
                if (otherVideo != null && otherVideo.cms_name != "FAILED")
                {

                    Path =

                        (otherVideo.mp4_url_no_flash ?? "").Replace("https://", "");
                    string mainpath = Path.IndexOf("/") >= 0 ? Path.Substring(Path.IndexOf("/")) : "";
                    videoMPfilepath = mainpath;
                    Path = mainpath;
                    a.iFrameVideoExists = true;
                    a.AkamaiVideoExists = false;

                    // add thumbnail image as a data-src for lazy loading
                    var ogStringRepl = iframeString;
                    // Spaces after "=" are removed, and "&amp;" is later decoded, only in the
                    // first occurrence of the iframe path. This keeps the query string matchable
                    // by the player page.
                    var ogString = iframeString.Replace("= ", "=");

                    story_inVariable = story_inVariable.ReplaceFirst(ogStringRepl, ogString.Replace("&amp;", "&"));

                    // The path is written as an HTML comment straight after the closing tag. 9 is
                    // the length of "</iframe>", so the insert lands just past it.
                    story_inVariable = story_inVariable.Insert(story_inVariable.IndexOf("</iframe>", iframeIndex) + 9,
                        "<!-- {0} -->".Plug(Path));
                    // The inserts shift the text, so the end tag is found again from iframeIndex
                    // before the whole element is cut out.
                    iframeEndTagIndex = story_inVariable.IndexOf("</iframe>", iframeIndex);
                    var ogStr = story_inVariable.Substring(iframeIndex, (iframeEndTagIndex + 9) - iframeIndex);
                    // The hero image URL goes into a data-src attribute placed before the first "
                    // src" in the element. Replace then changes every identical copy of that
                    // element in the story.
                    var str = ogStr.ReplaceFirst(" src", " data-src='{0}' src".Plug(otherVideo.hero_image_url));
                    story_inVariable = story_inVariable.Replace(ogStr, str);


                }
                else
                {
                    a.iFrameVideoExists = false;
                    // If the video cannot be loaded, the video's whole iframe element is removed.
                    // The empty wrapper divs that held it are then removed once each.
                    var replacedStr = story_inVariable.Substring(iframeIndex, (iframeEndTagIndex + 9) - iframeIndex);

                    story_inVariable = story_inVariable.Replace(replacedStr, "");
                    // The inner full-video div is removed before the wrapper, because the wrapper
                    // becomes empty, and so matchable, only once the inner div is gone.
                    story_inVariable =
                        story_inVariable.ReplaceFirst("<div class=\"full-video\"></div>", "");
                    story_inVariable =
                        story_inVariable.ReplaceFirst("<div class=\"wrapper\"></div>", "");
                }
                // The rename runs whether or not the video was found, and after the data-src edit.
                // Every reference to the older player page in the story therefore ends up on the
                // V9 page.
                story_inVariable = story_inVariable.Replace("/video_iframe.aspx?",
                    "/video_iframeV9.aspx?");
            }
            else if (story_inVariable.IndexOf("/video_iframeV9.aspx?") > 0)
            {
                // Iframes already on the V9 page get the same id parsing, lookup, comment,
                // data-src and removal steps as the branch above, without the final rename.
                VideoStringAndExists ls = new VideoStringAndExists();
                ls.VideoHTMLString = story_inVariable;
                ls.AkamaiVideoExists = false;
                ls.iFrameVideoExists = true;
                Video otherVideo = new Video();
                string Path = "";
                int iframeIndex = story_inVariable.LastIndexOf("<iframe ", story_inVariable.IndexOf("/video_iframeV9.aspx?"));
                int iframeEndTagIndex = story_inVariable.IndexOf("</iframe>", story_inVariable.IndexOf("/video_iframeV9.aspx?"));
                string iframeString = story_inVariable.Substring(story_inVariable.IndexOf("/video_iframeV9.aspx?"),
                                                                        story_inVariable.IndexOf("</iframe>", story_inVariable.IndexOf("/video_iframeV9.aspx?")) -
                                                                        story_inVariable.IndexOf(
                                                                            "/video_iframeV9.aspx?"));
                int vidStart = iframeString.IndexOf("vid=") + 4;
                int vidEnd = iframeString.IndexOfAny(new[] { '&', '"', '\'', ' ', '>' }, vidStart);
                string iframeVideoIdString = iframeString.Substring(vidStart,
                                                                         (vidEnd < 0 ? iframeString.Length : vidEnd) -
                                                                         vidStart);
                VideoController _VideoController = new VideoController();
                otherVideo = _VideoController.Get(ObjectExtensions.ToInt(iframeVideoIdString, 0));
                if (otherVideo != null && otherVideo.cms_name != "FAILED")
                {
                    Path =
                        (otherVideo.mp4_url_no_flash ?? "").Replace("https://", "");
                    string mainpath = Path.IndexOf("/") >= 0 ? Path.Substring(Path.IndexOf("/")) : "";
                    videoMPfilepath = mainpath;
                    Path = mainpath;
                    a.iFrameVideoExists = true;
                    a.AkamaiVideoExists = false;

                    // add thumbnail image as a data-src for lazy loading
                    var ogStringRepl = iframeString;
                    var ogString = iframeString.Replace("= ", "=");

                    story_inVariable = story_inVariable.ReplaceFirst(ogStringRepl, ogString.Replace("&amp;", "&"));

                    story_inVariable = story_inVariable.Insert(story_inVariable.IndexOf("</iframe>", iframeIndex) + 9,
                        "<!-- {0} -->".Plug(Path));
                    iframeEndTagIndex = story_inVariable.IndexOf("</iframe>", iframeIndex);
                    var ogStr = story_inVariable.Substring(iframeIndex, (iframeEndTagIndex + 9) - iframeIndex);
                    var str = ogStr.ReplaceFirst(" src", " data-src='{0}' src".Plug(otherVideo.hero_image_url));
                    story_inVariable = story_inVariable.Replace(ogStr, str);


                }
                else
                {
                    a.iFrameVideoExists = false;
                    var replacedStr = story_inVariable.Substring(iframeIndex, (iframeEndTagIndex + 9) - iframeIndex);

                    story_inVariable = story_inVariable.Replace(replacedStr, "");
                    story_inVariable =
                        story_inVariable.ReplaceFirst("<div class=\"full-video\"></div>", "");
                    story_inVariable =
                        story_inVariable.ReplaceFirst("<div class=\"wrapper\"></div>", "");
                }
            }
            else if (showVideoIframe)
            {
                // Reached only when no BrightCove or iframe form matched. When the iframe view is
                // requested, it clears an AkamaiVideoExists that the Akamai block may have set.
                a.AkamaiVideoExists = false;
            }


            // Replace gallery shortcode
            if (story_inVariable.IndexOf("[imo-slideshow gallery=") > 0)
            {
                story_inVariable = ReplaceImoSlideShowShortcode(story_inVariable, articleID, websiteID, _isGalleryFullpage);

            }

            // The generic gallery shortcode is expanded only for website 325957, with the same
            // handler as the slideshow form. Both checks can run on one story.
            if(story_inVariable.IndexOf("[gallery ") > 0 && websiteID == 325957)
            {
                story_inVariable = ReplaceImoSlideShowShortcode(story_inVariable, articleID, websiteID, _isGalleryFullpage);
            }

            // Check for WG Youtube Links
            if (story_inVariable.IndexOf("https://youtu.be/") > 0 && websiteID == 325957)
            {
                string urlString = "";
                int index = story_inVariable.IndexOf("https://youtu.be/");
                string url = story_inVariable.Substring(index, story_inVariable.Length - index);
                int end = url.IndexOf("<br");
                if (end > 0)
                {
                    urlString = story_inVariable.Substring(index, end);
                }
                else
                {
                    end = url.IndexOf("<br ");
                    if (end < 0)
                        urlString = url;
                    else
                        urlString = story_inVariable.Substring(index, end);
                }

                string ogtag = "";
                if (urlString != "")
                {
                    ogtag = @"
                    <!--IFRAME  VIDEO PLAYER CONTROL GOES HERE -->
                    <div class='full-video has-youtube'>
                          <div class='frame-video'>
                            <span class='close' style='display:none;'>&times;</span>
                            <iframe class='lazy-frame video-check lazy youtube-embed' data-media-src='{0}'></iframe>
                          </div>
                    </div>
                    ".Plug(urlString);
                }
                else
                {
                    ogtag = "<!-- {0} could not be replaced -->".Plug(urlString);
                }

                // Replace swaps every copy of that exact URL for the embed block.
                story_inVariable = story_inVariable.Replace(urlString, ogtag);
                // The embed keeps the URL in its data-media-src, so this check finds the embed
                // itself or a remaining link. It hides the hero photo when that text starts within
                // the first 500 characters.
                if (story_inVariable.IndexOf("https://youtu.be/") > 0 && story_inVariable.IndexOf("https://youtu.be/") < 500)
                {
                    hero_photo_control.Visible = false;

                }



            }


            // Check for WG Youtube Iframes
            if (story_inVariable.IndexOf("<iframe") > 0 && story_inVariable.IndexOf("https://www.youtube.com/") > 0 && websiteID == 325957)
            {
                // leave alone if youtube link is in iframe src
            }
            else if (story_inVariable.IndexOf("https://www.youtube.com/") > 0 && websiteID == 325957)
            {
                // Reached only when the story holds no "<iframe" after its first character; any
                // such iframe, related or not, sends a youtube.com story to the empty branch
                // above. The URL ends at the first "<br". Failing that, it is cut nine characters
                // past the first double quote, and failing both it runs to the end of the story.
                string urlString = "";
                int index = story_inVariable.IndexOf("https://www.youtube.com/");
                string url = story_inVariable.Substring(index, story_inVariable.Length - index);
                int end = url.IndexOf("<br");
                if (end > 0)
                {
                    urlString = story_inVariable.Substring(index, end);
                }
                else
                {
                    end = url.IndexOf("<br ");
                    if (end < 0)
                    {

                        end = url.IndexOf("\"");
                        if (end < 0)
                            urlString = url;
                        else
                        {
                            urlString = story_inVariable.Substring(index, end + 9);
                        }

                    }
                    else
                        urlString = story_inVariable.Substring(index, end);
                }

                string ogtag = "";
                if (urlString != "")
                {
                    ogtag = @"
                    <!--IFRAME  VIDEO PLAYER CONTROL GOES HERE -->
                    <div class='full-video has-youtube'>
                          <div class='frame-video'>
                            <span class='close' style='display:none;'>&times;</span>
                            <iframe class='lazy-frame video-check lazy youtube-embed' data-media-src='{0}'></iframe>
                          </div>
                    </div>
                    ".Plug(urlString);
                }
                else
                {
                    ogtag = "<!-- {0} could not be replaced -->".Plug(urlString);
                }

                // As with youtu.be, every copy of the URL is replaced, and the hero photo is
                // hidden when the embed starts within 500 characters.
                story_inVariable = story_inVariable.Replace(urlString, ogtag);
                if (story_inVariable.IndexOf("https://www.youtube.com/") > 0 && story_inVariable.IndexOf("https://www.youtube.com/") < 500)
                {
                    hero_photo_control.Visible = false;

                }

            }

            // Paragraph tags directly inside figcaption are dropped. Both Replace calls act on the
            // whole story, so every "</p></figcaption>" is shortened too, whether or not its
            // opening pair was found.
            List<int> allIndexes = story_inVariable.AllIndexesOf("<figcaption><p>");
            if (allIndexes.Count > 0)
            {
                story_inVariable = story_inVariable.Replace("<figcaption><p>", "<figcaption>");
                story_inVariable = story_inVariable.Replace("</p></figcaption>", "</figcaption>");
            }

            // Special-character and editor cleanup run on every story, before the URL rewrites.
            story_inVariable = story_inVariable.ToNonSpecialCharacters();
            story_inVariable = story_inVariable.StripCuteEditor();
            // Image URLs are rewritten only when a "/files" or "/wp-content/" path appears. The
            // http-to-https rewrite below runs on every call.
            if (story_inVariable.IndexOf("/files") > 0 || story_inVariable.IndexOf("/wp-content/") > 0)
            {

                story_inVariable = ReplaceEmbeddedImageURLS(story_inVariable, website_url);
            }

            story_inVariable = ReplaceOldUnsecuredURLS(story_inVariable, website_url, http_https);

            // The rewritten text is the only output besides the flags and video; the story
            // argument itself is not changed.
            a.ArticleHTMLString = story_inVariable;
            return a;
        }


        public static string ReplaceEmbeddedImageURLS(string story_reformatted, string website_url)
        {
            List<string[]> url_path_match_list = new List<string[]>();
            List<string[]> url_path_match_list_legacy = new List<string[]>();

            string[] string0 = new string[] { "www.bowhunter.com", "3" };
            string[] string0_legacy = new string[] { "www.bowhunter.com", "bowhunter" };
            url_path_match_list.Add(string0);
            url_path_match_list_legacy.Add(string0_legacy);
            string[] string1 = new string[] { "www.firearmsnews.com", "12" };
            string[] string1_legacy = new string[] { "www.firearmsnews.com", "shotgunnews" };
            url_path_match_list.Add(string1);
            url_path_match_list_legacy.Add(string1_legacy);
            string[] string2 = new string[] { "www.flyfisherman.com", "16" };
            string[] string2_legacy = new string[] { "www.flyfisherman.com", "flyfisherman" };
            url_path_match_list.Add(string2);
            url_path_match_list_legacy.Add(string2_legacy);

            // This host and one further down have an id but no legacy entry, so for them only the
            // first rewrite below can apply.
            string[] string3 = new string[] { "www.gameandfishmag.com", "14" };
            url_path_match_list.Add(string3);
            string[] string4 = new string[] { "www.gundogmag.com", "5" };
            string[] string4_legacy = new string[] { "www.gundogmag.com", "gundog" };
            url_path_match_list.Add(string4);
            url_path_match_list_legacy.Add(string4_legacy);
            string[] string5 = new string[] { "www.gunsandammo.com", "2" };
            string[] string5_legacy = new string[] { "www.gunsandammo.com", "gunsandammo" };
            url_path_match_list.Add(string5);
            url_path_match_list_legacy.Add(string5_legacy);
            string[] string6 = new string[] { "www.handgunsmag.com", "9" };
            string[] string6_legacy = new string[] { "www.handgunsmag.com", "handguns" };
            url_path_match_list.Add(string6);
            url_path_match_list_legacy.Add(string6_legacy);
            string[] string7 = new string[] { "www.in-fisherman.com", "15" };
            string[] string7_legacy = new string[] { "www.in-fisherman.com", "infisherman" };
            url_path_match_list.Add(string7);
            url_path_match_list_legacy.Add(string7_legacy);
            string[] string8 = new string[] { "www.northamericanwhitetail.com", "6" };
            string[] string8_legacy = new string[] { "www.northamericanwhitetail.com", "northamericanwhitetail" };
            url_path_match_list.Add(string8);
            url_path_match_list_legacy.Add(string8_legacy);
            string[] string9 = new string[] { "www.bowhuntingmag.com", "4" };
            string[] string9_legacy = new string[] { "www.bowhuntingmag.com", "petersensbowhunting" };
            url_path_match_list.Add(string9);
            url_path_match_list_legacy.Add(string9_legacy);
            string[] string10 = new string[] { "www.petersenshunting.com", "7" };
            string[] string10_legacy = new string[] { "www.petersenshunting.com", "petersenshunting" };
            url_path_match_list.Add(string10);
            url_path_match_list_legacy.Add(string10_legacy);
            string[] string11 = new string[] { "www.rifleshootermag.com", "10" };
            url_path_match_list.Add(string11);
            string[] string12 = new string[] { "www.shootingtimes.com", "11" };
            string[] string12_legacy = new string[] { "www.shootingtimes.com", "shootingtimes" };
            url_path_match_list.Add(string12);
            url_path_match_list_legacy.Add(string12_legacy);

            string[] string13 = new string[] { "www.wildfowlmag.com", "8" };
            string[] string13_legacy = new string[] { "www.wildfowlmag.com", "wildfowl" };
            url_path_match_list.Add(string13);
            url_path_match_list_legacy.Add(string13_legacy);

            // For this entry the id is a folder name rather than a number, so its CDN paths use
            // that name.
            string[] osgws = new string[] { "www.floridasportsman.com", "floridasportsman" };
            string[] osgws_legacy = new string[] { "www.floridasportsman.com", "floridasportsman" };
            url_path_match_list.Add(osgws);
            url_path_match_list_legacy.Add(osgws_legacy);

            string website_id = "0";
            string website_id_legacy = "";
            // The loops do not stop at a match; each host appears once in each table, so at most
            // one entry sets the value.
            foreach (var st in url_path_match_list)
            {
                if (st[0] == website_url)
                {
                    website_id = st[1];
                }
            }
            string url_match = "";
            foreach (var st in url_path_match_list_legacy)
            {
                if (st[0] == website_url)
                {
                    website_id_legacy = st[1];
                    url_match = "http://legacy-mags.example/" + website_id_legacy + "/files/";

                }
            }
            string url_match_old = "";
            string url_match_old_destination = "";
            // Any host present in the legacy list turns on the two wp-content rewrites below, with
            // the same fixed source and destination for every such host.
            foreach (var st in url_path_match_list_legacy)
            {
                if (st[0] == website_url)
                {
                    website_id_legacy = st[1];
                    url_match_old = "http://www.legacy-site.example/wp-content/uploads/";
                    url_match_old_destination = "https://files.media-cdn.example/floridasportsman/files/uploads/";

                }
            }
            // new_url and new_url_https hold the same protocol-relative path.
            string new_url = "//files.media-cdn.example/" + website_id + "/uploads/";
            string new_url_https = "//files.media-cdn.example/" + website_id + "/uploads/";
            string story_formatted = story_reformatted;
            string original_string = "http://" + website_url + "/files/";
            string original_string_https = "https://files.media-cdn.example/" + website_id + "/files/";

            string story_formatted_https = story_formatted.Replace(original_string, original_string_https);
            if (url_match != "")
            {
                story_formatted_https = story_formatted_https.Replace(url_match, original_string_https);
            }
            if (url_match_old != "" && story_formatted_https.Contains(url_match_old))
            {
                story_formatted_https = story_formatted_https.Replace(url_match_old, new_url);
            }
            // This step runs last, so it also catches output of the first step. When website_id
            // equals the folder in this destination, a "/files/uploads/" URL made above is
            // shortened to "//{cdn}/{id}/uploads/".
            if (url_match_old_destination != "" && story_formatted_https.Contains(url_match_old_destination))
            {
                story_formatted_https = story_formatted_https.Replace(url_match_old_destination, new_url_https);
            }


            return story_formatted_https;
        }
        /// <summary>
        /// Upgrades links to the site's own host from http to https. Nothing changes unless
        /// http_https is "https" and website_url exactly equals a table entry. The second column of
        /// the table is not read here.
        /// </summary>
        public static string ReplaceOldUnsecuredURLS(string story_reformatted, string website_url, string http_https = "https")
        {
            List<string[]> url_path_match_list = new List<string[]>();


            string[] string0 = new string[] { "www.bowhunter.com", "3" };
            url_path_match_list.Add(string0);
            string[] string1 = new string[] { "www.firearmsnews.com", "12" };
            url_path_match_list.Add(string1);
            string[] string2 = new string[] { "www.flyfisherman.com", "16" };
            url_path_match_list.Add(string2);
            string[] string3 = new string[] { "www.gameandfishmag.com", "14" };
            url_path_match_list.Add(string3);
            string[] string4 = new string[] { "www.gundogmag.com", "5" };
            url_path_match_list.Add(string4);
            string[] string5 = new string[] { "www.gunsandammo.com", "2" };
            url_path_match_list.Add(string5);
            string[] string6 = new string[] { "www.handgunsmag.com", "9" };
            url_path_match_list.Add(string6);
            string[] string7 = new string[] { "www.in-fisherman.com", "15" };
            url_path_match_list.Add(string7);
            string[] string8 = new string[] { "www.northamericanwhitetail.com", "6" };
            url_path_match_list.Add(string8);
            string[] string9 = new string[] { "www.bowhuntingmag.com", "4" };
            url_path_match_list.Add(string9);
            string[] string10 = new string[] { "www.petersenshunting.com", "7" };
            url_path_match_list.Add(string10);
            string[] string11 = new string[] { "www.rifleshootermag.com", "10" };
            url_path_match_list.Add(string11);
            string[] string12 = new string[] { "www.shootingtimes.com", "11" };
            url_path_match_list.Add(string12);
            string[] string13 = new string[] { "www.wildfowlmag.com", "8" };
            url_path_match_list.Add(string13);
            string[] string15 = new string[] { "www.floridasportsman.com", "floridasportsman" };
            url_path_match_list.Add(string15);



            string story_formatted = story_reformatted;

            foreach (var st in url_path_match_list)
            {
                if (st[0] == website_url)
                {

                    if (http_https == "https")
                    {
                        string original_string = "http://" + website_url;
                        string original_string_https = "https://" + website_url;
                        story_formatted = story_reformatted.Replace(original_string, original_string_https);
                    }


                }

            }
            return story_formatted;
        }
        /// <summary>
        /// Copies friendly_url, id and link_headline into an ArticleListing and lets Helper build
        /// the URL from it.
        /// </summary>
        public static string FormatEditorialLink(Elsavel.Data.Articles a)
        {
            ArticleListing al = new ArticleListing();
            al.friendly_url = a.friendly_url;
            al.id = a.id;
            al.link_headline = a.link_headline;
            Helper _helper = new Helper();
            string url = _helper.GenerateEditorialFriendlyURL(al);
            return url;
        }
        /// <summary>
        /// Builds the URL exactly as FormatEditorialLink does.
        /// </summary>
        public static string GetFullUrl(Elsavel.Data.Articles a)
        {
            ArticleListing al = new ArticleListing();
            al.friendly_url = a.friendly_url;
            al.id = a.id;
            al.link_headline = a.link_headline;
            Helper _helper = new Helper();
            string url = _helper.GenerateEditorialFriendlyURL(al);
            return url;
        }

        /// <summary>
        /// Returns a by-line block holding the date, the name, both, or nothing. The date is wanted
        /// when the article's display_posted_date is 1 or the group setting displayPostedDate is 1.
        /// Otherwise only a non-empty byline produces output, and with neither the result is an
        /// empty string.
        /// </summary>
        public static string FormatByline(Elsavel.Data.Articles a)
        {
            var bylineAndDate = @"<div class='post-info by-line'>
                                        <span class='date' itemprop='datePublished' content='{0}'>{0}</span>
                                        <span  class='author ' itemprop='author'  itemscope itemtype='https://schema.org/Person'><span itemprop='name'>By {1}</span></span>
                                    </div>";
            var bylineOnly = @"<div class='post-info by-line'>
                                            <span  class='author ' itemprop='author'  itemscope itemtype='https://schema.org/Person'><span itemprop='name'>By {0}</span></span>
                                        </div>";
            var dateOnly = @"<div class='post-info by-line'>
                                            <span class='date' itemprop='datePublished' content='{0}'>{0}</span>
                                        </div>";
            string byline = "";
            bool hasbyline = false;

            // The setting key is matched case-insensitively by upper-casing both sides. A missing
            // setting counts as 0.
            GroupSetting existingElement = _gsList.FirstOrDefault((f) => f.Key.ToUpper() == "displayPostedDate".ToUpper());
            int displayPostedDate = 0;
            if (existingElement != null)
                displayPostedDate = existingElement.Value.ToInt(0);

            if (a.byline != null && a.byline != "")
            {
                hasbyline = true;
            }
            if (a.display_posted_date == 1 || displayPostedDate == 1)
            {
                if (a.posted_date_ != null)
                {
                    if (hasbyline)
                    {
                        // The date is written with the full month name, two-digit day and
                        // four-digit year. The same text fills both the content attribute and the
                        // visible span.
                        byline = bylineAndDate.Plug(a.posted_date_.ToString("MMMM dd, yyyy"), a.byline);
                    }
                    else
                    {
                        byline = dateOnly.Plug(a.posted_date_.ToString("MMMM dd, yyyy"));
                    }

                }
                else
                {
                    // When the date is wanted but posted_date_ is null, the byline-only block is
                    // used.
                    byline = bylineOnly.Plug(a.byline);
                }
            }
            else
            {
                if (hasbyline)
                {
                    byline = bylineOnly.Plug(a.byline);
                }

            }


            return byline;
        }


        /// <summary>
        /// Loads a video by id and counts how many of its three stream URLs are set. A null lookup
        /// becomes an empty Video, so callers always get an object. When no URL is set,
        /// friendly_url is overwritten with a fixed comment string that callers compare against.
        /// </summary>
        public static Video getCompassVideo(int videoid)
        {
            int count = 0;
            VideoService vs = new VideoService();
            Video v = vs.GetVideoById(videoid);
            int url_count = 0;
            if (v != null)
            {

                if (!string.IsNullOrEmpty(v.hds_url_flash))
                {
                    url_count++;
                }
                if (!string.IsNullOrEmpty(v.hls_url_apple))
                {
                    url_count++;

                }
                if (!string.IsNullOrEmpty(v.mp4_url_no_flash))
                {
                    url_count++;

                }
            }
            else
            {
                v = new Video();
            }

            if (url_count == 0)
            {
                v.friendly_url = "<!-- There is not an MP4, HLS or HDS URL for Video: {0} -->";

            }
            return v;
        }
        /// <summary>
        /// Runs the same checks as getCompassVideo, but looks the video up by its Brightcove id.
        /// </summary>
        public static Video getCompassVideoByBrightcoveID(string bid)
        {
            int count = 0;
            VideoService vs = new VideoService();
            Video v = vs.GetVideoByBrightcoveID(bid);
            int url_count = 0;
            if (v != null)
            {

                if (!string.IsNullOrEmpty(v.hds_url_flash))
                {
                    url_count++;
                }
                if (!string.IsNullOrEmpty(v.hls_url_apple))
                {
                    url_count++;

                }
                if (!string.IsNullOrEmpty(v.mp4_url_no_flash))
                {
                    url_count++;

                }
            }
            else
            {
                v = new Video();
            }

            if (url_count == 0)
            {
                v.friendly_url = "<!-- There is not an MP4, HLS or HDS URL for Video: {0} -->";

            }
            return v;
        }

        /// <summary>
        /// Replaces plain BrightCove URL markers with player markup and reports the stored video.
        /// url_match_type selects the fishing pattern only when it equals that exact marker; any
        /// other value uses the plain one.
        /// </summary>
        public static VideoStringAndExists ReplaceBrightCoveUrl(string story, string url_match_type, string type, bool showVideoIframe)
        {

            VideoStringAndExists a = new VideoStringAndExists();
            string story_inVariable = "";
            string brightcoveid = "";
            string outM = "";
            string matchExpression = "http:\\/\\/brightcove=(\\w+)";
            if (url_match_type == "http://brightcovefishing=")
            {
                matchExpression = "http:\\/\\/brightcovefishing=(\\w+)";
            }

            RegexOptions options = RegexOptions.Multiline;
            Regex rgx = new Regex(matchExpression, options);

            // Every match returned by Matches is successful, so the id kept is the one from the
            // last marker in the story. Replace below still rewrites every marker to the same
            // markup.
            foreach (Match m in rgx.Matches(story))
            {
                if (m.Success)
                {
                    brightcoveid = m.Groups[1].Value;
                }
                else
                {
                    outM = "<!-- brightcove not found 2 -->";
                    a.AkamaiVideoExists = false;
                }
            }


            if (brightcoveid != "")
            {

                Video vcms = getCompassVideoByBrightcoveID(brightcoveid);
                // The fixed comment string in friendly_url is how getCompassVideoByBrightcoveID
                // marks a video with no stream URL.
                if (vcms.friendly_url != "<!-- There is not an MP4, HLS or HDS URL for Video: {0} -->")
                {
                    string ogtag = @"<div class='wrapper'><div class='full-video'><iframe width=""100%"" border=""0"" src=""/video_iframe.aspx?bid=${2} ""></iframe></div></div>";
                    string newString = "<!-- brightcove video replaced id={1} --><div class='wrapper'><div class='full-video'><iframe width=\"100%\" border=\"0\" src=\"/video_iframeV9.aspx?vid={0} \"></iframe></div></div>".Plug(vcms.id.ToString(), brightcoveid);
                    string oldString = @"<div class='video-container margin-bottom'>
                                                     <div class='full-video'>
                                                        <div id='akamai-media-player'></div>
                                                    </div>
                                                </div>";
                    string replString = "";
                    // With showVideoIframe set, replString stays empty and the markers are simply
                    // removed. Otherwise type "base" gets an iframe to the V9 player page with the
                    // stored id, and any other type gets the empty player container.
                    if (!showVideoIframe)
                    {
                        replString = oldString;
                        if (type == "base")
                        {
                            replString = newString;
                        }

                    }
                    story_inVariable = rgx.Replace(story, replString);
                    a.AkamaiVideoExists = true;
                    a.VideoToPlay = vcms;
                }
                else
                {
                    // A missing video leaves an HTML comment carrying the Brightcove id in place
                    // of every marker.
                    string repStr = "<!-- Video not found in Compass Brightcoveid:" + brightcoveid.ToString() + " -->".Plug(brightcoveid);
                    story_inVariable = rgx.Replace(story, repStr);
                    a.AkamaiVideoExists = false;
                }
            }
            else
            {
                // With no id found, the story is returned whole with a comment appended at its
                // end.
                outM = "<!-- brightcove id not founs -->";
                story_inVariable = story + outM;
                a.AkamaiVideoExists = false;
            }
            a.VideoHTMLString = story_inVariable;

            return a;
        }
    }
}
