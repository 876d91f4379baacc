/*
 * Wraps email configurations in one list named EMAIL, null until assigned.
 */
using System.Collections.Generic;

namespace WebServiceStubDll
{
    public class EmailListStubModel
    {
        public List<EmailStubModel> EMAIL { get; set; }
    }
}
