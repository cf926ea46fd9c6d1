/*
 * Contract for each screen controller: loading data in a slide direction and handling title-bar,
 * soft-key and list-item taps.
 */
using mirabyte.Mobile.TouchControls;

namespace Belbetix.WinMoSquare.WinMobile.Interfaces
{
    public interface IFormController
    {
        void TitleLeftClick();
        void TitleRightClick();
        void LoadData(SlideAnimator.SlideDirection slideDirection);
        void ItemClick(int selectedIndex);

        void MenuLeftClick();
        void MenuRightClick();
    }
}
