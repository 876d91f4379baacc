/*
 * Holds a list of product descriptions as a serializable configuration record. Each entry names a
 * vendor, model, library file, address type, plain and SSL IP and URL strings, three DDNS strings,
 * a setup type, two support flags and a recorder type. The list and every field carry a
 * MessageDistributor attribute set to MessageType.Status. The constructor only creates the empty
 * list and sets no m_nConfigType.
 */
namespace RENSATO.SSM.Libraries.DataStructure.Channels
{
    using RENSATO.SSM.Libraries.DataStructure.Json;
    using System;
    using System.Collections.Generic;

    [Serializable]
    public class ProductInfoConfig : BaseConfig
    {
        #region member

        [MessageDistributor(MessageType.Status)]
        public List<ProductInfo> ProductInfoList;
        #endregion

        public ProductInfoConfig()
        {
            // Starting with an empty list rather than null lets callers add entries at once,
            // though the public field can still be set to null later.
            this.ProductInfoList = new List<ProductInfo>();
        }
        /// <summary>
        /// No field here has an initializer, so every string starts as null, not empty, and both
        /// flags start false.
        /// </summary>
        public class ProductInfo
        {
            #region  << Net Srv Config >>
            [MessageDistributor(MessageType.Status)]
            public string VendorName;
            [MessageDistributor(MessageType.Status)]
            public string ModelName;
            [MessageDistributor(MessageType.Status)]
            public string DllName;
            [MessageDistributor(MessageType.Status)]
            public string AddressType;
            [MessageDistributor(MessageType.Status)]
            public string IP;
            [MessageDistributor(MessageType.Status)]
            public string IP_SSL;
            [MessageDistributor(MessageType.Status)]
            public string URL;
            [MessageDistributor(MessageType.Status)]
            public string URL_SSL;
            [MessageDistributor(MessageType.Status)]
            public string FensafenDDNS;
            [MessageDistributor(MessageType.Status)]
            public string S1DDNS;
            [MessageDistributor(MessageType.Status)]
            public string SamsungDDNS;
            [MessageDistributor(MessageType.Status)]
            public string SetupType;
            [MessageDistributor(MessageType.Status)]
            public bool SupportSunapi;
            [MessageDistributor(MessageType.Status)]
            public bool SupportUpdate;
            [MessageDistributor(MessageType.Status)]
            public RECORDER_TYPE RecorderType;
            #endregion
        }


    }




}
