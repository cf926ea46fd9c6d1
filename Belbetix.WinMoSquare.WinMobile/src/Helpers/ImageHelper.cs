/*
 * Image scaling helpers. MakeThumbnail loads a file as an IImage, fits it inside a bounding box
 * while keeping the aspect ratio, and asks the image for a thumbnail of that size. The Image and
 * Bitmap Resize overloads instead draw the source stretched onto a new bitmap of exactly the given
 * size, without keeping the ratio. ImageToByteArray encodes an image as PNG bytes.
 */
using System;
using System.Drawing;
using Microsoft.WindowsCE.Forms;
using mirabyte.Mobile.TouchControls.AlphaImageClass;
using System.IO;

namespace Belbetix.WinMoSquare.WinMobile.Helpers
{
  public class ImageHelper
  {
    /// <summary>
    /// The bounding box is 64 by 64 pixels, or 32 by 32 when the primary screen is at most 320
    /// pixels tall.
    /// </summary>
    public static IImage MakeThumbnail(string imageFileName)
    {
      uint thumbnailSize = 64;
      if (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height <= 320)
        thumbnailSize = 32;

      return MakeThumbnail(imageFileName, thumbnailSize, thumbnailSize);
    }

    public static IImage MakeThumbnail(string fileName, uint maxWidth, uint maxHeight)
    {
      IImage image = AlphaImageClass.GetAlphaImageFromBytes(AlphaImageClass.FileToByteArray(fileName));

      ImageInfo imageInfo = new ImageInfo();
      image.GetImageInfo(out imageInfo);

      // The smaller ratio sets the size: a 200 by 100 image in a 64 box gives ratios 0.32 and
      // 0.64, so the height becomes ceil(100 × 0.32) = 32 and the result is 64 by 32. Equal ratios
      // keep the full box, so a 32 by 32 image in a 64 box comes out 64 by 64.
      float widthRatio = (float)maxWidth / (float)imageInfo.Width;
      float heightRatio = (float)maxHeight / (float)imageInfo.Height;

      uint newWidth = maxWidth;
      uint newHeight = maxHeight;

      if (widthRatio > heightRatio)
        newWidth = (uint)Math.Ceiling((float)imageInfo.Width * heightRatio);
      else if (heightRatio > widthRatio)
        newHeight = (uint)Math.Ceiling((float)imageInfo.Height * widthRatio);

      return Resize(image, newWidth, newHeight);
    }

    public static IImage Resize(IImage image, uint width, uint height)
    {
      IImage thumbnail;
      image.GetThumbnail(width, height, out thumbnail);
      return thumbnail;
    }

    public static IImage Resize(IImage image, Size size)
    {
      return Resize(image, (uint)size.Width, (uint)size.Height);
    }

    public static Image Resize(Image image, int width, int height)
    {
      return Resize(image, new Size(width, height));
    }

    public static Image Resize(Image image, Size size)
    {
      // The whole source rectangle is drawn into the whole destination, so a different aspect
      // ratio stretches the picture; the caller owns the returned bitmap.
      Image destImage = new Bitmap(size.Width, size.Height);
      using (Graphics graphics = Graphics.FromImage(destImage))
      {
        graphics.DrawImage(image, new Rectangle(0, 0, size.Width, size.Height),
              new Rectangle(0, 0, image.Width, image.Height), GraphicsUnit.Pixel);
      }
      return destImage;
    }

    public static Bitmap Resize(Bitmap bitmap, int width, int height)
    {
      return Resize(bitmap, new Size(width, height));
    }

    public static Bitmap Resize(Bitmap bitmap, Size size)
    {
      Bitmap destImage = new Bitmap(size.Width, size.Height);
      using (Graphics graphics = Graphics.FromImage(destImage))
      {
        graphics.DrawImage(bitmap, new Rectangle(0, 0, size.Width, size.Height),
              new Rectangle(0, 0, bitmap.Width, bitmap.Height), GraphicsUnit.Pixel);
      }
      return destImage;
    }

    /// <summary>
    /// Unlike the static helpers, this is an instance method and needs an ImageHelper object.
    /// </summary>
    public byte[] ImageToByteArray(Image image)
    {
      MemoryStream ms = new MemoryStream();
      image.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
      return ms.ToArray();
    }

  }
}
