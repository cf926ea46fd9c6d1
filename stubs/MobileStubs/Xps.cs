// Stand-in for J2i.Net.Positioning, Skyhook's Wi-Fi and IP positioning service. There is no
// Wi-Fi or IP positioning here, so both lookups report no fix (NaN coordinates).
namespace J2i.Net.Positioning
{
    public enum StreetAddressLookupType
    {
        None
    }

    public class XpsLocation
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    public class Xps
    {
        public Xps(string userName, string realm)
        {
        }

        public void BeginTiling(string folder, int maxDataSizePerSession, int maxDataSizeTotal)
        {
        }

        public XpsLocation GetXpsLocation(StreetAddressLookupType lookupType)
        {
            return new XpsLocation { Latitude = double.NaN, Longitude = double.NaN };
        }

        public XpsLocation GetIPLocation(StreetAddressLookupType lookupType)
        {
            return new XpsLocation { Latitude = double.NaN, Longitude = double.NaN };
        }
    }
}
