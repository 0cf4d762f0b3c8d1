using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

using PriviNor.Masks;

namespace PriviNor.Common
{
    /// <summary>
    /// Image copies for display, printing and export.
    /// </summary>
    public static class ImageUtility
    {
        /// <summary>
        /// A copy of the image scaled, with its aspect ratio kept, to the largest size that fits
        /// the target; at least one pixel each way.
        /// </summary>
        public static Image ThumbnailImage(Image source, Rectangle target)
        {
            float scale = System.Math.Min((float)target.Width / source.Width, (float)target.Height / source.Height);
            int width = System.Math.Max(1, (int)(source.Width * scale + 0.5F));
            int height = System.Math.Max(1, (int)(source.Height * scale + 0.5F));
            Bitmap thumbnail = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(thumbnail))
            {
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.DrawImage(source, new Rectangle(0, 0, width, height));
            }
            return thumbnail;
        }

        /// <summary>
        /// A new bitmap of the image at full size with the overlay drawn on it in image pixels.
        /// The overlay's zoom is put back afterwards.
        /// </summary>
        public static Image DrawOverlayImage(Image source, IMaskOverlay overlay)
        {
            Bitmap result = new Bitmap(source.Width, source.Height);
            using (Graphics g = Graphics.FromImage(result))
            {
                g.DrawImage(source, new Rectangle(0, 0, source.Width, source.Height));
                if (overlay != null)
                {
                    float zoom = overlay.ZoomFactor;
                    overlay.ZoomFactor = 1F;
                    overlay.Draw(g);
                    overlay.ZoomFactor = zoom;
                }
            }
            return result;
        }

        /// <summary>
        /// Saves the image with the overlay drawn on it as a JPEG file.
        /// </summary>
        public static void SaveOverlayImage(Image source, IMaskOverlay overlay, string fileName)
        {
            using (Image image = DrawOverlayImage(source, overlay))
            {
                image.Save(fileName, ImageFormat.Jpeg);
            }
        }

        /// <summary>
        /// Only named by the RAW load path, which is never taken.
        /// </summary>
        public static Image ImageGenerator(ImageRawData rawData)
        {
            throw new System.NotSupportedException("RAW images are not supported.");
        }
    }
}
