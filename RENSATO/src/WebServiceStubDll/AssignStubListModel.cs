/*
 * Wraps a list of assignment entries in one AssignList property, which stays null until set.
 */
using System.Collections.Generic;
namespace WebServiceStubDll
{
    public class AssignStubListModel
    { 
        public IList<AssignStubModel> AssignList { get; set; }
    }
}
