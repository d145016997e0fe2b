/*
 * Holds, all as strings, the header, party, date, total and label values of one bill, plus a row
 * type for its item lines. The label fields invoiceType, numberOfPrintText, invoiceNoText,
 * creditNoteText and reasonForReturnLabel are overwritten by the bill label handlers before
 * printing.
 */
using System;

namespace print_listener.PrintViewModels
{
    public class BillPrintParameterViewModel
    {
        
        public String invoiceType;
        public String invoiceNoText;
        public String billNo;
        public String sellerPanNo;
        public String sellerName;
        public String sellerAddress;
        public String customerName;
        public String customerAddress;
        public String customerPanNo;
        public String tableNo;
        public String dateNepali;
        public String dateEnglish;
        public String printTime;

        public String copyOfOrginalText;
        /// <summary>
        /// Parsed with Convert.ToInt32 by the label handlers. A null value or a value below 1
        /// selects the first-print heading, and text that is not a number leaves the other heading
        /// in place.
        /// </summary>
        public String printCopyCount;
        public String numberOfPrintText;

        public String methodOfPayment;
        public String subTotal;
        public String discountPercent;
        public String discountAmount;
        public String taxableAmount;
        public String serviceChargePercent;
        public String serviceChargeAmount;
        public String vatPercent;
        public String vatAmount;
        public String grandTotal;
        public String inWordsEnglish;
        public String authorizedSignature;
        public String cashier;
        public String returnInvoiceText;
        public String creditNoteText;
        /// <summary>
        /// The label handlers test only this field against null, so any non-null value, even an
        /// empty string, selects the credit note wording.
        /// </summary>
        public String creditNoteNum;
        public String reasonForReturn;
        public String reasonForReturnLabel;

        /// <summary>
        /// Created per instance, so its noOfCopy starts as "1". The bill report does not pass this
        /// object on as a parameter.
        /// </summary>
        public PrintParameterViewModel PrintParameterViewModel = new PrintParameterViewModel();
        
    }

    /// <summary>
    /// One printed bill line. The report table takes its five fields by position, in the order sno,
    /// particulars, quantity, rate, amount.
    /// </summary>
    public class BillItemViewModel {
        public String sno;
        public String particulars;
        public String quantity;
        public String rate;
        public String amount ;
    }
}
