/*
 * Static helpers for the mobile client: an HTTP reachability probe with retries, screen-size
 * classification, resource name prefixes chosen by theme and resolution, paths beside the
 * executable, phone and elapsed-time formatting, stream copying and great-circle distances for
 * City lists. The methods keep no mutable state of their own. GetThemeResourcePath reads the
 * current theme from FormHelper and the VGA check from ResolutionHelper. Overloads chain downward:
 * every GetElapsedText form reduces to a TimeSpan, and both list forms of CalculateDistance reach
 * the five-argument formula.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Belbetix.Core;
using Belbetix.Core.Extensions;
using System.Net;
using Microsoft.WindowsMobile.Samples.Location;
using Belbetix.WinMoSquare.Entities;

namespace Belbetix.WinMoSquare.WinMobile.Helpers
{
    public class Utilities
    {
        /// <summary>
        /// Prefixes for embedded-resource names. A resource name is appended straight after one of
        /// them, which is why each ends with a dot.
        /// </summary>
        const string ResourcesDark = "Belbetix.WinMoSquare.WinMobile.Properties.ResourcesDark.";
        const string ResourcesDarkVga = "Belbetix.WinMoSquare.WinMobile.Properties.ResourcesDarkVga.";
        const string ResourcesDarkQvga = "Belbetix.WinMoSquare.WinMobile.Properties.ResourcesDarkQvga.";
        const string ResourcesOldDarkQvga = "Belbetix.WinMoSquare.WinMobile.Properties.ResourcesOldDarkQvga.";

        const string ResourcesLight = "Belbetix.WinMoSquare.WinMobile.Properties.ResourcesLight.";
        const string ResourcesLightVga = "Belbetix.WinMoSquare.WinMobile.Properties.ResourcesLightVga.";
        const string ResourcesLightQvga = "Belbetix.WinMoSquare.WinMobile.Properties.ResourcesLightQvga.";
        const string ResourcesOldLightQvga = "Belbetix.WinMoSquare.WinMobile.Properties.ResourcesOldLightQvga.";

        public static Boolean HasConnection()
        {
            // Up to three attempts, each bounded by the 10-second timeout below, so an offline
            // device can wait about 30 seconds before this returns false.
            return CheckConnection("http://www.google.com/", 3);
        }

        /// <summary>
        /// Returns true only when a GET to the address completes with status 200. Any exception,
        /// whether a timeout, DNS failure or non-success status raised as a WebException, yields
        /// false.
        /// </summary>
        private static Boolean CheckConnection(String targetAddress)
        {
            Boolean result = false;

            try
            {
                System.Net.HttpWebRequest request = System.Net.WebRequest.Create(targetAddress) as HttpWebRequest;
                request.Timeout = 10000;
                HttpWebResponse response = request.GetResponse() as HttpWebResponse;
                // The request is aborted once the response object is in hand. The status code is
                // still read from the response afterwards.
                request.Abort();

                if (response.StatusCode == HttpStatusCode.OK)
                    result = true;
                response.GetResponseStream().Close();
            }
            catch (WebException)
            {
                result = false;
            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Stops at the first successful attempt, so a reachable host costs one request. A
        /// timesToCheck of zero returns false without trying.
        /// </summary>
        private static Boolean CheckConnection(String targetAddress, Int32 timesToCheck)
        {
            for (int i = 0; i < timesToCheck; i++)
            {
                if (CheckConnection(targetAddress))
                {
                    return true;
                }
            }

            return false;
        }

        public enum Resolution
        { 
            Qvga,
            Square,
            SquareVga,
            Vga,
            Wvga,
            Wqvga,
        }
        
        /// <summary>
        /// Matches exact pixel sizes in portrait order, width then height. Any size not listed,
        /// including landscape sizes such as 320x240, falls through to Vga.
        /// </summary>
        public static Utilities.Resolution GetResolution()
        {
            Utilities.Resolution resolution;
            int width;
            int height;
            Rectangle dimensions;

            dimensions = Screen.PrimaryScreen.Bounds;
            width = dimensions.Width;
            height = Screen.PrimaryScreen.Bounds.Height;

            if (width == 240 && height == 320)
            {
                resolution = Utilities.Resolution.Qvga;
            }
            else if (width == 240 && height == 400)
            {
                resolution = Utilities.Resolution.Wqvga;
            }
            else if (width == 480 && height == 640)
            {
                resolution = Utilities.Resolution.Vga;
            }
            else if (width == 240 && height == 240)
            {
                // Both 240x240 and 320x320 map to Square. Only 480x480 maps to SquareVga.
                resolution = Utilities.Resolution.Square;
            }
            else if (width == 320 && height == 320)
            {
                resolution = Utilities.Resolution.Square;
            }
            else if (width == 480 && height == 480)
            {
                resolution = Utilities.Resolution.SquareVga;
            }
            else if (width == 480 && height == 800)
            {
                resolution = Utilities.Resolution.Wvga;
            }
            else
            {
                resolution = Utilities.Resolution.Vga;
            }

            return resolution;
        }

        public static mirabyte.Mobile.TouchControls.AlphaImageClass.IImage GetThemeResourceIImage(string resourceName)
        {
            mirabyte.Mobile.TouchControls.AlphaImageClass.IImage img = mirabyte.Mobile.TouchControls.AlphaImageClass.AlphaImageClass.GetAlphaImageFromBytes(ResolutionHelper.GetResource(resourceName));
            return ResolutionHelper.Resize(img);
        }

        public static string GetThemeResourcePath(string resourceName)
        {
            return GetThemeResourcePath(Helpers.FormHelper.CurrentTheme, resourceName);
        }

        /// <summary>
        /// Builds the prefix from the theme and ResolutionHelper.IsResolutionVga(). For example,
        /// DarkTheme on a non-VGA screen gives ResourcesOldDarkQvga + resourceName. An unhandled
        /// theme leaves the prefix empty, so the bare resourceName comes back.
        /// </summary>
        public static string GetThemeResourcePath(ThemeName themeName, string resourceName)
        {
            string path = string.Empty;

            switch (themeName)
            {
                // BasicTheme and LightVgaTheme resolve to the same two prefixes.
                case ThemeName.BasicTheme:

                        if (ResolutionHelper.IsResolutionVga())
                        {
                            path = ResourcesLightVga;
                        }
                        else
                        {
                            path = ResourcesLightQvga;
                        }
                    break;
                case ThemeName.DarkTheme:

                        if (ResolutionHelper.IsResolutionVga())
                        {
                            path = ResourcesDark;
                        }
                        else
                        {
                            path = ResourcesOldDarkQvga;
                        }
                    break;
                case ThemeName.DarkVgaTheme:
                    if (ResolutionHelper.IsResolutionVga())
                    {
                        path = ResourcesDarkVga;
                    }
                    else
                    {
                        path = ResourcesDarkQvga;
                    }
                    break;
                case ThemeName.LightTheme:

                        if (ResolutionHelper.IsResolutionVga())
                        {
                            path = ResourcesLight;
                        }
                        else
                        {
                            path = ResourcesOldLightQvga;
                        }
                    break;
                case ThemeName.LightVgaTheme:
                        if (ResolutionHelper.IsResolutionVga())
                        {
                            path = ResourcesLightVga;
                        }
                        else
                        {
                            path = ResourcesLightQvga;
                        }
                    break;
                default:
                    break;
            }
            return path + resourceName;
        }

        public static string GetAudioPath(string fileName)
        {
            // Gives "<exe directory>\audio\<fileName>". GetGraphicsPath always uses the vga
            // subfolder, whatever the resolution.
            fileName = "audio\\{0}".FormatWith(fileName);
            fileName = ApplicationPath(fileName);
            return fileName;
        }

        public static string GetGraphicsPath(string fileName)
        {
            fileName = "graphics\\vga\\{0}".FormatWith(fileName);
            fileName = ApplicationPath(fileName);
            return fileName;
        }

        public static string ApplicationPath(string fileName)
        {
            return Path.Combine(ApplicationPath(), fileName);
        }

        public static string ApplicationPath()
        {
            // The directory comes from the executing assembly's CodeBase, so these paths sit
            // beside the application binary.
            return Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase);
        }
        
        public static String FormatPhoneNumber(String phone)
        { 
            if(String.IsNullOrEmpty(phone))
            {
                return String.Empty;
            }

            // Only local numbers without a leading "+" and at most 10 characters are reformatted.
            // For example, "1234567890" becomes "(123) 456-7890" and "1234567" becomes "123-4567".
            // Any other length up to 10 returns an empty string. Numbers starting with "+" or
            // longer than 10 characters are returned unchanged.
            if(!phone.StartsWith("+") && phone.Length <= 10)
            {
                if (phone.Length == 10)
                {
                    return "({0}) {1}-{2}".FormatWith(phone.Substring(0, 3), phone.Substring(3, 3), phone.Substring(6, 4));
                }
                else if (phone.Length == 7)
                {
                    return "{0}-{1}".FormatWith(phone.Substring(0,3), phone.Substring(3, 4));
                }
                else
                {
                    return String.Empty;
                }
            }

            return phone;
        }

		public static String GetElapsedText(String dateTime)
		{
			// DateTime.Parse uses the current culture and throws on text it cannot parse.
			return GetElapsedText(DateTime.Parse(dateTime));
		}
		
		public static String GetElapsedText(DateTime dateTime)
		{
			// The span is measured from dateTime to the local current time.
			return GetElapsedText(DateTime.Now - dateTime);
		}
		
		public static String GetElapsedText(DateTime firstDateTime, DateTime lastDateTime)
		{
			return GetElapsedText(lastDateTime - firstDateTime);
		}
		
		/// <summary>
		/// Reports only the largest non-zero component of the span. For example, 2 h 30 m gives "2
		/// hrs ago", and 26 hours gives "Yesterday" because Days is 1. Absolute values are used, so
		/// future times also read as "ago". A span under one second returns an empty string.
		/// </summary>
		public static String GetElapsedText(TimeSpan timeSpan)
		{	
			if (Math.Abs(timeSpan.Days) == 1)
			{  
				return "Yesterday";
			}
			else if (Math.Abs(timeSpan.Days) > 1)
			{	
				return "{0} days ago".FormatWith(Math.Abs(timeSpan.Days));
			}
			else if (Math.Abs(timeSpan.Hours) == 1)
			{	
				return "1 hour ago";
			}
			else if (Math.Abs(timeSpan.Hours) > 1)
			{
				return "{0} hrs ago".FormatWith(Math.Abs(timeSpan.Hours));
			}
			else if (Math.Abs(timeSpan.Minutes) == 1)
			{		
				return "1 min ago";
			}
			else if (Math.Abs(timeSpan.Minutes) > 1)
			{
				return "{0} mins ago".FormatWith(Math.Abs(timeSpan.Minutes));
			}
			else if (Math.Abs(timeSpan.Seconds) == 1)
			{
				return "1 sec ago";
			}
			else if (Math.Abs(timeSpan.Seconds) > 1)
			{
				return "{0} secs ago".FormatWith(Math.Abs(timeSpan.Seconds));
			}
			return string.Empty;	
		}

        public static void CopyStream(Stream input, Stream output)
        {
            // Copies in 32 KB chunks until Read returns zero. Neither stream is flushed, closed or
            // rewound here.
            byte[] buffer = new byte[32768];
            while (true)
            {
                int read = input.Read(buffer, 0, buffer.Length);
                if (read <= 0)
                    return;
                output.Write(buffer, 0, read);
            }
        }

        public static void CalculateDistance(GpsPosition location, IList<Belbetix.WinMoSquare.Entities.City> cities, Unit unit)
        {   
           CalculateDistance(cities, location.Latitude, location.Longitude, unit);        
        }

        /// <summary>
        /// Overwrites each city's distance in place. The city's coordinates go in as the first
        /// point; the result does not depend on order because the formula is symmetric.
        /// </summary>
        public static void CalculateDistance(IList<Belbetix.WinMoSquare.Entities.City> cities, double lat1, double lon1, Unit unit)
        {  
            foreach(Belbetix.WinMoSquare.Entities.City city in cities)
            {    
               city.distance = CalculateDistance(city.geolat, city.geolong, lat1, lon1, unit);
            }       
        }


        /// <summary>
        /// Spherical law of cosines. The arc between the points in degrees is multiplied by 60 *
        /// 1.1515, giving statute miles. For example, a 1-degree arc is about 69.09 miles, which
        /// Kilometers turns into about 111.19 and Nautical into about 60. Any other unit returns
        /// miles.
        /// </summary>
        public static double CalculateDistance(double lat1, double lon1, double lat2, double lon2, Unit unit)

        {   double theta = lon1 - lon2;    
            double distance = Math.Sin(Deg2Rad(lat1))* Math.Sin(Deg2Rad(lat2))+
                    Math.Cos(Deg2Rad(lat1)) * Math.Cos(Deg2Rad(lat2)) * Math.Cos(Deg2Rad(theta));

            // Rounding can push the cosine slightly outside [-1, 1] for identical or antipodal
            // points. Math.Acos would then return NaN, so the value is clamped first.
            if (distance > 1.0) {
                distance = 1.0;
            } else if (distance < -1.0) {
                distance = -1.0;
            }
            distance = Math.Acos(distance);
            distance = Rad2Deg(distance);
            distance = distance * 60 * 1.1515;
            if (unit == Unit.Kilometers) {
                distance = distance * 1.609344;
            } else if (unit == Unit.Nautical) {
                distance = distance * 0.8684;
            }
            return (distance);

        }

        private static double Deg2Rad(double deg)
        {
            return (deg * Math.PI / 180.0);
        }

        private static double Rad2Deg(double rad)
        {
            return (rad / Math.PI * 180.0);
        }
    }
}
