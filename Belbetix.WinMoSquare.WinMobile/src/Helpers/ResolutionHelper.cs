/*
 * Holds the theme's image resources and answers questions about screen size. Initialize reads the
 * embedded .resources file chosen by FormHelper.CurrentTheme into a static dictionary. GetResource
 * later returns entries from that dictionary as byte arrays, so Initialize must run first.
 * IsResolutionQvga and IsResolutionVga sort the resolution from Utilities.GetResolution into low
 * and high groups. The three Resize overloads halve images on Qvga and Square screens and return
 * every other image as given.
 */
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using mirabyte.Mobile.TouchControls.AlphaImageClass;

namespace Belbetix.WinMoSquare.WinMobile.Helpers
{
    public static class ResolutionHelper
    {
		/// <summary>
		/// Shared by all callers for the life of the process; it is filled only by Initialize and
		/// never cleared.
		/// </summary>
		private static readonly IDictionary<string, object> Dictionary = new Dictionary<string, object>();
		
        private const string ResourcesDark = "Belbetix.WinMoSquare.WinMobile.Properties.ResourcesDark.resources";
        private const string ResourcesDarkVga = "Belbetix.WinMoSquare.WinMobile.Properties.ResourcesDarkVga.resources";
        private const string ResourcesLight = "Belbetix.WinMoSquare.WinMobile.Properties.ResourcesLight.resources";
        private const string ResourcesLightVga = "Belbetix.WinMoSquare.WinMobile.Properties.ResourcesLightVga.resources";
		
        public static void Initialize()
        {
            // A theme that is not listed yields string.Empty here, which names no embedded
            // resource.
            string resourceName = GetResourceName(FormHelper.CurrentTheme);

            Assembly thisExe = Assembly.GetExecutingAssembly();
            Stream file = thisExe.GetManifestResourceStream(resourceName);
            using (ResourceReader resourceReader = new ResourceReader(file))
            {
                // ResourceReader implements only the non-generic IEnumerable, so OfType is needed
                // to get a typed sequence of its DictionaryEntry items.
                foreach (DictionaryEntry entry in resourceReader.OfType<DictionaryEntry>())
                {
                    // Dictionary.Add throws on a duplicate key, so a second call to Initialize
                    // fails on the first entry already loaded.
                    Dictionary.Add(entry.Key.ToString(), entry.Value);
                }
            }
        }
		
        /// <summary>
        /// The low-resolution group is Qvga, Square and Wqvga; any value not listed also returns
        /// true.
        /// </summary>
        public static bool IsResolutionQvga()
        {
            switch (Utilities.GetResolution())
            {
                case Utilities.Resolution.Qvga:
                    {
                        return true;
                    }
                case Utilities.Resolution.Square:
                    {
                        return true;
                    }
                case Utilities.Resolution.Wqvga:
                    {
                        return true;
                    }					
                case Utilities.Resolution.SquareVga:
                    {
                        return false;
                    }
                case Utilities.Resolution.Vga:
                    {
                        return false;
                    }
                case Utilities.Resolution.Wvga:
                    {
                        return false;
                    }
                default:
                    {
                        return true;
                    }
            }
        }
		
        /// <summary>
        /// Gives the opposite answer to IsResolutionQvga for each listed value. Values not listed
        /// return false here, so they count as low resolution in both checks.
        /// </summary>
        public static bool IsResolutionVga()
        {
            switch (Utilities.GetResolution())
            {
                case Utilities.Resolution.Qvga:
                    {
                        return false;
                    }
                case Utilities.Resolution.Square:
                    {
                        return false;
                    }
                case Utilities.Resolution.Wqvga:
                    {
                        return false;
                    }			
                case Utilities.Resolution.SquareVga:
                    {
                        return true;
                    }
                case Utilities.Resolution.Vga:
                    {
                        return true;
                    }
                case Utilities.Resolution.Wvga:
                    {
                        return true;
                    }	
                default:
                    {
                        return false;
                    }
            }
        }
		
        /// <summary>
        /// Maps a theme to the full manifest name of its embedded resources; any theme not listed
        /// returns string.Empty.
        /// </summary>
        public static string GetResourceName(ThemeName themeName)
        {
            string result = string.Empty;
            switch (themeName)
            {
                case ThemeName.DarkTheme:
                    {
                        result = ResourcesDark;
                        break;
                    }
                case ThemeName.DarkVgaTheme:
                    {
                        result = ResourcesDarkVga;
                        break;
                    }
                case ThemeName.LightTheme:
                    {
                        result = ResourcesLight;
                        break;
                    }
                case ThemeName.LightVgaTheme:
                    {
                        result = ResourcesLightVga;
                        break;
                    }
            }
            return result;
        }
		
        public static byte[] GetResource(string resourceName)
        {
            // Throws KeyNotFoundException for a name that Initialize did not load, and
            // InvalidCastException if the stored value is not a byte array.
            return (byte[])Dictionary[resourceName];
        }
		
        /// <summary>
        /// Halves width and height only on Qvga and Square, using integer division: a 480×640 image
        /// becomes 240×320, and a width of 481 becomes 240. Wqvga falls to the default and, like
        /// the VGA sizes, gets the same instance back rather than a copy.
        /// </summary>
        public static IImage Resize(IImage image)
        {
            ImageInfo imageInfo;			
			image.GetImageInfo(out imageInfo);

            switch (Utilities.GetResolution())
            {
                case Utilities.Resolution.Qvga:
                    return ImageHelper.Resize(image, imageInfo.Width / 2, imageInfo.Height / 2);
						
                case Utilities.Resolution.Square:
                    return ImageHelper.Resize(image, imageInfo.Width / 2, imageInfo.Height / 2);
						
                case Utilities.Resolution.SquareVga:
                    return image;
						
                case Utilities.Resolution.Vga:
                    return image;
						
                case Utilities.Resolution.Wvga:
                    return image;
						
                default:
                    return image;
            }
        }

        /// <summary>
        /// Uses the same rule as the IImage overload, reading the size from Width and Height
        /// directly.
        /// </summary>
        public static Image Resize(Image image)
        {
            switch (Utilities.GetResolution())
            {
                case Utilities.Resolution.Qvga:
                    return ImageHelper.Resize(image, image.Width / 2, image.Height / 2);
						
                case Utilities.Resolution.Square:
                    return ImageHelper.Resize(image, image.Width / 2, image.Height / 2);
						
                case Utilities.Resolution.SquareVga:
                    return image;
						
                case Utilities.Resolution.Vga:
                    return image;
						
                case Utilities.Resolution.Wvga:
                    return image;
						
                default:
                    return image;
            }
        }

        /// <summary>
        /// Uses the same halving rule for Bitmap. On every other resolution the caller gets the
        /// original bitmap back, so disposing the result there also disposes the input.
        /// </summary>
        public static Bitmap Resize(Bitmap bitmap)
        {
            switch (Utilities.GetResolution())
            {
                case Utilities.Resolution.Qvga:
                    return ImageHelper.Resize(bitmap, bitmap.Width / 2, bitmap.Height / 2);
						
                case Utilities.Resolution.Square:
                    return ImageHelper.Resize(bitmap, bitmap.Width / 2, bitmap.Height / 2);
						
                case Utilities.Resolution.SquareVga:
                    return bitmap;
						
                case Utilities.Resolution.Vga:
                    return bitmap;
						
                case Utilities.Resolution.Wvga:
                    return bitmap;
						
                default:
                    return bitmap;
            }
        }
    }
}
