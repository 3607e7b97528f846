/*
 * Defines the XML-serializable shape of an imported article, plus the folder layout for the
 * article import. WordpressXML keeps typed values in properties marked XmlIgnore and exposes them
 * to XmlSerializer through string properties that convert both ways: dates as yyyyMMdd, and flags
 * and ids as text. ParseDate is the shared reader for the three date wrappers. Paths mirrors
 * PathsPhoto with a different export file and creates the same three folders.
 */
using System;
using System.Web;
using System.IO;
using System.Xml.XPath;
using Elsavel;
using System.Xml.Serialization;
using System.Globalization;

namespace SyroVia._Generator
{
    public class WordpressXML
    {
        public String CMSName { get; set; }
        public String CMSDescription { get; set; }
        public String MetaDescription { get; set; }
        public String LinkHeadline { get; set; }
        public String DisplayNameHeadline { get; set; }
        public String PageTitle { get; set; }
        
        public String SubTitle { get; set; }
        public String FriendlyUrlString { get; set; }
        public String Teaser { get; set; }
        public String ArticleMediaType { get; set; }
        public String ArticleContentType { get; set; }
        public String ArticleSubContentType { get; set; }
        public String Keywords { get; set; }
        public String Website { get; set; }
        public String Byline { get; set; }
        public String Category { get; set; }
        public String CategoryList { get; set; }
        public String Content { get; set; }
        public String ParentWebsite { get; set; }
        public String ParentWebsiteURL { get; set; }
        public String TemplateFilename { get; set; }
        public String CreateDate { get; set; }
        [XmlIgnore]
        public Boolean DisplayPostedDateDF { get; set; }
        /// <summary>
        /// bool.ToString writes "True" or "False", and the setter relies on ToBoolean to read the
        /// text back.
        /// </summary>
        public String DisplayPostedDate
        {
            get { return this.DisplayPostedDateDF.ToString(); }
            set { this.DisplayPostedDateDF = value.ToBoolean(); }
        }
        /// <summary>
        /// An unset DateTime is DateTime.MinValue, which the getter writes as "00010101"; that text
        /// reads back through the exact-format branch of ParseDate.
        /// </summary>
        [XmlIgnore]
        public DateTime PostedDatetoDisplayDF { get; set; }
        public String PostedDatetoDisplay
        {
            // Serializes the date as yyyyMMdd. The setter reads that compact form back, and falls
            // back to DateTime.Parse for other date text.
            get { return this.PostedDatetoDisplayDF.ToString("yyyyMMdd"); }
            set { this.PostedDatetoDisplayDF = ParseDate(value); }
        }
     
        [XmlIgnore]
        public int lockedDF { get; set; }
        /// <summary>
        /// Like the id wrappers, locked is written as decimal text, and an unset value gives "0".
        /// </summary>
        public String locked
        {
            get { return this.lockedDF.ToString(); }
            set { this.lockedDF = value.ToInt(); }
        }
        public String lockedby { get; set; }
        [XmlIgnore]
        public DateTime ModifyDateDF { get; set; }
        public String ModifyDate
        {
            // Same yyyyMMdd out and parsing in as PostedDatetoDisplay. A date of 2018-12-04
            // is written as 20181204.
            get { return this.ModifyDateDF.ToString("yyyyMMdd"); }
            set { this.ModifyDateDF = ParseDate(value); }
        }
        [XmlIgnore]
        public DateTime StartPublishDateDF { get; set; }
        public String StartPublishDate
        {
            get { return this.StartPublishDateDF.ToString("yyyyMMdd"); }
            set { this.StartPublishDateDF = ParseDate(value); }
        }
        /// <summary>
        /// With the invariant culture, TryParseExact accepts only eight digits in year, month and
        /// day order. Any other text goes to DateTime.Parse, which uses the current culture and
        /// throws FormatException for text that is not a date, or ArgumentNullException for null,
        /// so the exception reaches the caller of the setter.
        /// </summary>
        private static DateTime ParseDate(String value)
        {
            DateTime d;
            if (DateTime.TryParseExact(value, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out d))
                return d;
            return DateTime.Parse(value);
        }
        public String CanonicalURL { get; set; }
        [XmlIgnore]
        public int WordpressPostIDDF { get; set; }
        /// <summary>
        /// Same int-to-text wrapper as the photo class, and an unset post id is serialized as "0".
        /// </summary>
        public String WordpressID
        {
            get { return this.WordpressPostIDDF.ToString(); }
            set { this.WordpressPostIDDF = value.ToInt(); }
        }
        public String ImportBatch { get; set; }
    }
    class Paths
    {
        public string Root { get; private set; }
        public string Generator { get; private set; }
        public string Config { get; private set; }
        public string ElsavelData { get; private set; }
        public string ElsavelDataSQL { get; private set; }
        public string Generated { get; private set; }
        public string InfoFile { get; private set; }
        public string InfoFile2 { get; private set; }

        /// <summary>
        /// Only the ElsavelData, SQL and Generated folders are created; the _Generator\xml folder
        /// must already exist for InfoFile to be readable.
        /// </summary>
        public Paths(string root)
        {
            Root = root;
            Generator = Path.Combine(root, "_Generator");
            Config = Path.Combine(Generator, "xml");
            InfoFile = Path.Combine(Config, "PBH_wp4export10072018110931_1855.xml");
            ElsavelData = Path.Combine(root, @"_Code\Elsavel.Data");
            ElsavelDataSQL = Path.Combine(root, @"_Code\Elsavel.Data\SQL");
            Generated = Path.Combine(ElsavelData, @"Generated");


            if (!Directory.Exists(ElsavelData))
                Directory.CreateDirectory(ElsavelData);

            if (!Directory.Exists(ElsavelDataSQL))
                Directory.CreateDirectory(ElsavelDataSQL);

            if (!Directory.Exists(Generated))
                Directory.CreateDirectory(Generated);
        }
    }
}
