/*
 * Calls the library's FoursquareHelper and Api methods against the local server that
 * TestEnvironment starts, with no forms involved. Because Init starts that server only once per
 * process, whatever one test adds, approves or checks in remains for the tests after it.
 * Assertions therefore compare against values read at run time, or check only that an item is
 * present.
 */
using System;
using System.Linq;
using Belbetix.Core;
using Belbetix.WinMobile.Helpers;
using Belbetix.WinMoSquare;
using Belbetix.WinMoSquare.Entities;
using Belbetix.WinMoSquare.Helpers;
using Xunit;

namespace WinMoSquare.Tests
{
    /// <summary>
    /// The library's calls through FoursquareHelper and Api against the Foursquare stand-in.
    /// </summary>
    public class LibraryTests
    {
        /// <summary>
        /// The same position the UI tests put in GPS_POSITION, passed to every nearby lookup here.
        /// </summary>
        const double Lat = 40.7359, Long = -73.9911;

        /// <summary>
        /// xUnit builds a new instance for each test, so this resets the credentials in AppSettings
        /// before every test and undoes any user switch made by an earlier one.
        /// </summary>
        public LibraryTests()
        {
            TestEnvironment.SignIn("naomi@example.com", "secret");
        }

        [Fact]
        public void Api_login_checks_credentials_and_saves_them()
        {
            // A failed login leaves Test false as well. After a good login, the saved credentials
            // must be the Base64 of the ASCII text "username:password".
            Assert.False(Api.Login("naomi@example.com", "wrong"));
            Assert.False(Api.Test());
            Assert.True(Api.Login("naomi@example.com", "secret"));
            Assert.True(Api.Test());
            Assert.Equal(Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes("naomi@example.com:secret")),
                Configuration.LoadConfiguration<AppSettings>().Credentials);
        }

        [Fact]
        public void Find_friends_by_name_phone_and_twitter()
        {
            // Single asserts that each lookup finds exactly one user. An unknown name yields an
            // empty list, not null.
            Assert.Equal("5", FoursquareHelper.GetFriendsByName("carla").Single().id);
            Assert.Equal("2", FoursquareHelper.GetFriendsByPhone("2125550102").Single().id);
            Assert.Equal("3", FoursquareHelper.GetFriendsByTwitter("analopez").Single().id);
            Assert.Empty(FoursquareHelper.GetFriendsByName("nobody"));
        }

        [Fact]
        public void Friend_requests_are_approved_sent_and_denied()
        {
            Assert.Contains(FoursquareHelper.GetFriendRequests(), u => u.id == "4");
            // Approving user 4 turns its status into "friend", moves it into the friends list and
            // takes it out of the pending requests.
            Assert.Equal("friend", FoursquareHelper.PostFriendApprove(4).friendstatus);
            Assert.Contains(FoursquareHelper.GetFriends(), u => u.id == "4");
            Assert.DoesNotContain(FoursquareHelper.GetFriendRequests(), u => u.id == "4");

            Assert.Equal("pendingthem", FoursquareHelper.PostFriendRequest(5).friendstatus);
            // Switching to the other user's credentials shows the request sent above, from user 1.
            // Denying it leaves that user with no requests and no friends.
            TestEnvironment.SignIn("carla@example.com", "carlapass");
            Assert.Equal("1", FoursquareHelper.GetFriendRequests().Single().id);
            Assert.Null(FoursquareHelper.PostFriendDeny(1).friendstatus);
            Assert.Empty(FoursquareHelper.GetFriendRequests());
            Assert.Empty(FoursquareHelper.GetFriends());
        }

        [Fact]
        public void Tips_nearby_include_an_added_tip_but_not_a_todo()
        {
            // With 1 as the third argument exactly one tip comes back. The ampersand in the added
            // text must survive the post and come back unchanged.
            Assert.Equal("Try the cortado", FoursquareHelper.GetNearbyTips(Lat, Long, 1).tips.Single().text);
            Assert.Equal("Quiet upstairs & fast wifi", FoursquareHelper.PostAddTip(104, "Quiet upstairs & fast wifi", TipType.Tip, Lat, Long).text);
            FoursquareHelper.PostAddTip(104, "Buy a map", TipType.Todo, Lat, Long);
            var texts = FoursquareHelper.GetNearbyTips(Lat, Long, 50).tips.Select(t => t.text).ToList();
            Assert.Contains("Quiet upstairs & fast wifi", texts);
            // A tip added as a to-do is not listed among nearby tips, even with 50 as the third
            // argument.
            Assert.DoesNotContain("Buy a map", texts);
        }

        [Fact]
        public void Pings_are_set_for_self_and_for_a_friend()
        {
            Assert.True(FoursquareHelper.PostSetPings(PingStatus.Off));
            Assert.True(FoursquareHelper.PostSetPings(2, PingStatus.GoodNight));
        }

        [Fact]
        public void Check_in_posts_and_shows_in_user_history_and_venue_stats()
        {
            // Reads the count first, so the later +1 holds whatever check-ins earlier tests left
            // at this venue on the shared server.
            var before = FoursquareHelper.GetVenue(106).stats.checkins;
            var checkIn = FoursquareHelper.PostCheckIn(106, string.Empty, "Hello & welcome", false, true, false, 40.742, -73.9876);
            Assert.Contains("Madison Square Park", checkIn.message);
            Assert.Contains("Mayor", checkIn.mayor.message);
            Assert.Equal("1", checkIn.mayor.user.id);
            Assert.Contains(checkIn.scoring, s => s.points == "5");
            Assert.Equal("Hello & welcome", FoursquareHelper.GetHistory(5, 0).First().shout);
            Assert.Equal("Madison Square Park", FoursquareHelper.GetUser(false, false).checkin.venue.name);
            var venue = FoursquareHelper.GetVenue(106);
            Assert.Equal(before + 1, venue.stats.checkins);
            Assert.True(venue.stats.beenhere.me);
        }

        [Fact]
        public void Users_friends_and_their_check_ins_are_read()
        {
            var friend = FoursquareHelper.GetUser("2", true, true);
            Assert.Equal("Jon", friend.firstname);
            Assert.Contains(friend.badges, b => b.name == "Local");
            Assert.Contains(FoursquareHelper.GetFriends(), u => u.firstname == "Ana");

            var near = FoursquareHelper.GetCheckIns(Lat, Long);
            Assert.Equal("Jon S. @ Corner Coffee", near.First().display);
            Assert.Equal("Ferry Building", near.Last().venue.name);
            // The parameterless overload returns as many check-ins as the one given a position.
            // After LoadCache, the cache reports that count too.
            Assert.Equal(near.Count, FoursquareHelper.GetCheckIns().Count);
            CacheHelper.LoadCache();
            Assert.Equal(near.Count, CacheHelper.GetCheckIns().Count);
        }

        [Fact]
        public void Venues_nearby_searched_and_added()
        {
            var nearby = FoursquareHelper.GetVenues(Lat, Long);
            Assert.Contains(nearby, v => v.name == "Union Square Park");
            // Distances are strings, so they are compared as ints. Ordered as text, "120" would
            // come before "95".
            Assert.Equal(nearby.OrderBy(v => int.Parse(v.distance)), nearby);
            Assert.DoesNotContain(nearby, v => v.city == "San Francisco");
            Assert.Equal("Pizza Place", FoursquareHelper.SearchVenues("pizza", Lat, Long, "Matching Places").Single().name);

            var added = FoursquareHelper.PostAddVenue(new Venue { name = "Square & Compass", address = "1 Test St", city = "New York", geolat = "40.7361", geolong = "-73.9912" });
            // The search is given the name in lower case and still finds the venue, ampersand
            // included.
            Assert.Equal("Square & Compass", FoursquareHelper.SearchVenues("square & compass", Lat, Long, "Matching Places").Single().name);
            Assert.Equal("1 Test St", FoursquareHelper.GetVenue(added.id).address);
        }

        [Fact]
        public void Errors_come_back_as_exceptions_or_empty_results()
        {
            Assert.Equal("No venue with vid 999", Assert.Throws<FoursquareException>(() => FoursquareHelper.GetVenue(999)).Message);
            // A search with no match returns null rather than an empty list.
            Assert.Null(FoursquareHelper.SearchVenues("zzz", Lat, Long, "Matching Places"));
            // With a wrong password, both a read and a post throw, each carrying the server's
            // message.
            TestEnvironment.SignIn("naomi@example.com", "wrong");
            Assert.Equal("Invalid Username/Password", Assert.Throws<FoursquareException>(() => FoursquareHelper.GetUser(false, false)).Message);
            Assert.Equal("Invalid Username/Password", Assert.Throws<FoursquareException>(() => FoursquareHelper.PostAddTip(104, "Hi", TipType.Tip, Lat, Long)).Message);
        }
    }
}
