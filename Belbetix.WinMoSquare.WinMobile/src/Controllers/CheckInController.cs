/*
 * Drives the check-in screen for the venue already stored on the form. LoadData shows and resets
 * the check-in panel and wires the soft keys to MenuLeftClick, which posts, and MenuRightClick,
 * which cancels. MenuLeftClick reads the shout text and sharing flags from the panel and posts the
 * check-in with the venue's coordinates. It then shows any returned messages, refreshes the
 * current user and moves forward to the check-in detail screen. Cancel and title Back hide the
 * panel and disable input themselves, because NavigateBackwards only swaps the controller and
 * reloads.
 */
using Belbetix.WinMoSquare.WinMobile.Interfaces;
using Belbetix.WinMobile.Helpers;
using mirabyte.Mobile.TouchControls;
using mirabyte.Mobile.TouchControls.Dialogs;
using Belbetix.Core.Extensions;
using System.Text;
using System.Windows.Forms;
using Belbetix.WinMoSquare.WinMobile.Helpers;
using Belbetix.WinMoSquare.Entities;
using Belbetix.WinMoSquare.Helpers;
using FormHelper=Belbetix.WinMoSquare.WinMobile.Helpers.FormHelper;

namespace Belbetix.WinMoSquare.WinMobile.Controllers
{
    public class CheckInController : IFormController
    {
        /// <summary>
        /// The shared form; this controller reads the venue, panel and input state from it and
        /// writes the posted check-in and refreshed user back.
        /// </summary>
        private readonly ITouchForm _form;


        public CheckInController(ITouchForm form)
        {
            _form = form;
        }


        public void LoadData(SlideAnimator.SlideDirection slideDirection)
        {
            _form.TitleBar.TitleText = "Check In";
            _form.TitleBar.ResourceAssembly = GetType().Assembly;
            _form.TitleBar.LeftButtonImage = Utilities.GetThemeResourcePath("Button_Back");
            _form.TitleBar.LeftButtonImageDown = Utilities.GetThemeResourcePath("Button_Back_Down");
            _form.TitleBar.RightButtonImage = Utilities.GetThemeResourcePath("Button_Exit");
            _form.TitleBar.RightButtonImageDown = Utilities.GetThemeResourcePath("Button_Exit_Down");

            _form.ButtonBar.ResourceAssembly = GetType().Assembly;
            _form.ButtonBar.LeftButtonImage = Utilities.GetThemeResourcePath("Button_Apply");
            _form.ButtonBar.LeftButtonImageDown = Utilities.GetThemeResourcePath("Button_Apply_Down");
            _form.ButtonBar.RightButtonImage = Utilities.GetThemeResourcePath("Button_Cancel");
            _form.ButtonBar.RightButtonImageDown = Utilities.GetThemeResourcePath("Button_Cancel_Down");

            _form.ButtonBar.RightButtonShow = true;
            _form.ButtonBar.LeftButtonShow = true;
            _form.ButtonBar.Visible = true;

            // The panel is raised above the list so it takes over the screen, and it is reset on
            // each load, including when the screen is returned to.
            _form.CheckInPanel.Visible = true;
            _form.CheckInPanel.BringToFront();
            _form.CheckInPanel.Reset();

            _form.SetInputEnabled(true);
   
            // Both soft keys call through _form.FormController, which is this controller while the
            // screen is shown.
            _form.SetMenu("Check In", "Cancel", ()=>{_form.FormController.MenuLeftClick();}, ()=>{_form.FormController.MenuRightClick();});

            AudioHelper.Play(AudioHelper.Sound.Home);
            
        }


        public void TitleLeftClick()
        {
            // NavigateBackwards does not touch the panel or the input panel, so both are switched
            // off here before leaving.
            _form.InputPanel.Enabled = false;
            _form.CheckInPanel.Visible = false;
            Belbetix.WinMoSquare.WinMobile.Helpers.FormHelper.NavigateBackwards(_form);
        }


        public void TitleRightClick()
        {
            Exit();
        }


        private static void Exit()
        {
            Belbetix.WinMoSquare.WinMobile.Helpers.FormHelper.ApplicationExit();
        }


        public void ItemClick(int selectedIndex)
        {
        }


        public void MenuLeftClick()
        {
            // A coordinate that does not convert becomes NaN, and the check-in is still posted.
            _form.Venue.geolat.TryParse(out double geolat);
            _form.Venue.geolong.TryParse(out double geolong);

            try
            {
                // All panel values are read before the wait cursor appears and the network call
                // starts.
                string shout = _form.CheckInPanel.Shout;
                bool shoutPrivate = _form.CheckInPanel.ShoutPrivate;
                bool shoutToTwitter = _form.CheckInPanel.ShoutToTwitter;
                bool shoutToFacebook = _form.CheckInPanel.ShoutToFacebook;

                Cursor.Current = Cursors.WaitCursor;

                CheckIn checkIn;

                try
                {
                    // A FoursquareException from the post skips everything below in the try, so
                    // the form's CheckIn is set only when a check-in comes back.
                    checkIn = FoursquareHelper.PostCheckIn(_form.Venue.id, string.Empty, shout, shoutPrivate, shoutToTwitter, shoutToFacebook, geolat, geolong);
                    _form.CheckIn = checkIn;

                    Cursor.Current = Cursors.Default;

                    // check if we have new info to notify user of
                    var displayMessage = new StringBuilder();

                    // Each non-empty message gets its own line: with only a check-in message the
                    // dialog shows one line, and with neither message no dialog appears.
                    if (!string.IsNullOrEmpty(checkIn.message))
                    {
                        displayMessage.AppendLine(checkIn.message);
                    }

                    // A check-in without a mayor is allowed; its message is read only when mayor
                    // is present.
                    if (checkIn.mayor != null && !string.IsNullOrEmpty(checkIn.mayor.message))
                    {
                        displayMessage.AppendLine(checkIn.mayor.message);
                    }

                    if (displayMessage.Length > 0)
                    {
                        mirabyte.Mobile.TouchControls.Dialogs.GlassDialog.ShowDialog("WinMoSquare", displayMessage.ToString(), "OK");
                    }

                }
                finally
                {
                    // The finally restores the cursor even when the post throws, while the earlier
                    // reset keeps the cursor normal during the dialog on success.
                    Cursor.Current = Cursors.Default;
                }

                // get the updated user object
                _form.InputPanel.Enabled = false;
                // Hiding the panel here also marks that the post succeeded, which the catch block
                // tests.
                _form.CheckInPanel.Visible = false;

				User user = FoursquareHelper.GetUser(
					false,
					false
				);
				
				// A null result keeps the user already on the form.
				if(user != null){
					
					_form.CurrentUser = user;
					
				}

                // The check-in detail shows the check-in just posted; its Back goes home, so the
                // check-in screen cannot be returned to.
                _form.FormController = Belbetix.WinMoSquare.WinMobile.Helpers.FormHelper.CreateFormController(_form, FormName.FormCheckInDetail);
                // Sliding left marks forward navigation; CreateFormController has pushed the
                // detail screen on top of the check-in screen.
                _form.LoadData(TouchHelper.SlideLeft);

            }
            catch (FoursquareException ex)
            {
                // The catch also covers GetUser. A failure there comes after the check-in was posted
                // and its panel hidden, so the dialog is followed by the check-in detail.
                GlassDialog.ShowDialog("WinMoSquare", ex.Message, "OK");
                // When the post itself failed, the panel is still visible, so the screen stays on
                // check-in with the entered values for another try.
                if (!_form.CheckInPanel.Visible)
                {
                    _form.FormController = Belbetix.WinMoSquare.WinMobile.Helpers.FormHelper.CreateFormController(_form, FormName.FormCheckInDetail);
                    _form.LoadData(TouchHelper.SlideLeft);
                }
                return;
            }
        } 

        /// <summary>
        /// Cancel performs the same teardown as the title Back button before returning to the
        /// previous screen.
        /// </summary>
        public void MenuRightClick()
        {
            _form.InputPanel.Enabled = false;
            _form.CheckInPanel.Visible = false;
            Belbetix.WinMoSquare.WinMobile.Helpers.FormHelper.NavigateBackwards(_form);
        }

        public void Search(string query)
        { 
        }
    }
}
