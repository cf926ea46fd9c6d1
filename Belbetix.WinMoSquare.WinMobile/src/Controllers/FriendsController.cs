/*
 * Lists up to 50 of the current user's friends. Each row has a name, a last-seen stamp and, when
 * available, a downloaded photo. LoadData configures the bars and menu, refreshes the device
 * location and then calls LoadItems. LoadItems asks FoursquareHelper for friends near that
 * location, or without coordinates when there is none. Each row's Tag is the friend's user id,
 * which ties photo downloads that finish later back to their rows through ImageReadyMethod.
 */
using System;
using System.Windows.Forms;
using mirabyte.Mobile.TouchControls;
using mirabyte.Mobile.TouchControls.Dialogs;
using Belbetix.WinMoSquare.Entities;
using Belbetix.WinMoSquare.Helpers;
using Belbetix.WinMoSquare.WinMobile.Helpers;
using Belbetix.WinMoSquare.WinMobile.Interfaces;

namespace Belbetix.WinMoSquare.WinMobile.Controllers
{
    class FriendsController : IFormController
    {
        private readonly ITouchForm _form;

        public FriendsController(ITouchForm form)
        {
            _form = form;
        }

        public void LoadData(SlideAnimator.SlideDirection slideDirection)
        {
            _form.TitleBar.TitleText = "Friends";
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

            // Unlike the detail screen, the menu is set before the location lookup and LoadItems,
            // so a fallback to main inside LoadItems is not overwritten by it afterwards.
            _form.SetMenu("", "Back",
            	null,
            	delegate { _form.FormController.TitleLeftClick(); });

            // The location lookup blocks behind a wait cursor. When CurrentLocation ends up null,
            // LoadItems fetches friends without coordinates.
            Cursor.Current = Cursors.WaitCursor;
            _form.UpdateLocation();
            _form.CurrentLocation = SkyhookHelper.GetLocation();
            Cursor.Current = Cursors.Default;

            LoadItems(slideDirection);

            AudioHelper.Play(AudioHelper.Sound.Home);
        }

        private void LoadItems(SlideAnimator.SlideDirection slideDirection)
        {
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                var friends = _form.CurrentLocation == null ? FoursquareHelper.GetFriends() :
                    FoursquareHelper.GetFriends(_form.CurrentLocation.Latitude, _form.CurrentLocation.Longitude);

                // Only null triggers the dialog and the return to main. An empty list is shown as
                // an empty screen with no message.
                if (friends == null)
                {
                    _form.TouchListBox.Items.Clear();
                    if (FormHelper.CurrentTheme == ThemeName.BasicTheme) _form.TouchListBox.UpdateList();
                    else _form.TouchListBox.UpdateList(slideDirection, false);
                    GlassDialog.ShowDialog("WinMoSquare", "There are no friends to display.", "OK");
                    _form.FormController = FormHelper.CreateFormController(_form, FormName.FormMain);
                    _form.LoadData(TouchHelper.SlideRight);
                }
                else
                {
                    _form.TouchListBox.Items.Clear();
                    var touchHelper = new TouchHelper();

                    // Math.Min caps the rows at 50; with 73 friends, only indexes 0 to 49 are
                    // added. The list is cleared first and one row is added per pass, so Items[i]
                    // is the row just added.
                    for (var i = 0; i < Math.Min(friends.Count, 50); i++)
                    {
                        var name = string.Format("{0} {1}", FS.UserGetFirstName(friends[i]), FS.UserGetLastName(friends[i]));
                        var userid = FS.UserGetId(friends[i]);
                        var createdDate = FS.UserGetCheckInGetCreatedDate(friends[i]);
                        var photo = FS.UserGetPhoto(friends[i]);
                        string fileName = null;

                        // A download is started only for friends reported as having a photo. The
                        // others keep the blank_boy icon.
                        if (FS.UserHasPhoto(friends[i]))
                        {
                            // Tag = userid ties the downloaded image to this user's row, which
                            // ImageReadyMethod finds by the same tag.
                            var webImage = new WebImage {Tag = userid};
                            webImage.ImageReady += WebImageImageReady;
                            webImage.ImageFailed += webImage_ImageFailed;
                            fileName = webImage.GetImage(photo, true);
                        }

                        // Passing the check-in date as the timestamp with a null subtext shows
                        // "Last Seen: ..." alone. The Tag here is the user id, not a Result.
                        touchHelper.AddMenuItem(_form.TouchListBox, name, null,
                                                "blank_boy", true, "icon_cat", true, false, "Name", userid, createdDate);
                        if (fileName != null) _form.TouchListBox.Items[i].ItemIcon = fileName;
                    }

                    if (FormHelper.CurrentTheme == ThemeName.BasicTheme) _form.TouchListBox.UpdateList();
                    else _form.TouchListBox.UpdateList(slideDirection, false);
                }


            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        void webImage_ImageFailed(Exception ex, object tag)
        {
        }

        public void ImageReadyMethod(string fileName, object tag)
        {
            // tag is the user id the row was added with, so a list reloaded or replaced since the
            // download started gets the icon only on a row of that user.
            foreach (TouchListBox.TouchListItem item in _form.TouchListBox.Items)
            {
                if (Equals(item.Tag, tag)) item.ItemIcon = fileName;
            }
            _form.TouchListBox.UpdateList(true);
        }

        public delegate void ImageReadyDelegate(string fileName, object tag);

        /// <summary>
        /// Invoke runs ImageReadyMethod on the list box's thread, so the loop over Items and the
        /// refresh happen where the control can be touched.
        /// </summary>
        void WebImageImageReady(string fileName, object tag)
        {
            var command = new ImageReadyDelegate(ImageReadyMethod);
            _form.TouchListBox.Invoke(command, new[] { fileName, tag });
        }

        public void TitleLeftClick()
        {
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
        /// Rows here carry a user id rather than a Result, so the Result switch used on the detail
        /// screen would not apply to them.
        /// </summary>
        public void ItemClick(int selectedIndex)
        {
        }

        public void MenuLeftClick()
        {
            FormHelper.NavigateBackwards(_form);
        }

        public void MenuRightClick()
        {
            FormHelper.NavigateBackwards(_form);
        }
    }
}
