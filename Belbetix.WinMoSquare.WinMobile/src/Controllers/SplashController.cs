/*
 * Runs the start-up splash. The constructor plays the intro sound and hides everything on the form
 * except the picture box. Toggle is then called repeatedly and counts its calls in _index: on one
 * call it plays a single randomly chosen slide between two splash images sized for VGA or smaller
 * screens, and on a later call it hands over to Done. Done stops the form's toggle timer and, once
 * a connection is available, restores the normal chrome and swaps in the sign-in controller with a
 * fresh Venue. Without a connection it asks the user to exit or retry.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Belbetix.WinMoSquare.WinMobile.Helpers;
using Belbetix.WinMoSquare.Entities;
using Belbetix.WinMoSquare.WinMobile.Interfaces;
using mirabyte.Mobile.TouchControls.AlphaImageClass;
using Belbetix.WinMoSquare.WinMobile.Properties;
using mirabyte.Mobile.TouchControls;
using mirabyte.Mobile.TouchControls.Dialogs;
namespace Belbetix.WinMoSquare.WinMobile.Controllers
{
    public class SplashController
    {
        private readonly ITouchForm _form;
        /// <summary>
        /// Counts Toggle calls starting at 0, and is read only at 5 (play one slide) and 10
        /// (finish).
        /// </summary>
        private int _index;
        public SplashController(ITouchForm form)
        {
            AudioHelper.Play(AudioHelper.Sound.Intro);
            _form = form;
            _form.PictureBox.BringToFront();
            _form.TitleBar.Visible = false;
            _form.TouchListBox.Visible = false;
            _form.ButtonBar.Visible = false;
            _form.SetInputEnabled(false);
            // Empty labels and null handlers leave the soft menu with nothing to do while the
            // splash runs.
            _form.SetMenu("", "", null, null);
        }
        public void Toggle()
        {
            _form.PictureBox.Visible = true;
            // A new Graphics is made on each call and disposed at the end of Toggle, so none is
            // kept between calls.
            Graphics graphics = _form.PictureBox.CreateGraphics();
            if (ResolutionHelper.IsResolutionVga() == true)
            {
                if (_index == 5)
                {
                    // Next(0, 4) returns 0 to 3, so each of the four cases is equally likely and
                    // the default branch never runs.
                    int random = new Random().Next(0, 4);
                    switch (random)
                    {
                        case 0:
                            {
                                SlideAnimator slideAnimator = new SlideAnimator(ResourcesCommon.belbetix, ResourcesCommon.splash01, graphics);
                                slideAnimator.Animate(SlideAnimator.SlideDirection.Up);
                            }
                            break;
                        case 1:
                            {
                                SlideAnimator slideAnimator = new SlideAnimator(ResourcesCommon.splash01, ResourcesCommon.splash02, graphics);
                                slideAnimator.Animate(SlideAnimator.SlideDirection.Up);
                            }
                            break;
                        case 2:
                            {
                                SlideAnimator slideAnimator = new SlideAnimator(ResourcesCommon.splash02, ResourcesCommon.splash03, graphics);
                                slideAnimator.Animate(SlideAnimator.SlideDirection.Up);
                            }
                            break;
                        case 3:
                            {
                                SlideAnimator slideAnimator = new SlideAnimator(ResourcesCommon.splash03, ResourcesCommon.splash04, graphics);
                                slideAnimator.Animate(SlideAnimator.SlideDirection.Down);
                            }
                            break;

                        default:
                            break;
                    }
                }
                // Done is reached on the eleventh call, when _index is 10. Because _index still
                // increments afterwards, later calls match neither 5 nor 10.
                if (_index == 10)
                {
                    Done();
                }
            }
            else
            {
				// Screens that are not VGA use the same source images as the branch above, but
				// each target image is its qvga variant.
				if (_index == 5)
                {
                    int random = new Random().Next(0, 4);
                    switch (random)
                    {
                        case 0:
                            {
                                SlideAnimator slideAnimator = new SlideAnimator(ResourcesCommon.belbetix, ResourcesCommon.splash01qvga, graphics);
                                slideAnimator.Animate(SlideAnimator.SlideDirection.Up);
                            }
                            break;
                        case 1:
                            {
                                SlideAnimator slideAnimator = new SlideAnimator(ResourcesCommon.splash01, ResourcesCommon.splash02qvga, graphics);
                                slideAnimator.Animate(SlideAnimator.SlideDirection.Up);
                            }
                            break;
                        case 2:
                            {
                                Thread.Sleep(100);
                                SlideAnimator slideAnimator = new SlideAnimator(ResourcesCommon.splash02, ResourcesCommon.splash03qvga, graphics);
                                slideAnimator.Animate(SlideAnimator.SlideDirection.Up);
                            }
                            break;
                        case 3:
                            {
                                Thread.Sleep(100);
                                SlideAnimator slideAnimator = new SlideAnimator(ResourcesCommon.splash03, ResourcesCommon.splash04qvga, graphics);
                                slideAnimator.Animate(SlideAnimator.SlideDirection.Down);
                            }
                            break;

                        default:
                            break;
                    }
                }
                if (_index == 10)
                {
                    Done();
                }
            }
            // The Graphics is disposed only after Done has run, so within this call it outlives
            // the switch to the sign-in screen.
            graphics.Dispose();
            _index++;
        }
        public void Done()
        {
            // The timer is disabled before the connection check, so it stays off while the retry
            // dialog is shown.
            _form.TimerToggle.Enabled = false;
            if (Utilities.HasConnection())
            {
                _form.PictureBox.SendToBack();
                _form.PictureBox.Visible = false;
                _form.TitleBar.Visible = true;
                _form.TouchListBox.Visible = true;
                _form.ButtonBar.Visible = true;
                // The sign-in controller and an empty Venue are set before _form.LoadData is
                // called, so loading starts with that controller and no venue carried over.
                _form.FormController = FormHelper.CreateFormController(_form, FormName.FormSignIn);
                _form.Venue = new Venue();
                _form.LoadData(TouchHelper.SlideLeft);
            }
            else
            {
                // A result of 1 exits the application. Any other result calls Done again, so the
                // dialog repeats until a connection is found or 1 is returned.
                int result = (int)GlassDialog.ShowDialog("WinMoSquare", "Unable to connect to foursquare.com.", "Exit", "Retry");
                if (result == 1)
                {
					FormHelper.ApplicationExit();
                }
                else
                {
                    Done();
                }
            }
        }
    }
}
