/*
 * Plain carrier holding an input string and a websiteID string.
 */
namespace Elsavel
{
    public class searchData
    {
        public string input { get; set; }
        public string websiteID { get; set; }
    }
	
}
