/*
 * Database extension methods used by TranscodeHandlerPremium. One finds the video row in Stories
 * for a transcode GUID. The other two set or clear that row's Locked flag and LockedBy value while
 * the job runs.
 */
using System;
using System.Data.SqlTypes;
using System.Web;
using Elsavel;
using Elsavel.Data;

namespace SyroVia.Admin
{
    public static class DatabaseTranscodeExtensionsPremium
    {
        public static Video GetVideoPremium(this Database db, string guid)
        {
            // The GUID is matched against the Country column, and only among rows whose Category
            // is Video.Category.
            string sql = @"
                SELECT * FROM Stories
                WHERE Category = @Category
                    AND Country = @Guid
                ";

            return db.Query(sql).Parameter("@Category", Video.Category).Parameter("@Guid", guid).GetTable().ToVideo();
        }

        public static void LockPremium(this Database db, int id, string lockedBy)
        {
            string sql = "UPDATE Stories SET Locked = 1, LockedBy = @LockedBy WHERE Id = @Id";
            db.Query(sql).Parameter("@Id", id).Parameter("@LockedBy", lockedBy).Execute();
        }

        public static void UnlockPremium(this Database db, int id)
        {
            string sql = "UPDATE Stories SET Locked = 0, LockedBy = NULL WHERE Id = @Id";
            db.Query(sql).Parameter("@Id", id).Execute();
        }
    }



  
}
