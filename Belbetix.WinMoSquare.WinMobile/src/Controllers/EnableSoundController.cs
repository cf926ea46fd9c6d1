/*
 * Runs the sound settings screen for the form it is given. LoadData sets up the title and button
 * bars, copies AppSettings.SoundEnabled into soundEnabled, builds two radio rows from it and hooks
 * up the soft keys. ItemClick takes the tapped row's bool Tag as the new pending value and
 * rebuilds both rows. MenuLeftClick stores and saves that value, while MenuRightClick and the back
 * button leave without touching AppSettings. LoadData has to run before any tap, since it seeds
 * the value the rows are drawn from.
 */
using System.Windows.Forms;
using Belbetix.WinMoSquare.Entities;
using Belbetix.WinMoSquare.WinMobile.Helpers;
using Belbetix.WinMoSquare.WinMobile.Interfaces;
using mirabyte.Mobile.TouchControls;

namespace Belbetix.WinMoSquare.WinMobile.Controllers
{
    /// <summary>
    /// Sound switch: taps only move the radio selection, and the setting is saved only when Apply
    /// is pressed.
    /// </summary>
    public class EnableSoundController : IFormController
    {
        private readonly ITouchForm _form;
        /// <summary>
        /// Holds the pending choice until Apply; LoadItems sets it to the current setting.
        /// </summary>
        private bool soundEnabled;

        public EnableSoundController(ITouchForm form)
        {
            _form = form;
        }

        public void LoadData(SlideAnimator.SlideDirection slideDirection)
        {
            _form.TitleBar.TitleText = "Sound";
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
            _form.ButtonBar.Visible = true;

            // This screen has no text entry, so the soft input panel is switched off.
            _form.SetInputEnabled(false);

            // Seeded before LoadItems reads it, so the rows open on the stored setting: a stored
            // true gives Enabled the on icon and Disabled the off icon.
            soundEnabled = AppSettings.SoundEnabled;
            LoadItems();

            // Both soft keys go through _form.FormController at press time rather than calling
            // this instance directly.
            _form.SetMenu("Apply", "Cancel", () => { _form.FormController.MenuLeftClick(); }, () => { _form.FormController.MenuRightClick(); });

            // The basic theme redraws the list in place, and other themes slide it in the given
            // slideDirection.
            if (FormHelper.CurrentTheme == ThemeName.BasicTheme)
                _form.TouchListBox.UpdateList();
            else
                _form.TouchListBox.UpdateList(slideDirection, false);

            AudioHelper.Play(AudioHelper.Sound.Home);
        }

        /// <summary>
        /// Exactly one row gets the "on" icon, the one matching the pending choice.
        /// </summary>
        void LoadItems()
        {
            // Cleared first so that each rebuild after a tap replaces the two rows rather than
            // adding two more.
            _form.TouchListBox.Items.Clear();
            var touchHelper = new TouchHelper();
            touchHelper.AddMenuItem(_form.TouchListBox, "Enabled", "Click to enable sound", "Home", false, soundEnabled ? "radioButtonOn" : "radioButtonOff", true, true, "EnableSound", true);
            touchHelper.AddMenuItem(_form.TouchListBox, "Disabled", "Click to disable sound", "Home", false, soundEnabled ? "radioButtonOff" : "radioButtonOn", true, true, "EnableSound", false);
        }

        public void TitleLeftClick()
        {
            FormHelper.NavigateBackwards(_form);
        }

        public void TitleRightClick()
        {
            FormHelper.ApplicationExit();
        }

        public void ItemClick(int selectedIndex)
        {
            Cursor.Current = Cursors.WaitCursor;
            // The cast needs each row's Tag to be a bool; the two rows built in LoadItems pass
            // true and false as their last argument.
            soundEnabled = (bool)_form.TouchListBox.Items[selectedIndex].Tag;
            LoadItems();
            _form.TouchListBox.UpdateList(true);
            Cursor.Current = Cursors.Default;
        }

        public void MenuLeftClick()
        {
            // The only place the pending choice reaches AppSettings, and it is saved before the
            // screen is left.
            AppSettings.SoundEnabled = soundEnabled;
            AppSettings.Save();
            FormHelper.NavigateBackwards(_form);
        }

        public void MenuRightClick()
        {
            // Cancel leaves soundEnabled unsaved, and the next LoadData reseeds it from
            // AppSettings.
            FormHelper.NavigateBackwards(_form);
        }
    }
}
