/*
 * Shows the device's current location as a read-only list screen. LoadData sets up the title bar,
 * hides the button bar and sets the soft-key menu. It then refreshes the form's location and calls
 * LoadItems, which fills the touch list with latitude, longitude and fix type, or with one notice
 * row when there is no location. Every back control, meaning the title's left button and both soft
 * keys, goes through FormHelper.NavigateBackwards, and the title's right button exits the
 * application. The only state is the form passed to the constructor, which holds the location this
 * screen shows.
 */
using System;
using Belbetix.WinMoSquare.WinMobile.Interfaces;
using Belbetix.WinMobile.Helpers;
using Belbetix.WinMoSquare.WinMobile.Helpers;
using mirabyte.Mobile.TouchControls;
using mirabyte.Mobile.TouchControls.Dialogs;
using Belbetix.WinMoSquare.Entities;
using Belbetix.WinMoSquare.Helpers;
using FormHelper=Belbetix.WinMoSquare.WinMobile.Helpers.FormHelper;

namespace Belbetix.WinMoSquare.WinMobile.Controllers
{
    public class CheckGpsController : IFormController
    {
        /// <summary>
        /// The shared form this controller drives; bars, list, menu and the location shown are all
        /// read and written through it.
        /// </summary>
        private readonly ITouchForm _form;


        public CheckGpsController(ITouchForm form)
        {
            _form = form;
        }


        public void LoadData(SlideAnimator.SlideDirection slideDirection)
        {
            _form.TitleBar.TitleText = "GPS Status";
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
            _form.ButtonBar.LeftButtonShow = true;
            _form.ButtonBar.Visible = false;

            // The left soft key has an empty label and a null action. The right Back key calls
            // whatever controller the form holds at the moment of the click, which is this one
            // while the screen is shown, so it lands in TitleLeftClick.
            _form.SetMenu("", "Back", null, ()=>_form.FormController.TitleLeftClick());


            // get the current location
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            // Whatever UpdateLocation leaves in CurrentLocation is overwritten by the next line,
            // so the list always shows the value SkyhookHelper.GetLocation returns.
            _form.UpdateLocation();
            _form.CurrentLocation = SkyhookHelper.GetLocation();

            // The cursor is restored here and set to wait again inside LoadItems, so the wait
            // cursor covers both the location lookup and the list rebuild.
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;

            LoadItems(slideDirection);

            AudioHelper.Play(AudioHelper.Sound.Home);
        }


        /// <summary>
        /// Rebuilds the list from nothing on each call; clearing first keeps rows from piling up
        /// when the screen is loaded again, for example when NavigateBackwards returns to it.
        /// </summary>
        private void LoadItems(SlideAnimator.SlideDirection slideDirection)
        {
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            _form.TouchListBox.Items.Clear();

            var touchHelper = new TouchHelper();

            // A null or empty location yields a single row asking to try again later; otherwise
            // three rows follow in the order Latitude, Longitude, Fix Type.
            if (LocationHelperX.IsNullOrEmpty(_form.CurrentLocation))
            {
                touchHelper.AddMenuItem(
                    _form.TouchListBox,
                    "GPS does not have active connection",
                    "Try again later",
                    "setup",
                    false,
                    "icon_cat",
                    false,
                    false,
                    "CheckGpsStatus",
                    FormName.FormCheckGpsStatus
                );
            }
            else
            {
                // Each value is turned into text here so that it can be passed as a row's subtext.
                var fixType = _form.CurrentLocation.FixType.ToString();
                var lat = _form.CurrentLocation.Latitude.ToString();
                var lon = _form.CurrentLocation.Longitude.ToString();

                touchHelper.AddMenuItem(
                    _form.TouchListBox,
                    "Latitude",
                    lat,
                    "setup",
                    false,
                    "icon_cat",
                    false,
                    false,
                    "CheckGpsStatus",
                    FormName.FormCheckGpsStatus
                );

                touchHelper.AddMenuItem(
                    _form.TouchListBox,
                    "Longitude",
                    lon,
                    "setup",
                    false,
                    "icon_cat",
                    false,
                    false,
                    "CheckGpsStatus",
                    FormName.FormCheckGpsStatus
                );

                touchHelper.AddMenuItem(
                    _form.TouchListBox,
                    "Fix Type",
                    fixType,
                    "setup",
                    false,
                    "icon_cat",
                    false,
                    false,
                    "CheckGpsStatus",
                    FormName.FormCheckGpsStatus
                );
            }

            // The Basic theme redraws the list without a slide, while every other theme animates
            // it in the direction LoadData received.
            if (FormHelper.CurrentTheme == ThemeName.BasicTheme)
            {
                _form.TouchListBox.UpdateList();
            }
            else
            {
                _form.TouchListBox.UpdateList(slideDirection, false);
            }

            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
        }


        /// <summary>
        /// Pops this screen from the form stack and reloads the previous one; on the first screen
        /// of the stack it does nothing.
        /// </summary>
        public void TitleLeftClick()
        {
            Belbetix.WinMoSquare.WinMobile.Helpers.FormHelper.NavigateBackwards(_form);
        }


        public void TitleRightClick()
        {
            Exit();
        }


        /// <summary>
        /// Saves the cache, plays the exit sound and closes the application through FormHelper.
        /// </summary>
        private static void Exit()
        {
            Belbetix.WinMoSquare.WinMobile.Helpers.FormHelper.ApplicationExit();
        }


        public void ItemClick(int selectedIndex)
        {
        }


        /// <summary>
        /// Both soft-key handlers lead to the same back navigation as the title's left button.
        /// </summary>
        public void MenuLeftClick()
        {
            Belbetix.WinMoSquare.WinMobile.Helpers.FormHelper.NavigateBackwards(_form);
        }


        public void MenuRightClick()
        {
            Belbetix.WinMoSquare.WinMobile.Helpers.FormHelper.NavigateBackwards(_form);
        }
    }
}
