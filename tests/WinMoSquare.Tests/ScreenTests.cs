/*
 * Covers screens reached from the main menu and from a check-in, using the same App harness: the
 * friends list, the check-in detail, the search panel's place on the form, venue details, and how
 * thumbnails are scaled. Each test starts from a fresh signed-in App, with the device position set
 * by the constructor.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using Belbetix.WinMoSquare.Entities;
using Belbetix.WinMoSquare.WinMobile.Helpers;
using mirabyte.Mobile.TouchControls.AlphaImageClass;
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

        /// <summary>
        /// Unlike the helper in ProgramTests, this one does not assert the title after signing in.
        /// </summary>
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

                // Photos that arrive after Back has replaced the list leave the main menu's rows alone.
                var images = Path.Combine(Path.GetDirectoryName(AppSettings.SettingsFilePath), "images");
                // The photos of users 2 and 3 are saved under images, beside the settings file.
                // The wait ends when both exist.
                Func<bool> photos = () => new[] { 2, 3 }.All(id => File.Exists(Path.Combine(images, "small_foursquare.com_img_userpix_" + id + ".png")));
                app.WaitFor(photos);
                app.SoftKey("Back");
                // Deleting the folder makes the next visit download the photos again. Pressing
                // Back right after reopening the list replaces it before they arrive.
                Directory.Delete(images, true);
                var icons = app.Form.TouchListBox.Items.Select(i => i.ItemIcon).ToArray();
                app.Form.FormController.ItemClick(Array.IndexOf(app.Rows, "Friends List"));
                app.SoftKey("Back");
                app.WaitFor(photos);
                App.Pump();
                // Pump runs any late updates. Main-menu rows after the first must keep the icons
                // recorded before the list was reopened.
                Assert.Equal(icons.Skip(1), app.Form.TouchListBox.Items.Skip(1).Select(i => i.ItemIcon));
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
                // The control under the panel's centre must be the panel itself, so it lies in
                // front of the list.
                Assert.Same(panel, app.Form.GetChildAtPoint(new Point(panel.Left + panel.Width / 2, panel.Top + panel.Height / 2)));
                panel.Controls["textBoxQuery"].Focus();
                App.Pump();
                // Focusing the query box turns the input panel on, and focusing the list turns it
                // off. Pump lets each focus change be handled before the check.
                Assert.True(app.Form.InputPanel.Enabled);
                app.Form.TouchListBox.Focus();
                App.Pump();
                Assert.False(app.Form.InputPanel.Enabled);
            }
        }

        [Fact]
        public void Thumbnails_keep_the_images_shape()
        {
            var file = Path.Combine(TestEnvironment.Folder, "portrait.png");
            using (var bitmap = new Bitmap(100, 200))
                bitmap.Save(file, ImageFormat.Png);
            ImageInfo info;
            ImageHelper.MakeThumbnail(file, 64, 64).GetImageInfo(out info);
            // A 100 by 200 image fitted into 64 by 64 scales by the smaller ratio, 64/200 = 0.32,
            // giving 32 by 64.
            Assert.Equal(new uint[] { 32, 64 }, new[] { info.Width, info.Height });
        }

        [Fact]
        public void Venue_detail_shows_the_phone_when_there_is_one()
        {
            using (var app = SignedIn())
            {
                app.Tap("Check In");
                app.Tap("Corner Coffee");
                // Here the phone appears as bare digits. The Zip and Phone rows appear only for
                // venues that have them.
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
