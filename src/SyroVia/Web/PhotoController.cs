/*
 * Exposes photo lookups and turns failures into marker objects. Get and GetRelated delegate to
 * PhotoControllerService, log any exception through the class logger and return a Photo, or a
 * one-element list, whose cms_name is "FAILED". GetBySearch has no such handling. The two alt-text
 * helpers prefer link_headline, then display_name_headline, and fall back to an empty string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elsavel;
using Elsavel.Data;

namespace SyroVia.Web
{
    public class PhotoController : BaseController
    {
        /// <summary>
        /// Logger used by the catch blocks below to record the exception before the FAILED marker
        /// is built.
        /// </summary>
        private ILog log = LogFactory.Create();

        /// <summary>
        /// Keyword search: exceptions from the service reach the caller unchanged.
        /// </summary>
        public photos GetBySearch(string query)
        {
            photos ph = new photos();
            PhotoControllerService pc = new PhotoControllerService();
            ph = pc.SearchPhotosByKeyword(query);
            return ph;
        }

        /// <summary>
        /// Gets SparkPhoto from the unique ID.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public Photo Get(int id)
        {
            try
            {

                Photo data = new Photo();
                PhotoControllerService pcs = new PhotoControllerService();
                data = pcs.GetPhotoById(id);

                // A null result is thrown into the catch block so the caller gets the FAILED
                // marker rather than null.
                if (data == null)
                {
                    throw new Exception("A photo was not returned.");
                }

                return new PhotoControllerService().GetPhotoById(id);
            }
            catch (Exception e)
            {
                log.Exception(e, "Photo Error");
                Photo data = new Photo();
                data.cms_name = "FAILED";
                data.cms_description = "Exception: " + e.Message;
                return data;
            }
        }

        /// <summary>
        /// Gets all the related SparkPhotos based on the Category and ID
        /// </summary>
        /// <param name="category"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public List<Photo> GetRelated(int category, int id, int start = 0, int take = 0, int subcontent = -1)
        {
            try
            {
                List<Photo> data = new List<Photo>();

                PhotoControllerService pcs = new PhotoControllerService();

                data = pcs.GetRelatedContent(id,subcontent);

                if (data == null || data.Count == 0)
                {
                    throw new Exception("No related photos were returned.");
                }
                return data;


            }
            catch (Exception e)
            {
                log.Exception(e, "Related Photo Error");
                Photo errorReturn = new Photo();
                List<Photo> errorReturnList = new List<Photo>();
                errorReturn.cms_name = "FAILED";
                errorReturn.cms_description = "Exception: " + e.Message;

                errorReturnList.Add(errorReturn);

                return errorReturnList;
            }
        }


        /// <summary>
        /// Gets the alt tag from the photo with the given id
        /// </summary>
        /// <param name="photoid">ID of the photo</param>
        /// <returns>alt tag for a SparkPhoto, returns blank string if no SparkPhoto object returns</returns>
        public string GetPhotoAltText(int photoid)
        {
            string photoAltTag = "";

            Photo photo = new Photo();
            PhotoControllerService pcs = new PhotoControllerService();
            photo = pcs.GetPhotoById(photoid);
            if (photo != null)
            {
                if (photo.link_headline.IsSet())
                {
                    photoAltTag = photo.link_headline;
                }
                else if (!photo.link_headline.IsSet() && photo.display_name_headline.IsSet())
                {
                    photoAltTag = photo.display_name_headline;
                }
            }
            return photoAltTag;

        }

        /// <summary>
        /// Gets the alt tag from the photo linked to the content id
        /// </summary>
        /// <param name="photo">photo object</param>
        /// <returns>alt tag for a SparkPhoto, returns blank string if no SparkPhoto object returns</returns>
        public string GetPhotoAltTextFromPhotoItem(Photo photo)
        {
            string photoAltTag = "";
            if (photo != null)
            {
                if (photo.link_headline.IsSet())
                {
                    photoAltTag = photo.link_headline;
                }
                else if (!photo.link_headline.IsSet() && photo.display_name_headline.IsSet())
                {
                    photoAltTag = photo.display_name_headline;
                }
            }
            return photoAltTag;

        }
    }
}
