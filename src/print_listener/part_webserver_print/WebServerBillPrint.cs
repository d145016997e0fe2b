/*
 * Runs an HTTP listener for bill print requests. Each request body is parsed as JSON into a
 * BillPrintViewModel, its printer alias is resolved through HelperPrintConfig, and it is printed
 * as a tax or abbreviated bill report. The HTTP reply goes out as soon as a background thread has
 * started, so the caller never learns whether parsing or printing succeeded; those errors reach
 * only the console. The static label helpers choose headings based on whether a credit note number
 * is present and on the earlier print count.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using Newtonsoft.Json.Linq;
using print_listener.part_print_config;
using print_listener.PrintViewModels;
using Reports.RdlcReports.Bill.AbbBill;
using Reports.RdlcReports.Bill.TaxBill;
using SimpleWebServer;  

namespace print_listener.part_webserver_print {
    class WebServerBillPrint {
        public static int startWebServer() {
            var port = "+";

            // The + host makes HttpListener accept this path on port 8080 under any host name.
            var prefix = "http://" + port + ":8080/test/";
            Console.WriteLine("\nStarting on");
            Console.WriteLine(prefix);
            WebServer ws = new WebServer(SendResponse, prefix);
            ws.Run();
            return 1;
        }
        /// <summary>
        /// Reads the whole body on the listener's call and then hands the string to a new thread,
        /// so printing does not delay the reply. The returned page only echoes the current time.
        /// </summary>
        public static string SendResponse(HttpListenerRequest request) {
            Console.WriteLine("\npublic static string SendResponse(HttpListenerRequest request)");

            var receivedInput = new StreamReader(request.InputStream);
            var sReceivedInput = receivedInput.ReadToEnd();

            //call for printing using thread
            var thread = new Thread(() => WrapperThreadForReceivedString(sReceivedInput));
            thread.Start();

            return string.Format("<HTML><BODY>My web page.<br>{0}</BODY></HTML>", DateTime.Now);
        }

        /// <summary>
        /// Any failure in parsing or printing, such as malformed JSON or a missing field, is caught
        /// here and written to the console, so it ends only this request's thread.
        /// </summary>
        public static void WrapperThreadForReceivedString(string str) {
            Console.Write(str);
            Console.WriteLine("");
            try {
                var bpvm = makeBillPrintViewModelFromJsonStr(str);
                PerformBillPrintOn(bpvm);
            } catch (Exception e) {
                Console.WriteLine(e);
            }
        }

        /// <summary>
        /// Prints at most two copies. A noOfCopy of 1 gives one copy, while 2, 3 or 10 all give
        /// two. The optional first copy is labelled through the Tax Invoice or Abb. Invoice heading
        /// choice. The labels are then set again to Invoice and passed back to the report before
        /// the second print. An empty printer name skips printing but still returns Success, and a
        /// missing paperSize falls back to medium.
        /// </summary>
        private static string PerformBillPrintOn(BillPrintViewModel bpvm) {
            if (bpvm.billType == BillingType.TaxBilling) {
                TaxBillRdlcReport report = new TaxBillRdlcReport();
                int numberOfPrintCount = Convert.ToInt32(bpvm.billParameterViewModel.PrintParameterViewModel.noOfCopy);
                string paperSize = bpvm.billParameterViewModel.PrintParameterViewModel.paperSize ?? "medium";
                if (numberOfPrintCount >= 2) {
                    WebserverBillPrint_HandleTaxBillPart.ChangeTaxBillCharacterLabel(bpvm, "Tax Invoice", "Invoice");
                    report.setBillPrintViewModel(bpvm);
                    if (bpvm.printerName != "") {
                        report.printOnPrinter(bpvm.printerName, paperSize);
                    }
                }
                WebserverBillPrint_HandleTaxBillPart.ChangeTaxBillCharacterLabel(bpvm, "Invoice", "Invoice");
                report.setBillPrintViewModel(bpvm);
                if (bpvm.printerName != "") {
                    report.printOnPrinter(bpvm.printerName, paperSize);
                }
            } else {
                AbbBillRdlcReport report = new AbbBillRdlcReport();
                int numberOfPrintCount = Convert.ToInt32(bpvm.billParameterViewModel.PrintParameterViewModel.noOfCopy);
                string paperSize = bpvm.billParameterViewModel.PrintParameterViewModel.paperSize ?? "medium";
                if (numberOfPrintCount >= 2) {
                    WebserverBillPrint_HandleAbbBillPart.ChangeAbbBillCharacterLabel(bpvm, "Abb. Invoice", "Invoice");
                    report.setBillPrintViewModel(bpvm);
                    if (bpvm.printerName != "") {
                        report.printOnPrinter(bpvm.printerName, paperSize);
                    }
                }
                WebserverBillPrint_HandleAbbBillPart.ChangeAbbBillCharacterLabel(bpvm, "Invoice", "Invoice");
               
                report.setBillPrintViewModel(bpvm);
                if (bpvm.printerName != "") {
                    report.printOnPrinter(bpvm.printerName, paperSize);
                }
            }
            return "Success";
        }
        
        /// <summary>
        /// A null creditNoteNum means an ordinary sale, so the given headings are used. Any other
        /// value, even an empty string, switches to credit note labels.
        /// </summary>
        public static void ChangeTaxBillCharacterLabel(BillPrintViewModel bpvm, string firstUnreturnedBillHeading, string otherUnreturnedBillHeading) {

            if (bpvm.billParameterViewModel.creditNoteNum == null) {
                ChangeTaxBillUnreturnedCharacter(bpvm, firstUnreturnedBillHeading, otherUnreturnedBillHeading);
            } else {
                ChangeTaxBillReturnedCharacter(bpvm);
            }
        }
        /// <summary>
        /// Starts from the other heading. Only when printCopyCount is null or converts to a value
        /// below 1, meaning there was no earlier print, does it switch to the first heading and
        /// blank the print-count label. A count that fails to convert, such as abc, throws inside
        /// the try and leaves the other heading in place.
        /// </summary>
        public static void ChangeTaxBillUnreturnedCharacter(BillPrintViewModel bpvm, string firstBillHeading, string otherBillHeading) {
            bpvm.billParameterViewModel.invoiceType = otherBillHeading;
            bpvm.billParameterViewModel.numberOfPrintText = "Number of Print";
            bpvm.billParameterViewModel.invoiceNoText = "Invoice No:";
            try {
                if (Convert.ToInt32(bpvm.billParameterViewModel.printCopyCount) < 1 || bpvm.billParameterViewModel.printCopyCount == null) {
                    bpvm.billParameterViewModel.invoiceType = firstBillHeading;
                    bpvm.billParameterViewModel.numberOfPrintText = "";
                }
            } catch (Exception) {

            }
        }
        /// <summary>
        /// Credit notes keep the Credit Note heading either way. The print-count check only blanks
        /// the print-count label when there was no earlier print.
        /// </summary>
        public static void ChangeTaxBillReturnedCharacter(BillPrintViewModel bpvm) {
            bpvm.billParameterViewModel.invoiceType = "Credit Note";
            bpvm.billParameterViewModel.numberOfPrintText = "Number Of Print";
            bpvm.billParameterViewModel.invoiceNoText = "Ref. Invoice No:";
            bpvm.billParameterViewModel.creditNoteText = "Credit Note No:";
            bpvm.billParameterViewModel.reasonForReturnLabel = "Void Note: ";
            try {
                if (Convert.ToInt32(bpvm.billParameterViewModel.printCopyCount) < 1 || bpvm.billParameterViewModel.printCopyCount == null) {
                    bpvm.billParameterViewModel.invoiceType = "Credit Note";
                    bpvm.billParameterViewModel.numberOfPrintText = "";
                }
            } catch (Exception) {

            }
        }





        /// <summary>
        /// Expects a top-level Data object holding billPrintParameterViewModel,
        /// listBillItemViewModel, billType and printerName. If one of these is missing, its token
        /// is null and the method throws, which the caller's catch reports. printerName is resolved
        /// through the alias map, so an unknown alias is used as the printer name itself.
        /// </summary>
        public static BillPrintViewModel makeBillPrintViewModelFromJsonStr(string argJsonStr) {

            JObject json = JObject.Parse(argJsonStr);

            var billParameter = json["Data"]["billPrintParameterViewModel"];
            var lstBillItem = json["Data"]["listBillItemViewModel"];
            var billTypeToken = json["Data"]["billType"];
            var printerNameToken = json["Data"]["printerName"];
            List<BillItemViewModel> listBillItemViewModel = new List<BillItemViewModel>();
            foreach (JToken item in lstBillItem) {
                listBillItemViewModel.Add(item.ToObject<BillItemViewModel>());
            }

            BillPrintParameterViewModel billPrintParameterViewModel = billParameter.ToObject<BillPrintParameterViewModel>();

            string printerName = printerNameToken.ToObject<string>();
            string billType = billTypeToken.ToObject<string>();
            BillPrintViewModel bpvm = new BillPrintViewModel();
            bpvm.billParameterViewModel = billPrintParameterViewModel;
            bpvm.listBillItemViewModel = listBillItemViewModel;
            bpvm.printerName = HelperPrintConfig.getRealPrinterName(printerName);
            bpvm.billType = billType;

            return bpvm;
        }



        #region print on proper printer service
        /// <summary>
        /// Returns 1 whatever startTask does with the text.
        /// </summary>
        public static int printOnPrinter(string printerName, string formattedText) {
            print_service.PrintStarter.startTask(printerName, formattedText);
            return 1;
        }
        #endregion
    }
}
