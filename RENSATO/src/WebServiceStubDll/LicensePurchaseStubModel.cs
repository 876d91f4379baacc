/*
 * Lists license copies for a guid, each entry pairing a license type string with an integer copy
 * count.
 */
using System.Collections.Generic;

namespace WebServiceStubDll
{
    public class LicensePurchaseStubModel
    {
        /// <summary>
        /// Nested, so outside code names it LicensePurchaseStubModel.LicenseInfoStubModel.
        /// </summary>
        public class LicenseInfoStubModel
        {
            public int copy { get; set; }
            public string licenseType { get; set; }
        }

        public string guid { get; set; }
        public List<LicenseInfoStubModel> licenseCopy { get; set; }
    }
}
