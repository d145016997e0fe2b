/*
 * Sets the label texts of a tax bill before printing, using the same steps and texts as the
 * abbreviated bill handler. A null creditNoteNum gives invoice wording, with firstBillHeading when
 * printCopyCount is null or below 1 and otherBillHeading otherwise. Any non-null creditNoteNum,
 * even an empty one, gives "Credit Note" wording with return and void labels.
 */
using print_listener.PrintViewModels;
using System;


namespace print_listener.part_webserver_print
{
    class WebserverBillPrint_HandleTaxBillPart
    {
        public static void ChangeTaxBillCharacterLabel(BillPrintViewModel bpvm, string firstUnreturnedBillHeading, string otherUnreturnedBillHeading)
        {
            if (bpvm.billParameterViewModel.creditNoteNum == null)
            {
                ChangeTaxBillUnreturnedCharacter(bpvm, firstUnreturnedBillHeading, otherUnreturnedBillHeading);
            }
            else
            {
                ChangeTaxBillReturnedCharacter(bpvm);
            }
        }
        public static void ChangeTaxBillUnreturnedCharacter(BillPrintViewModel bpvm, string firstBillHeading, string otherBillHeading)
        {
            // Defaults come first, so they survive a count of 1 or more and a FormatException from
            // text that is not a number, which the empty catch swallows.
            bpvm.billParameterViewModel.invoiceType = otherBillHeading;
            bpvm.billParameterViewModel.numberOfPrintText = "Number of Print";
            bpvm.billParameterViewModel.invoiceNoText = "Invoice No:";
            try
            {


                // Convert.ToInt32 turns null into 0, so a null count takes this branch as well.
                // For example, "0" gives firstBillHeading and a blank print-count label.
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


        public static void ChangeTaxBillReturnedCharacter(BillPrintViewModel bpvm)
        {
            bpvm.billParameterViewModel.invoiceType = "Credit Note";
            bpvm.billParameterViewModel.numberOfPrintText = "Number Of Print";
            bpvm.billParameterViewModel.invoiceNoText = "Ref. Invoice No:";
            bpvm.billParameterViewModel.creditNoteText = "Credit Note No:";

            bpvm.billParameterViewModel.reasonForReturnLabel = "Void Note: ";
            try
            {
                // Only numberOfPrintText changes here, because the heading is already "Credit
                // Note".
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
