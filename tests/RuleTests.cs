/*
 * Pins down the rules the print paths depend on, each in isolation. The rules covered are: which
 * heading the tax and abbreviated label changers pick, how department entries that share a
 * department are merged, that one failing slip does not stop the others, how many old .xls exports
 * survive a new export, and that a template missing a parameter is refused before anything is
 * written. Some tests call the changers and parsers directly; others go through printBill or the
 * department entry point with an altered fixture.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using print_listener.part_webserver_print;
using print_listener.PrintViewModels;
using Reports.RdlcReports;
using Reports.RdlcReports.Bill.AbbBill;
using Xunit;

namespace tests
{
    /// <summary>
    /// The rules that the print jobs rest on: the bill headings, the grouping of department items,
    /// a department slip that fails, the trim of old exports and the report's parameter check.
    /// </summary>
    public class RuleTests
    {
        /// <summary>
        /// Builds a fresh bill holding only the copy count and the credit-note number, then runs
        /// one label changer on it. The changer is given First and Other as its two candidate
        /// headings, so the returned invoiceType shows which of the two it chose.
        /// </summary>
        static BillPrintParameterViewModel headings(Action<BillPrintViewModel, String, String> change, String printCopyCount, String creditNoteNum = null)
        {
            BillPrintViewModel bill = new BillPrintViewModel();
            bill.billParameterViewModel = new BillPrintParameterViewModel { printCopyCount = printCopyCount, creditNoteNum = creditNoteNum };
            change(bill, "First", "Other");
            return bill.billParameterViewModel;
        }

        [Fact]
        public void headingsFollowTheCopyCountAndTheCreditNote()
        {
            // The tax and abbreviated changers are held to exactly the same rules.
            foreach (Action<BillPrintViewModel, String, String> change in new Action<BillPrintViewModel, String, String>[] {
                WebserverBillPrint_HandleTaxBillPart.ChangeTaxBillCharacterLabel, WebserverBillPrint_HandleAbbBillPart.ChangeAbbBillCharacterLabel })
            {
                // A count of 0 or null selects the first heading. Any other value, including the
                // non-numeric x, selects the second.
                BillPrintParameterViewModel first = headings(change, "0");
                Assert.Equal(new[] { "First", "", "Invoice No:" }, new[] { first.invoiceType, first.numberOfPrintText, first.invoiceNoText });
                Assert.Equal("First", headings(change, null).invoiceType);

                BillPrintParameterViewModel later = headings(change, "2");
                Assert.Equal(new[] { "Other", "Number of Print" }, new[] { later.invoiceType, later.numberOfPrintText });
                Assert.Equal("Other", headings(change, "x").invoiceType);

                // An empty string counts as a credit note, so it is a non-null credit-note number
                // that triggers the credit labels, not its content. The credit labels replace both
                // candidate headings.
                BillPrintParameterViewModel credit = headings(change, "0", "");
                Assert.Equal(new[] { "Credit Note", "", "Ref. Invoice No:", "Credit Note No:", "Void Note: " },
                    new[] { credit.invoiceType, credit.numberOfPrintText, credit.invoiceNoText, credit.creditNoteText, credit.reasonForReturnLabel });
                // With a credit note, a later copy reads Number Of Print; the non-credit wording
                // is Number of Print.
                Assert.Equal("Number Of Print", headings(change, "3", "CN-1").numberOfPrintText);
            }
        }

        [Fact]
        public void departmentItemsAreGroupedUnderTheFirstHeadingSeen()
        {
            // Entries a and b share the Kitchen department and are on different printers. Entry c
            // is a Bar slip with no items.
            DictDepartmentPrintViewModel slips = WebServerDepartmentPrint.makePrintViewModelFromJsonStr(
                "{'Data': {'dictDepartmentPrintViewModel': {"
                + "'a': {'printerName': 'P1', 'departmentPrintParameterViewModel': {'department': 'Kitchen', 'tableName': 'T1'},"
                + "      'listDepartmentPrintItemViewModel': [{'sno': '1', 'quantity': '2'}, {'sno': '2', 'quantity': '1'}]},"
                + "'b': {'printerName': 'P2', 'departmentPrintParameterViewModel': {'department': 'Kitchen', 'tableName': 'T2'},"
                + "      'listDepartmentPrintItemViewModel': [{'sno': '3', 'quantity': '4'}]},"
                + "'c': {'printerName': 'P3', 'departmentPrintParameterViewModel': {'department': 'Bar'}, 'listDepartmentPrintItemViewModel': []}}}}");

            // Only one slip remains: the empty Bar entry is gone, and the two Kitchen entries have
            // become one.
            DepartmentPrintViewModel kitchen = Assert.Single(slips.dictDepartmentPrintViewModel.Values);
            // The items are appended in the order the entries appear: a's two items first, then
            // b's.
            Assert.Equal(new[] { "1", "2", "3" }, kitchen.listDepartmentPrintItemViewModel.Select(i => i.sno));
            Assert.Equal("T1", kitchen.departmentPrintParameterViewModel.tableName);
            // The parameters, such as T1, come from the first entry, but the printer name is P2,
            // taken from the entry merged last.
            Assert.Equal("P2", kitchen.printerName);
        }

        [Fact]
        public void departmentSlipThatFailsIsNotPrintedAndTheOthersAre()
        {
            // Only the kitchen slip is sent to a printer that does not exist; the Bar slip keeps
            // its real printer.
            String request = Machine.request("department.json").Replace("\"printerName\": \"PDFLite\"", "\"printerName\": \"NoSuchPrinter\"");
            String[] barPrinted = Machine.queue("BarPrinter");

            String console = Machine.console(() => WebServerDepartmentPrint.WrapperThreadForReceivedString(request));

            // Splitting on the message and subtracting one counts how often it appears. For
            // example, "x M y M z" splits into 3 parts, which means 2 messages.
            Assert.Equal(2, console.Split(new[] { "Not Printed on printer" }, StringSplitOptions.None).Length - 1);
            Assert.Single(Machine.printed("BarPrinter", barPrinted, 1));
        }

        [Fact]
        public void exportsKeepTheNewestTwentyBeforeTheNewOne()
        {
            String request = Machine.request("abb-bill.json");
            // Exports land one directory above the working directory, so the .xls files there are
            // cleared to give an exact count.
            foreach (String old in Directory.GetFiles("..", "*.xls"))
            {
                File.Delete(old);
            }
            // Seeds 25 empty exports named _1000000010_.xls through _1000000034_.xls. All of them
            // sort before the new export's name.
            for (int i = 10; i < 35; i++)
            {
                File.WriteAllText("../_10000000" + i + "_.xls", "");
            }

            PrintJobTests.printBill(request, 1);

            String[] kept = Directory.GetFiles("..", "*.xls").Select(Path.GetFileName).OrderBy(f => f).ToArray();
            // 25 seeded files minus the 5 lowest (10 to 14) leaves twenty, plus the new export
            // makes 21. That is why the first name kept is 15.
            Assert.Equal(21, kept.Length);
            Assert.Equal("_1000000015_.xls", kept[0]);
            // The new export's name starts with _17 and sorts last.
            Assert.StartsWith("_17", kept[20]);
        }

        [Fact]
        public void templateLackingAParameterIsLoggedAndNotRendered()
        {
            String folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(Path.Combine(folder, "a", "b"));
            String template = File.ReadAllText(Path.Combine(Machine.Root, "src", "Reports", "RdlcReports", "Bill", "AbbBill", "AbbBill_medium.rdlc"));
            // Renaming the cashier parameter in a copy of the real template leaves the report
            // supplying a cashier value that the template no longer declares.
            File.WriteAllText(Path.Combine(folder, "broken.rdlc"), template.Replace("<ReportParameter Name=\"cashier\">", "<ReportParameter Name=\"cashierX\">"));
            AbbBillRdlcReport bill = new AbbBillRdlcReport();
            bill.setBillPrintViewModel(WebServerBillPrint.makeBillPrintViewModelFromJsonStr(Machine.request("abb-bill.json")));
            // The template sits two levels above this working directory, and the directory one
            // level up is where an export would be written.
            Directory.SetCurrentDirectory(Path.Combine(folder, "a", "b"));

            // The run must throw ArgumentException and write the name of the missing parameter to
            // the console.
            String console = Machine.console(() => Assert.Throws<ArgumentException>(() => new ReportPrinterMethod().run("PDFLite", "broken.rdlc", bill.loadData(), bill.createReportParameters())));

            Assert.Contains("cashier", console);
            // An empty folder a shows that nothing was exported before the parameter check failed.
            Assert.Empty(Directory.GetFiles(Path.Combine(folder, "a")));
        }
    }
}
