/*
 * Plain carrier of a string sID, an integer col and a string value.
 */
namespace Elsavel
{
    public class EpisodeUpdateData
    {
        public string sID { get; set; }
        public int col { get; set; }
        public string value { get; set; }
    }
}
