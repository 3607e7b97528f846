// Stand-in for the ImageProcessor library, which no registry serves here: only what src/ calls of it
// (new ImageFactory(preserveExifData).Load(stream).Format(format).Resize(size).Save(path)).
// The image work is real: System.Drawing (Mono's, over libgdiplus) decodes, resizes and encodes.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using ImageProcessor.Imaging.Formats;

namespace ImageProcessor
{
    /// <summary>Holds one loaded image; each call changes it and returns the factory for chaining.</summary>
    public class ImageFactory : IDisposable
    {
        MemoryStream input;
        Image image;
        ImageFormat loadedFormat;
        ISupportedImageFormat format;

        /// <summary>WebP output carries no EXIF data (as with the WebP plug-in), so the flag changes nothing here.</summary>
        public ImageFactory(bool preserveExifData = false) { }

        /// <summary>Reads the whole stream from its start (the stream is left at its start, so it can be loaded again).</summary>
        public ImageFactory Load(Stream stream)
        {
            Dispose();
            if (stream.CanSeek) stream.Position = 0;
            input = new MemoryStream();
            stream.CopyTo(input);
            if (stream.CanSeek) stream.Position = 0;
            input.Position = 0;
            image = Image.FromStream(input);
            loadedFormat = image.RawFormat;
            format = null;
            return this;
        }

        /// <summary>Sets the format the image is saved in.</summary>
        public ImageFactory Format(ISupportedImageFormat format) { this.format = format; return this; }

        /// <summary>
        /// Resizes with the library's default mode, Pad: the image is scaled to fit the size, keeping its aspect ratio,
        /// and centred; the rest stays transparent. A 0 width or height follows from the other by the aspect ratio.
        /// </summary>
        public ImageFactory Resize(Size size)
        {
            int w = size.Width, h = size.Height;
            if (w == 0) w = (int)Math.Round((double)image.Width * h / image.Height);
            if (h == 0) h = (int)Math.Round((double)image.Height * w / image.Width);
            double scale = Math.Min((double)w / image.Width, (double)h / image.Height);
            int dw = Math.Min(w, (int)Math.Round(image.Width * scale)), dh = Math.Min(h, (int)Math.Round(image.Height * scale));
            var resized = new Bitmap(w, h, PixelFormat.Format32bppArgb);
            using (var g = Graphics.FromImage(resized))
            using (var wrap = new ImageAttributes())
            {
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.PixelOffsetMode = PixelOffsetMode.HighQuality;
                g.CompositingQuality = CompositingQuality.HighQuality;
                wrap.SetWrapMode(WrapMode.TileFlipXY);
                g.DrawImage(image, new Rectangle((w - dw) / 2, (h - dh) / 2, dw, dh), 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, wrap);
            }
            image.Dispose();
            image = resized;
            return this;
        }

        /// <summary>Writes the image to the file (its folder is created when missing) in the set format, else the loaded one.</summary>
        public ImageFactory Save(string filePath)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(filePath)));
            using (var file = File.Create(filePath))
            {
                if (format != null) format.Save(file, image);
                else image.Save(file, loadedFormat);
            }
            return this;
        }

        public void Dispose()
        {
            image?.Dispose();
            input?.Dispose();
            image = null;
            input = null;
        }
    }
}

namespace ImageProcessor.Imaging.Formats
{
    /// <summary>An output format: its quality (0-100) and how it writes an image to a stream.</summary>
    public interface ISupportedImageFormat
    {
        int Quality { get; set; }
        void Save(Stream stream, Image image);
    }
}
