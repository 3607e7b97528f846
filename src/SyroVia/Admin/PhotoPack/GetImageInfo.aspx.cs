/*
 * Registers image files that stored photo rows already point to in the File table, and links each
 * one to its photo. When the type query value matches, Page_Load takes hero and thumbnail
 * candidates from GetHeroandThumbnailImagesToAdd and reads each file's dimensions, size and
 * timestamps through GetFileInfo. It then inserts a File row with InsertFiles and a CompassFile
 * row for each returned id with InsertCompassFile. The candidate query skips any path already held
 * in File.FilePath. Because InsertFiles stores that same path, a later run does not repeat a file.
 * The row types and DataTable mapping below carry data between these steps.
 */
namespace SyroVia.Admin.PhotoPack
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Drawing;
    using System.IO;
    using System.Net;
    using Elsavel;
    using Elsavel.Data;
    using SyroVia.Admin.PhotoPack.controls;
    using SyroVia.Web;

    public partial class GetImageInfo : System.Web.UI.Page
    {
        protected string Directory;

        public List<string> Files = new List<string>();
        public List<ImageFile> imageListing=new List<ImageFile>();
        public string type;

        /// <summary>
        /// Handles the Load event of the Page control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            var type = Request.QueryString["type"].ToStringOr("");



            // Only this exact, case-sensitive value runs the import; any other value leaves the
            // page doing nothing.
            if (type == "AddThumbnailsForWebsiteintoFileTable")
            {

                //get list of files to add
                var _imageFiles = GetHeroandThumbnailImagesToAdd();
                // Each candidate is read from disk, inserted into File and linked in CompassFile
                // before the next candidate starts.
                foreach (ImageFile _i in _imageFiles)
                {
                    // GetFileInfo catches its own errors, so a missing or undecodable file still
                    // gets a File row, with exists false and zero width, height and size.
                    var iinfo = GetFileInfo(_i.file_server_path);

                    _i.file_length = iinfo.filesize;
                    _i.width = iinfo.width;
                    _i.height = iinfo.height;
                    // GetFileInfo leaves name null when it returns early on an empty path; the ??
                    // turns that into an empty string before the insert.
                    _i.name = iinfo.name ?? "";
                    _i.ext = iinfo.extension;
                    _i.exists = iinfo.exists;
                    _i.creation_time = iinfo.creation_time;
                    _i.last_accessed_time = iinfo.last_accessed_time;
                    imageListing.Add(_i);

                    // InsertFiles stores file_server_path as FilePath, which is the value the
                    // candidate query checks to skip already registered files.
                    var n = InsertFiles(_i); // must pass image file object

                    foreach (var id in n)
                    {
                        // photo_id goes in as the CompassId, and filepurposeid is 1 for hero rows
                        // and 2 for thumbnail rows, as the candidate query sets them.
                        InsertCompassFile(id, _i.photo_id, _i.filepurposeid);
                    }
                }
            }
        }

        protected List<int> InsertFiles(ImageFile _i)
        {
            var listOfIds = new List<int>();
            var database = new Database(System.Configuration.ConfigurationManager.AppSettings["CompassConnectionStringASPNET"]);
            var dataTable = database.Query(@"
                    INSERT INTO[dbo].[File]
                               ([Name]
                               ,[Size]
                               ,[Extension]
                               ,[AspectRatio]
                              
                                ,[Height] ,[Width]
                               ,[StorageProvider]
                               ,[FilePath]
                               ,[DateModified]
                               ,[DateCreated]
                               ,[Checksum]
                                ,[Exists]
                                ,[FileDateCreated]
                                ,[FileDateLastAccessed])
                         VALUES
                               (@Name
                               , @Size
                               , @Extension
                               , @AspectRatio
                               , @Height
                                , @Width
                               , @StorageProvider
                               , @FilePath
                               ,current_timestamp
                               ,current_timestamp
                               , null                                
                                ,@Exists
                                ,@FileDateCreated
                                ,@FileDateLastAccessed)
                     SELECT  @@IDENTITY
                    ")

                .Parameter("@Name", _i.name)
                .Parameter("@Size", _i.file_length)
                .Parameter("@Extension", _i.ext)
                .Parameter("@AspectRatio", null)
                .Parameter("@Height", _i.height)
                .Parameter("@Width", _i.width)
                .Parameter("@StorageProvider", "Isocentric")
                .Parameter("@FilePath", _i.file_server_path)
                .Parameter("@Exists", _i.exists)
                .Parameter("@FileDateCreated", _i.creation_time)
                .Parameter("@FileDateLastAccessed", _i.last_accessed_time)

                .GetTable();

            // The trailing SELECT always returns one row, so Rows[0] exists once the INSERT
            // succeeds.
            var id = dataTable.Rows[0][0].ToInt();
            listOfIds.Add(id);
            return listOfIds;
        }

        /// <summary>
        /// Links a File id to a photo id under the given purpose, always with Chosen = 1 and the
        /// server time as DateCreated.
        /// </summary>
        protected DataTable InsertCompassFile(int _FileId, int _CompassID, int _FilePurposeId)
        {
            var database = new Database(System.Configuration.ConfigurationManager.AppSettings["CompassConnectionStringASPNET"]);
            return database.Query(@"
                   INSERT INTO[dbo].[CompassFile]
                       ([FileId]
                       ,[CompassId]
                       ,[FilePurposeId]
                       ,[Chosen]
                       ,[DateCreated])
                 VALUES
                       (@FileId
                       ,@CompassId 
                       ,@FilePurposeId
                       ,1
                       ,current_timestamp)
                   
                    ")
                .Parameter("@FileId", _FileId)
                .Parameter("@CompassId", _CompassID)
                .Parameter("@FilePurposeId", _FilePurposeId)
                .GetTable();
        }

        /// <summary>
        /// Sends a HEAD request, so only headers come back, and returns the Content-Length header
        /// text. The result is null when the server omits that header, and GetResponse throws
        /// WebException on an error status. The using block closes the response.
        /// </summary>
        protected string GetFileSize(Uri uriPath)
        {
            var webRequest = WebRequest.Create(uriPath);
            webRequest.Method = "HEAD";

            using (var webResponse = webRequest.GetResponse())
            {
                return webResponse.Headers.Get("Content-Length");
            }
        }


        /// <summary>
        /// Reads pixel dimensions, size, name, extension, directory and timestamps of a file on
        /// disk. An empty path returns a default object without touching the disk. Any exception,
        /// such as a missing file or one GDI+ cannot decode, gives exists false, zero sizes, empty
        /// name and extension, and directory set to the path passed in. The catch leaves the
        /// timestamps unset.
        /// </summary>
        public ImageSizeInfo GetFileInfo(string filepath)
        {
            var i = new ImageSizeInfo();
            if (filepath == "")
                return i;
            try
            {
                var fileInfo = new System.IO.FileInfo(filepath);
                // Image.FromFile holds the file open until Dispose, which is why the image is
                // disposed after its dimensions are read.
                var image = Image.FromFile(filepath);
                var height = image.Height;
                var width = image.Width;
                i.height = height;
                i.width = width;
                // Integer division truncates to whole kilobytes: a 1,500-byte file gives 1, and
                // anything under 1,024 bytes gives 0.
                i.filesize = fileInfo.Length / 1024;
                i.name = fileInfo.Name;
                i.extension = fileInfo.Extension;
                i.directory = fileInfo.Directory.ToString();
                i.exists = true;
                i.creation_time = fileInfo.CreationTime;
                i.last_accessed_time = fileInfo.LastAccessTime;

                image.Dispose();
            }
            catch (Exception ex)
            {
                i.height = 0;
                i.width = 0;
                i.name = "";
                i.directory = filepath; ;
                i.extension ="";

                i.filesize = 0;
                i.exists = false;
            }
            return i;
        }

      

        /// <summary>
        /// Returns up to 500 candidates: 250 hero rows from PhotoUrl (purpose 1) and 250 thumbnail
        /// rows from PhotoUrl2 (purpose 2), limited to a fixed photo category and a fixed set of
        /// intData2 values.
        /// </summary>
        public List<ImageFile> GetHeroandThumbnailImagesToAdd()
        {
            var sql = @"
                 select  top 250
             al.id story_id,photo_id
              ,'hero' as image_type
             ,1 as filepurposeid
            ,photo.PhotoUrl as image_url,
            replace(replace(replace(replace(photo.PhotoUrl, 'https://','//'),'http://','//'),'/','\'),'\\content.medianet.example\','\\192.168.190.231\elrenor_content\') file_server_path
            , w.LinkLine website_name
            , 'http://'+w.url+'/editorial/'+al.Filename+'/'+cast(al.id as varchar) Article_URL
            , 0 as file_id
            from [vw_ArticleListing] al
            inner join stories photo on photo.id=al.photo_id
            inner join stories w on al.intdata2=w.id
            where photo.category=200
            and al.intData2 in (153106,327145,77508,82299,181647,152968,1000,82806,83077,171949,294701,172225,82502,82665,172430,359584,368992 )
            and photo.PhotoUrl!=''  and photo.PhotoUrl not like '%/files%'
            and ( 
            replace(replace(replace(replace(photo.PhotoUrl, 'https://','//'),'http://','//'),'/','\'),'\\content.medianet.example\','\\192.168.190.231\elrenor_content\')
            not in (
            select filepath from [file] where filepath=
            replace(replace(replace(replace(photo.PhotoUrl, 'https://','//'),'http://','//'),'/','\'),'\\content.medianet.example\','\\192.168.190.231\elrenor_content\')
            ))
            union
            --get thumbnail images
            select  top 250
             al.id story_id,photo_id
             ,'thumb' as image_type
             ,2 as filepurposeid
            ,photo.PhotoUrl2 as image_url,
            replace(replace(replace(replace(photo.PhotoUrl2, 'https://','//'),'http://','//'),'/','\'),'\\content.medianet.example\','\\192.168.190.231\elrenor_content\') file_server_path
            , w.LinkLine website_name
            , 'http://'+w.url+'/editorial/'+al.Filename+'/'+cast(al.id as varchar) Article_URL
            , 0 as file_id
            from [vw_ArticleListing] al
            inner join stories photo on photo.id=al.photo_id
            inner join stories w on al.intdata2=w.id
            where photo.category=200
            and al.intData2 in (153106,327145,77508,82299,181647,152968,1000,82806,83077,171949,294701,172225,82502,82665,172430,359584,368992 )
            and photo.PhotoUrl2!=''  and photo.PhotoUrl2 not like '%/files%'
            and ( 
            replace(replace(replace(replace(photo.PhotoUrl2, 'https://','//'),'http://','//'),'/','\'),'\\content.medianet.example\','\\192.168.190.231\elrenor_content\')
            not in (
            select filepath from [file] where filepath=
            replace(replace(replace(replace(photo.PhotoUrl2, 'https://','//'),'http://','//'),'/','\'),'\\content.medianet.example\','\\192.168.190.231\elrenor_content\')
            ))
            ";

            var database = new Database(System.Configuration.ConfigurationManager.AppSettings["CompassConnectionStringASPNET"]);
            // ToImageFiles reads the query's column aliases by name, so an alias change needs the
            // same change in ToImageFile.
            return database.Query(sql).GetTable().ToImageFiles();
        }
    }
    /// <summary>
    /// Holds what GetFileInfo read from disk; filesize is in whole kilobytes and exists is false
    /// when the file could not be opened as an image.
    /// </summary>
    public class ImageSizeInfo
    {
        public int height;
        public int width;
        public bool exists;
        public long filesize;
        public string name;
        public string directory;
        public string directoryname;
        public string extension;
        public DateTime creation_time;
        public DateTime last_accessed_time;
    }
    public static class DataTableExtensions
    {
        /// <summary>
        /// Every column named here must be in the row, because the DataRow indexer throws
        /// ArgumentException for an unknown column.
        /// </summary>
        public static ImageFile ToImageFile(this DataRow row)
        {
            return new ImageFile
            {

                story_id = row["story_id"].ToInt(),
                photo_id = row["photo_id"].ToInt(),
                file_id = row["file_id"].ToInt(),
                image_type = row["image_type"].ToStringOrNull(),
                filepurposeid = row["filepurposeid"].ToInt(),
                image_url = row["image_url"].ToStringOrNull(),
                file_server_path = row["file_server_path"].ToStringOrNull()
            };
        }
        /// <summary>
        /// Returns null for an empty table and otherwise maps only the first row.
        /// </summary>
        public static ImageFile ToImageFile(this DataTable table)
        {
            if (table.Rows.Count == 0)
                return null;

            return ToImageFile(table.Rows[0]);
        }

        public  static List<ImageFile> ToImageFiles(this DataTable table)
        {
            var imagefilelist = new List<ImageFile>();
            foreach (DataRow row in table.Rows)
            {
                var imagefile = ToImageFile(row);
                imagefilelist.Add(imagefile);
            }
            return imagefilelist;
        }
    }
    /// <summary>
    /// Carries one candidate through the import: query fields come from ToImageFile, and disk
    /// fields are copied in Page_Load, where file_length receives kilobytes.
    /// </summary>
    public class ImageFile
    {
        public int id;
        public int story_id;
        public int photo_id;
        public int file_id;
        public int filepurposeid;
        public bool exists;
        public int width;
        public int height;
        public string image_type;
        public string image_url;
        public string file_server_path;
        public string file_size;
        public string name;
        public string ext;
        public long file_length;
        public DateTime creation_time;
        public DateTime last_accessed_time;
    }
}
