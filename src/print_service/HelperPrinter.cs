/*
 * Prints plain text on a named printer with GDI+ printing. printText wraps the UTF-8 bytes of the
 * text in a StreamReader and creates a Verdana 10 font, both kept in instance fields.
 * PrintDocument.Print then raises PrintPage, where PrintTextFileHandler reads through those
 * fields. The fields must be set before Print and are disposed only after it returns, since the
 * handler reads lines page by page from where the previous page stopped.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace print_service
{
    class HelperPrinter
    {
        Font verdana10Font;
        StreamReader reader;

        public void prepareStart(string printerName, string text) {
            printText(printerName, text);
            
        }

        /// <summary>
        /// Uses StreamWriter's default UTF-8 encoding and rewinds to position 0 so a reader starts
        /// at the first byte. The writer is not disposed, because disposing it would also close the
        /// returned stream.
        /// </summary>
        public static Stream GenerateStreamFromString(string s)
        {
            var stream = new MemoryStream();
            var writer = new StreamWriter(stream);
            writer.Write(s);
            writer.Flush();
            stream.Position = 0;
            return stream;
        }
			
        


        #region printer_text
        /// <summary>
        /// Print returns after all pages have been produced, so the font and reader are closed only
        /// after the handler has finished with them.
        /// </summary>
        private  void printText(string argStrPrinterName, string text) {
            Console.WriteLine("printing ==>> " + argStrPrinterName +"=>" + text);
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            MemoryStream stream = new MemoryStream(bytes);
            this.reader = new StreamReader(stream);
            this.verdana10Font = new Font("Verdana", 10);
            PrintDocument pd = new PrintDocument();
            pd.PrinterSettings.PrinterName = argStrPrinterName;
            pd.PrintPage += new PrintPageEventHandler(PrintTextFileHandler);
            pd.Print();
            pd.Dispose();
            verdana10Font.Dispose();

            if (reader != null) {
                reader.Close();

            }
        }

        /// <summary>
        /// Fills one page. The line count is the margin height divided by the font's line height;
        /// for example, a height of 800 with a line height of 16 gives 50 lines, drawn at top,
        /// top+16, top+32 and so on.
        /// </summary>
        void PrintTextFileHandler(object sender, PrintPageEventArgs ppeArgs)
        {
            Graphics g = ppeArgs.Graphics;
            float linesPerPage = 0;
            float yPos = 0;
            int count = 0;
            float leftMargin = ppeArgs.MarginBounds.Left;
            float topMargin = ppeArgs.MarginBounds.Top;
            String line = null;

            // Calculate the number of lines per page.
            linesPerPage = ppeArgs.MarginBounds.Height /
            verdana10Font.GetHeight(g);

            // Print each line of the file.
            while (count < linesPerPage &&
            ((line = reader.ReadLine()) != null))
            {
                yPos = topMargin + (count *
                verdana10Font.GetHeight(g));
                g.DrawString(line, verdana10Font, Brushes.Black,
                    leftMargin, yPos, new StringFormat());
                count++;
            }

            // If more lines exist, print another page.
            if (reader.Peek() != -1)
                ppeArgs.HasMorePages = true;
            else
                ppeArgs.HasMorePages = false;
        }

        public void PrintDocument_method1(string toBePrinted) {
        }


        public void method2() {
        }
        #endregion







    }
}
