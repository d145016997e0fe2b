/*
 * Routes a printer name and a text to HelperPrinter. startTask calls selectedPrinterPrint, which
 * writes both values to the console and then prints the text through a new HelperPrinter.
 */
using print_listener.part_webserver_print;
using System;
using System.Security.Principal;

namespace print_service
{
    class PrintStarter
    {
        static String onNetworkRequest()
        {
            return "some value ";
        }
        

        /// <summary>
        /// Returns a fixed printer name whatever its argument is.
        /// </summary>
        private static String getUserSelectedInstalledPrinter(String argStr)
        {
            String strPrinterName = "PDFLite";
            
            return strPrinterName;
        }

        private static String getPrintingText(String argStr)
        {
            return argStr;
        }

        static void selectedPrinterPrint(String argPrinterIden, String argStr)
        {
            System.Console.WriteLine("Hello {0} {1}", argPrinterIden, argStr);


            // A new helper per call keeps each print job's font and reader fields separate from
            // those of other jobs.
            HelperPrinter h = new HelperPrinter();
            h.prepareStart(argPrinterIden, argStr);
        }
        public static void startTask(string pn, string pt)
        {
            selectedPrinterPrint(pn, pt);
        }

        static void MainTTTTT(string[] args)
        {
            startTask("a", "b");
        }
    }
}
