/*
 * Reads a JSON array of {id, order, gallery_id, relatedTableID} entries from the request body. It
 * writes each entry's order as the sequence of the matching active image relation in that photo
 * pack gallery.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.IO;
using System.Web;
using System.Web.Script.Serialization;
using Elsavel;
using Elsavel.Data;

namespace SyroVia.Admin
{
    public class PhotoPackReorder : IHttpHandler
    {
        public class ReorderItem
        {
            public int id { get; set; }
            public int order { get; set; }
            public int gallery_id { get; set; }
            public int relatedTableID { get; set; }
        }

        public void ProcessRequest(HttpContext context)
        {
            context.Response.ContentType = "text/plain";
            context.Response.Write("Hello World");

            JavaScriptSerializer ser = new JavaScriptSerializer();
            string jsonData = string.Empty;
            // Rewinds the input stream so the whole body is read, even if it was read earlier in
            // the request.
            context.Request.InputStream.Position = 0;
            using (StreamReader inputStream = new StreamReader(context.Request.InputStream))
            {
                jsonData = inputStream.ReadToEnd();
                List<ReorderItem> items = ser.Deserialize<List<ReorderItem>>(jsonData);

                // Every entry is taken to belong to the first entry's gallery. An empty array
                // makes this index throw.
                int galleryId = items[0].gallery_id;

                var db = new Database(System.Configuration.ConfigurationManager.AppSettings["CompassConnectionStringASPNET"]);
                var photoPackMedia = db.GetRelatedTableActive(Photo.Category, galleryId,(int)Photo.SubCategories.Image).ToRelatedContents();
             
                foreach (RelatedContent _r in photoPackMedia)
                {
                    // Entries are matched by RelatedID, but the update uses the relation row's own
                    // id. Gallery media with no entry keep their sequence, and entries that match
                    // nothing are ignored.
                    var sortedItem = items.Find(item => item.id == _r.RelatedID);
                    if (sortedItem == null) continue;
                    db.UpdateRelatedSequence(_r.id, sortedItem.order);
                }
            }
        }

        public bool IsReusable
        {
            get
            {
                return false;
            }
        }
    }
}
