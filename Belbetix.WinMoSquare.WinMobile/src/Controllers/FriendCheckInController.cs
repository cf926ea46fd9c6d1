/*
 * Shows a touch list of friends' check-ins, fetched near the device's current location when one is
 * known. LoadData themes the title and button bars, refreshes the location and then calls
 * LoadItems, which fills the list with up to 50 rows, each tagged with its user id, and starts
 * photo downloads. A finished download goes through WebImageImageReady, which hands the file name
 * to ImageReadyMethod on the list box's thread so the matching rows get their icon. Tapping a row
 * stores its user id in AppSettings.CurrentUser and swaps the form to the friend detail
 * controller, the back buttons and menu keys navigate backwards, and the title's right button
 * exits the application.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Belbetix.WinMoSquare.Entities;
using Belbetix.WinMoSquare.WinMobile.Helpers;
using Belbetix.WinMoSquare.WinMobile.Interfaces;
using mirabyte.Mobile.TouchControls;
using mirabyte.Mobile.TouchControls.Dialogs;
using Belbetix.WinMoSquare.Helpers;

namespace Belbetix.WinMoSquare.WinMobile.Controllers
{
  public class FriendCheckInController : IFormController
  {
    private readonly ITouchForm _form;

    public FriendCheckInController(ITouchForm form)
    {
      _form = form;
    }

    /// <summary>
    /// Order matters here: the location is stored in _form.CurrentLocation before LoadItems runs,
    /// because LoadItems reads it to choose between the nearby query and the one without
    /// coordinates.
    /// </summary>
    public void LoadData(SlideAnimator.SlideDirection slideDirection)
    {
      _form.TitleBar.TitleText = "Friends";
      _form.TitleBar.ResourceAssembly = GetType().Assembly;
      _form.TitleBar.LeftButtonImage = Utilities.GetThemeResourcePath("Button_Back");
      _form.TitleBar.LeftButtonImageDown = Utilities.GetThemeResourcePath("Button_Back_Down");
      _form.TitleBar.RightButtonImage = Utilities.GetThemeResourcePath("Button_Exit");
      _form.TitleBar.RightButtonImageDown = Utilities.GetThemeResourcePath("Button_Exit_Down");
      _form.TitleBar.LeftButtonShow = true;

      _form.ButtonBar.ResourceAssembly = GetType().Assembly;
      _form.ButtonBar.LeftButtonImage = Utilities.GetThemeResourcePath("Button_Back2");
      _form.ButtonBar.LeftButtonImageDown = Utilities.GetThemeResourcePath("Button_Back2_Down");
      _form.ButtonBar.RightButtonImage = Utilities.GetThemeResourcePath("Button_Cancel");
      _form.ButtonBar.RightButtonImageDown = Utilities.GetThemeResourcePath("Button_Cancel_Down");
      _form.ButtonBar.RightButtonShow = false;
      _form.ButtonBar.LeftButtonShow = true;

      _form.ButtonBar.Visible = false;

      // The soft key goes through _form.FormController at click time, so it reaches whichever
      // controller the form holds then, not necessarily this one.
      _form.SetMenu("", "Back", null, () => _form.FormController.TitleLeftClick());

      // This wait cursor covers only the location lookup; LoadItems sets and clears its own.
      Cursor.Current = Cursors.WaitCursor;
      _form.UpdateLocation();
      _form.CurrentLocation = SkyhookHelper.GetLocation();
      Cursor.Current = Cursors.Default;
      LoadItems(slideDirection);

      AudioHelper.Play(AudioHelper.Sound.Home);
    }

    private void LoadItems(SlideAnimator.SlideDirection slideDirection)
    {
      Cursor.Current = Cursors.WaitCursor;
      try
      {
        var log = log4net.LogManager.GetLogger(typeof(Program));

        // When no location is known, GetCheckIns is called without coordinates.
        IList<CheckIn> checkInList = _form.CurrentLocation != null
          ? FoursquareHelper.GetCheckIns(_form.CurrentLocation.Latitude, _form.CurrentLocation.Longitude)
          : FoursquareHelper.GetCheckIns();

        // Only a null result takes this path; an empty but non-null list falls to the else branch
        // and shows an empty list with no message.
        if (checkInList == null)
        {
          _form.TouchListBox.Items.Clear();
          // The Basic theme redraws without animation; other themes slide in from slideDirection.
          if (FormHelper.CurrentTheme == ThemeName.BasicTheme)
          {
            _form.TouchListBox.UpdateList();
          }
          else
          {
            _form.TouchListBox.UpdateList(slideDirection, false);
          }
          GlassDialog.ShowDialog("WinMoSquare", "There are no Check Ins to display.", "OK");
          // After the message the form is handed to the main form's controller and reloaded
          // sliding right, so this controller no longer drives the form.
          _form.FormController = FormHelper.CreateFormController(_form, FormName.FormMain);
          _form.LoadData(TouchHelper.SlideRight);
        }
        else
        {
          _form.TouchListBox.Items.Clear();

          // At most 50 rows are built: a feed of 80 check-ins shows its first 50, and a feed of 12
          // shows all 12.
          TouchHelper touchHelper = new TouchHelper();
          // Items[index] relies on the list having been cleared and AddMenuItem appending exactly
          // one item per check-in, so the item index matches the loop index.
          for (int index = 0; index < Math.Min(checkInList.Count, 50); index++)
          {
            var venueName = FS.CheckInGetVenueGetName(checkInList[index]);
            var display = FS.CheckInGetDisplay(checkInList[index]);
            var userId = FS.CheckInGetUserGetId(checkInList[index]);
            var createdDate = FS.CheckInGetCreatedDate(checkInList[index]);
            var userPhoto = FS.CheckInGetUserGetPhoto(checkInList[index]);

            string imageFullName = null;
            // Rows without a photo keep the blank_boy icon passed to AddMenuItem below.
            if (FS.CheckInHasUserHasPhoto(checkInList[index]))
            {
              WebImage webImage = new WebImage { Tag = userId };
              webImage.ImageReady += WebImageImageReady;
              webImage.ImageFailed += webImage_ImageFailed;
              // Tag carries the user id into the ImageReady callback. A non-null return from
              // GetImage is set as the row icon right after the row is added; any later ImageReady
              // for this download updates rows by that tag.
              imageFullName = webImage.GetImage(userPhoto, true);
            }

            touchHelper.AddMenuItem(_form.TouchListBox, display, null, "blank_boy", true, "icon_cat", true, false,
              "Name", userId, createdDate);

            if (imageFullName != null) _form.TouchListBox.Items[index].ItemIcon = imageFullName;

            if (log.IsInfoEnabled) log.Info(display);
            if (log.IsInfoEnabled) log.Info(venueName);
          }

          if (FormHelper.CurrentTheme == ThemeName.BasicTheme)
          {
            _form.TouchListBox.UpdateList();
          }
          else
          {
            _form.TouchListBox.UpdateList(slideDirection, false);
          }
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
      //Do nothing
    }

    /// <summary>
    /// Matches ImageReadyMethod so that method can be passed to Control.Invoke.
    /// </summary>
    public delegate void ImageReadyDelegate(string fileName, object tag);

    public void ImageReadyMethod(string fileName, object tag)
    {
      // tag is the user id the row was added with, so a list reloaded or replaced since the
      // download started gets the icon only on a row of that user.
      foreach (TouchListBox.TouchListItem item in _form.TouchListBox.Items)
      {
        if (Equals(item.Tag, tag)) item.ItemIcon = fileName;
      }
      // UpdateList(true) redraws after every finished download, even when no row matched the tag.
      _form.TouchListBox.UpdateList(true);
    }

    private void WebImageImageReady(string fileName, object tag)
    {
      ImageReadyDelegate del = ImageReadyMethod;
      // Control.Invoke waits until ImageReadyMethod has run on the list box's owning thread, so
      // the items collection is changed only on that thread.
      _form.TouchListBox.Invoke(del, fileName, tag);
    }

    public void TitleLeftClick()
    {
      FormHelper.NavigateBackwards(_form);
    }

    /// <summary>
    /// Exits the whole application, not just this screen.
    /// </summary>
    public void TitleRightClick()
    {
      Exit();
    }

    private static void Exit()
    {
      FormHelper.ApplicationExit();
    }

    /// <summary>
    /// selectedIndex must be a valid index into the list items. The row's tag is the user id it was
    /// added with; it is stored in AppSettings.CurrentUser before the friend detail controller is
    /// created and loaded sliding left.
    /// </summary>
    public void ItemClick(int selectedIndex)
    {
      _form.ReturnToMain = false;
      var item = _form.TouchListBox.Items[selectedIndex];
      var tag = (string)item.Tag;
      AppSettings.CurrentUser = tag;
      _form.FormController = FormHelper.CreateFormController(_form, FormName.FormFriendDetail);
      _form.LoadData(TouchHelper.SlideLeft);
    }

    public void MenuLeftClick()
    {
      FormHelper.NavigateBackwards(_form);
    }

    /// <summary>
    /// Both menu keys go back, the same as the title's left button.
    /// </summary>
    public void MenuRightClick()
    {
      FormHelper.NavigateBackwards(_form);
    }

    public void Search(string query)
    {

    }

  }
}
