/*
 * Shows the settings menu as four rows: theme, sound, GPS status and about, each tagged with the
 * FormName of the screen it opens. The theme and sound rows show their current values, read from
 * FormHelper and AppSettings when the list is built. ItemClick casts the tapped row's tag to a
 * FormName, creates that screen's controller and loads it into the same form with a leftward
 * slide. The title back button, both menu handlers and the Back soft key all navigate backwards.
 */
using System.Windows.Forms;
using Belbetix.Core.Extensions;
using Belbetix.WinMoSquare.Entities;
using Belbetix.WinMoSquare.WinMobile.Helpers;
using Belbetix.WinMoSquare.WinMobile.Interfaces;
using mirabyte.Mobile.TouchControls;

namespace Belbetix.WinMoSquare.WinMobile.Controllers
{
    public class SettingsController : IFormController
    {
        private readonly ITouchForm _form;

        public SettingsController(ITouchForm form)
        {
            _form = form;
        }

        public void LoadData(SlideAnimator.SlideDirection slideDirection)
        {
            _form.TitleBar.TitleText = "Settings";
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
            // The apply and cancel buttons are set up, but the bar stays hidden; LoadData wires
            // only a Back soft key.
            _form.ButtonBar.Visible = false;

            _form.SetInputEnabled(false);

            LoadItems(slideDirection);

            // SetMenu runs after LoadItems and routes Back through whichever controller the form
            // holds when it is pressed.
            _form.SetMenu("", "Back", null, () => { _form.FormController.MenuRightClick(); });

            AudioHelper.Play(AudioHelper.Sound.Home);
        }

        void LoadItems(SlideAnimator.SlideDirection slideDirection)
        {
            Cursor.Current = Cursors.WaitCursor;
            // Labels include current values, e.g. "Sound: Enabled" when sound is on, so they
            // change only when this list is rebuilt.
            var selectedTheme = $"Theme: {FormHelper.GetThemeDisplayName(FormHelper.CurrentTheme)}";
            var selectedSound = $"Sound: {(AppSettings.SoundEnabled ? "Enabled" : "Disabled")}";

            _form.TouchListBox.Items.Clear();
            var touchHelper = new TouchHelper();
            // Each tag is the FormName that ItemClick opens.
            touchHelper.AddMenuItem(_form.TouchListBox, selectedTheme, "Click to select theme", "setup", true, "icon_cat", true, true, "SelectTheme", FormName.FormSelectTheme);
            touchHelper.AddMenuItem(_form.TouchListBox, selectedSound, "Click to enable/disable sound", "setup", true, "icon_cat", true, true, "EnableSound", FormName.FormEnableSound);
            touchHelper.AddMenuItem(_form.TouchListBox, "GPS Status", "Click to check GPS status", "setup", true, "icon_cat", true, true, "CheckGpsStatus", FormName.FormCheckGpsStatus);
            touchHelper.AddMenuItem(_form.TouchListBox, "About", "About WinMoSquare", "setup", true, "icon_cat", true, true, "About", FormName.FormAbout);

            if (FormHelper.CurrentTheme == ThemeName.BasicTheme)
                _form.TouchListBox.UpdateList();
            else
                _form.TouchListBox.UpdateList(slideDirection, false);

            Cursor.Current = Cursors.Default;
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

        public void ItemClick(int selectedIndex)
        {
            var item = _form.TouchListBox.Items[selectedIndex];
            var formName = (FormName)item.Tag;
            // The new controller replaces this one on the form before LoadData, so the form shows
            // the chosen screen.
            _form.FormController = FormHelper.CreateFormController(_form, formName);
            _form.LoadData(TouchHelper.SlideLeft);
        }

        public void MenuLeftClick()
        {
            FormHelper.NavigateBackwards(_form);
        }

        public void MenuRightClick()
        {
            FormHelper.NavigateBackwards(_form);
        }

        /// <summary>
        /// Search does nothing on this screen.
        /// </summary>
        public void Search(string query)
        {
        }
    }
}
