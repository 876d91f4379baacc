/*
 * Holds GUID strings in a public field that is null until assigned.
 */
using System.Collections.Generic;

namespace WebServiceStubDll
{
    public class GuidListStubModel
    {
        public List<string> guidList;

    }
}
