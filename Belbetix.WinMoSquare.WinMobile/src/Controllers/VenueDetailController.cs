/*
 * Shows the details of the form's current venue as rows in the touch list. LoadData sets up the
 * title bar, leaves the button bar hidden, gives the soft menu only a Back entry and calls
 * LoadItems. LoadItems fetches the venue again by the id in _form.Venue and adds one row for each
 * field the venue has. Tapping the name row, the only row given the venue object, passes that
 * venue to ShowCheckIn, which swaps in the check-in controller. The back buttons and both menu
 * clicks return through FormHelper.NavigateBackwards, and the title exit button ends the
 * application.
 */
using System;
using System.Windows.Forms;
using Belbetix.WinMoSquare.WinMobile.Helpers;
using Belbetix.WinMoSquare.Entities;
using Belbetix.WinMoSquare.WinMobile.Interfaces;
using mirabyte.Mobile.TouchControls;
using Belbetix.WinMoSquare.Helpers;

namespace Belbetix.WinMoSquare.WinMobile.Controllers
{
    public class VenueDetailController : IFormController
    {
        private readonly ITouchForm _form;
        public VenueDetailController(ITouchForm form) { _form = form; }
		
        public void LoadData(SlideAnimator.SlideDirection slideDirection)
        {
            _form.TitleBar.TitleText = "Venue Details";
            _form.TitleBar.ResourceAssembly = GetType().Assembly;
            _form.TitleBar.LeftButtonImage = Utilities.GetThemeResourcePath("Button_Back");
            _form.TitleBar.LeftButtonImageDown = Utilities.GetThemeResourcePath("Button_Back_Down");
            _form.TitleBar.RightButtonImage = Utilities.GetThemeResourcePath("Button_Exit");
            _form.TitleBar.RightButtonImageDown = Utilities.GetThemeResourcePath("Button_Exit_Down");
            _form.TitleBar.LeftButtonShow = true;

            _form.ButtonBar.ResourceAssembly = GetType().Assembly;
            _form.ButtonBar.LeftButtonImage = Utilities.GetThemeResourcePath("Button_Apply");
            _form.ButtonBar.LeftButtonImageDown = Utilities.GetThemeResourcePath("Button_Apply_Down");
            _form.ButtonBar.RightButtonImage = Utilities.GetThemeResourcePath("Button_Cancel");
            _form.ButtonBar.RightButtonImageDown = Utilities.GetThemeResourcePath("Button_Cancel_Down");
            _form.ButtonBar.Visible = false;
            _form.SetInputEnabled(false);
            // Only the right soft key is wired. It calls through _form.FormController, so it
            // reaches whichever controller is current when it is pressed.
            _form.SetMenu("", "Back", null, () => _form.FormController.MenuRightClick());
            LoadItems(slideDirection);
            AudioHelper.Play(AudioHelper.Sound.Home);
        }
        private void LoadItems(SlideAnimator.SlideDirection slideDirection)
        {
            // The wait cursor covers the network fetch and the list building. It is reset in the
            // finally block, so it is restored even when GetVenue or AddMenuItem throws.
            Cursor.Current = Cursors.WaitCursor;

            try
            {
				// Requires _form.Venue to be set with an id. The rows show the freshly fetched
				// venue, not the object stored on the form.
				Venue venue = FoursquareHelper.GetVenue(_form.Venue.id);
                // The list is cleared only after the fetch, so a failing fetch leaves the previous
                // rows in place.
                _form.TouchListBox.Items.Clear();
                TouchHelper touchHelper = new TouchHelper();
			 	
				// Each row is added only when its FS check passes, so missing fields leave no
				// blank rows. Only the name row gets the venue as a trailing argument, which
				// ItemClick later reads back from Tag.
				if(FS.VenueHasName(venue))
   				 	touchHelper.AddMenuItem(_form.TouchListBox, "Name", FS.VenueGetName(venue), "map", true, "icon_cat", true, true, "CheckIn", venue);
				if(FS.VenueHasStats(venue))
   				 	touchHelper.AddMenuItem(_form.TouchListBox, "Checkins", FS.VenueGetStatsGetCheckIns(venue).ToString(), "Button_Back", false, "Button_Back", false, false, "Name");
				if(FS.VenueHasStatsHasBeenHere(venue))
   				 	touchHelper.AddMenuItem(_form.TouchListBox, "Been Here Before?", (FS.VenueGetStatsGetBeenHereGetMe(venue)  == true ) ? "Yes" : "No", "Button_Back", false, "Button_Back", false, false, "Name");
				// Reads venue.stats.beenhere.friends directly, relying on the same HasBeenHere
				// check as the row above.
				if(FS.VenueHasStatsHasBeenHere(venue))
   				 	touchHelper.AddMenuItem(_form.TouchListBox, "Have Friends Been Here?", (venue.stats.beenhere.friends == true) ? "Yes" : "No", "Button_Back", false, "Button_Back", false, false, "Name");
				if(FS.VenueHasAddress(venue))
   				 	touchHelper.AddMenuItem(_form.TouchListBox, "Address", FS.VenueGetAddress(venue), "Button_Back", false, "Button_Back", false, false, "Name");
				if(FS.VenueHasCrossStreet(venue))
   				 	touchHelper.AddMenuItem(_form.TouchListBox, "Cross street", FS.VenueGetCrossStreet(venue), "Button_Back", false, "Button_Back", false, false, "Name");
				if(FS.VenueHasCity(venue))
   				 	touchHelper.AddMenuItem(_form.TouchListBox, "City", FS.VenueGetCity(venue), "Button_Back", false, "Button_Back", false, false, "Name");
				if(FS.VenueHasState(venue))
   				 	touchHelper.AddMenuItem(_form.TouchListBox, "State", FS.VenueGetState(venue), "Button_Back", false, "Button_Back", false, false, "Name");
				if(FS.VenueHasZip(venue))
   				 	touchHelper.AddMenuItem(_form.TouchListBox, "Zip", FS.VenueGetZip(venue), "Button_Back", false, "Button_Back", false, false, "Name");
				if(FS.VenueHasPhone(venue))
   				 	touchHelper.AddMenuItem(_form.TouchListBox, "Phone", FS.VenueGetPhone(venue), "Button_Back", false, "Button_Back", false, false, "Name");
				
                _form.ButtonBar.RightButtonShow = true;
                _form.ButtonBar.LeftButtonShow = true;

                // The dark theme refreshes the list in place, while other themes animate it in
                // from slideDirection.
                if (FormHelper.CurrentTheme == ThemeName.DarkTheme)
                {
                    _form.TouchListBox.UpdateList();
                }
                else
                {
                    _form.TouchListBox.UpdateList(slideDirection, false);
                }
            }
            catch (Exception)
            {
                // Rethrows the exception unchanged once the finally block has reset the cursor;
                // nothing is handled here.
                throw;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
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
            // selectedIndex must be a valid index into the list. Rows whose Tag is null are
            // ignored.
            TouchListBox.TouchListItem touchListItem = _form.TouchListBox.Items[selectedIndex];
			Venue venue = (Venue)touchListItem.Tag;
			if(venue == null)
				return;
            ShowCheckIn(venue);
        }
        public void ShowCheckIn(Venue venue)
        {
            // The venue is stored on the form before the controller swap, so the check-in
            // controller can read it when LoadData runs.
            _form.Venue = venue;
            _form.FormController = FormHelper.CreateFormController(_form, FormName.FormCheckIn);
            _form.SetInputEnabled(false);
            _form.LoadData(TouchHelper.SlideRight);
        }
        public void MenuLeftClick()
        {
			FormHelper.NavigateBackwards(_form);
        }
        public void MenuRightClick()
        {
			FormHelper.NavigateBackwards(_form);
        }
        private void ShowMainForm()
        {
            _form.FormController = FormHelper.CreateFormController(_form, FormName.FormMain);
            _form.LoadData(TouchHelper.SlideRight);
        }
        public void Search(string query)
        {
        }
    }
}
