/*
 * Holds a list of UID strings under UID, null until assigned.
 */
using System.Collections.Generic;

namespace WebServiceStubDll
{
    public class RegisterResListStubModel
    {
        public List<string> UID { get; set; }
    }
}
