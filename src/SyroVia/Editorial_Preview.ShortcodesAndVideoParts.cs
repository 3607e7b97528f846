/*
 * Rewrites story HTML for the editorial preview by turning video shortcodes into player markup,
 * iframes or HTML comments, caption shortcodes into figure blocks, removing some shortcodes
 * entirely, tidying empty paragraphs and taking out a leading image or captioned image. Each video
 * method returns a VideoStringAndExists holding the rewritten HTML, whether a main video was found
 * and, when it was, that Video; one shortcode per story becomes the main player and the others
 * become iframes through BrightCoveIframeOrNotFound or AkamaiIframeOrNotFound. The static text
 * methods share no state and each returns a new string. ShowVideoParts is the one instance method:
 * it reads page fields to choose a video ad tag and then either fills the iframe URL fields or
 * configures the supplied player control.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Xml.Xsl;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Elsavel;
using Elsavel.Data;
using System.Linq;
using System.Web.UI.WebControls;
using System.Security;
using SyroVia.Controls;
using System.ServiceModel;
using System.Web.Optimization;

namespace SyroVia
{
    public partial class Editorial_Preview : BasePage
    {
        /// <summary>
        /// Turns a [bcplayerfish id=...] shortcode into video markup and reports whether a playable
        /// video was found. With Multiline, ^ and $ only change meaning; '.' still stops at a
        /// newline, so each match stays on one line. The group stops at the first ']', so
        /// "[bcplayerfish id=123] text]" captures "123" as the ID.
        /// </summary>
        public static VideoStringAndExists ReplaceBrightCoveShortcodeFish(string story, string type, bool showVideoIframe)
        {
            // PlayerResults gathers the three outputs; VideoToPlay is assigned only when the main
            // ID resolves to a playable video.
            VideoStringAndExists PlayerResults = new VideoStringAndExists();

            string newStory = "";
            string BrightCoveID = "";
            string shortCodeInvalid = "";
            string regularExpressionXmlPattern =
                @"\[bcplayerfish id=([^\]]*)\]";
            RegexOptions options = RegexOptions.Multiline;
            Regex regex = new Regex(regularExpressionXmlPattern, options);
            // Each pass overwrites BrightCoveID, so the last shortcode's ID is the main video.
            // Shortcodes for other videos get their own iframe when the story is rewritten.
            foreach (Match m in regex.Matches(story))
            {



                //result = means you found the Tag we are looking for can do your replace function here.
                if (m.Success)
                {


                    BrightCoveID = m.Groups[1].Value;

                }
                else
                {
                    shortCodeInvalid = "<!-- brightcove not found 2 -->";
                    PlayerResults.AkamaiVideoExists = false;
                }
            }

            // A match with an empty ID, such as [bcplayerfish id=], also leaves this empty,
            // because [^\]]* allows zero characters. If that is the last shortcode, as in
            // "[bcplayerfish id=5] ... [bcplayerfish id=]", the story keeps both shortcodes and
            // only gains the marker comment.
            if (BrightCoveID != "")
            {

                // One lookup for the main ID; every other ID is looked up again, per match, in
                // BrightCoveIframeOrNotFound.
                Video videoToPlay = getCompassVideoByBrightcoveID(BrightCoveID);

                // A video counts as playable only when friendly_url differs from this exact
                // message text, literal {0} included; any other value passes.
                if (videoToPlay.friendly_url != "<!-- There is not an MP4, HLS or HDS URL for Video: {0} -->")
                {
                    string placeholderbidvideo = "<div class='wrapper'><div class='full-video'><iframe width=\"100%\" border=\"0\" src=\"/video_iframeV9.aspx?bid=${2} \"></iframe></div></div>";
                    string placeholdervideo = "<div class='wrapper'><div class='full-video'><iframe width=\"100%\" border=\"0\" src=\"/video_iframeV9.aspx?vid={0} \"></iframe></div></div>".Plug(videoToPlay.id.ToString());
                    string placeholdervideoiframe = "<div class='video-container margin-bottom'>\r\n"
                                                  + "                                                     <div class='full-video'>\r\n"
                                                  + "                                                        <div id='akamai-media-player'></div>\r\n"
                                                  + "                                                    </div>\r\n"
                                                  + "                                                </div>";

                    string finalplaceholder = "";

                    // Main markup: showVideoIframe false with type "base" gives the vid iframe;
                    // false with any other type gives the empty akamai-media-player div; true
                    // leaves finalplaceholder empty, so the main shortcode is deleted from the
                    // story.
                    if (showVideoIframe == false)
                    {
                        finalplaceholder = placeholdervideoiframe;
                        if (type == "base")
                        {
                            finalplaceholder = placeholdervideo;
                        }

                    }
                    // Matches with the main ID get the player markup; others get their own iframe.
                    newStory = regex.Replace(story, mm => mm.Groups[1].Value == BrightCoveID ? finalplaceholder : BrightCoveIframeOrNotFound(mm.Groups[1].Value));
                    // Existence is reported as true only on this path, where the main video
                    // resolved.
                    PlayerResults.AkamaiVideoExists = true;
                    PlayerResults.VideoToPlay = videoToPlay;
                }
                else
                {
                    // Every shortcode in the story, whatever its ID, becomes this comment, because
                    // the plain string replacement does not go through the per-match lambda.
                    string notFoundTag = "<!-- Video not found in Compass Brightcoveid:" + BrightCoveID.ToString() + " -->".Plug(BrightCoveID);
                    newStory = regex.Replace(story, notFoundTag);

                    PlayerResults.AkamaiVideoExists = false;
                }
            }
            else
            {
                // No usable ID: the shortcodes stay in the text unchanged and a marker comment is
                // appended at the end.
                shortCodeInvalid = "<!-- brightcove not found 3 -->";
                newStory = story + shortCodeInvalid;
                PlayerResults.AkamaiVideoExists = false;

            }
            PlayerResults.VideoHTMLString = newStory;
            return PlayerResults;
        }

        /// <summary>
        /// Same flow as the BrightCove methods, but for [akamaiplayer ... id="..."], where the
        /// lookup is by Compass video ID. Group 2 holds the ID, and groups 1 and 3 take the other
        /// attributes and are ignored: [akamaiplayer autoplay="1" id="42"] yields "42".
        /// </summary>
        public static VideoStringAndExists ReplaceAkamaiShortcode(string story, string type, bool showVideoIframe)
        {

            VideoStringAndExists PlayerResults = new VideoStringAndExists();

            string newStory = "";
            string AkamaiID = "";
            string shortCodeInvalid = "";
            string regularExpressionXmlPattern =
                @"\[akamaiplayer([^\]]*)id=\""(\w+)\""([^\]]*)\]";
            RegexOptions options = RegexOptions.Multiline;
            Regex regex = new Regex(regularExpressionXmlPattern, options);
            // As in the other methods, the last match sets the main ID.
            foreach (Match m in regex.Matches(story))
            {



                //result = means you found the Tag we are looking for can do your replace function here.
                if (m.Success)
                {


                    AkamaiID = m.Groups[2].Value;

                }
                else
                {
                    shortCodeInvalid = "<!-- akamai videoid not included in short code  -->";
                    PlayerResults.AkamaiVideoExists = false;
                }
            }

            if (AkamaiID != "")
            {

                // The \w+ capture may contain letters; it passes through ToInt(0) before the
                // lookup.
                Video videoToPlay = getCompassVideo(AkamaiID.ToInt(0));

                if (videoToPlay.friendly_url != "<!-- There is not an MP4, HLS or HDS URL for Video: {0} -->")
                {
                    string placeholderbidvideo = "<div class='wrapper'><div class='full-video'><iframe width=\"100%\" border=\"0\" src=\"/video_iframeV9.aspx?bid=${2} \"></iframe></div></div>";
                    string placeholdervideo = "<div class='wrapper'><div class='full-video'><iframe width=\"100%\" border=\"0\" src=\"/video_iframeV9.aspx?vid={0} \"></iframe></div></div>".Plug(videoToPlay.id.ToString());
                    string placeholdervideoiframe = "<!-- video containter sc -->\r\n" +
                                              "                                            <div class='video-container margin-bottom'>\r\n" +
                                                "                                                     <div class='full-video'>\r\n" +
                                                "                                                        <div id='akamai-media-player'></div>\r\n" +
                                                "                                                    </div>\r\n" +
                                                "                                                </div>";

                    string finalplaceholder = "";

                    if (showVideoIframe == false)
                    {
                        finalplaceholder = placeholdervideoiframe;
                        if (type == "base")
                        {
                            finalplaceholder = placeholdervideo;
                        }

                    }
                    // Every match carrying the main ID gets finalplaceholder; each other ID is
                    // looked up separately by AkamaiIframeOrNotFound.
                    newStory = regex.Replace(story, mm => mm.Groups[2].Value == AkamaiID ? finalplaceholder : AkamaiIframeOrNotFound(mm.Groups[2].Value));
                    PlayerResults.AkamaiVideoExists = true;
                    PlayerResults.VideoToPlay = videoToPlay;
                }
                else
                {
                    // Unlike the BrightCove methods, a missing video leaves all shortcodes in
                    // place, puts the message before the story and assigns neither
                    // AkamaiVideoExists nor VideoToPlay.
                    shortCodeInvalid = "<!-- THE VIDEO REFERENCED IS NOT ACTIVE OR COULD NOT BE FOUND. VIDEO ID:{0} -->".Plug(AkamaiID);
                    newStory = shortCodeInvalid + story;
                }
            }
            else
            {
                // No ID matched: the same marker text the BrightCove methods use is appended.
                shortCodeInvalid = "<!-- brightcove not found 3 -->";
                newStory = story + shortCodeInvalid;
                PlayerResults.AkamaiVideoExists = false;

            }
            PlayerResults.VideoHTMLString = newStory;
            return PlayerResults;
        }

        /// <summary>
        /// Handles the quoted form [bcplayer ... id="..."]. ReplaceBrightCoveShortcodeNoQuotes
        /// handles id=123, and neither pattern matches the other's form, because \w+ cannot start
        /// at a quote and this pattern requires one. Group 1 accepts anything after "bcplayer", so
        /// [bcplayerfish id="7"] is matched here too.
        /// </summary>
        public static VideoStringAndExists ReplaceBrightCoveShortcode(string story, string type, bool showVideoIframe)
        {
            VideoStringAndExists PlayerResults = new VideoStringAndExists();

            string newStory = "";
            string BrightCoveID = "";
            string shortCodeInvalid = "";
            string regularExpressionXmlPattern =
                @"\[bcplayer([^\]]*)id=\""(\w+)\""([^\]]*)\]";
            RegexOptions options = RegexOptions.Multiline;
            Regex regex = new Regex(regularExpressionXmlPattern, options);
            foreach (Match m in regex.Matches(story))
            {




                //result = means you found the Tag we are looking for can do your replace function here.
                if (m.Success)
                {


                    BrightCoveID = m.Groups[2].Value;

                }
                else
                {
                    shortCodeInvalid = "<!-- brightcove id not found  -->";
                    PlayerResults.AkamaiVideoExists = false;
                }
            }

            // \w+ needs at least one character, so an empty ID here means that nothing matched.
            if (BrightCoveID != "")
            {

                Video videoToPlay = getCompassVideoByBrightcoveID(BrightCoveID);

                if (videoToPlay.friendly_url != "<!-- There is not an MP4, HLS or HDS URL for Video: {0} -->")
                {
                    string placeholderbidvideo = "<div class='wrapper'><div class='full-video'><iframe width=\"100%\" border=\"0\" src=\"/video_iframeV9.aspx?bid=${2} \"></iframe></div></div>";
                    string placeholdervideo = "<div class='wrapper'><div class='full-video'><iframe width=\"100%\" border=\"0\" src=\"/video_iframeV9.aspx?vid={0} \"></iframe></div></div>".Plug(videoToPlay.id.ToString());
                    string placeholdervideoiframe = "<div class='video-container margin-bottom'>\r\n"
                                                  + "                                                     <div class='full-video'>\r\n"
                                                  + "                                                        <div id='akamai-media-player'></div>\r\n"
                                                  + "                                                    </div>\r\n"
                                                  + "                                                </div>";

                    string finalplaceholder = "";

                    if (showVideoIframe == false)
                    {
                        finalplaceholder = placeholdervideoiframe;
                        if (type == "base")
                        {
                            finalplaceholder = placeholdervideo;
                        }

                    }
                    // The main ID gets finalplaceholder; other IDs each get their own lookup and
                    // iframe or not-found comment.
                    newStory = regex.Replace(story, mm => mm.Groups[2].Value == BrightCoveID ? finalplaceholder : BrightCoveIframeOrNotFound(mm.Groups[2].Value));
                    PlayerResults.AkamaiVideoExists = true;
                    PlayerResults.VideoToPlay = videoToPlay;
                }
                else
                {
                    // As in the fish variant, a missing main video turns every matched shortcode
                    // into this comment.
                    string notFoundTag = "<!-- Video not found in Compass Brightcoveid:" + BrightCoveID.ToString() + " -->".Plug(BrightCoveID);
                    newStory = regex.Replace(story, notFoundTag);

                    PlayerResults.AkamaiVideoExists = false;
                }
            }
            else
            {
                shortCodeInvalid = "<!-- brightcove not found 3 -->";
                newStory = story + shortCodeInvalid;
                PlayerResults.AkamaiVideoExists = false;

            }
            PlayerResults.VideoHTMLString = newStory;
            return PlayerResults;
        }
        /// <summary>
        /// Unquoted form [bcplayer id=123]. Because group 1 accepts any text before id=,
        /// [bcplayerfish id=123] also matches, with group 1 "fish " and the ID "123", so this
        /// pattern covers the same tags as ReplaceBrightCoveShortcodeFish.
        /// </summary>
        public static VideoStringAndExists ReplaceBrightCoveShortcodeNoQuotes(string story, string type, bool showVideoIframe)
        {
            VideoStringAndExists PlayerResults = new VideoStringAndExists();

            string newStory = "";
            string BrightCoveID = "";
            string shortCodeInvalid = "";
            string regularExpressionXmlPattern =
                @"\[bcplayer([^\]]*)id=(\w+)([^\]]*)\]";
            RegexOptions options = RegexOptions.Multiline;
            Regex regex = new Regex(regularExpressionXmlPattern, options);
            foreach (Match m in regex.Matches(story))
            {



                //result = means you found the Tag we are looking for can do your replace function here.
                if (m.Success)
                {


                    BrightCoveID = m.Groups[2].Value;

                }
                else
                {
                    shortCodeInvalid = "<!-- brightcove not found 2 -->";
                    PlayerResults.AkamaiVideoExists = false;
                }
            }

            // Empty only when no shortcode matched, since \w+ cannot capture an empty string.
            if (BrightCoveID != "")
            {

                Video videoToPlay = getCompassVideoByBrightcoveID(BrightCoveID);

                if (videoToPlay.friendly_url != "<!-- There is not an MP4, HLS or HDS URL for Video: {0} -->")
                {
                    string placeholderbidvideo = "<div class='wrapper'><div class='full-video'><iframe width=\"100%\" border=\"0\" src=\"/video_iframeV9.aspx?bid=${2} \"></iframe></div></div>";
                    string placeholdervideo = "<div class='wrapper'><div class='full-video'><iframe width=\"100%\" border=\"0\" src=\"/video_iframeV9.aspx?vid={0} \"></iframe></div></div>".Plug(videoToPlay.id.ToString());
                    string placeholdervideoiframe = "<div class='video-container margin-bottom'>\r\n"
                                                  + "                                                     <div class='full-video'>\r\n"
                                                  + "                                                        <div id='akamai-media-player'></div>\r\n"
                                                  + "                                                    </div>\r\n"
                                                  + "                                                </div>";

                    string finalplaceholder = "";

                    if (showVideoIframe == false)
                    {
                        finalplaceholder = placeholdervideoiframe;
                        if (type == "base")
                        {
                            finalplaceholder = placeholdervideo;
                        }

                    }
                    // Same per-match choice as the quoted variant: the main ID gets
                    // finalplaceholder and every other ID gets its own lookup.
                    newStory = regex.Replace(story, mm => mm.Groups[2].Value == BrightCoveID ? finalplaceholder : BrightCoveIframeOrNotFound(mm.Groups[2].Value));
                    PlayerResults.AkamaiVideoExists = true;
                    PlayerResults.VideoToPlay = videoToPlay;
                }
                else
                {
                    string notFoundTag = "<!-- Video not found in Compass Brightcoveid:" + BrightCoveID.ToString() + " -->".Plug(BrightCoveID);
                    newStory = regex.Replace(story, notFoundTag);

                    PlayerResults.AkamaiVideoExists = false;
                }
            }
            else
            {
                shortCodeInvalid = "<!-- brightcove not found 3 -->";
                newStory = story + shortCodeInvalid;
                PlayerResults.AkamaiVideoExists = false;

            }
            PlayerResults.VideoHTMLString = newStory;
            return PlayerResults;
        }
        /// <summary>
        /// Handles [bc_video ... akamai_id="..."]. Unlike the other video methods, each shortcode
        /// is replaced one at a time. The first one becomes the player div and
        /// any later ones become iframes, since the page holds only one akamai-media-player.
        /// </summary>
        public static VideoStringAndExists ReplaceBrightCoveAkamaiShortcode(string story, string type, bool showVideoIframe)
        {
            // Unlike the other video methods, each shortcode is looked up and replaced in turn and
            // the result is filled in along the way. A story with no matching shortcode comes back
            // unchanged, with no marker comment and no existence flag assigned.
            VideoStringAndExists PlayerResults = new VideoStringAndExists();

            string AkamaiID = "";
            string shortCodeInvalid = "";
            string regularExpressionXmlPattern =
                @"\[bc_video[^\]]*akamai_id=\""(.+?)\""[^\]]*\]";
            RegexOptions options = RegexOptions.Multiline;
            Regex regex = new Regex(regularExpressionXmlPattern, options);
            bool isVidFound = false;
            // The matches come from the story as it stood before the loop, so reassigning story
            // inside the loop does not change which matches are visited.
            foreach (Match m in regex.Matches(story))
            {
                if (m.Success)
                {
                    string result_match = m.Groups[0].Value; // entire match
                    AkamaiID = m.Groups[1].Value; // this is the part in the quotes
                    if (AkamaiID != "")
                    {
                        // A new Database is created for every matched shortcode.
                        var db = new Database(null, null);
                        Video videoToPlay = db.Get(AkamaiID.ToInt(0)).ToVideo();
                        if (videoToPlay.friendly_url != "<!-- There is not an MP4, HLS or HDS URL for Video: {0} -->")
                        {
                            string placeholderbidvideo = "<div class='wrapper'><div class='full-video'><iframe width=\"100%\" border=\"0\" src=\"/video_iframeV9.aspx?bid=${2} \"></iframe></div></div>";
                            string placeholdervideo = "<div class='wrapper'><div class='full-video'><iframe width=\"100%\" border=\"0\" src=\"/video_iframeV9.aspx?vid={0}&autoplay=false \" ></iframe></div></div>".Plug(videoToPlay.id.ToString());
                            string placeholdervideoiframe = "<div class='video-container margin-bottom'>\r\n"
                                                          + "                                                     <div class='full-video'>\r\n"
                                                          + "                                                        <div id='akamai-media-player'></div>\r\n"
                                                          + "                                                    </div>\r\n"
                                                          + "                                                </div>";

                            string finalplaceholder = "";

                            // Trace: with showVideoIframe false and a type other than "base", the
                            // first playable shortcode gets the player div and becomes
                            // VideoToPlay, and each later one gets the vid iframe. With "base",
                            // every one gets the iframe and nothing marks a video as found. With
                            // showVideoIframe true, finalplaceholder stays empty, so each playable
                            // shortcode is removed and only the first one fills the result.
                            if (showVideoIframe == false)
                            {
                                finalplaceholder = placeholdervideoiframe;
                                if (type == "base" || isVidFound) // if type is base or we already found the video, display iframe                                
                                {
                                    finalplaceholder = placeholdervideo;
                                }
                                else // only do once 
                                {
                                    finalplaceholder = placeholdervideoiframe;
                                    isVidFound = true;
                                    PlayerResults.AkamaiVideoExists = true;
                                    PlayerResults.VideoToPlay = videoToPlay;
                                }
                            }
                            else if (!isVidFound)
                            {
                                isVidFound = true;
                                PlayerResults.AkamaiVideoExists = true;
                                PlayerResults.VideoToPlay = videoToPlay;
                            }
                            // String.Replace swaps every identical copy of this exact shortcode
                            // text, so a repeated shortcode is fully handled on its first visit;
                            // later visits still do the lookup but have nothing left to replace.
                            story = story.Replace(result_match, finalplaceholder);
                        }
                        else
                        {
                            string notFoundTag = "<!-- Video not found in Compass Brightcoveid:" + AkamaiID.ToString() + " -->".Plug(AkamaiID);
                            story = story.Replace(result_match, notFoundTag);
                            // A later missing video sets AkamaiVideoExists back to false even
                            // after an earlier shortcode set it true, while VideoToPlay keeps the
                            // earlier video.
                            PlayerResults.AkamaiVideoExists = false;

                        }
                    }
                    else
                    {
                        shortCodeInvalid = "<!-- brightcove akamai video id=akamaiid not found 3 -->";
                        story += shortCodeInvalid;
                        PlayerResults.AkamaiVideoExists = false;
                    }
                }
                else
                {
                    shortCodeInvalid = "<!-- brightcove not found 2 -->";
                    PlayerResults.AkamaiVideoExists = false;
                }
            }
            PlayerResults.VideoHTMLString = story;
            return PlayerResults;
        }

        /// <summary>
        /// Converts [caption] shortcodes into figure blocks by trying six patterns in a fixed
        /// order. Only the first pattern that matched anywhere in the flattened story is applied,
        /// so captions of a different shape stay as they are.
        /// </summary>
        public static string ReplaceCaptionShortcode(string story)
        {

            // caption shortcodes were not getting replaced because the caption shortcode was now covering multiple lines, so remove the return charaters so that its one line
            string newStory = story.Replace(Environment.NewLine, "").Replace("[/caption]", "[/caption]" + Environment.NewLine);

            string testString = "<!-- replace caption shortcode -->";
            // All patterns use greedy (.*), and without Singleline '.' never crosses a newline.
            // The newline added after each [/caption] therefore keeps each match inside one
            // caption. Only the exact Environment.NewLine sequence is removed, so any other line
            // break inside a caption still stops a match.
            string regularExpressionXmlPattern = @"\[caption (.*)\]<img(.*)>(.*)\[\/caption]";
            string regexUrlPattern = @"\(.*) src=\""(.*)\"" title=\""(.*)\"" (.*)";
            // Pattern 1 expects the image right after the opening tag, with src before title. For
            // [caption id="a"]<img class="c" src="/p.jpg" title="t" width="1" /> Sea[/caption],
            // group 3 is /p.jpg and group 6 is " Sea".
            string capregularExpressionXmlPattern =
                @"\[caption (.*)\]<img (.*) src=""(.*)"" title=""(.*)"" (.*) \/>(.*)\[\/caption]";
            // Pattern 2 also allows markup, such as an opening link, between ] and <img, which
            // moves src to group 4 and the caption text to group 7.
            string capregularExpressionXmlPattern2 =
                @"\[caption (.*)\](.*)<img (.*) src=""(.*)"" title=""(.*)"" (.*) \/>(.*)\[\/caption]";
            // Pattern 3 wants width and height last and a bare >; its caption text is taken from
            // the title attribute (group 4), not from the text after the image.
            string capregularExpressionXmlPattern3 =
                @"\[caption (.*)\]<img(.*) src=""(.*)"" title=""(.*)"" width=""(.*)"" height=""(.*)"">(.*)\[\/caption]";
            // Pattern 4 expects alt where the others expect title; src is group 4 and the caption
            // text is group 7.
            string capregularExpressionXmlPattern4 =
                @"\[caption (.*)\](.*)<img (.*) src=""(.*)"" alt=""(.*)"" (.*) \/>(.*)\[\/caption]";
            // Pattern 5 is lazy: group 1 is the first src in the caption, and group 2 is the text
            // between the first </a> and [/caption].
            string capregularExpressionXmlPattern5 =
             @"\[caption.+?src=""(.*?)"".+?<\/a>(.*?)\[\/caption\]";

            RegexOptions options = RegexOptions.Multiline;
            Regex regex = new Regex(regularExpressionXmlPattern, options);
            Regex regexcap = new Regex(capregularExpressionXmlPattern, options);
            Regex regexcap2 = new Regex(capregularExpressionXmlPattern2, options);
            Regex regexcap3 = new Regex(capregularExpressionXmlPattern3, options);
            Regex regexcap4 = new Regex(capregularExpressionXmlPattern4, options);
            Regex regexcap5 = new Regex(capregularExpressionXmlPattern5, options);


            // All six collections are built once from the flattened text. Only their counts decide
            // which branch runs; each loop runs its regex again on the current newStory.
            MatchCollection match5 = regex.Matches(newStory);
            MatchCollection matchcap = regexcap.Matches(newStory);
            MatchCollection matchcap2 = regexcap2.Matches(newStory);
            MatchCollection matchcap3 = regexcap3.Matches(newStory);
            MatchCollection matchcap4 = regexcap4.Matches(newStory);
            MatchCollection matchcap5 = regexcap5.Matches(newStory);

            string result = "";
            string partial_item1 = "";
            string partial_item2 = "";
            string partial_item3 = "";
            string partial_item4 = "";
            string partial_item5 = "";
            string partial_item6 = "";
            string partial_item7 = "";

            //has the source before the title  <img class="size-medium wp-image-12598 aligncenter" 
            string placeholder = @" <figure class=""story-image no-margin-top no-margin-bottom"">
                                    <div style=""text-align: center;""><img src=""{0}"" /></div> 
                                    <figcaption>{1}</figcaption>
                                 </figure><!-- WPCaptionSortcodeReplacement -->";

            {
                // placeholder2 takes a whole img tag in its first slot, where placeholder takes
                // only an image URL.
                string placeholder2 = @" <figure class=""story-image no-margin-top no-margin-bottom"">
                                    <div style=""text-align: center;"">{0}</div> 
                                    <figcaption>{1}</figcaption>
                                 </figure><!-- WPCaptionSortcodeReplacement -->";

                // captionFound makes the branches exclusive: once a branch has replaced anything,
                // every later branch is skipped.
                bool captionFound = false;
                if (matchcap.Count > 0)
                {

                    foreach (Match m in regexcap.Matches(newStory))
                    {
                        if (m.Success)
                        {
                            result = m.Groups[0].Value;
                            partial_item1 = m.Groups[1].Value;
                            partial_item2 = m.Groups[2].Value;
                            partial_item3 = m.Groups[3].Value;
                            partial_item4 = m.Groups[4].Value;
                            partial_item5 = m.Groups[5].Value;
                            partial_item6 = m.Groups[6].Value;
                            partial_item7 = m.Groups[7].Value;
                            int m_length = m.Length;
                            int m_index = m.Index;

                            // Quote characters are stripped from the URL, and RemoveHtml is
                            // applied to the caption text before both go into the figure.
                            string ph = placeholder.Plug(partial_item3.Replace("\"", ""), partial_item6.RemoveHtml());
                            // Every identical copy of the matched caption text is replaced at
                            // once.
                            newStory = newStory.Replace(result, ph);
                            captionFound = true;
                        }
                        else
                        {
                            newStory = newStory + "<!-- caption not found-->";
                        }
                    }

                }

                if (!captionFound && matchcap2.Count > 0)
                {

                    foreach (Match m in regexcap2.Matches(newStory))
                    {

                        if (m.Success)
                        {
                            result = m.Groups[0].Value;
                            partial_item1 = m.Groups[1].Value;
                            partial_item2 = m.Groups[2].Value;
                            partial_item3 = m.Groups[3].Value;
                            partial_item4 = m.Groups[4].Value;
                            partial_item5 = m.Groups[5].Value;
                            partial_item6 = m.Groups[6].Value;
                            partial_item7 = m.Groups[7].Value;
                            int m_length = m.Length;
                            int m_index = m.Index;

                            string ph = placeholder.Plug(partial_item4.Replace("\"", ""), partial_item7.RemoveHtml());
                            newStory = newStory.Replace(result, ph);
                            captionFound = true;
                        }
                        else
                        {
                            newStory = newStory + "<!-- caption not found-->";
                        }
                    }

                }

                if (!captionFound && matchcap3.Count > 0)
                {

                    foreach (Match m in regexcap3.Matches(newStory))
                    {
                        if (m.Success)
                        {
                            result = m.Groups[0].Value;
                            partial_item1 = m.Groups[1].Value;
                            partial_item2 = m.Groups[2].Value;
                            partial_item3 = m.Groups[3].Value;
                            partial_item4 = m.Groups[4].Value;
                            partial_item5 = m.Groups[5].Value;
                            partial_item6 = m.Groups[6].Value;
                            partial_item7 = m.Groups[7].Value;
                            int m_length = m.Length;
                            int m_index = m.Index;

                            // In this shape the caption shown is the image's title attribute.
                            string ph = placeholder.Plug(partial_item3.Replace("\"", ""), partial_item4.RemoveHtml());
                            newStory = newStory.Replace(result, ph);

                            captionFound = true;
                        }
                        else
                        {
                            newStory = newStory + "<!-- caption not found-->";
                        }
                    }

                }

                if (!captionFound && matchcap4.Count > 0)
                {

                    foreach (Match m in regexcap4.Matches(newStory))
                    {
                        if (m.Success)
                        {
                            result = m.Groups[0].Value;
                            partial_item1 = m.Groups[1].Value;
                            partial_item2 = m.Groups[2].Value;
                            partial_item3 = m.Groups[3].Value;
                            partial_item4 = m.Groups[4].Value;
                            partial_item5 = m.Groups[5].Value;
                            partial_item6 = m.Groups[6].Value;
                            partial_item7 = m.Groups[7].Value;
                            int m_length = m.Length;
                            int m_index = m.Index;

                            string ph = placeholder.Plug(partial_item4.Replace("\"", ""), partial_item7.RemoveHtml());
                            newStory = newStory.Replace(result, ph);
                            captionFound = true;
                        }
                        else
                        {
                            newStory = newStory + "<!-- caption not found-->";
                        }
                    }
                }
                if (!captionFound && matchcap5.Count > 0)
                {

                    foreach (Match m in regexcap5.Matches(newStory))
                    {
                        if (m.Success)
                        {

                            result = m.Groups[0].Value;
                            partial_item1 = m.Groups[1].Value;
                            // Only this branch trims the caption text.
                            partial_item2 = m.Groups[2].Value.Trim();
                            int m_length = m.Length;
                            int m_index = m.Index;
                            string img_sourceURL = partial_item1;

                            string ph = placeholder.Plug(img_sourceURL, partial_item2.RemoveHtml());
                            newStory = newStory.Replace(result, ph);
                            captionFound = true;
                        }
                        else
                        {
                            newStory = newStory + "<!-- caption not found-->";
                        }
                    }

                }



                // Last resort, [caption ...]<img...>text[/caption], with three groups; the indices
                // 4 to 7 read below do not exist in this pattern and give empty strings.
                if (!captionFound && match5.Count > 0)
                {

                    foreach (Match m in regex.Matches(newStory))
                    {
                        if (m.Success)
                        {

                            result = m.Groups[0].Value;
                            partial_item1 = m.Groups[1].Value;
                            partial_item2 = m.Groups[2].Value;
                            partial_item3 = m.Groups[3].Value;
                            partial_item4 = m.Groups[4].Value;
                            partial_item5 = m.Groups[5].Value;
                            partial_item6 = m.Groups[6].Value;
                            partial_item7 = m.Groups[7].Value;
                            int m_length = m.Length;
                            int m_index = m.Index;

                            // Group 2 is greedy up to the last > before the caption text: for <img
                            // src="a.jpg">Sea it is ' src="a.jpg"', and the tag is rebuilt as <img
                            // src="a.jpg" />.
                            string img_sourceURL = "<img " + partial_item2 + " />";

                            string ph = placeholder2.Plug(img_sourceURL, partial_item3.RemoveHtml());
                            newStory = newStory.Replace(result, ph);
                            captionFound = true;
                        }
                        else
                        {
                            newStory = newStory + "<!-- caption not found-->";
                        }
                    }

                }

            }

            return newStory;
        }

        /// <summary>
        /// Deletes opening and closing inline-post tags in any letter case and keeps the text
        /// between them: [inline-post id=5]Read[/inline-post] becomes "Read". The lazy group ends
        /// at the first ], and a tag broken across lines is not matched, because '.' stops at a
        /// newline.
        /// </summary>
        public static string ReplaceInlinepostShortcode(string story)
        {
            string newStory = "";
            newStory = System.Text.RegularExpressions.Regex.Replace(story, @"(\[/?inline-post(.*?)/?\])", string.Empty, RegexOptions.IgnoreCase);
            return newStory;
        }
        /// <summary>
        /// Same removal for sv-polls tags; any text straight after the name, as in [sv-polls-x],
        /// matches as well.
        /// </summary>
        public static string ReplaceSCPollShortcode(string story)
        {
            string newStory = "";
            newStory = System.Text.RegularExpressions.Regex.Replace(story, @"(\[/?sv-polls(.*?)/?\])", string.Empty, RegexOptions.IgnoreCase);
            return newStory;
        }
        /// <summary>
        /// Same removal for polldaddy tags; [polldaddy poll=123] disappears outright.
        /// </summary>
        public static string ReplacePollDaddyShortcode(string story)
        {
            string newStory = "";
            newStory = System.Text.RegularExpressions.Regex.Replace(story, @"(\[/?polldaddy(.*?)/?\])", string.Empty, RegexOptions.IgnoreCase);
            return newStory;
        }


        /// <summary>
        /// Runs exact-text replacements in this order, each a single left-to-right pass.
        /// "&lt;p&gt;&lt;p&gt;&lt;p&gt;" becomes "&lt;p&gt;&lt;p&gt;" after the first merge and
        /// "&lt;p&gt;" after the second. Spacing must match exactly: "&lt;p&gt;    &lt;/p&gt;" is
        /// removed only with four spaces.
        /// </summary>
        public static string RemoveemptyPTags(string story)
        {

            string newStory = "";
            // Empty paragraphs become HTML comments rather than vanishing; the replacements
            // further down delete their matches outright.
            newStory = story.Replace("<p>&nbsp;</p>", "<!-- empty ptag &nbsp; -->");
            newStory = newStory.Replace("<p></p>", "<!-- empty ptag -->");
            newStory = newStory.Replace("<p><p>", "<p>");
            // This also drops an outer <p> in front of a paragraph tag that has attributes: "<p><p
            // class='x'>" becomes "<p class='x'>".
            newStory = newStory.Replace("<p><p", "<p");
            newStory = newStory.Replace("</p></p>", "</p>");
            newStory = newStory.Replace("<p><!--begin paragraph--></p>", "");
            newStory = newStory.Replace("<p>    </p>", "");
            newStory = newStory.Replace("<p><!-- begin article -->      </p>", "");

            return newStory;
        }

        public static string RemoveCaptionedImageEmbeddedAtTop(string story)
        {
            string newStory = story;
            // IndexOf returns -1 when there is no [caption, which also passes this test; the from
            // >= 0 check then leaves the story unchanged. For "[caption
            // id=1]<img/>x[/caption]Body", from is 0 and to is 21, so 31 characters are removed
            // and "Body" remains.
            if (story.IndexOf("[caption") < 500)
            {
                int from = story.IndexOf("[caption ");
                int to = story.IndexOf("[/caption]");
                // The test above looks for "[caption" but the removal starts at "[caption " with a
                // space, and to > from skips a story whose first [/caption] comes before that
                // start.
                if (from >= 0 && to > from)
                {
                    newStory = story.Remove(from, to - from + "[/caption]".Length); // remove up to and including the end tag [/caption]
                }

            }

            return newStory;
        }



        public static string RemoveImageEmbeddedAtTop(string story)
        {
            string newStory = story;
            // The image counts as being at the top when <img starts within the first five
            // characters. -1, returned when no lowercase <img exists, also passes, and the
            // case-insensitive regex then removes the first img tag it finds anywhere, if there is
            // one.
            if (story.IndexOf("<img") < 5)
            {
                // The lazy group ends at the first >, the pattern also matches </img>, and the
                // count of 1 removes only the first match.
                Regex reBody = new Regex(@"(\</?img(.*?)/?\>)", RegexOptions.IgnoreCase);
                newStory = reBody.Replace(story, "", 1);
            }
            return newStory;
        }



        /// <summary>
        /// Called once for each shortcode whose ID differs from the main one, so each such
        /// shortcode costs its own lookup. It returns the vid iframe for a playable video and
        /// otherwise a comment naming the ID, using the same playable test as the callers.
        /// </summary>
        private static string BrightCoveIframeOrNotFound(string brightCoveID)
        {
            Video video = getCompassVideoByBrightcoveID(brightCoveID);
            if (video.friendly_url != "<!-- There is not an MP4, HLS or HDS URL for Video: {0} -->")
            {
                return "<div class='wrapper'><div class='full-video'><iframe width=\"100%\" border=\"0\" src=\"/video_iframeV9.aspx?vid={0} \"></iframe></div></div>".Plug(video.id.ToString());
            }
            return "<!-- Video not found in Compass Brightcoveid:" + brightCoveID + " -->";
        }

        /// <summary>
        /// Akamai counterpart: the ID is converted with ToInt(0), and the not-found text is the
        /// same message ReplaceAkamaiShortcode puts before the story.
        /// </summary>
        private static string AkamaiIframeOrNotFound(string akamaiID)
        {
            Video video = getCompassVideo(akamaiID.ToInt(0));
            if (video.friendly_url != "<!-- There is not an MP4, HLS or HDS URL for Video: {0} -->")
            {
                return "<div class='wrapper'><div class='full-video'><iframe width=\"100%\" border=\"0\" src=\"/video_iframeV9.aspx?vid={0} \"></iframe></div></div>".Plug(video.id.ToString());
            }
            return "<!-- THE VIDEO REFERENCED IS NOT ACTIVE OR COULD NOT BE FOUND. VIDEO ID:{0} -->".Plug(akamaiID);
        }

        public void HideVideoParts()
        {


        }

        /// <summary>
        /// Chooses a video ad tag by going from the most specific owner to the least: the article,
        /// its sub content type listing, its content type listing, the magazine or portal homepage
        /// according to website_type, and finally the website. Each level is queried only while the
        /// URL is still not set, and videoAdTagID is reassigned together with it, so both come from
        /// the same level. showVideoIframe then decides between setting the iframe fields and
        /// configuring the player control.
        /// </summary>
        public void ShowVideoParts(Video v, VideoPlayer vp, string AkamaiBeacon, VideoPlayerJSControl _VideoPlayerJSControl, bool Autoplay, bool Bypassads)
        {

            extraContentCSS = "";
            Helper h = new Helper();
            // Each lookup is passed the current time plus cacheSeconds.
            string adTagUrlLink = h.getAdTagUrl(AdTagOptionType.Videos, articleItem.id, DateTime.Now.AddSeconds(cacheSeconds));
            int videoAdTagID = h.getVideoAdTagID(AdTagOptionType.Videos, articleItem.id, DateTime.Now.AddSeconds(cacheSeconds));

            // article sub content ID
            if (!adTagUrlLink.IsSet())
            {
                adTagUrlLink = h.getAdTagUrl(AdTagOptionType.Videos, articleSubContentTypeListingID, DateTime.Now.AddSeconds(cacheSeconds));
                videoAdTagID = h.getVideoAdTagID(AdTagOptionType.Videos, articleSubContentTypeListingID, DateTime.Now.AddSeconds(cacheSeconds));

            }

            //article content ID 
            if (!adTagUrlLink.IsSet())
            {
                adTagUrlLink = h.getAdTagUrl(AdTagOptionType.Videos, articleContentTypeListingID, DateTime.Now.AddSeconds(cacheSeconds));
                videoAdTagID = h.getVideoAdTagID(AdTagOptionType.Videos, articleContentTypeListingID, DateTime.Now.AddSeconds(cacheSeconds));

            }

            // website_type is compared in lower case, so "Magazine" also counts; at most one of
            // the two homepage levels runs.
            if (!adTagUrlLink.IsSet() && website.website_type.ToLowerInvariant() == "magazine")
            {
                adTagUrlLink = h.getAdTagUrl(AdTagOptionType.Videos, website.magazine_homepage.id, DateTime.Now.AddSeconds(cacheSeconds));
                videoAdTagID = h.getVideoAdTagID(AdTagOptionType.Videos, website.magazine_homepage.id, DateTime.Now.AddSeconds(cacheSeconds));
            }
            else if (!adTagUrlLink.IsSet() && website.website_type.ToLowerInvariant() == "portal")
            {
                adTagUrlLink = h.getAdTagUrl(AdTagOptionType.Videos, website.portal_homepage.id, DateTime.Now.AddSeconds(cacheSeconds));
                videoAdTagID = h.getVideoAdTagID(AdTagOptionType.Videos, website.portal_homepage.id, DateTime.Now.AddSeconds(cacheSeconds));
            }
            if (!adTagUrlLink.IsSet())
            {
                adTagUrlLink = h.getAdTagUrl(AdTagOptionType.Videos, websiteID, DateTime.Now.AddSeconds(cacheSeconds));
                videoAdTagID = h.getVideoAdTagID(AdTagOptionType.Videos, websiteID, DateTime.Now.AddSeconds(cacheSeconds));
            }

            // Iframe mode sets only videoIframeURL and videoIframeImageURL; the ad tag URL found
            // above is not used, and only its numeric ID goes into the iframe query string, next
            // to the video ID.
            if (showVideoIframe == true)
            {
                if (v != null)
                {
                    if (v.id > 0)
                    {
                        // A video without a hero image falls back to the loading background image.
                        videoIframeImageURL = (v != null && v.hero_image_url != null) ? v.hero_image_url : "/img/BackgroundGradLoad.jpg";
                        videoIframeURL = "/Video_iframeV9.aspx?vid={0}&autoplay=true&ad-tag-video-id={1}".Plug(v.id.ToString(), videoAdTagID);

                    }
                }

            }
            else
            {
                // The listing page section value is joined to the ad tag URL with '&'.
                if (listingPageSectValue.Length > 0)
                {
                    adTagUrlLink = adTagUrlLink + "&" + listingPageSectValue; // add the updated the akamai plugin for video secitons
                }

                if (v != null)
                {
                    // A null video, or one whose id is 0 or less, leaves the control untouched and
                    // HasPlayer unset.
                    if (v.id > 0)
                    {
                        _VideoPlayerJSControl.videoPlayer = vp;
                        _VideoPlayerJSControl.videoToPlay = v;

                        _VideoPlayerJSControl.mediaAnalyticsBeacon = AkamaiBeacon;
                        _VideoPlayerJSControl.mediaAnalyticsPlayerId = AkamaiPlayerIdValue.RandomSelected;
                        _VideoPlayerJSControl.videoAds = adTagUrlLink;
                        _VideoPlayerJSControl.Visible = true;
                        _VideoPlayerJSControl.Autoplay = Autoplay;
                        _VideoPlayerJSControl.Bypassads = Bypassads;
                        // HasPlayer on the master page is set only on this path.
                        this.Master.HasPlayer = true;
                    }
                }
            }

        }



    }
}
