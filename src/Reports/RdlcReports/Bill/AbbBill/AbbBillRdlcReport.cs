/*
 * Turns a bill view model into the table and parameters of an RDLC report and sends them to a
 * printer. setBillPrintViewModel must be called first, since loadData and createReportParameters
 * both read the stored model. printOnPrinter builds the table through loadData, which creates the
 * string columns and then adds one row per bill item. It then builds the parameter array and hands
 * both to ReportPrinterMethod.run, together with a report path chosen by paper size and the data
 * set name "DataSet". print is a shortcut that uses a fixed printer name and the "medium" size.
 */
using Microsoft.Reporting.WebForms;
using print_listener.PrintViewModels;
using System.Collections.Generic;
using System.Data;
namespace Reports.RdlcReports.Bill.AbbBill
{
    public class AbbBillRdlcReport
    {
        /// <summary>
        /// Shared by fillRecords and createReportParameters. It stays null until
        /// setBillPrintViewModel runs, and either method throws NullReferenceException if it reads
        /// through it before then.
        /// </summary>
        BillPrintViewModel billPrintViewModel;
        public void setBillPrintViewModel(BillPrintViewModel argBillPrintViewModel)
        {
            billPrintViewModel = argBillPrintViewModel;
        }
        /// <summary>
        /// All five columns are strings, matching the string fields of BillItemViewModel. Their
        /// order must match the order of the values fillRecords puts into each row.
        /// </summary>
        public DataTable createCustomColumns()
        {
            DataTable dt = new DataTable();

            dt.Columns.Add("sno", typeof(string));
            dt.Columns.Add("particulars", typeof(string));
            dt.Columns.Add("quantity", typeof(string));
            dt.Columns.Add("rate", typeof(string));
            dt.Columns.Add("amount", typeof(string));
            return dt;
        }
        /// <summary>
        /// Adds one row per item, in list order. An empty list leaves the table with its columns
        /// and no rows, and a null list makes the foreach throw.
        /// </summary>
        public void fillRecords(ref DataTable dti)
        {
            List<BillItemViewModel> listOfBillItemViewModels = billPrintViewModel.listBillItemViewModel ;
            foreach (BillItemViewModel billItemViewModel in listOfBillItemViewModels)
            {
                // The object array is matched to columns by position, so sno, particulars,
                // quantity, rate and amount fill the first to fifth columns.
                dti.Rows.Add(new object[] {
            billItemViewModel.sno,
                billItemViewModel.particulars,
                billItemViewModel.quantity,
                billItemViewModel.rate,
                 billItemViewModel.amount
                    });
            }


        }
        /// <summary>
        /// Passes all 34 string fields of BillPrintParameterViewModel as report parameters under
        /// their own field names and leaves out its PrintParameterViewModel. Label fields such as
        /// invoiceType and numberOfPrintText reach the report with the values they hold at this
        /// call, so changes made by the label handlers show only if they are made earlier.
        /// </summary>
        public ReportParameter[] createReportParameters()
        {
            BillPrintParameterViewModel billPrintParameterViewModel = billPrintViewModel.billParameterViewModel;

            var rp = new ReportParameter[] 
                { 
                    ReportPrinterMethod.makeReportParameterInstance("invoiceType", billPrintParameterViewModel.invoiceType),
            ReportPrinterMethod.makeReportParameterInstance("billNo", billPrintParameterViewModel.billNo),
            ReportPrinterMethod.makeReportParameterInstance("sellerPanNo", billPrintParameterViewModel.sellerPanNo),
             ReportPrinterMethod.makeReportParameterInstance("sellerName", billPrintParameterViewModel.sellerName),
             ReportPrinterMethod.makeReportParameterInstance("sellerAddress", billPrintParameterViewModel.sellerAddress),
            ReportPrinterMethod.makeReportParameterInstance("customerName", billPrintParameterViewModel.customerName),
            ReportPrinterMethod.makeReportParameterInstance("customerAddress", billPrintParameterViewModel.customerAddress),
            ReportPrinterMethod.makeReportParameterInstance("customerPanNo", billPrintParameterViewModel.customerPanNo),
            ReportPrinterMethod.makeReportParameterInstance("tableNo", billPrintParameterViewModel.tableNo),
             ReportPrinterMethod.makeReportParameterInstance("dateNepali", billPrintParameterViewModel.dateNepali),
             ReportPrinterMethod.makeReportParameterInstance("dateEnglish", billPrintParameterViewModel.dateEnglish),
             ReportPrinterMethod.makeReportParameterInstance("printTime", billPrintParameterViewModel.printTime),
             ReportPrinterMethod.makeReportParameterInstance("copyOfOrginalText", billPrintParameterViewModel.copyOfOrginalText),
            ReportPrinterMethod.makeReportParameterInstance("printCopyCount", billPrintParameterViewModel.printCopyCount),
             ReportPrinterMethod.makeReportParameterInstance("numberOfPrintText", billPrintParameterViewModel.numberOfPrintText),
              ReportPrinterMethod.makeReportParameterInstance("methodOfPayment", billPrintParameterViewModel.methodOfPayment),
            ReportPrinterMethod.makeReportParameterInstance("subTotal", billPrintParameterViewModel.subTotal),
             ReportPrinterMethod.makeReportParameterInstance("discountPercent", billPrintParameterViewModel.discountPercent),
             ReportPrinterMethod.makeReportParameterInstance("discountAmount", billPrintParameterViewModel.discountAmount),
              ReportPrinterMethod.makeReportParameterInstance("taxableAmount", billPrintParameterViewModel.taxableAmount),
               ReportPrinterMethod.makeReportParameterInstance("serviceChargePercent", billPrintParameterViewModel.serviceChargePercent),
                ReportPrinterMethod.makeReportParameterInstance("serviceChargeAmount", billPrintParameterViewModel.serviceChargeAmount),
                 ReportPrinterMethod.makeReportParameterInstance("vatPercent", billPrintParameterViewModel.vatPercent),
                  ReportPrinterMethod.makeReportParameterInstance("vatAmount", billPrintParameterViewModel.vatAmount),
                   ReportPrinterMethod.makeReportParameterInstance("grandTotal", billPrintParameterViewModel.grandTotal),
            ReportPrinterMethod.makeReportParameterInstance("inWordsEnglish", billPrintParameterViewModel.inWordsEnglish),
                ReportPrinterMethod.makeReportParameterInstance("authorizedSignature", billPrintParameterViewModel.authorizedSignature),
            ReportPrinterMethod.makeReportParameterInstance("cashier", billPrintParameterViewModel.cashier),
                    
                ReportPrinterMethod.makeReportParameterInstance("returnInvoiceText", billPrintParameterViewModel.returnInvoiceText),
            ReportPrinterMethod.makeReportParameterInstance("creditNoteText", billPrintParameterViewModel.creditNoteText),
            ReportPrinterMethod.makeReportParameterInstance("creditNoteNum", billPrintParameterViewModel.creditNoteNum),
            ReportPrinterMethod.makeReportParameterInstance("invoiceNoText", billPrintParameterViewModel.invoiceNoText),
            ReportPrinterMethod.makeReportParameterInstance("reasonForReturn", billPrintParameterViewModel.reasonForReturn),
            ReportPrinterMethod.makeReportParameterInstance("reasonForReturnLabel", billPrintParameterViewModel.reasonForReturnLabel),
            };
            return rp;
        }
        /// <summary>
        /// Columns are created before rows are added, because Rows.Add with an object array fills
        /// the existing columns by position.
        /// </summary>
        public DataTable loadData()
        {
            DataTable dt = createCustomColumns();
            fillRecords(ref dt);
            return dt;
        }
        /// <summary>
        /// Returns 0 in every case that does not throw.
        /// </summary>
        public int print()
        {
            string printerName = "PDFLite" ;
            string paperSize = "medium";
            printOnPrinter(printerName, paperSize);
            return 0;
        }
        /// <summary>
        /// The paper size picks the report file; for example, "medium" gives the relative path
        /// Reports\RdlcReports\Bill\AbbBill\AbbBill_medium.rdlc. The return value is 0 whenever run
        /// does not throw.
        /// </summary>
        public int printOnPrinter(string printerName , string paperSize = "medium")
        {
            // The using block disposes the printer helper even when run throws, and the exception
            // still reaches the caller.
            using (ReportPrinterMethod r = new ReportPrinterMethod())
            {
                r.run(printerName, string.Format(@"Reports\RdlcReports\Bill\AbbBill\AbbBill_{0}.rdlc" ,paperSize),
                    loadData(), createReportParameters() ,"DataSet" );
            }
            return 0;
        }
    }
}
