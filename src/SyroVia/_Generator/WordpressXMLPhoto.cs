/*
 * Holds the XML-serializable shape of an imported photo and the folder layout used by the photo
 * import page. WordpressXMLPhoto exposes each value as a string property for XmlSerializer, and
 * keeps the numeric ids in int properties marked XmlIgnore that the string wrappers convert to and
 * from. PathsPhoto derives fixed paths from the site root and creates three code-output folders
 * when they do not exist.
 */
using System;
using System.Web;
using System.IO;
using System.Xml.XPath;
using Elsavel;
using System.Xml.Serialization;

namespace SyroVia._Generator
{
    public class WordpressXMLPhoto
    {

        public String PhotoName { get; set; }
        public String Caption { get; set; }
        public String FullPath { get; set; }
        public String ListThumb { get; set; }

        [XmlIgnore]
        public int WordpressParentPostIDDF { get; set; }
        /// <summary>
        /// The getter writes the int as decimal text, so an unset parent id is serialized as "0";
        /// the setter depends on ToInt to read it back.
        /// </summary>
        public String WordpressParent
        {
            get { return this.WordpressParentPostIDDF.ToString(); }
            set { this.WordpressParentPostIDDF = value.ToInt(); }
        }

        [XmlIgnore]
        public int WordpressPostIDDF { get; set; }
        public String WordpressID
        {
            get { return this.WordpressPostIDDF.ToString(); }
            set { this.WordpressPostIDDF = value.ToInt(); }
        }

        public String ImportBatch { get; set; }
  }
    class PathsPhoto
    {
        public string Root { get; private set; }
        public string Generator { get; private set; }
        public string Config { get; private set; }
        public string ElsavelData { get; private set; }
        public string ElsavelDataSQL { get; private set; }
        public string Generated { get; private set; }
        public string InfoFile { get; private set; }

        public PathsPhoto(string root)
        {
            Root = root;
            Generator = Path.Combine(root, "_Generator");
            Config = Path.Combine(Generator, "xml");
            // InfoFile is a fixed export file name under _Generator\xml, and nothing here checks
            // that it exists. Directory.CreateDirectory also creates any missing parent folders of
            // the three created paths.
            InfoFile =  Path.Combine(Config,"PBH_wp4photo1export10072018111608_5552.xml");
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
