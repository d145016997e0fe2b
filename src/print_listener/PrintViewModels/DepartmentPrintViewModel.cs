/*
 * Models the print for one department. It has header parameters, item rows, and a wrapper that
 * holds both together with a printer name and a bill type.
 */
using System;
using System.Collections.Generic;

namespace print_listener.PrintViewModels
{
    public class DepartmentPrintParameterViewModel
    {
        public String orderNo;
        public String printerIdGroup;
        public String department;
        public String tableNo;
        public String tableName;
        public String dateNepali;
        public String dateEnglish;
        public String printTime;
        public String copyOfOrginalText;
        public String printCopyCount;
        public String numberOfPrintText;
        /// <summary>
        /// addItem copies this value onto the wrapper's printerName when it creates the wrapper for
        /// a department.
        /// </summary>
        public String printerName;
        public String totalQuantity;
        public String authorizedSignature;


    }


    public class DepartmentPrintItemViewModel
    {
        public String sno;
        public String particulars;
        public String quantity;
        public String notes;
        public String amount ;
        public String department;
        public String remarks;

    }

    public class DepartmentPrintViewModel
    {
        public String printerName;
        public DepartmentPrintParameterViewModel departmentPrintParameterViewModel;
        public List<DepartmentPrintItemViewModel> listDepartmentPrintItemViewModel;

        public String billType;

        /// <summary>
        /// Creates an empty parameter object and an empty list, so items can be added at once.
        /// DictDepartmentPrintViewModel.addItem then replaces the parameter object with the
        /// caller's.
        /// </summary>
        public DepartmentPrintViewModel() {
            departmentPrintParameterViewModel = new DepartmentPrintParameterViewModel();
            listDepartmentPrintItemViewModel = new List<DepartmentPrintItemViewModel>();


        }

    }
}
