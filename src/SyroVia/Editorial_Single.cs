/*
 * Rewrites video and caption shortcodes in story HTML, strips some other shortcodes and stray
 * paragraph tags, and sets up the page's video player and ad tag. Each video replacer finds its
 * shortcodes with a regex and looks up the video by Brightcove id, by integer id, or through
 * Database.Get. It returns a VideoStringAndExists holding the rewritten HTML, whether a video was
 * found, and the video the page should play. The showVideoIframe flag and the type "base" decide
 * whether a shortcode becomes nothing, a player placeholder div or an iframe. ShowVideoParts picks
 * an ad tag through a fallback chain that runs from the article up to the website. It then either
 * fills the iframe fields or configures the video player control it is given, reading page fields
 * such as articleItem and website as it goes.
 */
using System;
using Elsavel;
using Elsavel.Data;
using System.Text.RegularExpressions;
using SyroVia;

namespace SyroVia
{
    public partial class Editorial_Single : BasePage
    {
        /// <summary>
        /// Finds [bcplayerfish id=...] shortcodes and resolves the last id found to a Compass video
        /// via its Brightcove id. Shortcodes with that id get its player HTML; shortcodes for other
        /// videos get their own iframe, or a not-found comment.
        /// </summary>
        public static VideoStringAndExists ReplaceBrightCoveShortcodeFish(string story, string type, bool showVideoIframe)
        {
            VideoStringAndExists OBJ = new VideoStringAndExists();
            string newstring = "";
            string videoidstring = "";
            string notfoundmessage = "";
            // The group stops at the first ']', so text after the shortcode on the same line is
            // not captured with the id.
            string pattern = @"\[bcplayerfish id=([^\]]*)\]";
            RegexOptions options = RegexOptions.Multiline;
            Regex BrightCoveShortCodeSC = new Regex(pattern, options);
            // Matches returns only successful matches, so the else branch below never runs; each
            // pass overwrites videoidstring, so the last shortcode's video is the one played.
            foreach (Match m in BrightCoveShortCodeSC.Matches(story))
            {
                if (m.Success)
                {
                    videoidstring = m.Groups[1].Value;                                     
                }
                else
                {
                    notfoundmessage = "<!-- brightcove not found 2 -->";
                    OBJ.AkamaiVideoExists = false;
                }
            }
            // An empty id is handled as if no shortcode were present. This also covers
            // "[bcplayerfish id=]", whose captured id is empty; in that case the shortcode text
            // stays in the story and only a marker comment is appended.
            if (videoidstring != "")
            {
                // The id is all the text between "id=" and "]", untrimmed, so "[bcplayerfish id=
                // 123]" passes " 123" to the lookup.
                Video v = getCompassVideoByBrightcoveID(videoidstring);
                // A video counts as found unless its friendly_url equals this exact placeholder
                // text, with "{0}" left unfilled. Every lookup in this class uses the same test.
                if (v.friendly_url != "<!-- There is not an MP4, HLS or HDS URL for Video: {0} -->")
                {
                    string iframe = "<div class='wrapper'><div class='full-video'><iframe width=\"100%\" border=\"0\" src=\"/video_iframeV9.aspx?bid=${2} \"></iframe></div></div>";
                    // Plug is given v.id, the id of the video record that was found, for the {0}
                    // slot, so the iframe never carries the Brightcove id from the shortcode.
                    string iframe2 = "<div class='wrapper'><div class='full-video'><iframe width=\"100%\" border=\"0\" src=\"/video_iframeV9.aspx?vid={0} \"></iframe></div></div>".Plug(v.id);
                    string BCPlayerSC = (@"<div class='video-container margin-bottom'>
                                                     <div class='full-video'>
                                                        <div id='akamai-media-player'></div>
                                                    </div>
                                                </div>");
                    string showbc = "";
                    // With showVideoIframe true, showbc stays empty and shortcodes for this video
                    // are removed from the story. With it false, type "base" gives the iframe and
                    // any other type gives the player placeholder div. For example, (false,
                    // "article") gives the div and (false, "base") gives the iframe.
                    if (!showVideoIframe) { showbc = BCPlayerSC; if (type == "base") { showbc = iframe2; } }
                    // The evaluator runs once per shortcode. Shortcodes with the chosen id all get
                    // showbc, and every other id does its own lookup through
                    // BrightCoveIframeOrNotFound, so a story with three different ids makes three
                    // lookups in total.
                    newstring = BrightCoveShortCodeSC.Replace(story, mm => mm.Groups[1].Value == videoidstring ? showbc : BrightCoveIframeOrNotFound(mm.Groups[1].Value));
                    // Only this branch sets VideoToPlay; the other branches leave the value that a
                    // new VideoStringAndExists starts with.
                    OBJ.AkamaiVideoExists = true;
                    OBJ.VideoToPlay = v;
                }
                else
                {
                    // Replace is given a fixed string, not an evaluator, so every shortcode,
                    // whatever its id, becomes the same comment naming the last id.
                    string newbc = @"<!-- Video not found in Compass Brightcoveid:" + videoidstring.ToString() + " -->".Plug(videoidstring);
                    newstring = BrightCoveShortCodeSC.Replace(story, newbc);
                    OBJ.AkamaiVideoExists = false;
                }
            }
            else
            {
                notfoundmessage = "<!-- brightcove not found 3 -->";
                // No usable id was found, so the story comes back unchanged apart from a trailing
                // marker comment.
                newstring = story + notfoundmessage;
                OBJ.AkamaiVideoExists = false;
            }
            OBJ.VideoHTMLString = newstring;
            return OBJ;
        }

        public static VideoStringAndExists ReplaceAkamaiShortcode(string story, string type, bool showVideoIframe)
        {
            VideoStringAndExists OBJ = new VideoStringAndExists();
            string newstring = "";
            string videoidstring = "";
            string notfoundmessage = "";
            // The id must be in double quotes and made of word characters only. Group 1 is greedy,
            // so if "id=" appears twice inside one shortcode, the last quoted one wins. For
            // example, [akamaiplayer id="1" id="2"] yields "2".
            string pattern = @"\[akamaiplayer([^\]]*)id=\""(\w+)\""([^\]]*)\]";
            RegexOptions options = RegexOptions.Multiline;
            Regex BrightCoveShortCodeSC = new Regex(pattern, options);
            // As in the other replacers, each match overwrites the id, so the last shortcode in
            // the story decides the video to play.
            foreach (Match m in BrightCoveShortCodeSC.Matches(story))
            {
                if (m.Success)
                {
                    videoidstring = m.Groups[2].Value;

                    //the new akamai video ID
                }
                else
                {
                    notfoundmessage = "<!-- akamai videoid not included in short code  -->";
                    OBJ.AkamaiVideoExists = false;
                }
            }
            if (videoidstring != "")
            {
                // The id is converted with ToInt and looked up with getCompassVideo, unlike the
                // Brightcove replacers, which look up by the id string.
                Video v = getCompassVideo(videoidstring.ToInt());
                if (v.friendly_url != "<!-- There is not an MP4, HLS or HDS URL for Video: {0} -->")
                {
                    string iframe = "<div class='wrapper'><div class='full-video'><iframe width=\"100%\" border=\"0\" src=\"/video_iframeV9.aspx?bid=${2} \"></iframe></div></div>";
                    string iframe2 = "<div class='wrapper'><div class='full-video'><iframe width=\"100%\" border=\"0\" src=\"/video_iframeV9.aspx?vid={0} \"></iframe></div></div>".Plug(v.id);
                    string BCPlayerSC = (@"<!-- video containter sc -->
                                            <div class='video-container margin-bottom'>
                                                     <div class='full-video'>
                                                        <div id='akamai-media-player'></div>
                                                    </div>
                                                </div>");
                    string showbc = "";
                    if (!showVideoIframe) { showbc = BCPlayerSC; if (type == "base") { showbc = iframe2; } }
                    // Shortcodes with other ids each do their own integer lookup through
                    // AkamaiIframeOrNotFound.
                    newstring = BrightCoveShortCodeSC.Replace(story, mm => mm.Groups[2].Value == videoidstring ? showbc : AkamaiIframeOrNotFound(mm.Groups[2].Value));
                    OBJ.AkamaiVideoExists = true;
                    OBJ.VideoToPlay = v;
                }
                else
                {
                    // This not-found branch puts the comment in front of the story and leaves
                    // every shortcode in place. It also leaves AkamaiVideoExists at the value a
                    // new VideoStringAndExists starts with.
                    notfoundmessage = "<!-- THE VIDEO REFERENCED IS NOT ACTIVE OR COULD NOT BE FOUND. VIDEO ID:{0} -->".Plug(videoidstring);
                    newstring = notfoundmessage + story;
                }
            }
            else
            {
                notfoundmessage = "<!-- brightcove not found 3 -->";
                newstring = story + notfoundmessage;
                OBJ.AkamaiVideoExists = false;
            }
            OBJ.VideoHTMLString = newstring;
            return OBJ;
        }

        public static VideoStringAndExists ReplaceBrightCoveShortcode(string story, string type, bool showVideoIframe)
        {
            VideoStringAndExists OBJ = new VideoStringAndExists();
            string newstring = "";
            string videoidstring = "";
            string notfoundmessage = "";
            // Group 1 accepts any text after "bcplayer", so [bcplayerfish id="123"] also matches,
            // with "fish " in group 1 and "123" in group 2.
            string pattern = @"\[bcplayer([^\]]*)id=\""(\w+)\""([^\]]*)\]";
            RegexOptions options = RegexOptions.Multiline;
            Regex BrightCoveShortCodeSC = new Regex(pattern, options);
            foreach (Match m in BrightCoveShortCodeSC.Matches(story))
            {
                if (m.Success)
                {
                    videoidstring = m.Groups[2].Value;                 
                }
                else
                {
                    notfoundmessage = "<!-- brightcove id not found  -->";
                    OBJ.AkamaiVideoExists = false;
                }
            }
            if (videoidstring != "")
            {
                Video v = getCompassVideoByBrightcoveID(videoidstring);
                if (v.friendly_url != "<!-- There is not an MP4, HLS or HDS URL for Video: {0} -->")
                {
                    string iframe = "<div class='wrapper'><div class='full-video'><iframe width=\"100%\" border=\"0\" src=\"/video_iframeV9.aspx?bid=${2} \"></iframe></div></div>";
                    string iframe2 = "<div class='wrapper'><div class='full-video'><iframe width=\"100%\" border=\"0\" src=\"/video_iframeV9.aspx?vid={0} \"></iframe></div></div>".Plug(v.id);
                    string BCPlayerSC = (@"<div class='video-container margin-bottom'>
                                                     <div class='full-video'>
                                                        <div id='akamai-media-player'></div>
                                                    </div>
                                                </div>");
                    string showbc = "";
                    if (!showVideoIframe) { showbc = BCPlayerSC; if (type == "base") { showbc = iframe2; } }
                    // Same split as the other replacers: the chosen id gets showbc, and every
                    // other id gets its own iframe or a not-found comment.
                    newstring = BrightCoveShortCodeSC.Replace(story, mm => mm.Groups[2].Value == videoidstring ? showbc : BrightCoveIframeOrNotFound(mm.Groups[2].Value));
                    OBJ.AkamaiVideoExists = true;
                    OBJ.VideoToPlay = v;
                }
                else
                {
                    // Every matched shortcode gets this one comment, because the replacement is a
                    // fixed string.
                    string newbc = @"<!-- Video not found in Compass Brightcoveid:" + videoidstring.ToString() + " -->".Plug(videoidstring);
                    newstring = BrightCoveShortCodeSC.Replace(story, newbc);
                    OBJ.AkamaiVideoExists = false;
                }
            }
            else
            {
                notfoundmessage = "<!-- brightcove not found 3 -->";
                newstring = story + notfoundmessage;
                OBJ.AkamaiVideoExists = false;
            }
            OBJ.VideoHTMLString = newstring;
            return OBJ;
        }

        public static VideoStringAndExists ReplaceBrightCoveShortcodeNoQuotes(string story, string type, bool showVideoIframe)
        {
            VideoStringAndExists OBJ = new VideoStringAndExists();
            string newstring = "";
            string videoidstring = "";
            string notfoundmessage = "";
            // (\w+) must begin right after "id=", so a quoted id such as id="123" does not match
            // there. The id ends at the first non-word character, so [bcplayer id=123-b] yields
            // "123".
            string pattern = @"\[bcplayer([^\]]*)id=(\w+)([^\]]*)\]";
            RegexOptions options = RegexOptions.Multiline;
            Regex BrightCoveShortCodeSC = new Regex(pattern, options);
            foreach (Match m in BrightCoveShortCodeSC.Matches(story))
            {
                if (m.Success)
                {
                    videoidstring = m.Groups[2].Value;
                  
                }
                else
                {
                    notfoundmessage = "<!-- brightcove not found 2 -->";
                    OBJ.AkamaiVideoExists = false;
                }
            }
            if (videoidstring != "")
            {
                // Unquoted ids are looked up by Brightcove id, the same way as in
                // ReplaceBrightCoveShortcode.
                Video v = getCompassVideoByBrightcoveID(videoidstring);
                if (v.friendly_url != "<!-- There is not an MP4, HLS or HDS URL for Video: {0} -->")
                {
                    string iframe = "<div class='wrapper'><div class='full-video'><iframe width=\"100%\" border=\"0\" src=\"/video_iframeV9.aspx?bid=${2} \"></iframe></div></div>";
                    string iframe2 = "<div class='wrapper'><div class='full-video'><iframe width=\"100%\" border=\"0\" src=\"/video_iframeV9.aspx?vid={0} \"></iframe></div></div>".Plug(v.id);
                    string BCPlayerSC = (@"<div class='video-container margin-bottom'>
                                                     <div class='full-video'>
                                                        <div id='akamai-media-player'></div>
                                                    </div>
                                                </div>");
                    string showbc = "";
                    if (!showVideoIframe) { showbc = BCPlayerSC; if (type == "base") { showbc = iframe2; } }
                    newstring = BrightCoveShortCodeSC.Replace(story, mm => mm.Groups[2].Value == videoidstring ? showbc : BrightCoveIframeOrNotFound(mm.Groups[2].Value));
                    OBJ.AkamaiVideoExists = true;
                    OBJ.VideoToPlay = v;
                }
                else
                {
                    string newbc = @"<!-- Video not found in Compass Brightcoveid:" + videoidstring.ToString() + " -->".Plug(videoidstring);
                    newstring = BrightCoveShortCodeSC.Replace(story, newbc);
                    OBJ.AkamaiVideoExists = false;
                }
            }
            else
            {
                notfoundmessage = "<!-- brightcove not found 3 -->";
                newstring = story + notfoundmessage;
                OBJ.AkamaiVideoExists = false;
            }
            OBJ.VideoHTMLString = newstring;
            return OBJ;
        }

        /// <summary>
        /// Called once for each shortcode whose id differs from the chosen one. The iframe is built
        /// from the found video's own id, not from the Brightcove id it was given.
        /// </summary>
        private static string BrightCoveIframeOrNotFound(string videoidstring)
        {
            Video v = getCompassVideoByBrightcoveID(videoidstring);
            if (v.friendly_url != "<!-- There is not an MP4, HLS or HDS URL for Video: {0} -->")
            {
                return "<div class='wrapper'><div class='full-video'><iframe width=\"100%\" border=\"0\" src=\"/video_iframeV9.aspx?vid={0} \"></iframe></div></div>".Plug(v.id);
            }
            // The not-found comment embeds the raw shortcode id so it can be traced in the page
            // source.
            return "<!-- Video not found in Compass Brightcoveid:" + videoidstring + " -->";
        }

        /// <summary>
        /// Integer-id counterpart of BrightCoveIframeOrNotFound. It differs only in the lookup and
        /// in the wording of its not-found comment.
        /// </summary>
        private static string AkamaiIframeOrNotFound(string videoidstring)
        {
            Video v = getCompassVideo(videoidstring.ToInt());
            if (v.friendly_url != "<!-- There is not an MP4, HLS or HDS URL for Video: {0} -->")
            {
                return "<div class='wrapper'><div class='full-video'><iframe width=\"100%\" border=\"0\" src=\"/video_iframeV9.aspx?vid={0} \"></iframe></div></div>".Plug(v.id);
            }
            return "<!-- THE VIDEO REFERENCED IS NOT ACTIVE OR COULD NOT BE FOUND. VIDEO ID:{0} -->".Plug(videoidstring);
        }

        public static VideoStringAndExists ReplaceBrightCoveAkamaiShortcode(string story, string type, bool showVideoIframe)
        {
            VideoStringAndExists OBJ = new VideoStringAndExists();
            string battr = "";
            string notfoundmessage = "";
            // The parts around akamai_id cannot cross a ']', so two shortcodes on one line match
            // separately.
            string pattern = @"\[bc_video[^\]]*akamai_id=""(.+?)""[^\]]*\]";
            RegexOptions options = RegexOptions.Multiline;
            Regex BrightCoveShortCodeSC = new Regex(pattern, options);
            // Becomes true once a found video has claimed the player. Shortcodes whose video is
            // not found never set it.
            bool firstmatch = false;
            // Matches works on the story text as it was when it was called, so reassigning story
            // inside the loop does not change which shortcodes are visited. Unlike the other
            // replacers, each shortcode is handled as it is met instead of only the last one.
            foreach (Match m in BrightCoveShortCodeSC.Matches(story))
            {
                if (m.Success)
                {
                    string scr = m.Groups[0].Value;
                    battr = m.Groups[1].Value;                 
                    if (battr != "")
                    {
                        Database database = new Database();
                        // Each shortcode opens its own Database. It fetches the record for the
                        // integer form of akamai_id and converts it with ToVideo.
                        Video v = DataTableExtensionsVideo.ToVideo(database.Get(battr.ToInt()));
                        if (v.friendly_url != "<!-- There is not an MP4, HLS or HDS URL for Video: {0} -->")
                        {
                            string iframe = "<div class='wrapper'><div class='full-video'><iframe width=\"100%\" border=\"0\" src=\"/video_iframeV9.aspx?bid=${2} \"></iframe></div></div>";
                            // This iframe adds autoplay=false, so the extra videos that follow the
                            // main player do not start playing by themselves.
                            string iframe2 = @"<div class='wrapper'><div class='full-video'><iframe width=""100%"" border=""0"" src=""/video_iframeV9.aspx?vid={0}&autoplay=false "" ></iframe></div></div>".Plug(v.id);
                            string BCPlayerSC = (@"<div class='video-container margin-bottom'>
                                                     <div class='full-video'>
                                                        <div id='akamai-media-player'></div>
                                                    </div>
                                                </div>");
                            string showbc = "";
                            // Trace with showVideoIframe false and three found videos on a
                            // non-base page: the first gets the player div and becomes
                            // VideoToPlay, and the second and third get iframes. On a "base" page,
                            // all three get iframes and VideoToPlay is never set. With
                            // showVideoIframe true, all three are removed and the first becomes
                            // VideoToPlay.
                            if (!showVideoIframe) { showbc = BCPlayerSC; if (type == "base" || firstmatch) { showbc = iframe2; } else { showbc = BCPlayerSC; firstmatch = true; OBJ.AkamaiVideoExists = true; OBJ.VideoToPlay = v; } }
                            else if (!firstmatch) { firstmatch = true; OBJ.AkamaiVideoExists = true; OBJ.VideoToPlay = v; }
                            // String.Replace swaps every identical copy of this shortcode text at
                            // once. So two identical shortcodes both get the first one's output,
                            // and the later match finds nothing left to replace.
                            story = story.Replace(scr, showbc);
                        }
                        else
                        {
                            string newbc = @"<!-- Video not found in Compass Brightcoveid:" + battr.ToString() + " -->".Plug(battr);
                            story = story.Replace(scr, newbc);
                            // This clears AkamaiVideoExists even when an earlier shortcode set it.
                            // Later found videos do not set it back, because firstmatch is already
                            // true.
                            OBJ.AkamaiVideoExists = false;
                        }
                    }
                    else
                    {
                        notfoundmessage = "<!-- brightcove akamai video id=akamaiid not found 3 -->";
                        story = story + notfoundmessage;
                        OBJ.AkamaiVideoExists = false;
                    }
                }
                else
                {
                    notfoundmessage = "<!-- brightcove not found 2 -->";
                    OBJ.AkamaiVideoExists = false;
                }
            }
            OBJ.VideoHTMLString = story;
            return OBJ;
        }

        public static string ReplaceCaptionShortcode(string story)
        {
            // Only exact Environment.NewLine sequences are removed. A line break is then added
            // after each "[/caption]", so every line ends with at most one caption block. The (.*)
            // groups below cannot cross a line break, so each match stays within one block.
            string newstory = story.Replace(System.Environment.NewLine, "").Replace("[/caption]", "[/caption]" + System.Environment.NewLine);
            string replacementCaption = "<!-- replace caption shortcode -->";
            string pattern = @"\[caption (.*)\]<img(.*)>(.*)\[\/caption]";
            string pattern1 = @"\(.*) src=\""(.*)\"" title=\""(.*)\"" (.*)";
            string pattern2 = @"\[caption (.*)\]<img (.*) src=""(.*)"" title=""(.*)"" (.*) \/>(.*)\[\/caption]";
            string pattern3 = @"\[caption (.*)\](.*)<img (.*) src=""(.*)"" title=""(.*)"" (.*) \/>(.*)\[\/caption]";
            string pattern4 = @"\[caption (.*)\]<img(.*) src=""(.*)"" title=""(.*)"" width=""(.*)"" height=""(.*)"">(.*)\[\/caption]";
            string pattern5 = @"\[caption (.*)\](.*)<img (.*) src=""(.*)"" alt=""(.*)"" (.*) \/>(.*)\[\/caption]";
            string pattern6 = @"\[caption.+?src=""(.*?)"".+?<\/a>(.*?)\[\/caption\]";

            RegexOptions options = RegexOptions.Multiline;

            Regex wpcaption1 = new Regex(pattern, options);
            Regex wpcaption2 = new Regex(pattern2, options);
            Regex wpcaption3 = new Regex(pattern3, options);
            Regex wpcaption4 = new Regex(pattern4, options);
            Regex wpcaption5 = new Regex(pattern5, options);
            Regex wpcaption6 = new Regex(pattern6, options);

            // All six collections are taken from the normalized story before any replacement.
            // Their counts only decide which branch runs.
            MatchCollection matches1 = wpcaption1.Matches(newstory);
            MatchCollection matches2 = wpcaption2.Matches(newstory);
            MatchCollection matches3 = wpcaption3.Matches(newstory);
            MatchCollection matches4 = wpcaption4.Matches(newstory);
            MatchCollection matches5 = wpcaption5.Matches(newstory);
            MatchCollection matches6 = wpcaption6.Matches(newstory);

            string matchString = "";
            string match1 = "";
            string match2 = "";
            string match3 = "";
            string match4 = "";
            string match5 = "";
            string match6 = "";
            string match7 = "";
            // {0} receives the image src and {1} the plain caption text. The trailing comment
            // marks the output as a replaced caption.
            string outputString = " <figure class=\"story-image no-margin-top no-margin-bottom\">\r\n" +
                                    "                                    <div style=\"text-align: center;\"><img src=\"{0}\" /></div> \r\n" +
                                    "                                    <figcaption>{1}</figcaption>\r\n" +
                                 "                                 </figure><!-- WPCaptionSortcodeReplacement -->";
            // Same figure as outputString, except that {0} receives a whole img tag instead of a
            // src.
            string outputcap = " <figure class=\"story-image no-margin-top no-margin-bottom\">\r\n" +
                                "                                    <div style=\"text-align: center;\">{0}</div> \r\n" +
                                "                                    <figcaption>{1}</figcaption>\r\n" +
                             "                                 </figure><!-- WPCaptionSortcodeReplacement -->";
            // Only the first pattern that has a match, tried in the order 2, 3, 4, 5, 6, then 1,
            // rewrites the story. For example, if one block fits pattern 2 and another fits only
            // pattern 5, only the first block is converted.
            bool didReplace = false;
            if (matches2.Count > 0)
            {
                foreach (Match m in wpcaption2.Matches(newstory))
                {
                    if (m.Success)
                    {
                        matchString = m.Groups[0].Value;
                        match1 = m.Groups[1].Value;
                        match2 = m.Groups[2].Value;
                        match3 = m.Groups[3].Value;
                        match4 = m.Groups[4].Value;
                        match5 = m.Groups[5].Value;
                        match6 = m.Groups[6].Value;
                        match7 = m.Groups[7].Value;
                        int mlength = m.Length;
                        int mindex = m.Index;
                        // Pattern 2 groups: 1 caption attributes, 2 img attributes before src, 3
                        // src, 4 title, 5 the remaining attributes, 6 text after the img. Quotes
                        // are stripped from the src in case a greedy group took them in.
                        string captionHtml = outputString.Plug(match3.Replace("\"", ""), match6.RemoveHtml());
                        // Replace changes every identical copy of this block, not just the one at
                        // m.Index.
                        newstory = newstory.Replace(matchString, captionHtml);
                        didReplace = true;
                    }
                    else
                    {
                        newstory += "<!-- caption not found-->";
                    }
                }

            }

            if (!didReplace && matches3.Count > 0)
            {
                foreach (Match m in wpcaption3.Matches(newstory))
                {
                    if (m.Success)
                    {
                        matchString = m.Groups[0].Value;
                        match1 = m.Groups[1].Value;
                        match2 = m.Groups[2].Value;
                        match3 = m.Groups[3].Value;
                        match4 = m.Groups[4].Value;
                        match5 = m.Groups[5].Value;
                        match6 = m.Groups[6].Value;
                        match7 = m.Groups[7].Value;
                        int mlength = m.Length;
                        int mindex = m.Index;
                        // Pattern 3 allows text such as a link tag between "]" and the img, which
                        // shifts the groups by one: 4 is the src and 7 the caption text.
                        string captionHtml = outputString.Plug(match4.Replace("\"", ""), match7.RemoveHtml());
                        newstory = newstory.Replace(matchString, captionHtml);
                        didReplace = true;
                    }
                    else
                    {
                        newstory += "<!-- caption not found-->";
                    }
                }
            }

            if (!didReplace && matches4.Count > 0)
            {
                foreach (Match m in wpcaption4.Matches(newstory))
                {
                    if (m.Success)
                    {
                        matchString = m.Groups[0].Value;
                        match1 = m.Groups[1].Value;
                        match2 = m.Groups[2].Value;
                        match3 = m.Groups[3].Value;
                        match4 = m.Groups[4].Value;
                        match5 = m.Groups[5].Value;
                        match6 = m.Groups[6].Value;
                        match7 = m.Groups[7].Value;
                        int mlength = m.Length;
                        int mindex = m.Index;
                        // Pattern 4 takes the caption from the title attribute, group 4, instead
                        // of from the text after the image.
                        string captionHtml = outputString.Plug(match3.Replace("\"", ""), match4.RemoveHtml());
                        newstory = newstory.Replace(matchString, captionHtml);
                        didReplace = true;
                    }
                    else
                    {
                        newstory += "<!-- caption not found-->";
                    }
                }
            }
            if (!didReplace && matches5.Count > 0)
            {
                foreach (Match m in wpcaption5.Matches(newstory))
                {
                    if (m.Success)
                    {
                        matchString = m.Groups[0].Value;
                        match1 = m.Groups[1].Value;
                        match2 = m.Groups[2].Value;
                        match3 = m.Groups[3].Value;
                        match4 = m.Groups[4].Value;
                        match5 = m.Groups[5].Value;
                        match6 = m.Groups[6].Value;
                        match7 = m.Groups[7].Value;
                        int mlength = m.Length;
                        int mindex = m.Index;
                        // Pattern 5 is pattern 3 with alt in place of title, so again 4 is the src
                        // and 7 the text.
                        string captionHtml = outputString.Plug(match4.Replace("\"", ""), match7.RemoveHtml());
                        newstory = newstory.Replace(matchString, captionHtml);
                        didReplace = true;
                    }
                    else
                    {
                        newstory += "<!-- caption not found-->";
                    }
                }
            }
            if (!didReplace && matches6.Count > 0)
            {
                foreach (Match m in wpcaption6.Matches(newstory))
                {
                    if (m.Success)
                    {
                        // Pattern 6 uses lazy groups and needs a closing </a> after the src. Group
                        // 1 is the first src in the block, and group 2 is the text between </a>
                        // and [/caption], trimmed.
                        matchString = m.Groups[0].Value;
                        match1 = m.Groups[1].Value;
                        match2 = m.Groups[2].Value.Trim();
                              
                        int mlength = m.Length;
                        int mindex = m.Index;
                        string captionImage = match1;
                        string captionHtml = outputString.Plug(captionImage, match2.RemoveHtml());
                        newstory = newstory.Replace(matchString, captionHtml); 
                        didReplace = true;
                    }
                    else
                    {
                        newstory += "<!-- caption not found-->";
                    }
                }



            }
            if (!didReplace && matches1.Count > 0)
            {
                foreach (Match m in wpcaption1.Matches(newstory))
                {
                    if (m.Success)
                    {
                        matchString = m.Groups[0].Value;
                        match1 = m.Groups[1].Value;
                        match2 = m.Groups[2].Value;
                        match3 = m.Groups[3].Value;
                        match4 = m.Groups[4].Value;
                        match5 = m.Groups[5].Value;
                        match6 = m.Groups[6].Value;
                        match7 = m.Groups[7].Value;
                        int mlength = m.Length;
                        int mindex = m.Index;
                        // Pattern 1 is the catch-all. Group 2 is greedy and runs to the last ">"
                        // before [/caption], so markup inside the caption text goes into the
                        // rebuilt img tag. For example, <img src="a.jpg"> Photo <b>x</b>[/caption]
                        // leaves group 3 empty.
                        string captionImage = "<img " + match2 + " />";
                        string captionHtml = outputcap.Plug(captionImage, match3.RemoveHtml());
                        newstory = newstory.Replace(matchString, captionHtml);
                        didReplace = true;
                    }
                    else
                    {
                        newstory += "<!-- caption not found-->";
                    }
                }



            }
            return newstory;
        }

        public static string ReplaceInlinepostShortcode(string story)
        {
            string newstory = "";
            // Removes opening, closing and self-closing tags in any letter case but keeps the text
            // between them. For example, "[inline-post id=3]Hi[/inline-post]" becomes "Hi". A tag
            // that spans a line break is not matched.
            newstory = Regex.Replace(story, @"(\[/?inline-post(.*?)/?\])", string.Empty, RegexOptions.IgnoreCase);
            return newstory;
        }
        public static string ReplaceSCPollShortcode(string story)
        {
            string newstory = "";
            // Same tag stripping for sv-polls. There is no word boundary after the name, so
            // "[sv-pollsx]" is removed as well.
            newstory = Regex.Replace(story, @"(\[/?sv-polls(.*?)/?\])", string.Empty, RegexOptions.IgnoreCase);
            return newstory;
        }
        public static string ReplacePollDaddyShortcode(string story)
        {
            string newstory = "";

            // Same tag stripping for polldaddy, also in any letter case.
            newstory = Regex.Replace(story, @"(\[/?polldaddy(.*?)/?\])", string.Empty, RegexOptions.IgnoreCase);

            return newstory;
        }

        public static string RemoveemptyPTags(string story)
        {
            string newstory = "";
            // The two plain empty-paragraph forms become marker comments; the other forms below
            // are deleted outright.
            newstory = story.Replace("<p>&nbsp;</p>", "<!-- empty ptag &nbsp; -->");
            newstory = newstory.Replace("<p></p>", "<!-- empty ptag -->");
            // "<p><p>" must be replaced before "<p><p". Otherwise "<p><p>" would become "<p>>".
            // With this order, "<p><p class='x'>" still becomes "<p class='x'>".
            newstory = newstory.Replace("<p><p>", "<p>");
            newstory = newstory.Replace("<p><p", "<p");
            newstory = newstory.Replace("</p></p>", "</p>");
            newstory = newstory.Replace("<p><!--begin paragraph--></p>", "");
            newstory = newstory.Replace("<p>    </p>", "");
            newstory = newstory.Replace("<p><!-- begin article -->      </p>", "");
            return newstory;
        }
        public static string RemoveCaptionedImageEmbeddedAtTop(string story)
        {
            string newstory = story;
            // IndexOf returns -1 when there is no "[caption", which passes this test. The check on
            // letterone below stops anything from being removed in that case.
            if (story.IndexOf("[caption") < 500)
            {
                int letterone = story.IndexOf("[caption ");
                int lettertwo = story.IndexOf("[/caption]");
                if (letterone >= 0 && lettertwo > letterone)
                {
                    // The second argument to Remove is a count, not an end index: with letterone
                    // 10 and lettertwo 100, it removes 100 characters starting at 10, the block
                    // and its 10-character "[/caption]".
                    newstory = story.Remove(letterone, lettertwo - letterone + "[/caption]".Length);
                }
            }
            return newstory;
        }

        public static string RemoveImageEmbeddedAtTop(string story)
        {
            string newstory = story;
            // Applies when "<img" is at position 0 to 4, and also when it is absent (-1). The
            // regex then finds nothing.
            if (story.IndexOf("<img") < 5)
            {
                RegexOptions options = RegexOptions.IgnoreCase;
                Regex AnyImageSC = new Regex(@"(\</?img(.*?)/?\>)", options);
                // The count of 1 removes only the first tag, up to its first ">". For example,
                // "<p><img src=x></p>" becomes "<p></p>".
                newstory = AnyImageSC.Replace(story, "", 1);

            }
            return newstory;
        }

        public void HideVideoParts()
        {
        }
        public void ShowVideoParts(Video v, VideoPlayer vp, String AkamaiBeacon, SyroVia.Controls.VideoPlayerJSControl _VideoPlayerJSControl, bool Autoplay, bool Bypassads)
        {
            // Cleared on every call, before the player or iframe is set up.
            extraContentCSS = "";
            Helper myHelper = new Helper();
            // AdTagsVideo.Category is passed to every lookup in this cascade; the cache expiry is cacheSeconds from
            // now.
            string adTagUrl = myHelper.getAdTagUrl(AdTagsVideo.Category, articleItem.id, DateTime.Now.AddSeconds(cacheSeconds));
            int videoAdTagId = myHelper.getVideoAdTagID(AdTagsVideo.Category, articleItem.id, DateTime.Now.AddSeconds(cacheSeconds));

            // The article had no ad URL, so the sub content type listing is tried next, then the
            // content type listing.
            if (!adTagUrl.IsSet())
            {
                //content type id
                adTagUrl = myHelper.getAdTagUrl(AdTagsVideo.Category, articleSubContentTypeListingID, DateTime.Now.AddSeconds(cacheSeconds));
                videoAdTagId = myHelper.getVideoAdTagID(AdTagsVideo.Category, articleSubContentTypeListingID, DateTime.Now.AddSeconds(cacheSeconds));

            }

            if (!adTagUrl.IsSet())
            {
                adTagUrl = myHelper.getAdTagUrl(AdTagsVideo.Category, articleContentTypeListingID, DateTime.Now.AddSeconds(cacheSeconds));
                videoAdTagId = myHelper.getVideoAdTagID(AdTagsVideo.Category, articleContentTypeListingID, DateTime.Now.AddSeconds(cacheSeconds));


            }

            // website_type is compared case-insensitively. Only "magazine" and "portal" have a
            // homepage step; any other type goes straight to the website-level lookup.
            if (!adTagUrl.IsSet() && website.website_type.ToLowerInvariant() == "magazine")
            {
                //use home page
                adTagUrl = myHelper.getAdTagUrl(AdTagsVideo.Category, website.magazine_homepage.id, DateTime.Now.AddSeconds(cacheSeconds));
                videoAdTagId = myHelper.getVideoAdTagID(AdTagsVideo.Category, website.magazine_homepage.id, DateTime.Now.AddSeconds(cacheSeconds));

            }
            else if (!adTagUrl.IsSet() && website.website_type.ToLowerInvariant() == "portal")
            {
                //use home page
                adTagUrl = myHelper.getAdTagUrl(AdTagsVideo.Category, website.portal_homepage.id, DateTime.Now.AddSeconds(cacheSeconds));
                videoAdTagId = myHelper.getVideoAdTagID(AdTagsVideo.Category, website.portal_homepage.id, DateTime.Now.AddSeconds(cacheSeconds));

            }



            if (!adTagUrl.IsSet())
            {
                // Last level. If this lookup is also unset, adTagUrl stays unset and videoAdTagId
                // holds this level's value.
                adTagUrl = myHelper.getAdTagUrl(AdTagsVideo.Category, websiteID, DateTime.Now.AddSeconds(cacheSeconds));
                videoAdTagId = myHelper.getVideoAdTagID(AdTagsVideo.Category, websiteID, DateTime.Now.AddSeconds(cacheSeconds));
            }
            // This is the page's showVideoIframe member, not a parameter. When it is true, only
            // the iframe fields are filled; the player control, the ad URL and
            // listingPageSectValue are not used.
            if (showVideoIframe) 
            {
                if (v != null)
                {
                    if (v.id > 0)
                    {
                        // The hero image is used as the iframe placeholder, with a fixed gradient
                        // image when the video has none.
                        videoIframeImageURL = (v != null && v.hero_image_url != null) ? v.hero_image_url : "/img/BackgroundGradLoad.jpg";
                        // The iframe URL receives the numeric ad tag id rather than the ad URL,
                        // and always asks for autoplay.
                        videoIframeURL = "/Video_iframeV9.aspx?vid={0}&autoplay=true&ad-tag-video-id={1}".Plug(v.id.ToString(), videoAdTagId);
                        string mp4Path = (v.mp4_url_no_flash ?? "").Replace("https://", "");
                        // Everything from the first '/' after the host is kept as the file path. A
                        // URL with no '/' after the host gives an empty path.
                        string mp4FilePath = mp4Path.IndexOf("/") >= 0 ? mp4Path.Substring(mp4Path.IndexOf("/")) : "";
                        videoMPfilepath = mp4FilePath;
                        VideoPlayerDivIframe.Visible = true;

                    }
                }
            }
            else
            {
     
            if (listingPageSectValue.Length > 0) {
                // With adTagUrl "x?a=1" and listingPageSectValue "sect=news", the player gets
                // "x?a=1&sect=news". If no ad URL was found, the result starts with "&".
                adTagUrl = adTagUrl + "&" + listingPageSectValue;
            }
            if (v != null)
            {
                    if (v.id > 0)
                    {
                        // The control is made visible only when a video with a positive id is
                        // given; otherwise it is left as it was.
                        _VideoPlayerJSControl.videoPlayer = vp;
                        _VideoPlayerJSControl.videoToPlay = v;
                        _VideoPlayerJSControl.mediaAnalyticsBeacon = AkamaiBeacon;
                        _VideoPlayerJSControl.mediaAnalyticsPlayerId = SyroVia.Controls.AkamaiPlayerIdValue.RandomSelected;
                        _VideoPlayerJSControl.videoAds = adTagUrl;
                        _VideoPlayerJSControl.Visible = true;
                        _VideoPlayerJSControl.Autoplay = Autoplay;
                        _VideoPlayerJSControl.Bypassads = Bypassads;
                        // Same path derivation as the iframe branch, so videoMPfilepath is set in
                        // both modes.
                        string mp4Path = (v.mp4_url_no_flash ?? "").Replace("https://", "");
                        string mp4FilePath = mp4Path.IndexOf("/") >= 0 ? mp4Path.Substring(mp4Path.IndexOf("/")) : "";
                        videoMPfilepath = mp4FilePath;
                        ((dynamic)Master).HasPlayer = true;

                    }
            }

            }
        }
    }
}
