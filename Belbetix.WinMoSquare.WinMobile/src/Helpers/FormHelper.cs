/*
 * Holds the application-wide theme and the navigation between the screens of a touch form. The
 * theme is the static CurrentTheme, which is Basic until Initialize maps the saved setting.
 * RefreshTheme applies the theme to a form's bars and list, and controllers also read it to choose
 * list animation. Navigation keeps a stack of FormName values on the form. CreateFormController
 * builds the controller for a name and by default pushes that name, NavigateBackwards pops and
 * rebuilds the previous controller without pushing, and NavigateHome clears the stack down to the
 * main screen. After each swap the form's LoadData runs with a slide direction, which is right for
 * going back or home.
 */
using System.Windows.Forms;
using mirabyte.Mobile.TouchControls;
using Microsoft.WindowsCE.Forms;
using System.Drawing;
using Belbetix.WinMobile.Helpers;
using Belbetix.WinMoSquare.WinMobile.Interfaces;
using Belbetix.WinMoSquare.WinMobile.Controllers;
using Belbetix.WinMoSquare.WinMobile.Properties;
using Belbetix.WinMoSquare.Entities;

namespace Belbetix.WinMoSquare.WinMobile.Helpers
{
    public class FormHelper
    {
        /// <summary>
        /// Static and shared, so every form and controller sees the same theme.
        /// </summary>
        public static ThemeName CurrentTheme { get; set; }

        static FormHelper()
        {
            // Basic applies until Initialize runs.
            CurrentTheme = ThemeName.BasicTheme;
        }	

        /// <summary>
        /// Reads the application` settings and sets the correct theme
        /// </summary>
        public static void Initialize()
        {
            // The setting is matched exactly against these labels; a null or unrecognised value
            // falls to LightVga, not to the Basic default of the static constructor.
            switch (AppSettings.CurrentTheme)
            {
                case "Basic":
                    CurrentTheme = ThemeName.BasicTheme;
                    break;
                case "Dark":
                    CurrentTheme = ThemeName.DarkTheme;
                    break;
                case "Dark VGA":
                    CurrentTheme = ThemeName.DarkVgaTheme;
                    break;
                case "Light":
                    CurrentTheme = ThemeName.LightTheme;
                    break;
                case "Light VGA":
                    CurrentTheme = ThemeName.LightVgaTheme;
                    break;
                default:
                    CurrentTheme = ThemeName.LightVgaTheme;
                    break;
            }
        }
        

        /// <summary>
        /// Returns the CurrentTheme's display name
        /// </summary>
        public static string GetThemeDisplayName()
        {
            return GetThemeDisplayName(CurrentTheme);
        }


        /// <summary>
        /// Returns the specific theme's display name
        /// </summary>
        public static string GetThemeDisplayName(ThemeName themeName)
        {
            // A theme value without a case below returns this empty string.
            string result = string.Empty;

            // The names are the same strings Initialize accepts, so a display name stored back
            // into the setting selects the same theme.
            switch (themeName)
            {
                case ThemeName.BasicTheme:
                    result = "Basic";
                    break;
                case ThemeName.DarkTheme:
                    result = "Dark";
                    break;
                case ThemeName.DarkVgaTheme:
                    result = "Dark VGA";
                    break;
                case ThemeName.LightTheme:
                    result = "Light";
                    break;
                case ThemeName.LightVgaTheme:
                    result = "Light VGA";
                    break;
            }

            return result;
        }


        /// <summary>
        /// Refresh the specified form's theme
        /// </summary>
        /// <param name="form"></param>
        public static void RefreshTheme(ITouchForm form)
        {

			// Row height doubles on VGA, 50 to 100, and is set before the theme switch so it
			// applies even when the theme has no case.
			if(
				ResolutionHelper.IsResolutionVga()
			){
				
				form.TouchListBox.ItemHeight = 100;
				
			}else{
				
				form.TouchListBox.ItemHeight = 50;
				
			}
			
            switch (CurrentTheme)
            {
                // Basic hides both bars and leaves the window unmaximized; bar heights and images
                // are still assigned, using the LightVga images and list colours.
                case ThemeName.BasicTheme:
                    form.TitleBar.Visible = false;
                    form.ButtonBar.Visible = false;
                    form.WindowState = FormWindowState.Normal;
                    
					if(
						ResolutionHelper.IsResolutionVga()
					){
						
						// In every theme the VGA bar heights are twice the others; for example the
						// title bar is 72 here against 36.
						form.TitleBar.Height = 72;
						form.ButtonBar.Height = 80;
						
					}else{
						
						form.TitleBar.Height = 36;
						form.ButtonBar.Height = 40;					
						
					}
					
					form.TitleBar.BackgroundImage = ResourcesLightVga.titleBar;
                    form.ButtonBar.BackgroundImage = ResourcesLightVga.buttonBar;

                    form.TouchListBox.Font = new Font("Tahoma", 9, FontStyle.Regular);
                    form.TouchListBox.ItemBackgroundColor = Color.FromArgb(201, 220, 233);
                    form.TouchListBox.ItemBackgroundColor2 = Color.Gainsboro;
                    form.TouchListBox.ItemBackgroundColorSelected = Color.Firebrick;
                    form.TouchListBox.TextColor = Color.Black;
                    form.TouchListBox.TextColorSelected = Color.White;
                    form.TouchListBox.SubTextColor = Color.Gray;
                    form.TouchListBox.SubTextColorSelected = Color.White;
                    break;

                // Light is the only theme whose title and button bars share one height: 100 on
                // VGA, 50 otherwise.
                case ThemeName.LightTheme:
                    form.TitleBar.Visible = true;
                    form.ButtonBar.Visible = true;
                    form.WindowState = FormWindowState.Maximized;
                    
					if(
						ResolutionHelper.IsResolutionVga()
					){
						
						form.TitleBar.Height = 100;
						form.ButtonBar.Height = 100;
						
					}else{
						
						form.TitleBar.Height = 50;
						form.ButtonBar.Height = 50;					
						
					}					

                    form.TitleBar.BackgroundImage = ResourcesLight.titleBar;
                    form.ButtonBar.BackgroundImage = ResourcesLight.buttonBar;

                    form.TouchListBox.Font = new Font("Tahoma", 9, FontStyle.Regular);
                    form.TouchListBox.ItemBackgroundColor = Color.FromArgb(201, 220, 233);
                    form.TouchListBox.ItemBackgroundColor2 = Color.Gainsboro;
                    form.TouchListBox.ItemBackgroundColorSelected = Color.Firebrick;
                    form.TouchListBox.TextColor = Color.Black;
                    form.TouchListBox.TextColorSelected = Color.White;
                    form.TouchListBox.SubTextColor = Color.Gray;
                    form.TouchListBox.SubTextColorSelected = Color.White;
                    break;

                // Dark uses a shorter title bar, 64 or 32, a bold font and white for both
                // alternating rows; selected text stays black and subtext stays gray.
                case ThemeName.DarkTheme:
                    form.TitleBar.Visible = true;
                    form.ButtonBar.Visible = true;
                    form.WindowState = FormWindowState.Maximized;
                    
					if(
						ResolutionHelper.IsResolutionVga()
					){
						
						form.TitleBar.Height = 64;
						form.ButtonBar.Height = 80;
						
					}else{
						
						form.TitleBar.Height = 32;
						form.ButtonBar.Height = 40;					
						
					}					
					
					form.TitleBar.BackgroundImage = ResourcesDark.titleBar;
                    form.ButtonBar.BackgroundImage = ResourcesDark.buttonBar;

                    form.TouchListBox.Font = new Font("Tahoma", 9, FontStyle.Bold);
                    form.TouchListBox.ItemBackgroundColor = Color.White;
                    form.TouchListBox.ItemBackgroundColor2 = Color.White;
                    form.TouchListBox.ItemBackgroundColorSelected = Color.FromArgb(248, 200, 48);
                    form.TouchListBox.TextColor = Color.Black;
                    form.TouchListBox.TextColorSelected = Color.Black;
                    form.TouchListBox.SubTextColor = Color.Gray;
                    form.TouchListBox.SubTextColorSelected = Color.Gray;
                    break;
                // Same bar sizes and list styling as Basic, but with both bars shown and the
                // window maximized.
                case ThemeName.LightVgaTheme:
                    form.TitleBar.Visible = true;
                    form.ButtonBar.Visible = true;
                    form.WindowState = FormWindowState.Maximized;

                    
					if(
						ResolutionHelper.IsResolutionVga()
					){
						
						form.TitleBar.Height = 72;
						form.ButtonBar.Height = 80;
						
					}else{
						
						form.TitleBar.Height = 36;
						form.ButtonBar.Height = 40;					
						
					}
					
					form.TitleBar.BackgroundImage = ResourcesLightVga.titleBar;
                    form.ButtonBar.BackgroundImage = ResourcesLightVga.buttonBar;

                    form.TouchListBox.Font = new Font("Tahoma", 9, FontStyle.Regular);
                    form.TouchListBox.ItemBackgroundColor = Color.FromArgb(201, 220, 233);
                    form.TouchListBox.ItemBackgroundColor2 = Color.Gainsboro;
                    form.TouchListBox.ItemBackgroundColorSelected = Color.Firebrick;
                    form.TouchListBox.TextColor = Color.Black;
                    form.TouchListBox.TextColorSelected = Color.White;
                    form.TouchListBox.SubTextColor = Color.Gray;
                    form.TouchListBox.SubTextColorSelected = Color.White;
                    break;
                // DarkVga takes Dark's list styling with LightVga's bar heights and its own bar
                // images.
                case ThemeName.DarkVgaTheme:
                    form.TitleBar.Visible = true;
                    form.ButtonBar.Visible = true;
                    form.WindowState = FormWindowState.Maximized;

                    
					if(
						ResolutionHelper.IsResolutionVga()
					){
						
						form.TitleBar.Height = 72;
						form.ButtonBar.Height = 80;
						
					}else{
						
						form.TitleBar.Height = 36;
						form.ButtonBar.Height = 40;					
						
					}
					
					form.TitleBar.BackgroundImage = ResourcesDarkVga.titleBar;
                    form.ButtonBar.BackgroundImage = ResourcesDarkVga.buttonBar;

                    form.TouchListBox.Font = new Font("Tahoma", 9, FontStyle.Bold);
                    form.TouchListBox.ItemBackgroundColor = Color.White;
                    form.TouchListBox.ItemBackgroundColor2 = Color.White;
                    form.TouchListBox.ItemBackgroundColorSelected = Color.FromArgb(248, 200, 48);
                    form.TouchListBox.TextColor = Color.Black;
                    form.TouchListBox.TextColorSelected = Color.Black;
                    form.TouchListBox.SubTextColor = Color.Gray;
                    form.TouchListBox.SubTextColorSelected = Color.Gray;
                    break;
            }
        }


        /// <summary>
        /// Exit the application.
        /// </summary>
        public static void ApplicationExit()
        {
            // The cache is saved before the exit sound and Application.Exit, while the application
            // is still running.
            CacheHelper.SaveCache();

            AudioHelper.Play(AudioHelper.Sound.Outro);
            System.Windows.Forms.Application.Exit();
        }
		
		
        /// <summary>
        /// Navigate to the Main form and reset the FormStack
        /// </summary>
        public static void NavigateHome(ITouchForm touchForm)
        {
            // After the clear, CreateFormController pushes FormMain, so the stack holds only the
            // main screen.
            touchForm.FormStack.Clear();
            touchForm.FormController = CreateFormController(touchForm, FormName.FormMain);
            touchForm.LoadData(TouchHelper.SlideRight);
        }

        /// <summary>
        /// Navigate backwards on the FormStack and pop the current form from the form stack 
        /// </summary>
        public static void NavigateBackwards(ITouchForm touchForm)
        {
            // The root entry is never popped, so Back on the first screen is a no-op.
            if (touchForm.FormStack.Count == 1)
            {
                // do nothing if this is the first form on the stack (currently main)
                return;
            }

            // Example: with the stack holding Main, Settings, CheckGps, the pop removes CheckGps,
            // Peek gives Settings, and a SettingsController is built without a push, leaving Main,
            // Settings.
            touchForm.FormStack.Pop();
            touchForm.FormController = CreateFormController(touchForm, touchForm.FormStack.Peek(), false);
            touchForm.LoadData(TouchHelper.SlideRight);
        }


        /// <summary>
        /// Creates a FormController for a specific form and pushes it on the FormStack
        /// </summary>
        public static IFormController CreateFormController(ITouchForm touchForm, FormName formName)
        {
            // Forward navigation: the new screen's name goes on top of the stack.
            return CreateFormController(touchForm, formName, true);
        }


        /// <summary>
        /// Creates a FormController for a specific form and based on the setting pushes it on the FormStack
        /// </summary>
        public static IFormController CreateFormController(ITouchForm touchForm, FormName formName, bool pushOnStack)
        {
            // It stays null for FormSplash and for any name without a case, so callers then
            // receive null.
            IFormController formController = null;

            switch (formName)
            {
                case FormName.FormCheckIn:
                    formController = new CheckInController(touchForm);
                    break;
                case FormName.FormFriends:
                    formController = new FriendsController(touchForm);
                    break;
                case FormName.FormFriendCheckIn:
                    formController = new FriendCheckInController(touchForm);
                    break;
                case FormName.FormFriendDetail:
                    formController = new FriendDetailController(touchForm);
                    break;
                case FormName.FormMain:
                    formController = new MainController(touchForm);
                    break;
                case FormName.FormNearby:
                    formController = new NearbyController(touchForm);
                    break;
                case FormName.FormAddVenue:
                    formController = new AddVenueController(touchForm);
                    break;
                case FormName.FormVenueDetail:
                    formController = new VenueDetailController(touchForm);
                    break;
                case FormName.FormSignIn:
                    formController = new SignInController(touchForm);
                    break;
                case FormName.FormSplash:
                    formController = null;
                    break;
                case FormName.FormSettings:
                    formController = new SettingsController(touchForm);
                    break;
                case FormName.FormSelectTheme:
                    formController = new SelectThemeController(touchForm);
                    break;
                case FormName.FormEnableSound:
                    formController = new EnableSoundController(touchForm);
                    break;
                case FormName.FormCheckGpsStatus:
                    formController = new CheckGpsController(touchForm);
                    break;
                case FormName.FormSearchVenue:
                    formController = new SearchVenueController(touchForm);
                    break;
                case FormName.FormBadges:
                    formController = new BadgesController(touchForm);
                    break;
                case FormName.FormAbout:
                    formController = new AboutController(touchForm);
                    break;
                case FormName.FormCheckInDetail:
                    formController = new CheckInDetailController(touchForm);
                    break;
            }

            // The name is pushed even when the controller is null; NavigateBackwards passes false
            // because the name it rebuilds is already on top.
            if (pushOnStack)
            {
                touchForm.FormStack.Push(formName);
            }

            return formController;
        }

    }
}
