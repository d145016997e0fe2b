/*
 * Runs a second HTTP listener, on the departmentPrint path, that turns each request body into
 * per-department print slips. The body is parsed on a background thread into a
 * DictDepartmentPrintViewModel. Each of its entries carries its own printer, resolved through the
 * HelperPrintConfig alias map, and PerformPrintOn prints every entry on its own report. The reply
 * goes back before parsing starts, and every failure is only logged to the console.
 * PerformPrintOn1 and makePrintViewModelFromJsonStr1 work instead from a bill model or a
 * single-department layout.
 */
using Newtonsoft.Json.Linq;
using print_listener.part_print_config;
using print_listener.PrintViewModels;
using Reports.RdlcReports.Bill.AbbBill;
using Reports.RdlcReports.Bill.TaxBill;
using Reports.RdlcReports.DepartmentPrint;
using SimpleWebServer;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;

namespace print_listener.part_webserver_print {
    class WebServerDepartmentPrint {
        public static int startWebServer() {
            var port = "+";

            var prefix = "http://" + port + ":8080/departmentPrint/";
            Console.WriteLine("\nStarting department print on");
            Console.WriteLine(prefix);
            WebServer ws = new WebServer(SendResponse, prefix);
            ws.Run();
            return 1;
        }
        /// <summary>
        /// Uses the same hand-off as the bill server: the body is read on the listener's call,
        /// printing runs on a new thread, and the returned page carries only the time.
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
        /// Parse errors are caught here, while printer errors are caught per department inside
        /// PerformPrintOn.
        /// </summary>
        public static void WrapperThreadForReceivedString(string x) {
            Console.Write(x);
            Console.WriteLine("");
            try {
                var dictDepartmentViewModel = makePrintViewModelFromJsonStr(x);
                PerformPrintOn(dictDepartmentViewModel);
            } catch (Exception e) {
                Console.WriteLine(e);
            }
        }

        /// <summary>
        /// Each department gets a fresh report, so one department's items never appear on another
        /// department's slip. A null or empty printer name, or a print that throws, is logged as
        /// Not Printed and the loop moves on to the next department. The method returns Success
        /// either way, and the paper size is always medium.
        /// </summary>
        private static string PerformPrintOn(DictDepartmentPrintViewModel dictDepartmentPrintVM) {
            DepartmentPrintViewModel departmentPrintVM;
            foreach (var item in dictDepartmentPrintVM.dictDepartmentPrintViewModel) {
                departmentPrintVM = item.Value;
                DepartmentPrintRdlcReport departmentReport = new DepartmentPrintRdlcReport();
                departmentReport.setDepartmentPrintViewModel(departmentPrintVM);
                string departPrinterName = departmentPrintVM.printerName;
                bool isPrint = false;
                if (departPrinterName != null && departPrinterName != "") {
                    try {
                        departmentReport.printOnPrinter(departPrinterName, "medium");
                        isPrint = true;
                    } catch (Exception e) {
                        Console.WriteLine(e);
                    }
                }
                if (isPrint) {
                    Console.WriteLine("Printed on printer");
                } else {
                    Console.WriteLine("Not Printed on printer");
                }
            }
            return "Success";
        }
        /// <summary>
        /// When the printer name is not empty, a tax bill is printed twice. The first copy is
        /// headed Tax Invoice if printCopyCount is null or below 1, otherwise Invoice; the second
        /// copy is always headed Invoice. An abbreviated bill is set once and printed twice with
        /// identical content.
        /// </summary>
        private static string PerformPrintOn1(BillPrintViewModel bpvm) {
            if (bpvm.billType == BillingType.TaxBilling) {
                TaxBillRdlcReport report = new TaxBillRdlcReport();

                bpvm.billParameterViewModel.invoiceType = "Invoice";
                bpvm.billParameterViewModel.numberOfPrintText = "Number Of Print";
                try {
                    if (Convert.ToInt32(bpvm.billParameterViewModel.printCopyCount) < 1 || bpvm.billParameterViewModel.printCopyCount == null) {
                        bpvm.billParameterViewModel.invoiceType = "Tax Invoice";
                        bpvm.billParameterViewModel.numberOfPrintText = "";
                    }
                } catch (Exception) {

                }

                report.setBillPrintViewModel(bpvm);
                if (bpvm.printerName != "") {
                    report.printOnPrinter(bpvm.printerName, "medium");
                }
                bpvm.billParameterViewModel.invoiceType = "Invoice";
                report.setBillPrintViewModel(bpvm);
                if (bpvm.printerName != "") {
                    report.printOnPrinter(bpvm.printerName, "medium");
                }
            } else {
                AbbBillRdlcReport report = new AbbBillRdlcReport();
                report.setBillPrintViewModel(bpvm);
                if (bpvm.printerName != "") {
                    report.printOnPrinter(bpvm.printerName, "medium");
                }
                if (bpvm.printerName != "") {
                    report.printOnPrinter(bpvm.printerName, "medium");
                }
            }
            return "Success";
        }






        public WebServerDepartmentPrint() {
        }
        #region make receipt from JSON String
        /// <summary>
        /// Walks Data.dictDepartmentPrintViewModel entry by entry. For a JSON object each entry is
        /// a property, and First yields its value: the object holding printerName,
        /// departmentPrintParameterViewModel and listDepartmentPrintItemViewModel. Every item is
        /// added together with its department's parameters, and the resolved printer is then set on
        /// the entry found under that department's key.
        /// </summary>
        public static DictDepartmentPrintViewModel makePrintViewModelFromJsonStr(string argJsonStr) {
            JObject json = JObject.Parse(argJsonStr);
            DictDepartmentPrintViewModel dictDepartmentPrintViewModel = new DictDepartmentPrintViewModel();
            var departmentEntries = json["Data"]["dictDepartmentPrintViewModel"];
            foreach (JToken departmentEntry in departmentEntries) {
                JToken departmentJson = departmentEntry.First;

                var printerNameToken = departmentJson["printerName"];

                var departmentParameter = departmentJson["departmentPrintParameterViewModel"];
                var lstDepartPrintItemVM = departmentJson["listDepartmentPrintItemViewModel"];
                DepartmentPrintParameterViewModel departmentPrintParameterViewModel = departmentParameter.ToObject<DepartmentPrintParameterViewModel>();
                foreach (JToken item in lstDepartPrintItemVM) {
                    dictDepartmentPrintViewModel.addItem(departmentPrintParameterViewModel, item.ToObject<DepartmentPrintItemViewModel>());
                }
                // A department that no item has reached has no slip to print.
                if (!dictDepartmentPrintViewModel.dictDepartmentPrintViewModel.ContainsKey(departmentPrintParameterViewModel.department)) {
                    continue;
                }
                // Two input entries with the same department reach the same dictionary entry here,
                // so the later entry's printer name wins.
                DepartmentPrintViewModel departmentPrintViewModel = dictDepartmentPrintViewModel.dictDepartmentPrintViewModel[departmentPrintParameterViewModel.department];
                departmentPrintViewModel.printerName = HelperPrintConfig.getRealPrinterName(printerNameToken.ToObject<string>());
            }





            return dictDepartmentPrintViewModel;
        }

        /// <summary>
        /// Builds one department slip from Data.departmentPrintParameterViewModel and
        /// Data.listBillItemViewModel. Unlike the dictionary version, it sets no printer name.
        /// </summary>
        public static DepartmentPrintViewModel makePrintViewModelFromJsonStr1(string argJsonStr) {
            JObject json = JObject.Parse(argJsonStr);
            var departmentParameter = json["Data"]["departmentPrintParameterViewModel"];
            var lstBillItem = json["Data"]["listBillItemViewModel"];
            List<DepartmentPrintItemViewModel> listBillItemViewModel = new List<DepartmentPrintItemViewModel>();
            foreach (JToken item in lstBillItem) {
                listBillItemViewModel.Add(item.ToObject<DepartmentPrintItemViewModel>());
            }

            DepartmentPrintParameterViewModel departmentPrintParameterViewModel = departmentParameter.ToObject<DepartmentPrintParameterViewModel>();
            DepartmentPrintViewModel departmentPrintViewModel = new DepartmentPrintViewModel();
            departmentPrintViewModel.departmentPrintParameterViewModel = departmentPrintParameterViewModel;
            departmentPrintViewModel.listDepartmentPrintItemViewModel = listBillItemViewModel;

            return departmentPrintViewModel;
        }



        #endregion
    }
}
