/*
 * Handles the sign-in screen. LoadData first tries an automatic sign-in when AppSettings.AutoLogIn
 * is set, and it shows the sign-in panel, bars and menu only if that fails or is off. SignIn asks
 * the form to sign in and reports any error in a dialog. On success it swaps the form's controller
 * for the main screen's and loads it.
 */
using System.Windows.Forms;
using mirabyte.Mobile.TouchControls.Dialogs;
using mirabyte.Mobile.TouchControls;
using Belbetix.WinMoSquare.Entities;
using Belbetix.WinMoSquare.WinMobile.Helpers;
using Belbetix.WinMoSquare.WinMobile.Interfaces;

namespace Belbetix.WinMoSquare.WinMobile.Controllers
{
    public class SignInController : IFormController
    {
        private readonly ITouchForm _form;

        public SignInController(ITouchForm form)
        {
            _form = form;
        }

        #region IFormController Members

        public void LoadData(SlideAnimator.SlideDirection slideDirection)
        {
            if (AppSettings.AutoLogIn)
            {
                // A successful automatic sign-in has already replaced the controller and loaded
                // the main screen, so returning here keeps the sign-in chrome from overwriting it.
                // A failure has already shown its error dialog and falls through to the manual
                // form.
                if (SignIn())
                {
                    return;
                }
            }

            _form.TitleBar.TitleText = "Sign In";
            _form.TitleBar.ResourceAssembly = GetType().Assembly;
            _form.TitleBar.RightButtonImage = Utilities.GetThemeResourcePath("Button_Exit");
            _form.TitleBar.RightButtonImageDown = Utilities.GetThemeResourcePath("Button_Exit_Down");
            _form.TitleBar.LeftButtonShow = false;

            _form.ButtonBar.ResourceAssembly = GetType().Assembly;
            _form.ButtonBar.LeftButtonImage = Utilities.GetThemeResourcePath("Button_Apply");
            _form.ButtonBar.LeftButtonImageDown = Utilities.GetThemeResourcePath("Button_Apply_Down");
            _form.ButtonBar.RightButtonImage = Utilities.GetThemeResourcePath("Button_Cancel");
            _form.ButtonBar.RightButtonImageDown = Utilities.GetThemeResourcePath("Button_Cancel_Down");
            _form.ButtonBar.RightButtonShow = true;
            _form.ButtonBar.LeftButtonShow = true;
            _form.ButtonBar.Visible = true;

            _form.SignInPanel.Visible = true;

            _form.SetInputEnabled(true);

            _form.SetMenu("Sign In", "Exit", () => { _form.FormController.MenuLeftClick(); },
                          () => { _form.FormController.MenuRightClick(); });
            
            AudioHelper.Play(AudioHelper.Sound.Home);
        }

        public bool SignIn()
        {
            string result = _form.SignIn();
            // Only the exact string "OK" counts as success; any other result is shown to the user
            // as the error text.
            if (result != "OK")
            {
                AudioHelper.Play(AudioHelper.Sound.Deny);
                GlassDialog.ShowDialog("WinMoSquare", result, "OK");
                return false;
            }

            _form.InputPanel.Enabled = false;
            AudioHelper.Play(AudioHelper.Sound.Affirm);
            ShowMainForm();
            return true;
        }

        public void TitleLeftClick()
        {
            _form.SignInPanel.Visible = false;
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

        public void MenuLeftClick()
        {
            SignIn();
        }

        private void ShowMainForm()
        {
            _form.SignInPanel.Visible = false;
            // The controller is replaced before LoadData so that the menu callbacks, which read
            // _form.FormController at click time, reach the main screen's controller from then on.
            _form.FormController = FormHelper.CreateFormController(_form, FormName.FormMain);
            _form.LoadData(TouchHelper.SlideLeft);
        }

        /// <summary>
        /// The Exit menu action disables the input panel and closes the application; it does not
        /// cancel back to an earlier screen.
        /// </summary>
        public void MenuRightClick()
        {
            _form.InputPanel.Enabled = false;
            FormHelper.ApplicationExit();
        }

        public void Search(string query)
        {
        }

        #endregion
    }
}
