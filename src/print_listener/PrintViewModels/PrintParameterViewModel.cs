/*
 * Holds the paper size, width and height as strings, and a copy count that starts as "1".
 */
using System;

namespace print_listener.PrintViewModels
{
    public class PrintParameterViewModel
    {

        public String paperSize ;
        public String paperWidth;
        public String paperHeight;

        public String noOfCopy = "1";



    }
}
