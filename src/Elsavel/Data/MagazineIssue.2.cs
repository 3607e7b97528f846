/*
 * Holds one magazine issue, the largest record here, filled by the unguarded MagazineIssue row
 * mapper. Besides page metadata, it carries four numbered button label/URL pairs, two link pairs
 * and four article slots. Each article slot is a headline, a teaser and an image string. The
 * numbered groups are separate properties rather than collections, so adding a fifth slot means
 * adding new properties and new column mappings.
 */
using System;
using Newtonsoft.Json;

namespace Elsavel.Data
{
    public class MagazineIssue
    {

        /// <summary>
        /// This value is static, so it is shared by the type and not filled from a row.
        /// </summary>
        public static int Category { get { return 424; } }

        public int id { get; set; }

        public int website { get; set; }        
        public string cms_name { get; set; }
        public string cms_description { get; set; }
        public string keywords { get; set; }
        public string display_name_headline { get; set; }
        public string sub_title { get; set; }
        public string teaser { get; set; }
        public string hero_image_url { get; set; }
        public string photo_caption { get; set; }
        public string byline { get; set; }
        /// <summary>
        /// posted_date_ holds Date1, while display_posted_date is a separate int read from
        /// intData1.
        /// </summary>
        public DateTime posted_date_ { get; set; }
        public int display_posted_date { get; set; }
        public string story { get; set; }
        public string friendly_url { get; set; }
        public string link_headline { get; set; }
        public string page_title { get; set; }
        public string meta_description { get; set; }
        public string meta_keywords { get; set; }
        public string publication_code { get; set; }
        public string issue_code { get; set; }
        public string issue_title { get; set; }
        /// <summary>
        /// issue_year is an int from intData3, while issue_code and issue_title are strings.
        /// </summary>
        public int issue_year { get; set; }
        public DateTime on_sale_date { get; set; }
        public string issue_cover_image { get; set; }
        /// <summary>
        /// Each button has a label and a URL string; button 1 takes them from the Owner and Author
        /// columns.
        /// </summary>
        public string button_1_label { get; set; }
        public string button_1_url { get; set; }
        public string button_2_label { get; set; }
        public string button_2_url { get; set; }
        public string button_3_label { get; set; }
        public string button_3_url { get; set; }
        public string button_4_label { get; set; }
        public string button_4_url { get; set; }
        public string link_1_label { get; set; }
        public string link_1_url { get; set; }
        public string link_2_label { get; set; }
        public string link_2_url { get; set; }
        /// <summary>
        /// damid is an int read from intData4.
        /// </summary>
        public int damid { get; set; }
        public string issue_article_headline1 { get; set; }
        public string issue_article_teaser1 { get; set; }
        public string issue_article_image1 { get; set; }
        public string issue_article_headline2 { get; set; }
        public string issue_article_teaser2 { get; set; }
        public string issue_article_image2 { get; set; }
        public string issue_article_headline3 { get; set; }
        public string issue_article_teaser3 { get; set; }
        public string issue_article_image3 { get; set; }
        public string issue_article_headline4 { get; set; }
        public string issue_article_teaser4 { get; set; }
        /// <summary>
        /// issue_article_image4 is read from StringData3, unlike images 1–3, which sit in the
        /// StringData8–18 run.
        /// </summary>
        public string issue_article_image4 { get; set; }
        public string javascript { get; set; }
        public int is_active { get; set; }
        public DateTime startpublishdate { get; set; }
        public DateTime endpublishdate { get; set; }
        public DateTime createdate { get; set; }
        public DateTime modifydate { get; set; }

    }
}
