/*
 * Maps the fixed set of approved network names to their client ids. The constructor is private, so
 * the three static instances are the only clients. For compares a name with each instance's
 * NetworkUrlSegment, and callers treat a null result as an unapproved network.
 */
namespace SyroVia.Web
{
    public class K2Client
    {
        public static K2Client BelviTro = new K2Client("belvitro", "F4EF159E");
        public static K2Client WelriVio = new K2Client("welrivio", "B9E02C1B");
        public static K2Client TORRIRIA = new K2Client("torriria", "F6E3AFEF");

        public static K2Client For(string networkUrlSegment) =>
            networkUrlSegment.IfEqualReturn(
               BelviTro.NetworkUrlSegment, BelviTro,
               WelriVio.NetworkUrlSegment, WelriVio,
               TORRIRIA.NetworkUrlSegment, TORRIRIA
            );

        private K2Client(string networkUrlSegment, string k2ClientId)
        {
            NetworkUrlSegment = networkUrlSegment;
            Id = k2ClientId;
        }

        public string NetworkUrlSegment { get; }
        public string Id { get; }
    }
}
