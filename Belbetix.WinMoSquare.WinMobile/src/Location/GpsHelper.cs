using Microsoft.WindowsMobile.Samples.Location;

namespace Belbetix.Location
{
    /// <summary>
    /// The phone's GPS device, opened at start and closed at exit.
    /// </summary>
    public static class GpsHelper
    {
        private static readonly Gps Gps = new Gps();

        public static void Open()
        {
            Gps.Open();
        }

        public static void Close()
        {
            Gps.Close();
        }

        /// <summary>
        /// Null while the GPS has no fix.
        /// </summary>
        public static GpsPosition Position
        {
            get { return Gps.GetPosition(); }
        }
    }
}
