/*
 * Wraps the foursquare v1 HTTP API as static calls that return the app's entity types. Each method
 * builds a URL query or a form payload, percent-escaping free text through Encode, sends it with
 * HttpHelper.Get or HttpHelper.Post, and hands the reply to JsonHelper, which in most calls picks
 * out a named root element such as "users" or "venue" and deserializes it. Several calls first
 * pass the body through CleanJsonNull, so a short reply containing "null" becomes empty and the
 * result is null. No state is kept between calls.
 */
using System.Collections.Generic;
using Belbetix.Core.Extensions;
using Belbetix.WinMoSquare.Entities;

namespace Belbetix.WinMoSquare.Helpers
{
    public class FoursquareHelper
    {
        public static IList<CheckIn> GetCheckIns()
        {
            // Null coordinates select the URL without any location parameters.
            return GetCheckIns(null, null);
        }

        public static IList<CheckIn> GetCheckIns(double? geolat, double? geolong)
        {
            var url = "http://api.foursquare.com/v1/checkins.json";
            // Both coordinates must be present; if only one is given the plain URL is used.
            if (geolat != null && geolong != null)
                url = "http://api.foursquare.com/v1/checkins.json?geolat={0}&geolong={1}".FormatWith(geolat, geolong);
            var json = HttpHelper.Get(url);
            // A short body such as one holding only a null value becomes empty here, and
            // DeserializeList then returns null instead of a list.
            json = JsonHelper.CleanJsonNull(json);
            return DeserializeList<CheckIn>(json, "checkins");
        }

        public static Venue GetVenue(int venueId)
        {
            var json = HttpHelper.Get("http://api.foursquare.com/v1/venue.json?vid={0}".FormatWith(venueId));
            return DeserializeEntity<Venue>(json, "venue");
        }

		public static IList<User> GetFriendsByName(string query)
        {
			// The query is percent-escaped so spaces or '&' in a name cannot split the query
			// string.
			var json = HttpHelper.Get("http://api.foursquare.com/v1/findfriends/byname.json?q={0}".FormatWith(Encode(query)));
            return DeserializeList<User>(json, "users");
        }

        public static IList<User> GetFriendsByPhone(string query)
        {
            var json = HttpHelper.Get("http://api.foursquare.com/v1/findfriends/byphone.json?q={0}".FormatWith(Encode(query)));
            return DeserializeList<User>(json, "users");
        }

        /// <summary>
        /// Thin pass-through so callers read the named root list, e.g. "users", without touching
        /// JsonHelper.
        /// </summary>
        public static IList<T> DeserializeList<T>(string json, string rootListName)
        {
            return JsonHelper.DeserializeList<T>(json, rootListName);
        }

        static string Encode(string value)
        {
            // Returns null for null input instead of letting EscapeDataString throw.
            return value == null ? null : System.Uri.EscapeDataString(value);
        }

        public static T DeserializeEntity<T>(string json, string rootName)
        {
            return JsonHelper.DeserializeEntity<T>(json, rootName);
        }

		public static IList<User> GetFriendsByTwitter(string query)
        {
            var json = HttpHelper.Get("http://api.foursquare.com/v1/findfriends/bytwitter.json?q={0}".FormatWith(Encode(query)));
            return DeserializeList<User>(json, "users");
        }

		public static IList<Venue> SearchVenues(string query, double geolat, double geolong, string type)
        {
            // l carries the result limit, here fixed at 50; the search text is escaped, the
            // coordinates are not.
            var url = "http://api.foursquare.com/v1/venues.json?geolat={0}&geolong={1}&l=50&q={2}".FormatWith(geolat, geolong, Encode(query));
            var json = HttpHelper.Get(url, false);
            var groups = DeserializeList<VenueGroup>(json, "groups");
            if (groups == null)
                return null;
            VenueGroup group = null;
            // The loop never breaks, so if several groups match the last one wins; matching
            // ignores case and surrounding spaces, so a group typed "Nearby" matches "nearby".
            // type must not be null.
            foreach (var venueGroup in groups)
            {
                if (venueGroup.Type.ToLower().Trim().Equals(type.ToLower().Trim()))
                    group = venueGroup;
            }
            // Null is returned both when the reply has no groups and when no group has the
            // requested type.
            if (group == null) return null;
            return group.Venues;
        }

        public static IList<Venue> GetVenues(double geolat, double geolong)
        {
            // Defaults to the group typed "nearby".
            return GetVenues(geolat, geolong, "nearby");
        }

        public static IList<Venue> GetVenues(double geolat, double geolong, string type)
        {
            var url = "http://api.foursquare.com/v1/venues.json?geolat={0}&geolong={1}&l=50".FormatWith(geolat, geolong);
            var json = HttpHelper.Get(url, false);
            var groups = DeserializeList<VenueGroup>(json, "groups");
            if (groups == null)
                return null;
            VenueGroup group = null;
            foreach (var venueGroup in groups)
            {
                if (venueGroup.Type.ToLower().Trim().Equals(type.ToLower().Trim()))
                    group = venueGroup;
            }
            if (group == null) return null;
            return group.Venues;
        }

        public static User GetUser(bool showBadges, bool showMayor)
        {
            var url = @"http://api.foursquare.com/v1/user.json?badges={0}&mayor={1}";
            url = url.FormatWith(showBadges ? "1" : "0", showMayor ? "1" : "0");
            var json = HttpHelper.Get(url);
            return DeserializeEntity<User>(json, "user");
        }

        public static User GetUser(string userId, bool showBadges, bool showMayor)
        {
            var url = @"http://api.foursquare.com/v1/user.json?uid={0}&badges={1}&mayor={2}";
            url = url.FormatWith(userId, showBadges ? "1" : "0", showMayor ? "1" : "0");
            var json = HttpHelper.Get(url);
            return DeserializeEntity<User>(json, "user");
        }

        public static IList<User> GetFriends()
        {
            return GetFriends(null, null);
        }

        public static IList<User> GetFriends(double? geolat, double? geolong)
        {
            var url = "http://api.foursquare.com/v1/friends.json?geolat={0}&geolong={1}";
            // string.Format writes null arguments as empty text, so GetFriends() sends
            // "geolat=&geolong=" rather than leaving the parameters out.
            url = string.Format(url, geolat, geolong);
            var json = HttpHelper.Get(url);
            return DeserializeList<User>(json, "friends");
        }

        public static Groups GetNearbyTips(double geolat, double geolong, int limit)
        {
            var json = HttpHelper.Get("http://api.foursquare.com/v1/tips.json?geolat={0}&geolong={1}&l={2}".FormatWith(geolat, geolong, limit));
            // Uses CleanJson instead of a root name: it rewrites the text so the Groups object
            // deserializes straight from the result.
            json = JsonHelper.CleanJson(json);
            return JsonHelper.DeserializeObject<Groups>(json);
        }

        public static IList<CheckIn> GetHistory(int limit, int sinceid)
        {
            // limit goes into l and sinceid is passed as given.
            var json = HttpHelper.Get("http://api.foursquare.com/v1/history.json?l={0}&sinceid={1}".FormatWith(limit, sinceid));
            return DeserializeList<CheckIn>(json, "checkins");
        }

        public static IList<User> GetFriendRequests()
        {
            var json = HttpHelper.Get("http://api.foursquare.com/v1/friend/requests.json");
            return DeserializeList<User>(json, "requests");
        }

        public static Tip PostAddTip(int venueId, string text, TipType type, double geolat, double geolong)
        {
            var payload = @"vid={0}&text={1}&type={2}&geolat={3}&geolong={4}".FormatWith(venueId, Encode(text), type == TipType.Tip ? "tip" : "todo", geolat, geolong);
            var json = HttpHelper.Post(@"http://api.foursquare.com/v1/addtip.json", payload);
            return DeserializeEntity<Tip>(json, "tip");
        }

        public static Venue PostAddVenue(Venue venue)
        {
            // Forwards the venue's fields one by one; geolat and geolong are passed through as
            // strings.
            return PostAddVenue(venue.name, venue.address, venue.crossstreet, venue.city, venue.state, venue.zip, venue.phone, venue.geolat, venue.geolong);
        }

        public static Venue PostAddVenue(string name, string address, string crossstreet, string city, string state, string zip, string phone, string geolat, string geolong)
        {
            // Every text field is escaped, but geolat and geolong go into the payload unescaped.
            var payload = @"name={0}&address={1}&crossstreet={2}&city={3}&state={4}&zip={5}&phone={6}&geolat={7}&geolong={8}".FormatWith(Encode(name), Encode(address), Encode(crossstreet), Encode(city), Encode(state), Encode(zip), Encode(phone), geolat, geolong);
            var json = HttpHelper.Post("http://api.foursquare.com/v1/addvenue.json", payload);
            json = JsonHelper.CleanJsonNull(json);
            return DeserializeEntity<Venue>(json, "venue");
        }

        public static bool PostSetPings(PingStatus pingStatus)
        {
            // The enum name is lower-cased for the "self" value, so GoodNight is sent as
            // "goodnight".
            var json = HttpHelper.Post("http://api.foursquare.com/v1/settings/setpings.json", @"self={0}".FormatWith(pingStatus.ToString().ToLower()));
            json = JsonHelper.CleanJsonNull(json);
            var jObject = JsonHelper.Parse(json);
            // The reply must contain a settings object with a pings member; the value is read from
            // there.
            var jToken = jObject["settings"]["pings"];
            // The token is written as compact JSON and read back as a string, which removes the
            // quotes, e.g. "\"off\"" becomes off.
            var setPings = JsonHelper.DeserializeObject<string>(jToken.ToString(Newtonsoft.Json.Formatting.None));
            if (setPings == null)
                return false;
            // True only when the server echoes back the status that was requested.
            return setPings == pingStatus.ToString().ToLower();
        }

        public static bool PostSetPings(int userId, PingStatus pingStatus)
        {
            // The user id itself is the form key: userId 42 with Off sends "42=off".
            var json = HttpHelper.Post("http://api.foursquare.com/v1/settings/setpings.json", @"{0}={1}".FormatWith(userId, pingStatus.ToString().ToLower()));
            json = JsonHelper.CleanJsonNull(json);
            var jObject = JsonHelper.Parse(json);
            var jToken = jObject["settings"]["pings"];
            var setPings = JsonHelper.DeserializeObject<string>(jToken.ToString(Newtonsoft.Json.Formatting.None));
            if (setPings == null)
                return false;
            return setPings == pingStatus.ToString().ToLower();
        }

        public static User PostFriendApprove(int userId)
        {
            var json = HttpHelper.Post("http://api.foursquare.com/v1/friend/approve.json", @"uid={0}".FormatWith(userId));
            json = JsonHelper.CleanJsonNull(json);
            return DeserializeEntity<User>(json, "user");
        }

        public static User PostFriendRequest(int userId)
        {
            var json = HttpHelper.Post("http://api.foursquare.com/v1/friend/sendrequest.json", @"uid={0}".FormatWith(userId));
            json = JsonHelper.CleanJsonNull(json);
            return DeserializeEntity<User>(json, "user");
        }

        public static User PostFriendDeny(int userId)
        {
            var json = HttpHelper.Post("http://api.foursquare.com/v1/friend/deny.json", @"uid={0}".FormatWith(userId));
            json = JsonHelper.CleanJsonNull(json);
            return DeserializeEntity<User>(json, "user");
        }

        public static CheckIn PostCheckIn(int venueId, string venue, string shout, bool isPrivate, bool showOnTwitter, bool showOnFacebook, double geoLat, double geoLong)
        {
            // shout is escaped directly rather than through Encode, so it must not be null; venue
            // goes through Encode and may be null.
            shout = System.Uri.EscapeDataString(shout);
            var payLoad = @"vid={0}&venue={1}&shout={2}&private={3}&twitter={4}&facebook={5}&geolat={6}&geolong={7}".FormatWith(venueId, Encode(venue), shout, isPrivate, showOnTwitter, showOnFacebook, geoLat, geoLong);
            var json = HttpHelper.Post(@"http://api.foursquare.com/v1/checkin.json", payLoad);
            json = JsonHelper.CleanJsonNull(json);
            // A short reply containing "null" was emptied above, so this returns null in that
            // case.
            return DeserializeEntity<CheckIn>(json, "checkin");
        }
    }
}
