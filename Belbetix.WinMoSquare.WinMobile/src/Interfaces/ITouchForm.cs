/*
 * Surface a touch form exposes to the controller driving it. BadgesController, for example, uses
 * its title bar, list box, button bar, SetMenu and SetInputEnabled. Beyond the shared controls,
 * the form carries panels for sign-in, check-in, venue search and venue creation. It also holds
 * the selected venue and check-in, the current user and location, an input panel, a stack of
 * FormName values and a ReturnToMain flag.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using mirabyte.Mobile.TouchControls;
using Belbetix.Location;
using Belbetix.WinMoSquare.Entities;
using Belbetix.WinMoSquare.WinMobile.Controllers;
using Belbetix.WinMoSquare.WinMobile.Controls.belbetix;
using Belbetix.WinMoSquare.WinMobile.Helpers;

namespace Belbetix.WinMoSquare.WinMobile.Interfaces
{
    public interface ITouchForm
    {
        Form Form { get; set; }
        TitleBar TitleBar { get; set; }
        TouchListBox TouchListBox { get; set; }
        ButtonBar ButtonBar { get; set; }
        IFormController FormController { get; set; }

        SplashController SplashController { get; set; }

        SearchVenuePanel SearchVenuePanel { get; set; }
        Timer GpsStatus { get; set; }

        SignInPanel SignInPanel { get; set; }
        CheckInPanel CheckInPanel { get; set; }
        AddVenuePanel AddVenuePanel { get; set; }

        PictureBox PictureBox { get; set; }
        Timer TimerToggle { get; set; }

        Venue Venue { get; set; }
        CheckIn CheckIn { get; set; }

        InputPanel InputPanel { get; set; }

        User CurrentUser { get; set; }

        bool ReturnToMain { get; set; }
        Stack<FormName> FormStack { get; set; }

        FormWindowState WindowState { get; set; }

        void Close();
        void Dispose();

        void LoadData(SlideAnimator.SlideDirection slideDirection);

        string SignIn();
        GeoLocation CurrentLocation { get; set; }
        void UpdateLocation();

        /// <summary>
        /// Takes the left and right soft-key labels, then their actions in the same order;
        /// BadgesController passes null for the left action and an empty left label.
        /// </summary>
        void SetMenu(string left, string right, System.Action leftAction, System.Action rightAction);
        void SetInputEnabled(bool enabled);
    }
}
