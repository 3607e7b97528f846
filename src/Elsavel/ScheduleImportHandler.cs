/*
 * Holds a logger from LogFactory and a Database created in the constructor, and has no other
 * members.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Elsavel.Data;

namespace Elsavel
{
    public class ScheduleImportHandler
    {
        private ILog log;
        private Database db;

        public ScheduleImportHandler()
        {
            log = LogFactory.Create();
            db = new Database();
        }
    }
}
