/*
 * Shows the current user's badges as a list on the shared touch form and drives that form's title
 * bar, button bar and soft keys. LoadData sets up these controls, then LoadItems fetches the user,
 * adds one list item per badge and refreshes the list, or shows a dialog when there are no badges.
 * A badge icon that WebImage returns at once is set directly. An icon delivered later through
 * ImageReady is marshalled to the list box's thread and applied by ImageReadyMethod, using the
 * badge index kept in the image's Tag.
 */
#region Using Directives

using System;
using System.Windows.Forms;
using mirabyte.Mobile.TouchControls;
using Belbetix.WinMoSquare.Entities;
using Belbetix.WinMoSquare.Helpers;
using Belbetix.WinMoSquare.WinMobile.Helpers;
using Belbetix.WinMoSquare.WinMobile.Interfaces;
using Utilities = Belbetix.WinMoSquare.WinMobile.Helpers.Utilities;

#endregion

namespace Belbetix.WinMoSquare.WinMobile.Controllers
{
    public class BadgesController : IFormController
    {
        #region Fields (1) 

        /// <summary>
        /// Concrete delegate type needed to pass ImageReadyMethod to Control.Invoke; its signature
        /// matches the WebImage ImageReady callback.
        /// </summary>
        public delegate void ImageReadyDelegate(string fileName, object tag);

        /// <summary>
        /// Form supplied by the constructor; every screen update this controller makes goes through
        /// it.
        /// </summary>
        private readonly ITouchForm _form;

        #endregion Fields 

        #region Constructors (1) 

        public BadgesController(ITouchForm form)
        {
            _form = form;
        }

        #endregion Constructors 

        #region Methods (11) 

        private void LoadItems(SlideAnimator.SlideDirection slideDirection)
        {
            // The finally block resets the cursor, so the wait cursor is cleared even if fetching
            // the user throws.
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                User user = FoursquareHelper.GetUser(AppSettings.CurrentUser, true, true);

                // With no badges, the list is emptied and the cursor reset before the modal dialog
                // appears, so the dialog is not shown under a wait cursor.
                if (!FS.UserHasBadges(user))
                {
                    _form.TouchListBox.Items.Clear();
                    Cursor.Current = Cursors.Default;

                    _form.TouchListBox.Items.Clear();
                    // The basic theme refreshes the list in place; other themes animate the
                    // refresh in the given slide direction.
                    if (FormHelper.CurrentTheme == ThemeName.BasicTheme)
                        _form.TouchListBox.UpdateList();
                    else
                        _form.TouchListBox.UpdateList(slideDirection, false);

                    mirabyte.Mobile.TouchControls.Dialogs.GlassDialog.ShowDialog("WinMoSquare", "There are no badges to display.", "OK");
                }
                else
                {
                    // Clearing first keeps list indexes aligned with badge indexes. Both Items[i]
                    // below and the image Tag rely on that alignment, provided AddMenuItem appends
                    // exactly one item per badge.
                    _form.TouchListBox.Items.Clear();
                    TouchHelper touch = new TouchHelper();

                    for (int i = 0; i < user.badges.Count; i++)
                    {
                        Badge badge = user.badges[i];
                        string img = null;

                        if (FS.BadgeHasIcon(badge))
                        {
                            WebImage webImage = new WebImage();
                            // The badge index travels with the request so the ready callback can
                            // find the matching list item; for example, the third badge's icon
                            // goes to Items[2].
                            webImage.Tag = i;
                            webImage.ImageReady += WebImageImageReady;
                            webImage.ImageFailed += webImage_ImageFailed;
                            img = webImage.GetImage(badge.icon, !ResolutionHelper.IsResolutionVga());
                        }
                        
                        touch.AddMenuItem(_form.TouchListBox, FS.BadgeGetName(badge), FS.BadgeGetDescription(badge), "badge", true, "Button_Back", false, false, FS.BadgeGetName(badge), badge);

                        // A non-null result is applied immediately; a null result leaves the icon
                        // for the ImageReady callback to fill in, if that event is raised.
                        if (img != null)
                            _form.TouchListBox.Items[i].ItemIcon = img;
                    }
                    if (FormHelper.CurrentTheme == ThemeName.BasicTheme)
                        _form.TouchListBox.UpdateList();
                    else
                        _form.TouchListBox.UpdateList(slideDirection, false);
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
            // The tag is the badge index stored when the image was requested, unboxed back to int.
            TouchListBox.TouchListItem item = _form.TouchListBox.Items[(int) tag];
            item.ItemIcon = fileName;
            _form.TouchListBox.UpdateList(true);
        }

        private void WebImageImageReady(string fileName, object tag)
        {
            BadgesController.ImageReadyDelegate method = ImageReadyMethod;
            // Invoke runs ImageReadyMethod on the thread that owns the list box and waits for it
            // to finish, because the event may be raised on another thread.
            this._form.TouchListBox.Invoke(method, new object[] { fileName, tag });
        }

        public void LoadData(SlideAnimator.SlideDirection slideDirection)
        {
            _form.TitleBar.TitleText = "Badges";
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

            _form.ButtonBar.RightButtonShow = true;
            _form.ButtonBar.LeftButtonShow = true;
            // The button bar's images are set, but the bar stays hidden on this screen.
            _form.ButtonBar.Visible = false;
            
            _form.SetInputEnabled(false);

            // The left soft key gets no label or action; the right one, labelled Back, calls
            // TitleLeftClick on the form's current controller.
            _form.SetMenu("", "Back", null, () => 
            {
                _form.FormController.TitleLeftClick();
            });

            LoadItems(slideDirection);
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

        /// <summary>
        /// Both soft-key handlers navigate backwards, the same as the title bar's left button.
        /// </summary>
        public void MenuLeftClick()
        {
            FormHelper.NavigateBackwards(_form);
        }

        public void MenuRightClick()
        {
            FormHelper.NavigateBackwards(_form);
        }

        #endregion Methods 
    }
}
