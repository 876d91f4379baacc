/*
 * Wraps a list of FederationRequestStubModel entries under the lowercase property name request.
 */
using System.Collections.Generic;

namespace WebServiceStubDll
{
    public class FederationRequestListStubModel
    {
        public List<FederationRequestStubModel> request { get; set; }
    }

}
