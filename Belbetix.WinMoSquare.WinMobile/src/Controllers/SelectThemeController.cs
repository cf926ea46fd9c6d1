/*
 * Lets the user pick one of three themes from a radio-style list and apply it. LoadData sets up
 * the bars and calls LoadItems, which marks the current theme and wires the Apply and Cancel soft
 * keys through the form's active controller. ItemClick only records the tapped theme in the
 * themeName field and redraws the radio marks. Nothing is saved until MenuLeftClick stores the
 * theme's display name in settings, makes it current, restyles the form and navigates back. Cancel
 * and the title back button leave without saving.
 */
using System.Windows.Forms;
using Belbetix.Core.Extensions;
using Belbetix.WinMoSquare.Entities;
using Belbetix.WinMoSquare.WinMobile.Helpers;
using Belbetix.WinMoSquare.WinMobile.Interfaces;
using mirabyte.Mobile.TouchControls;

namespace Belbetix.WinMoSquare.WinMobile.Controllers
{
    public class SelectThemeController : IFormController
    {
        private readonly ITouchForm _form;
        /// <summary>
        /// The pending choice. Every LoadItems overwrites it with the current theme and every
        /// ItemClick with the tapped row; MenuLeftClick applies whatever it holds.
        /// </summary>
        private ThemeName themeName = ThemeName.LightVgaTheme;

        public SelectThemeController(ITouchForm form)
        {
            _form = form;
        }

        public void LoadData(SlideAnimator.SlideDirection slideDirection)
        {
            _form.TitleBar.TitleText = "Select Theme";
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

            _form.SetInputEnabled(false);
            
            LoadItems(slideDirection);

            AudioHelper.Play(AudioHelper.Sound.Home);
        }

        void LoadItems(SlideAnimator.SlideDirection slideDirection)
        {
            Cursor.Current = Cursors.WaitCursor;

            // Starting from the current theme means Apply with no tap re-applies the existing
            // theme.
            themeName = FormHelper.CurrentTheme;
            // When the current theme is one of these three values, exactly one row gets the on
            // mark.
            var basicSelected   = FormHelper.CurrentTheme == ThemeName.BasicTheme ? "radioButtonOn" : "radioButtonOff";
            var lightVgaSelected = FormHelper.CurrentTheme == ThemeName.LightVgaTheme ? "radioButtonOn" : "radioButtonOff";
            var darkVgaSelected  = FormHelper.CurrentTheme == ThemeName.DarkVgaTheme ? "radioButtonOn" : "radioButtonOff";

            _form.TouchListBox.Items.Clear();
            var touchHelper = new TouchHelper();
            // Each row's tag is its ThemeName, which ItemClick casts back; the row order is Basic,
            // Light VGA, Dark VGA.
            touchHelper.AddMenuItem(_form.TouchListBox, "Basic", "Click to select theme", "Home",   false, basicSelected,    true, true, "SelectTheme", ThemeName.BasicTheme);
            touchHelper.AddMenuItem(_form.TouchListBox, "Light VGA", "Click to select theme", "Home",   false, lightVgaSelected, true, true, "SelectTheme", ThemeName.LightVgaTheme);
            touchHelper.AddMenuItem(_form.TouchListBox, "Dark VGA", "Click to select theme", "Home", false, darkVgaSelected,  true, true, "SelectTheme", ThemeName.DarkVgaTheme);

            // Soft keys call through the form's current controller, which here reaches
            // MenuLeftClick to apply and MenuRightClick to cancel.
            _form.SetMenu("Apply", "Cancel", () => { _form.FormController.MenuLeftClick(); }, () => { _form.FormController.MenuRightClick(); });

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
            Cursor.Current = Cursors.WaitCursor;
            var item = _form.TouchListBox.Items[selectedIndex];
            // The tag cast gives the chosen theme. For example, tapping the third row sets
            // DarkVgaTheme, and only that row is redrawn as on.
            themeName = (ThemeName)item.Tag;
            var basicSelected = themeName == ThemeName.BasicTheme ? "radioButtonOn" : "radioButtonOff";
            var lightSelected = themeName == ThemeName.LightVgaTheme ? "radioButtonOn" : "radioButtonOff";
            var darkSelected = themeName == ThemeName.DarkVgaTheme ? "radioButtonOn" : "radioButtonOff";

            // The whole list is rebuilt instead of toggling marks in place. It is then refreshed
            // with the boolean UpdateList overload instead of the slide used on load.
            _form.TouchListBox.Items.Clear();
            var touchHelper = new TouchHelper();
            touchHelper.AddMenuItem(_form.TouchListBox, "Basic", "Click to select theme", "Home", false, basicSelected, true, true, "SelectTheme", ThemeName.BasicTheme);
            touchHelper.AddMenuItem(_form.TouchListBox, "Light VGA", "Click to select theme", "Home", false, lightSelected, true, true, "SelectTheme", ThemeName.LightVgaTheme);
            touchHelper.AddMenuItem(_form.TouchListBox, "Dark VGA", "Click to select theme", "Home", false, darkSelected, true, true, "SelectTheme", ThemeName.DarkVgaTheme);

            _form.TouchListBox.UpdateList(true);
            Cursor.Current = Cursors.Default;
        }

        public void MenuLeftClick()
        {
            // Settings keep the display name, not the enum value. They are saved before the
            // in-memory theme changes and the form is restyled.
            AppSettings.CurrentTheme = FormHelper.GetThemeDisplayName(themeName);
            AppSettings.Save();
            FormHelper.CurrentTheme = themeName;
            FormHelper.RefreshTheme(_form);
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
