/*
 * A city with a numeric id, a name, coordinates as doubles and a distance.
 */
namespace Belbetix.WinMoSquare.Entities
{
    public class City
    {
        public int id { get; set; }
        public string name { get; set; }
        public double geolat { get; set; }
        public double geolong { get; set; }
        public double distance { get; set; }
    }
}
