/*
 * Renders an RDLC template with one DataTable and string parameters, saves its Excel and PDF
 * exports in the parent folder and prints the PDF. run sets the template path, data source and
 * parameters on a LocalReport and calls Export. Export reads the default paper size into inches,
 * writes the Excel bytes through CreateExcel and hands the PDF bytes to CreatePdf. CreatePdf
 * writes them to disk and calls printPdfFile, which turns each page into a bitmap, rebuilds a PDF
 * from those images and sends it to the printer. Before each export file is written,
 * WrapperPerformPreviousFileDelete prunes older files of that extension; the EMF members share
 * m_streams and m_currentPageIndex, and Dispose closes whatever streams remain.
 */
namespace Reports.RdlcReports
{
    using System;
    using System.Collections.Generic;
    using System.Data.SqlClient;
    using System.Diagnostics;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Drawing.Printing;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Windows.Forms;
    using Microsoft.Reporting.WebForms;
    using Spire.Pdf;
    using Spire.Pdf.Graphics;
    using System.Data;

    /// <summary>
    /// Holds open page streams, so callers wrap it in a using block, as both report classes do.
    /// </summary>
    public class ReportPrinterMethod : IDisposable
    {
        /// <summary>
        /// Both file name fields receive the path of the most recent stream created by
        /// CreateStream; tifPrint loads its image from tiffFileName.
        /// </summary>
        private string emfFileName = "";
        private string tiffFileName = "";
        /// <summary>
        /// Zero-based index of the next page stream to draw. Each PrintPage handler draws m_streams
        /// at this index, advances it, and keeps HasMorePages true while it is below
        /// m_streams.Count.
        /// </summary>
        private int m_currentPageIndex;
        /// <summary>
        /// Null until Export assigns it. CreateStream appends to it, so it must be non-null at that
        /// point; Dispose closes its streams and clears it.
        /// </summary>
        private IList<Stream> m_streams;
        /// <summary>
        /// Paper height and width in inches, set by Export and used by PrintPage to size the drawn
        /// page.
        /// </summary>
        private float phInInch;
        private float pwInInch;

        private DataTable LoadSalesData()
        {

            DataSet data = new DataSet();
            data.ReadXml(@"D:\ValriNex\GalleDex.Web\Data.xml");

            DataTable table = new DataTable();

            table.Columns.Add("id", typeof(int));
            table.Columns.Add("name", typeof(string));
            table.Columns.Add("salary", typeof(int));
            table.Rows.Add(25, "Indocin", 1);
            table.Rows.Add(50, "Indocin", 2);

            return table;
        }



        /// <summary>
        /// Seconds since the Unix epoch in UTC, keeping the fractional part and formatted by the
        /// current culture, e.g. "12345.678".
        /// </summary>
        private string getFileNameTimeStamp()
        {
            return DateTime
                .UtcNow
                .Subtract(new DateTime(1970, 1, 1))
                .TotalSeconds.ToString();

        }

        /// <summary>
        /// Builds the path ..\name_&lt;timestamp&gt;_.&lt;ext&gt;, e.g. "rep" and "EMF" give
        /// ..\rep_12345.678_.EMF, and stores it in both file name fields. Old *.EMF files are
        /// pruned first. The file is then created, replacing any file of the same name, and its
        /// stream is added to m_streams, which keeps it until Dispose.
        /// </summary>
        private Stream CreateStream(string name, string fileNameExtension, Encoding encoding, string mimeType, bool willSeek)
        {
            string baseDir = @"..\";
            string timeStamp = getFileNameTimeStamp();
            string ret = baseDir + name + '_' + timeStamp + '_' + "." + fileNameExtension;
            tiffFileName = ret;
            emfFileName = ret;

            WrapperPerformPreviousFileDelete(baseDir, "*.EMF");
            Stream stream = new FileStream(ret, FileMode.Create);
            m_streams.Add(stream);
            return stream;
        }


        /// <summary>
        /// Prints to printerName through a StandardPrintController, and loads its image from
        /// tiffFileName, so that field must already name an image file.
        /// </summary>
        private void tifPrint(String printerName)
        {

            Spire.Pdf.PdfDocument doc = new Spire.Pdf.PdfDocument();

            PdfSection section = doc.Sections.Add();
            PdfPageBase page = doc.Pages.Add();
            PdfImage iimage = PdfImage.FromFile(tiffFileName);

            doc.PrinterName = printerName;

            System.Drawing.Printing.PrintDocument printDocument = doc.PrintDocument;

            printDocument.PrintController = new System.Drawing.Printing.StandardPrintController();

            printDocument.Print();
        }

        /// <summary>
        /// Writes the Excel bytes to ..\_&lt;timestamp&gt;_.xls, e.g. ..\_12345.678_.xls. Older
        /// *.xls files are pruned before the write, so up to 21 remain afterwards. The path is
        /// echoed to the console.
        /// </summary>
        private void CreateExcel(byte[] bytes)
        {
            
            string baseDir = @"..\";

            string generatedFileName = DateTime
                .UtcNow
                .Subtract(new DateTime(1970, 1, 1))
                .TotalSeconds.ToString();

            string fileName = baseDir  + "_" + generatedFileName + "_" + ".xls";

            WrapperPerformPreviousFileDelete(baseDir, "*.xls");


            Console.WriteLine(fileName);


            FileStream fs = new FileStream(fileName, FileMode.Create);

            fs.Write(bytes, 0, bytes.Length);

            fs.Close();
        }

        private void printPdfBytes(byte[] bytes, string printerName)
        {

        }
        /// <summary>
        /// Sends the PDF file as loaded to the named printer, using the library's default page
        /// scaling.
        /// </summary>
        private void printPdfFileOriginal(
            String fileName, string printerName)
        {
            PdfDocument loadedPdf = new PdfDocument();

            loadedPdf.LoadFromFile(fileName);

            loadedPdf.PrinterName = printerName;

            System.Drawing.Printing.PrintDocument printDoc = loadedPdf.PrintDocument;
            printDoc.Print();
        }

        /// <summary>
        /// Rasterizes every page of the PDF to a bitmap and prints a new PDF built from those
        /// bitmaps, one per page, so the printer receives images instead of the original text and
        /// vector content. ActualSize scaling on both documents keeps pages from being fitted to
        /// the paper.
        /// </summary>
        private void printPdfFile(
         String fileName, string printerName)
        {

            PdfDocument loadedPdf = new PdfDocument();


            loadedPdf.PageScaling = PdfPrintPageScaling.ActualSize;

            loadedPdf.LoadFromFile(fileName);

            loadedPdf.PrinterName = printerName;



            int pageCount = loadedPdf.Pages.Count;



            PdfDocument doc = new PdfDocument();

            doc.PageScaling = PdfPrintPageScaling.ActualSize;

            for (int i = 0; i < pageCount; i++)
            {

                Image bmp = loadedPdf.SaveAsImage(i, PdfImageType.Bitmap);
                PdfImage image = PdfImage.FromImage(bmp);

                PdfUnitConvertor unitCvtr = new PdfUnitConvertor();
                // The new page takes the bitmap's pixel size converted to points, with zero
                // margins, so the image drawn at the origin covers the whole page.
                SizeF newPageSize = unitCvtr.ConvertFromPixels(bmp.Size, PdfGraphicsUnit.Point);
                PdfPageBase page = doc.Pages.Add(newPageSize, new PdfMargins(0));
                page.Canvas.DrawImage(image, new PointF(0, 0));

            }


            // Saves a copy of the rebuilt PDF as ..\<timestamp>.pdf; it matches *.pdf, so later
            // CreatePdf calls prune it along with the exported files.
            doc.SaveToFile(@"..\" + getFileNameTimeStamp() + ".pdf");
            PrintDocument printDoc = doc.PrintDocument;
            doc.PrinterName = printerName;
            // StandardPrintController prints without showing a progress dialog.
            printDoc.PrintController = new System.Drawing.Printing.StandardPrintController();

            printDoc.Print();
            loadedPdf.Close();
            doc.Close();
        }


        private void printPdfFile1_ok_print_bmp_image
        (
            // full path to the pdffile to print
            String fileName, string printerName)
        {
            PdfDocument loadedPdf = new PdfDocument();
            loadedPdf.PageScaling = PdfPrintPageScaling.ActualSize;
            loadedPdf.LoadFromFile(fileName);
            loadedPdf.PrinterName = printerName;

            int pageCount = loadedPdf.Pages.Count;

            PdfDocument doc = new PdfDocument();


            doc.PageScaling = PdfPrintPageScaling.ActualSize;
            for (int i = 0; i < pageCount; i++)
            {

                Image bmp = loadedPdf.SaveAsImage(i, PdfImageType.Bitmap);

                int pageWidth = bmp.Width;
                int pageHeight = bmp.Height;

                SizeF s = new SizeF(pageWidth, pageHeight);
                doc.Pages.Add(s);
                PdfImage image = PdfImage.FromImage(bmp);

                doc.Pages[i].Canvas.DrawImage(image, 0, pageHeight / 2);

            }
            string now = DateTime.Now.Minute.ToString() + DateTime.Now.Millisecond.ToString();
            doc.SaveToFile(@"..\" + now + ".pdf");
            PrintDocument printDoc = doc.PrintDocument;
            doc.PrinterName = printerName;
            printDoc.PrintController = new System.Drawing.Printing.StandardPrintController();
        }



        /// <summary>
        /// Prints the loaded PDF directly at actual size, without rasterizing, through a
        /// StandardPrintController.
        /// </summary>
        private void printPdfFile_ok_not_on_low_dpi(
         String fileName, string printerName)
        {

            PdfDocument loadedPdf = new PdfDocument();


            loadedPdf.PageScaling = PdfPrintPageScaling.ActualSize;

            loadedPdf.LoadFromFile(fileName);

            loadedPdf.PrinterName = printerName;

            PrintDocument printDoc = loadedPdf.PrintDocument;
            printDoc.PrintController = new System.Drawing.Printing.StandardPrintController();

            printDoc.Print();

            
        }

        /// <summary>
        /// Prints the loaded PDF directly at actual size with the default print controller.
        /// </summary>
        private void printPdfFile_180717_working(
          String fileName, string printerName)
        {

            PdfDocument loadedPdf = new PdfDocument();


            loadedPdf.PageScaling = PdfPrintPageScaling.ActualSize;

            loadedPdf.LoadFromFile(fileName);

            loadedPdf.PrinterName = printerName;

            PrintDocument printDoc = loadedPdf.PrintDocument;
        
            // Start the printing process
            printDoc.Print();
        }


        /// <summary>
        /// Writes the PDF bytes to ..\_&lt;timestamp&gt;_.pdf after pruning older *.pdf files, then
        /// prints that file through printPdfFile, so printing finishes before Export returns.
        /// </summary>
        private void CreatePdf(byte[] bytes, String printerName)
        {

            string baseDir = @"..\";

            string generatedFileName = DateTime
                .UtcNow
                .Subtract(new DateTime(1970, 1, 1))
                .TotalSeconds.ToString();

            string fileName = baseDir + "_" + generatedFileName + "_" + ".pdf";

            WrapperPerformPreviousFileDelete(baseDir, "*.pdf");


            Console.WriteLine(fileName);


            FileStream fs = new FileStream(fileName, FileMode.Create);

            fs.Write(bytes, 0, bytes.Length);

            fs.Close();

            printPdfFile(fileName, printerName);

        }



        private void Export(LocalReport report, String printerName)
        {
            // PaperSize is measured in hundredths of an inch, so dividing by 100 gives inches,
            // e.g. a width of 300 becomes pwInInch 3.0.
            phInInch = (float)(report.GetDefaultPageSettings().PaperSize.Height / 100.0);
            pwInInch = (float)(report.GetDefaultPageSettings().PaperSize.Width / 100.0);


            string deviceInfo =

           "<DeviceInfo>" +
          "  <OutputFormat>EMF</OutputFormat>" +


          "  <PageWidth>" + pwInInch.ToString() + "</PageWidth>" +
          "  <PageHeight>" + phInInch.ToString() + "</PageHeight>" +

          "  <MarginTop>0</MarginTop>" +
          "  <MarginLeft>0</MarginLeft>" +
          "  <MarginRight>0</MarginRight>" +
          "  <MarginBottom>0</MarginBottom>" +
          "</DeviceInfo>";


            // Excel is rendered and saved first; if that throws, no PDF is made or printed.
            byte[] bytes = report.Render("Excel");
            CreateExcel(bytes);
            var bytesPdf = report.Render("Pdf");
            CreatePdf(bytesPdf, printerName);


            // Starts a fresh, empty stream list; Print returns without printing while the list is
            // empty.
            m_streams = new List<Stream>();

            foreach (Stream stream in m_streams)
                stream.Position = 0;
        }

        /// <summary>
        /// Draws the current page metafile scaled into a box 3 inches wide and 6 inches tall at the
        /// printer's DPI, e.g. 600 by 1200 pixels at 200 dpi, whatever the printable area is.
        /// </summary>
        private void PrintPage_resizer(object sender, PrintPageEventArgs ev)
        {
            Metafile g = new
               Metafile(m_streams[m_currentPageIndex]);




            ev.Graphics.PageUnit = GraphicsUnit.Pixel;
            ev.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.Low;
            ev.Graphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.None;

            float a = ev.PageSettings.PrintableArea.Width / 100f * ev.Graphics.DpiX;
            float b = ev.PageSettings.PrintableArea.Height / 100f * ev.Graphics.DpiY;

            a = 3f * ev.Graphics.DpiX;
            b = 6f * ev.Graphics.DpiY;


            RectangleF rectSourceScale =
            new RectangleF(0.0f, 0.0f, g.Width, g.Height);

            RectangleF rectDestScale = new RectangleF(
            0.0f,
            0.0f,

           a,
             b
            );


            ev.Graphics.DrawImage(
            g,
            rectDestScale,
            rectSourceScale,
            GraphicsUnit.Pixel
            );


            m_currentPageIndex++;

            ev.HasMorePages = (m_currentPageIndex < m_streams.Count);



        }




        /// <summary>
        /// Draws the current page metafile at the origin at its own size, without scaling.
        /// </summary>
        private void PrintPage_unscaled(object sender, PrintPageEventArgs ev)
        {
            Metafile pageImage = new
               Metafile(m_streams[m_currentPageIndex]);


            ev.Graphics.DrawImage(pageImage, 0, 0);

            m_currentPageIndex++;

            ev.HasMorePages = (m_currentPageIndex < m_streams.Count);

        }

        /// <summary>
        /// Stretches the current page metafile to the paper size read in Export, converted to
        /// device pixels: at 3.0 inches and 203 dpi, a is 609 pixels. Because the whole source
        /// rectangle is mapped onto that box, a metafile with a different aspect ratio is
        /// distorted.
        /// </summary>
        private void PrintPage(object sender, PrintPageEventArgs ev)
        {
            Metafile pageImage = new
               Metafile(m_streams[m_currentPageIndex]);


            ev.Graphics.PageUnit = GraphicsUnit.Pixel;
            ev.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.Low;
            ev.Graphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.None;

            float a = pwInInch * ev.Graphics.DpiX;
            float b = phInInch * ev.Graphics.DpiY;


            RectangleF rectSourceScale =
            new RectangleF(0.0f, 0.0f, pageImage.Width, pageImage.Height);
            
            RectangleF rectDestScale = new RectangleF(
            0.0f,
            0.0f,

           a,
             b
            );

            ev.Graphics.DrawImage(
            pageImage,
            rectDestScale,
            rectSourceScale,
            GraphicsUnit.Pixel
            );




            // Logs the metafile size, paper inches, DPI and target pixels for each page to the
            // console.
            Console.Write(
                "----------------Printer and Paper-----------" +
                '\n' +
                
                "pageImage.PhysicalDimension.Width = " + pageImage.PhysicalDimension.Width.ToString()  +
                '\n' +
                "pageImage.PhysicalDimension.Height = " + pageImage.PhysicalDimension.Height.ToString() +
                '\n' +
                '\n' +
                "a = " + a.ToString() +
                '\n' +
                "pwInch = " + pwInInch.ToString() +
                '\n' +
                "ev.Graphics.DpiX = " + ev.Graphics.DpiX.ToString() +
                '\n' +
                '\n' +
                "b = " + b.ToString() +
                '\n' +
                "phInch = " + phInInch.ToString() +
                '\n' +
                "ev.Graphics.DpiY = " + ev.Graphics.DpiY.ToString() +
                '\n' +
                 '\n' +
                "pageImage.Width = " + pageImage.Width.ToString() +
                '\n' +
                "pageImage.Height = " + pageImage.Height.ToString() +
                '\n' +
                 "----------------End Printer and Paper-----------" +
                '\n' +
                '\n'
            );


            // Advancing the index before setting HasMorePages ends the print loop after the last
            // stream; with 2 streams, the second call sets the index to 2 and HasMorePages to
            // false.
            m_currentPageIndex++;

            ev.HasMorePages = (m_currentPageIndex < m_streams.Count); 

        }


        /// <summary>
        /// Draws the page metafile at its own size from the origin; a and b are computed only for
        /// the console log.
        /// </summary>
        private void PrintPage_onSomeSlipLargeMaybebecauseOFPIXELRES(object sender, PrintPageEventArgs ev)
        {
            Metafile pageImage = new
               Metafile(m_streams[m_currentPageIndex]);


            ev.Graphics.PageUnit = GraphicsUnit.Pixel;
            ev.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.Low;
            ev.Graphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.None;

            float a = pwInInch * ev.Graphics.DpiX;
            float b = phInInch * ev.Graphics.DpiY;


            RectangleF rectSourceScale =
            new RectangleF(0.0f, 0.0f, pageImage.Width, pageImage.Height);

            RectangleF rectDestScale = new RectangleF(
            0.0f,
            0.0f,

           a,
             b
            );

            ev.Graphics.DrawImage(pageImage, 0, 0);




            Console.Write(
                "----------------Printer and Paper-----------" +
                '\n' +
                "a = " + a.ToString() +
                '\n' +
                "pwInch = " + pwInInch.ToString() +
                '\n' +
                "ev.Graphics.DpiX =" + ev.Graphics.DpiX.ToString() +
                '\n' +
                '\n' +
                "b = " + b.ToString() +
                '\n' +
                "phInch = " + phInInch.ToString() +
                '\n' +
                "ev.Graphics.DpiY = " + ev.Graphics.DpiY.ToString() +
                '\n' +
                "pageImage.Width = " + pageImage.Width.ToString() +
                '\n' +
                "pageImage.Height = " + pageImage.Height.ToString() +
                '\n' +
                 "----------------End Printer and Paper-----------" +
                '\n' +
                '\n'
            );


            m_currentPageIndex++;

            ev.HasMorePages = (m_currentPageIndex < m_streams.Count);

        }





        /// <summary>
        /// Scales the page metafile into the printable area. PrintableArea is in hundredths of an
        /// inch, so a width of 280 at 200 dpi gives a = 560 pixels.
        /// </summary>
        private void PrintPage_bak(object sender, PrintPageEventArgs ev)
        {
            Metafile g = new
               Metafile(m_streams[m_currentPageIndex]);

            float offset = 0f;
            ev.Graphics.PageUnit = GraphicsUnit.Pixel;
            ev.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            ev.Graphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;

            float a = ev.PageSettings.PrintableArea.Width / 100f * ev.Graphics.DpiX;
            float b = ev.PageSettings.PrintableArea.Height / 100f * ev.Graphics.DpiY;


            float pOffset = 1500f;

            pOffset = 0f;


            RectangleF rectSourceScale =
            new RectangleF(0.0f, 0.0f, g.Width, g.Height);

            RectangleF rectDestScale = new RectangleF(
            0.0f,
            0.0f,

           a,
             b
            );


            ev.Graphics.DrawImage(
            g,
            rectDestScale,
            rectSourceScale,
            GraphicsUnit.Pixel
            );

            offset += b - pOffset;

            float h = 0.1968503937007874015748031496063F * ev.Graphics.DpiY;

            m_currentPageIndex++;

            ev.HasMorePages = (m_currentPageIndex < m_streams.Count); 



        }

        /// <summary>
        /// Prints each stream in m_streams on the named printer through the PrintPage handler. If
        /// the list is null or empty, or the printer name is not valid, it returns without printing
        /// and without throwing; an invalid printer is only reported through Debug.WriteLine.
        /// </summary>
        private void Print(string argPrinterName)
        {

            string printerName = argPrinterName;
            Console.WriteLine("printer: " + printerName);
            // Minimal error checking
            if (m_streams == null || m_streams.Count == 0)
                return;



            PrintDocument printDoc = new PrintDocument();
            printDoc.PrinterSettings.PrinterName = printerName;

            if (!printDoc.PrinterSettings.IsValid)
            {
                string msg = String.Format(
                    "Can't find printer \"{0}\".", printerName);
                Debug.WriteLine(msg);
                return;
            }


            printDoc.PrintPage += new PrintPageEventHandler(PrintPage);
            printDoc.Print();



        }



        /// <summary>
        /// Entry point. The report path is resolved two folders up from the working directory. Any
        /// exception in loading, parameters or export is written to the console and thrown on to
        /// the caller. The report is disposed either way.
        /// </summary>
        public void run(string printerName, string reportNameWithPath,
        DataTable dataTable, ReportParameter[] rpArray,
        string dataSetNameInReport = "DataSet"

        )
        {

        LocalReport report = new LocalReport();
            try
            {
                
                    report.ReportPath = @"..\..\"+reportNameWithPath;


                // dataSetNameInReport must match the dataset name the template binds to; the
                // default is "DataSet".
                report.DataSources.Add(
                    new ReportDataSource(dataSetNameInReport, dataTable)
                );

                // Parameters are set before Export because rendering reads them.
                report.SetParameters(rpArray);

                Export(report, printerName);

            }
            catch (Exception e) { Console.Write(e); throw; }
            finally { report.Dispose(); }
        }


        /// <summary>
        /// Closes every stream in m_streams and sets the list to null, so a second call does
        /// nothing.
        /// </summary>
        public void Dispose()
        {
            if (m_streams != null)
            {
                foreach (Stream stream in m_streams)
                {
                    stream.Close();
                }
                m_streams = null;
            }
        }

        /// <summary>
        /// Null becomes an empty string and anything else uses ToString, e.g. 12.5 becomes "12.5"
        /// under a culture whose decimal separator is a dot.
        /// </summary>
        public static string reportParamStrValue(Object o)
        {
            if (o == null)
            {
                return "";
            }
            else
                return o.ToString();
        }
        /// <summary>
        /// Keeps the first 20 matching files in descending name order and deletes the rest. With 23
        /// matches, k reaches 21, 22 and 23 for the last three, so those three are deleted; with 20
        /// or fewer matches the loop stops at once. A file that cannot be deleted is logged and the
        /// loop continues. Only the top folder is searched.
        /// </summary>
        static void WrapperPerformPreviousFileDelete(string dir, string extWildCard)
        {
            var filesNewestFirst = Directory.GetFiles(dir, extWildCard, SearchOption.TopDirectoryOnly)
                .OrderByDescending(filename => filename);

            int fileCount = filesNewestFirst.Count();

            int keepCount = 20;

            int k = 1;

            foreach (string tmpDeleteName in filesNewestFirst)
            {
                if (fileCount <= keepCount)
                {
                    break;
                }

                if (k > keepCount)
                {
                    try
                    {
                        Console.Write("DELETED OLD: " + tmpDeleteName);
                        System.IO.File.Delete(tmpDeleteName);
                    }
                    catch (Exception e)
                    {
                        Console.Write("ERROR NOT DELETED OLD: " + tmpDeleteName);
                        Console.Write(e.Message);
                        Console.Write(e);
                    }
                }


                k += 1;
            }
        }


        /// <summary>
        /// Builds a one-value string parameter from any object through reportParamStrValue, so null
        /// yields an empty-string parameter, not a missing value.
        /// </summary>
        public static ReportParameter makeReportParameterInstance
            (string argStrReportParam, Object o)
        {
            string oValue = reportParamStrValue(o);
            return new ReportParameter(argStrReportParam, oValue);
        }



    }



}
