/*
 * Drives the add-venue screen of a shared touch form. LoadData sets up the title and button bars,
 * resets and shows the venue panel, then looks up the device location and backs out if none is
 * found. The Apply menu action checks the name and posts the panel's fields through
 * FoursquareHelper. Cancel and a successful post both disable the input panel, hide the venue
 * panel and navigate backwards. All state lives on the injected form, and the controller only
 * holds a reference to it.
 */
using System.Globalization;
using mirabyte.Mobile.TouchControls.Dialogs;
using mirabyte.Mobile.TouchControls;
using Belbetix.WinMoSquare.Helpers;
using Belbetix.WinMoSquare.WinMobile.Helpers;
using Belbetix.WinMoSquare.WinMobile.Interfaces;
using Belbetix.Location;
using System.Windows.Forms;

namespace Belbetix.WinMoSquare.WinMobile.Controllers
{
    public class AddVenueController : IFormController
    {
        private readonly ITouchForm _form;

        public AddVenueController(ITouchForm form)
        {
            _form = form;
        }

        /// <summary>
        /// Blanks only the address field and leaves the other venue fields as they are; LoadData
        /// resets the whole panel separately.
        /// </summary>
        public void ClearData()
        {
            _form.AddVenuePanel.VenueAddress = string.Empty;
        }

        #region IFormController Members

        public void LoadData(SlideAnimator.SlideDirection slideDirection)
        {
            _form.TitleBar.TitleText = "Add Venue";
            _form.TitleBar.ResourceAssembly = this.GetType().Assembly;
            _form.TitleBar.LeftButtonImage = Utilities.GetThemeResourcePath("Button_Back");
            _form.TitleBar.LeftButtonImageDown = Utilities.GetThemeResourcePath("Button_Back_Down");
            _form.TitleBar.RightButtonImage = Utilities.GetThemeResourcePath("Button_Exit");
            _form.TitleBar.RightButtonImageDown = Utilities.GetThemeResourcePath("Button_Exit_Down");
            // The back images are set, but the title's left button is hidden, so leaving the
            // screen goes through the Cancel action instead.
            _form.TitleBar.LeftButtonShow = false;

            _form.ButtonBar.ResourceAssembly = this.GetType().Assembly;
            _form.ButtonBar.LeftButtonImage = Utilities.GetThemeResourcePath("Button_Apply");
            _form.ButtonBar.LeftButtonImageDown = Utilities.GetThemeResourcePath("Button_Apply_Down");
            _form.ButtonBar.RightButtonImage = Utilities.GetThemeResourcePath("Button_Cancel");
            _form.ButtonBar.RightButtonImageDown = Utilities.GetThemeResourcePath("Button_Cancel_Down");
            _form.ButtonBar.RightButtonShow = true;
            _form.ButtonBar.LeftButtonShow = true;

            //Reset the Add Venue Panel back to its original state
            _form.AddVenuePanel.Reset();

            _form.AddVenuePanel.Visible = true;
            _form.AddVenuePanel.BringToFront();

            _form.ButtonBar.Visible = true;
            
            _form.SetInputEnabled(true);

            // The lambdas read _form.FormController when they are clicked, not now, so they reach
            // whichever controller is current at that moment.
            _form.SetMenu("Apply", "Cancel", () => { _form.FormController.MenuLeftClick(); },
                          () => { _form.FormController.MenuRightClick(); });

            Cursor.Current = Cursors.WaitCursor;

            //Find current location
            _form.UpdateLocation();
            // The wait cursor covers the location lookup and is restored before the null check, so
            // the failure dialog below shows with the normal cursor.
            _form.CurrentLocation = SkyhookHelper.GetLocation();
            Cursor.Current = Cursors.Default;

            // With no location, the screen tears itself down the same way Cancel does and returns
            // early, which skips the panel's location update and the sound.
            if (_form.CurrentLocation == null)
            {
                GlassDialog.ShowDialog("WinMoSquare", "Unable to locate you right now - try again later", "OK");
                _form.InputPanel.Enabled = false;
                _form.AddVenuePanel.Visible = false;
                FormHelper.NavigateBackwards(_form);
                return;
            }

            _form.AddVenuePanel.UpdateLocation();

            AudioHelper.Play(AudioHelper.Sound.Home);
        }

        public void TitleLeftClick()
        {
            FormHelper.NavigateBackwards(_form);
        }

        public void TitleRightClick()
        {
            Exit();
        }

        private static void Exit()
        {
            FormHelper.ApplicationExit();
        }

        public void ItemClick(int selectedIndex)
        {
        }

        public void MenuLeftClick()
        {
            //Don't allow a venue to be added with a blank name
            if (string.IsNullOrEmpty(_form.AddVenuePanel.VenueName))
            {
                return;
            }

            try
            {
                string name = _form.AddVenuePanel.VenueName;
                string address = _form.AddVenuePanel.VenueAddress;
                string crossStreet = _form.AddVenuePanel.VenueCrossStreet;
                string city = _form.AddVenuePanel.VenueCity;
                string state = _form.AddVenuePanel.VenueState;
                string zip = _form.AddVenuePanel.VenueZipCode;
                string phone = _form.AddVenuePanel.VenuePhone;
                // Coordinates are formatted with the invariant culture so the decimal separator is
                // always a period, for example 47.61 rather than 47,61 on a German-locale device.
                string latitude = _form.AddVenuePanel.VenueLatitude.ToString(CultureInfo.InvariantCulture);
                string longitude = _form.AddVenuePanel.VenueLongitude.ToString(CultureInfo.InvariantCulture);

                Cursor.Current = Cursors.WaitCursor;
                // The inner finally restores the cursor even when the post throws. A
                // FoursquareException is then shown by the outer catch while the panel stays
                // visible for another try, and any other exception propagates.
                try
                {
                    FoursquareHelper.PostAddVenue(name, address, crossStreet, city, state, zip, phone, latitude,
                                                  longitude);
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                }

                // Only reached after a post that did not throw.
                _form.InputPanel.Enabled = false;
                _form.AddVenuePanel.Visible = false;
                FormHelper.NavigateBackwards(_form);
            }
            catch (FoursquareException ex)
            {
                GlassDialog.ShowDialog("WinMoSquare", ex.Message, "OK");
            }
        }

        public void MenuRightClick()
        {
            _form.InputPanel.Enabled = false;
            _form.AddVenuePanel.Visible = false;
            FormHelper.NavigateBackwards(_form);
        }

        public void Search(string query)
        {
        }

        #endregion
    }
}
