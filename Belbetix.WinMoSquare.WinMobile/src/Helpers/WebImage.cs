/*
 * Caches web images as files in an images folder beside the settings file. GetImage builds a local
 * file name from the URL and returns it if that file exists. Otherwise it queues Download on the
 * thread pool and returns null. Download fetches and decodes the bytes, halves the size when small
 * is set, and saves a PNG. It then raises ImageReady or ImageFailed with Tag on that worker
 * thread, so callers must handle the null return and wait for one of the events.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Threading;
using Belbetix.WinMoSquare.Entities;

namespace Belbetix.WinMoSquare.WinMobile.Helpers
{
    public delegate void ImageReadyEventHandler(string fileName, object tag);

    public delegate void ImageFailedEventHandler(Exception ex, object tag);

    /// <summary>
    /// Downloads an image once into a folder beside the settings. ImageReady and ImageFailed are
    /// raised on a background thread.
    /// </summary>
    public class WebImage
    {
        public object Tag { get; set; }

        public event ImageReadyEventHandler ImageReady;
        public event ImageFailedEventHandler ImageFailed;

        /// <summary>
        /// Returns the local file of an image already downloaded; otherwise starts the download
        /// and returns null. Small images are scaled to half their size.
        /// </summary>
        public string GetImage(string url, bool small)
        {
            var uri = new Uri(url);
            var folder = Path.Combine(Path.GetDirectoryName(AppSettings.SettingsFilePath), "images");
            var fileName = Path.Combine(folder, (small ? "small_" : string.Empty) + (uri.Host + uri.AbsolutePath).Replace('/', '_'));
            if (File.Exists(fileName))
            {
                return fileName;
            }

            ThreadPool.QueueUserWorkItem(state => Download(uri, small, folder, fileName));
            return null;
        }

        private void Download(Uri uri, bool small, string folder, string fileName)
        {
            try
            {
                var request = (HttpWebRequest)WebRequest.Create(uri);
                var data = new MemoryStream();
                using (var response = request.GetResponse())
                using (var stream = response.GetResponseStream())
                {
                    Utilities.CopyStream(stream, data);
                }

                Directory.CreateDirectory(folder);
                // The image is written under a unique suffix first, so the final name that
                // GetImage tests for only appears once the file is complete.
                var partFileName = fileName + "." + Guid.NewGuid().ToString("N");
                using (var image = new Bitmap(data))
                using (var saved = small ? ImageHelper.Resize(image, image.Width / 2, image.Height / 2) : new Bitmap(image))
                {
                    saved.Save(partFileName, ImageFormat.Png);
                }
                // If another download already produced the file, that copy is kept and this one is
                // deleted.
                if (!File.Exists(fileName))
                    File.Move(partFileName, fileName);
                else
                    File.Delete(partFileName);
            }
            catch (Exception ex)
            {
                if (ImageFailed != null)
                    ImageFailed(ex, Tag);
                return;
            }

            if (ImageReady != null)
                ImageReady(fileName, Tag);
        }
    }
}
