/*
 * Sets the label texts of an abbreviated bill before printing. When creditNoteNum is set, it uses
 * credit note wording. Otherwise it uses invoice wording, with a heading that depends on
 * printCopyCount: null or below 1 gives firstBillHeading and a blank print-count label, and any
 * other number gives otherBillHeading with "Number of Print".
 */
using print_listener.PrintViewModels;
using System;


namespace print_listener.part_webserver_print
{
    class WebserverBillPrint_HandleAbbBillPart
    {
        public static void ChangeAbbBillCharacterLabel(BillPrintViewModel bpvm, string firstUnreturnedBillHeading, string otherUnreturnedBillHeading) {
            if (bpvm.billParameterViewModel.creditNoteNum == null)
            {
                ChangeAbbBillUnreturnedCharacter(bpvm, firstUnreturnedBillHeading, otherUnreturnedBillHeading);
            }
            else
            {
                ChangeAbbBillReturnedCharacter(bpvm);
            }
        }

        public static void ChangeAbbBillUnreturnedCharacter(BillPrintViewModel bpvm, string firstBillHeading, string otherBillHeading)
        {
            // The defaults are written first, so they stay in place when the count parses to 1 or
            // more, or when parsing throws.
            bpvm.billParameterViewModel.invoiceType = otherBillHeading;
            bpvm.billParameterViewModel.numberOfPrintText = "Number of Print";
            bpvm.billParameterViewModel.invoiceNoText = "Invoice No:";
            try
            {


                // Convert.ToInt32 returns 0 for null, so a null count takes this branch before the
                // null test is reached. For example, "0" gives firstBillHeading and an empty
                // numberOfPrintText, and "2" keeps otherBillHeading. Text that is not a number
                // throws FormatException, which is swallowed, so the defaults remain.
                if (Convert.ToInt32(bpvm.billParameterViewModel.printCopyCount) < 1 || bpvm.billParameterViewModel.printCopyCount == null)
                {
                    bpvm.billParameterViewModel.invoiceType = firstBillHeading;
                    bpvm.billParameterViewModel.numberOfPrintText = "";
                }
            }
            catch (Exception)
            {
            }

        }

        public static void ChangeAbbBillReturnedCharacter(BillPrintViewModel bpvm)
        {
            
            // This branch also sets creditNoteText and reasonForReturnLabel, which the invoice
            // branch leaves untouched.
            bpvm.billParameterViewModel.invoiceType = "Credit Note";
            bpvm.billParameterViewModel.numberOfPrintText = "Number Of Print";
            bpvm.billParameterViewModel.invoiceNoText = "Ref. Invoice No:";
            bpvm.billParameterViewModel.creditNoteText = "Credit Note No:";

            bpvm.billParameterViewModel.reasonForReturnLabel = "Void Note: ";
            try
            {


                // The heading is "Credit Note" in both outcomes, so only the print-count label
                // changes; it is cleared for a null count or a count below 1.
                if (Convert.ToInt32(bpvm.billParameterViewModel.printCopyCount) < 1 || bpvm.billParameterViewModel.printCopyCount == null)
                {
                    bpvm.billParameterViewModel.invoiceType = "Credit Note";
                    bpvm.billParameterViewModel.numberOfPrintText = "";
                }
            }
            catch (Exception)
            {
            }
        }

    }
}
