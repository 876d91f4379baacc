/*
 * Carries license data as public fields, not properties, so each starts at its type's default:
 * null for strings, 0 for longs and false for Booleans.
 */
using System;

namespace WebServiceStubDll
{
    public class LicenseStubModel
    {
        public long activate;
        public string address;
        public long createTime;
        public long totalTime;
        public Boolean deleted;
        public string featureId;
        public string guid;
        public string licenseId;
        public Boolean local = false;
        public string productKey;
        public string productName;
        public long revision;
        public string serverGuid;
        public string serverName;
        public long type;
        public string licenseChannel;
        public string licenseType;
    }
}
