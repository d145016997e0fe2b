// Stand-in for Spire.Pdf, which NuGet does not serve here: the document, its pages and sections.
// PDFsharp reads and writes the PDF files, Debian's pdftoppm rasterises a page, and the pages'
// images are printed through System.Drawing.Printing. Only the members that the program calls.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using PdfSharp.Drawing;
using PdfSharp.Pdf.IO;
using Spire.Pdf.Graphics;

namespace Spire.Pdf
{
    public enum PdfPrintPageScaling
    {
        ActualSize
    }

    public class PdfDocument
    {
        /// <summary>
        /// The resolution, in dots per inch, that SaveAsImage renders a page at.
        /// </summary>
        internal const int Resolution = 203;

        /// <summary>
        /// Mono's printing keeps its printers and the spool file of the job it prints in static
        /// fields that it does not guard: two documents made or printed at once can fail, or one
        /// reaches the printer empty. One document at a time is made or printed.
        /// </summary>
        private static readonly object printing = new object();

        private String loadedFileName;

        public PdfPageCollection Pages { get; } = new PdfPageCollection();

        public PdfSectionCollection Sections { get; } = new PdfSectionCollection();

        public PdfPrintPageScaling PageScaling { get; set; }

        public String PrinterName { get; set; }

        /// <summary>
        /// Prints every page's images at their actual size, a page per sheet, on the printer that
        /// PrinterName names when printing starts, with the PrintController set on it.
        /// </summary>
        public PrintDocument PrintDocument
        {
            get
            {
                PrintDocument printDocument;
                lock (printing)
                {
                    printDocument = new PrintDocument();
                }
                printDocument.BeginPrint += (sender, e) =>
                {
                    // Mono sends a document to the printer after its EndPrint event, so the pages go
                    // through a document of their own, made and printed under the lock; this one stops.
                    e.Cancel = true;
                    lock (printing)
                    {
                        PrintDocument pages = new PrintDocument();
                        pages.PrinterSettings.PrinterName = PrinterName;
                        pages.PrintController = printDocument.PrintController;
                        int pageIndex = 0;
                        pages.PrintPage += (pagesSender, page) =>
                        {
                            page.Graphics.PageUnit = GraphicsUnit.Point;
                            foreach (PdfCanvas.DrawnImage drawn in Pages[pageIndex].Canvas.Images)
                            {
                                page.Graphics.DrawImage(drawn.Image.Image, drawn.Location.X, drawn.Location.Y, drawn.Size.Width, drawn.Size.Height);
                            }
                            pageIndex++;
                            page.HasMorePages = pageIndex < Pages.Count;
                        };
                        pages.Print();
                    }
                };
                return printDocument;
            }
        }

        public void LoadFromFile(String fileName)
        {
            loadedFileName = fileName;
            using (PdfSharp.Pdf.PdfDocument document = PdfReader.Open(fileName, PdfDocumentOpenMode.Import))
            {
                foreach (PdfSharp.Pdf.PdfPage page in document.Pages)
                {
                    Pages.Add(new SizeF((float)page.Width.Point, (float)page.Height.Point));
                }
            }
        }

        /// <summary>
        /// Rasterises a page of the loaded file with pdftoppm at Resolution.
        /// </summary>
        public Image SaveAsImage(int pageIndex, PdfImageType type)
        {
            String prefix = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            ProcessStartInfo start = new ProcessStartInfo("pdftoppm", String.Format("-png -singlefile -r {0} -f {1} -l {1} \"{2}\" \"{3}\"",
                Resolution, pageIndex + 1, Path.GetFullPath(loadedFileName), prefix)) { UseShellExecute = false };
            using (Process process = Process.Start(start))
            {
                process.WaitForExit();
                if (process.ExitCode != 0)
                {
                    throw new InvalidOperationException("pdftoppm could not rasterise page " + pageIndex + " of " + loadedFileName);
                }
            }
            Bitmap bitmap;
            using (Image file = Image.FromFile(prefix + ".png"))
            {
                bitmap = new Bitmap(file);
            }
            File.Delete(prefix + ".png");
            bitmap.SetResolution(Resolution, Resolution);
            return bitmap;
        }

        /// <summary>
        /// Lets go of the images drawn on the pages.
        /// </summary>
        public void Close()
        {
            foreach (PdfPageBase page in Pages)
            {
                foreach (PdfCanvas.DrawnImage drawn in page.Canvas.Images)
                {
                    drawn.Image.Image.Dispose();
                }
            }
        }

        /// <summary>
        /// Writes the pages, with the images drawn on them, as a PDF.
        /// </summary>
        public void SaveToFile(String fileName)
        {
            PdfSharp.Pdf.PdfDocument document = new PdfSharp.Pdf.PdfDocument();
            foreach (PdfPageBase page in Pages)
            {
                PdfSharp.Pdf.PdfPage pdfPage = document.AddPage();
                pdfPage.Width = XUnit.FromPoint(page.Size.Width);
                pdfPage.Height = XUnit.FromPoint(page.Size.Height);
                using (XGraphics graphics = XGraphics.FromPdfPage(pdfPage))
                {
                    foreach (PdfCanvas.DrawnImage drawn in page.Canvas.Images)
                    {
                        MemoryStream png = new MemoryStream();
                        drawn.Image.Image.Save(png, System.Drawing.Imaging.ImageFormat.Png);
                        png.Position = 0;
                        graphics.DrawImage(XImage.FromStream(png), drawn.Location.X, drawn.Location.Y, drawn.Size.Width, drawn.Size.Height);
                    }
                }
            }
            document.Save(fileName);
        }
    }

    public class PdfPageBase
    {
        internal PdfPageBase(SizeF size, PdfMargins margins)
        {
            Size = size;
            Canvas = new PdfCanvas(margins);
        }

        public SizeF Size { get; }

        public PdfCanvas Canvas { get; }
    }

    public class PdfPageCollection : List<PdfPageBase>
    {
        /// <summary>
        /// An A4 page in points.
        /// </summary>
        public PdfPageBase Add()
        {
            return Add(new SizeF(595, 842));
        }

        public PdfPageBase Add(SizeF size)
        {
            return Add(size, new PdfMargins(0));
        }

        public PdfPageBase Add(SizeF size, PdfMargins margins)
        {
            PdfPageBase page = new PdfPageBase(size, margins);
            Add(page);
            return page;
        }
    }

    public class PdfSection
    {
    }

    public class PdfSectionCollection : List<PdfSection>
    {
        public PdfSection Add()
        {
            PdfSection section = new PdfSection();
            Add(section);
            return section;
        }
    }
}
