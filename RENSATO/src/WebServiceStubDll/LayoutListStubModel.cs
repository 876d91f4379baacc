/*
 * Wraps layout entries in one list under LAYOUTINFO, null until assigned.
 */
using System.Collections.Generic;
namespace WebServiceStubDll
{
    public class LayoutListStubModel
    {
        public List<LayoutStubModel> LAYOUTINFO { get; set; }
    }
}
