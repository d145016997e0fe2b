/*
 * Wraps one bill print request: the printer, bill type and message strings, the bill's parameter
 * set and its list of item lines.
 */
using System;
using System.Collections.Generic;

namespace print_listener.PrintViewModels
{
    public class BillPrintViewModel
    {
        public String printListenerIpOrDomain;
        public String printerName;
        public String billType;
        public String messageCBMS;
        public String message;
        /// <summary>
        /// Neither this field nor the item list is initialised here, so both stay null until the
        /// creator sets them, and the bill report reads both.
        /// </summary>
        public BillPrintParameterViewModel billParameterViewModel;
        public List<BillItemViewModel> listBillItemViewModel;


    }
}
