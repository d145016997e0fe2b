/*
 * Shows the standard print dialog and returns the chosen printer's name, or the text "not
 * selected" when the dialog is not confirmed with OK.
 */
using System;
using System.Windows.Forms;

namespace print_service
{
    class HelperPrinterSelect
    {
        public String getPrinterName()
        {
            PrintDialog pdialog = new PrintDialog();
            if (pdialog.ShowDialog() == DialogResult.OK)
            {
                
                String strPrinterName = pdialog.PrinterSettings.PrinterName;
                return strPrinterName ;

            }
            else {
                return "not selected";
            }
        }
    }
}
