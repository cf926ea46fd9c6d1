/*
 * Drives the Nearby screen of a shared touch form. LoadData sets up the title and button bars,
 * refreshes the device location and fills the list through LoadItems. LoadItems shows a
 * can't-locate row, a lone search row, or a search row followed by at most 50 venues. Each row
 * carries a tag that ItemClick reads to decide whether to ignore the tap, open the venue search
 * screen or open venue detail. Screens change by assigning a new controller to the form's
 * FormController and calling the form's LoadData, so the form stays while controllers swap. Search
 * replaces the list with matching venues, or returns to the main screen when the search gives
 * null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.WindowsCE.Forms;
using Belbetix.Core.Extensions;
using Belbetix.Location;
using Belbetix.WinMoSquare.Entities;
using Belbetix.WinMoSquare.Helpers;
using Belbetix.WinMoSquare.WinMobile.Helpers;
using Belbetix.WinMoSquare.WinMobile.Interfaces;
using mirabyte.Mobile.TouchControls;
using System.Windows.Forms;
using mirabyte.Mobile.TouchControls.Dialogs;

namespace Belbetix.WinMoSquare.WinMobile.Controllers
{
    public class NearbyController : IFormController
    {
        /// <summary>
        /// The one form this controller drives; every screen change goes through it, including
        /// replacing its FormController.
        /// </summary>
        private readonly ITouchForm _form;

        public NearbyController(ITouchForm form)
        {
            _form = form;
        }

        public void LoadData(SlideAnimator.SlideDirection slideDirection)
        {
            _form.TitleBar.TitleText = "Nearby";
            _form.TitleBar.ResourceAssembly = GetType().Assembly;
            _form.TitleBar.LeftButtonImage = Utilities.GetThemeResourcePath("Button_Back");
            _form.TitleBar.LeftButtonImageDown = Utilities.GetThemeResourcePath("Button_Back_Down");
            _form.TitleBar.RightButtonImage = Utilities.GetThemeResourcePath("Button_Exit");
            _form.TitleBar.RightButtonImageDown = Utilities.GetThemeResourcePath("Button_Exit_Down");
            _form.TitleBar.LeftButtonShow = true;

            _form.ButtonBar.ResourceAssembly = GetType().Assembly;
            _form.ButtonBar.LeftButtonImage = Utilities.GetThemeResourcePath("Button_Back2");
            _form.ButtonBar.LeftButtonImageDown = Utilities.GetThemeResourcePath("Button_Back2_Down");
            _form.ButtonBar.RightButtonImage = Utilities.GetThemeResourcePath("Button_Cancel");
            _form.ButtonBar.RightButtonImageDown = Utilities.GetThemeResourcePath("Button_Cancel_Down");
            _form.ButtonBar.RightButtonShow = false;
            _form.ButtonBar.LeftButtonShow = false;
            _form.ButtonBar.Visible = false;

            // Only the right soft key is wired. It calls through the form's current controller,
            // not this instance, so it reaches whichever controller is active when pressed.
            _form.SetMenu(string.Empty, "Back", null, () => { _form.FormController.TitleLeftClick(); });

            Cursor.Current = Cursors.WaitCursor;
            // The wait cursor covers the location update and lookup, and CurrentLocation must be
            // set before LoadItems, which decides what to show from it.
            _form.UpdateLocation();
            _form.CurrentLocation = SkyhookHelper.GetLocation();
            Cursor.Current = Cursors.Default;

            LoadItems(slideDirection);

            AudioHelper.Play(AudioHelper.Sound.Home);

            _form.SetInputEnabled(false);
        }

        void LoadItems(SlideAnimator.SlideDirection slideDirection)
        {
            Cursor.Current = Cursors.WaitCursor;

            IList<Venue> venues;
            string searchTitle = string.Empty;

            try 
            {
                // Without a location no venue request is made; venues stays null, which the code
                // below treats as the can't-locate case.
                if (_form.CurrentLocation.IsNullOrEmpty())
                    venues = null;
                else if (string.IsNullOrEmpty(_form.SearchVenuePanel.Query))
                    venues = FoursquareHelper.GetVenues(_form.CurrentLocation.Latitude, _form.CurrentLocation.Longitude);
                else
                {
                    // A pending query on the search panel takes priority over the plain nearby
                    // lookup.
                    venues = FoursquareHelper.SearchVenues(_form.SearchVenuePanel.Query, _form.CurrentLocation.Latitude, _form.CurrentLocation.Longitude, "Matching Places");
                    // For a query of pizza this gives Search "pizza", which becomes the subtitle
                    // of the search row.
                    searchTitle = $"Search \"{_form.SearchVenuePanel.Query}\"";
                    // Clearing the query means the next load falls back to the plain nearby
                    // lookup.
                    _form.SearchVenuePanel.Query = string.Empty;
                }
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                // Restores the cursor whether or not the venue request throws; exceptions still
                // reach the caller.
                Cursor.Current = Cursors.Default;
            }


            if (venues == null && _form.CurrentLocation.IsNullOrEmpty())
            {
                _form.TouchListBox.Items.Clear();
                var touchHelper = new TouchHelper();
                // Tag -1 marks this information row so ItemClick ignores taps on it.
                touchHelper.AddMenuItem(_form.TouchListBox, "We cannot locate you right now", "Please try again later!", "nearby_venues", true, "icon_cat", true, false, "Name", -1);
                _form.SetInputEnabled(false);

                // The basic theme refreshes the list without animation; other themes slide it in
                // from the requested direction.
                if (FormHelper.CurrentTheme == ThemeName.BasicTheme)
                    _form.TouchListBox.UpdateList();
                else
                    _form.TouchListBox.UpdateList(slideDirection, false);
            }
            else if (venues == null)
            {
                _form.TouchListBox.Items.Clear();
                var touchHelper = new TouchHelper();
                // A search title is kept if one was built. Otherwise the generic prompt is used,
                // replaced by city and region when both are present, e.g. "Seattle WA".
                var subtitle = searchTitle;
                if (string.IsNullOrEmpty(subtitle))
                {
                    subtitle = "Search nearby venues";
                    if (!_form.CurrentLocation.IsNullOrEmpty() && !string.IsNullOrEmpty(_form.CurrentLocation.City) && !string.IsNullOrEmpty(_form.CurrentLocation.Region))
                        subtitle = "{0} {1}".FormatWith(_form.CurrentLocation.City, _form.CurrentLocation.Region);
                }
                // Tag 0 marks the row as the search entry rather than a venue; ItemClick treats
                // index 0 as search for any int tag other than -1.
                touchHelper.AddMenuItem(_form.TouchListBox, "Search...", subtitle, "nearby_venues", true, "icon_cat", true, false, "Name", 0);
                _form.SetInputEnabled(false);

                if (FormHelper.CurrentTheme == ThemeName.BasicTheme)
                    _form.TouchListBox.UpdateList();
                else
                    _form.TouchListBox.UpdateList(slideDirection, false);
            }
            else
            {
                _form.TouchListBox.Items.Clear();
                var touchHelper = new TouchHelper();
                // Even with results, the search row stays first with tag 0, so ItemClick still
                // opens the search screen from index 0.
                touchHelper.AddMenuItem(_form.TouchListBox, "Search...", searchTitle, "nearby_venues", true, "icon_cat", true, false, "Name", 0);
                // At most 50 venues are listed; further results are dropped.
                for (var i = 0; i < Math.Min(venues.Count, 50); i++)
                {
                    var name = FS.VenueGetName(venues[i]);
                    var city = FS.VenueGetCity(venues[i]);
                    // Each venue row keeps the Venue object itself as its tag, which ItemClick
                    // casts back to open the detail screen.
                    touchHelper.AddMenuItem(_form.TouchListBox, name, city, "Button_Back", false, "icon_cat", true, false, "Name", venues[i]);
                }
                _form.SetInputEnabled(false);

                if (FormHelper.CurrentTheme == ThemeName.BasicTheme)
                    _form.TouchListBox.UpdateList();
                else
                    _form.TouchListBox.UpdateList(slideDirection, false);
            }

            Cursor.Current = Cursors.Default;
        }

        public void TitleLeftClick()
        {
            // Input is disabled before navigating back, as in the menu handlers.
            _form.SetInputEnabled(false);
            FormHelper.NavigateBackwards(_form);
        }

        public void TitleRightClick()
        {
            Exit();
        }

        static void Exit()
        {
            FormHelper.ApplicationExit();
        }

        /// <summary>
        /// Index 0 is the search or information row, with an int tag, unless Search filled the
        /// list; every other row holds a Venue in its tag.
        /// </summary>
        public void ItemClick(int selectedIndex)
        {
            var item = _form.TouchListBox.Items[selectedIndex];
            // Venue tags give null here, so only int-tagged rows at index 0 can take the first two
            // branches.
            var tag = item.Tag as int?;

            // User clicked title item at top of the list, ignore it
            if (selectedIndex == 0 && tag.HasValue == true && tag.Value == -1)
                return;

            // User clicked "Search" title, so search instead
            if (selectedIndex == 0 && tag.HasValue)
            {
                // Swapping the controller before calling LoadData makes the form show the search
                // screen with a leftward slide.
                _form.FormController = FormHelper.CreateFormController(_form, FormName.FormSearchVenue);
                _form.SetInputEnabled(false);
                _form.LoadData(TouchHelper.SlideLeft);
            }
            else
            {
                // Any row other than an int-tagged index 0 is taken to hold a Venue; the direct
                // cast throws if the tag is anything else.
                var venue = (Venue)item.Tag;
                ShowVenueDetail(venue);
            }
        }

        public void ShowVenueDetail(Venue venue)
        {
            // The venue is left on the form before the controller switch, where the detail
            // controller can pick it up.
            _form.Venue = venue;

            _form.FormController = FormHelper.CreateFormController(_form, FormName.FormVenueDetail);
            _form.SetInputEnabled(false);
            _form.LoadData(TouchHelper.SlideLeft);
        }

        public void ShowCheckIn(Venue venue)
        {
            // Same hand-off as ShowVenueDetail, but to the check-in screen with a rightward slide.
            _form.Venue = venue;

            _form.FormController = FormHelper.CreateFormController(_form, FormName.FormCheckIn);
            _form.SetInputEnabled(false);
            _form.LoadData(TouchHelper.SlideRight);
        }

        public void MenuLeftClick()
        {
            _form.SetInputEnabled(false);
            FormHelper.NavigateBackwards(_form);
        }

        public void MenuRightClick()
        {
            // Both soft-key handlers navigate back. LoadData wires only the right one.
            _form.SetInputEnabled(false);
            FormHelper.NavigateBackwards(_form);
        }

        public void Search(string query)
        {
            // Unlike LoadItems, this lists results with no leading search row, so index 0 holds a
            // Venue and ItemClick opens its detail.
            Cursor.Current = Cursors.WaitCursor;

            IList<Venue> venues;
            try 
            {
                venues = FoursquareHelper.SearchVenues(query, _form.CurrentLocation.Latitude, _form.CurrentLocation.Longitude, "Matching Places");
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }


            // A null result clears the list, tells the user nothing matched and hands the form
            // back to the main screen controller.
            if (venues == null)
            {
                Cursor.Current = Cursors.Default;
                _form.TouchListBox.Items.Clear();
                _form.TouchListBox.UpdateList();
                GlassDialog.ShowDialog("WinMoSquare", "There are no venues that match your search.", "OK");

                _form.FormController = FormHelper.CreateFormController(_form, FormName.FormMain);
                _form.SetInputEnabled(false);
                _form.LoadData(TouchHelper.SlideRight);
            }
            else
            {
                _form.TouchListBox.Items.Clear();
                var touchHelper = new TouchHelper();
                for (var i = 0; i < Math.Min(venues.Count, 50); i++)
                {
                    var venue = venues[i];
                    var name = FS.VenueGetName(venue);
                    var city = FS.VenueGetCity(venue);
                    touchHelper.AddMenuItem(_form.TouchListBox, name, city, "Button_Back", false, "icon_cat", true, false, "Name", venue);
                }
                // Results appear without the theme-dependent slide used by LoadItems.
                _form.TouchListBox.UpdateList();
            }

            Cursor.Current = Cursors.Default;
        }
    }
}
