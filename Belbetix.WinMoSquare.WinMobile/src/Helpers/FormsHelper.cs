/*
 * Shared enumerations and a rectangle struct for the mobile client. FormName lists the screens and
 * is the element type of ITouchForm's FormStack. ThemeName is checked by BadgesController, where
 * BasicTheme selects a list refresh without animation. Unit names three distance units, and RECT
 * holds four integer edges in left, top, right, bottom order.
 */
using System.Windows.Forms;
using mirabyte.Mobile.TouchControls;
using Belbetix.WinMoSquare.WinMobile.Controllers;
using Belbetix.WinMoSquare.WinMobile.Interfaces;

namespace Belbetix.WinMoSquare.WinMobile.Helpers
{
    public enum FormName
    {
        FormCheckIn,
        FormCities,
        FormFriendCheckIn,
        FormFriendDetail,
        FormMain,
        FormNearby,
        FormAddVenue,
        FormVenueDetail,
        FormSignIn,
        FormSplash,
        FormSettings,
        FormSelectTheme,
        FormEnableSound,
        FormSearchVenue,
        FormCheckGpsStatus,
        FormBadges,
        FormAbout,
        FormCheckInDetail,
        FormFriends
    }

    public enum Unit
    {
        Miles,
        Kilometers,
        Nautical
    }

    public enum ThemeName
    {
        BasicTheme,
        LightTheme,
        DarkTheme,
        DarkVgaTheme,
        LightVgaTheme
    }

    public struct RECT
    {
        public int left;
        public int top;
        public int right;
        public int bottom;
    }
}
