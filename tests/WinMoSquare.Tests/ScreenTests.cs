using System;
using System.Drawing;
using System.Linq;
using Xunit;

namespace WinMoSquare.Tests
{
    /// <summary>
    /// Screens that the main menu and a check-in open, and the slips seen on the way.
    /// </summary>
    public class ScreenTests
    {
        public ScreenTests()
        {
            TestEnvironment.Init();
            Environment.SetEnvironmentVariable("GPS_POSITION", "40.7359,-73.9911");
        }

        static App SignedIn()
        {
            var app = new App();
            app.SignIn();
            return app;
        }

        [Fact]
        public void Main_menu_opens_the_friends_list()
        {
            using (var app = SignedIn())
            {
                app.Tap("Friends List");
                Assert.Equal("Friends", app.Title);
                Assert.Contains("Jon Smith", app.Rows);
                Assert.Contains("Ana Lopez", app.Rows);
            }
        }

        [Fact]
        public void Check_in_opens_its_detail_and_back_goes_home()
        {
            using (var app = SignedIn())
            {
                app.Tap("Check In");
                app.Tap("Pizza Place");
                app.Tap("Name");
                app.SoftKey("Check In");
                Assert.Equal("Check In Detail", app.Title);
                Assert.StartsWith("OK! We've got you @ Pizza Place.", app.SubText("Message"));
                Assert.Contains("Score Points", app.Rows);
                Assert.Contains("Mayor Checkins", app.Rows);
                app.SoftKey("Back");
                Assert.Equal("Main", app.Title);
            }
        }

        [Fact]
        public void Search_shows_its_panel_in_front()
        {
            using (var app = SignedIn())
            {
                app.Tap("Check In");
                app.Tap("Search...");
                var panel = app.Form.SearchVenuePanel;
                Assert.Same(panel, app.Form.GetChildAtPoint(new Point(panel.Left + panel.Width / 2, panel.Top + panel.Height / 2)));
            }
        }

        [Fact]
        public void Venue_detail_shows_the_phone_when_there_is_one()
        {
            using (var app = SignedIn())
            {
                app.Tap("Check In");
                app.Tap("Corner Coffee");
                Assert.Equal("2125550201", app.SubText("Phone"));
                Assert.DoesNotContain("Zip", app.Rows);
                app.SoftKey("Back");
                app.Tap("Union Square Park");
                Assert.Contains("Zip", app.Rows);
                Assert.DoesNotContain("Phone", app.Rows);
            }
        }
    }
}
