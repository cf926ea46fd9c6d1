/*
 * A venue whose id is numeric but whose coordinates and distance are strings, unlike City; stats
 * holds the check-in count and been-here flag that FS reads.
 */
namespace Belbetix.WinMoSquare.Entities
{
    public class Venue
    {
        public int id { get; set; }
        public string name { get; set; }
        public string address { get; set; }
        public string crossstreet { get; set; }
        public string city { get; set; }
        public string state { get; set; }
        public string zip { get; set; }
        public string phone { get; set; }
        public string geolat { get; set; }
        public string geolong { get; set; }
        public Stats stats { get; set; }
        public string distance { get; set; }
    }
}
