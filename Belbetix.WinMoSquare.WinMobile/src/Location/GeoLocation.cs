using System;

namespace Belbetix.Location
{
    /// <summary>
    /// A position and where it came from (GPS, WIFI or IP).
    /// </summary>
    public class GeoLocation
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public string FixType { get; set; }
        public DateTime FixTime { get; set; }
        public string City { get; set; }
        public string Region { get; set; }
    }
}
