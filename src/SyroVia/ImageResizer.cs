/*
 * Scales and crops GDI+ images. ResizeImage shrinks an image to fit a box and keeps its aspect
 * ratio. CropImage copies a region into a new 72-dpi, 24-bit image and re-encodes it as JPEG.
 * HardResizeImage chains the two to reach an exact size: it scales to a square box and then crops
 * from the top-left corner. CropImage disposes the image passed to it, so callers must not use
 * that image afterwards.
 */
using System;
using System.Web;
using System.IO;
using System.Web.UI;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using Elsavel;

namespace SyroVia
{
    public class ImageResizer
    {

        public ILog log;

        public Image CropImage(Image Image, int Height, int Width)
        {
            return CropImage(Image, Height, Width, 0, 0);
        }

        public Image CropImage(Image Image, int Height, int Width, int StartAtX, int StartAtY)
        {
            log = LogFactory.Create();
            log.Info("imageresizer -- cropimage");
            try
            {
                // Requested sizes larger than the source are clamped, so cropping a 500x400 source
                // to 600 wide and 300 high yields 500x300.
                if (Image.Height < Height)
                {
                    Height = Image.Height;
                }
                if (Image.Width < Width)
                {
                    Width = Image.Width;
                }

                Bitmap img = new Bitmap(Width, Height, PixelFormat.Format24bppRgb);
                img.SetResolution(72, 72);
                Graphics graphic = Graphics.FromImage(img);
                graphic.SmoothingMode = SmoothingMode.AntiAlias;
                graphic.InterpolationMode = InterpolationMode.HighQualityBicubic;
                graphic.PixelOffsetMode = PixelOffsetMode.HighQuality;
                graphic.DrawImage(Image, new Rectangle(0, 0, Width, Height), StartAtX, StartAtY, Width, Height, GraphicsUnit.Pixel);


                // The JPEG round trip means the result is a decoded JPEG. The stream is left open
                // because an image built by Image.FromStream keeps reading from it for its
                // lifetime.
                MemoryStream ms = new MemoryStream();
                img.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                Image.Dispose();
                img.Dispose();
                graphic.Dispose();

                log.Info("imageresizer -- 5");

                return System.Drawing.Image.FromStream(ms);

            }
            catch (Exception ex)
            {
                throw new Exception("Error cropping image, the error was: " + ex.Message);
            }
        }

        /// <summary>
        /// Scales to a square box on the larger requested side, then crops. For example, 300 wide
        /// by 200 high on a 1600x900 source scales to 300x169, and the crop clamps the height,
        /// giving 300x169. When no scaling is needed, ResizeImage returns the same instance, so
        /// CropImage disposes the caller's image.
        /// </summary>
        public Image HardResizeImage(int Width, int Height, Image Image)
        {

            int sourceWidth = Image.Width;
            int sourceHeight = Image.Height;

            Image resizedImage = null;


            if (Width > Height)
            {
                resizedImage = ResizeImage(Width, Width, Image);
            }
            else
            {
                resizedImage = ResizeImage(Height, Height, Image);
            }

            return CropImage(resizedImage, Height, Width);

        }


        public Image ResizeImage(int maxWidth, int maxHeight, Image Image)
        {
            int sourceWidth = Image.Width;
            int sourceHeight = Image.Height;

            if (sourceWidth > maxWidth || sourceHeight > maxHeight)
            {
                // Applying Rotate180FlipX twice cancels out, so pixel orientation is unchanged,
                // but both calls modify the caller's image in place.
                Image.RotateFlip(RotateFlipType.Rotate180FlipX);
                // On appelle la méthode RotateFlp avec l'ordre Rotation180FlipX (pas de rotation et un flip horizontal)
                Image.RotateFlip(RotateFlipType.Rotate180FlipX);
                // On répète l'appel pour que la photo revienne dans le bon sens

                float nPercent = 0;
                // Widening to long keeps the cross-multiplied comparison from overflowing. For
                // example, 1600x900 into 800x800 compares 1,280,000 with 720,000, so the width
                // becomes 800 and the height becomes round(800 / 1.778) = 450.
                if ((long)sourceWidth * maxHeight > (long)sourceHeight * maxWidth)
                {
                    nPercent = (float)sourceWidth / (float)sourceHeight;
                    sourceWidth = maxWidth;
                    sourceHeight = System.Convert.ToInt32(Math.Round(sourceWidth / nPercent));
                }
                else
                {
                    nPercent = (float)sourceHeight / (float)sourceWidth;
                    sourceHeight = maxHeight;
                    sourceWidth = System.Convert.ToInt32(Math.Round(sourceHeight / nPercent));
                }
                return Image.GetThumbnailImage(sourceWidth, sourceHeight, null, IntPtr.Zero);
            }
            else
                return Image;

        }

    }
}
