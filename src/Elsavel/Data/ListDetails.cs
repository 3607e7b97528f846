/*
 * Carries a list's row_count plus start and take values, all integers.
 */
using System.Web;

namespace Elsavel.Data
{
    public class ListDetails
    {
        public int row_count { get; set; }
        public int start { get; set; }
        public int take { get; set; }
    }


}
