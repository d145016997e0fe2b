// Stand-in for the report viewer's Microsoft.Reporting.WebForms, which NuGet does not serve here:
// the values that the program hands to a LocalReport. Only the members that the program calls.
using System;
using System.Data;

namespace Microsoft.Reporting.WebForms
{
    public class ReportParameter
    {
        public ReportParameter(String name, String value)
        {
            Name = name;
            Value = value;
        }

        internal String Name { get; }

        internal String Value { get; }
    }

    public class ReportDataSource
    {
        public ReportDataSource(String name, DataTable value)
        {
            Name = name;
            Value = value;
        }

        internal String Name { get; }

        internal DataTable Value { get; }
    }

    public class ReportPageSettings
    {
        public System.Drawing.Printing.PaperSize PaperSize { get; internal set; }
    }
}
