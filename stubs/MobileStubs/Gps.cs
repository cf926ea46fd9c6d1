// Stand-in for Microsoft.WindowsMobile.Samples.Location, the phone's GPS device. The position
// comes from the environment variable GPS_POSITION ("latitude,longitude", e.g.
// GPS_POSITION=40.7359,-73.9911), read on each call; without it there is no fix.
using System;
using System.Globalization;

namespace Microsoft.WindowsMobile.Samples.Location
{
    public class GpsPosition
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    public class Gps
    {
        public bool Opened { get; private set; }

        public void Open()
        {
            Opened = true;
        }

        public void Close()
        {
            Opened = false;
        }

        /// <summary>
        /// Null while there is no fix.
        /// </summary>
        public GpsPosition GetPosition()
        {
            var parts = (Environment.GetEnvironmentVariable("GPS_POSITION") ?? string.Empty).Split(',');
            double latitude, longitude;
            if (!Opened || parts.Length != 2 ||
                !double.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out latitude) ||
                !double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out longitude))
                return null;
            return new GpsPosition { Latitude = latitude, Longitude = longitude };
        }
    }
}
