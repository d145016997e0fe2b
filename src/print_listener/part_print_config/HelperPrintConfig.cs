/*
 * Keeps a process-wide table that maps alias names to real printer names. The table is filled by
 * typing pairs at the console or by reading them from test.txt, written back by save, and read by
 * getRealPrinterName when a print request names a printer. The static printerMap is the only
 * shared state: setup adds to it interactively, load merges file pairs into it without clearing it
 * first, and save replaces the file with the table's current contents.
 */
using System;
using System.Collections.Generic;
using System.IO;
using print_service;

namespace print_listener.part_print_config
{
    class HelperPrintConfig
    {
        /// <summary>
        /// Keyed by alias, so a later write to the same alias replaces the earlier printer and each
        /// alias maps to at most one printer.
        /// </summary>
        private static Dictionary<string, string> printerMap = new Dictionary<string, string>();        

        /// <summary>
        /// The printer that the alias fn maps to; a name the map lacks, or null, comes back as given.
        /// </summary>
        public static string getRealPrinterName(String fn)
        {
            String outVal = "";
            // The null test has to come first because Dictionary.TryGetValue throws on a null key.
            return fn != null && printerMap.TryGetValue(fn, out outVal) ? outVal : fn;
        }


        public String selectPrinter()
        {
            HelperPrinterSelect hps = new HelperPrinterSelect();
            String outPrinterName = hps.getPrinterName();
            return outPrinterName;
        }


        public String getInput()
        {
            string inLine = "";
            inLine = Console.ReadLine().ToString();
            return inLine;
        }

        /// <summary>
        /// Loops until the user types exactly a. Every other input, including an empty line, is
        /// paired with the printer chosen through HelperPrinterSelect. Returns 1 if at least one
        /// pair was stored, and 0 if a was the first input.
        /// </summary>
        public int setup()
        {
            String realPrinterName = "";
            String arbitraryPrinterName = "";
            int counter = 0;

            while (true)
            {
                Console.WriteLine("Enter printer name, and press enter");
                arbitraryPrinterName = this.getInput();
                if (arbitraryPrinterName == "a")
                {
                    break;
                }
                counter = 1;
                realPrinterName = this.selectPrinter();

                printerMap[arbitraryPrinterName] = realPrinterName;
                Console.WriteLine(arbitraryPrinterName + " ==> " + realPrinterName);
                Console.WriteLine("     ");
                Console.WriteLine("     ");
                System.Threading.Thread.Sleep(1000);
            }
            return counter;
        }

        public static void load()
        {
            int counter = 0;
            String name;
            String value;

            // The path is relative, so test.txt is looked up in the process's working directory,
            // which is the same file save writes.
            System.IO.StreamReader file = new System.IO.StreamReader("test.txt");



            // Reads two lines at a time, alias then printer, and drops a trailing line that has no
            // partner. counter counts pairs, not lines, so a six-line file reports 3.
            while (true)
            {
                name = file.ReadLine();
                value = file.ReadLine();
                if (name == null || value == null) { break; }
                printerMap[name] = value;
                counter++;
            }

            file.Close();

            displayPrinters();
            Console.WriteLine("There were {0} lines.", counter);
        }

        public static void save()
        {
            // Writes alias and printer on alternating lines, which is the layout load reads back.
            using (StreamWriter sw = new StreamWriter("test.txt"))
            {                
                foreach (var dataItem in printerMap)
                {
                    string k = dataItem.Key;
                    string v = dataItem.Value;
                    sw.WriteLine(k);
                    sw.WriteLine(v);
                }
            }
        }


        public static void displayPrinters()
        {

            foreach (KeyValuePair<string, string> kvp in printerMap)
            {
                Console.WriteLine(kvp.Key + " ==> " + kvp.Value);
            }
        }
    }
}
