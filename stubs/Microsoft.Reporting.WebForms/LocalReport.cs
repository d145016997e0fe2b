// Stand-in for the report viewer's Microsoft.Reporting.WebForms, which NuGet does not serve here.
// It reads the .rdlc (RDL XML) for its parameters, data set and page size, checks the parameters
// and the data source as the report viewer does, and renders a plain listing of the parameters and
// rows: tab-separated text for "Excel", a PDF of the template's page size (PDFsharp) for "Pdf".
// It is not a layout engine: the report body is not laid out.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;

namespace Microsoft.Reporting.WebForms
{
    public class LocalReport : IDisposable
    {
        private const double Margin = 8;

        private readonly Dictionary<String, String> parameterValues = new Dictionary<String, String>();

        /// <summary>
        /// The template read from loadedPath, read once for all that asks for it.
        /// </summary>
        private XDocument loaded;

        private String loadedPath;

        static LocalReport()
        {
            GlobalFontSettings.FontResolver = new DejaVuFontResolver();
        }

        public String ReportPath { get; set; }

        public IList<ReportDataSource> DataSources { get; } = new List<ReportDataSource>();

        public void SetParameters(IEnumerable<ReportParameter> parameters)
        {
            List<String> declared = declaredParameters();
            foreach (ReportParameter parameter in parameters)
            {
                if (!declared.Contains(parameter.Name))
                {
                    throw new ArgumentException("The report parameter '" + parameter.Name + "' is not defined in " + ReportPath);
                }
                parameterValues[parameter.Name] = parameter.Value;
            }
            String missing = declared.FirstOrDefault(name => !parameterValues.ContainsKey(name));
            if (missing != null)
            {
                throw new ArgumentException("The report parameter '" + missing + "' of " + ReportPath + " is not given");
            }
        }

        /// <summary>
        /// Lets go of the template and the parameter values.
        /// </summary>
        public void Dispose()
        {
            loaded = null;
            loadedPath = null;
            parameterValues.Clear();
        }

        public ReportPageSettings GetDefaultPageSettings()
        {
            return new ReportPageSettings
            {
                PaperSize = new System.Drawing.Printing.PaperSize("Report", (int)Math.Round(pageSize("PageWidth") / 72 * 100),
                    (int)Math.Round(pageSize("PageHeight") / 72 * 100))
            };
        }

        public byte[] Render(String format)
        {
            List<String> lines = listing();
            if (format == "Excel")
            {
                return Encoding.UTF8.GetBytes(String.Join("\r\n", lines) + "\r\n");
            }
            if (format == "Pdf")
            {
                return renderPdf(lines);
            }
            throw new NotSupportedException("The format '" + format + "' is not rendered by this stand-in");
        }

        private XDocument definition()
        {
            if (loadedPath != ReportPath)
            {
                loaded = XDocument.Load(ReportPath);
                loadedPath = ReportPath;
            }
            return loaded;
        }

        private IEnumerable<XElement> elements(XContainer container, String localName)
        {
            return container.Descendants().Where(e => e.Name.LocalName == localName);
        }

        private List<String> declaredParameters()
        {
            return elements(definition(), "ReportParameter").Select(e => (String)e.Attribute("Name")).ToList();
        }

        /// <summary>
        /// A page size of the template in points, from a size such as "3.15in", "8cm", "80mm" or "226pt".
        /// </summary>
        private double pageSize(String localName)
        {
            String size = elements(definition(), localName).First().Value.Trim();
            double perInch = new Dictionary<String, double> { { "in", 1 }, { "cm", 2.54 }, { "mm", 25.4 }, { "pt", 72 } }[size.Substring(size.Length - 2)];
            return Double.Parse(size.Substring(0, size.Length - 2), System.Globalization.CultureInfo.InvariantCulture) / perInch * 72;
        }

        /// <summary>
        /// The report's name, each parameter after its name, then the data set's field names and
        /// the rows of its data source, each line's values separated by tabs.
        /// </summary>
        private List<String> listing()
        {
            XDocument report = definition();
            XElement dataSet = elements(report, "DataSet").First();
            String dataSetName = (String)dataSet.Attribute("Name");
            ReportDataSource source = DataSources.FirstOrDefault(s => s.Name == dataSetName);
            if (source == null)
            {
                throw new InvalidOperationException("A data source instance has not been supplied for the data source '" + dataSetName + "'");
            }
            List<XElement> fields = elements(dataSet, "Field").ToList();

            List<String> lines = new List<String> { Path.GetFileNameWithoutExtension(ReportPath) };
            foreach (String name in declaredParameters())
            {
                lines.Add(name + "\t" + parameterValues[name]);
            }
            lines.Add(String.Join("\t", fields.Select(f => (String)f.Attribute("Name"))));
            foreach (DataRow row in source.Value.Rows)
            {
                lines.Add(String.Join("\t", fields.Select(f => Convert.ToString(row[elements(f, "DataField").First().Value]))));
            }
            return lines;
        }

        /// <summary>
        /// Writes the lines top to bottom on pages of the template's size, wrapping a line that is
        /// wider than the page and going on to a new page when one is full.
        /// </summary>
        private byte[] renderPdf(List<String> lines)
        {
            double width = pageSize("PageWidth");
            double height = pageSize("PageHeight");
            XFont font = new XFont("DejaVu Sans", 7);
            double lineHeight = font.GetHeight();
            PdfDocument document = new PdfDocument();
            XGraphics graphics = null;
            double y = height;
            foreach (String line in lines)
            {
                String rest = line.Replace("\t", "   ");
                do
                {
                    if (y + lineHeight > height - Margin)
                    {
                        graphics?.Dispose();
                        PdfPage page = document.AddPage();
                        page.Width = XUnit.FromPoint(width);
                        page.Height = XUnit.FromPoint(height);
                        graphics = XGraphics.FromPdfPage(page);
                        y = Margin;
                    }
                    int length = rest.Length;
                    while (length > 1 && graphics.MeasureString(rest.Substring(0, length), font).Width > width - 2 * Margin)
                    {
                        length--;
                    }
                    graphics.DrawString(rest.Substring(0, length), font, XBrushes.Black, Margin, y, XStringFormats.TopLeft);
                    y += lineHeight;
                    rest = rest.Substring(length);
                } while (rest.Length > 0);
            }
            graphics?.Dispose();
            MemoryStream stream = new MemoryStream();
            document.Save(stream, false);
            return stream.ToArray();
        }
    }
}
