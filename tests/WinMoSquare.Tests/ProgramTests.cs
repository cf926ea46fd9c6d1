/*
 * Drives the whole program through the App harness. Each test builds an App around FormMain, taps
 * rows and soft keys, answers dialogs, and reads back titles, row texts and subtexts, while the
 * program talks to the local server over HTTP. The constructor prepares the shared environment and
 * a device position in GPS_POSITION, which some tests clear to reach the no-position paths.
 * Process-wide state that a test changes, such as the default web proxy or the Factory's
 * IHttpRequest registration, is restored in a finally block.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using Belbetix.Core;
using Belbetix.Core.Contracts;
using Belbetix.WinMobile.Helpers;
using Belbetix.WinMoSquare.Entities;
using Belbetix.WinMoSquare.Helpers;
using Belbetix.WinMoSquare.WinMobile.Controllers;
using Belbetix.WinMoSquare.WinMobile.Helpers;
using Xunit;

namespace WinMoSquare.Tests
{
    /// <summary>
    /// The program's jobs, driven through FormMain and its controllers against the stand-in.
    /// </summary>
    public class ProgramTests
    {
        /// <summary>
        /// Records what the program posts and hands it on to the real request.
        /// </summary>
        class RecordingHttpRequest : IHttpRequest
        {
            /// <summary>
            /// Real requests still go out, so the program sees the server's answers while each post
            /// body is kept in Posts for assertions.
            /// </summary>
            readonly HttpRequest _request = new HttpRequest();
            public readonly List<string> Posts = new List<string>();

            public IHttpResponse Get(string url, params string[] headers)
            {
                return _request.Get(url, headers);
            }

            public IHttpResponse Post(string url, string content, params string[] headers)
            {
                Posts.Add(content);
                return _request.Post(url, content, headers);
            }
        }

        /// <summary>
        /// Runs before every test, so a position cleared by one test is set again for the next.
        /// </summary>
        public ProgramTests()
        {
            TestEnvironment.Init();
            Environment.SetEnvironmentVariable("GPS_POSITION", "40.7359,-73.9911");
        }

        /// <summary>
        /// Signs in with the default credentials and asserts arrival at the main menu. A failed
        /// sign-in therefore stops the test here rather than at a later tap.
        /// </summary>
        static App SignedIn()
        {
            var app = new App();
            app.SignIn();
            Assert.Equal("Main", app.Title);
            return app;
        }

        [Fact]
        public void Start_shows_the_splash_then_sign_in()
        {
            using (var app = new App(skipSplash: false))
            {
                // Before the splash ends only the picture box shows. The wait returns once the
                // title turns to Sign In, when the sign-in panel has replaced the picture box.
                Assert.True(app.Form.PictureBox.Visible);
                Assert.False(app.Form.TouchListBox.Visible);
                app.WaitFor(() => app.Title == "Sign In");
                Assert.True(app.Form.SignInPanel.Visible);
                Assert.False(app.Form.PictureBox.Visible);
            }
        }

        [Fact]
        public void Start_without_a_connection_offers_retry()
        {
            var proxy = WebRequest.DefaultWebProxy;
            // Routing every request through a proxy at port 1 of the loopback address makes the
            // start-up connection check fail.
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:1");
            try
            {
                using (var app = new App(skipSplash: false))
                {
                    app.Answers.Enqueue(DialogResult.Cancel);
                    // The queued Cancel answers the one dialog, and OnDialog puts the working
                    // proxy back, after which the program reaches the server and shows Sign In.
                    // Exactly one dialog, with the connection message, is expected.
                    app.OnDialog = () => WebRequest.DefaultWebProxy = proxy;
                    app.WaitFor(() => app.Title == "Sign In");
                    Assert.Equal("Unable to connect to foursquare.com.", app.Dialogs.Single());
                }
            }
            finally
            {
                // DefaultWebProxy is shared by the whole process, so it is restored even when an
                // assertion above fails.
                WebRequest.DefaultWebProxy = proxy;
            }
        }

        [Fact]
        public void Sign_in_shows_the_servers_message_then_signs_in_automatically_after_a_restart()
        {
            using (var app = new App())
            {
                app.SignIn(password: "wrong");
                Assert.Equal("Invalid Username/Password", app.Dialogs.Single());
                Assert.Equal("Sign In", app.Title);
                ((CheckBox)app.Form.SignInPanel.Controls["checkBoxAutoLogIn"]).Checked = true;
                app.SignIn();
                Assert.Equal("Main", app.Title);
            }
            // A second App that keeps the saved settings signs in by itself because of the ticked
            // auto log-in box. It reaches Main and loads the current user without any SignIn call.
            using (var app = new App(keepSettings: true))
            {
                Assert.Equal("Main", app.Title);
                Assert.Equal("Tester", app.Form.CurrentUser.lastname);
            }
        }

        [Fact]
        public void Main_menu_shows_the_profile_and_hands_contribute_to_the_phone()
        {
            using (var app = SignedIn())
            {
                Assert.Equal(new[] { "Naomi Tester", "Friends", "Friends List", "Check In", "Add Venue", "Settings", "Contribute", "Log Out" }, app.Rows);
                Assert.StartsWith("Last Seen @ ", app.SubText("Naomi Tester"));
                // The profile photo arrives later than the rows, so the test waits until its file
                // exists.
                app.WaitFor(() => File.Exists(app.Form.TouchListBox.Items[0].ItemIcon));
                // Mono here hands a mailto: URI to no handler, so Process.Start reports that.
                Assert.Throws<Win32Exception>(() => app.Tap("Contribute"));
            }
        }

        [Fact]
        public void Exit_saves_the_cache_and_quits()
        {
            using (var app = SignedIn())
            {
                // The title's right button exits, and Pump runs the queued window messages so the
                // cache is written and the form hidden before the checks. The relative cache.db
                // path resolves inside the temporary folder, which Init made the current
                // directory.
                app.Form.FormController.TitleRightClick();
                App.Pump();
                Assert.True(File.Exists("cache.db"));
                Assert.False(app.Form.Visible);
            }
        }

        [Fact]
        public void Friends_check_ins_open_a_friends_detail_badges_and_check_in_there()
        {
            using (var app = SignedIn())
            {
                app.Tap("Friends");
                Assert.Equal("Friends", app.Title);
                Assert.Equal("Jon S. @ Corner Coffee", app.Rows[0]);
                Assert.StartsWith("Last Seen: ", app.SubText("Jon S. @ Corner Coffee"));
                Assert.Contains("Ana L. @ Ferry Building", app.Rows);

                app.Tap("Jon S. @ Corner Coffee");
                Assert.Equal("Friend Detail", app.Title);
                Assert.Equal(new[] { "Jon Smith", "Badges", "Text", "Email", "Call", "Check In", "Map Address" }, app.Rows);
                // The Call row shows the ten digits that GetFriendsByPhone("2125550102") matches,
                // formatted as "(212) 555-0102".
                Assert.Equal("(212) 555-0102", app.SubText("Call"));
                app.WaitFor(() => File.Exists(app.Form.TouchListBox.Items[0].ItemIcon));

                app.Tap("Badges");
                Assert.Equal("Badges", app.Title);
                Assert.Equal(new[] { "Newbie", "Local" }, app.Rows);
                // Each badge icon arrives on its own, so the wait ends only when every row's file
                // exists.
                app.WaitFor(() => app.Form.TouchListBox.Items.All(i => File.Exists(i.ItemIcon)));

                // The title's left button returns to the friend detail. Pump lets that screen
                // appear before Check In is tapped there, which opens the check-in panel for the
                // friend's venue.
                app.Form.FormController.TitleLeftClick();
                App.Pump();
                app.Tap("Check In");
                Assert.Equal("Check In", app.Title);
                Assert.Equal("Corner Coffee", app.Form.Venue.name);
                Assert.True(app.Form.CheckInPanel.Visible);
            }
        }

        [Fact]
        public void Profile_detail_opens_from_the_main_menu()
        {
            using (var app = SignedIn())
            {
                app.Tap("Naomi Tester");
                Assert.Equal("Profile Detail", app.Title);
                Assert.Equal("Naomi Tester", app.Rows[0]);
                Assert.Contains("Email", app.Rows);
            }
        }

        [Fact]
        public void Nearby_venues_search_and_venue_detail_lead_to_a_check_in()
        {
            using (var app = SignedIn())
            {
                app.Tap("Check In");
                Assert.Equal("Nearby", app.Title);
                Assert.Equal("Search...", app.Rows[0]);
                Assert.Contains("Union Square Park", app.Rows);
                Assert.DoesNotContain("Ferry Building", app.Rows);

                // Search lists venues only, so its first row is a venue too.
                ((NearbyController)app.Form.FormController).Search("strand");
                app.Tap("Strand Books");
                Assert.Equal("Venue Details", app.Title);
                app.SoftKey("Back");

                app.Tap("Search...");
                Assert.Equal("Search Venues", app.Title);
                app.Form.SearchVenuePanel.Query = "pizza";
                app.SoftKey("Apply");
                // After Apply the results replace the nearby venues, but the Search... row stays
                // first, with the query in quotes as its subtext.
                Assert.Equal(new[] { "Search...", "Pizza Place" }, app.Rows);
                Assert.Equal("Search \"pizza\"", app.SubText("Search..."));

                app.Tap("Pizza Place");
                Assert.Equal("Venue Details", app.Title);
                Assert.Equal("Pizza Place", app.SubText("Name"));
                Assert.Equal("101 University Pl", app.SubText("Address"));
                app.Tap("Name");
                Assert.Equal("Check In", app.Title);
                Assert.Equal("Pizza Place", app.Form.Venue.name);
            }
        }

        [Fact]
        public void Nearby_without_a_position_says_it_cannot_locate()
        {
            // Cleared before the App is built, so the nearby screen has no position from the
            // start.
            Environment.SetEnvironmentVariable("GPS_POSITION", null);
            using (var app = SignedIn())
            {
                app.Tap("Check In");
                Assert.Equal(new[] { "We cannot locate you right now" }, app.Rows);
            }
        }

        [Fact]
        public void Check_in_counts_the_shout_and_posts_it_at_the_venues_position()
        {
            var recorder = new RecordingHttpRequest();
            // Passing true replaces any instance the Factory has already built, so the program's
            // posts go through the recorder. The finally block registers a fresh HttpRequest so
            // that later tests do not record.
            Factory.Register<IHttpRequest>(() => recorder, true);
            try
            {
                using (var app = SignedIn())
                {
                    app.Tap("Check In");
                    app.Tap("Strand Books");
                    app.Tap("Name");
                    var panel = app.Form.CheckInPanel;
                    app.Type(panel, "textBoxShout", "Hello");
                    // The five letters of "Hello" bring the remaining-characters label to 135.
                    Assert.Equal("135", panel.Controls["labelRemainingCharacters"].Text);
                    app.SoftKey("Check In");
                    Assert.Contains("OK! We've got you @ Strand Books.", app.Dialogs.Single());
                    // The posted position, 40.7332,-73.9907, differs from the device's
                    // 40.7359,-73.9911, which shows the check-in is sent at the venue's
                    // coordinates.
                    Assert.Contains("shout=Hello&private=False&twitter=False&facebook=False&geolat=40.7332&geolong=-73.9907", recorder.Posts.Single());
                }
            }
            finally
            {
                Factory.Register<IHttpRequest>(() => new HttpRequest(), true);
            }
        }

        [Fact]
        public void Add_venue_posts_a_named_venue_and_not_a_blank_one()
        {
            using (var app = SignedIn())
            {
                app.Tap("Add Venue");
                Assert.Equal("Add Venue", app.Title);
                Assert.True(app.Form.AddVenuePanel.Visible);
                // Apply with an empty form stays on Add Venue, so no blank venue is posted.
                app.SoftKey("Apply");
                Assert.Equal("Add Venue", app.Title);

                app.Type(app.Form.AddVenuePanel, "textBoxName", "Blue Door Cafe");
                app.Type(app.Form.AddVenuePanel, "textBoxAddress", "5 Test Pl");
                app.SoftKey("Apply");
                Assert.Equal("Main", app.Title);
                // The new venue is found through the library, and its latitude is the device
                // position from GPS_POSITION.
                var venue = FoursquareHelper.SearchVenues("blue door", 40.7359, -73.9911, "Matching Places").Single();
                Assert.Equal("5 Test Pl", venue.address);
                Assert.Equal("40.7359", venue.geolat);

                app.Tap("Add Venue");
                app.SoftKey("Cancel");
                Assert.Equal("Main", app.Title);
                Assert.False(app.Form.AddVenuePanel.Visible);
            }
        }

        [Fact]
        public void Add_venue_without_a_position_goes_back()
        {
            Environment.SetEnvironmentVariable("GPS_POSITION", null);
            using (var app = SignedIn())
            {
                app.Tap("Add Venue");
                // Without a position, tapping Add Venue shows a single dialog and returns to the
                // main menu instead of opening the panel.
                Assert.Equal("Unable to locate you right now - try again later", app.Dialogs.Single());
                Assert.Equal("Main", app.Title);
            }
        }

        [Fact]
        public void Settings_select_theme_and_sound_and_show_gps_and_about()
        {
            using (var app = SignedIn())
            {
                app.Tap("Settings");
                Assert.Equal(new[] { "Theme: Light VGA", "Sound: Disabled", "GPS Status", "About" }, app.Rows);

                app.Tap("Theme: Light VGA");
                app.Tap("Dark VGA");
                app.SoftKey("Apply");
                Assert.Equal("Theme: Dark VGA", app.Rows[0]);
                // Changing the theme takes a tap on the theme row, one on the option, then Apply.
                // The dark theme is expected to give the list a bold font.
                Assert.True(app.Form.TouchListBox.Font.Bold);

                app.Tap("Sound: Disabled");
                app.Tap("Enabled");
                app.SoftKey("Apply");
                Assert.Equal("Sound: Enabled", app.Rows[1]);
                // Reloading AppSettings from its file shows that both choices were saved, not only
                // displayed.
                AppSettings.Load();
                Assert.Equal("Dark VGA", AppSettings.CurrentTheme);
                Assert.True(AppSettings.SoundEnabled);

                app.Tap("GPS Status");
                Assert.Equal(new[] { "Latitude", "Longitude", "Fix Type" }, app.Rows);
                Assert.Equal("GPS", app.SubText("Fix Type"));
                app.SoftKey("Back");
                Environment.SetEnvironmentVariable("GPS_POSITION", null);
                // Both the variable and SkyhookHelper.Location are cleared before the status
                // screen is expected to report no connection.
                SkyhookHelper.Location = null;
                app.Tap("GPS Status");
                Assert.Equal(new[] { "GPS does not have active connection" }, app.Rows);
                app.SoftKey("Back");

                app.Tap("About");
                // The About screen's version must equal that of the assembly holding FormHelper.
                Assert.Equal(typeof(FormHelper).Assembly.GetName().Version.ToString(), app.SubText("Version"));
            }
        }

        [Fact]
        public void Log_out_goes_back_to_sign_in_without_automatic_sign_in()
        {
            using (var app = new App())
            {
                ((CheckBox)app.Form.SignInPanel.Controls["checkBoxAutoLogIn"]).Checked = true;
                app.SignIn();
                app.Tap("Log Out");
                Assert.Equal("Sign In", app.Title);
                // Log Out clears the auto log-in box, and the next sign-in then saves AutoLogIn as
                // false.
                Assert.False(((CheckBox)app.Form.SignInPanel.Controls["checkBoxAutoLogIn"]).Checked);
                app.SignIn();
                AppSettings.Load();
                Assert.False(AppSettings.AutoLogIn);
            }
        }
    }
}
