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
using print_listener.part_webserver_print;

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
        public static string SendResponse(HttpListenerRequest request) {
            Console.WriteLine("\npublic static string SendResponse(HttpListenerRequest request)");

            var receivedInput = new StreamReader(request.InputStream);
            var sReceivedInput = receivedInput.ReadToEnd();

            //call for printing using thread
            var thread = new Thread(() => WrapperThreadForReceivedString(sReceivedInput));
            thread.Start();

            return string.Format("<HTML><BODY>My web page.<br>{0}</BODY></HTML>", DateTime.Now);
        }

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

        private static string PerformPrintOn(DictDepartmentPrintViewModel dictDepartmentPrintVM) {
            print_listener.PrintViewModels.DepartmentPrintViewModel departmentPrintVM;
            foreach (var item in dictDepartmentPrintVM.dictDepartmentPrintViewModel) {
                departmentPrintVM = item.Value;
                DepartmentPrintRdlcReport departmentBill = new DepartmentPrintRdlcReport();
                departmentBill.setBillPrintViewModel(departmentPrintVM);
                string departPrinterName = departmentPrintVM.printerName;
                bool isPrint = false;
                if (departPrinterName != null && departPrinterName != "") {
                    try {
                        departmentBill.printOnPrinter(departPrinterName, "medium");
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
        private static string PerformPrintOn1(print_listener.PrintViewModels.BillPrintViewModel bpvm) {
            if (bpvm.billType == BillingType.TaxBilling) {
                TaxBillRdlcReport report = new TaxBillRdlcReport();

                bpvm.billParameterViewModel.invoiceType = "Invoice";
                bpvm.billParameterViewModel.numberOfPrintText = "Number Of Print";
                try {
                    if (Convert.ToInt32(bpvm.billParameterViewModel.printCopyCount) < 1 || bpvm.billParameterViewModel.printCopyCount == null) {
                        bpvm.billParameterViewModel.invoiceType = "Tax Invoice";
                        bpvm.billParameterViewModel.numberOfPrintText = "";
                    }
                } catch (Exception e) {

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
        public static DictDepartmentPrintViewModel makePrintViewModelFromJsonStr(string argJsonStr) {
            JObject json = JObject.Parse(argJsonStr);
            JObject rss = json;
            DictDepartmentPrintViewModel dictDepartmentPrintViewModel = new DictDepartmentPrintViewModel();
            var allDProductItems = json["Data"]["dictDepartmentPrintViewModel"];
            foreach (JToken dProducts in allDProductItems) {
                JToken dProductss = dProducts.First;

                var df = dProductss["printerName"];

                var billPItemPara = dProductss["departmentPrintParameterViewModel"];
                var lstDepartPrintItemVM = dProductss["listDepartmentPrintItemViewModel"];
                DepartmentPrintParameterViewModel departmentPrintParameterViewModel = billPItemPara.ToObject<DepartmentPrintParameterViewModel>();
                foreach (JToken iitem in lstDepartPrintItemVM) {
                    dictDepartmentPrintViewModel.addItem(departmentPrintParameterViewModel, iitem.ToObject<DepartmentPrintItemViewModel>());
                }
                // A department that no item has reached has no slip to print.
                if (!dictDepartmentPrintViewModel.dictDepartmentPrintViewModel.ContainsKey(departmentPrintParameterViewModel.department)) {
                    continue;
                }
                DepartmentPrintViewModel departmentPrintViewModel = dictDepartmentPrintViewModel.dictDepartmentPrintViewModel[departmentPrintParameterViewModel.department];
                departmentPrintViewModel.printerName = HelperPrintConfig.getRealPrinterName(df.ToObject<string>());
            }





            return dictDepartmentPrintViewModel;
        }

        public static DepartmentPrintViewModel makePrintViewModelFromJsonStr1(string argJsonStr) {
            JObject json = JObject.Parse(argJsonStr);
            JObject rss = json;
            var dictDepartmentPrintViewModel = json["dictDepartmentPrintViewModel"];
            var billPItemPara = json["Data"]["departmentPrintParameterViewModel"];
            var lstBillItem = json["Data"]["listBillItemViewModel"];
            List<DepartmentPrintItemViewModel> listBillItemViewModel = new List<DepartmentPrintItemViewModel>();
            foreach (JToken iitem in lstBillItem) {
                listBillItemViewModel.Add(iitem.ToObject<DepartmentPrintItemViewModel>());
            }

            DepartmentPrintParameterViewModel departmentPrintParameterViewModel = billPItemPara.ToObject<DepartmentPrintParameterViewModel>();
            DepartmentPrintViewModel departmentPrintViewModel = new DepartmentPrintViewModel();
            departmentPrintViewModel.departmentPrintParameterViewModel = departmentPrintParameterViewModel;
            departmentPrintViewModel.listDepartmentPrintItemViewModel = listBillItemViewModel;

            return departmentPrintViewModel;
        }



        #endregion
    }
}
