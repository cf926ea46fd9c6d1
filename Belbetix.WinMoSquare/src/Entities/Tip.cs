/*
 * Describes a tip or to-do with its text, creation time, distance, author and venue.
 */
namespace Belbetix.WinMoSquare.Entities
{
    public class Tip
    {
        public string id { get; set; }
        public string text { get; set; }
        public string created { get; set; }
        public string distance { get; set; }
        public User user { get; set; }
        public Venue venue { get; set; }
    }
}
