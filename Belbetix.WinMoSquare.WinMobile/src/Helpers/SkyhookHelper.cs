/*
 * Keeps one location-lookup object for the app and picks a location from GPS, then Wi-Fi, then IP
 * lookup, stopping at the first source that gives a usable fix. The static constructor builds the
 * object from the two constants, makes a temp folder under the application path and starts tiling
 * into it before any lookup can run. Each single-source method swallows its exceptions and returns
 * an unset GeoLocation on failure, which GetLocation filters out through
 * LocationHelperX.IsNullOrEmpty.
 */
using System;
using System.IO;
using J2i.Net.Positioning;
using Belbetix.Core;
using Belbetix.Location;

namespace Belbetix.WinMoSquare.WinMobile.Helpers
{
    public static class SkyhookHelper
    {
        /// <summary>
        /// Holds the last fix GetLocation accepted. It is also what GetLocation returns when every
        /// source fails.
        /// </summary>
        public static GeoLocation Location { get; set; }

        const string UserName = "YOUR_SKYHOOK_USERNAME";
        const string Realm = "YOUR_SKYHOOK_REALM";

        private static readonly Xps _xps;

        static SkyhookHelper()
        {
            // Runs once, on first use of the class, so the temp folder exists before BeginTiling
            // is given its path.
            _xps = new Xps(UserName, Realm);
            var tempFolder = string.Format("{0}{1}", Utilities.ApplicationPath(), "\\temp\\");
            if (!Directory.Exists(tempFolder))
                Directory.CreateDirectory(tempFolder);

            _xps.BeginTiling(tempFolder, 500000, 4000000);
        }

        public static GeoLocation GetLocation()
        {
            var gpsLocation = GetGpsLocation();
            // Order matters: a GPS fix wins even if Wi-Fi or IP would also succeed, and the later
            // sources are queried only when the earlier ones fail.
            if (!LocationHelperX.IsNullOrEmpty(gpsLocation))
            {
                Location = gpsLocation;
                return Location;
            }

            var wifiLocation = GetWiFiLocation();
            if (!LocationHelperX.IsNullOrEmpty(wifiLocation))
            {
                Location = wifiLocation;
                return Location;
            }

            var ipLocation = GetIpLocation();
            if (!LocationHelperX.IsNullOrEmpty(ipLocation))
            {
                Location = ipLocation;
                return Location;
            }
            // All three sources failed, so the previously accepted fix is returned unchanged, or
            // the property's default if none was ever accepted.
            return Location;
        }

        public static GeoLocation GetGpsLocation()
        {
            // Starts as an empty GeoLocation, so a throw from GpsHelper.Position still returns a
            // value, with FixType and FixTime unset.
            var location = new GeoLocation();

            try
            {
                var position = GpsHelper.Position;

                location = new GeoLocation
                {
                    Latitude = position.Latitude,
                    Longitude = position.Longitude,
                    FixType = "GPS",
                    FixTime = DateTime.Now
                };
            }
            catch (Exception)
            { }
            return location;
        }

        public static GeoLocation GetWiFiLocation()
        {
            var location = new GeoLocation();

            try
            {
                var xpsLocation = _xps.GetXpsLocation(StreetAddressLookupType.None);

                location = new GeoLocation
                {
                    Latitude = xpsLocation.Latitude,
                    Longitude = xpsLocation.Longitude,
                    FixType = "WIFI",
                    FixTime = DateTime.Now
                };
            }
            catch (Exception)
            { }
            return location;
        }

        public static GeoLocation GetIpLocation()
        {
            var location = new GeoLocation();

            try
            {
                var ipLocation = _xps.GetIPLocation(StreetAddressLookupType.None);

                location = new GeoLocation
                               {
                                   Latitude = ipLocation.Latitude,
                                   Longitude = ipLocation.Longitude,
                                   FixType = "IP",
                                   FixTime = DateTime.Now
                               };

            }
            catch (Exception)
            { }
            return location;
        }
    }
}
