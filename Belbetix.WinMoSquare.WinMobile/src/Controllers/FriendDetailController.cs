/*
 * Shows the profile of the user given by AppSettings.CurrentUser as a touch list. A name row and a
 * badges row always appear; text, email, call, check-in and map rows appear only when the fetched
 * user has the data for them. LoadData sets up the bars and menu and calls LoadItems, which
 * fetches the user and fills the list, or falls back to the main form when nothing comes back. A
 * photo download goes through WebImage, and its ImageReady event is marshalled to the list box's
 * thread before the name row's icon is set. Each row's Tag is a Result, which ItemClick switches
 * on to launch a URI or move the form to another controller.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using mirabyte.Mobile.TouchControls;
using mirabyte.Mobile.TouchControls.Dialogs;
using Belbetix.WinMoSquare.Entities;
using Belbetix.WinMoSquare.Helpers;
using Belbetix.WinMoSquare.WinMobile.Helpers;
using Belbetix.WinMoSquare.WinMobile.Interfaces;

namespace Belbetix.WinMoSquare.WinMobile.Controllers
{
    /// <summary>
    /// One instance drives one ITouchForm. Navigation replaces _form.FormController with a new
    /// controller from FormHelper.CreateFormController rather than reusing this one.
    /// </summary>
    public class FriendDetailController : IFormController
    {
        private readonly ITouchForm _form;

        public FriendDetailController(ITouchForm form)
        {
            _form = form;
        }

        public void LoadData(SlideAnimator.SlideDirection slideDirection)
        {
            // ReturnToMain only picks the title. The rows are built the same way in both cases.
            if (_form.ReturnToMain)
                _form.TitleBar.TitleText = "Profile Detail";
            else
                _form.TitleBar.TitleText = "Friend Detail";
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
            // The button bar gets its images but stays hidden, so only the title bar buttons and
            // the soft-key menu act on this screen.
            _form.ButtonBar.Visible = false;

            // LoadItems may itself switch the form to the main controller and reload it. The steps
            // after this call still run once it returns, so the input, menu and sound settings
            // below are applied on top of that reload.
            LoadItems(slideDirection);
            _form.SetInputEnabled(false);

        	// The Back soft key reads _form.FormController when it is pressed, not now. It calls
        	// TitleLeftClick on whichever controller is current at that moment.
        	_form.SetMenu("", "Back",
        		null,
        		delegate { _form.FormController.TitleLeftClick(); });

            AudioHelper.Play(AudioHelper.Sound.Home);
        }

        private void LoadItems(SlideAnimator.SlideDirection slideDirection)
        {
            // The cursor is reset before the dialog on the empty path and again in finally, so it
            // does not stay busy while the dialog waits or after an exception.
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                var user = FoursquareHelper.GetUser(AppSettings.CurrentUser, true, true);
                // Only a null user leads to the fallback. A user with no photo, phone or check-in
                // still gets the name and badges rows.
                if (user == null)
                {
                    _form.TouchListBox.Items.Clear();
                    Cursor.Current = Cursors.Default;
                    // The Basic theme refreshes in place. Other themes animate in the requested
                    // direction.
                    if (FormHelper.CurrentTheme == ThemeName.BasicTheme) _form.TouchListBox.UpdateList();
                    else _form.TouchListBox.UpdateList(slideDirection, false);
                    // Once the dialog is dismissed, the form is handed to a fresh main controller
                    // and reloaded sliding right.
                    GlassDialog.ShowDialog("WinMoSquare", "There is no friend detail information to display.", "OK");
                    _form.FormController = FormHelper.CreateFormController(_form, FormName.FormMain);
                    _form.LoadData(TouchHelper.SlideRight);
                }
                else
                {
                    string fileName = null;
                    var name = string.Format("{0} {1}", FS.UserGetFirstName(user), FS.UserGetLastName(user));
                    var subtext = string.Empty;
                    var venueName = string.Empty;
                    var venueAddress = string.Empty;
                    Venue venue = null;

                    // When GetImage returns a non-null file name, it becomes the name row's icon
                    // straight away below. Otherwise the row keeps its default icon unless
                    // ImageReady supplies one later.
                    if ((!string.IsNullOrEmpty(user.photo)))
                    {
                        var webImage = new WebImage();
                        webImage.ImageReady += WebImageImageReady;
                        webImage.ImageFailed += webImage_ImageFailed;
                        fileName = webImage.GetImage(user.photo, true);
                    }

                    // Without a check-in, subtext and the venue fields stay empty or null, and the
                    // venue fields also stay so when the check-in has no venue. These values
                    // decide which rows are added further down.
                    if (FS.UserHasCheckIn(user))
                    {
                        subtext = string.Format("Last Seen: {0}", Utilities.GetElapsedText(FS.UserGetCheckInGetCreatedDate(user)));
                        if (FS.UserHasCheckInHasVenue(user))
                        {
                            venueName = string.Format("{0}", FS.UserGetCheckInGetVenueGetName(user));
                            venueAddress = string.Format("{0}", FS.UserGetCheckInGetVenueGetAddress(user));
                            venue = FS.UserGetCheckInGetVenue(user);
                        }
                    }
                    // Rows are added in a fixed order and the name row is always first, which is
                    // why index 0 is used for its icon.
                    _form.TouchListBox.Items.Clear();
                    var touchHelper = new TouchHelper();
                    touchHelper.AddMenuItem(_form.TouchListBox, name, subtext, "blank_boy",
                                            true, "Button_Back", false, false, "Name",
                                            new Result { ResultType = ResultType.Name, Title = name, Subtext = subtext });
            		if (fileName != null) _form.TouchListBox.Items[0].ItemIcon = fileName;
                    touchHelper.AddMenuItem(_form.TouchListBox, "Badges", "Click to see user's badges", "badge",
                        true, "icon_cat", true, true, "Badges", new Result { ResultType = ResultType.Badges });

                    if (!string.IsNullOrEmpty(user.phone))
                    {
                        // The row shows the formatted number, but the Result keeps the phone value
                        // from the user accessor, and that value goes into the sms: URI in
                        // ItemClick.
                        touchHelper.AddMenuItem(_form.TouchListBox, "Text", Utilities.FormatPhoneNumber(user.phone), "text",
                                                true, "Button_Back", false, false, "Text", new Result
                                                {
                                                    ResultType = ResultType.Text,
                                                    Title = "Text",
                                                    Subtext = FS.UserGetPhone(user)
                                                });
                    }

                    if (!string.IsNullOrEmpty(user.email))
                    {
                        touchHelper.AddMenuItem(_form.TouchListBox, "Email", user.email, "email",
                                                true, "Button_Back", false, false, "Email", new Result
                                                {
                                                    ResultType = ResultType.Email,
                                                    Title = "Email",
                                                    Subtext = FS.UserGetEmail(user)
                                                });
                    }

                    // The Text and Call rows rest on the same phone check, so they appear together
                    // or not at all.
                    if (!string.IsNullOrEmpty(user.phone))
                    {
                        touchHelper.AddMenuItem(_form.TouchListBox, "Call", Utilities.FormatPhoneNumber(user.phone), "call",
                                                true, "Button_Back", false, false, "Call", new Result
                                                {
                                                    ResultType = ResultType.Call,
                                                    Title = "Call",
                                                    Subtext = FS.UserGetPhone(user)
                                                });
                    }

                    if (venue != null)
                    {
                        // The trailing created value is passed as the timestamp, so the subtext
                        // becomes "Last Seen: " plus the elapsed text, followed by the venue name.
                        // Tag holds the Venue object that ItemClick hands to the check-in
                        // controller.
                        touchHelper.AddMenuItem(_form.TouchListBox, "Check In", venue.name, "map",
                                                true, "icon_cat", true, true, "CheckIn", new Result
                                                {
                                                    ResultType = ResultType.Venue,
                                                    Title = venueName,
                                                    Subtext = venueAddress,
                                                    Tag = venue
                                                }, user.checkin.created);
                    }

                    // Map Address depends on the formatted venue name, not on venue. It is left
                    // out when there is no venue or the name formats to an empty string.
                    if (!string.IsNullOrEmpty(venueName))
                    {
                        touchHelper.AddMenuItem(_form.TouchListBox, "Map Address", venueName, "map",
                                                true, "icon_cat", true, false, "MapAddress", new Result
                                                {
                                                    ResultType = ResultType.Address,
                                                    Title = venueName,
                                                    Subtext = venueAddress
                                                });
                    }

                    if (FormHelper.CurrentTheme == ThemeName.BasicTheme) _form.TouchListBox.UpdateList();
                    else _form.TouchListBox.UpdateList(slideDirection, false);
                }
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        void webImage_ImageFailed(Exception ex, object tag)
        {
        }

        /// <summary>
        /// Every row's Tag is cast to Result, which holds while this controller's list is shown
        /// because each row LoadItems adds carries one. The tag argument is not used; the icon goes
        /// to the Name row.
        /// </summary>
        public void ImageReadyMethod(string fileName, object tag)
        {
            foreach (TouchListBox.TouchListItem item in _form.TouchListBox.Items)
            {   
            	var result = (Result)item.Tag;
                if (result.ResultType == ResultType.Name)
                {
                    item.ItemIcon = fileName;
                }
            }
            _form.TouchListBox.UpdateList();
        }

        public delegate void ImageReadyDelegate(string fileName, object tag);

        /// <summary>
        /// ImageReady may be raised off the UI thread. Control.Invoke runs ImageReadyMethod on the
        /// thread that owns the list box and waits until it returns.
        /// </summary>
        void WebImageImageReady(string fileName, object tag)
        {
            var command = new ImageReadyDelegate(ImageReadyMethod);
            _form.TouchListBox.Invoke(command, new[] { fileName, tag });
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

        /// <summary>
        /// selectedIndex must be a valid row index. A Name row matches no case, so tapping it does
        /// nothing.
        /// </summary>
        public void ItemClick(int selectedIndex)
        {
            var item = _form.TouchListBox.Items[selectedIndex];
            var result = (Result)item.Tag;
            switch (result.ResultType)
            {
                case ResultType.Text:
                    // The sms:, mailto: and tel: URIs are passed to Process.Start, which leaves it
                    // to the device's registered handler for that scheme to open them.
                    Process.Start(string.Format("sms:{0}", result.Subtext), null);
                    break;
                case ResultType.Email:
                    Process.Start(string.Format("mailto:{0}", result.Subtext), null);
                    break;
                case ResultType.Call:
                    Process.Start(string.Format("tel:{0}", result.Subtext), null);
                    break;
                case ResultType.Address:
                    // Title and Subtext are joined with a space and escaped as one query value.
                    // For example, Title "A" and Subtext "B" become "A%20B".
                    Process.Start(string.Format("http://www.bing.com/maps/?q={0}", Uri.EscapeDataString(result.Title + " " + result.Subtext)), null);
                    break;
                case ResultType.Venue:
                    // The new controller is installed and the Venue assigned before LoadData, so
                    // the venue is already on the form when the check-in screen loads.
                    _form.FormController = FormHelper.CreateFormController(_form, FormName.FormCheckIn);
                    _form.Venue = result.Tag as Venue;
                    _form.LoadData(TouchHelper.SlideRight);
                    break;
                case ResultType.Badges:
                    // Badges slides left, while check-in and the fallback to main slide right.
                    _form.FormController = FormHelper.CreateFormController(_form, FormName.FormBadges);
                    _form.LoadData(TouchHelper.SlideLeft);
                    break;
            }
        }

        /// <summary>
        /// Both soft-key handlers go back, the same as the title bar's back button.
        /// </summary>
        public void MenuLeftClick()
        {
            FormHelper.NavigateBackwards(_form);
        }

        public void MenuRightClick()
        {
            FormHelper.NavigateBackwards(_form);
        }

        public void Search(string query)
        {
        }
    }
}
