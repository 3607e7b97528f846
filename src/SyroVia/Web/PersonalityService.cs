/*
 * Data-access wrappers for personality content. Each method creates a new Database, runs one
 * lookup and converts the rows with the matching extension method. None of them catches
 * exceptions, so errors reach the calling controller, which turns them into FAILED results.
 */
using System.Collections.Generic;
using Elsavel.Data;



namespace SyroVia.Web
{
    /// <summary>
    /// Retrieve the data from the database
    /// </summary>

    public class PersonalityService
    {
        /// <summary>
        /// Get the content item by ID
        /// </summary>
        public Personality_Host GetPersonalityById(int id)
        {
            Personality_Host newReturn = new Personality_Host();
            Database db = new Database();
            newReturn = db.Get(id).ToPersonality_Host();
            return newReturn;
        }


        /// <summary>
        /// Get the content item by ID and websiteid
        /// </summary>
        public Personality_Host GetPersonalityByIdByWebsite(int id, int websiteid)
        {
            Personality_Host newReturn = new Personality_Host();
            Database db = new Database();
            // Same as GetPersonalityById except that the lookup is also scoped to websiteid.
            newReturn = db.GetByIDWebsite(id, websiteid).ToPersonality_Host();
            return newReturn;
        }



        /// <summary>
        /// Get all the associated objects by category, related to ID
        /// </summary>
        /// <param name="category"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public List<Personality_Host> GetRelatedContent(int category, int id)
        {
            List<Personality_Host> newReturn = new List<Personality_Host>();
            Database db = new Database();
            // category is forwarded unchanged, so the caller decides which kind of related content
            // is read before it is converted to Personality_Host objects.
            newReturn = db.GetRelated(category, id).ToPersonality_Hosts();
            return newReturn;
        }

        /// <summary>
        /// subcontentType defaults to -1 when omitted; the controller passes literal values such as
        /// 11, 12 and 13 to pick which relation's listing pages come back.
        /// </summary>
        public List<ListingPage> GetRelatedListingPage(int category, int id, int subcontentType = -1)
        {
            List<ListingPage> newReturn = new List<ListingPage>();
            Database db = new Database();
            newReturn = db.GetRelated(category, id, subcontentType).ToListingPages();
            return newReturn;
        }

        public AnglerEventType GetReverseAnglerEvent(int personality_id,int parent_category, int child_category, int subcontentType = -1)
        {
            return new AnglerEventType();
        }


    }
}
