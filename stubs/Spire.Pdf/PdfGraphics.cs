// Stand-in for Spire.Pdf, which NuGet does not serve here: images, the canvas that keeps what is
// drawn on a page, margins and the pixel-to-point conversion. Only the members that the program calls.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Spire.Pdf.Graphics
{
    public enum PdfImageType
    {
        Bitmap
    }

    public enum PdfGraphicsUnit
    {
        Point
    }

    public class PdfImage
    {
        private PdfImage(Image image)
        {
            Image = image;
        }

        internal Image Image { get; }

        /// <summary>
        /// The image's size in points at its own resolution.
        /// </summary>
        internal SizeF Size
        {
            get { return new SizeF(Image.Width * 72f / Image.HorizontalResolution, Image.Height * 72f / Image.VerticalResolution); }
        }

        public static PdfImage FromFile(String fileName)
        {
            return new PdfImage(Image.FromFile(fileName));
        }

        public static PdfImage FromImage(Image image)
        {
            return new PdfImage(image);
        }
    }

    public class PdfMargins
    {
        public PdfMargins(float margin)
        {
            Left = margin;
            Top = margin;
        }

        public float Left { get; }

        public float Top { get; }
    }

    public class PdfCanvas
    {
        private readonly PdfMargins margins;

        internal PdfCanvas(PdfMargins margins)
        {
            this.margins = margins;
        }

        internal class DrawnImage
        {
            internal PdfImage Image;
            internal PointF Location;
            internal SizeF Size;
        }

        internal List<DrawnImage> Images { get; } = new List<DrawnImage>();

        /// <summary>
        /// Draws the image at its actual size, its top left corner at the point (in points) from
        /// the page's margins.
        /// </summary>
        public void DrawImage(PdfImage image, PointF point)
        {
            Images.Add(new DrawnImage { Image = image, Location = new PointF(point.X + margins.Left, point.Y + margins.Top), Size = image.Size });
        }

        public void DrawImage(PdfImage image, float x, float y)
        {
            DrawImage(image, new PointF(x, y));
        }
    }

    public class PdfUnitConvertor
    {
        /// <summary>
        /// Pixels rendered by PdfDocument.SaveAsImage, in points.
        /// </summary>
        public SizeF ConvertFromPixels(SizeF size, PdfGraphicsUnit unit)
        {
            return new SizeF(size.Width * 72f / PdfDocument.Resolution, size.Height * 72f / PdfDocument.Resolution);
        }
    }
}
