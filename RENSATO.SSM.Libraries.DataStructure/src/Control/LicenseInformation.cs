/*
 * Carries one license's details as flat public fields, from server identity and product key to
 * channel counts and status. The expiry is held twice, as the text expireDate and the DateTime
 * expireDateTime, which are set independently.
 */
using System;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable]
    public class LicenseInformation : BaseCommand
    {
        public Guid guid;
        public Guid serverGuid;
        public string serverName;
        public bool activate;
        public string address;
        public string expireDate;
        public bool deleted;
        public string featureId;
        public string licenseId;
        public bool local;
        public string productKey;
        public string productName;
        public int revision;
        public int licenseChannel;
        public int recordLicenseChannel;
        public string licenseType;
        public int type;

        // LicenseV2
        public DateTime expireDateTime;
        public string remainDays;
        public int status;
    }
}
