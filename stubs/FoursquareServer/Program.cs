// Stand-in for the Foursquare v1 API server (api.foursquare.com, api.playfoursquare.com), which
// can't be had here. It listens on 127.0.0.1 as an HTTP proxy: with http_proxy pointing at it,
// every request of the unchanged program comes here with its full URL. It keeps its state in
// memory, seeded from data.json, serves the user photos and badge icons that data names (a blank
// placeholder image), answers a plain GET / of any other host with 200 (the network check), and
// logs each request to standard output.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace FoursquareServer
{
    class ApiError : Exception
    {
        public int Status;
        public ApiError(int status, string message) : base(message) { Status = status; }
    }

    class U
    {
        public int id, city;
        public string firstname, lastname, gender, email, password, phone, twitter, photo, pings = "on";
        public List<int> friends, requests;
        public List<string> badges;
        public Dictionary<int, string> friendpings = new Dictionary<int, string>();
    }

    class V
    {
        public int id;
        public string name, address, crossstreet, city, state, zip, phone;
        public double geolat, geolong;
    }

    class C
    {
        public int id, user, venue, minutesago;
        public string shout;
        public bool isprivate;
        public DateTime created;
    }

    class T
    {
        public int id, user, venue, minutesago;
        public string text, type;
        public DateTime created;
    }

    class Data
    {
        public List<JObject> cities, badges;
        public List<U> users;
        public List<V> venues;
        public List<C> checkins;
        public List<T> tips;
    }

    class Program
    {
        /// <summary>Venues and tips farther than this many metres are out of reach.</summary>
        const double Reach = 20000;
        static readonly object Lock = new object();
        static Data _data;
        static int _nextId = 1000;
        static byte[] _placeholder;
        static Timer _watch;

        static void Main(string[] args)
        {
            var port = args.Length > 0 ? int.Parse(args[0]) : 8418;
            // A second argument names a process (the tests) whose end ends this server too (Linux).
            if (args.Length > 1)
                _watch = new Timer(_ => { if (!Directory.Exists("/proc/" + args[1])) Environment.Exit(0); }, null, 0, 1000);
            var folder = AppDomain.CurrentDomain.BaseDirectory;
            _data = JsonConvert.DeserializeObject<Data>(File.ReadAllText(Path.Combine(folder, "data.json")));
            foreach (var c in _data.checkins) c.created = DateTime.UtcNow.AddMinutes(-c.minutesago);
            foreach (var t in _data.tips) t.created = DateTime.UtcNow.AddMinutes(-t.minutesago);
            _placeholder = File.ReadAllBytes(Path.Combine(folder, "placeholder.png"));

            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("Foursquare stand-in on 127.0.0.1:{0}", port);
            while (true)
            {
                var client = listener.AcceptTcpClient();
                ThreadPool.QueueUserWorkItem(_ => Serve(client));
            }
        }

        #region HTTP

        static void Serve(TcpClient client)
        {
            using (client)
            {
                try
                {
                    var stream = client.GetStream();
                    var head = new StringBuilder();
                    while (!head.ToString().EndsWith("\r\n\r\n"))
                    {
                        var b = stream.ReadByte();
                        if (b < 0) return;
                        head.Append((char)b);
                    }
                    var lines = head.ToString().Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                    var request = lines[0].Split(' ');
                    var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    foreach (var line in lines.Skip(1))
                    {
                        var colon = line.IndexOf(':');
                        if (colon > 0) headers[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
                    }

                    var body = string.Empty;
                    string value;
                    if (headers.TryGetValue("Content-Length", out value) && int.Parse(value) > 0)
                    {
                        if (headers.TryGetValue("Expect", out value) && value.StartsWith("100"))
                            Write(stream, Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n"));
                        var bytes = new byte[int.Parse(headers["Content-Length"])];
                        for (int read = 0, n; read < bytes.Length; read += n)
                            if ((n = stream.Read(bytes, read, bytes.Length - read)) <= 0) break;
                        body = Encoding.UTF8.GetString(bytes);
                    }

                    var target = request[1];
                    var uri = new Uri(target.StartsWith("http") ? target : "http://" + headers["Host"] + target);
                    string who = "-", type = "application/json";
                    int status = 200;
                    byte[] content;
                    try
                    {
                        lock (Lock)
                        {
                            content = Route(request[0], uri, headers, body, ref who, ref type);
                        }
                    }
                    catch (ApiError e)
                    {
                        status = e.Status;
                        content = Encoding.UTF8.GetBytes(new JObject { [status == 401 ? "unauthorized" : "error"] = e.Message }.ToString(Formatting.None));
                    }
                    Console.WriteLine("{0} {1} user={2} -> {3}", request[0], uri, who, status);

                    Write(stream, Encoding.ASCII.GetBytes(string.Format(
                        "HTTP/1.1 {0} {1}\r\nContent-Type: {2}\r\nContent-Length: {3}\r\nConnection: close\r\nProxy-Connection: close\r\n\r\n",
                        status, ((HttpStatusCode)status), type, content.Length)));
                    Write(stream, content);
                }
                catch (Exception e)
                {
                    Console.WriteLine("connection failed: {0}", e.Message);
                }
            }
        }

        static void Write(Stream stream, byte[] bytes)
        {
            stream.Write(bytes, 0, bytes.Length);
            stream.Flush();
        }

        static Dictionary<string, string> Parameters(string text, Dictionary<string, string> into)
        {
            foreach (var pair in text.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var i = pair.IndexOf('=');
                var key = i < 0 ? pair : pair.Substring(0, i);
                into[Uri.UnescapeDataString(key.Replace('+', ' '))] = i < 0 ? "" : Uri.UnescapeDataString(pair.Substring(i + 1).Replace('+', ' '));
            }
            return into;
        }

        static byte[] Route(string method, Uri uri, Dictionary<string, string> headers, string body, ref string who, ref string type)
        {
            var path = uri.AbsolutePath;
            var images = _data.users.Select(u => u.photo).Concat(_data.badges.Select(b => (string)b["icon"]));
            if (method == "GET" && images.Contains(uri.GetLeftPart(UriPartial.Path)))
            {
                type = "image/png";
                return _placeholder;
            }

            if (uri.Host != "api.foursquare.com" && uri.Host != "api.playfoursquare.com")
            {
                if (method == "GET" && path == "/")
                {
                    type = "text/html";
                    return Encoding.UTF8.GetBytes("<html><body>OK</body></html>");
                }
                throw new ApiError(404, "Not found");
            }

            var q = Parameters(body, Parameters(uri.Query.TrimStart('?'), new Dictionary<string, string>()));
            string auth;
            var me = headers.TryGetValue("Authorization", out auth) ? Authenticate(auth) : null;
            if (me != null) who = me.email;
            var result = Answer(method + " " + path, q, me);
            return Encoding.UTF8.GetBytes(result.ToString(Formatting.None));
        }

        static U Authenticate(string header)
        {
            // Only Basic credentials are read here. Any other Authorization scheme leaves the
            // caller unknown, so every call except venue lists fails with 401, whereas the real v1
            // API also accepted OAuth-signed requests.
            if (!header.StartsWith("Basic ")) return null;
            var pair = Encoding.UTF8.GetString(Convert.FromBase64String(header.Substring(6))).Split(new[] { ':' }, 2);
            return _data.users.FirstOrDefault(u => pair.Length == 2 && u.password == pair[1] &&
                (string.Equals(u.email, pair[0], StringComparison.OrdinalIgnoreCase) || u.phone == pair[0]));
        }

        #endregion

        #region API

        static JObject Answer(string call, Dictionary<string, string> q, U me)
        {
            // Venue lists are the one call the program makes without credentials.
            if (call == "GET /v1/venues.json")
                return Venues(q);
            if (me == null)
                throw new ApiError(401, "Invalid username or password");

            switch (call)
            {
                case "GET /v1/user":
                case "GET /v1/user.json":
                    var user = q.ContainsKey("uid") ? UserById(q["uid"]) : me;
                    return new JObject { ["user"] = UserJson(user, me, true, Flag(q, "badges"), Flag(q, "mayor")) };
                case "GET /v1/checkins.json":
                    return new JObject { ["checkins"] = FriendsCheckIns(q, me) };
                case "GET /v1/history.json":
                    var limit = q.ContainsKey("l") ? int.Parse(q["l"]) : 20;
                    return new JObject { ["checkins"] = new JArray(_data.checkins.Where(c => c.user == me.id && c.id > (q.ContainsKey("sinceid") ? int.Parse(q["sinceid"]) : 0)).OrderByDescending(c => c.created).Take(limit).Select(c => CheckInJson(c, false))) };
                case "GET /v1/venue.json":
                    return new JObject { ["venue"] = VenueJson(VenueById(q.ContainsKey("vid") ? q["vid"] : ""), me) };
                case "GET /v1/friends.json":
                    return new JObject { ["friends"] = new JArray(me.friends.Select(id => UserJson(UserById(id.ToString()), me, false, false, false))) };
                case "GET /v1/findfriends/byname.json":
                    return FindFriends(me, q, u => (u.firstname + " " + u.lastname).IndexOf(Required(q, "q"), StringComparison.OrdinalIgnoreCase) >= 0);
                case "GET /v1/findfriends/byphone.json":
                    return FindFriends(me, q, u => Required(q, "q").Split(',').Any(p => p.Trim() == u.phone));
                case "GET /v1/findfriends/bytwitter.json":
                    return FindFriends(me, q, u => Required(q, "q").Split(',').Any(t => string.Equals(t.Trim(), u.twitter, StringComparison.OrdinalIgnoreCase)));
                case "GET /v1/tips.json":
                    return NearbyTips(q);
                case "GET /v1/friend/requests.json":
                    return new JObject { ["requests"] = new JArray(me.requests.Select(id => UserJson(UserById(id.ToString()), me, false, false, false))) };
                case "POST /v1/friend/approve.json":
                case "POST /v1/friend/deny.json":
                    var from = UserById(Required(q, "uid"));
                    if (!me.requests.Remove(from.id))
                        throw new ApiError(400, "No pending friend request from that user");
                    if (call.Contains("approve"))
                    {
                        me.friends.Add(from.id);
                        from.friends.Add(me.id);
                    }
                    return new JObject { ["user"] = UserJson(from, me, false, false, false) };
                case "POST /v1/friend/sendrequest.json":
                    var to = UserById(Required(q, "uid"));
                    if (to == me || me.friends.Contains(to.id) || to.requests.Contains(me.id))
                        throw new ApiError(400, "A friend request can't be sent to that user");
                    to.requests.Add(me.id);
                    return new JObject { ["user"] = UserJson(to, me, false, false, false) };
                case "POST /v1/addtip.json":
                    var tip = new T { id = ++_nextId, user = me.id, venue = VenueById(Required(q, "vid")).id, text = Required(q, "text"), type = q.ContainsKey("type") && q["type"] == "todo" ? "todo" : "tip", created = DateTime.UtcNow };
                    _data.tips.Add(tip);
                    return new JObject { ["tip"] = TipJson(tip) };
                case "POST /v1/addvenue.json":
                    return AddVenue(q);
                case "POST /v1/settings/setpings.json":
                    return SetPings(q, me);
                case "POST /v1/checkin.json":
                    return CheckIn(q, me);
            }
            throw new ApiError(404, "Unknown call " + call);
        }

        static JArray FriendsCheckIns(Dictionary<string, string> q, U me)
        {
            var latest = me.friends
                .Select(id => _data.checkins.Where(c => c.user == id && !c.isprivate).OrderByDescending(c => c.created).FirstOrDefault())
                .Where(c => c != null);
            double lat, lng;
            if (Position(q, out lat, out lng))
                latest = latest.OrderBy(c => Distance(VenueById(c.venue.ToString()), lat, lng));
            else
                latest = latest.OrderByDescending(c => c.created);
            return new JArray(latest.Select(c => CheckInJson(c, true)));
        }

        static JObject Venues(Dictionary<string, string> q)
        {
            double lat, lng;
            if (!Position(q, out lat, out lng))
                throw new ApiError(400, "geolat and geolong are required");
            var limit = q.ContainsKey("l") ? int.Parse(q["l"]) : 10;
            var query = q.ContainsKey("q") ? q["q"] : "";
            var venues = _data.venues
                .Where(v => Distance(v, lat, lng) <= Reach && v.name.IndexOf(query, StringComparison.OrdinalIgnoreCase) >= 0)
                .OrderBy(v => Distance(v, lat, lng)).Take(limit)
                .Select(v => { var o = VenueBase(v); o["distance"] = (int)Distance(v, lat, lng); return o; });
            var groups = new JArray();
            if (venues.Any())
                groups.Add(new JObject { ["type"] = query == "" ? "Nearby" : "Matching Places", ["venues"] = new JArray(venues) });
            return new JObject { ["groups"] = groups };
        }

        static JObject FindFriends(U me, Dictionary<string, string> q, Func<U, bool> match)
        {
            return new JObject { ["users"] = new JArray(_data.users.Where(u => u != me && match(u)).Select(u => UserJson(u, me, false, false, false))) };
        }

        /// <summary>
        /// The program reads this answer through JsonHelper.CleanJson, which takes the tips of a
        /// group whose "group" is null and "type" is "Me" out of the "groups" list; the tips end
        /// with their venue object, as that cleaning expects.
        /// </summary>
        static JObject NearbyTips(Dictionary<string, string> q)
        {
            double lat, lng;
            if (!Position(q, out lat, out lng))
                throw new ApiError(400, "geolat and geolong are required");
            var limit = q.ContainsKey("l") ? int.Parse(q["l"]) : 10;
            var tips = _data.tips.Where(t => t.type == "tip")
                .Select(t => new { t, d = Distance(VenueById(t.venue.ToString()), lat, lng) })
                .Where(x => x.d <= Reach).OrderBy(x => x.d).Take(limit)
                .Select(x => { var o = TipJson(x.t); o.AddFirst(new JProperty("distance", (int)x.d)); return o; });
            var group = new JObject { ["tips"] = new JArray(tips), ["group"] = null, ["type"] = "Me" };
            return new JObject { ["groups"] = new JArray(group) };
        }

        static JObject AddVenue(Dictionary<string, string> q)
        {
            double lat, lng;
            if (string.IsNullOrEmpty(Value(q, "name")))
                throw new ApiError(400, "A venue needs a name");
            if (!Position(q, out lat, out lng))
                throw new ApiError(400, "geolat and geolong are required");
            var venue = new V { id = ++_nextId, name = q["name"], address = Value(q, "address"), crossstreet = Value(q, "crossstreet"), city = Value(q, "city"), state = Value(q, "state"), zip = Value(q, "zip"), phone = Value(q, "phone"), geolat = lat, geolong = lng };
            _data.venues.Add(venue);
            return new JObject { ["venue"] = VenueBase(venue) };
        }

        static JObject SetPings(Dictionary<string, string> q, U me)
        {
            var pair = q.Single();
            if (!new[] { "on", "off", "goodnight" }.Contains(pair.Value))
                throw new ApiError(400, "pings must be on, off or goodnight");
            if (pair.Key == "self")
                me.pings = pair.Value;
            else
            {
                var friend = UserById(pair.Key);
                if (!me.friends.Contains(friend.id))
                    throw new ApiError(400, "Pings can only be set for a friend");
                me.friendpings[friend.id] = pair.Value;
            }
            return new JObject { ["settings"] = new JObject { ["pings"] = pair.Value } };
        }

        static JObject CheckIn(Dictionary<string, string> q, U me)
        {
            var venue = VenueById(Required(q, "vid"));
            var before = Mayor(venue);
            var checkIn = new C { id = ++_nextId, user = me.id, venue = venue.id, shout = Value(q, "shout"), isprivate = Flag(q, "private"), created = DateTime.UtcNow };
            _data.checkins.Add(checkIn);
            var after = Mayor(venue);
            var here = _data.checkins.Count(c => c.user == me.id && c.venue == venue.id);

            var message = string.Format("OK! We've got you @ {0}. This is your {1} check-in here.", venue.name, Ordinal(here));
            if (Flag(q, "twitter")) message += " Sent to Twitter.";
            if (Flag(q, "facebook")) message += " Sent to Facebook.";

            var scoring = new JArray(new JObject { ["points"] = 1, ["icon"] = "", ["message"] = "Check-in" });
            if (here == 1)
                scoring.Add(new JObject { ["points"] = 5, ["icon"] = "", ["message"] = "First time @ " + venue.name });

            var mayorCount = _data.checkins.Count(c => c.user == after.id && c.venue == venue.id);
            var mayor = new JObject
            {
                ["type"] = after != me || before == me ? "nochange" : before == null ? "new" : "stolen",
                ["checkins"] = mayorCount,
                ["count"] = mayorCount,
                ["user"] = UserJson(after, me, false, false, false),
                ["message"] = after != me ? "" : before == me ? "You're still the Mayor of " + venue.name + "!" : "Congrats! You're the new Mayor of " + venue.name + "."
            };
            if (after == me && before != me)
                scoring.Add(new JObject { ["points"] = 3, ["icon"] = "", ["message"] = "New Mayor" });

            var result = CheckInJson(checkIn, false);
            result["message"] = message;
            result["mayor"] = mayor;
            result["scoring"] = scoring;
            return new JObject { ["checkin"] = result };
        }

        #endregion

        #region Data

        static U UserById(string id)
        {
            var user = _data.users.FirstOrDefault(u => u.id.ToString() == id);
            if (user == null) throw new ApiError(400, "No user with uid " + id);
            return user;
        }

        static V VenueById(string id)
        {
            var venue = _data.venues.FirstOrDefault(v => v.id.ToString() == id);
            if (venue == null) throw new ApiError(400, "No venue with vid " + id);
            return venue;
        }

        /// <summary>The user with the most check-ins at the venue; a tie stays with whoever got there first.</summary>
        static U Mayor(V venue)
        {
            var top = _data.checkins.Where(c => c.venue == venue.id).GroupBy(c => c.user)
                .OrderByDescending(g => g.Count()).ThenBy(g => g.Min(c => c.created)).FirstOrDefault();
            return top == null ? null : UserById(top.Key.ToString());
        }

        static JObject UserJson(U u, U me, bool full, bool badges, bool mayor)
        {
            var o = new JObject { ["id"] = u.id, ["firstname"] = u.firstname, ["lastname"] = u.lastname, ["photo"] = u.photo, ["gender"] = u.gender };
            var close = u == me || me.friends.Contains(u.id);
            if (u != me)
                o["friendstatus"] = me.friends.Contains(u.id) ? "friend" : me.requests.Contains(u.id) ? "pendingyou" : u.requests.Contains(me.id) ? "pendingthem" : null;
            if (close)
            {
                o["phone"] = u.phone;
                o["email"] = u.email;
                o["twitter"] = u.twitter;
                var last = _data.checkins.Where(c => c.user == u.id && (u == me || !c.isprivate)).OrderByDescending(c => c.created).FirstOrDefault();
                if (last != null) o["checkin"] = CheckInJson(last, false);
            }
            if (full)
                o["city"] = _data.cities.First(c => (int)c["id"] == u.city);
            if (badges)
                o["badges"] = new JArray(_data.badges.Where(b => u.badges.Contains((string)b["id"])));
            if (mayor)
                o["mayor"] = new JArray(_data.venues.Where(v => Mayor(v) == u).Select(VenueBase));
            return o;
        }

        static JObject CheckInJson(C c, bool withUser)
        {
            var user = UserById(c.user.ToString());
            var venue = VenueById(c.venue.ToString());
            var o = new JObject
            {
                ["id"] = c.id,
                ["created"] = c.created.ToString("ddd, dd MMM yy HH:mm:ss +0000", CultureInfo.InvariantCulture),
                ["display"] = string.Format("{0} {1}. @ {2}", user.firstname, user.lastname.Substring(0, 1), venue.name),
                ["shout"] = c.shout,
                ["venue"] = VenueBase(venue)
            };
            if (withUser)
                o["user"] = new JObject { ["id"] = user.id, ["firstname"] = user.firstname, ["lastname"] = user.lastname, ["photo"] = user.photo, ["gender"] = user.gender };
            return o;
        }

        static JObject VenueBase(V v)
        {
            return new JObject { ["id"] = v.id, ["name"] = v.name, ["address"] = v.address, ["crossstreet"] = v.crossstreet, ["city"] = v.city, ["state"] = v.state, ["zip"] = v.zip, ["phone"] = v.phone, ["geolat"] = v.geolat, ["geolong"] = v.geolong };
        }

        static JObject VenueJson(V v, U me)
        {
            var o = VenueBase(v);
            var here = _data.checkins.Where(c => c.venue == v.id).ToList();
            o["stats"] = new JObject
            {
                ["checkins"] = here.Count,
                ["beenhere"] = new JObject { ["me"] = here.Any(c => c.user == me.id), ["friends"] = here.Any(c => me.friends.Contains(c.user)) }
            };
            var mayor = Mayor(v);
            if (mayor != null)
                o["mayor"] = new JObject { ["count"] = here.Count(c => c.user == mayor.id), ["user"] = UserJson(mayor, me, false, false, false) };
            o["tips"] = new JArray(_data.tips.Where(t => t.venue == v.id && t.type == "tip").Select(TipJson));
            return o;
        }

        static JObject TipJson(T t)
        {
            var user = UserById(t.user.ToString());
            return new JObject
            {
                ["id"] = t.id,
                ["text"] = t.text,
                ["created"] = t.created.ToString("ddd, dd MMM yy HH:mm:ss +0000", CultureInfo.InvariantCulture),
                ["user"] = new JObject { ["id"] = user.id, ["firstname"] = user.firstname, ["lastname"] = user.lastname, ["photo"] = user.photo },
                ["venue"] = VenueBase(VenueById(t.venue.ToString()))
            };
        }

        #endregion

        #region Values

        static string Value(Dictionary<string, string> q, string key)
        {
            string value;
            return q.TryGetValue(key, out value) ? value : "";
        }

        static string Required(Dictionary<string, string> q, string key)
        {
            if (string.IsNullOrEmpty(Value(q, key)))
                throw new ApiError(400, key + " is required");
            return q[key];
        }

        static bool Flag(Dictionary<string, string> q, string key)
        {
            var value = Value(q, key).ToLowerInvariant();
            return value == "1" || value == "true";
        }

        static bool Position(Dictionary<string, string> q, out double lat, out double lng)
        {
            lng = 0;
            return double.TryParse(Value(q, "geolat"), NumberStyles.Float, CultureInfo.InvariantCulture, out lat) &&
                   double.TryParse(Value(q, "geolong"), NumberStyles.Float, CultureInfo.InvariantCulture, out lng);
        }

        /// <summary>Metres between the venue and a point (haversine).</summary>
        static double Distance(V v, double lat, double lng)
        {
            Func<double, double> rad = d => d * Math.PI / 180;
            var a = Math.Pow(Math.Sin(rad(v.geolat - lat) / 2), 2) +
                    Math.Cos(rad(lat)) * Math.Cos(rad(v.geolat)) * Math.Pow(Math.Sin(rad(v.geolong - lng) / 2), 2);
            return 6371000 * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
        }

        static string Ordinal(int n)
        {
            var suffix = n % 100 >= 11 && n % 100 <= 13 ? "th" : n % 10 == 1 ? "st" : n % 10 == 2 ? "nd" : n % 10 == 3 ? "rd" : "th";
            return n + suffix;
        }

        #endregion
    }
}
