using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace PridaDex.Helper
{
    public static class ImageUtils
    {
        /// <summary>
        /// Copies a GDI+ bitmap into a frozen WPF BitmapSource (32 bpp BGRA).
        /// </summary>
        public static BitmapSource createBitmapSourceFromGdiBitmap(Bitmap bitmap)
        {
            var rect = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
            // Locking as 32bpp ARGB converts any source format. That layout sits in memory as B,
            // G, R, A, which is why Bgra32 is passed below.
            BitmapData data = bitmap.LockBits(rect, ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            try
            {
                BitmapSource source = BitmapSource.Create(bitmap.Width, bitmap.Height,
                    bitmap.HorizontalResolution, bitmap.VerticalResolution, PixelFormats.Bgra32, null,
                    data.Scan0, data.Stride * bitmap.Height, data.Stride);
                // Frozen so it can be used from other threads.
                source.Freeze();
                return source;
            }
            finally
            {
                bitmap.UnlockBits(data);
            }
        }
    }
}
