/*
 * Groups department print items by department name, keeping one DepartmentPrintViewModel per key.
 */
using System;
using System.Collections.Generic;

namespace print_listener.PrintViewModels
{
    public class DictDepartmentPrintViewModel
    {
        public String printListenerIpOrDomain;
        /// <summary>
        /// Keys are department names compared with the default, case-sensitive string comparer.
        /// </summary>
        public IDictionary<String, DepartmentPrintViewModel> dictDepartmentPrintViewModel = new Dictionary<String, DepartmentPrintViewModel>();
        public  object OrderProductListViewModel;

        /// <summary>
        /// The first item of a department creates its wrapper, and that item's pp becomes the
        /// shared header and printer name. Later items only join the list, and their pp is ignored.
        /// For example, items for "Kitchen", "Bar" and "Kitchen" give two entries, with two items
        /// under "Kitchen". A null department makes ContainsKey throw ArgumentNullException.
        /// </summary>
        public void addItem(DepartmentPrintParameterViewModel pp , DepartmentPrintItemViewModel item) {
            if (dictDepartmentPrintViewModel.ContainsKey(pp.department))
            {
                DepartmentPrintViewModel dpv = dictDepartmentPrintViewModel[pp.department];
                dpv.listDepartmentPrintItemViewModel.Add(item);

            }else {

                DepartmentPrintViewModel dpv = new DepartmentPrintViewModel();
                // Stores the caller's object by reference, so later changes to pp also show in
                // this entry.
                dpv.departmentPrintParameterViewModel = pp ;
                dpv.printerName = pp.printerName;
                dpv.listDepartmentPrintItemViewModel.Add(item);

                dictDepartmentPrintViewModel.Add(dpv.departmentPrintParameterViewModel.department, dpv);

            }


        }



    }
}
