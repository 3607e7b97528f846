/*
 * Plain carrier pairing an integer id with an integer typeCD.
 */
namespace Elsavel
{
    public class epData
    {
        public int id { get; set; }
        public int typeCD { get; set; }
    }
}
