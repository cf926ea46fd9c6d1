/*
 * Drives the home menu of the shared touch form. It builds a list with an optional profile row for
 * the signed-in user, followed by fixed navigation rows. On selection, it replaces the form's
 * controller with the one for the chosen screen and reloads the form. Each row's Tag holds the
 * FormName of its target, and a row without a tag opens an e-mail message instead. The profile
 * photo may arrive later through WebImage's ImageReady event, which is marshalled onto the list
 * box's thread before the row icon changes. The exit actions close the whole application.
 */
using System;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using mirabyte.Mobile.TouchControls;
using mirabyte.Mobile.TouchControls.Dialogs;
using static mirabyte.Mobile.TouchControls.TouchListBox;
using Belbetix.Core.Extensions;
using Belbetix.WinMoSquare.Entities;
using Belbetix.WinMoSquare.Helpers;
using Belbetix.WinMoSquare.WinMobile.Helpers;
using Belbetix.WinMoSquare.WinMobile.Interfaces;
using Belbetix.WinMoSquare.WinMobile.Properties;

namespace Belbetix.WinMoSquare.WinMobile.Controllers
{
    public class MainController : IFormController
    {
        /// <summary>
        /// Signature used to pass ImageReadyMethod to Control.Invoke in WebImageImageReady.
        /// </summary>
        public delegate void ImageReadyDelegate(string fileName, object tag);

        private readonly ITouchForm _form;

        public MainController(ITouchForm form)
        {
            _form = form;
        }

        public void LoadData(SlideAnimator.SlideDirection slideDirection)
        {
            _form.TitleBar.TitleText = "Main";
            _form.TitleBar.ResourceAssembly = this.GetType().Assembly;
            _form.TitleBar.LeftButtonImage = Utilities.GetThemeResourcePath("Button_Back");
            _form.TitleBar.LeftButtonImageDown = Utilities.GetThemeResourcePath("Button_Back_Down");
            _form.TitleBar.RightButtonImage = Utilities.GetThemeResourcePath("Button_Exit");
            _form.TitleBar.RightButtonImageDown = Utilities.GetThemeResourcePath("Button_Exit_Down");
            // The title bar back button is hidden on this screen, and TitleLeftClick does nothing.
            _form.TitleBar.LeftButtonShow = false;

            _form.ButtonBar.ResourceAssembly = this.GetType().Assembly;
            _form.ButtonBar.LeftButtonImage = Utilities.GetThemeResourcePath("Button_Apply");
            _form.ButtonBar.LeftButtonImageDown = Utilities.GetThemeResourcePath("Button_Apply_Down");
            _form.ButtonBar.RightButtonShow = false;
            _form.ButtonBar.RightButtonImage = Utilities.GetThemeResourcePath("Button_Cancel");
            _form.ButtonBar.RightButtonImageDown = Utilities.GetThemeResourcePath("Button_Cancel_Down");
            _form.ButtonBar.LeftButtonShow = false;

            _form.ButtonBar.Visible = false;
            _form.SetInputEnabled(false);

            LoadItems(slideDirection);

            AudioHelper.Play(AudioHelper.Sound.Home);
        }

        private void LoadItems(SlideAnimator.SlideDirection slideDirection)
        {
            //We're probably already waiting, but safer to put this here too.
            Cursor.Current = Cursors.WaitCursor;

            _form.TouchListBox.Items.Clear();
            var helper = new TouchHelper();

            // The profile row is added only when a user is set, and then it is always the first
            // row, which the icon assignment by index 0 below relies on.
            if (_form.CurrentUser != null)
            {
                string photo = null;
                var name = "{0} {1}".FormatWith(FS.UserGetFirstName(_form.CurrentUser), FS.UserGetLastName(_form.CurrentUser));
                var lastSeen = string.Empty;

                if (FS.UserHasCheckInHasVenue(_form.CurrentUser))
                {
                    // lastSeen stays empty when the user's check-in has no venue, so the row's
                    // second line is blank.
                    lastSeen = "Last Seen @ {0}".FormatWith(FS.UserGetCheckInGetVenueGetName(_form.CurrentUser));
                }

                // A non-null result from GetImage is used as the icon at once; otherwise the row
                // keeps the blank_boy icon until the ImageReady handler supplies a file, and a
                // failure leaves it unchanged.
                if (FS.UserHasPhoto(_form.CurrentUser))
                {
                    var webImage = new WebImage();
                    webImage.ImageReady += WebImageImageReady;
                    webImage.ImageFailed += webImage_ImageFailed;
                    photo = webImage.GetImage(FS.UserGetPhoto(_form.CurrentUser), true);
                }

                // Tagged FormFriendDetail, which is both what ShowForm switches on and what
                // ImageReadyMethod looks for when placing the photo.
                helper.AddMenuItem(_form.TouchListBox, name, lastSeen, "blank_boy", true, "icon_cat", true, true, "ShowProfile", FormName.FormFriendDetail);

                if (photo != null)
                {
                    _form.TouchListBox.Items[0].ItemIcon = photo;
                }
            }

            helper.AddMenuItem(_form.TouchListBox, "Friends", "See where your friends are", "check_ins", true, "icon_cat", true, true, "ShowFriends", FormName.FormFriendCheckIn);
            helper.AddMenuItem(_form.TouchListBox, "Friends List", "All your friends", "check_ins", true, "icon_cat", true, true, "FriendsList", FormName.FormFriends);
            helper.AddMenuItem(_form.TouchListBox, "Check In", "Tell others where you are", "check_in", true, "icon_cat", true, true, "CheckIn", FormName.FormNearby);
            helper.AddMenuItem(_form.TouchListBox, "Add Venue", "So others can check-in here", "add_venue", true, "icon_cat", true, true, "AddVenue", FormName.FormAddVenue);
            helper.AddMenuItem(_form.TouchListBox, "Settings", "Options & Settings", "setup", true, "icon_cat", true, true, "Settings", FormName.FormSettings);
            // Contribute is the only row with a null Tag, and ShowForm treats that as a request to
            // open a mail message rather than a screen.
            helper.AddMenuItem(_form.TouchListBox, "Contribute", "Please give us your feedback", "history", true, "icon_cat", false, true, "Contribute", null);
            // Selecting Log Out reaches the FormSignIn case in ShowForm, which also turns
            // automatic log-in off.
            helper.AddMenuItem(_form.TouchListBox, "Log Out", "Log out of WinMoSquare", "logout", true, "icon_cat", false, true, "LogOut", FormName.FormSignIn);

            // The Basic theme redraws without a slide. Other themes animate in the given
            // direction.
            if (FormHelper.CurrentTheme == ThemeName.BasicTheme)
            {
                _form.TouchListBox.UpdateList();
            }
            else
            {
                _form.TouchListBox.UpdateList(slideDirection, false);
            }

            // The lambda resolves _form.FormController at click time; while this controller is
            // current, it reaches MenuRightClick and exits the application.
            _form.SetMenu("Exit", "", () => _form.FormController.MenuRightClick(), null);

            Cursor.Current = Cursors.Default;
        }

        private void webImage_ImageFailed(Exception ex, object tag)
        {
            // Do Nothing
        }

        public void ImageReadyMethod(string fileName, object tag)
        {
            // Every row tagged FormFriendDetail gets the downloaded file as its icon, and in this
            // list only the profile row carries that tag.
            foreach (TouchListItem item in _form.TouchListBox.Items)
            {
                if (item.Tag == null)
                {
                    continue;
                }

                var formName = (FormName)item.Tag;

                if (formName == FormName.FormFriendDetail)
                {
                    item.ItemIcon = fileName;
                }
            }

            // Redraws the list so the new icon appears.
            _form.TouchListBox.UpdateList(true);
        }

        private void WebImageImageReady(string fileName, object tag)
        {
            var del = new ImageReadyDelegate(ImageReadyMethod);
            // Control.Invoke runs ImageReadyMethod on the thread that owns the list box and waits
            // for it, so the list items are changed on that thread whichever thread raised
            // ImageReady.
            _form.TouchListBox.Invoke(del, new object[] { fileName, tag });
        }

        public void TitleLeftClick()
        {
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
            ShowForm(selectedIndex);
        }

        public void MenuLeftClick()
        {
            // Uses the list's current selection; a negative index is reported by ShowForm with a
            // dialog instead of navigating.
            ShowForm(_form.TouchListBox.SelectedIndex);
        }

        private void ShowForm(int selectedIndex)
        {
            if (selectedIndex < 0)
            {
                GlassDialog.ShowDialog("WinMoSquare", "Nothing Selected", "OK");
                return;
            }

            var item = _form.TouchListBox.Items[selectedIndex];

            // A row with no Tag is the Contribute row: it hands a mailto: address to the system's
            // handler and leaves the form as it is.
            if (item.Tag == null)
            {
                var processInfo = "mailto:{0}".FormatWith("admin@feedback.example");
                System.Diagnostics.Process.Start(processInfo, null);
                return;
            }

            var formName = (FormName)item.Tag;

            // Each case installs the new controller on the same form before calling LoadData, so
            // LoadData runs the new controller's setup with a slide to the left; a FormName
            // without a case leaves the screen unchanged.
            switch (formName)
            {
                case FormName.FormFriendDetail:
                    // This marks that the detail screen was opened from here and stores the
                    // signed-in user's id as the user to show. It needs CurrentUser to be set,
                    // which holds because the profile row is only added when it is.
                    _form.ReturnToMain = true;
                    AppSettings.CurrentUser = _form.CurrentUser.id;

                    _form.FormController = FormHelper.CreateFormController(_form, FormName.FormFriendDetail);
                    _form.LoadData(TouchHelper.SlideLeft);
                    break;

                case FormName.FormCities:
                    _form.FormController = FormHelper.CreateFormController(_form, FormName.FormCities);
                    _form.LoadData(TouchHelper.SlideLeft);
                    break;

                case FormName.FormFriends:
                    _form.FormController = FormHelper.CreateFormController(_form, FormName.FormFriends);
                    _form.LoadData(TouchHelper.SlideLeft);
                    break;

                case FormName.FormFriendCheckIn:
                    _form.FormController = FormHelper.CreateFormController(_form, FormName.FormFriendCheckIn);
                    _form.LoadData(TouchHelper.SlideLeft);
                    break;

                case FormName.FormMain:
                    _form.FormController = FormHelper.CreateFormController(_form, FormName.FormMain);
                    _form.LoadData(TouchHelper.SlideLeft);
                    break;

                case FormName.FormNearby:
                    _form.FormController = FormHelper.CreateFormController(_form, FormName.FormNearby);
                    _form.LoadData(TouchHelper.SlideLeft);
                    break;

                case FormName.FormAddVenue:
                    _form.FormController = FormHelper.CreateFormController(_form, FormName.FormAddVenue);
                    _form.LoadData(TouchHelper.SlideLeft);
                    break;

                case FormName.FormVenueDetail:
                    _form.FormController = FormHelper.CreateFormController(_form, FormName.FormVenueDetail);
                    _form.LoadData(TouchHelper.SlideLeft);
                    break;

                case FormName.FormSignIn:
                    //So we bring up the sign in form...
                    AppSettings.AutoLogIn = false;
                    _form.FormController = FormHelper.CreateFormController(_form, FormName.FormSignIn);
                    _form.LoadData(TouchHelper.SlideLeft);
                    break;

                case FormName.FormSettings:
                    _form.FormController = FormHelper.CreateFormController(_form, FormName.FormSettings);
                    _form.LoadData(TouchHelper.SlideLeft);
                    break;
            }
        }

        public void MenuRightClick()
        {
            Exit();
        }

        public void Search(string query)
        {
            // not used on this form
        }
    }
}
