using System;
using System.Collections.Generic;
using RENSATO.SSM.Libraries.DataStructure.Json;
using Newtonsoft.Json;

namespace RENSATO.SSM.Libraries.DataStructure
{
    public class NetworkInfo
    {
        [MessageDistributor(MessageType.Network)]
        [JsonProperty("VendorName")]
        public string m_strVendorName = "";
        [MessageDistributor(MessageType.Network)]
        [JsonProperty("ModelType")]
        public string m_strModelType = "";
        [MessageDistributor(MessageType.Network)]
        [JsonProperty("ModelName")]
        public string m_strModelName = "";
        [MessageDistributor(MessageType.Network)]
        [JsonProperty("Version")]
        public string m_strVersion = "";
        [MessageDistributor(MessageType.Network)]
        [JsonProperty("MacAddress")]
        public string m_strMacAddress = "";

        [MessageDistributor(MessageType.Network)]
        [JsonProperty("ConnectType")]
        public CONNECT_TYPE m_nConnectType;

        /// <summary>
        /// Address and port for one type live in separate dictionaries, so one can exist without
        /// the other; the three-argument SetAddress keeps both in step.
        /// </summary>
        [MessageDistributor(MessageType.Network)]
        [JsonProperty("AddressList")]
        public Dictionary<ADDRESS_TYPE, string> m_lstAddress = new Dictionary<ADDRESS_TYPE, string>();

        [MessageDistributor(MessageType.Network)]
        [JsonProperty("PortList")]
        public Dictionary<ADDRESS_TYPE, ushort> m_lstPort = new Dictionary<ADDRESS_TYPE, ushort>();
        [MessageDistributor(MessageType.Network)]
        [JsonProperty("UseDDNS")]
        public bool m_bUseDdns;
        [MessageDistributor(MessageType.Network)]
        [JsonProperty("DdnsID")]
        public string m_strDdnsID = "";
        [MessageDistributor(MessageType.Network)]
        [JsonProperty("DdnsPassword")]
        public string m_strDdnsPassword = "";

        [MessageDistributor(MessageType.Network)]
        [JsonProperty("UseSSL")]
        public bool m_bUseSSL;

        [MessageDistributor(MessageType.Network)]
        [JsonProperty("ID")]
        public string m_strID = "";

        /// <summary>
        /// The password is the only field tagged with MessageType.Security; all others here use
        /// MessageType.Network.
        /// </summary>
        [MessageDistributor(MessageType.Security)]
        [JsonProperty("Password")]
        public string m_strPassword = "";

        /// <summary>
        /// Starts as three null entries.
        /// </summary>
        [MessageDistributor(MessageType.Network)]
        [JsonProperty("AdditionalPassword")]
        public string[] m_arrAdditionalPassword = new string[3];

        [MessageDistributor(MessageType.Network)]
        [JsonProperty("DeviceProtocolType")]
        public DEVICE_PROTOCOL_TYPE m_nDevProtocolType;
        [MessageDistributor(MessageType.Network)]
        [JsonProperty("MediaProtocolType")]
        public MEDIA_PROTOCOL_TYPE m_nMedProtocolType;
        

        public NetworkInfo()
        {
        }
    

        /// <summary>
        /// MemberwiseClone copies each field, so the two dictionaries are rebuilt to give the copy
        /// its own entries. The additional-password array is not rebuilt, so the copy and the
        /// source refer to the same array.
        /// </summary>
        public NetworkInfo Copy()
        {
            Dictionary<ADDRESS_TYPE, string> tempDictAddr = new Dictionary<ADDRESS_TYPE, string>(this.m_lstAddress);
            Dictionary<ADDRESS_TYPE, ushort> tempDictPort = new Dictionary<ADDRESS_TYPE, ushort>(this.m_lstPort);

            NetworkInfo ni = (NetworkInfo)this.MemberwiseClone();
            ni.m_lstAddress = tempDictAddr;
            ni.m_lstPort = tempDictPort;

            return ni;
        }

        public string GetAddress(ADDRESS_TYPE key)
        {
            string strIP = "0.0.0.0";
            // TryGetValue sets strIP to null on a miss, so the fallback is returned as a literal
            // rather than through strIP.
            if (m_lstAddress.TryGetValue(key, out strIP))
            {
                return strIP;
            }
            else
            {
                return "0.0.0.0";
            }
        }

        /// <summary>
        /// A missing key and a stored port of 0 both give 0.
        /// </summary>
        public ushort GetPort(ADDRESS_TYPE key)
        {
            ushort nPort = 0;
            if (m_lstPort.TryGetValue(key, out nPort))
            {
                return nPort;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Inserts or overwrites, touching only the address dictionary.
        /// </summary>
        public void SetAddress(ADDRESS_TYPE key, string strAddress)
        {
            if (m_lstAddress.ContainsKey(key))
            {
                m_lstAddress[key] = strAddress;
            }
            else
            {
                m_lstAddress.Add(key, strAddress);
            }
        }

        public void SetPort(ADDRESS_TYPE key, ushort nPort)
        {
            if (m_lstPort.ContainsKey(key))
            {
                m_lstPort[key] = nPort;
            }
            else
            {
                m_lstPort.Add(key, nPort);
            }
        }

        /// <summary>
        /// Success depends only on the address key. If the address exists but no port was stored,
        /// TryGetValue leaves nPort at 0 and the result is still true.
        /// </summary>
        public bool GetAddress(ADDRESS_TYPE key, out string strAddress, out ushort nPort)
        {
            if (m_lstAddress.TryGetValue(key, out strAddress))
            {
                m_lstPort.TryGetValue(key, out nPort);
                return true;
            }

            strAddress = "0.0.0.0";
            nPort = 0;

            return false;
        }

        public void SetAddress(ADDRESS_TYPE key, string strAddress, ushort nPort)
        {
            if (m_lstAddress.ContainsKey(key))
                m_lstAddress[key] = strAddress;
            else
                m_lstAddress.Add(key, strAddress);

            if (m_lstPort.ContainsKey(key))
                m_lstPort[key] = nPort;
            else
                m_lstPort.Add(key, nPort);
        }

        /// <summary>
        /// True only when an address exists for the key and both values match. A key that has an
        /// address but no stored port matches that address with port 0.
        /// </summary>
        public bool ContainAddress(ADDRESS_TYPE key, string strAddress, ushort nPort)
        {
            bool bRet = false;
            string strOriginAddress;
            ushort nOriginPort;
            if (GetAddress(key, out strOriginAddress, out nOriginPort))
            {
                if (strOriginAddress == strAddress && nOriginPort == nPort)
                    bRet = true;
            }

            return bRet;
        }

        public bool IsChanged(NetworkInfo netInfo)
        {
            if (netInfo.m_strVendorName != this.m_strVendorName)
                return true;
            if (netInfo.m_strModelType != this.m_strModelType)
                return true;
            if (netInfo.m_strModelName != this.m_strModelName)
                return true;
            if (netInfo.m_strVersion != this.m_strVersion)
                return true;
            if (netInfo.m_strMacAddress != this.m_strMacAddress)
                return true;
            if (netInfo.m_nConnectType != this.m_nConnectType)
                return true;
            if (netInfo.m_bUseDdns != this.m_bUseDdns)
                return true;
            if (netInfo.m_strDdnsID != this.m_strDdnsID)
                return true;
            if (netInfo.m_strDdnsPassword != this.m_strDdnsPassword)
                return true;
            if (netInfo.m_bUseSSL != this.m_bUseSSL)
                return true;
            if (netInfo.m_strID != this.m_strID)
                return true;
            if (netInfo.m_nDevProtocolType != this.m_nDevProtocolType)
                return true;
            if (netInfo.m_nMedProtocolType != this.m_nMedProtocolType)
                return true;

            if (netInfo.m_lstAddress.Count != this.m_lstAddress.Count)
                return true;
            if (netInfo.m_lstPort.Count != this.m_lstPort.Count)
                return true;

            foreach (KeyValuePair<ADDRESS_TYPE, string> ipAddr in m_lstAddress)
            {
                if (netInfo.GetAddress(ipAddr.Key) != ipAddr.Value)
                {
                    return true;
                }
            }

            foreach (KeyValuePair<ADDRESS_TYPE, ushort> portInfo in m_lstPort)
            {
                if (netInfo.GetPort(portInfo.Key) != portInfo.Value)
                {
                    return true;
                }
            }

            // Passwords are compared after decryption through StrongPW rather than as stored
            // strings. A null or empty stored password skips decryption and counts as an empty
            // string.
            StrongPW strongClass = new StrongPW();
            string strOriginPW = "";
            string strChangedPW = "";

            if (!string.IsNullOrEmpty(netInfo.m_strPassword))
            {
                strOriginPW = strongClass.DecryptPW(strongClass.GetByte(netInfo.m_strPassword));
            }

            if (!string.IsNullOrEmpty(this.m_strPassword))
            {
                strChangedPW = strongClass.DecryptPW(strongClass.GetByte(this.m_strPassword));
            }

            if (strOriginPW != strChangedPW)
            {
                return true;
            }

            return false;
        }

    }
}
