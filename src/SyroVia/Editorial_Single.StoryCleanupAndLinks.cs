/*
 * Turns a stored article body into page-ready HTML, and builds the links, bylines and video
 * lookups that go with it. CleanUpShortCodes runs a fixed chain of steps. It handles the
 * shortcodes, collapses stacked line breaks, runs the caption and empty-paragraph passes, then
 * handles at most one video form chosen in priority order. After that come the youtu.be and
 * youtube.com handling, and last the image and scheme rewrites in ReplaceEmbeddedImageURLS and
 * ReplaceOldUnsecuredURLS. The video branches fill the returned ArticleStringAndVideoExists with
 * the video to play and its flags, and some of them hide the hero photo control passed in.
 * ReplaceBrightCoveUrl depends on getCompassVideoByBrightcoveID, which writes a fixed marker text
 * into friendly_url when a video has no stream URL. FormatByline reads the shared _gsList group
 * settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.ServiceModel;
using Elsavel;
using Elsavel.Data;
using System.Text.RegularExpressions;
using SyroVia.Web;
using SyroVia.Controls;
using System.Net.NetworkInformation;
using RestSharp;

namespace SyroVia
{
    public partial class Editorial_Single : BasePage
    {
        #region Public Methods

        /// <summary>
        /// Returns the rewritten HTML in ArticleHTMLString together with the video flags. Each step
        /// reads the output of the step before it, so changing their order changes which patterns
        /// the later steps can still find. The akamaiplayer test stands alone, but the video tests
        /// after it form a single else-if chain, so only the first kind of video found there is
        /// handled.
        /// </summary>
        public static ArticleStringAndVideoExists CleanUpShortCodes(string story, int articleID, string type, int websiteID, VideoPlayer vp, string AkamaiBeacon, VideoPlayerJSControl _VideoPlayerJSControl, string website_url, bool _isGalleryFullpage, HtmlGenericControl hero_photo_control, bool showVideoIframe, string http_https="https" , string videoMPfilepath="")
        {
            ArticleStringAndVideoExists ls = new ArticleStringAndVideoExists();
            // Defaults for the result: ads are not bypassed and autoplay is on. Only the
            // akamaiplayer pass below can change either of them.
            ls.ByPassAds = false;
            ls.Autoplay = true;
            // All edits go to this copy, so the untouched story stays available for the
            // BypassVideoAds and AutoplayVideo checks in the akamaiplayer pass.
            var story2 = story;
            // The three shortcode passes run first, so any markup they produce also goes through
            // the break collapsing below.
            if (story2.IndexOf("[inline-post") > 0)
            {
                story2 = ReplaceInlinepostShortcode(story2);
            }
            if (story2.IndexOf("[sv-polls pollpost") > 0)
            {
                story2 = ReplaceSCPollShortcode(story2);
            }
            if (story2.IndexOf("[polldaddy") > 0)
            {
                story2 = ReplacePollDaddyShortcode(story2);
            }

            if (story2.IndexOf("&#34;") > 0)
            {
                story2 = story2.Replace("&#34;'", "\"");
            }

            //remove double breaks and diplicated double breaks
            if (story2.IndexOf("<br /><br /><br />") > 0)
            {
                // Replace makes one non-overlapping pass from left to right and does not rescan
                // its own output, hence the second try. Four stacked breaks become three after the
                // first Replace and two after this second one.
                story2 = story2.Replace("<br /><br /><br />", "<br /><br />");
                if (story2.IndexOf("<br /><br /><br />") > 0)
                    story2 = story2.Replace("<br /><br /><br />", "<br /><br />");
            }

            // Two double breaks separated by a bare carriage return, line feed or CRLF merge into
            // one double break. Each line-ending variant has its own check because each one is an
            // exact literal match.
            if (story2.IndexOf("<br /><br />\r<br /><br />") > 0)
            {
                story2 = story2.Replace("<br /><br />\r<br /><br />", "<br /><br />");
                if (story2.IndexOf("<br /><br />\r<br /><br />") > 0)
                    story2 = story2.Replace("<br /><br />\r<br /><br />", "<br /><br />");
            }
            if (story2.IndexOf("<br /><br />\n<br /><br />") > 0)
            {
                story2 = story2.Replace("<br /><br />\n<br /><br />", "<br /><br />");
                if (story2.IndexOf("<br /><br />\n<br /><br />") > 0)
                    story2 = story2.Replace("<br /><br />\n<br /><br />", "<br /><br />");
            }
            if (story2.IndexOf("<br /><br />\r\n<br /><br />") > 0)
            {
                story2 = story2.Replace("<br /><br />\r\n<br /><br />", "<br /><br />");
                if (story2.IndexOf("<br /><br />\r\n<br /><br />") > 0)
                    story2 = story2.Replace("<br /><br />\r\n<br /><br />", "<br /><br />");
            }
            // Two single breaks split only by a line ending become an adjacent pair, so the text
            // reads as the same double break that the earlier checks produce.
            if (story2.IndexOf("<br />\r\n<br />") > 0)
            {
                story2 = story2.Replace("<br />\r\n<br />", "<br /><br />");
                if (story2.IndexOf("<br />\r\n<br />") > 0)
                    story2 = story2.Replace("<br />\r\n<br />", "<br /><br />");
            }
            if (story2.IndexOf("<br />\n<br />") > 0)
            {
                story2 = story2.Replace("<br />\n<br />", "<br /><br />");
                if (story2.IndexOf("<br />\n<br />") > 0)
                    story2 = story2.Replace("<br />\n<br />", "<br /><br />");
            }
            if (story2.IndexOf("<br />\r<br />") > 0)
            {
                story2 = story2.Replace("<br />\r<br />", "<br /><br />");
                if (story2.IndexOf("<br />\r<br />") > 0)
                    story2 = story2.Replace("<br />\r<br />", "<br /><br />");
            }
            /*** FOR <br/> WITHOUT SPACE ***/

            if (story2.IndexOf("<br/><br/><br/>") > 0)
            {
                // The same collapsing is repeated for the spelling without a space. The patterns
                // never mix the two spellings, so a run that alternates between them is left as it
                // is.
                story2 = story2.Replace("<br/><br/><br/>", "<br/><br/>");
                if (story2.IndexOf("<br/><br/><br/>") > 0)
                    story2 = story2.Replace("<br/><br/><br/>", "<br/><br/>");
            }

            if (story2.IndexOf("<br/><br/>\r<br/><br/>") > 0)
            {
                story2 = story2.Replace("<br/><br/>\r<br/><br/>", "<br/><br/>");
                if (story2.IndexOf("<br/><br/>\r<br/><br/>") > 0)
                    story2 = story2.Replace("<br/><br/>\r<br/><br/>", "<br/><br/>");
            }
            if (story2.IndexOf("<br/><br/>\n<br/><br/>") > 0)
            {
                story2 = story2.Replace("<br/><br/>\n<br/><br/>", "<br/><br/>");
                if (story2.IndexOf("<br/><br/>\n<br/><br/>") > 0)
                    story2 = story2.Replace("<br/><br/>\n<br/><br/>", "<br/><br/>");
            }
            if (story2.IndexOf("<br/><br/>\r\n<br/><br/>") > 0)
            {
                story2 = story2.Replace("<br/><br/>\r\n<br/><br/>", "<br/><br/>");
                if (story2.IndexOf("<br/><br/>\r\n<br/><br/>") > 0)
                    story2 = story2.Replace("<br/><br/>\r\n<br/><br/>", "<br/><br/>");
            }
            if (story2.IndexOf("<br/>\r\n<br/>") > 0)
            {
                story2 = story2.Replace("<br/>\r\n<br/>", "<br/><br/>");
                if (story2.IndexOf("<br/>\r\n<br/>") > 0)
                    story2 = story2.Replace("<br/>\r\n<br/>", "<br/><br/>");
            }
            if (story2.IndexOf("<br/>\n<br/>") > 0)
            {
                story2 = story2.Replace("<br/>\n<br/>", "<br/><br/>");
                if (story2.IndexOf("<br/>\n<br/>") > 0)
                    story2 = story2.Replace("<br/>\n<br/>", "<br/><br/>");
            }
            if (story2.IndexOf("<br/>\r<br/>") > 0)
            {
                story2 = story2.Replace("<br/>\r<br/>", "<br/><br/>");
                if (story2.IndexOf("<br/>\r<br/>") > 0)
                    story2 = story2.Replace("<br/>\r<br/>", "<br/><br/>");
            }

            // The caption and empty-paragraph passes run after the break cleanup and before any
            // video, gallery or YouTube markup is inserted below.
            story2 = ReplaceCaptionShortcode(story2);
            story2 = RemoveemptyPTags(story2);

            // replace brightcove stuff /////////
            if (story2.IndexOf("[akamaiplayer video-id=") > -1)
            {
                // Unlike the tests around it, this one uses > -1, so a shortcode at the very start
                // of the story also counts. The video and its flag are copied only when the helper
                // reports a video and type is "regular"; for any other type only the rewritten
                // HTML is kept.
                VideoStringAndExists vs = ReplaceAkamaiShortcode(story2, type, showVideoIframe);
                story2 = vs.VideoHTMLString;
                Editorial _Editorial = new Editorial();
                if (vs.AkamaiVideoExists && type == "regular")
                {
                    ls.VideoToPlay = vs.VideoToPlay;
                    ls.AkamaiVideoExists = true;
                    // Reads the original story rather than story2, so these markers still count
                    // after the shortcode and cleanup passes have changed the text.
                    if (story.IndexOf("BypassVideoAds=true") > 0)
                    {
                        ls.ByPassAds = true;
                    }
                    if (story.IndexOf("AutoplayVideo=false") > 0)
                    {
                        ls.Autoplay = false;
                    }
                }
            }

            //fullscreen brightcove shortcodes
            if (story2.IndexOf("[bcplayer id=\"") > 0)
            {
                // First branch of the else-if chain. The order is: quoted bcplayer, unquoted
                // bcplayer, bcplayerfish, bc_video, the two URL prefixes, then the two iframe
                // pages. A story that holds several of these forms gets only the first one
                // handled.
                VideoStringAndExists vs = ReplaceBrightCoveShortcode(story2, type, showVideoIframe);
                story2 = vs.VideoHTMLString;
                Editorial _Editorial = new Editorial();
                // As in the akamaiplayer pass, only type "regular" copies the video and sets the
                // flag. The bypass and autoplay markers are not read in this branch.
                if (vs.AkamaiVideoExists && type == "regular")
                {
                    ls.VideoToPlay = vs.VideoToPlay;
                    ls.AkamaiVideoExists = true;
                }
            }
            else if (story2.IndexOf("[bcplayer id=") > 0)
            {
                // This branch is reached only when the quoted form was absent, because the quoted
                // test string contains this shorter prefix.
                VideoStringAndExists vs = ReplaceBrightCoveShortcodeNoQuotes(story2, type, showVideoIframe);
                story2 = vs.VideoHTMLString;
                Editorial _Editorial = new Editorial();
                if (vs.AkamaiVideoExists && type == "regular")
                {
                    ls.VideoToPlay = vs.VideoToPlay;
                    ls.AkamaiVideoExists = true;
                }
            }
            //fishing brightcove shortcode
            else if (story2.IndexOf("[bcplayerfish id=") > 0)
            {
                VideoStringAndExists vs = ReplaceBrightCoveShortcodeFish(story2, type, showVideoIframe);
                story2 = vs.VideoHTMLString;
                Editorial _Editorial = new Editorial();
                if (vs.AkamaiVideoExists && type == "regular")
                {
                    ls.VideoToPlay = vs.VideoToPlay;
                    ls.AkamaiVideoExists = true;
                }
            }
            //iframe brightcove shortcodes
            else if (story2.IndexOf("[bc_video akamai_id=") > 0)
            {

                // Records where the shortcode sat before the replacement. If a video is found and
                // that position is within the first 500 characters, the hero photo is hidden, so
                // hero_photo_control must be non-null in that case.
                int ind = story2.IndexOf("[bc_video akamai_id=");
                
                VideoStringAndExists vs = ReplaceBrightCoveAkamaiShortcode(story2, type, showVideoIframe);
                story2 = vs.VideoHTMLString;
                Editorial _Editorial = new Editorial();
                if (vs.AkamaiVideoExists && type == "regular")
                {
                    ls.VideoToPlay = vs.VideoToPlay;
                    ls.AkamaiVideoExists = true;
                    if (ind > 0 && ind < 500)
                    {
                        hero_photo_control.Visible = false;
                    }
                }
            }
            //new brightcove links from authors
            else if (story2.IndexOf("http://brightcove=") > 0)
            {
                // Both URL prefixes go through ReplaceBrightCoveUrl. The prefix argument selects
                // which of its two regex patterns it builds.
                VideoStringAndExists vs = ReplaceBrightCoveUrl(story2, "http://brightcove=", type, showVideoIframe);
                story2 = vs.VideoHTMLString;
                Editorial _Editorial = new Editorial();
                if (vs.AkamaiVideoExists && type == "regular")
                {
                    ls.VideoToPlay = vs.VideoToPlay;
                    ls.AkamaiVideoExists = true;
                }
            }
            else if (story2.IndexOf("http://brightcovefishing=") > 0)
            {
                VideoStringAndExists vs = ReplaceBrightCoveUrl(story2, "http://brightcovefishing=", type, showVideoIframe);
                story2 = vs.VideoHTMLString;
                Editorial _Editorial = new Editorial();
                if (vs.AkamaiVideoExists && type == "regular")
                {
                    ls.VideoToPlay = vs.VideoToPlay;
                    ls.AkamaiVideoExists = true;
                }
            }
            else if (story2.IndexOf("/video_iframe.aspx?") > 0)
            {
                VideoStringAndExists vs = new VideoStringAndExists();
                vs.VideoHTMLString = story2;
                vs.AkamaiVideoExists = false;
                vs.iFrameVideoExists = true;
                Video cr = new Video();
                string id = "";
                //hero lede trigger
                int iframeIndex = story2.LastIndexOf("<iframe ", story2.IndexOf("/video_iframe.aspx?"));
                // iframeIndex is the last "<iframe " opening before the first video page hit, and
                // endIframeIndex is the first closing tag after that hit. kstr runs from the page
                // path up to the closing tag, not including it. For <iframe
                // src="/video_iframe.aspx?vid=42"></iframe>, kstr is /video_iframe.aspx?vid=42"> .
                int endIframeIndex = story2.IndexOf("</iframe>", story2.IndexOf("/video_iframe.aspx?"));
                string kstr = story2.Substring(
                    story2.IndexOf("/video_iframe.aspx?"),
                    endIframeIndex - story2.IndexOf("/video_iframe.aspx?")
                    );
                // Takes the text between "vid=" and the next "&" (or closing quote when vid is
                // last) in the iframe fragment. For "/video_iframe.aspx?vid=123&x=1" this gives "123".
                string strComVid = GetVidValue(kstr);
                //Call Web Services
                VideoController _videoController = new VideoController();
                // The vid number is looked up through VideoController. A null result, or a
                // cms_name of "FAILED", sends control to the removal branch below.
                cr = _videoController.Get(strComVid.ToInt());
                if (cr != null && cr.cms_name != "FAILED")
                {

                    id = (cr.mp4_url_no_flash ?? "").Replace("https://", "");
                    string referencedVideo = id.IndexOf("/") >= 0 ? id.Substring(id.IndexOf("/")) : "";
                    videoMPfilepath = referencedVideo;
                    id = referencedVideo;
                    ls.iFrameVideoExists = true;
                    // A found iframe video sets iFrameVideoExists and clears AkamaiVideoExists,
                    // even if the akamaiplayer pass had set that flag to true.
                    ls.AkamaiVideoExists = false;
                    string outstr = kstr.Replace("= ", "=");
                    // Closes up "= " gaps and decodes "&amp;" inside the iframe source so the
                    // query string reads as real parameters.
                    story2 = story2.ReplaceFirst(kstr, outstr.Replace("&amp;", "&"));
                    // Writes the path as an HTML comment straight after the closing tag. The + 9
                    // steps past the nine characters of "</iframe>".
                    story2 = story2.Insert(story2.IndexOf("</iframe>", iframeIndex) + 9, "<!-- {0} -->".Plug(id));

                    ////// add data-src
                    endIframeIndex = story2.IndexOf("</iframe>", iframeIndex);
                    // The closing tag is searched for again because the edits above shifted the
                    // positions. The whole iframe element is copied so that a data-src attribute
                    // holding the video's hero_image_url can be placed before its src.
                    string iframestr = story2.Substring(
                            iframeIndex,
                            endIframeIndex + 9 - iframeIndex
                            );
                    string iframestrDataSrc = iframestr.ReplaceFirst(" src", " data-src='{0}' src".Plug(cr.hero_image_url));
                    // string.Replace swaps every identical copy of this iframe element in the
                    // story, not only the one found above.
                    story2 = story2.Replace(iframestr, iframestrDataSrc);

                }
                else
                {
                    // With no usable video, the whole iframe element is removed. An empty
                    // full-video div and an empty wrapper div are removed as well if present, so
                    // no empty player box remains.
                    ls.iFrameVideoExists = false;
                    string iframestr = story2.Substring(
                            iframeIndex,
                            endIframeIndex + 9 - iframeIndex
                            );
                    story2 = story2.Replace(iframestr, "");
                    story2 = story2.ReplaceFirst("<div class=\"full-video\"></div>", "");
                    story2 = story2.ReplaceFirst("<div class=\"wrapper\"></div>", "");
                    
                }
                // Runs after the lookup whatever its result, and points every remaining
                // /video_iframe.aspx? reference at /video_iframeV9.aspx?.
                story2 = story2.Replace("/video_iframe.aspx?", "/video_iframeV9.aspx?");
            } else if (story2.IndexOf("/video_iframeV9.aspx?") > 0)
            {
                // Same lookup, annotation and removal steps as the branch above, for stories that
                // already use the V9 page. There is no final rename step here.
                VideoStringAndExists vs = new VideoStringAndExists();
                vs.VideoHTMLString = story2;
                vs.AkamaiVideoExists = false;
                vs.iFrameVideoExists = true;
                Video cr = new Video();
                string id = "";
                //hero lede trigger
                int iframeIndex = story2.LastIndexOf("<iframe ", story2.IndexOf("/video_iframeV9.aspx?"));
                int endIframeIndex = story2.IndexOf("</iframe>", story2.IndexOf("/video_iframeV9.aspx?"));
                string kstr = story2.Substring(
                    story2.IndexOf("/video_iframeV9.aspx?"),
                    endIframeIndex - story2.IndexOf("/video_iframeV9.aspx?")
                    );
                string strComVid = GetVidValue(kstr);
                //Call Web Services
                VideoController _videoController = new VideoController();
                cr = _videoController.Get(strComVid.ToInt());
                if (cr != null && cr.cms_name != "FAILED")
                {

                    id = (cr.mp4_url_no_flash ?? "").Replace("https://", "");
                    string referencedVideo = id.IndexOf("/") >= 0 ? id.Substring(id.IndexOf("/")) : "";
                    videoMPfilepath = referencedVideo;
                    id = referencedVideo;
                    ls.iFrameVideoExists = true;
                    ls.AkamaiVideoExists = false;
                    string outstr = kstr.Replace("= ", "=");
                    story2 = story2.ReplaceFirst(kstr, outstr.Replace("&amp;", "&"));
                    story2 = story2.Insert(story2.IndexOf("</iframe>", iframeIndex) + 9, "<!-- {0} -->".Plug(id));


                    ////// add data-src
                    endIframeIndex = story2.IndexOf("</iframe>", iframeIndex);
                    string iframestr = story2.Substring(
                            iframeIndex,
                            endIframeIndex + 9 - iframeIndex
                            );
                    string iframestrDataSrc = iframestr.ReplaceFirst(" src", " data-src='{0}' src".Plug(cr.hero_image_url));
                    story2 = story2.Replace(iframestr, iframestrDataSrc);

                }
                else
                {
                    ls.iFrameVideoExists = false;
                    string iframestr = story2.Substring(
                            iframeIndex,
                            endIframeIndex + 9 - iframeIndex
                            );
                    story2 = story2.Replace(iframestr, "");
                    story2 = story2.ReplaceFirst("<div class=\"full-video\"></div>", "");
                    story2 = story2.ReplaceFirst("<div class=\"wrapper\"></div>", "");
                }
                
            }
            else if (showVideoIframe)
            {
                // When no video pattern matched and showVideoIframe is set, the akamai flag is
                // cleared. This also overrides a true value set earlier by the akamaiplayer pass.
                ls.AkamaiVideoExists = false;
            }

            // replace new image gallery shortcodes
            if (story2.IndexOf("[imo-slideshow gallery=") > 0)
            {
                // The imo-slideshow form is converted for every site, but the bare [gallery form
                // only for website ID 325957. Both use ReplaceImoSlideShowShortcode, and the
                // second test runs on the output of the first.
                story2 = ReplaceImoSlideShowShortcode(story2, articleID, websiteID, _isGalleryFullpage);
            }
            if (story2.IndexOf("[gallery ") > 0 && websiteID == 325957)
            {
                story2 = ReplaceImoSlideShowShortcode(story2, articleID, websiteID, _isGalleryFullpage);
            }

            //YOUTUBE AT THE TOP 
            if (story2.IndexOf("https://youtu.be/") > 0 && websiteID == 325957)
            {
                string vidtoreplace = "";
                int index = story2.IndexOf("https://youtu.be/");
                string story3 = story2.Substring(index, story2.Length - index);
                int end = story3.IndexOf("<br");
                if (end > 0)
                {
                    vidtoreplace = story2.Substring(index, end);
                }
                else
                {
                    end = story3.IndexOf("<br ");
                    if (end < 0)
                    {
                        vidtoreplace = story3;
                    }
                    else
                        vidtoreplace = story2.Substring(index, end);
                }

                string newvidtoreplace = "";
                if (vidtoreplace != "")
                {
                    // The link goes into the iframe's data-media-src attribute; the iframe is
                    // given no src of its own.
                    newvidtoreplace = @"
                    <!--IFRAME  VIDEO PLAYER CONTROL GOES HERE -->
                    <div class='full-video has-youtube'>
                          <div class='frame-video'>
                            <span class='close' style='display:none;'>&times;</span>
                            <iframe class='lazy-frame video-check lazy youtube-embed' data-media-src='{0}'></iframe>
                          </div>
                    </div>
                    ".Plug(vidtoreplace);
                }
                else
                {
                    newvidtoreplace = "<!-- {0} could not be replaced -->".Plug(vidtoreplace);
                }

                // Replace wraps every occurrence of the captured text, so the same link repeated
                // later in the story is wrapped each time.
                story2 = story2.Replace(vidtoreplace, newvidtoreplace);
                // Runs after the replacement, when the link already sits inside the inserted
                // markup. If that markup starts within the first 500 characters, the hero photo is
                // hidden.
                if (story2.IndexOf("https://youtu.be/") > 0 && story2.IndexOf("https://youtu.be/") < 500)
                {
                    hero_photo_control.Visible = false;
                }

            }
            //https://www.youtube.com/
            if (story2.IndexOf("<iframe") > 0 && story2.IndexOf("https://www.youtube.com/") > 0 && websiteID == 325957) { }
            else if ( story2.IndexOf("https://www.youtube.com/") > 0 && websiteID == 325957)
            {
                // Full youtube.com links are left alone whenever the story holds any "<iframe",
                // even one unrelated to them. Otherwise the end of the link is found as in the
                // youtu.be case, with an extra fallback to the next double quote.
                string vidtoreplace = "";
                int index = story2.IndexOf("https://www.youtube.com/");
                string story3 = story2.Substring(index, story2.Length - index);
                int end = story3.IndexOf("<br");
                if (end > 0)
                {
                    vidtoreplace = story2.Substring(index, end);
                }
                else
                {
                    end = story3.IndexOf("<br ");
                    if (end < 0)
                    {
                        end = story3.IndexOf("\"");
                        if(end < 0)
                        {
                            vidtoreplace = story3;
                        }
                        else
                        {
                            vidtoreplace = story2.Substring(index, end + 9);
                        }
                    }
                    else
                        vidtoreplace = story2.Substring(index, end);
                }

                string newvidtoreplace = "";
                if (vidtoreplace != "")
                {
                    newvidtoreplace = @"
                    <!--IFRAME  VIDEO PLAYER CONTROL GOES HERE -->
                    <div class='full-video has-youtube'>
                          <div class='frame-video'>
                            <span class='close' style='display:none;'>&times;</span>
                            <iframe class='lazy-frame video-check lazy youtube-embed' data-media-src='{0}'></iframe>
                          </div>
                    </div>
                    ".Plug(vidtoreplace);
                }
                else
                {
                    newvidtoreplace = "<!-- {0} could not be replaced -->".Plug(vidtoreplace);
                }

                story2 = story2.Replace(vidtoreplace, newvidtoreplace);
                // Same top-of-story check as the youtu.be case, measured after the link has been
                // wrapped.
                if (story2.IndexOf("https://www.youtube.com/") > 0 && story2.IndexOf("https://www.youtube.com/") < 500)
                {
                    hero_photo_control.Visible = false;
                }

            }

            // clean up legacy caption code
            List<int> li = story2.AllIndexesOf("<figcaption><p>");
            // Unwraps a paragraph that sits directly inside a figcaption. Once one opening is
            // found, both the opening and closing forms are replaced across the whole story.
            if (li.Count > 0)
            {
                story2 = story2.Replace("<figcaption><p>", "<figcaption>");
                story2 = story2.Replace("</p></figcaption>", "</figcaption>");
            }
            // Character conversion and the editor line-ending cleanup run after all HTML has been
            // inserted, so they also act on the markup added above.
            story2 = Extensions.ToNonSpecialCharacters(story2);
            // remove \r\n for cute editor replacement
            story2 = story2.StripCuteEditor();
            // Image URL rewriting is skipped unless the story mentions /files or /wp-content/. The
            // scheme upgrade below runs on every story.
            if (story2.IndexOf("/files") > 0 || story2.IndexOf("/wp-content/") > 0)
            {
                story2 = ReplaceEmbeddedImageURLS(story2, website_url);

            }

            story2 = ReplaceOldUnsecuredURLS(story2, website_url, http_https);
            //now set returned variable with replacement
            ls.ArticleHTMLString = story2;
            

            return ls;

        }

        /// <summary>
        /// Reads the vid parameter from an iframe fragment. The value starts four characters after
        /// "vid=" and stops at the first &amp;, double quote, single quote or &gt;, or at the end
        /// of the text. For ?vid=42'&gt; the result is "42".
        /// </summary>
        private static string GetVidValue(string kstr)
        {
            int start = kstr.IndexOf("vid=") + 4;
            int end = kstr.IndexOfAny(new[] { '&', '"', '\'', '>' }, start);
            if (end < 0)
                end = kstr.Length;
            return kstr.Substring(start, end - start);
        }

        /// <summary>
        /// Points legacy image links for a known site at the media server. Unknown sites keep
        /// folder "0". Each Replace below builds on the result of the one before it.
        /// </summary>
        public static string ReplaceEmbeddedImageURLS(string story_reformatted, string website_url)
        {
            // otherFileURLS maps a host to its media folder, and fileURLS maps a host to its
            // legacy path name. Two hosts appear only in otherFileURLS, so for them oldPattern
            // stays empty. One entry uses a name rather than a number as its folder.
            List<string[]> otherFileURLS = new List<string[]>();
            List<string[]> fileURLS = new List<string[]>();

            string[] bowhunter = new string[] { "www.bowhunter.com", "3" };
            string[] bowhunter2 = new string[] { "www.bowhunter.com", "bowhunter" };
            otherFileURLS.Add(bowhunter);
            fileURLS.Add(bowhunter2);


            string[] firearmsnews = new string[] { "www.firearmsnews.com", "12" };
            string[] firearmsnews2 = new string[] { "www.firearmsnews.com", "shotgunnews" };
            otherFileURLS.Add(firearmsnews);
            fileURLS.Add(firearmsnews2);

            string[] flyfisherman = new string[] { "www.flyfisherman.com", "16" };
            string[] flyfisherman2 = new string[] { "www.flyfisherman.com", "flyfisherman" };
            otherFileURLS.Add(flyfisherman);
            fileURLS.Add(flyfisherman2);


            string[] gameandfish = new string[] { "www.gameandfishmag.com", "14" };

            otherFileURLS.Add(gameandfish);


            string[] gundog = new string[] { "www.gundogmag.com", "5" };
            string[] gundog2 = new string[] { "www.gundogmag.com", "gundog" };
            otherFileURLS.Add(gundog);
            fileURLS.Add(gundog2);


            string[] gunsandammo = new string[] { "www.gunsandammo.com", "2" };
            string[] gunsandammo2 = new string[] { "www.gunsandammo.com", "gunsandammo" };
            otherFileURLS.Add(gunsandammo);
            fileURLS.Add(gunsandammo2);


            string[] handguns = new string[] { "www.handgunsmag.com", "9" };
            string[] handguns2 = new string[] { "www.handgunsmag.com", "handguns" };
            otherFileURLS.Add(handguns);
            fileURLS.Add(handguns2);

            string[] infisherman = new string[] { "www.in-fisherman.com", "15" };
            string[] infisherman2 = new string[] { "www.in-fisherman.com", "infisherman" };
            otherFileURLS.Add(infisherman);
            fileURLS.Add(infisherman2);


            string[] northamericanwhitetail = new string[] { "www.northamericanwhitetail.com", "6" };
            string[] northamericanwhitetail2 = new string[] { "www.northamericanwhitetail.com", "northamericanwhitetail" };
            otherFileURLS.Add(northamericanwhitetail);
            fileURLS.Add(northamericanwhitetail2);


            string[] petersensbowhunting = new string[] { "www.bowhuntingmag.com", "4" };
            string[] petersensbowhunting2 = new string[] { "www.bowhuntingmag.com", "petersensbowhunting" };
            otherFileURLS.Add(petersensbowhunting);
            fileURLS.Add(petersensbowhunting2);


            string[] petersenshunting = new string[] { "www.petersenshunting.com", "7" };
            string[] petersenshunting2 = new string[] { "www.petersenshunting.com", "petersenshunting" };
            otherFileURLS.Add(petersenshunting);
            fileURLS.Add(petersenshunting2);

            string[] rifleshootermag = new string[] { "www.rifleshootermag.com", "10" };

            otherFileURLS.Add(rifleshootermag);

            string[] shootingtimes = new string[] { "www.shootingtimes.com", "11" };
            string[] shootingtimes2 = new string[] { "www.shootingtimes.com", "shootingtimes" };
            otherFileURLS.Add(shootingtimes);
            fileURLS.Add(shootingtimes2);


            string[] wildfowlmag = new string[] { "www.wildfowlmag.com", "8" };
            string[] wildfowlmag2 = new string[] { "www.wildfowlmag.com", "wildfowl" };
            otherFileURLS.Add(wildfowlmag);
            fileURLS.Add(wildfowlmag2);

            string[] floridasportsman = new string[] { "www.floridasportsman.com", "floridasportsman" };
            string[] floridasportsman2 = new string[] { "www.floridasportsman.com", "floridasportsman" };
            otherFileURLS.Add(floridasportsman);
            fileURLS.Add(floridasportsman2);

            string combinedImageFolderID = "0";
            string newPattern = "";
            foreach (String[] arrs in otherFileURLS)
            {
                if (arrs[0] == website_url)
                {
                    combinedImageFolderID = arrs[1];
                }
            }

            string oldPattern = "";
            foreach (String[] arrs in fileURLS)
            {
                if (arrs[0] == website_url)
                {
                    newPattern = arrs[1];
                    // The legacy path is the fixed legacy host, then the site's path name, then
                    // /files/.
                    oldPattern = "http://legacy-mags.example/" + newPattern + "/files/";
                }
            }

            string oldPattern2 = "";
            string oldPattern3 = "";
            // Every host that has a fileURLS entry gets the same two fixed upload patterns here.
            // The Contains checks below keep them from acting unless the story actually holds
            // them.
            foreach (String[] arrs in fileURLS)
            {
                if (arrs[0] == website_url)
                {
                    newPattern = arrs[1];
                    oldPattern2 = "http://www.floridasportsman.com/wp-content/uploads/";
                    oldPattern3 = "https://files.media-cdn.example/floridasportsman/files/uploads/";
                }
            }


            // Both editorial targets are the same protocol-relative path (it starts with //) under
            // the chosen folder.
            string newEditorialPattern = "//files.media-cdn.example/" + combinedImageFolderID + "/uploads/";
            string newEditorialPattern2 = "//files.media-cdn.example/" + combinedImageFolderID + "/uploads/";
            string thestory = story_reformatted;
            string filespath = "http://" + website_url + "/files/";
            string newfilespath = "https://files.media-cdn.example/" + combinedImageFolderID + "/files/";
            string new_story = thestory.Replace(filespath, newfilespath);
            if (oldPattern != "")
            {
                // Applied to new_story, so this result adds to the /files/ rewrite above.
                new_story = new_story.Replace(oldPattern, newfilespath);
            }
            // Contains is tested on the input story, while Replace acts on new_story, which
            // already has the rewrites above applied.
            if (oldPattern2 != "" && thestory.Contains(oldPattern2))
            {
                new_story = new_story.Replace(oldPattern2, newEditorialPattern);
            }

            if (oldPattern3 != "" && thestory.Contains(oldPattern3))
            {
                new_story = new_story.Replace(oldPattern3, newEditorialPattern2);

            }
            return new_story;
        }

        public static string ReplaceOldUnsecuredURLS(string story_reformatted, string website_url, string http_https = "https")
        {
            List<string[]> otherFileURLS = new List<string[]>();
            string[] bowhunter = new string[] { "www.bowhunter.com", "3" };
            otherFileURLS.Add(bowhunter);
            string[] firearmsnews = new string[] { "www.firearmsnews.com", "12" };
            otherFileURLS.Add(firearmsnews);
            string[] flyfisherman = new string[] { "www.flyfisherman.com", "16" };
            otherFileURLS.Add(flyfisherman);


            string[] gameandfish = new string[] { "www.gameandfishmag.com", "14" };

            otherFileURLS.Add(gameandfish);


            string[] gundog = new string[] { "www.gundogmag.com", "5" };
            otherFileURLS.Add(gundog);

            string[] gunsandammo = new string[] { "www.gunsandammo.com", "2" };
            otherFileURLS.Add(gunsandammo);

            string[] handguns = new string[] { "www.handgunsmag.com", "9" };
            otherFileURLS.Add(handguns);

            string[] infisherman = new string[] { "www.in-fisherman.com", "15" };
            otherFileURLS.Add(infisherman);

            string[] northamericanwhitetail = new string[] { "www.northamericanwhitetail.com", "6" };
            otherFileURLS.Add(northamericanwhitetail);

            string[] petersensbowhunting = new string[] { "www.bowhuntingmag.com", "4" };
            otherFileURLS.Add(petersensbowhunting);

            string[] petersenshunting = new string[] { "www.petersenshunting.com", "7" };
            otherFileURLS.Add(petersenshunting);

            string[] rifleshootermag = new string[] { "www.rifleshootermag.com", "10" };
            otherFileURLS.Add(rifleshootermag);

            string[] shootingtimes = new string[] { "www.shootingtimes.com", "11" };
            otherFileURLS.Add(shootingtimes);

            string[] wildfowlmag = new string[] { "www.wildfowlmag.com", "8" };
            otherFileURLS.Add(wildfowlmag);

            string[] floridasportsman = new string[] { "www.floridasportsman.com", "floridasportsman" };
            otherFileURLS.Add(floridasportsman);


            string thestory = story_reformatted;
            foreach (String[] arrs in otherFileURLS)
            {
                if (arrs[0] == website_url)
                {
                    if (http_https == "https")
                    {
                        string fromurl = "http://" + website_url;
                        string tourl = "https://" + website_url;
                        // Works on the original argument rather than on thestory. Each host is
                        // listed once, so this runs at most one time.
                        thestory = story_reformatted.Replace(fromurl, tourl);
                    }
                }
            }
            return thestory;
        }

        /// <summary>
        /// Copies friendly_url, id and link_headline into a new ArticleListing and returns the URL
        /// built by Helper.GenerateEditorialFriendlyURL.
        /// </summary>
        public static string FormatEditorialLink(Articles a)
        {
            ArticleListing al = new ArticleListing();
            al.friendly_url = a.friendly_url;
            al.id = a.id;
            al.link_headline = a.link_headline;

            Elsavel.Helper h = new Helper();
            string url = h.GenerateEditorialFriendlyURL(al);
            return url;
        }

        /// <summary>
        /// Same steps and same result as FormatEditorialLink.
        /// </summary>
        public static string GetFullUrl(Articles a)
        {
            ArticleListing al = new ArticleListing();
            al.friendly_url = a.friendly_url;
            al.id = a.id;
            al.link_headline = a.link_headline;

            Elsavel.Helper h = new Helper();
            string url = h.GenerateEditorialFriendlyURL(al);
            return url;
        }

        /// <summary>
        /// The date is shown when either the article's display_posted_date or the group setting
        /// displayPostedDate equals 1. In that case a posted date gives a date-and-author block
        /// when byline is non-empty, or a date-only block otherwise. With date display off, an
        /// author block is returned when byline is non-empty and an empty string otherwise. Dates
        /// use the full month name, a two-digit day and a four-digit year.
        /// </summary>
        public static string FormatByline(Articles a)
        {
            String micro_dateStr = @"<div class='post-info by-line'>
                                        <span class='date' itemprop='datePublished' content='{0}'>{0}</span>
                                        <span  class='author ' itemprop='author'  itemscope itemtype='https://schema.org/Person'><span itemprop='name'>By {1}</span></span>
                                    </div>";

            String micro_str = @"<div class='post-info by-line'>
                                            <span  class='author ' itemprop='author'  itemscope itemtype='https://schema.org/Person'><span itemprop='name'>By {0}</span></span>
                                        </div>";
            String date_str = @"<div class='post-info by-line'>
                                            <span class='date' itemprop='datePublished' content='{0}'>{0}</span>
                                        </div>";

            string byline = "";
            bool hasAuthor = false;
            // get group setting first 
            // if display_posted_date ( new microdata ) is enabled then use it ,
            // otherwise use the group setting
            GroupSetting gsrow = _gsList.FirstOrDefault(f => f.Key.ToUpper() == "displayPostedDate".ToUpper());
            int groupSettingDate = 0;
            if (gsrow != null) groupSettingDate = gsrow.Value.ToInt();
            if (a.byline != null && a.byline != "")
            {
                hasAuthor = true;
            }
            if (a.display_posted_date == 1 || groupSettingDate == 1)
            {
                if (a.posted_date_ != null)
                {
                    if (hasAuthor)
                    {
                        byline = micro_dateStr.Plug(a.posted_date_.ToString("MMMM dd, yyyy"), a.byline);
                    }
                    else
                    {
                        byline = date_str.Plug(a.posted_date_.ToString("MMMM dd, yyyy"));
                    }
                }
                else
                {
                    byline = micro_str.Plug(a.byline);
                }
            }
            else
            {
                if (hasAuthor)
                {
                    byline = micro_str.Plug(a.byline);
                }
            }
            return byline;
        }

        /// <summary>
        /// Fetches a video by its numeric id and counts how many of its three stream URLs (hds,
        /// hls, mp4) are non-empty. If the count is zero, friendly_url is overwritten with a fixed
        /// marker comment, which callers compare against that exact text. A null from the service
        /// is replaced by an empty Video, so the result is never null.
        /// </summary>
        public static Video getCompassVideo(int videoid)
        {
            VideoService _vs = new VideoService();

            Video cr = _vs.GetVideoById(videoid);
            int checkForEmptyUrls = 0;
            if (cr != null)
            {    

                if (!String.IsNullOrEmpty(cr.hds_url_flash))
                {
                    checkForEmptyUrls++;
                }
                if (!String.IsNullOrEmpty(cr.hls_url_apple))
                {
                    checkForEmptyUrls++;
                }
                if (!String.IsNullOrEmpty(cr.mp4_url_no_flash))
                {
                    checkForEmptyUrls++;
                }

            }
            else
            {
                cr = new Video();
            }

            if(checkForEmptyUrls == 0)
            {
                cr.friendly_url = "<!-- There is not an MP4, HLS or HDS URL for Video: {0} -->";
            }
            return cr;
        }

        /// <summary>
        /// Same URL count, marker and null handling as getCompassVideo, with the lookup keyed by
        /// the bid string.
        /// </summary>
        public static Video getCompassVideoByBrightcoveID(string bid)
        {
            VideoService _vs = new VideoService();

            Video cr = _vs.GetVideoByBrightcoveID(bid);
            int checkForEmptyUrls = 0;
            if (cr != null)
            {

                if (!String.IsNullOrEmpty(cr.hds_url_flash))
                {
                    checkForEmptyUrls++;
                }
                if (!String.IsNullOrEmpty(cr.hls_url_apple))
                {
                    checkForEmptyUrls++;
                }
                if (!String.IsNullOrEmpty(cr.mp4_url_no_flash))
                {
                    checkForEmptyUrls++;
                }

            }
            else
            {
                cr = new Video();
            }

            if (checkForEmptyUrls == 0)
            {
                cr.friendly_url = "<!-- There is not an MP4, HLS or HDS URL for Video: {0} -->";
            }
            return cr;
        }

        // VIDEO REPLACEMENTS FOR OLD HARD CODED BRIGHTCOVE EITHER IN <script> OR <a href>

        public static VideoStringAndExists ReplaceBrightCoveUrl(string story, string url_match_type, string type, bool showVideoIframe)
        {
            VideoStringAndExists vs = new VideoStringAndExists();
            string videoid = "";
            string replaceStr = "";
            string pattern = @"http:\/\/brightcove=(\w+)";

            if (url_match_type == "http://brightcovefishing=")
            {
                pattern = @"http:\/\/brightcovefishing=(\w+)";
            }

            RegexOptions options = RegexOptions.Multiline;
            Regex r = new Regex(pattern, options);
            foreach (Match m in r.Matches(story))
            {
                if (m.Success)
                {
                    videoid = m.Groups[1].Value;
                }
                else
                {
                    replaceStr = "<!-- brightcove not found 2 -->";
                    vs.AkamaiVideoExists = false;
                }
            }
            if (videoid != "")
            {
                Video cr = getCompassVideoByBrightcoveID(videoid);
                // The marker text means the video has no stream URL; any other friendly_url is
                // treated as playable.
                if (cr.friendly_url != "<!-- There is not an MP4, HLS or HDS URL for Video: {0} -->")
                {
                    string fullNF = "<!-- brightcove video replaced id={1} --><div class='wrapper'><div class='full-video'><iframe width=\"100%\" border=\"0\" src=\"/video_iframeV9.aspx?vid={0} \"></iframe></div></div>".Plug(cr.id.ToString(), videoid);
                    string playerTemplate = @"<div class='video-container margin-bottom'>
                                                     <div class='full-video'>
                                                        <div id='akamai-media-player'></div>
                                                    </div>
                                                </div>";
                    string newShortCodeToShow = "";

                    // With showVideoIframe set, every match becomes an empty string. Otherwise
                    // type "base" gets an iframe pointing at the V9 page with the local video id,
                    // and any other type gets the empty player container.
                    if (!showVideoIframe)
                    {
                        newShortCodeToShow = playerTemplate;
                        if (type == "base")
                        {
                            newShortCodeToShow = fullNF;
                        }
                    }

                    // Every match is replaced with the same markup, so several links in one story
                    // all become the player built from the last id found.
                    replaceStr = r.Replace(story, newShortCodeToShow);
                    vs.AkamaiVideoExists = true;
                    vs.VideoToPlay = cr;
                }
                else
                {
                    string notFoundComment = "<!-- Video not found in Compass Brightcoveid:" + videoid.ToString() + " -->".Plug(videoid);
                    // When the lookup gives no playable video, each matching link becomes a
                    // comment that names the id.
                    replaceStr = r.Replace(story, notFoundComment);
                    vs.AkamaiVideoExists = false;
                }
            }
            else
            {
                // When no id was found, the story is kept whole and a comment is appended at its
                // end.
                replaceStr = "<!-- brightcove id not founs -->";
                replaceStr = story + replaceStr;
                vs.AkamaiVideoExists = false;
            }


            vs.VideoHTMLString = replaceStr;

            return vs;
        }
        #endregion
    }
}
