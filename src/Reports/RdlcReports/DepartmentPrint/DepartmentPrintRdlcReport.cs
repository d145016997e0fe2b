/*
 * Prints a department slip from a DepartmentPrintViewModel through an RDLC template. Items become
 * rows of a five-column string table. The department, table, date, time, printer name, signature
 * and a summed item quantity become report parameters. Both are handed to ReportPrinterMethod.run
 * with the DepartmentPrint template for the requested paper size, and print uses the fixed
 * "PDFLite" printer and "medium" size.
 */
using Microsoft.Reporting.WebForms;
using print_listener.PrintViewModels;
using System;
using System.Collections.Generic;
using System.Data;

namespace Reports.RdlcReports.DepartmentPrint
{
    /// <summary>
    /// Builds kitchen-department order slips. setDepartmentPrintViewModel must be called before loadData,
    /// createReportParameters or printing, or the view model is null.
    /// </summary>
    public class DepartmentPrintRdlcReport
    {
        private DepartmentPrintViewModel departmentPrintViewModel;

        public void setDepartmentPrintViewModel(DepartmentPrintViewModel argDepartmentPrintViewModel)
        {
            this.departmentPrintViewModel = argDepartmentPrintViewModel;
        }

        public DataTable createCustomColumns()
        {
            DataTable dti = new DataTable();

            dti.Columns.Add("sn", typeof(string));
            dti.Columns.Add("item", typeof(string));
            dti.Columns.Add("quantity", typeof(string));
            dti.Columns.Add("notes", typeof(string));
            dti.Columns.Add("remarks", typeof(string));

            return dti;
        }

        public void fillRecords(
            ref DataTable dti
        )
        {
            // The item's particulars go into the "item" column and its sno into "sn"; all other
            // values are placed by position in column order.
            List<DepartmentPrintItemViewModel> l = this.departmentPrintViewModel.listDepartmentPrintItemViewModel;

            foreach (DepartmentPrintItemViewModel d in l)

            {
                dti.Rows.Add
                    (
                        d.sno, d.particulars, d.quantity, d.notes, d.remarks
                    );
            }
        }

        public ReportParameter[] createReportParameters()
        {
            DepartmentPrintViewModel m = this.departmentPrintViewModel;

            DepartmentPrintParameterViewModel p = m.departmentPrintParameterViewModel;

            List<DepartmentPrintItemViewModel> l = m.listDepartmentPrintItemViewModel;

            // Sums the quantities with Convert.ToInt32, e.g. "2" and "3" give 5. A null quantity
            // counts as 0. Text that is not a whole number, such as "1.5", throws a
            // FormatException before any parameter is built.
            int total = 0;
            foreach (DepartmentPrintItemViewModel d in l)

            {
                total = total + Convert.ToInt32(d.quantity);
            }

            // printerName comes from the model, not from the printer argument given to
            // printOnPrinter, so the name printed on the slip can differ from the printer actually
            // used.
            ReportParameter[] rpArray = new ReportParameter[]
            {

        ReportPrinterMethod.makeReportParameterInstance("departmentName", p.department),
        ReportPrinterMethod.makeReportParameterInstance("tableName", p.tableName),
        ReportPrinterMethod.makeReportParameterInstance("dateEnglish", p.dateEnglish),
      ReportPrinterMethod.makeReportParameterInstance( "printTime", p.printTime),



                ReportPrinterMethod.makeReportParameterInstance("printerName", m.printerName),
                ReportPrinterMethod.makeReportParameterInstance("totalQuantity", total.ToString()),
                ReportPrinterMethod.makeReportParameterInstance("authorizedSignature", p.authorizedSignature),
           
            };

            return rpArray;

        }

        public DataTable loadData()
        {
            DataTable dti = this.createCustomColumns();


            this.fillRecords(ref dti);

            return dti;
        }


        public int print()
        {
            string printerName = "PDFLite";

            string papersize = "medium";

            this.printOnPrinter(printerName, papersize);


            return 0;
        }

        /// <summary>
        /// The paper size picks the template file, for example "medium" loads
        /// DepartmentPrint_medium.rdlc. An unknown size fails inside run, which logs it and throws.
        /// </summary>
        public int printOnPrinter(string printerName,
         string paperSize = "medium")
        {
            // The data table and parameters are built before run is entered, and the using block
            // disposes the printer object whether run succeeds or throws.
            using (ReportPrinterMethod r = new ReportPrinterMethod())
            {
                r.run(printerName, String.Format(@"Reports\RdlcReports\DepartmentPrint\DepartmentPrint_{0}.rdlc", paperSize)
                    , this.loadData(), this.createReportParameters());
            }
            return 0;
        }
    }
}
