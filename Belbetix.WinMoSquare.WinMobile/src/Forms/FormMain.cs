/*
 * Hosts the single screen and implements ITouchForm by exposing its designer controls through
 * properties that controllers and panels drive. Title bar, button bar and list events go to
 * whichever IFormController is in FormController at that moment, and the soft-key menu items call
 * the actions last passed to SetMenu. The constructor links every panel back to this form, applies
 * the theme, creates the SplashController and starts TimerToggle, whose ticks call
 * SplashController.Toggle. FormController must be assigned before any title bar, button bar or
 * list event arrives, because those handlers call it with no null check.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using mirabyte.Mobile.TouchControls;
using Belbetix.Location;
using Belbetix.WinMoSquare.Entities;
using Belbetix.WinMoSquare.Helpers;
using Belbetix.WinMoSquare.WinMobile.Controllers;
using Belbetix.WinMoSquare.WinMobile.Controls.belbetix;
using Belbetix.WinMoSquare.WinMobile.Helpers;
using Belbetix.WinMoSquare.WinMobile.Interfaces;

namespace Belbetix.WinMoSquare.WinMobile.Forms
{
    /// <summary>
    /// The one form of the program. Its title bar, list, button bar and soft keys are handed to
    /// the current FormController, and the splash runs on TimerToggle until sign-in.
    /// </summary>
    public partial class FormMain : Form, ITouchForm
    {
        /// <summary>
        /// Null until SetMenu runs; the menu handlers skip a null action, so a soft key pressed
        /// before then does nothing.
        /// </summary>
        private Action _leftAction;
        private Action _rightAction;

        public FormMain()
        {
            InitializeComponent();
            // As on the phone, the form covers the screen.
            Bounds = Screen.PrimaryScreen.WorkingArea;

            // These properties are filled from the designer fields after InitializeComponent, so
            // every ITouchForm user reaches the same controls.
            Form = this;
            TitleBar = titleBar;
            TouchListBox = touchListBox;
            ButtonBar = buttonBar;
            SignInPanel = signInPanel;
            CheckInPanel = checkInPanel;
            SearchVenuePanel = searchVenuePanel;
            AddVenuePanel = addVenuePanel;
            PictureBox = pictureBox;
            TimerToggle = timerToggle;
            GpsStatus = timerGpsStatus;
            InputPanel = inputPanel;
            FormStack = new Stack<FormName>();

            // Each panel calls back through TouchForm when a text box gets focus, and
            // AddVenuePanel also reads CurrentLocation through it.
            signInPanel.TouchForm = this;
            checkInPanel.TouchForm = this;
            searchVenuePanel.TouchForm = this;
            addVenuePanel.TouchForm = this;

            FormHelper.RefreshTheme(this);
            SplashController = new SplashController(this);
            // Enabled last, so the first tick, 300 ms later by the designer interval, finds
            // SplashController already set.
            TimerToggle.Enabled = true;
        }

        #region ITouchForm Members

        public Form Form { get; set; }
        public TitleBar TitleBar { get; set; }
        public TouchListBox TouchListBox { get; set; }
        public ButtonBar ButtonBar { get; set; }
        public IFormController FormController { get; set; }
        public SplashController SplashController { get; set; }
        public SearchVenuePanel SearchVenuePanel { get; set; }
        public Timer GpsStatus { get; set; }
        public SignInPanel SignInPanel { get; set; }
        public CheckInPanel CheckInPanel { get; set; }
        public AddVenuePanel AddVenuePanel { get; set; }
        public PictureBox PictureBox { get; set; }
        public Timer TimerToggle { get; set; }
        public Venue Venue { get; set; }
        public CheckIn CheckIn { get; set; }
        public InputPanel InputPanel { get; set; }
        public User CurrentUser { get; set; }
        public bool ReturnToMain { get; set; }
        public Stack<FormName> FormStack { get; set; }
        public GeoLocation CurrentLocation { get; set; }

        public void LoadData(SlideAnimator.SlideDirection slideDirection)
        {
            FormController.LoadData(slideDirection);
        }

        /// <summary>
        /// Takes the sign-in panel's username and password into the settings and asks the server
        /// for that user. Returns "OK", or the server's message.
        /// </summary>
        public string SignIn()
        {
            // Written before the lookup and kept in AppSettings even if it fails; Save is reached
            // only after a successful lookup.
            AppSettings.Username = SignInPanel.Username;
            AppSettings.Password = SignInPanel.Password;
            try
            {
                CurrentUser = FoursquareHelper.GetUser(false, false);
            }
            catch (FoursquareException ex)
            {
                // Only FoursquareException is turned into a message; any other exception reaches
                // the caller.
                return ex.Message;
            }
            AppSettings.Save();
            return "OK";
        }

        public void UpdateLocation()
        {
            CurrentLocation = SkyhookHelper.GetLocation();
        }

        public void SetMenu(string left, string right, Action leftAction, Action rightAction)
        {
            // Each call replaces both labels and both actions, so the screen that called last owns
            // the soft keys.
            menuItemLeft.Text = left;
            menuItemRight.Text = right;
            _leftAction = leftAction;
            _rightAction = rightAction;
        }

        public void SetInputEnabled(bool enabled)
        {
            InputPanel.Enabled = enabled;
        }

        #endregion

        private void menuItemLeft_Click(object sender, EventArgs e)
        {
            if (_leftAction != null)
                _leftAction();
        }

        private void menuItemRight_Click(object sender, EventArgs e)
        {
            if (_rightAction != null)
                _rightAction();
        }

        private void titleBar_LeftButtonClick(object sender, EventArgs e)
        {
            FormController.TitleLeftClick();
        }

        private void titleBar_RightButtonClick(object sender, EventArgs e)
        {
            FormController.TitleRightClick();
        }

        private void buttonBar_LeftButtonClick(object sender, EventArgs e)
        {
            FormController.MenuLeftClick();
        }

        private void buttonBar_RightButtonClick(object sender, EventArgs e)
        {
            FormController.MenuRightClick();
        }

        private void touchListBox_ItemClick(object sender, int index)
        {
            FormController.ItemClick(index);
        }

        private void timerToggle_Tick(object sender, EventArgs e)
        {
            SplashController.Toggle();
        }
    }
}
