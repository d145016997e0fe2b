/*
 * Prints a tax bill from a BillPrintViewModel through an RDLC template. Bill items become rows of
 * a five-column string DataTable, and the header and total fields become named string report
 * parameters. Both are handed to ReportPrinterMethod.run together with the TaxBill template for
 * the chosen paper size. setBillPrintViewModel has to be called first: loadData and
 * createReportParameters read the stored model and fail with a NullReferenceException while it is
 * null. print is a fixed shortcut that calls printOnPrinter with the "PDFLite" printer and the
 * "medium" size.
 */
using Microsoft.Reporting.WebForms;
using print_listener.PrintViewModels;
using System;
using System.Collections.Generic;
using System.Data;

namespace Reports.RdlcReports.Bill.TaxBill
{
    public class TaxBillRdlcReport
    {

        /// <summary>
        /// Set by setBillPrintViewModel and read again on every print, so whatever model is stored
        /// when printing starts is the one printed.
        /// </summary>
        private BillPrintViewModel billPrintViewModel;

        public void setBillPrintViewModel(BillPrintViewModel argBillPrintViewModel)
        {
            this.billPrintViewModel = argBillPrintViewModel;
        }

        /// <summary>
        /// All five columns are strings, so item values are stored as text, not as numbers. The
        /// column order matches the positional value order that fillRecords passes to Rows.Add.
        /// </summary>
        public DataTable createCustomColumns()
        {
            DataTable dti = new DataTable();

            dti.Columns.Add("sno", typeof(string));
            dti.Columns.Add("particulars", typeof(string));
            dti.Columns.Add("quantity", typeof(string));
            dti.Columns.Add("rate", typeof(string));
            dti.Columns.Add("amount", typeof(string));

            return dti;
        }

        /// <summary>
        /// Appends one row per bill item in list order, with values placed by position into sno,
        /// particulars, quantity, rate and amount. An empty item list leaves a table with columns
        /// and no rows; a null list throws when the foreach starts.
        /// </summary>
        public void fillRecords(
            ref DataTable dti
        )
        {
            List<BillItemViewModel> l = this.billPrintViewModel.listBillItemViewModel;

            foreach (BillItemViewModel bItemVM in l)

            {
                dti.Rows.Add
                    (
                        bItemVM.sno,
                        bItemVM.particulars,
                        bItemVM.quantity,
                        bItemVM.rate,
                        bItemVM.amount
                    );
            }
        }

        /// <summary>
        /// Each value goes through makeReportParameterInstance, which turns null into an empty
        /// string and anything else into its ToString text. Numeric fields such as subTotal
        /// therefore reach the template already formatted by the current culture.
        /// </summary>
        public ReportParameter[] createReportParameters()
        {
            BillPrintViewModel b = this.billPrintViewModel;

            BillPrintParameterViewModel bp = b.billParameterViewModel;

            ReportParameter[] rpArray = new ReportParameter[]
            {

                ReportPrinterMethod.makeReportParameterInstance("invoiceType", bp.invoiceType),
                ReportPrinterMethod.makeReportParameterInstance("billNo", bp.billNo),
                ReportPrinterMethod.makeReportParameterInstance("sellerPanNo", bp.sellerPanNo),
                ReportPrinterMethod.makeReportParameterInstance("sellerName", bp.sellerName),
                ReportPrinterMethod.makeReportParameterInstance("sellerAddress", bp.sellerAddress),
                ReportPrinterMethod.makeReportParameterInstance("customerName", bp.customerName),
                ReportPrinterMethod.makeReportParameterInstance("customerAddress", bp.customerAddress),
                ReportPrinterMethod.makeReportParameterInstance("customerPanNo", bp.customerPanNo),
                ReportPrinterMethod.makeReportParameterInstance("tableNo", bp.tableNo),
                ReportPrinterMethod.makeReportParameterInstance("dateNepali", bp.dateNepali),
                ReportPrinterMethod.makeReportParameterInstance("dateEnglish", bp.dateEnglish),
                ReportPrinterMethod.makeReportParameterInstance("printTime", bp.printTime),
                ReportPrinterMethod.makeReportParameterInstance("copyOfOrginalText", bp.copyOfOrginalText),
                ReportPrinterMethod.makeReportParameterInstance("printCopyCount", bp.printCopyCount),
                ReportPrinterMethod.makeReportParameterInstance("numberOfPrintText", bp.numberOfPrintText),
                ReportPrinterMethod.makeReportParameterInstance("methodOfPayment", bp.methodOfPayment),
                ReportPrinterMethod.makeReportParameterInstance("subTotal", bp.subTotal),
                ReportPrinterMethod.makeReportParameterInstance("discountPercent", bp.discountPercent),
                ReportPrinterMethod.makeReportParameterInstance("discountAmount", bp.discountAmount),
                ReportPrinterMethod.makeReportParameterInstance("taxableAmount", bp.taxableAmount),
                ReportPrinterMethod.makeReportParameterInstance("serviceChargePercent", bp.serviceChargePercent),
                ReportPrinterMethod.makeReportParameterInstance("serviceChargeAmount", bp.serviceChargeAmount),
                ReportPrinterMethod.makeReportParameterInstance("vatPercent", bp.vatPercent),
                ReportPrinterMethod.makeReportParameterInstance("vatAmount", bp.vatAmount),
                ReportPrinterMethod.makeReportParameterInstance("grandTotal", bp.grandTotal),
                ReportPrinterMethod.makeReportParameterInstance("inWordsEnglish", bp.inWordsEnglish),
                ReportPrinterMethod.makeReportParameterInstance("authorizedSignature", bp.authorizedSignature),
                ReportPrinterMethod.makeReportParameterInstance("cashier", bp.cashier),
              ReportPrinterMethod.makeReportParameterInstance(
                  "returnInvoiceText", bp.returnInvoiceText),
                ReportPrinterMethod.makeReportParameterInstance("creditNoteText", bp.creditNoteText),
                ReportPrinterMethod.makeReportParameterInstance("creditNoteNum", bp.creditNoteNum),
                ReportPrinterMethod.makeReportParameterInstance("invoiceNoText", bp.invoiceNoText),
                ReportPrinterMethod.makeReportParameterInstance("reasonForReturn", bp.reasonForReturn),
                ReportPrinterMethod.makeReportParameterInstance("reasonForReturnLabel", bp.reasonForReturnLabel)
            };


            return rpArray;
        }

        /// <summary>
        /// Builds a fresh table on each call, so two calls give two independent tables with the
        /// same rows.
        /// </summary>
        public DataTable loadData()
        {
            DataTable dti = this.createCustomColumns();
            this.fillRecords(ref dti);

            return dti;
        }

        /// <summary>
        /// Always returns 0. Failures surface as exceptions from printOnPrinter, not as a return
        /// code.
        /// </summary>
        public int print()
        {
            string printerName = "PDFLite";

            string papersize = "medium";

            this.printOnPrinter(printerName, papersize);

            return 0;
        }

        /// <summary>
        /// Loads TaxBill_&lt;paperSize&gt;.rdlc. Errors in loading or printing are thrown on by
        /// run.
        /// </summary>
        public int printOnPrinter(string printerName,
         string paperSize = "medium")
        {
            // loadData and createReportParameters are evaluated as arguments before run starts, so
            // a null model throws here rather than inside run's logging catch. For "medium", run
            // receives Reports\RdlcReports\Bill\TaxBill\TaxBill_medium.rdlc. The using block
            // disposes the printer object even when run throws.
            using (ReportPrinterMethod r = new ReportPrinterMethod())
            {
                r.run(
                    printerName,
                    String.Format(@"Reports\RdlcReports\Bill\TaxBill\TaxBill_{0}.rdlc", paperSize)
                    , this.loadData(),
                    this.createReportParameters()
                );
            }
            return 0;
        }

    }
}
