/*
 * Moves the Windows CE soft input panel through the coredll SipGetInfo and SipSetInfo calls.
 * SIPINFO is the marshalled structure, and New must run before SipGetInfo so that cbSize holds its
 * unmanaged size. Position reads the current panel rectangle, keeps its height, and places its
 * bottom size pixels above the bottom of the primary screen with the panel switched on and locked.
 */
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Belbetix.WinMoSquare.WinMobile.Helpers
{
    public class SIPINFO
    {
        public int cbSize;
        public int fdwFlags;
        public RECT rcVisibleDesktop;
        public RECT rcSipRect;
        public int dwImDataSize;
        public int pvImData;

        public void New()
        {
            cbSize = Marshal.SizeOf(GetType());
        }

        [DllImport("coredll.dll")]
        public static extern bool SipGetInfo(SIPINFO sipInfo);

        [DllImport("coredll.dll")]
        public static extern bool SipSetInfo(SIPINFO sipInfo);
    }

    public static class SipHelper
    {
        public const int SIPF_OFF = 0;
        public const int SIPF_ON = 1;
        public const int SIPF_DOCKED = 2;
        public const int SIPF_LOCKED = 4;

        public static void Position(int size)
        {
            try
            {
                var sipInfo = new SIPINFO();
                sipInfo.New();
                SIPINFO.SipGetInfo(sipInfo);
                // The flags replace whatever SipGetInfo returned: SIPF_ON | SIPF_LOCKED is 1 | 4 =
                // 5.
                sipInfo.fdwFlags = SIPF_ON | SIPF_LOCKED;
                int y = Screen.PrimaryScreen.Bounds.Height - size;
                int height = sipInfo.rcSipRect.bottom - sipInfo.rcSipRect.top;
                // For example, a 320-pixel-high screen and size 26 give y = 294, so a panel 80
                // pixels high then spans from 214 to 294.
                sipInfo.rcSipRect.top = y - height;
                sipInfo.rcSipRect.bottom = y;
                SIPINFO.SipSetInfo(sipInfo);
            }
            catch { }
        }
    }
}
