/*
 * Holds one imported WordPress post for XmlSerializer. Typed values live in [XmlIgnore] properties
 * ending in DF, and the string properties beside them convert to and from those values, so the XML
 * carries only text: booleans through bool.ToString, ints through ToString and dates as yyyyMMdd.
 * Because the conversions run inside setters, a date that cannot be read fails during
 * deserialization itself. Paths_TORRIRIA lays out the input file and creates the output folders
 * under a site root.
 */
using System;
using System.Xml.Serialization;
using System.Globalization;
using System.IO;

using Elsavel;


namespace SyroVia._Generator
{
    public class WordpressXML_TORRIRIA
    {
        public string CMSName { get; set; }
        public string CMSDescription { get; set; }
        public string MetaDescription { get; set; }
        public string LinkHeadline { get; set; }
        public string DisplayNameHeadline { get; set; }
        public string PageTitle { get; set; }
        public string SubTitle { get; set; }
        public string FriendlyUrlString { get; set; }
        public string Teaser { get; set; }
        public string ArticleMediaType { get; set; }
        public string ArticleContentType { get; set; }
        public string ArticleSubContentType { get; set; }
        public string Keywords { get; set; }
        public string Website { get; set; }
        public string Byline { get; set; }
        public string Category { get; set; }
        public string CategoryList { get; set; }
        public string Content { get; set; }
        public string ParentWebsite { get; set; }
        public string ParentWebsiteURL { get; set; }
        public string TemplateFilename { get; set; }
        /// <summary>
        /// Unlike the other dates, CreateDate is kept as the raw string and is never parsed.
        /// </summary>
        public string CreateDate { get; set; }
        //DisplayPostedDate
        [XmlIgnore()]
        public bool DisplayPostedDateDF { get; set; }
        /// <summary>
        /// The getter yields "True" or "False". The setter passes the text to ToBoolean with false
        /// as its argument, so what reads back as true depends on that extension.
        /// </summary>
        public string DisplayPostedDate { get { return DisplayPostedDateDF.ToString(); } set { DisplayPostedDateDF = value.ToBoolean(false); } }


        //PostedDatetoDisplay
        [XmlIgnore()]
        public DateTime PostedDatetoDisplayDF { get; set; }
        /// <summary>
        /// Written as yyyyMMdd and read back as yyyyMMdd; other text is read with DateTime.Parse, which
        /// follows the current culture and throws on text it cannot read.
        /// </summary>
        public string PostedDatetoDisplay { get { return PostedDatetoDisplayDF.ToString("yyyyMMdd"); } set { PostedDatetoDisplayDF = ParseStoredDate(value); } }

        [XmlIgnore()]
        public int lockedDF { get; set; }
        /// <summary>
        /// The XML name locked maps onto lockedDF through ToInt with argument 0, and the getter
        /// writes the int back as text.
        /// </summary>
        public string locked { get { return lockedDF.ToString(); } set { lockedDF = value.ToInt(0); } }

        public string lockedby { get; set; }

        //ModifyDate
        [XmlIgnore()]
        public DateTime ModifyDateDF { get; set; }
        /// <summary>
        /// Same yyyyMMdd pattern as PostedDatetoDisplay.
        /// </summary>
        public string ModifyDate { get { return ModifyDateDF.ToString("yyyyMMdd"); } set { ModifyDateDF = ParseStoredDate(value); } }

        //StartPublishDate
        [XmlIgnore()]
        public DateTime StartPublishDateDF { get; set; }
        /// <summary>
        /// The getter formats only the date, so a time of day set on StartPublishDateDF does not
        /// survive a write and read back.
        /// </summary>
        public string StartPublishDate { get { return StartPublishDateDF.ToString("yyyyMMdd"); } set { StartPublishDateDF = ParseStoredDate(value); } }

        /// <summary>
        /// First tries the exact yyyyMMdd pattern with the invariant culture, so eight digits in
        /// that order parse to midnight whatever the server culture is. Any other text, such as a
        /// dashed date, goes to DateTime.Parse. Null or empty text fails the exact match and then
        /// makes DateTime.Parse throw, which XmlSerializer reports as an InvalidOperationException.
        /// </summary>
        private static DateTime ParseStoredDate(string value)
        {
            DateTime d;
            if (DateTime.TryParseExact(value, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out d)) return d;
            return DateTime.Parse(value);
        }

        
        public string CanonicalURL { get; set; }

        //WordpressPostID
        [XmlIgnore()]
        public int WordpressPostIDDF { get; set; }
        /// <summary>
        /// The XML name WordpressID differs from its backing WordpressPostIDDF, and the text is
        /// converted through ToInt with argument 0.
        /// </summary>
        public string WordpressID { get { return WordpressPostIDDF.ToString(); } set { WordpressPostIDDF = value.ToInt(0); } }

        public string ImportBatch { get; set; }
    }

    /// <summary>
    /// Same layout as PathsGallery except for the input file name; InfoFile2 is never assigned
    /// here, so it stays null.
    /// </summary>
    internal class Paths_TORRIRIA
    {
        public string Root { get; private set; }
        public string Generator { get; private set; }
        public string Config { get; private set; }
        public string ElsavelData { get; private set; }
        public string ElsavelDataSQL { get; private set; }
        public string Generated { get; private set; }
        public string InfoFile { get; private set; }
        public string InfoFile2 { get; private set; }

        public Paths_TORRIRIA(string root)
        {
            Root = root;
            Generator = Path.Combine(root, "_Generator");
            Config = Path.Combine(Generator, "xml");
            InfoFile = Path.Combine(Config, "MIDETO_wp4export10072018110931_1855.xml");

            ElsavelData = Path.Combine(root, @"_Code\Elsavel.Data");
            ElsavelDataSQL = Path.Combine(root, @"_Code\Elsavel.Data\SQL");

            Generated = Path.Combine(ElsavelData, "Generated");

            if (!Directory.Exists(ElsavelData)) Directory.CreateDirectory(ElsavelData);
            if (!Directory.Exists(ElsavelDataSQL)) Directory.CreateDirectory(ElsavelDataSQL);
            if (!Directory.Exists(Generated)) Directory.CreateDirectory(Generated);

        }
    }

}
