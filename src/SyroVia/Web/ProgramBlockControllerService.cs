/*
 * Data access for program blocks: each method opens its own Database and converts rows with
 * ToProgramBlock or ToProgramBlocks. GetProgramBlocks always queries the ProgramBlock category for
 * the website, passing "startpublishdate" to GetByWebsiteIdCategory.
 */
using System.Collections.Generic;
using System.Web;
using Elsavel;
using Elsavel.Data;


namespace SyroVia.Web
{
    public class ProgramBlockControllerService
    {
        public ProgramBlock GetProgramBlockById(int id)
        {
            var programBlock = new ProgramBlock();
            var db = new Database();
            programBlock = db.Get(id).ToProgramBlock();

            return programBlock;
        }

        public List<ProgramBlock> GetProgramBlocks(int websiteID, int category)
        {
            var programBlocks = new List<ProgramBlock>();
            var db = new Database();
            programBlocks = db.GetByWebsiteIdCategory(websiteID, ProgramBlock.Category, "startpublishdate").ToProgramBlocks();

            return programBlocks;
        }

        public List<ProgramBlock> GetRelatedContent(int id, int subcontentType = -1)
        {
            var progBlocks = new List<ProgramBlock>();
            var db = new Database();
            progBlocks = db.GetRelated(ProgramBlock.Category, id, subcontentType).ToProgramBlocks();

            return progBlocks;
        }
    }
}
