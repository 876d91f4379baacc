/*
 * LicensePurchaseStubModel pairs a guid with a list of license types and how many copies of each.
 * LicenseStubModel describes one license record: its product, the server it belongs to, its
 * activation and deletion flags, its channel counts and remaining days.
 */
using System.Collections.Generic;

namespace Services.DataService.WebService
{
    public class LicensePurchaseStubModel
    {
        public string guid { get; set; }
        public List<LicenseInfoStubModel> licenseCopy { get; set; }
        
        public class LicenseInfoStubModel
        {
            /// <summary>
            /// copy is the number of copies for the licenseType beside it.
            /// </summary>
            public int copy { get; set; }
            public string licenseType { get; set; }
        }
    }

    public class LicenseStubModel
    {
        public bool activate;
        public string address;
        public long createTime;
        public long totalTime;
        public bool deleted;
        public string featureId;
        public string guid;
        public string licenseId;
        public bool local;
        public string productKey;
        public string productName;
        public long revision;
        public string serverGuid;
        public string serverName;
        public long type;
        /// <summary>
        /// licenseChannel is a string while recordLicenseChannel is an int.
        /// </summary>
        public string licenseChannel;
        public int recordLicenseChannel;
        public string licenseType;
        /// <summary>
        /// remainDays is kept as a string.
        /// </summary>
        public string remainDays;
        public int status;
    }
}
