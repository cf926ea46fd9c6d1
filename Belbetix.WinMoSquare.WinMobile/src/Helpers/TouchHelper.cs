/*
 * Builds TouchListBox rows for the controllers. Each call resolves the icon names against the VGA
 * or QVGA resource namespace, can prefix the subtext with an elapsed "Last Seen" stamp, and
 * appends the row with its Tag. The static slide fields are shorthands for the SlideAnimator
 * directions that controllers pass when forms reload.
 */
using mirabyte.Mobile.TouchControls;
using Belbetix.WinMoSquare.Helpers;

namespace Belbetix.WinMoSquare.WinMobile.Helpers
{
    public class TouchHelper
    {
    	private const string VgaRes = "Belbetix.WinMoSquare.WinMobile.Properties.ResourcesVGA.";
        private const string QvgaRes = "Belbetix.WinMoSquare.WinMobile.Properties.ResourcesQvga.";

        public static SlideAnimator.SlideDirection SlideUp = SlideAnimator.SlideDirection.Up;
        public static SlideAnimator.SlideDirection SlideDown = SlideAnimator.SlideDirection.Down;
        public static SlideAnimator.SlideDirection SlideLeft = SlideAnimator.SlideDirection.Left;
        public static SlideAnimator.SlideDirection SlideRight = SlideAnimator.SlideDirection.Right;

        /// <summary>
        /// Forwards with a null timestamp, so rows added through this overload get no "Last Seen"
        /// prefix.
        /// </summary>
        public void AddMenuItem(TouchListBox touchListBox, string text, string subtext, string icon,
                                 bool showIcon, string categoryIcon, bool showCategoryIcon, bool isCategory,
                                 string name, object tag = null)
        {
            AddMenuItem(touchListBox, text, subtext, icon, showIcon, categoryIcon,
                        showCategoryIcon, isCategory, name, tag, null);
        }

        public void AddMenuItem(TouchListBox touchListBox, string text, string subtext, string icon,
                         bool showIcon, string categoryIcon, bool showCategoryIcon, bool isCategory,
                         string name, object tag, string timeStamp)
        {
            // Icon names get a namespace prefix. For example, "badge" on a VGA screen becomes
            // "Belbetix.WinMoSquare.WinMobile.Properties.ResourcesVGA.badge". Controllers may later
            // replace ItemIcon with a downloaded file name.
            var resources = QvgaRes;

            // The resolution is checked on every call, so the prefix follows the current screen
            // mode.
            if (ResolutionHelper.IsResolutionVga())
            {
                resources = VgaRes;
            }

            // With timeStamp set and subtext null, "Last Seen: X " is trimmed to "Last Seen: X".
            // An empty timeStamp gives an empty stamp, so " Home" trims to "Home". Trim also
            // strips the subtext's own outer spaces.
            if (timeStamp != null)
                subtext = ((GetTimeStamp(timeStamp) + " ") + subtext).Trim();

            var item =
                new TouchListBox.TouchListItem
                {
                    Name = name,
                    Text = text,
                    SubText = subtext,
                    ResourceAssembly = GetType().Assembly,
                    CategoryIcon = resources + categoryIcon,
                    IsCategory = isCategory,
                    ShowCategoryIcon = showCategoryIcon,
                    ItemIcon = resources + icon,
                    ShowItemIcon = showIcon,
                    Tag = tag
                };
            // Rows are appended, not inserted, so callers can rely on call order for item indexes.
            touchListBox.Items.Add(item);
        }

        private static string GetTimeStamp(string timeStamp)
        {
            // Null or empty input gives an empty string rather than a stamp.
            var stamp = string.Empty;

            if (!string.IsNullOrEmpty(timeStamp))
            {
                stamp = string.Format("Last Seen: {0}", Utilities.GetElapsedText(timeStamp));
            }
            return stamp;
        }
    }
}
