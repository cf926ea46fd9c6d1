/*
 * Prepares the About screen on a shared touch form and handles its buttons. LoadData sets the
 * title and button bar images, hides the button bar and turns input off. LoadItems then fills the
 * list with four informational rows, one of them the running assembly's version, and redraws it.
 * The title bar's back button and the right menu action both call FormHelper.NavigateBackwards,
 * while the title bar's right button exits the application.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using mirabyte.Mobile.TouchControls;
using Belbetix.Core.Extensions;
using Belbetix.WinMoSquare.Helpers;
using Belbetix.WinMoSquare.WinMobile.Helpers;
using Belbetix.WinMoSquare.WinMobile.Interfaces;
using Belbetix.WinMoSquare.WinMobile.Properties;

namespace Belbetix.WinMoSquare.WinMobile.Controllers
{
    public class AboutController : IFormController
    {
        private readonly ITouchForm _form;

        public AboutController(ITouchForm form)
        {
            _form = form;
        }


        public void LoadData(SlideAnimator.SlideDirection slideDirection)
        {
            _form.TitleBar.TitleText = "About";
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

            // The button bar images are still assigned above, but the bar is hidden, so this
            // screen is driven by the title bar buttons and the soft menu.
            _form.ButtonBar.Visible = false;

            _form.SetInputEnabled(false);

            LoadItems(slideDirection);

            // The lambda reads _form.FormController when the menu item fires, so it calls
            // MenuRightClick on whichever controller is current at that moment; while this
            // controller is current, that navigates backwards.
            _form.SetMenu("", "Back", null, () => _form.FormController.MenuRightClick());

            AudioHelper.Play(AudioHelper.Sound.Home);
        }

        private void LoadItems(SlideAnimator.SlideDirection slideDirection)
        {
            //We're probably already waiting, but safer to put this here too.
            Cursor.Current = Cursors.WaitCursor;

            // Read from the executing assembly, so the row shows the version of the assembly
            // containing this code as a dotted major.minor.build.revision string.
            var theVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();

            // Clearing first means rows from the previous screen, or from an earlier LoadData
            // call, are not left in the shared list.
            _form.TouchListBox.Items.Clear();

            var helper = new TouchHelper();

            helper.AddMenuItem(_form.TouchListBox, "Company", "Belbetix", "setup", true, "icon_cat", false, true, "Company", null);
            helper.AddMenuItem(_form.TouchListBox, "Product", "WinMoSquare", "setup", true, "icon_cat", false, true, "Product", null);
            helper.AddMenuItem(_form.TouchListBox, "Version", theVersion, "setup", true, "icon_cat", false, true, "Version", null);
            helper.AddMenuItem(_form.TouchListBox, "Copyright ©", "Belbetix 2009", "setup", true, "icon_cat", false, true, "Copyright", null);

            // The Basic theme redraws in place; every other theme slides the new rows in from
            // slideDirection.
            if (FormHelper.CurrentTheme == ThemeName.BasicTheme)
            {
                _form.TouchListBox.UpdateList();
            }
            else
            {
                _form.TouchListBox.UpdateList(slideDirection, false);
            }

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

        private static void Exit()
        {
            FormHelper.ApplicationExit();
        }

        /// <summary>
        /// The rows here carry no target, so a tap does nothing.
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
