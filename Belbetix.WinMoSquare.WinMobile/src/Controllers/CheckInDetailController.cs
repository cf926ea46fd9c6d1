/*
 * Shows a read-only list of details for the check-in held on the shared form. LoadData sets the
 * title bar, hides the button bar and wires only a Back menu action. LoadItems then clears the
 * touch list, adds a row for each piece of check-in data whose presence check passes, and
 * refreshes the list with or without animation depending on the theme. Both the Back menu and the
 * title's left button return to the home screen rather than the previous one, and input is
 * disabled for the whole screen.
 */
using System;
using mirabyte.Mobile.TouchControls;
using Belbetix.WinMoSquare.Entities;
using Belbetix.WinMoSquare.Helpers;
using Belbetix.WinMoSquare.WinMobile.Helpers;
using Belbetix.WinMoSquare.WinMobile.Interfaces;
using System.Windows.Forms;

namespace Belbetix.WinMoSquare.WinMobile.Controllers
{
    public class CheckInDetailController : IFormController
    {
        private readonly ITouchForm _form;

        public CheckInDetailController(ITouchForm form)
        {
            _form = form;
        }

        #region IFormController Members

        public void LoadData(SlideAnimator.SlideDirection slideDirection)
        {
            _form.TitleBar.TitleText = "Check In Detail";
            _form.TitleBar.ResourceAssembly = this.GetType().Assembly;
            _form.TitleBar.LeftButtonImage = Utilities.GetThemeResourcePath("Button_Back");
            _form.TitleBar.LeftButtonImageDown = Utilities.GetThemeResourcePath("Button_Back_Down");
            _form.TitleBar.RightButtonImage = Utilities.GetThemeResourcePath("Button_Exit");
            _form.TitleBar.RightButtonImageDown = Utilities.GetThemeResourcePath("Button_Exit_Down");
            _form.ButtonBar.ResourceAssembly = this.GetType().Assembly;
            _form.ButtonBar.LeftButtonImage = Utilities.GetThemeResourcePath("Button_Apply");
            _form.ButtonBar.LeftButtonImageDown = Utilities.GetThemeResourcePath("Button_Apply_Down");
            _form.ButtonBar.RightButtonImage = Utilities.GetThemeResourcePath("Button_Cancel");
            _form.ButtonBar.RightButtonImageDown = Utilities.GetThemeResourcePath("Button_Cancel_Down");
            // The Apply and Cancel images are assigned, but both buttons and the bar itself are
            // hidden, so this screen has no button-bar actions.
            _form.ButtonBar.RightButtonShow = false;
            _form.ButtonBar.LeftButtonShow = false;
            _form.ButtonBar.Visible = false;

            // The left menu entry has an empty label and no action. Back is routed through the
            // current controller's TitleLeftClick, which on this controller navigates home.
            _form.SetMenu("", "Back",
                          null, () => { _form.FormController.TitleLeftClick(); });

            LoadItems(slideDirection);

            AudioHelper.Play(AudioHelper.Sound.Home);

            _form.SetInputEnabled(false);
        }

        private void LoadItems(SlideAnimator.SlideDirection slideDirection)
        {
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                // Clearing first keeps repeated loads from stacking rows left over from an earlier
                // check-in.
                _form.TouchListBox.Items.Clear();

                TouchHelper helper = new TouchHelper();
                CheckIn ci = _form.CheckIn;
                // With no check-in the list stays empty, but it is still refreshed below, so stale
                // rows disappear from the display.
                if (ci != null)
                {
                    if (FS.CheckInHasMessage(ci))
                    {
                        helper.AddMenuItem(_form.TouchListBox, "Message", FS.CheckInGetMessage(ci), "setup",
                                                false, "icon_cat",
                                                false, false, "Message", null);
                    }
                    if (FS.CheckInHasMayor(ci))
                    {
                        if (FS.CheckInHasMayorHasCheckIn(ci))
                        {
                            // Mayor rows appear only inside the mayor check. The mayor message is
                            // tested directly on ci.mayor.message rather than through a helper.
                            helper.AddMenuItem(_form.TouchListBox, "Mayor Checkins", FS.CheckInGetMayorGetCheckIn(ci),
                                               "setup", false, "icon_cat",
                                               false, false, "Message", null);
                        }
                        if (!string.IsNullOrEmpty(ci.mayor.message))
                        {
                            helper.AddMenuItem(_form.TouchListBox, "Mayor Message", FS.CheckInGetMayorGetMessage(ci),
                                               "setup", false, "icon_cat",
                                               false, false, "Message", null);
                        }
                    }
                    if (FS.CheckInHasScoring(ci))
                    {
                        // Each score can add up to two rows, points first and then message. For
                        // example, if only the message check above passed and two scores each pass
                        // the points check and carry a message, the list ends with five rows:
                        // Message, Score Points, Score Message, Score Points, Score Message.
                        foreach (Entities.Score score in ci.scoring)
                        {
                            if (FS.ScoreHasPoints(score))
                            {
                                helper.AddMenuItem(_form.TouchListBox, "Score Points", FS.ScoreGetPoints(score),
                                                   "setup", false, "icon_cat",
                                                   false, false, "Message", null);
                            }
                            if (!string.IsNullOrEmpty(score.message))
                            {
                                helper.AddMenuItem(_form.TouchListBox, "Score Message", FS.ScoreGetMessage(score),
                                                   "setup", false, "icon_cat",
                                                   false, false, "Message", null);
                            }
                        }
                    }
                }

                // The Light VGA theme refreshes the list without the slide animation; every other
                // theme animates in the given direction.
                if (FormHelper.CurrentTheme == ThemeName.LightVgaTheme)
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
                throw;
            }
            finally
            {
                // The default cursor is restored whether the list loads or an exception leaves the
                // method.
                Cursor.Current = Cursors.Default;
            }
        }

        public void TitleLeftClick()
        {
            // Goes home rather than one step back, the same target as MenuRightClick.
            FormHelper.NavigateHome(_form);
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
        }

        public void MenuRightClick()
        {
            FormHelper.NavigateHome(_form);
        }

        public void Search(string query)
        {
        }

        #endregion
    }
}
