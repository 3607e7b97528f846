/*
 * Imports two WordPress gallery exports into the database when the page loads. PathsGallery
 * resolves the two XML files under _Generator\xml and makes sure the output folders exist. The
 * page then deserializes the gallery file, copies each record's positional field values into typed
 * properties and inserts one row per gallery. It repeats the same steps for the picture file,
 * inserting into the photo table. Both passes share one website id and one batch GUID, so the rows
 * from a single load can be found together, and every gallery row is written before the picture
 * file is opened.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using System.IO;

using Elsavel;
using Elsavel.Data;

using SyroVia;
using System.Web.UI;
using SyroVia._Generator;
using System.Web.UI.WebControls;

namespace SyroVia._Generator
{
    /// <summary>
    /// Builds a fixed folder and file layout under a site root. Constructing it creates missing
    /// output folders as a side effect. It does not create the xml folder, so both input files have
    /// to exist there already.
    /// </summary>
    class PathsGallery
    {
        public string Root { get; private set; }
        public string Generator { get; private set; }
        public string Config { get; private set; }
        public string ElsavelData { get; private set; }
        public string ElsavelDataSQL { get; private set; }
        public string Generated { get; private set; }
        public string InfoFile { get; private set; }
        public string InfoFile2 { get; private set; }

        public PathsGallery(string root)
        {
            Root = root;
            Generator = Path.Combine(root, "_Generator");
            Config = Path.Combine(Generator, "xml");
            InfoFile = Path.Combine(Config, "WPGalleries_ZENVEREL.xml");
            InfoFile2 = Path.Combine(Config, "WPGalleriesPictures_ZENVEREL.xml");

            // The backslash literals put Windows separators into the relative part; Path.Combine
            // only joins that part onto root.
            ElsavelData = Path.Combine(root, @"_Code\Elsavel.Data");
            ElsavelDataSQL = Path.Combine(root, @"_Code\Elsavel.Data\SQL");

            Generated = Path.Combine(ElsavelData, "Generated");

            // Directory.CreateDirectory does nothing for a folder that already exists and also
            // creates missing parents, so each Exists check only skips a call.
            if (!Directory.Exists(ElsavelData)) Directory.CreateDirectory(ElsavelData);
            if (!Directory.Exists(ElsavelDataSQL)) Directory.CreateDirectory(ElsavelDataSQL);
            if (!Directory.Exists(Generated)) Directory.CreateDirectory(Generated);

        }
    }

    /// <summary>
    /// All of this page's work happens in Page_Load, so every request to it, postbacks included,
    /// runs the whole import again and adds a new batch of rows.
    /// </summary>
    public class ImportWordpressGalleryXML : System.Web.UI.Page
    {


        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected DropDownList WebsiteID;
        protected DropDownList ImportFile;

        protected void Page_Load(object sender, EventArgs e)
        {

            int WebsiteId = 82299;

            Response.Write("Reading with XmlReader");

            PathsGallery paths = null;

            // Server.MapPath("~") gives the physical application root, so the inputs are read from
            // root\_Generator\xml.
            paths = new PathsGallery(Server.MapPath("~"));

            XmlSerializer xs;

            List<WordpressGalleryXML> MyWWordpressGalleryCollection;
            string truncatedBatchName;

            // Encoding.Default is only the starting guess: because the third argument is true, a
            // byte order mark in the file overrides it.
            using (var TextReader = new StreamReader(paths.InfoFile, System.Text.Encoding.Default, true))
            {
                // The root override lets the file's RecordSet element deserialize straight into a
                // list. Each child element becomes one WordpressGalleryXML, whose field elements
                // fill its field array in document order.
                xs = new XmlSerializer(typeof(List<WordpressGalleryXML>), new XmlRootAttribute("RecordSet"));
                MyWWordpressGalleryCollection = (List<WordpressGalleryXML>)xs.Deserialize(TextReader);
            }

            // One GUID is made per page load and bound as @importbatch for both tables, so the
            // gallery and photo rows of one run share a batch value.
            truncatedBatchName = Guid.NewGuid().ToString();

            foreach (WordpressGalleryXML loop in MyWWordpressGalleryCollection)
            {
                // Fields are matched by position, not by name: the 1st becomes gid, the 2nd name,
                // and so on up to the 10th, extras_post_id. A record with three fields sets gid,
                // name and slug, leaves the later strings null and the later ints 0, and any
                // fields past the tenth are passed over.
                int fieldCount = 1;

                foreach (string valueloop in loop.field)
                {
                    if (fieldCount == 1)
                    {
                        loop.gid = valueloop.ToInt(0);
                    }
                    else if (fieldCount == 2)
                    {
                        loop.name = valueloop.ToString();
                    }
                    else if (fieldCount == 3)
                    {
                        loop.slug = valueloop.ToString();
                    }
                    else if (fieldCount == 4)
                    {
                        loop.path = valueloop.ToString();
                    }
                    else if (fieldCount == 5)
                    {
                        loop.title = valueloop.ToString();
                    }
                    else if (fieldCount == 6)
                    {
                        loop.galdesc = valueloop.ToString();
                    }
                    else if (fieldCount == 7)
                    {
                        loop.pageid = valueloop.ToInt(0);
                    }
                    else if (fieldCount == 8)
                    {
                        loop.previewpic = valueloop.ToInt(0);
                    }
                    else if (fieldCount == 9)
                    {
                        loop.author = valueloop.ToInt(0);
                    }
                    else if (fieldCount == 10)
                    {
                        loop.extras_post_id = valueloop.ToInt(0);
                    }
                    fieldCount = fieldCount + 1;
                }

                // A new Database is built for each record from the CompassConnectionStringASPNET
                // app setting, with null as the second constructor argument.
                var CompassDatabase = new Elsavel.Data.Database(System.Configuration.ConfigurationManager.AppSettings["CompassConnectionStringASPNET"], null);
                string MySqlScript1 = "INSERT INTO [dbo].[import-wordpress-gallery]\r\n           ([website_id]\r\n           ,[importbatch]\r\n           ,[gid]\r\n           ,[name]\r\n           ,[slug]\r\n           ,[path]\r\n           ,[title]\r\n           ,[galdesc]\r\n           ,[pageid]\r\n           ,[previewpic]\r\n           ,[author]\r\n           ,[extras_post_id])\r\n     VALUES\r\n           (@WebsiteId\r\n           ,@importbatch\r\n           ,@gid\r\n           ,@name\r\n           ,@slug\r\n           ,@path\r\n           ,@title\r\n           ,@galdesc\r\n           ,@pageid\r\n           ,@previewpic\r\n           ,@author\r\n           ,@extras_post_id)\r\n";

                // One parameter is bound per column in the INSERT list; @WebsiteId and
                // @importbatch have the same value for every row of the run.
                System.Data.DataTable MyResults = CompassDatabase.Query(MySqlScript1).
                    Parameter("@WebsiteId", WebsiteId).
                    Parameter("@importbatch", truncatedBatchName).
                    Parameter("@gid", loop.gid).
                    Parameter("@name", loop.name).
                    Parameter("@slug", loop.slug).
                    Parameter("@path", loop.path).
                    Parameter("@title", loop.title).
                    Parameter("@galdesc", loop.galdesc).
                    Parameter("@pageid", loop.pageid).
                    Parameter("@previewpic", loop.previewpic).
                    Parameter("@author", loop.author).
                    Parameter("@extras_post_id", loop.extras_post_id).
                    GetTable();

            }


            List<WordpressGalleryXMLImage> MyWWordpressGalleryImageCollection;

            // The picture file is read the same way, with the same root element name, into
            // WordpressGalleryXMLImage records.
            using (var TextReader = new StreamReader(paths.InfoFile2, System.Text.Encoding.Default, true))
            {
                xs = new XmlSerializer(typeof(List<WordpressGalleryXMLImage>), new XmlRootAttribute("RecordSet"));
                MyWWordpressGalleryImageCollection = (List<WordpressGalleryXMLImage>)xs.Deserialize(TextReader);
            }

            foreach (WordpressGalleryXMLImage loop in MyWWordpressGalleryImageCollection)
            {
                // Same positional mapping, counted up to twelve: 1 pid, 2 image_slug, 3 post_id, 4
                // galleryid, 5 filename, 6 description, 7 alttext, then 9 exclude, 10 sortorder,
                // 11 meta_data, 12 extras_post_id.
                int fieldCount = 1;

                foreach (string valueloop in loop.field)
                {
                    if (fieldCount == 1)
                    {
                        loop.pid = valueloop.ToInt(0);
                    }
                    else if (fieldCount == 2)
                    {
                        loop.image_slug = valueloop.ToString();
                    }
                    else if (fieldCount == 3)
                    {
                        loop.post_id = valueloop.ToInt(0);
                    }
                    else if (fieldCount == 4)
                    {
                        loop.galleryid = valueloop.ToInt(0);
                    }
                    else if (fieldCount == 5)
                    {
                        loop.filename = valueloop.ToString();
                    }
                    else if (fieldCount == 6)
                    {
                        loop.description = valueloop.ToString();
                    }
                    else if (fieldCount == 7)
                    {
                        loop.alttext = valueloop.ToString();
                    }
                    else if (fieldCount == 9)
                    {
                        loop.exclude = valueloop.ToInt(0);
                    }
                    else if (fieldCount == 10)
                    {
                        loop.sortorder = valueloop.ToInt(0);
                    }
                    else if (fieldCount == 11)
                    {
                        loop.meta_data = valueloop.ToString();
                    }
                    else if (fieldCount == 12)
                    {
                        loop.extras_post_id = valueloop.ToInt(0);
                    }
                    fieldCount = fieldCount + 1;
                }

                var CompassDatabase = new Elsavel.Data.Database(System.Configuration.ConfigurationManager.AppSettings["CompassConnectionStringASPNET"], null);
                string MySqlScript1 = "INSERT INTO [dbo].[import-wordpress-gallery-photo]\r\n           ([website_id]\r\n           ,[importbatch]\r\n           ,[pid]\r\n           ,[post_id]\r\n           ,[galleryid]\r\n           ,[image_slug]\r\n           ,[filename]\r\n           ,[description]\r\n           ,[alttext]\r\n           ,[imagedate]\r\n           ,[exclude]\r\n           ,[sortorder]\r\n           ,[meta_data]\r\n           ,[extras_post_id])\r\n     VALUES\r\n           (@website_id\r\n           ,@importbatch\r\n           ,@pid\r\n           ,@post_id\r\n           ,@galleryid\r\n           ,@image_slug\r\n           ,@filename\r\n           ,@description\r\n           ,@alttext\r\n           ,@imagedate\r\n           ,@exclude\r\n           ,@sortorder\r\n           ,@meta_data\r\n           ,@extras_post_id)\r\n";

                // The parameter names follow the VALUES list. In that list post_id and galleryid
                // come before image_slug, which is not the order of the field positions above.
                System.Data.DataTable MyResults = CompassDatabase.Query(MySqlScript1).
                    Parameter("@website_id", WebsiteId).
                    Parameter("@importbatch", truncatedBatchName).
                    Parameter("@pid", loop.pid).
                    Parameter("@post_id", loop.post_id).
                    Parameter("@galleryid", loop.galleryid).
                    Parameter("@image_slug", loop.image_slug).
                    Parameter("@filename", loop.filename).
                    Parameter("@description", loop.description).
                    Parameter("@alttext", loop.alttext).
                    Parameter("@imagedate", loop.imagedate).
                    Parameter("@exclude", loop.exclude).
                    Parameter("@sortorder", loop.sortorder).
                    Parameter("@meta_data", loop.meta_data).
                    Parameter("@extras_post_id", loop.extras_post_id).
                    GetTable();

            }

            // Written a second time after both passes, so a run that finishes shows the text
            // twice; an exception earlier stops the page before this line.
            Response.Write("Reading with XmlReader");
        }

    }
}
