/*
 * Runs bill, credit-note and department-slip requests through the same entry points the web
 * servers call, then checks both the text of each exported report and the PDFs that reach the
 * printer queues. printBill captures the exports and the PDFLite queue before handing over the
 * request and passes those captures to Machine, so each test asserts on this one request's output.
 * The department test does the same thing by hand, because its slips go to two queues and the
 * number of exports is fixed at two rather than following a copy count.
 */
using System;
using print_listener.part_webserver_print;
using Xunit;

namespace tests
{
    /// <summary>
    /// Each job through the entry point that the web servers hand a request to, up to the exported
    /// PDF under src/bin and the PDFs that arrive at the printer queues.
    /// </summary>
    public class PrintJobTests
    {
        /// <summary>
        /// Hands a bill request over as the web server does; checks that copies prints, none blank,
        /// arrive at PDFLite, and gives the texts of the exports written, oldest first.
        /// </summary>
        internal static String[] printBill(String request, int copies)
        {
            // Both captures are taken before the request so that Machine.printed and
            // Machine.newExportTexts have a baseline to compare against.
            String[] exports = Machine.exports();
            String[] printed = Machine.queue("PDFLite");

            WebServerBillPrint.WrapperThreadForReceivedString(request);

            // The copy count is checked twice: once against the prints in the queue, where every
            // print must carry ink, and once against the export texts.
            String[] prints = Machine.printed("PDFLite", printed, copies);
            Assert.Equal(copies, prints.Length);
            Assert.All(prints, print => Assert.True(Machine.hasInk(print)));
            String[] texts = Machine.newExportTexts(exports);
            Assert.Equal(copies, texts.Length);
            return texts;
        }

        [Fact]
        public void taxBillPrintsTaxInvoiceThenInvoice()
        {
            // The fixture asks for two copies. The first copy gets the Tax Invoice heading and the
            // payment line, and the second copy falls back to the plain Invoice heading.
            String[] texts = printBill(Machine.request("tax-bill.json"), 2);

            Assert.Contains("TaxBill_medium invoiceType Tax Invoice billNo TB-0042", texts[0]);
            Assert.Contains("numberOfPrintText methodOfPayment Cash", texts[0]);
            Assert.Contains("invoiceType Invoice billNo TB-0042", texts[1]);
            foreach (String text in texts)
            {
                // The totals, the invoice label and the item row must be the same on every copy;
                // only the heading changes between copies.
                Assert.Contains("grandTotal 1,286.51", text);
                Assert.Contains("invoiceNoText Invoice No:", text);
                Assert.Contains("2 Thakali Set 1 450.00 450.00", text);
            }
        }

        [Fact]
        public void abbreviatedBillPrintsAbbInvoiceFirst()
        {
            // The Replace only raises the copy count if the fixture spells noOfCopy exactly this
            // way, spaces included. If it doesn't, the count stays at one and the two-copy
            // assertions fail.
            String[] texts = printBill(Machine.request("abb-bill.json").Replace("\"noOfCopy\": \"1\"", "\"noOfCopy\": \"2\""), 2);

            Assert.Contains("AbbBill_medium invoiceType Abb. Invoice billNo AB-0107", texts[0]);
            Assert.Contains("AbbBill_medium invoiceType Invoice billNo AB-0107", texts[1]);
            Assert.Contains("2 Lemon Soda 2 100.00 200.00", texts[1]);
        }

        [Fact]
        public void creditNoteGetsCreditNoteLabels()
        {
            String text = printBill(Machine.request("credit-note.json"), 1)[0];

            Assert.Contains("invoiceType Credit Note billNo TB-0042", text);
            // A credit note shows this capitalisation, Number Of Print, even on its only copy.
            Assert.Contains("numberOfPrintText Number Of Print", text);
            // The credit-note labels, the return reason and the Void Note label must appear in
            // exactly this order in the export.
            Assert.Contains("creditNoteText Credit Note No: creditNoteNum CN-0003 invoiceNoText Ref. Invoice No: reasonForReturn Wrong order reasonForReturnLabel Void Note:", text);
        }

        [Fact]
        public void departmentSlipsPrintOnTheirOwnPrinters()
        {
            String request = Machine.request("department.json");
            String[] exports = Machine.exports();
            String[] kitchenPrinted = Machine.queue("PDFLite");
            String[] barPrinted = Machine.queue("BarPrinter");

            // Console output is captured because the department path reports slips it did not
            // print there rather than throwing.
            String console = Machine.console(() => WebServerDepartmentPrint.WrapperThreadForReceivedString(request));

            String[] texts = Machine.newExportTexts(exports);
            Assert.Equal(2, texts.Length);
            Assert.Contains("DepartmentPrint_medium departmentName Kitchen tableName T4", texts[0]);
            Assert.Contains("printerName PDFLite totalQuantity 3", texts[0]);
            Assert.Contains("1 Chicken Momo 2 extra spicy 2 Thakali Set 1 no onion", texts[0]);
            Assert.Contains("departmentName Bar", texts[1]);
            Assert.Contains("totalQuantity 4", texts[1]);
            Assert.Contains("1 Masala Tea 4 less sugar", texts[1]);
            // The not-printed message is expected here even though each queue still receives one
            // print.
            Assert.Contains("Not Printed on printer", console);
            Assert.True(Machine.hasInk(Assert.Single(Machine.printed("PDFLite", kitchenPrinted, 1))));
            // The Bar print is only counted; unlike the kitchen slip, it is not checked for ink.
            Assert.Single(Machine.printed("BarPrinter", barPrinted, 1));
        }
    }
}
