/*
 * Holds the first name, last name, userid text, description and numeric ID of one user.
 */
namespace Elsavel
{
    #region compass user info
    public class CompassUser
    {
        public string Firstname { get; set; }
        public string Lastname { get; set; }
        public string userid { get; set; }
        public string Description { get; set; }
        public int ID { get; set; }
    }
    #endregion
}
