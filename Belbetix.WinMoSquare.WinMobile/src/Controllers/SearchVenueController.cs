/*
 * Drives the shared touch form while it shows the venue search panel. LoadData points the title
 * bar at back and exit images, shows an Apply/Cancel button bar and soft menu, clears the query,
 * enables input and brings the panel to the front. Every way out hides the panel, turns off the
 * input panel and calls FormHelper.NavigateBackwards. Cancel and the title back button also clear
 * the query, while Apply leaves it in place. Result is a separate data holder for one result row.
 */
using System.Windows.Forms;
using Belbetix.WinMoSquare.WinMobile.Helpers;
using Belbetix.WinMoSquare.Entities;
using Belbetix.WinMoSquare.WinMobile.Interfaces;
using mirabyte.Mobile.TouchControls;
using Belbetix.WinMoSquare.Helpers;

namespace Belbetix.WinMoSquare.WinMobile.Controllers
{
    public class SearchVenueController : IFormController
    {
        private readonly ITouchForm _form;
        /// <summary>
        /// The form is the only state the controller keeps, so every screen change goes through the
        /// form's bars and panels.
        /// </summary>
        public SearchVenueController(ITouchForm form) { _form = form;}
        public void LoadData(SlideAnimator.SlideDirection slideDirection)
        {
            _form.TitleBar.TitleText = "Search Venues";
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
            // The query is reset on each load, so every visit to the panel starts with an empty
            // box.
            _form.SearchVenuePanel.Query = string.Empty;
            _form.SearchVenuePanel.Visible = true;
            _form.SearchVenuePanel.BringToFront();
            _form.SetInputEnabled(true);
            // The menu callbacks look up _form.FormController at the moment they are pressed
            // rather than binding this instance, so they reach whichever controller is current
            // then.
            _form.SetMenu("Apply", "Cancel", () => _form.FormController.MenuLeftClick(), () => _form.FormController.MenuRightClick());
            AudioHelper.Play(AudioHelper.Sound.Home);
        }
		
        public void TitleLeftClick()
        {
            _form.SearchVenuePanel.Query = string.Empty;
            _form.InputPanel.Enabled = false;
            _form.SearchVenuePanel.Visible = false;
            FormHelper.NavigateBackwards(_form);
        }			
        public void TitleRightClick()
        {
            // Ends the application at once, without clearing the query or navigating back first.
            Application.Exit();
        }		
        public void ItemClick(int selectedIndex)
        {
        }
		
        /// <summary>
        /// Apply keeps the typed Query on the panel, unlike MenuRightClick and TitleLeftClick,
        /// which clear it before leaving.
        /// </summary>
        public void MenuLeftClick()
        {
            _form.InputPanel.Enabled = false;
            _form.SearchVenuePanel.Visible = false;
            FormHelper.NavigateBackwards(_form);
        }
        public void MenuRightClick()
        {
            _form.SearchVenuePanel.Query = string.Empty;
            _form.InputPanel.Enabled = false;
            _form.SearchVenuePanel.Visible = false;
            FormHelper.NavigateBackwards(_form);
        }
        public void Search(string query)
        {
        }
    }
    /// <summary>
    /// Plain data holder for one result row: a ResultType, a title and subtext for display, and an
    /// untyped Tag for whatever object the row stands for.
    /// </summary>
    internal class Result
    {
        public ResultType ResultType { get; set; }
        public string Title { get; set; }
        public string Subtext { get; set; }
        public object Tag { get; set; }
    }
}
