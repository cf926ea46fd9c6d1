/*
 * Geographic helpers: emptiness checks for a GeoLocation or GpsPosition, and the great-circle
 * distance between two points by the spherical law of cosines. Distances are in miles unless
 * kilometres or nautical miles are asked for.
 */
using System;
using System.Collections.Generic;
using Microsoft.WindowsMobile.Samples.Location;
using Belbetix.WinMoSquare.Entities;
using Belbetix.Location;

namespace Belbetix.WinMoSquare.WinMobile.Helpers
{
    public static class LocationHelperX
	{
		/// <summary>
		/// A location counts as empty if it is null, if both coordinates are within 0.01 of zero,
		/// or if either coordinate is NaN. A real point very close to 0,0 is therefore treated as
		/// unset.
		/// </summary>
		public static bool IsNullOrEmpty(this GeoLocation location)
		{
			bool result = false;

			if (location == null)
			{
				result = true;
			}
			else if (MathHelper.IsEqualTo(location.Latitude, 0, 0.01) &&
				MathHelper.IsEqualTo(location.Longitude, 0, 0.01))
			{
				result = true;
			}
			else if (double.IsNaN(location.Latitude) ||
				double.IsNaN(location.Longitude))
			{
				result = true;
			}
			return result;
		}

		/// <summary>
		/// Applies the same three empty rules to a GpsPosition, but as a plain static call rather
		/// than an extension method.
		/// </summary>
		public static bool IsNullOrEmpty(GpsPosition location)
		{
			bool result = false;

			if (location == null)
			{
				result = true;
			}
			else if (MathHelper.IsEqualTo(location.Latitude, 0, 0.01) &&
				MathHelper.IsEqualTo(location.Longitude, 0, 0.01))
			{
				result = true;
			}
			else if (double.IsNaN(location.Latitude) ||
				double.IsNaN(location.Longitude))
			{
				result = true;
			}
			return result;
		}
		
		
		/// <summary>
		/// Overwrites distance on every city in place. The arguments are passed in a different
		/// order from the overload, which does not change the result because the distance is
		/// symmetric.
		/// </summary>
		public static void CalculateDistance(IList<City> cities, double lat1, double lon1, Unit unit)
		{
			foreach (City current in cities)
			{
    			current.distance = CalculateDistance(current.geolat, current.geolong, lat1, lon1, unit);
			}
		}
		
        public static double CalculateDistance(double lat1, double lon1, double lat2, double lon2, Unit unit)
        {
            double theta = lon1 - lon2;
		 	
			double dist;
			dist = Math.Sin(Deg2Rad(lat1)) * Math.Sin(Deg2Rad(lat2));
			dist += Math.Cos(Deg2Rad(lat1)) * Math.Cos(Deg2Rad(lat2)) * Math.Cos(Deg2Rad(theta));
			// Rounding can push dist just over 1 for identical points, where Acos would return NaN.
			dist = Math.Acos(Math.Min(dist, 1));
			dist = Rad2Deg(dist);
			// Degrees of arc times 60 give nautical miles, and times 1.1515 give statute miles.
			// One degree is about 69.09 miles, or 111.19 km, or 69.09 × 0.8684 ≈ 60 nautical
			// miles.
			dist = dist * 60 * 1.1515;

			if(unit == Unit.Kilometers)
			{
				dist = dist * 1.609344;
			}
			else if(unit == Unit.Nautical)
			{
				dist = dist * .8684;
			}

            return dist;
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
