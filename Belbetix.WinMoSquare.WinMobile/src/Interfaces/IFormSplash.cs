/*
 * Members a splash form exposes: the form itself, its title bar, list, button bar, picture box and
 * toggle timer, the splash and current controllers, and operations to load, close and dispose.
 */
using System.Windows.Forms;
using mirabyte.Mobile.TouchControls;
using Belbetix.WinMoSquare.WinMobile.Controllers;

namespace Belbetix.WinMoSquare.WinMobile.Interfaces
{
    public interface IFormSplash
    {
        Form Form { get; set; }
        TitleBar TitleBar { get; set; }
        TouchListBox TouchListBox { get; set; }
        ButtonBar ButtonBar { get; set; }
        SplashController SplashController { get; set; }
        IFormController FormController { get; set; }
        Timer TimerToggle { get; set; }
        PictureBox PictureBox { get; set; }

        void LoadData(SlideAnimator.SlideDirection slideDirection);
        void Close();
        void Dispose();
    }
}
